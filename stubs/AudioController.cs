// Stand-in for the AudioController audio package: sound is a device, so each call logs the id it was asked to play.
using UnityEngine;

public static class AudioController {
    public static void Play(string audioID) => Debug.Log("AudioController.Play " + audioID);

    public static void PlayMusicPlaylist(string playlistName) => Debug.Log("AudioController.PlayMusicPlaylist " + playlistName);
}
