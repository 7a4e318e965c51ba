/*
 * Clicks Settings, Quit and Start in turn and checks that the settings button is hidden,
 * Application.quitting was raised through a handler removed again, and Arena became the active
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest {
    [Fact]
    public void ButtonsLoadTheArenaHideSettingsAndQuit() {
        var menu = new GameObject("Menu").AddComponent<MenuBehaviour>();
        var button = new GameObject("Settings");
        var quitting = false;
        System.Action quit = () => quitting = true;
        Application.quitting += quit;

        menu.SettingsOnClick(button);
        menu.QuitOnClick();
        menu.StartOnClick();
        Application.quitting -= quit;

        Assert.False(button.activeSelf);
        Assert.True(quitting);
        Assert.Equal("Arena", SceneManager.GetActiveScene().name);
    }
}
