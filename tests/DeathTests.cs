/*
 * Checks damage, death, drowning, car reset and the pause menu in the game scene by typing
 * commands through Play and reading widgets, Time.timeScale, the car mixer and saved prefs. Car
 * returns the first RCC car controller found on each read, and CarVolume reads the CarVolume
 * parameter of the GameManager's car mixer. Several tests seed PlayerPrefs and then launch with
 * fresh set to false, so the run starts from a chosen HP or save point.
 */
using HWRWeaponSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeathTests
{
    static RCC_CarControllerV3 Car
    {
        get { return Object.FindObjectOfType<RCC_CarControllerV3>(); }
    }

    static float CarVolume
    {
        get { float v; GameManager.inst.carMixer.GetFloat("CarVolume", out v); return v; }
    }

    [Fact]
    public void HitsLowerAndShakeTheHpBarUntilDeath()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("HP", 2f);
        Play.Launch(2, false);
        // With HP saved as 2, a 0.5 hit leaves 1.5 of 2, so the bar must read 0.75. The HP icon's
        // z tilt is the shake, which must settle to 0 within 0.4 s.
        Play.Do("wait 0.1", "damage 0.5", "wait 0.1");
        Assert.Equal(0.75f, Play.Find<Image>("HPBar").fillAmount);
        Assert.NotEqual(0f, GameObject.Find("HP").transform.eulerAngles.z);
        Play.Do("wait 0.3");
        Assert.Equal(0f, GameObject.Find("HP").transform.eulerAngles.z);
        // A further 1.5 takes HP to exactly 0, and the extra hit after death must not spawn a
        // second explosion.
        Play.Do("damage 1.5", "damage 1");
        Assert.Equal(0f, Play.Find<Image>("HPBar").fillAmount);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
        Play.Do("wait 2.1");
        Assert.True(Play.Shown("GameOverPanel"));
        Assert.Equal("0", Play.Find<Text>("GameOverScore").text);
    }

    [Fact]
    public void DeathShowsTheGameOverPanelForTheWholeRun()
    {
        Play.Launch(2);
        // Expected totals: the first sector gives 11 for the kill plus 50 for the chest, or 61.
        // The second sector's kill adds 11, so the round score is 11 and the run total is 72, with
        // 2 kills and 1 chest.
        Play.Do("wait 0.1", "kill 10", "enter Chest", "enter Sector1", "wait 2", "click NextSector", "wait 7", "kill 10", "damage 1");
        Assert.False(Car.engineRunning);
        Assert.Same(Car.transform, GameObject.Find("Explosion(Clone)").transform.parent);
        // Time keeps its normal scale for at least 1.9 s after death and stops by 2.1 s, when the
        // panel shows.
        Play.Do("wait 1.9");
        Assert.Equal(1f, Time.timeScale);
        Play.Do("wait 0.2");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioManager.inst.anotherMus.isPlaying);
        Assert.Equal("11", Play.Find<Text>("GameOverScore").text);
        Assert.Equal("72", Play.Find<Text>("GameOverTotal").text);
        Assert.Equal("2", Play.Find<Text>("GameOverKilled").text);
        Assert.Equal("1", Play.Find<Text>("GameOverChests").text);
        Play.Do("wait 1");
        Assert.Equal(72, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void DrowningSlowsTimeThenEndsTheGame()
    {
        Play.Launch(2);
        Play.Do("wait 0.1", "kill 10", "enter Water", "wait 0.25");
        Assert.False(Car.engineRunning);
        // Drowning slows time instead of stopping it at once; by 0.6 s the scale is 0 and the
        // game-over panel shows.
        Assert.InRange(Time.timeScale, 0.1f, 0.9f);
        Play.Do("wait 0.35");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("GameOverPanel"));
        Assert.Equal("11", Play.Find<Text>("GameOverScore").text);
        // Entering water again after game over must not save the round twice: Score stays 11, not
        // 22.
        Play.Do("enter Water", "wait 1");
        Assert.Equal(11, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void PauseMenuStopsAndResumesTheGame()
    {
        Play.Launch(2);
        Play.Do("wait 0.1", "click Menu", "wait 1");
        Assert.True(Play.Shown("MenuPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<WeaponLauncher>(), w => Assert.False(w.ShowCrosshair));
        // -80 is the muted car volume while paused, and 0 is expected back on resume.
        Assert.Equal(-80f, CarVolume);
        Assert.True(AudioManager.inst.menuMus.isPlaying);
        Play.Do("click Menu");
        Assert.False(Play.Shown("MenuPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<WeaponLauncher>(), w => Assert.True(w.ShowCrosshair));
        Assert.Equal(0f, CarVolume);
    }

    [Fact]
    public void ResetCarPutsItAboveTheNearestPointAndWaitsAMinute()
    {
        Play.Launch(2);
        Play.Do("wait 0.1");
        Car.transform.position = new Vector3(18, 0, 45);
        Car.transform.rotation = Quaternion.Euler(40, 90, 30);
        // The menu pauses time, yet the grey timer is expected near half after 30 s and the button
        // back after 60.1 s. So the cooldown is expected to run on unscaled time, about 60 s in
        // all. The car must land at (20, 3, 50) with its tilt cleared.
        Play.Do("click ResetCar", "click Menu", "wait 30");
        Assert.Equal(new Vector3(20, 3, 50), Car.transform.position);
        Assert.Equal(new Vector3(0, 0, 0), Car.transform.eulerAngles);
        Assert.False(Play.Find<Button>("ResetCar").interactable);
        Assert.InRange(Play.Find<Image>("GreyTimer").fillAmount, 0.45f, 0.55f);
        Play.Do("wait 30.1");
        Assert.True(Play.Find<Button>("ResetCar").interactable);
    }

    [Fact]
    public void RestartReloadsTheFirstSectorAndBlocksButtons()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SavePoint", 3);
        PlayerPrefs.SetFloat("HP", 0.5f);
        Play.Launch(2, false);
        // Starts from save point 3 and HP 0.5. The restart must go back to sector 0 with full HP
        // 1, and the menu must stay up between 0.3 s and 0.5 s.
        Play.Do("wait 0.1", "click Menu", "click ResetGame", "click Menu", "wait 0.3");
        Assert.True(Play.Shown("MenuPanel"));
        Play.Do("wait 0.2");
        Assert.False(Play.Shown("MenuPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, GameManager.inst.sectorID);
        Assert.Equal(1f, GameManager.inst.carHP);
    }

    [Fact]
    public void MainMenuLoadsTheMenuAddingTheScoreOnlyWhenAsked()
    {
        Play.Launch(2);
        // MainMenuScore adds the round's 11 to the saved Score, and the scene changes between 0.3
        // s and 0.5 s after the click.
        Play.Do("wait 0.1", "kill 10", "click Menu", "click MainMenuScore", "wait 0.3");
        Assert.Equal("Game", Play.Scene);
        Play.Do("wait 0.2");
        Assert.Equal("Menu", Play.Scene);
        Assert.Equal(11, PlayerPrefs.GetInt("Score"));

        Play.Launch(2, false);
        // The relaunch keeps the saved 11. Death itself saves the round, so the plain MainMenu
        // button is expected to end at 22.
        Play.Do("wait 0.1", "kill 10", "damage 1", "wait 2.1", "click MainMenu", "wait 0.5");
        Assert.Equal("Menu", Play.Scene);
        Assert.Equal(22, PlayerPrefs.GetInt("Score"));
    }
}
