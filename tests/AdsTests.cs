/*
 * Drives the ad manager through Play: a scene is launched, scripted commands are run, and console
 * output captured by Play.Said shows which network displayed an ad. The tests check that a single
 * AdsManager survives a scene change, that each market configures its own app ids, that
 * interstitials wait their delay and take turns, and that turning ads off survives a relaunch that
 * keeps saved prefs. They also cover how a rewarded ad, the wait panel and the web status gate the
 * watch-ad buttons.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Throws if no active object has that name, because GameObject.Find then gives null.
    /// </summary>
    static bool Interactable(string name)
    {
        return Play.Find<Button>(name).interactable;
    }

    [Fact]
    public void TheFirstAdManagerOutlivesSceneLoadsAndStaysAlone()
    {
        Play.Launch(1);
        AdsManager first = AdsManager.Instance;
        Play.Do("click Play", "wait 0.1");
        // Uses the object's implicit conversion to bool, so this fails once the first manager has
        // been destroyed.
        Assert.True(first);
        Play.Do("click Menu", "click MainMenuScore", "wait 0.5");
        Assert.Equal("Menu", Play.Scene);
        Assert.Same(first, AdsManager.Instance);
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
    }

    [Theory]
    [InlineData(Market.GooglePlay, "gp", "gp", true)]
    [InlineData(Market.Amazon, "amazon", "amazon", false)]
    [InlineData(Market.AppStore, "ios", "ios", true)]
    [InlineData(Market.Amazon, "", null, false)]
    public void EachMarketConfiguresItsOwnNetworks(Market market, string appId, string configured, bool unityAds)
    {
        Play.Launch(0);
        AdsManager ads = new GameObject("Ads").AddComponent<AdsManager>();
        ads.market = market;
        ads.adcolonyAppId_GP = ads.adcolonyAppId_Amazon = ads.adcolonyAppId_ios = appId;
        Play.Do("wait 0.1");
        Assert.Equal(configured, AdColony.Ads.AppId);
        Assert.Equal(unityAds, Advertisement.IsReady("video"));
    }

    [Fact]
    public void InterstitialsWaitTheirDelayAndTakeTurns()
    {
        Play.Launch(1);
        // The first ad needs more than 29.9 s and no more than 30.1 s. Each later request needs
        // another 30.1 s and cycles Chartboost, Unity Ads, then AdColony. An immediate request
        // after that shows nothing.
        Assert.DoesNotContain("showing", Play.Said("wait 29.9", "ad"));
        Assert.Contains("[Chartboost]", Play.Said("wait 0.2", "ad Chartboost"));
        Assert.Contains("[Unity Ads]", Play.Said("wait 30.1", "ad"));
        Assert.Contains("[AdColony] showing zone zone-gp", Play.Said("wait 30.1", "ad"));
        Assert.DoesNotContain("showing", Play.Said("ad"));
    }

    [Fact]
    public void AdsOffLastsButRewardedAdsStillShow()
    {
        Play.Launch(1);
        AdsManager.Instance.TurnAdsOff();
        Assert.DoesNotContain("showing", Play.Said("wait 31", "ad"));
        // Relaunches without wiping PlayerPrefs, so the off switch has to come back from saved
        // data; rewarded ads are still expected to show.
        Play.Launch(1, false);
        Assert.DoesNotContain("showing", Play.Said("wait 31", "ad"));
        Assert.True(AdsManager.Instance.ShowAdsReward());
    }

    [Fact]
    public void RewardedAdDoublesTheRoundScoreOnce()
    {
        Play.Launch(1);
        // The round scores 11 from one kill. The reward doubles it to 22, shown with "(x2)", and
        // every watch-ad button is then disabled so the bonus cannot be taken twice.
        Play.Do("click Play", "wait 0.1", "kill 10", "damage 1", "wait 2.1", "click WatchAd_GameOver");
        Assert.True(Play.Shown("LoadPanel"));
        Play.Do("wait 0.1");
        Assert.False(Play.Shown("LoadPanel"));
        Assert.Equal(22, PlayerPrefs.GetInt("Score"));
        Assert.Equal("22   (x2)", Play.Find<Text>("GameOverScore").text);
        Assert.Equal("22", Play.Find<Text>("GameOverTotal").text);
        Assert.False(Interactable("WatchAd_GameOver"));
        Assert.False(GameManager.inst.watchAD_SectorClear.interactable);
        Assert.False(GameManager.inst.watchAD_GameWin.interactable);
    }

    [Fact]
    public void WaitPanelClosesByItselfWhenNoRewardComes()
    {
        Play.Launch(1);
        // With no rewarded zones no reward arrives. The load panel must close by itself between
        // 2.9 s and 3.1 s after the click, and the score stays at the undoubled 11.
        AdColony.Ads.RewardedZones.Clear();
        Play.Do("click Play", "wait 0.1", "kill 10", "enter Sector1", "wait 2", "click WatchAd_SectorClear", "wait 2.9");
        Assert.True(Play.Shown("LoadPanel"));
        Play.Do("wait 0.2");
        Assert.False(Play.Shown("LoadPanel"));
        Assert.Equal(11, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void AdButtonsNeedTheInternet()
    {
        Play.Launch(2);
        // Set after Launch, because Launch puts WebStatus back to 200. A 503 from the local
        // listener must leave the button disabled, while the second launch is back at 200 and
        // enables it.
        Play.WebStatus = 503;
        Play.Do("wait 0.1", "kill 10", "enter Water", "wait 1");
        Assert.False(Interactable("WatchAd_GameOver"));
        Play.Launch(2);
        Play.Do("wait 0.1", "enter Sector1", "wait 2");
        Assert.True(Interactable("WatchAd_SectorClear"));
    }
}
