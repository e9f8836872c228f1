/*
 * Tests launch a scene by index through Play, advance time or click with text commands, then check
 * logo alpha, button position and fade, the loaded scene and shown UI.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashFadesInThenBackAndLoadsTheMenu()
    {
        Play.Launch(0);
        Play.Do("wait 1");
        // After one second the logo is expected fully opaque, compared to two decimal places.
        Assert.Equal(1f, Play.Find<Image>("Logo").color.a, 2);
        Play.Do("wait 1.9");
        // Total elapsed is 2.9 seconds here, so the splash is still loaded; by 3.1 the menu is.
        Assert.Equal("Splash", Play.Scene);
        Play.Do("wait 0.2");
        Assert.Equal("Menu", Play.Scene);
    }

    [Fact]
    public void PlayButtonSlidesInAfterItsDelayReplaysAndLoadsTheGame()
    {
        Play.Launch(1);
        GameObject play = GameObject.Find("Play");
        Play.Do("wait 0.9");
        // At 0.9 seconds the button's delay has not yet passed, so it is still transparent and 200
        // below its final y.
        Assert.Equal(0f, play.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(-300f, play.transform.localPosition.y);
        Play.Do("wait 0.8");
        Assert.Equal(1f, play.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(-100f, play.transform.localPosition.y);

        // Toggling the object restarts the slide, so alpha drops back to 0.
        play.SetActive(false);
        play.SetActive(true);
        Assert.Equal(0f, play.GetComponent<CanvasGroup>().alpha);
        Play.Do("wait 1.7");
        Assert.Equal(-100f, play.transform.localPosition.y);

        Play.Do("click Play", "wait 0.1");
        Assert.Equal("Game", Play.Scene);
    }

    [Fact]
    public void GameStartsWithTheSavedCarAtTheSavedPoint()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Car", 1);
        PlayerPrefs.SetInt("SavePoint", 3);
        // Saved Car 1 and SavePoint 3 are expected to spawn Car1 at z 300, with only RoadBlock3
        // active.
        Play.Launch(2, false);
        Play.Do("wait 0.1");
        RCC_CarControllerV3 car = Object.FindObjectOfType<RCC_CarControllerV3>();
        Assert.Equal("Car1(Clone)", car.name);
        Assert.Equal(new Vector3(0, 0, 300), car.transform.position);
        Assert.Same(car.transform, Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.False(Play.Shown("WeaponSwitch"));
        Assert.Equal(1f, Play.Find<Image>("HPBar").fillAmount);
        Assert.Equal(new[] { "RoadBlock3" }, GameManager.inst.colliderSectors.Where(r => r.activeSelf).Select(r => r.name));
        Assert.False(Play.Shown("Hint"));

        // Relaunching without the false argument shows WeaponSwitch.
        Play.Launch(2);
        Play.Do("wait 0.1");
        Assert.True(Play.Shown("WeaponSwitch"));
    }
}
