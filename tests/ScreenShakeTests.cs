/*
 * Checks that a second Shake during a shake keeps the first starting rotation: the camera jitters
 * for two frames, then returns to the rotation it held before the first call.
 */
using UnityEngine;
using Xunit;

public class ScreenShakeTests : SceneTest {
    [Fact]
    public void JittersThenRestoresTheRotationHeldWhenShakingBegan() {
        var shake = new GameObject("Camera").AddComponent<ScreenShake>();
        var start = new Quaternion(0, .5f, 0, .5f);
        shake.transform.rotation = start;
        Play(1);
        shake.Shake(1, 1);
        Play(1);
        Assert.NotEqual(start, shake.transform.rotation);
        shake.Shake(1, 1);
        Play(1);
        Assert.NotEqual(start, shake.transform.rotation);
        Play(1);
        Assert.Equal(start, shake.transform.rotation);
    }
}
