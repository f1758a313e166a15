/*
 * Launches with no save and checks what the player sees. After one second the main menu shows
 * without the currency panel. After five seconds come the menu state, zero coins, the default
 * character, sign-in, music, the title sound and three drifting asteroids.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void Launch_OpensMainMenuWithCoinsCharacterMusicAndAsteroids()
    {
        var game = new GameHarness();
        game.Wait(1);
        Assert.True(UIManager.instance.mainMenuPanel.gameObject.activeSelf);
        Assert.False(UIManager.instance.currencyPanel.gameObject.activeSelf);

        game.Wait(4);
        Assert.Equal(UIState.MAIN, UIManager.instance.curUIState);
        Assert.True(UIManager.instance.currencyPanel.gameObject.activeSelf);
        Assert.Equal("0", UIManager.instance.currencyPanel.coinText.text);
        Assert.Equal("Captain Pod", UIManager.instance.mainMenuPanel.chosenCharImage.sprite.name);
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.True(SoundManager.instance.bgmSource.isPlaying);
        Assert.Contains("TITLE_SMASHING", SoundManager.instance.sfxSource.played);
        Assert.Equal(3, Object.FindObjectsOfType<PlanetScript>().Length);

        // Asteroids drift across in 10 to 15 s; any still flying after that replaced one that left.
        PlanetScript planet = Object.FindObjectsOfType<PlanetScript>()[0];
        Vector3 start = planet.transform.position;
        game.Wait(1);
        // The check after 16 seconds in all outlasts any single crossing, so it relies on
        // replacement asteroids.
        Assert.NotEqual(start, planet.transform.position);
        game.Wait(15);
        Assert.NotEmpty(Object.FindObjectsOfType<PlanetScript>());
    }
}
