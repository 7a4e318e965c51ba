/*
 * Menu button handlers: load the Arena scene, hide the given button, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBehaviour : MonoBehaviour {
    public void StartOnClick()
    {
        SceneManager.LoadScene("Arena");
    }
    
    public void SettingsOnClick(GameObject btn)
    {
        btn.SetActive(false);
    }
    
    public void QuitOnClick()
    {
        Application.Quit();
    }
}
