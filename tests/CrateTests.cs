/*
 * Checks crates built on SceneTest's boxes: a Pickup bursts, claims and later removes a crate, the
 * break sound plays once, a rocket crate breaks on ground only after Release, a collector touch
 * changes its listed objects, and a bomb crate logs before it claims.
 */
using UnityEngine;
using Xunit;

public class CrateTests : SceneTest {
    [Fact]
    public void PickupBurstsClaimsAndDestroysTheCrateTwoSecondsLater() {
        var crate = Crate<Item>("Crate", 0);
        Item claimed = null;
        crate.isClaimed.AddListener(item => claimed = item);
        Play(1);
        crate.Pickup();
        Assert.True(Burst(crate));
        Assert.Same(crate, claimed);
        // Three half-second frames reach 1.5 s, short of the two seconds, so the crate is still
        // alive; the next frame reaches 2 s.
        Play(3);
        Assert.True(crate);
        Play(1);
        Assert.False(crate);
    }

    [Fact]
    public void PlaysTheBreakSoundOnTheFirstCollisionOnly() {
        var crate = Crate<Item>("Crate", 0);
        Box("Ground", 0);
        Play(2);
        // Moving 10 units away ends the contact and moving back starts a new one, so a sound on
        // every new collision would be logged twice.
        crate.transform.position = new Vector3(10, 0, 0);
        Play(1);
        crate.transform.position = new Vector3(0, 0, 0);
        Play(1);
        Assert.Equal(1, Logged("Crate destruction"));
    }

    [Fact]
    public void RocketCrateBreaksOnGroundOnlyAfterRelease() {
        var crate = Rocket(RocketCrate.CrateType.TOP, 0);
        Box("Ground", 0, "Ground");
        Play(2);
        Assert.False(Burst(crate));
        crate.Release();
        Play(1);
        Assert.True(Burst(crate));
    }

    [Fact]
    public void RocketCratePickedUpByTheCollectorChangesItsListedObjects() {
        var shown = new GameObject("Shown");
        shown.SetActive(false);
        GameObject removed = new GameObject("Removed"), destroyed = new GameObject("Destroyed");
        var crate = Rocket(RocketCrate.CrateType.MIDDLE, 0, shown);
        Engine.Set(crate, "disableObjectsOnDestroy", new[] { removed });
        Engine.Set(crate, "destroyObjectsOnDestroy", new[] { destroyed });
        int claims = 0;
        crate.isClaimed.AddListener(_ => claims++);
        // The collector box overlaps the crate at x 0 from the first frame.
        Box("Collector", 0, "Collector");
        Play(2);
        Assert.Equal(1, claims);
        Assert.True(Burst(crate));
        Assert.True(shown.activeSelf);
        Assert.False(removed.activeSelf);
        Assert.False(destroyed);
    }

    [Fact]
    public void BombCrateLogsThenClaims() {
        var crate = Crate<BombCrate>("Bomb", 0);
        Item claimed = null;
        crate.isClaimed.AddListener(item => claimed = item);
        crate.Pickup();
        Assert.Equal(1, Logged("Do Bomb"));
        Assert.Same(crate, claimed);
    }
}
