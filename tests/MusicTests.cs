/*
 * Checks that three frames of a MusicController log the playlist call only once.
 */
using UnityEngine;
using Xunit;

public class MusicTests : SceneTest {
    [Fact]
    public void PlaysThePlaylistOnceWhenItsObjectStarts() {
        new GameObject("Music").AddComponent<MusicController>();
        Play(3);
        Assert.Equal(1, Logged("MusicPlaylist"));
    }
}
