/*
 * Base for the scene tests: each test gets an emptied scene and captured console output, plus
 * helpers that build boxes and crates, play half-second frames and check for a burst. Tests run
 * one at a time since they share the engine's static object list and the console.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an emptied scene and reads what the scripts logged.</summary>
public abstract class SceneTest {
    readonly StringWriter log = new();

    protected SceneTest() {
        SceneManager.LoadScene("Test");
        // A zero-length frame removes the objects the load marked destroyed before output is
        // captured.
        Engine.Frame(0);
        System.Console.SetOut(log);
    }

    protected int Logged(string text) => log.ToString().Split('\n').Count(line => line.Contains(text));

    protected static void Play(int frames) {
        for (int i = 0; i < frames; i++) Engine.Frame(.5f);
    }

    protected static GameObject Box(string name, float x, string tag = "Untagged") {
        var box = new GameObject(name) { tag = tag };
        box.AddComponent<Collider>();
        box.transform.position = new Vector3(x, 0, 0);
        return box;
    }

    protected static T Crate<T>(string name, float x) where T : Item {
        var crate = Box(name, x);
        crate.AddComponent<Rigidbody>();
        return crate.AddComponent<T>();
    }

    protected static RocketCrate Rocket(RocketCrate.CrateType type, float x, params GameObject[] enable) {
        var crate = Crate<RocketCrate>(type + " crate", x);
        crate.crateType = type;
        Engine.Set(crate, "enableObjectsOnDestroy", enable);
        Engine.Set(crate, "disableObjectsOnDestroy", new GameObject[0]);
        Engine.Set(crate, "destroyObjectsOnDestroy", new GameObject[0]);
        return crate;
    }

    /// <summary>
    /// A crate counts as burst once its velocity is non-zero, which only a force can cause here.
    /// </summary>
    protected static bool Burst(Item crate) => crate.GetComponent<Rigidbody>().velocity != default;
}
