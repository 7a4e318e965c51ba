/*
 * Checks the ItemCollector against rocket crates. Collector builds a collider box at x -50 with a
 * chosen tag and inactive pieces given through Engine.Set, and Touch moves it onto a crate and
 * plays one frame so the engine reports the overlap. Each test then reads which pieces are active,
 * what the UnityEvents received, whether a crate burst and what was logged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static RocketCrate.CrateType;

public class CollectorTests : SceneTest {
    static (ItemCollector, List<GameObject>) Collector(int pieceCount, string tag = "Collector") {
        // At x -50 the collector is clear of every crate the tests make at x 0 to 30, so nothing
        // is collected before a touch.
        var collector = Box("Collector", -50, tag);
        var pieces = Enumerable.Range(0, pieceCount).Select(i => new GameObject("Piece " + i)).ToList();
        pieces.ForEach(piece => piece.SetActive(false));
        var itemCollector = collector.AddComponent<ItemCollector>();
        Engine.Set(itemCollector, "crateTypesToCollect", new List<RocketCrate.CrateType> { TOP, MIDDLE, BOTTOM });
        Engine.Set(itemCollector, "progressRocketParts", pieces);
        return (itemCollector, pieces);
    }

    static void Touch(ItemCollector collector, Item crate) {
        collector.transform.position = crate.transform.position;
        Play(1);
    }

    [Fact]
    public void LightsAPiecePerTypeAndStartsANewRoundWhenAllAreCollected() {
        var (collector, pieces) = Collector(3);
        var rounds = new List<List<RocketCrate.CrateType>>();
        collector.allCratesCollected.AddListener(types => rounds.Add(types.ToList()));
        var crates = new[] { TOP, MIDDLE, BOTTOM, TOP }.Select((type, i) => Rocket(type, i * 10)).ToArray();

        Touch(collector, crates[0]);
        Touch(collector, crates[1]);
        Assert.Equal(new[] { true, true, false }, pieces.Select(p => p.activeSelf));
        Assert.True(Burst(crates[0]) && Burst(crates[1]));
        Touch(collector, crates[2]);
        // The third type completes one round, reported with the three types in collection order,
        // after which all pieces are off again.
        Assert.Equal(new[] { TOP, MIDDLE, BOTTOM }, Assert.Single(rounds));
        Assert.All(pieces, p => Assert.False(p.activeSelf));
        Assert.Equal(1, Logged("Collected All crates 3"));

        // The fourth crate starts a new round: the TOP piece lights again and no second round is
        // reported.
        Touch(collector, crates[3]);
        Assert.True(pieces[0].activeSelf);
        Assert.Single(rounds);
    }

    [Fact]
    public void IgnoresASecondCrateOfAHeldType() {
        var (collector, _) = Collector(3, "Untagged");
        var collected = new List<RocketCrate>();
        collector.OnCrateCollect.AddListener(collected.Add);
        var first = Rocket(TOP, 0);
        var second = Rocket(TOP, 10);
        Touch(collector, first);
        Touch(collector, second);
        Assert.Equal(new[] { first }, collected);
        Assert.False(Burst(second));
    }

    [Fact]
    public void WarnsWithoutThreePiecesAndStillCollects() {
        var (collector, pieces) = Collector(2, "Untagged");
        var crate = Rocket(MIDDLE, 0);
        Touch(collector, crate);
        Assert.Equal(1, Logged("Error progressParts does not contain all parts"));
        Assert.True(Burst(crate));
        Assert.All(pieces, p => Assert.False(p.activeSelf));
    }
}
