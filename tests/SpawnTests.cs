/*
 * Checks ItemSpawnController on one 10 by 10 ground area: crates appear every two half-second
 * frames up to the live limit, inside the area and named after it, a claimed slot is refilled, and
 * every prefab is spawned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnTests : SceneTest {
    static ItemSpawnController Spawner(int maxSpawnsAlive, params Item[] prefabs) {
        var container = new GameObject("Spawn locations");
        var area = Box("North", 0, "Ground");
        area.transform.parent = container.transform;
        area.transform.localScale = new Vector3(10, 1, 10);
        foreach (var prefab in prefabs) prefab.gameObject.SetActive(false);
        var spawner = new GameObject("Spawner").AddComponent<ItemSpawnController>();
        (spawner.spawnLocationsContainer, spawner.spawnableItemsPrefabs, spawner.spawnRate, spawner.maxSpawnsAlive) = (container, prefabs, 1, maxSpawnsAlive);
        return spawner;
    }

    [Fact]
    public void SpawnsOneCratePerSpawnRateUpToMaxAliveAndRefillsAClaimedSlot() {
        // The prefab at x 50 is made inactive, so it is never counted among the found items.
        Spawner(3, Crate<Item>("Prefab", 50));
        Play(2);
        Assert.Single(Object.FindObjectsOfType<Item>());
        Play(2);
        Assert.Equal(2, Object.FindObjectsOfType<Item>().Length);
        Play(6);
        var crates = Object.FindObjectsOfType<Item>();
        Assert.Equal(3, crates.Length);
        Assert.All(crates, c => {
            Assert.Equal("Crate North", c.name);
            Assert.InRange(c.transform.position.x, -5, 5);
            Assert.InRange(c.transform.position.z, -5, 5);
        });

        crates[0].Pickup();
        // Two frames are one second, so the claimed crate, removed only after two seconds, is
        // still found beside its replacement: 3 + 1 = 4.
        Play(2);
        Assert.Equal(4, Object.FindObjectsOfType<Item>().Length);
    }

    [Fact]
    public void RefillsTheQueueWhenEmptyAndSpawnsEveryPrefab() {
        var prefabs = Enumerable.Range(0, 3).Select(i => Crate<Item>("Prefab", 50)).ToArray();
        for (int i = 0; i < 3; i++) prefabs[i].spawnLocationIndex = i;
        Spawner(2, prefabs);
        var claimed = new HashSet<Item>();
        for (int frame = 0; frame < 24; frame++) {
            Play(1);
            // claimed.Add is true only for an unseen item, so each crate is picked up once, in the
            // frame it first appears.
            foreach (var crate in Object.FindObjectsOfType<Item>().Where(claimed.Add)) crate.Pickup();
        }
        Assert.True(claimed.Count > 4);
        Assert.Equal(new[] { 0, 1, 2 }, claimed.Select(c => c.spawnLocationIndex).Distinct().OrderBy(i => i));
    }
}
