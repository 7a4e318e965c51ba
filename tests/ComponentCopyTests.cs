/*
 * Checks that GameObjectExtensions.AddComponent adds a new component carrying the source's crate
 * type, and that GetCopyOf gives null when the source is a RocketCrate but the target a plain
 * Item.
 */
using UnityEngine;
using Xunit;

public class ComponentCopyTests : SceneTest {
    [Fact]
    public void AddComponentCopiesTheSourcesFields() {
        var source = Rocket(RocketCrate.CrateType.BOTTOM, 0);
        var go = new GameObject("Copy");
        var copy = GameObjectExtensions.AddComponent(go, source);
        Assert.NotSame(source, copy);
        Assert.Same(copy, go.GetComponent<RocketCrate>());
        Assert.Equal(RocketCrate.CrateType.BOTTOM, copy.crateType);
    }

    [Fact]
    public void GetCopyOfASourceOfAnotherRuntimeTypeIsNull() {
        Item source = Rocket(RocketCrate.CrateType.TOP, 0);
        Assert.Null(new GameObject("Copy").AddComponent<Item>().GetCopyOf(source));
    }
}
