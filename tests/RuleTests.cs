/*
 * Checks the rules behind the player-facing jobs: screen-ratio fitting, medal penalties, goal
 * pieces that arrive late, retry counters, ad frequency, rate milestones, the last level, back-key
 * blocking, level-list indexing, paid purchases, focus handling, pipe reach and the effect pool.
 * Most tests reset and drive the scene through the Play helpers. Some set preferences or add scene
 * objects directly before going on, and one builds Data with no scene at all.
 */
using System;
using System.Linq;
using Billing;
using Firebase.Analytics;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void MenuFitsEachScreenRatioAndFallsBackToTheWidestCamera()
    {
        // Ratios of 2.0 (1080x2160) and about 2.06 (1080x2220) give camera sizes 5.8 and 6.2 and
        // panel widths 300 and 295. A square 1000x1000 screen matches neither and falls back to
        // size 7 and width 257.
        Start(width: 1080, height: 2160);
        Assert.Equal(5.8f, Camera.main.orthographicSize);
        Assert.Equal(300f, ((RectTransform)Find("MenuPanel").transform).sizeDelta.x);
        Start(width: 1080, height: 2220);
        Assert.Equal(6.2f, Camera.main.orthographicSize);
        Assert.Equal(295f, ((RectTransform)Find("MenuPanel").transform).sizeDelta.x);
        Start(width: 1000, height: 1000);
        Assert.Equal(7f, Camera.main.orthographicSize);
        Assert.Equal(257f, ((RectTransform)Find("MenuPanel").transform).sizeDelta.x);
    }

    [Fact]
    public void MedalsLoseOneASliceOverParButNeverTheLast()
    {
        Start(finished: 2);
        Level(1);
        // Against level 1's par of 1, two swipes cost one medal. Four swipes would cost three, but
        // the last medal stays, and the saved best remains 2.
        Swipe(2);
        Run("drop star", "drop star", "wait 2.5");
        Assert.Equal(2, Medals());
        Run("click ResultPanel Retry", "wait 1.5");
        Swipe(4);
        Run("drop star", "drop star", "wait 2.5");
        Assert.Equal(1, Medals());
        Assert.Equal(2, PrefInfo.GetTotalStarForLevel(1));
        Run("click ResultPanel NextLevel", "wait 1.5", "back", "wait 1.5");
        // Level 3 is checked the same way with five swipes and two star boxes, and it still leaves
        // one medal.
        Level(3);
        Swipe(5);
        Run("drop starbox", "drop starbox", "wait 4.5");
        Assert.Equal(1, Medals());
    }

    [Fact]
    public void ThePieceAfterTheGoalDoesNotFinishTheLevelAgain()
    {
        Start();
        Level(1);
        // A third star dropped after the result must not finish the level again: after NextLevel,
        // level 2 is shown and no result panel.
        Run("drop star", "drop star", "wait 2.5", "drop star", "click ResultPanel NextLevel", "wait 2.5");
        Assert.Equal("LEVEL 2", Text("LevelText"));
        Assert.False(Shown("ResultPanel"));
    }

    [Fact]
    public void TheStuckPromptOpensOnTheTenthRetryItsHintSkipsTheRestartAndClosingRestarts()
    {
        Start();
        Level(1);
        // Nine retries leave the stuck prompt closed; the tenth opens it.
        for (int retry = 1; retry < 10; retry++)
        {
            Run("click GameUI Retry", "wait 0.5");
            Assert.False(Shown("HintPanelStuck"));
        }
        Run("click GameUI Retry", "wait 0.5");
        Assert.True(Shown("HintPanelStuck"));
        LevelMap map = Map;
        // The prompt's UseHint shows the hint between 0.8 and 1.0 s and keeps the same level map,
        // so the level is not rebuilt.
        Run("click HintPanelStuck UseHint", "wait 0.8");
        Assert.False(map.hint.activeSelf);
        Run("wait 0.2");
        Assert.True(map.hint.activeSelf);
        Run("wait 1");
        Assert.Same(map, Map);

        Start();
        Level(1);
        for (int retry = 1; retry <= 10; retry++)
        {
            Run("click GameUI Retry", "wait 0.5");
        }
        map = Map;
        // Closing the prompt instead rebuilds the level: a new map object, with its hint hidden.
        Run("click HintPanelStuck Close", "wait 1");
        Assert.NotSame(map, Map);
        Assert.False(Map.hint.activeSelf);
    }

    [Fact]
    public void RetriesShowAnInterstitialEveryFifthRetryOnlyFromLevelSix()
    {
        // On level 5, five retries show no interstitial; on level 6 only the fifth retry does.
        Start(finished: 5);
        Level(5);
        for (int retry = 1; retry <= 5; retry++)
        {
            Assert.DoesNotContain("AdMob: interstitial", Output("click GameUI Retry", "wait 0.5"));
        }
        Start(finished: 5);
        Level(6);
        for (int retry = 1; retry <= 5; retry++)
        {
            Assert.Equal(retry == 5, Output("click GameUI Retry", "wait 0.5").Contains("AdMob: interstitial shown"));
        }
    }

    [Fact]
    public void NoAdsMeansNoInterstitial()
    {
        Start();
        // With ads turned off, even the seventh NextLevel, which shows an interstitial in
        // JobTests, prints nothing.
        PrefInfo.SetAd(false);
        Level(1);
        for (int next = 1; next <= 7; next++)
        {
            Skip();
            Assert.DoesNotContain("AdMob: interstitial", Output("click ResultPanel NextLevel", "wait 1.5"));
        }
    }

    [Fact]
    public void TheRatePromptShowsOncePerMilestone()
    {
        Start(finished: 9);
        // The DidRateAtLevel_10 preference marks the level-10 prompt as used, so NextLevel goes
        // straight to level 11.
        PlayerPrefs.SetInt("DidRateAtLevel_10", 1);
        Level(10);
        Skip();
        Run("click ResultPanel NextLevel", "wait 1.5");
        Assert.False(Shown("Rate"));
        Assert.Equal("LEVEL 11", Text("LevelText"));
    }

    [Fact]
    public void NextAfterTheLastLevelThanksThePlayerOnTheMenu()
    {
        // NextLevel after level 60 returns to the menu with a thanks message and 60/60. Level 5
        // can still be replayed from scratch, with its result hidden and its counters reset.
        Start(finished: 59);
        Level(60);
        Skip();
        Run("click ResultPanel NextLevel", "wait 2");
        Assert.Equal("Thank you for playing this game", Text("Messageheader"));
        Assert.True(Shown("Menu"));
        Assert.False(Shown("Game"));
        Assert.Equal("60/60", Text("CurrentLevel"));
        Run("back", "wait 0.5");
        Assert.False(Shown("MessagePanel"));
        Run("back", "wait 0.5");
        Assert.True(Shown("ExitPanel"));
        Run("back", "wait 0.5");
        Level(5);
        Assert.False(Shown("ResultPanel"));
        Assert.Equal("0/1", Text("SliceText"));
    }

    [Fact]
    public void TheBackKeyIsBlockedOnTheResultAndFreedByTheHudsBackButton()
    {
        Start();
        Level(1);
        // Back on the result panel is ignored, and only GameUI Back returns to the menu; the next
        // back opens Rate because the Rate preference is unset.
        Run("drop star", "drop star", "wait 2.5", "back", "wait 1");
        Assert.True(Shown("ResultPanel"));
        Run("click ResultPanel Retry", "wait 1.5", "click GameUI Back", "wait 1.5");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("Game"));
        Run("back", "wait 0.5");
        Assert.True(Shown("Rate"));
    }

    [Fact]
    public void DataGetCountsLevelsFromOneAndAddLinksEachToTheNext()
    {
        // Data.Get is one-based: Get(0) throws ArgumentOutOfRangeException and Get(4), past the
        // end, returns null. Add sets each level's next to the level added after it, so the last
        // one's next stays null.
        Data data = new Data();
        for (int level = 1; level <= 3; level++)
        {
            data.Add(new LevelData(level));
        }
        Assert.Equal(1, data.Get(1).level);
        Assert.Same(data.Get(2), data.Get(1).next);
        Assert.Null(data.Get(3).next);
        Assert.Null(data.Get(4));
        Assert.Throws<ArgumentOutOfRangeException>(() => data.Get(0));
    }

    [Fact]
    public void PurchasesGrantOnlyWhenPaid()
    {
        Start();
        Level(1);
        // Until the store answers paid, the hint, skip, no-ads and premium purchases change
        // nothing: one hint, one skip, ads on and no REMOVE_AD_SUCCESS.
        Run("click GameUI GetMoreHint", "click GameUI GetMoreSkip");
        MasterControl.Instance.BuyNoAds();
        MasterControl.Instance.BuyPremium();
        Assert.Equal(new[] { 1, 1 }, new[] { PrefInfo.GetTotalHint(), PrefInfo.GetTotalSkip() });
        Assert.True(PrefInfo.IsUsingAd());
        Assert.DoesNotContain("REMOVE_AD_SUCCESS", FirebaseAnalytics.events);

        // Once paid, GetMoreHint adds 5 hints (1 to 6). Premium adds 5 hints and 5 skips (6 to 11,
        // 1 to 6), turns ads off and hides both buttons.
        Store.AnswerPaidForTest(true);
        Run("click GameUI GetMoreHint");
        Assert.Equal("HINT(6)", Text("HintButton"));
        Run("back", "wait 1.5", "click Menu Premium", "wait 0.5", "click PremiumPanel GetPremium", "wait 0.5");
        Assert.Equal(new[] { 11, 6 }, new[] { PrefInfo.GetTotalHint(), PrefInfo.GetTotalSkip() });
        Assert.False(PrefInfo.IsUsingAd());
        Assert.False(Shown("NoAdButton"));
        Assert.False(Shown("PremiumButton"));
        Assert.Contains("REMOVE_AD_SUCCESS", FirebaseAnalytics.events);
    }

    [Fact]
    public void FocusClosesTheRateDialogUnlessTheStoreWasJustOpened()
    {
        Start();
        // Losing focus keeps the rate dialog open and regaining it closes it; after that, back
        // opens Exit instead of Rate.
        Run("back", "wait 0.5", "focus false", "wait 0.5");
        Assert.True(Shown("Rate"));
        Run("focus true", "wait 0.5");
        Assert.False(Shown("Rate"));
        Run("back", "wait 0.5");
        Assert.True(Shown("Exit"));
        PlayerPrefs.SetInt("Rate", 0);
        // With Rate reset to 0, opening the store through RateUs makes the next focus gain leave
        // the dialog open.
        Run("click Exit Close", "wait 0.5", "back", "wait 0.5", "click Rate RateUs", "focus true", "wait 0.5");
        Assert.True(Shown("Rate"));
    }

    [Fact]
    public void ThePipeReachesItsNearestSolidObstacleAndKeepsItsLengthWithNone()
    {
        Start();
        Level(1);
        // The solid crate stops the pipe at length 2.5, while the trigger zone is ignored.
        GameObject crate = new GameObject("Crate");
        crate.transform.SetParent(Find("Game").transform);
        crate.transform.localPosition = new Vector3(0f, 2f);
        crate.AddComponent<BoxCollider2D>();
        GameObject zone = new GameObject("Zone");
        zone.transform.SetParent(Find("Game").transform);
        zone.transform.localPosition = new Vector3(-2f, 2f);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.RunFrames(1);
        BoxCollider2D box = Find("Pipe").GetComponent<BoxCollider2D>();
        Assert.Equal(2.5f, box.size.x, 3);
        // With both the crate and the wall destroyed there is nothing to reach, and the pipe keeps
        // its last length.
        UnityEngine.Object.Destroy(crate);
        UnityEngine.Object.Destroy(Find("Wall"));
        Host.RunFrames(1);
        Assert.Equal(2.5f, box.size.x, 3);
    }

    [Fact]
    public void ThePoolHandsOutEachEffectUntilItsParticlesStop()
    {
        Start();
        Level(1);
        // Sixteen drops but only fifteen Explode effects play, and GetEffect returns null while
        // all of them are busy; 1.1 s later one has stopped and is handed out again.
        for (int i = 0; i < 16; i++)
        {
            Run("drop block Theme1 1");
        }
        Assert.Equal(15, Host.Objects.Count(o => o.name == "Explode" && o.activeInHierarchy && !o.GetComponent<ParticleSystem>().isStopped));
        Assert.Null(EffectManager.Instance.GetEffect(EffectType.Explode));
        Host.RunSeconds(1.1f);
        Assert.NotNull(EffectManager.Instance.GetEffect(EffectType.Explode));
    }
}
