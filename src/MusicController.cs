using UnityEngine;

public class MusicController : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        // Starts the playlist once, when this object starts.
        AudioController.PlayMusicPlaylist("MusicPlaylist");
    }
}
