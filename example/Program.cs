// The engine's part: builds the Menu and Arena scenes with the Unity stand-in and plays their frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Menu: Settings, then Start.
var menu = new GameObject("Menu").AddComponent<MenuBehaviour>();
// The button is handed to SettingsOnClick and its activeSelf is logged right after, to show what
// the click did to it.
var settingsButton = new GameObject("Settings button");
menu.SettingsOnClick(settingsButton);
Debug.Log("Settings button active: " + settingsButton.activeSelf);
menu.StartOnClick();
// Exit code 1 when the Start click has not made Arena the active scene; the arena is built only
// after this check.
if (SceneManager.GetActiveScene().name != "Arena") return 1;

// Arena.
new GameObject("Music").AddComponent<MusicController>();
// Two 10 by 1 by 10 ground boxes, centred at x 0 and x 12, under one container that the spawner
// reads.
var spawnLocations = new GameObject("Spawn locations");
for (int i = 0; i < 2; i++) {
    var area = new GameObject("Area " + i) { tag = "Ground" };
    area.AddComponent<Collider>();
    area.transform.parent = spawnLocations.transform;
    area.transform.position = new Vector3(i * 12, 0, 0);
    area.transform.localScale = new Vector3(10, 1, 10);
}
var spawner = new GameObject("Spawner").AddComponent<ItemSpawnController>();
spawner.spawnLocationsContainer = spawnLocations;
spawner.spawnableItemsPrefabs = new Item[] {
    RocketPrefab(RocketCrate.CrateType.TOP), RocketPrefab(RocketCrate.CrateType.MIDDLE), RocketPrefab(RocketCrate.CrateType.BOTTOM), Prefab<BombCrate>("Bomb crate")
};

var collector = new GameObject("Collector") { tag = "Collector" };
collector.AddComponent<Collider>();
// At (-50, 0, -50) the collector touches no area, so nothing is collected until it is moved onto a
// crate.
collector.transform.position = new Vector3(-50, 0, -50);
var pieces = new[] { "Top", "Middle", "Bottom" }.Select(part => Piece(part + " piece", collector.transform)).ToList();
var itemCollector = collector.AddComponent<ItemCollector>();
Engine.Set(itemCollector, "crateTypesToCollect", new List<RocketCrate.CrateType> { RocketCrate.CrateType.TOP, RocketCrate.CrateType.MIDDLE, RocketCrate.CrateType.BOTTOM });
Engine.Set(itemCollector, "progressRocketParts", pieces);

// A minute of play; once a second the player steps onto the newest rocket crate.
for (int frame = 1; frame <= 60 * 60; frame++) {
    Engine.Frame(1 / 60f);
    // Sixty frames of 1/60 s make one second. The inactive prefabs are not found, and live objects
    // come in creation order, so the last crate is the newest.
    if (frame % 60 == 0 && Object.FindObjectsOfType<RocketCrate>().LastOrDefault() is RocketCrate crate) collector.transform.position = crate.transform.position;
}
return 0;

static T Prefab<T>(string name) where T : Item {
    var prefab = new GameObject(name);
    // Inactive, so the engine gives the prefab no Start, contacts or Update; Instantiate makes
    // each copy active.
    prefab.SetActive(false);
    prefab.AddComponent<Collider>();
    prefab.AddComponent<Rigidbody>();
    return prefab.AddComponent<T>();
}

static RocketCrate RocketPrefab(RocketCrate.CrateType type) {
    var crate = Prefab<RocketCrate>(type + " crate");
    crate.crateType = type;
    // The piece is a child of the crate, so Instantiate copies it and the copy's field points at
    // the copied piece.
    Engine.Set(crate, "enableObjectsOnDestroy", new[] { Piece(type + " rocket piece", crate.transform) });
    Engine.Set(crate, "disableObjectsOnDestroy", new GameObject[0]);
    Engine.Set(crate, "destroyObjectsOnDestroy", new GameObject[0]);
    return crate;
}

static GameObject Piece(string name, Transform parent) {
    var piece = new GameObject(name);
    piece.SetActive(false);
    piece.transform.parent = parent;
    return piece;
}
