/*
 * Checks scoring, chests, enemy spawning and the move between sectors in the game scene. Count
 * tallies live DestroyGameObject instances whose name is the prefab name plus "(Clone)", and Text
 * reads a named UI Text. Kills are scored through a combo multiplier, and some tests seed
 * SavePoint before a launch that keeps prefs so play starts in a later sector.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SectorTests
{
    static int Count(string name)
    {
        return Object.FindObjectsOfType<DestroyGameObject>().Count(e => e.name == name + "(Clone)");
    }

    static string Text(string name)
    {
        return Play.Find<Text>(name).text;
    }

    [Fact]
    public void KillsScoreWithAComboThatRunsOut()
    {
        Play.Launch(2);
        Play.Do("wait 0.1", "kill 20", "wait 0.1");
        // The first kill scores 20 at combo factor 1.1, rounded up. The second kill in the same
        // combo uses 1.2, and kills holds the sum of both.
        int first = Mathf.CeilToInt(20 * 1.1f);
        Assert.Equal("Scores: " + first, Text("Scores"));
        Assert.Equal(" + " + first, Text("FloatingScore"));
        Assert.Equal("Rage", Text("Combo"));
        Play.Do("kill 20", "wait 0.1");
        Assert.Equal("Combo x1.2", Text("Combo"));
        int kills = first + Mathf.CeilToInt(20 * 1.2f);
        // After 6.3 s the floating score has faded to alpha 0 at y 200, while the combo label is
        // still up. It is gone 0.6 s later, the chest adds a flat 50, and the next kill starts
        // again at factor 1.1.
        Play.Do("wait 6.3");
        Assert.True(Play.Shown("Combo"));
        Assert.Equal(0f, Play.Find<Text>("FloatingScore").color.a);
        Assert.Equal(200f, GameObject.Find("FloatingScore").transform.position.y);
        Play.Do("wait 0.5", "enter Chest", "wait 0.1");
        Assert.False(Play.Shown("Combo"));
        Assert.Equal("Scores: " + (kills + 50), Text("Scores"));
        Play.Do("kill 20");
        Assert.Equal(" + " + first, Text("FloatingScore"));
    }

    [Fact]
    public void AChestOpensOnceWithTheCoinsSound()
    {
        Play.Launch(2);
        // The second entry must change nothing: one chest counted, 50 points, and the coins sound
        // playing.
        Play.Do("wait 0.1", "enter Chest", "enter Chest");
        Assert.Equal(1, ScorePanel.inst.chestCounter);
        Assert.Equal(1, GameManager.inst.chestAll);
        Assert.Equal("Scores: 50", Text("Scores"));
        Assert.True(AudioManager.inst.action.isPlaying);
    }

    [Fact]
    public void EnemiesSpawnInTheSectorUpToLimitsThatGrow()
    {
        Play.Launch(2);
        Play.Do("wait 0.1");
        // Six humans start within 5 units of sector 0's points, and a killed one is replaced.
        // Limits grow to 7 humans by about 21 s, a first skeleton by about 31 s, and 12 humans
        // with 4 skeletons after about 151 s.
        Assert.Equal(6, Count("Human"));
        foreach (DestroyGameObject e in Object.FindObjectsOfType<DestroyGameObject>())
            Assert.Contains(GameManager.inst.sectors[0].points, p => Vector3.Distance(p.position, e.transform.position) <= 5f);
        Play.Do("kill 10", "wait 0.1");
        Assert.Equal(6, Count("Human"));
        Play.Do("wait 21");
        Assert.Equal(7, Count("Human"));
        Assert.Equal(0, Count("Skeleton"));
        Play.Do("wait 10");
        Assert.Equal(1, Count("Skeleton"));
        Play.Do("wait 120");
        Assert.Equal(12, Count("Human"));
        Assert.Equal(4, Count("Skeleton"));

        // After moving on to the next sector, a kill is expected to leave 11 humans instead of
        // being replaced.
        Play.Do("enter Sector1", "wait 2", "kill 10", "wait 0.1");
        Assert.Equal(11, Count("Human"));
    }

    [Fact]
    public void EnteringTheNextSectorShowsTheScorePanelOnce()
    {
        Play.Launch(2);
        // 61 is 11 for the kill plus 50 for the chest. Time must still run 0.5 s after entry and
        // be stopped by 2 s.
        Play.Do("wait 0.1", "kill 10", "enter Chest", "enter Sector1", "wait 0.5");
        Assert.True(Time.timeScale > 0f);
        Play.Do("wait 1.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Sector 1 passed", Text("SectorPassed"));
        Assert.Equal("61", Text("SectorScore"));
        Assert.Equal("61", Text("SectorTotal"));
        Assert.Equal("1", Text("SectorKilled"));
        Assert.Equal("1 of 1", Text("SectorChests"));
        Assert.Equal(1, PlayerPrefs.GetInt("SavePoint"));
        Assert.True(AudioManager.inst.anotherMus.isPlaying);

        // Entering the same trigger again must not save twice: Score stays 61 and SavePoint stays
        // 1.
        Play.Do("enter Sector1", "wait 2");
        Assert.Equal(61, PlayerPrefs.GetInt("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("SavePoint"));
    }

    [Fact]
    public void NextSectorStartsTheSavedSectorAndItsEnemies()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SavePoint", 7);
        Play.Launch(2, false);
        // With SavePoint 7 the panel reads Sector 8. After NextSector, only RoadBlock8 is active,
        // the car stands at z 800, and that sector has one crawler, no humans and a human limit of
        // 6.
        Play.Do("wait 0.1", "enter Sector8", "wait 2");
        Assert.Equal("Sector 8 passed", Text("SectorPassed"));
        Assert.Equal("0", Text("SectorScore"));
        Play.Do("click NextSector", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector3(0, 0, 800), Object.FindObjectOfType<RCC_CarControllerV3>().transform.position);
        Assert.Equal(new[] { "RoadBlock8" }, GameManager.inst.colliderSectors.Where(r => r.activeSelf).Select(r => r.name));
        Assert.False(Play.Shown("Chest"));
        Assert.False(Play.Shown("ScorePanel"));
        Assert.Equal(0, Count("Human"));
        Assert.Equal(1, Count("Crawler"));
        Assert.Equal(6, AIContoller.manager.maxHumans);

        Play.Do("enter Sector9", "wait 2", "click NextSector", "wait 0.1");
        Assert.Equal(0, Count("Crawler"));
        Assert.True(Play.Shown("Boss(Clone)"));
        // Adds 300 directly so that the win panel has a known score to show.
        GameManager.inst.GetComponent<ScoreFloating>().ShowScore(300, false);
        Play.Do("clear 9", "wait 2");
        Assert.True(Play.Shown("GameWinPanel"));
        Assert.False(Play.Shown("ScorePanel"));
        Assert.Equal("300", Text("WinScore"));
        Assert.Equal("300", Text("WinTotal"));
    }
}
