/*
 * Walks the game through one player-facing job per test, using the Play helpers. Each test first
 * calls Start, which resets the host, seeds the random generator with 1, sizes the screen, builds
 * the scene and marks the first levels finished. It then issues click, touch, drag, drop, back and
 * wait commands and reads the resulting objects, texts, preferences and analytics events. Start
 * clears shared static state and the assembly turns off parallel tests, so each test rests only on
 * its own command order. Several waits sit just either side of a transition, so a pair of
 * assertions brackets its timing.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One test a job, each reached as a player reaches it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// With seconds 1.4 the menu is still off-screen at x -500, and one second later (2.4 s) it
    /// sits at 0, so the slide-in lands between the two. Camera size 5 and panel width 337.15
    /// belong to the default 1080x1920 screen, a height-to-width ratio of about 1.78; RuleTests
    /// covers other ratios.
    /// </summary>
    [Fact]
    public void Start_MenuFitsTheScreenSlidesInAfterASecondAndAHalfAndShowsProgress()
    {
        Start(seconds: 1.4f);
        Assert.Equal(-500f, Find("Menu").transform.localPosition.x);
        Host.RunSeconds(1f);
        Assert.Equal(0f, Find("Menu").transform.localPosition.x);
        Assert.Equal(5f, Camera.main.orthographicSize);
        Assert.Equal(337.15f, ((RectTransform)Find("MenuPanel").transform).sizeDelta.x, 2);
        Assert.Equal("1/60", Text("CurrentLevel"));
        Assert.Equal("0", Text("TotalMedal"));
        Assert.Equal(Theme(0), Find("StartButton").GetComponent<Image>().color);
        Assert.Equal("1", Text("Level1"));
        Assert.False(Locked(1));
        Assert.True(Locked(2));
        // Level 1 is unlocked but not yet played here, and its child 0 is expected hidden; Locked
        // reads child 3 instead.
        Assert.False(Find("Level1").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void MenuScroll_GoesToTopBottomAndCurrentChapterUntilATouch()
    {
        Start();
        Transform holder = Find("MenuHolder").transform;
        Assert.Equal(271f, holder.localPosition.y);
        // The three alphas follow the position: at the start only toBottomImage is 0.6, and at the
        // bottom it is the only one at 0.2.
        Assert.Equal(new[] { 0.2f, 0.2f, 0.6f }, new[] { Alpha("backToTOpImage"), Alpha("toLevelImage"), Alpha("toBottomImage") });
        Run("click Menu GoToBottom", "wait 1");
        Assert.Equal(1199f, holder.localPosition.y);
        Assert.Equal(new[] { 0.6f, 0.6f, 0.2f }, new[] { Alpha("backToTOpImage"), Alpha("toLevelImage"), Alpha("toBottomImage") });
        Run("click Menu BackToTop", "wait 1");
        Assert.Equal(0f, holder.localPosition.y);
        // A touch 0.05 s after ToCurrent stops the scroll partway, so the holder must end strictly
        // between the top (0) and the starting spot (271).
        Run("click Menu ToCurrent", "wait 0.05", "touch 500 500", "wait 1", "release");
        Assert.InRange(holder.localPosition.y, 1f, 270f);
    }

    [Fact]
    public void PlayALevel_FromTheStartButtonOrAnOpenLevelButton()
    {
        // With one level finished, Level(3) opens nothing because level 3 is still locked, while
        // PlayGame opens level 2, the first unfinished one.
        Start(finished: 1);
        Level(3);
        Assert.False(Shown("GameUI"));
        Run("click Menu PlayGame", "wait 1");
        Assert.Equal("LEVEL 2", Text("LevelText"));
        // Level 2 counts slices against 2 and mass against 10 and hides the star counter; a new
        // install starts with one hint and one skip.
        Assert.Equal(new[] { "0/2", "0/10", "HINT(1)", "SKIP(1)" }, new[] { Text("SliceText"), Text("MassText"), Text("HintButton"), Text("SkipButton") });
        Assert.False(Shown("StarText"));
        Assert.Equal(Theme(0), Find("EndPointer").GetComponent<SpriteRenderer>().color);
        // Back plus 1.5 s returns to the menu so that another level can be opened; level 1 shows
        // the star counter instead of mass.
        Run("back", "wait 1.5");
        Level(1);
        Assert.Equal("LEVEL 1", Text("LevelText"));
        Assert.Equal("0/2", Text("StarText"));
    }

    [Fact]
    public void Mode1_SwipesCountSlicesAndStarsFinishTheLevel()
    {
        Start();
        Level(1);
        // A touch released without a drag is not a slice; the drag in Swipe, from (100, 100) to
        // (900, 900), is, and it leaves the pointers at x -2.29 and 1.875.
        Run("touch 100 100", "release");
        Assert.Equal("0/1", Text("SliceText"));
        Swipe();
        Assert.Equal("1/1", Text("SliceText"));
        Assert.Equal(-2.29f, Find("StartPointer").transform.localPosition.x, 2);
        Assert.Equal(1.875f, Find("EndPointer").transform.localPosition.x, 2);
        Run("drop star");
        Assert.Equal("1/2", Text("StarText"));
        // The result panel is still hidden 0.6 s after the second star and shown within 2.6 s; one
        // slice against a par of 1 earns all three medals, and they are saved.
        Run("drop star", "wait 0.6");
        Assert.False(Shown("ResultPanel"));
        Run("wait 2");
        Assert.Equal(3, Medals());
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(1));
        Assert.True(PrefInfo.IsThisLevelFinished(1));
    }

    [Fact]
    public void Mode2_OnlyTheLevelsBlockTypeAddsMass()
    {
        Start(finished: 1);
        Level(2);
        // A Theme2 block of mass 50 adds nothing on level 2, while a Theme1 block of 4.5 reads
        // 4/10, so only the level's own block type counts.
        Run("drop block Theme2 50");
        Assert.Equal("0/10", Text("MassText"));
        Run("drop block Theme1 4.5");
        Assert.Equal("4/10", Text("MassText"));
        Assert.Equal(Theme(0), Find("MassIcon").GetComponent<Image>().color);
        // Three swipes against a par of 2 is one over, which costs one medal; the extra 6 brings
        // the mass to 10.5, past the goal of 10.
        Swipe(3);
        Run("drop block Theme1 6", "wait 2.5");
        Assert.Equal(2, Medals());
        Assert.Equal(2, PrefInfo.GetTotalStarForLevel(2));
    }

    [Fact]
    public void Mode3_AStarBoxCountsAfterASecondAndSevenTenths()
    {
        Start(finished: 2);
        Level(3);
        // The first star box is not counted at 1.6 s but is at 1.8 s, which brackets its delay.
        Run("drop starbox", "wait 1.6");
        Assert.Equal("0/2", Text("StarText"));
        Run("wait 0.2");
        Assert.Equal("1/2", Text("StarText"));
        Run("drop starbox", "wait 2.3");
        Assert.False(Shown("ResultPanel"));
        Run("wait 2");
        Assert.Equal(3, Medals());
        // Retry from the result, drop a new star box, then press GameUI Retry before it counts:
        // the counter must read 0/2, so a restart drops the pending box.
        Run("click ResultPanel Retry", "wait 1", "drop starbox", "click GameUI Retry", "wait 2");
        Assert.Equal("0/2", Text("StarText"));
    }

    [Fact]
    public void Result_WatchAnAdForThreeStarsThenRetryAndNextStartClean()
    {
        Start();
        Level(1);
        // Three swipes against par 1 leaves only the one medal that is never lost; the
        // congratulation must be one of the five uppercased first-row entries of congratTexts.
        Swipe(3);
        Run("drop star", "drop star", "wait 2.5");
        Assert.Equal(1, Medals());
        Assert.Contains(Text("Congrat"), Enumerable.Range(0, 5).Select(i => Controller.congratTexts[0, i].ToUpper()));
        // Watching the ad raises both the shown medals and the saved best to 3 and hides the
        // offer.
        Run("click ResultPanel WatchAd3Star", "wait 2");
        Assert.Equal(3, Medals());
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(1));
        Assert.False(Shown("WatchAdButton"));
        Run("click ResultPanel Retry", "wait 1.5");
        Assert.False(Shown("ResultPanel"));
        Assert.Equal(new[] { "LEVEL 1", "0/1", "0/2" }, new[] { Text("LevelText"), Text("SliceText"), Text("StarText") });
        // After NextLevel the flash image is up at 0.1 s, and level 2 is ready by 1.5 s.
        Run("drop star", "drop star", "wait 2.5", "click ResultPanel NextLevel", "wait 0.1");
        Assert.True(Shown("FlashImage"));
        Run("wait 1.4");
        Assert.Equal(new[] { "LEVEL 2", "0/2", "0/10" }, new[] { Text("LevelText"), Text("SliceText"), Text("MassText") });
    }

    [Fact]
    public void Hints_PaidOnceALevelFreeOnFixedLevelsAndNoneWithoutAny()
    {
        Start(finished: 3);
        Level(1);
        // With three levels finished, level 1 shows its hint without spending one: the button
        // still reads HINT(1).
        Run("click GameUI Hint");
        Assert.True(Map.hint.activeSelf);
        Assert.Equal("HINT(1)", Text("HintButton"));
        Run("back", "wait 1.5");
        Level(3);
        Run("click GameUI ShowHintPanel", "wait 0.5");
        Assert.Equal("$0.99", Text("HintPrice"));
        Assert.Equal(Theme(0), Find("HintBuy").GetComponent<Image>().color);
        // Using the only hint on level 3 empties the count, shown as plain HINT. After Retry the
        // hint is hidden, but it shows again for free on the same level.
        Run("click HintPanel UseHint", "wait 0.5");
        Assert.False(Shown("HintPanel"));
        Assert.Equal("HINT", Text("HintButton"));
        Assert.True(Map.hint.activeSelf);
        Run("click GameUI Retry", "wait 1");
        Assert.False(Map.hint.activeSelf);
        Run("click GameUI Hint");
        Assert.True(Map.hint.activeSelf);
        // GetMoreHint without a paid store answer grants nothing, so level 4 has no hint to show
        // and the total stays 0.
        Run("click GameUI GetMoreHint", "back", "wait 1.5");
        Level(4);
        Run("click GameUI Hint");
        Assert.False(Map.hint.activeSelf);
        Assert.Equal(0, PrefInfo.GetTotalHint());
    }

    [Fact]
    public void Skips_UseOneThenAVideoPaysWhenNoneAreLeft()
    {
        Start();
        Level(1);
        Run("click GameUI ShowSkipPanel", "wait 0.5");
        Assert.Equal("$0.99", Text("SkipPrice"));
        Assert.False(Shown("VideoIcon"));
        Assert.Equal(Theme(0), Find("SkipBuy").GetComponent<Image>().color);
        // A skip finishes level 1 with no medals, marks it finished and leaves the button at plain
        // SKIP, with none left.
        Run("click SkipPanel UseSkip", "wait 2.5");
        Assert.Equal(0, Medals());
        Assert.True(Shown("ResultPanel"));
        Assert.Equal("SKIP", Text("SkipButton"));
        Assert.True(PrefInfo.IsThisLevelFinished(1));
        Run("click ResultPanel NextLevel", "wait 1.5", "click GameUI ShowSkipPanel", "wait 0.5");
        // With no skips left the panel shows the video icon; after GetMoreSkip, UseSkip still
        // finishes level 2 while the saved total stays 0.
        Assert.True(Shown("VideoIcon"));
        Run("click SkipPanel GetMoreSkip", "wait 0.5", "click GameUI ShowSkipPanel", "wait 0.5", "click SkipPanel UseSkip", "wait 1.5");
        Assert.Equal(0, PrefInfo.GetTotalSkip());
        Assert.True(Shown("ResultPanel"));
        Assert.True(PrefInfo.IsThisLevelFinished(2));
    }

    [Fact]
    public void DeviceBack_ClosesTheTopPanelThenTheGameThenOpensTheExitRate()
    {
        Start();
        // A back 0.1 s after PlayGame, during the slide-in, leaves the game open.
        Run("click Menu PlayGame", "wait 0.1", "back", "wait 1");
        Assert.True(Shown("Game"));
        // Each back closes only the topmost layer: first the hint panel, then the game together
        // with its HUD. On the menu a back opens the exit panel, worded EXIT NOW, and one more
        // back closes the Rate object.
        Run("click GameUI ShowHintPanel", "wait 0.5", "back", "wait 0.5");
        Assert.False(Shown("HintPanel"));
        Assert.True(Shown("Game"));
        Run("back", "wait 1.5");
        Assert.False(Shown("Game"));
        Assert.False(Shown("GameUI"));
        Run("back", "wait 0.5");
        Assert.True(Shown("ExitPanel"));
        Assert.Equal("EXIT NOW", Text("ExitText"));
        Run("back", "wait 0.5");
        Assert.False(Shown("Rate"));
        Assert.True(Shown("Menu"));
    }

    [Fact]
    public void Rate_OpensAtLevelTenAndFiveStarsGoToTheStore()
    {
        Start(finished: 9);
        Level(10);
        // Skipping level 10 and pressing NextLevel opens the rate panel before level 11 loads, so
        // the level text still reads LEVEL 10.
        Skip();
        Run("click ResultPanel NextLevel", "wait 1");
        Assert.True(Shown("RatePanel"));
        Assert.Equal("No thanks", Text("ExitText"));
        Assert.Equal("LEVEL 10", Text("LevelText"));
        // SelectStar takes a zero-based index: 4 lights the fifth star in yellow (1, 212/255, 0).
        // Submitting five stars opens the store link and logs RATE_STAR_5.
        Run("click Rate SelectStar 4");
        Assert.Equal(new Color(1f, 212f / 255f, 0f), Find("Star5").GetComponent<Image>().color);
        Assert.Contains("OpenURL market://details?id=slice.puzzle", Output("click Rate Submit", "wait 0.5"));
        Assert.Equal("THANKS FOR RATING", Text("Messageheader"));
        Assert.Contains("RATE_STAR_5", FirebaseAnalytics.events);
        Run("click Rate Quit", "wait 1.5");
        Assert.False(Shown("Rate"));
        Assert.Equal("LEVEL 11", Text("LevelText"));
    }

    [Fact]
    public void Exit_QuitEndsTheProgram()
    {
        Start();
        // With the Rate preference at 1, back opens Exit instead of Rate; its Quit goes through
        // Application.Quit, which sets Host.quit.
        PlayerPrefs.SetInt("Rate", 1);
        Run("back", "wait 0.5");
        Assert.True(Shown("Exit"));
        Run("click Exit Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void Message_NoConnectionIsShownAndCloses()
    {
        Start();
        Run("click Menu Premium", "wait 0.5");
        Assert.Equal("$2.99", Text("PremiumPrice"));
        // Application here always reports NotReachable, and the purchase closes the panel and
        // shows NO CONNECTION; once the message is closed, the next back reaches the rate panel.
        Run("click PremiumPanel GetPremium", "wait 0.5");
        Assert.False(Shown("PremiumPanel"));
        Assert.Equal("NO CONNECTION", Text("Messageheader"));
        Run("back", "wait 0.5");
        Assert.False(Shown("MessagePanel"));
        Run("back", "wait 0.5");
        Assert.True(Shown("Rate"));
    }

    [Fact]
    public void Premium_ShownOnceOnTheFourthMenuVisitAndTheLeaderboardNeedsSignIn()
    {
        Start();
        // Three round trips from the menu into a game and back; the premium panel must appear only
        // after the third.
        for (int visit = 2; visit <= 4; visit++)
        {
            Assert.False(Shown("PremiumPanel"));
            Run("click Menu PlayGame", "wait 1", "back", "wait 1.5");
        }
        Assert.True(Shown("PremiumPanel"));
        Run("back", "wait 0.5");
        Assert.False(Shown("PremiumPanel"));
        Run("back", "wait 0.5");
        Assert.True(Shown("ExitPanel"));
        // A further round trip does not bring the panel back, though the premium button stays.
        // LocalUser.Authenticate always answers false, so the leaderboard logs a sign-in failure.
        Run("back", "wait 0.5", "click Menu PlayGame", "wait 1", "back", "wait 1.5");
        Assert.False(Shown("PremiumPanel"));
        Assert.True(Shown("PremiumButton"));
        Assert.Contains("Leaderboard: sign-in failed", Output("click Menu ShowLeaderBoard"));
    }

    [Fact]
    public void Ads_TheSeventhNextLevelShowsAnInterstitialAndAnAdMobVideoLoadsAgainWhenClosed()
    {
        Start();
        Level(1);
        for (int next = 1; next <= 7; next++)
        {
            Skip();
            // Only the seventh NextLevel in a row prints the interstitial line; Output captures
            // the console, where Debug.Log writes.
            Assert.Equal(next == 7, Output("click ResultPanel NextLevel", "wait 1.5").Contains("AdMob: interstitial shown"));
        }
        Skip();
        // Two reward videos in a row both succeed, so a closed video is loaded again before the
        // next request.
        Assert.True(AdsManager.Instance.ShowRewardAdmob());
        Assert.True(AdsManager.Instance.ShowRewardAdmob());
    }

    [Fact]
    public void Analytics_LogsRetrySkipLevelAndHintEvents()
    {
        Start();
        Level(1);
        Run("click GameUI Retry", "wait 1");
        Skip();
        Run("click ResultPanel NextLevel", "wait 1.5", "click GameUI Hint");
        // Assert.Equal compares the whole event list in order, so any other event logged during
        // this flow fails it; the hint on level 2 is logged as free.
        Assert.Equal(new[] { "RETRY_LEVEL_1", "SKIP_LEVEL_1", "GAME_LEVEL_1", "FREE_HINT" }, FirebaseAnalytics.events);
    }

    [Fact]
    public void Effects_ACollectedPiecePlaysItsEffectWhereItFell()
    {
        Start();
        Level(1);
        Run("drop star");
        // Single fails unless exactly one StarPopUp is active, so one collected star must start
        // one pooled effect, at y -4 and still playing, while the star itself is hidden.
        GameObject effect = Host.Objects.Single(o => o.name == "StarPopUp" && o.activeInHierarchy);
        Assert.Equal(-4f, effect.transform.position.y, 3);
        Assert.False(effect.GetComponent<ParticleSystem>().isStopped);
        Assert.False(Shown("star"));
    }

    [Fact]
    public void WindPipe_ReachesTheWallAndSpinsItsBlade()
    {
        Start();
        Level(1);
        // A box 4 wide with its centre offset by 2 spans local x 0 to 4, starting at the pipe and
        // ending at the wall.
        BoxCollider2D box = Find("Pipe").GetComponent<BoxCollider2D>();
        Assert.Equal(4f, box.size.x, 3);
        Assert.Equal(2f, box.offset.x, 3);
        Assert.Equal(0.8f, Find("Light").GetComponent<ParticleSystem>().startLifetime, 3);
        Assert.Equal(10f, Find("Pipe").GetComponent<PointEffector2D>().forceMagnitude);
        // A positive z angle shows the blade has turned during the frames already run.
        Assert.True(Find("Blade").transform.localEulerAngles.z > 0f);
    }

    [Fact]
    public void Progress_KeepsTheBestStarsAndUnlocksTheNextLevel()
    {
        Start();
        Level(1);
        // The first run earns three medals and the retry with three swipes only one. The menu must
        // keep the best, 3, unlock level 2 and leave level 3 locked.
        Run("drop star", "drop star", "wait 2.5", "click ResultPanel Retry", "wait 1.5");
        Swipe(3);
        Run("drop star", "drop star", "wait 2.5", "click ResultPanel NextLevel", "wait 1.5", "back", "wait 1.5");
        Assert.Equal("2/60", Text("CurrentLevel"));
        Assert.Equal("3", Text("TotalMedal"));
        Assert.True(Find("Level1").transform.GetChild(2).gameObject.activeSelf);
        Assert.False(Locked(2));
        Assert.True(Locked(3));
    }
}
