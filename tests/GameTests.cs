/*
 * Drives the game through its host from outside. Each test builds a fresh scene, sends the same
 * named commands a player's taps, swipes, keys and callbacks would cause, and then checks visible
 * UI text, active objects, saved PlayerPrefs and console lines. The console lines are prefixed
 * "Sound:", "Analytics:", "Ad:" or "Open URL:" and are captured by Output. Waits advance the
 * engine by whole frames, so timed effects such as tweens, pop-up closes and pooled effects finish
 * only after a Wait. Billing answers, reachability and screen size are static switches read by
 * later builds and commands. Tests therefore must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the host's scene afresh on cleared PlayerPrefs, presses what a player presses
/// through the host's commands, and reads what the player sees or what is saved.
/// </summary>
public class GameTests {
    /// <summary>
    /// xUnit makes a new instance for every test, so this runs before each one. Prefs are cleared
    /// and the billing, network and screen switches are reset before Scene.Build, because the build
    /// reads them. The two-second wait lets the menu settle before the first command.
    /// </summary>
    public GameTests() {
        PlayerPrefs.DeleteAll();
        Billing.AnswerPaid = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Screen.width = 1080;
        Screen.height = 1920;
        Scene.Build();
        Wait(2);
    }

    /// <summary>
    /// The frame count is truncated toward zero, so a wait shorter than one frame runs no frames at
    /// all.
    /// </summary>
    private static void Wait(float seconds) {
        Engine.Run((int)(seconds * Host.FramesPerSecond));
    }

    /// <summary>
    /// Console output is redirected for the length of the commands, and the restore sits in finally
    /// so one throwing command cannot leave the console captured. All the commands' lines are
    /// returned as one string.
    /// </summary>
    private static string Output(params string[] commands) {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try {
            foreach (string command in commands) {
                Host.Do(command);
            }
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private static string TextOf(string name) {
        return Host.Find(name).GetComponent<Text>().text;
    }

    private static bool IsActive(string name) {
        return Host.Find(name).activeSelf;
    }

    /// <summary>
    /// Reads the controller's levelMap field by name. It is null while no level is being played,
    /// which is how the tests detect that a locked button did nothing.
    /// </summary>
    private static LevelMap Level() {
        return Scene.Get<LevelMap>(GameController.Instance, "levelMap");
    }

    /// <summary>
    /// Starts the level directly from the loaded data, without a menu button, so no unlock check
    /// applies. The menu is hidden and one second passes so the level can appear.
    /// </summary>
    private static void Play(int level) {
        GameController.Instance.Play(DataLoader.Instance.Load().Get(level));
        MenuController.Instance.Hide();
        Wait(1);
    }

    /// <summary>
    /// Returns the five upper-cased messages in row medals − 1. A medals value of 0 would index row
    /// −1 and throw, so the zero-medal case is checked separately in NoMedalsFallBackToTryAgain.
    /// </summary>
    private static string[] CongratRow(int medals) {
        return Enumerable.Range(0, 5).Select(i => Controller.congratTexts[medals - 1, i].ToUpper()).ToArray();
    }

    // One test a job.

    [Fact]
    public void GameOpensOnTheMenuAndScrollsByChapter() {
        Assert.True(IsActive("MenuController"));
        // Current level over the total of 280. A fresh save sits on level 1.
        Assert.Equal("1/280", TextOf("currentLevelText"));
        Assert.Equal("0", TextOf("totalMedalText"));
        Transform holder = Host.Find("menuHolderTransform").transform;
        Host.Do("MenuController.GoToBottom");
        Wait(2);
        // 271 + 13 × 464 = 6303, the holder's y after scrolling to the bottom.
        Assert.Equal(271 + 13 * 464, holder.localPosition.y, 1);
        Assert.True(IsActive("Chapter14"));
        Assert.False(IsActive("Chapter12"));
        Host.Do("MenuController.BackToTop");
        Wait(2);
        Assert.Equal(0, holder.localPosition.y, 1);
        Host.Do("MenuController.ToCurrent");
        Wait(2);
        Assert.Equal(271, holder.localPosition.y, 1);
    }

    [Fact]
    public void StartButtonAndPlayableLevelButtonsPlayALevel() {
        // With nothing finished, level 2 is locked, so pressing it starts no level.
        Host.Do("LevelButton[2].Press");
        Assert.Null(Level());
        Host.Do("LevelButton[1].Press");
        Wait(1);
        Assert.Equal(1, Level().levelData.level);
        Assert.False(IsActive("MenuController"));
        // Level 1 is marked finished and the menu is set up again, so Play moves on to level 2 and
        // saves it as the selected level.
        PrefInfo.SetLevelFinished(1);
        MenuController.Instance.SetUp();
        Host.Do("MenuController.Play");
        Assert.Equal(2, Level().levelData.level);
        Assert.Equal(2, PrefInfo.GetSelectedLevel());
    }

    [Fact]
    public void Mode1LevelWonOverParOpensTheResult() {
        Host.Do("MenuController.Play");
        Wait(1);
        Host.Do("swipe");
        Host.Do("swipe");
        // Slices made over the level's par: two swipes against a par of one.
        Assert.Equal("2/1", TextOf("sliceText"));
        // The star box trigger plays the star sound and, with all stars gathered, ends the level.
        // One slice over par gives two medals.
        Assert.Contains("Sound: star", Output("StarBox.OnTriggerEnter2D Block"));
        Assert.Equal("1/1", TextOf("starText"));
        Assert.True(IsActive("ResultPanel"));
        Assert.Contains(TextOf("congratText"), CongratRow(2));
        Assert.Equal(2, PrefInfo.GetTotalStarForLevel(1));
        Assert.True(PrefInfo.IsThisLevelUnlocked(1));
    }

    [Fact]
    public void Mode2LevelShowsItsTutorialOnceAndWinsOnDroppedMass() {
        // Level 2 opens with its tutorial message. Once closed, each dropped block adds mass
        // toward 50.
        Play(2);
        Assert.True(IsActive("MessagePanel"));
        Assert.True(IsActive("tutPanel"));
        Host.Do("MessagePanel.Close");
        Wait(1);
        Host.Do("Block1.OnBecameInvisible");
        // Block1 contributes 25, so the target is not yet reached and no result shows.
        Assert.Equal("25/50", TextOf("massText"));
        Assert.False(IsActive("ResultPanel"));
        Host.Do("Block2.OnBecameInvisible");
        Assert.True(IsActive("ResultPanel"));
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(2));
        // Level 4 opens without a message panel.
        Play(4);
        Assert.False(IsActive("MessagePanel"));
    }

    [Fact]
    public void ResultPanelRetriesAndGoesOnWithAnInterstitial() {
        Play(1);
        Host.Do("StarBox.OnTriggerEnter2D Block");
        // Retry logs its analytics event, hides the result and restores the star box with its
        // count at zero.
        Assert.Contains("Analytics: RETRY_LEVEL_1", Output("ResultPanel.Retry"));
        Wait(1);
        Assert.False(IsActive("ResultPanel"));
        Assert.True(IsActive("StarBox"));
        Assert.Equal("0/1", TextOf("starText"));
        Host.Do("StarBox.OnTriggerEnter2D Block");
        Assert.Contains("Ad: AdMob interstitial shown", Output("ResultPanel.NextLevel"));
        Assert.Equal(2, Level().levelData.level);
        string fullBannerID = AdsManager.Instance.fullBannerID;
        // The interstitial ID is blank during the 2.5 s wait and restored before two more seconds.
        // The next NextLevel still shows an interstitial.
        AdsManager.Instance.fullBannerID = "";
        Wait(2.5f);
        AdsManager.Instance.fullBannerID = fullBannerID;
        Wait(2);
        Host.Do("MessagePanel.Close");
        Host.Do("Block3.OnBecameInvisible");
        Assert.Contains("Ad: AdMob interstitial shown", Output("ResultPanel.NextLevel"));
    }

    [Fact]
    public void SkipUsesAStoredSkipThenEarnsOneWithAVideo() {
        Play(1);
        // A fresh save holds one stored skip. Using it finishes level 1 and moves to level 2
        // without an ad.
        Host.Do("SkipPanel.Active");
        Host.Do("SkipPanel.UseSkip");
        Wait(1);
        Assert.True(PrefInfo.IsThisLevelUnlocked(1));
        Assert.Equal(0, PrefInfo.GetTotalSkip());
        Assert.Equal(2, Level().levelData.level);
        Host.Do("SkipPanel.Active");
        // With no skips left, the same button plays a Unity Ads video and still finishes the
        // level.
        Assert.Contains("Ad: Unity Ads video shown", Output("SkipPanel.UseSkip"));
        Assert.True(PrefInfo.IsThisLevelUnlocked(2));
        Assert.Equal(0, PrefInfo.GetTotalSkip());
        Assert.Equal(3, Level().levelData.level);
    }

    [Fact]
    public void PurchasesStayUnpaidUntilTheStoreAnswersPaid() {
        // Store answers default to unpaid, so neither purchase changes ads, buttons or the skip
        // count of 1.
        Host.Do("MenuController.RemoveAds");
        Host.Do("MenuController.Premium");
        Assert.Equal("2.99$", TextOf("priceText"));
        Host.Do("PremiumPanel.GetPremium");
        Host.Do("SkipPanel.Active");
        Host.Do("SkipPanel.GetMoreSkip");
        Assert.True(PrefInfo.IsUsingAd());
        Assert.True(IsActive("noAdButton"));
        Assert.Equal(1, PrefInfo.GetTotalSkip());
        // Offline, the premium purchase stops at a "NO CONNECTION" message.
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Do("MenuController.Premium");
        Host.Do("PremiumPanel.GetPremium");
        Assert.Equal("NO CONNECTION", TextOf("header"));

        Billing.AnswerPaid = true;
        Assert.Contains("Analytics: REMOVE_AD_SUCCESS", Output("MenuController.RemoveAds"));
        Assert.False(PrefInfo.IsUsingAd());
        Assert.False(IsActive("noAdButton"));
        Assert.False(IsActive("premiumButton"));
        Wait(1);
        Host.Do("SkipPanel.Active");
        Host.Do("SkipPanel.GetMoreSkip");
        // Once paid, buying more skips adds five to the one held, giving 6.
        Assert.Equal(6, PrefInfo.GetTotalSkip());
        Play(1);
        Host.Do("StarBox.OnTriggerEnter2D Block");
        // With ads removed, going to the next level shows no interstitial.
        Assert.DoesNotContain("interstitial", Output("ResultPanel.NextLevel"));
    }

    [Fact]
    public void RateDialogTakesFiveStarsToTheStoreAndThanksOnReturn() {
        // Back on the menu opens the rating dialog, while Rate is 0, together with its exit panel.
        Host.Do("key Escape");
        Assert.True(IsActive("Rate"));
        Assert.True(IsActive("exitPanel"));
        // A focus return before submitting shows no thanks and saves nothing.
        Host.Do("Rate.OnApplicationFocus true");
        Assert.False(IsActive("MessagePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        // Star index 4 is the fifth star, so the submit sends the player to the store and logs
        // RATE_STAR_5.
        Host.Do("Rate.SelectStar 4");
        Assert.Equal("EXCELLENT!!!", TextOf("rateText"));
        string output = Output("Rate.Submit");
        Assert.Contains("Open URL: market://", output);
        Assert.Contains("Analytics: RATE_STAR_5", output);
        // Thread.Sleep passes wall-clock time, not engine frames. The later quick-return test
        // shows that a return without this pause is ignored.
        Thread.Sleep(2100);
        Host.Do("Rate.OnApplicationFocus true");
        Assert.Equal("THANKS FOR RATING", TextOf("header"));
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        Wait(1);
        Assert.False(IsActive("Rate"));
    }

    [Fact]
    public void RewardedVideoGivesThreeMedals() {
        // Three swipes against a par of one leave two slices over par, so only one medal is
        // earned.
        Play(1);
        Host.Do("swipe");
        Host.Do("swipe");
        Host.Do("swipe");
        Host.Do("StarBox.OnTriggerEnter2D Block");
        Assert.Equal(1, PrefInfo.GetTotalStarForLevel(1));
        Assert.True(IsActive("watchAdButton"));
        // The rewarded video raises the saved medals to 3 and hides its button.
        Host.Do("ResultPanel.WatchAd3Star");
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(1));
        Assert.False(IsActive("watchAdButton"));
        Wait(2);
        Assert.True(IsActive("medalImages22"));
    }

    [Fact]
    public void BackKeyClosesTheTopPopUpThenAsksToRateOrExit() {
        // The first Escape closes the premium pop-up, and the second is ignored while that close
        // runs, so the rating dialog does not open.
        Host.Do("MenuController.Premium");
        Host.Do("key Escape");
        Host.Do("key Escape");
        Assert.False(IsActive("Rate"));
        Wait(1);
        Assert.False(IsActive("PremiumPanel"));
        Assert.True(BackButton.Instance.canPress);
        Host.Do("key Escape");
        Assert.True(IsActive("Rate"));
        Host.Do("key Escape");
        Wait(1);
        Assert.False(IsActive("Rate"));
        // Once Rate is saved as 1, Back asks to exit instead of to rate.
        PlayerPrefs.SetInt("Rate", 1);
        Host.Do("key Escape");
        Assert.True(IsActive("Exit"));
    }

    [Fact]
    public void AnalyticsLogsEachLevelPlayed() {
        Assert.Contains("Analytics: GAME_LEVEL_1", Output("MenuController.Play"));
    }

    [Fact]
    public void EffectPoolIsBusyUntilItsEffectsStop() {
        // Fifteen Explode effects take every pooled Explode object, so a sixteenth get returns
        // null. Other effect types keep their own pools.
        for (int i = 0; i < 15; i++) {
            EffectManager.Instance.GetEffect(EffectType.Explode).Active(Vector3.zero);
        }
        Assert.Null(EffectManager.Instance.GetEffect(EffectType.Explode));
        Assert.NotNull(EffectManager.Instance.GetEffect(EffectType.StarPopUp));
        Play(2);
        // Winning the level and waiting two seconds lets the played effects stop and return to the
        // pool.
        Host.Do("Block3.OnBecameInvisible");
        Assert.True(IsActive("ResultPanel"));
        Wait(2);
        Assert.NotNull(EffectManager.Instance.GetEffect(EffectType.Explode));
    }

    [Fact]
    public void PipeForceZoneReachesTheWall() {
        Play(1);
        BoxCollider2D zone = Host.Find("Pipe").GetComponent<BoxCollider2D>();
        // An offset of half the 4.5 width puts the box from local x 0 to 4.5, so it extends to one
        // side of the pipe only.
        Assert.Equal(4.5f, zone.size.x, 3);
        Assert.Equal(2.25f, zone.offset.x, 3);
        Assert.Equal(0.9f, Host.Find("Light").GetComponent<ParticleSystem>().startLifetime, 3);
    }

    [Fact]
    public void LevelDataChainsEveryLevelOnce() {
        Data data = DataLoader.Instance.Load();
        // Load caches its data and returns the same object on every call.
        Assert.Same(data, DataLoader.Instance.Load());
        Assert.Equal(Controller.totalLevel, data.Count());
        // Levels link forward through next. Level 280 ends the chain, and 281 does not exist.
        Assert.Same(data.Get(2), data.Get(1).next);
        Assert.Null(data.Get(280).next);
        Assert.Null(data.Get(281));
    }

    // The rules the jobs rest on.

    [Theory]
    [InlineData(1, 1, 3)]
    [InlineData(2, 1, 2)]
    [InlineData(9, 1, 1)]
    [InlineData(0, 0, 0)]
    public void Mode1MedalsLoseOneASliceOverParAtMostTwoAndNoneWithoutTheStars(int slices, int stars, int medals) {
        // Level 1 has a par of one slice. With the star gathered: 1 slice gives 3 medals; 2
        // slices, one over par, give 2; 9 slices would give 3 − 8, which is held at 1. With no
        // star, the result is 0.
        Play(1);
        LevelMap_Mode1 map = (LevelMap_Mode1)Level();
        map.currentTotalSlice = slices;
        map.currentTotalStar = stars;
        map.CalculateMedal();
        Assert.Equal(medals, map.totalEarnedStar);
    }

    [Theory]
    [InlineData(50f, 3)]
    [InlineData(49.9f, 0)]
    public void Mode2MedalsNeedTheTruncatedMass(float mass, int medals) {
        // Mass is truncated before the comparison, so 49.9 counts as 49, short of 50, and earns
        // nothing.
        Play(2);
        LevelMap_Mode2 map = (LevelMap_Mode2)Level();
        map.currentTotalMass = mass;
        map.CalculateMedal();
        Assert.Equal(medals, map.totalEarnedStar);
    }

    [Fact]
    public void Mode2BlockImageTakesItsKindsColourElseTheChapters() {
        // Level 42 uses red blocks, so the image takes the red material's colour.
        Play(42);
        LevelMap_Mode2 map = (LevelMap_Mode2)Level();
        Image blockImage = Host.Find("blockImage").GetComponent<Image>();
        Assert.Equal(Controller.Instance.themeMaterials[(int)my.BlockType.Red].color, blockImage.color);
        // With no kind set, the image falls back to themeMaterials[2]. Chapters hold 20 levels
        // (see MedalsSumByChapterAndInAll), so level 42 is in chapter 3.
        map.type = my.BlockType.None;
        map.SetRequirement();
        Assert.Equal(Controller.Instance.themeMaterials[2].color, blockImage.color);
    }

    [Fact]
    public void Mode2CountsOnlyItsKindAndWinsOnce() {
        Play(2);
        // A block of another kind drops without adding mass.
        Host.Find("Block1").GetComponent<Block>().type = my.BlockType.None;
        Host.Do("Block1.OnBecameInvisible");
        Assert.Equal(0f, ((LevelMap_Mode2)Level()).currentTotalMass);
        Host.Do("Block3.OnBecameInvisible");
        Host.Do("Block2.OnBecameInvisible");
        Assert.Equal(100f, ((LevelMap_Mode2)Level()).currentTotalMass, 3);
        // Block3 already reaches the target and Block2 adds its mass as well, but only one
        // firework effect plays.
        Assert.Equal(1, EffectManager.Instance.GetComponentsInChildren<ParticleFireWorkEffect>().Count(e => e.IsActive()));
    }

    [Fact]
    public void BestMedalsAreKept() {
        // The first run earns 3 medals. The retry with three swipes earns 1.
        Play(1);
        Host.Do("StarBox.OnTriggerEnter2D Block");
        Host.Do("ResultPanel.Retry");
        Wait(1);
        Host.Do("swipe");
        Host.Do("swipe");
        Host.Do("swipe");
        Host.Do("StarBox.OnTriggerEnter2D Block");
        // The result shows the one-medal message, but the saved best stays 3.
        Assert.Contains(TextOf("congratText"), CongratRow(1));
        Assert.Equal(3, PrefInfo.GetTotalStarForLevel(1));
    }

    [Fact]
    public void MedalsSumByChapterAndInAll() {
        // Levels 1–20 form chapter 1, 21–40 chapter 2 and 261–280 chapter 14. The menu total is 3
        // + 2 + 1 = 6.
        PrefInfo.SetTotalStarForLevel(20, 3);
        PrefInfo.SetTotalStarForLevel(21, 2);
        PrefInfo.SetTotalStarForLevel(280, 1);
        Assert.Equal(3, PrefInfo.GetTotalStarForChapter(1));
        Assert.Equal(2, PrefInfo.GetTotalStarForChapter(2));
        Assert.Equal(1, PrefInfo.GetTotalStarForChapter(14));
        MenuController.Instance.SetUp();
        Assert.Equal("6", TextOf("totalMedalText"));
    }

    [Fact]
    public void LevelsUnlockOnePastTheFinishedCountAndTheCurrentLevelStopsAtTheLast() {
        // Finishing one level unlocks up to level 2, while level 3 stays locked.
        PrefInfo.SetLevelFinished(1);
        MenuController.Instance.SetUp();
        Host.Do("LevelButton[3].Press");
        Assert.Null(Level());
        Host.Do("LevelButton[2].Press");
        Assert.Equal(2, Level().levelData.level);
        for (int level = 1; level <= Controller.totalLevel; level++) {
            PrefInfo.SetLevelFinished(level);
        }
        MenuController.Instance.SetUp();
        // With all 280 finished, the current level is shown as 280 rather than 281.
        Assert.Equal("280/280", TextOf("currentLevelText"));
    }

    [Theory]
    [InlineData(1080, 1920, 5f, 337.15f)]
    [InlineData(1080, 2340, 6.5f, 277.1f)]
    [InlineData(1440, 2960, 6.2f, 295f)]
    [InlineData(1000, 1000, 7f, 257f)]
    public void MenuFitsTheScreenRatioOrFallsBack(int width, int height, float cameraSize, float mapWidth) {
        // The height-to-width ratios in the rows are about 1.78, 2.17 and 2.06. The square 1.0
        // screen takes the fallback size of 7 and width of 257.
        Screen.width = width;
        Screen.height = height;
        Scene.Build();
        Assert.Equal(cameraSize, Camera.main.orthographicSize);
        Assert.Equal(mapWidth, Host.Find("rectTransform").GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void ChapterShownFollowsTheScrollPosition() {
        Transform holder = Host.Find("menuHolderTransform").transform;
        // At a holder y of 734 chapter 3 stays hidden, and at 735 it shows. Chapter 1 stays active
        // alongside it.
        holder.localPosition = new Vector3(0, 734);
        Wait(0.1f);
        Assert.False(IsActive("Chapter3"));
        holder.localPosition = new Vector3(0, 735);
        Wait(0.1f);
        Assert.True(IsActive("Chapter3"));
        Assert.True(IsActive("Chapter1"));
    }

    [Fact]
    public void PremiumPopUpOpensOnTheFourthMenuSetUpOnlyOnce() {
        // The third explicit set-up opens the premium pop-up.
        MenuController.Instance.SetUp();
        MenuController.Instance.SetUp();
        Assert.False(IsActive("PremiumPanel"));
        MenuController.Instance.SetUp();
        Assert.True(IsActive("PremiumPanel"));
        // Prefs are not cleared before this rebuild, so four more set-ups do not reopen the
        // pop-up.
        Scene.Build();
        Wait(1);
        for (int i = 0; i < 4; i++) {
            MenuController.Instance.SetUp();
        }
        Assert.False(IsActive("PremiumPanel"));
    }

    [Fact]
    public void NoMedalsFallBackToTryAgain() {
        Controller.Instance.resultPanel.Active();
        // Zero medals give the fallback text instead of a congratulation row.
        Controller.Instance.resultPanel.SetUp(1, 0);
        Assert.Equal("Try again later", TextOf("congratText"));
    }

    [Fact]
    public void ChapterEndCongratulatesAndWelcomesToTheNextChapterButAfterTheLast() {
        // Level 20 ends chapter 1, so NextLevel first shows a chapter congratulation that welcomes
        // the player to the next chapter. Level 21 starts after that message closes.
        Play(20);
        Host.Do("MessagePanel.Close");
        Wait(1);
        Host.Do("Block3.OnBecameInvisible");
        Host.Do("ResultPanel.NextLevel");
        Assert.True(IsActive("congratPanel"));
        Assert.Contains("Welcome to chapter", TextOf("footer2"));
        Host.Do("MessagePanel.Close");
        Wait(1);
        Assert.Equal(21, Level().levelData.level);
        // After level 280 the congratulation has no welcome, and closing it returns to the menu.
        Play(280);
        Host.Do("Block3.OnBecameInvisible");
        Host.Do("ResultPanel.NextLevel");
        Assert.Contains("CHAPTER <size=15><color=#", TextOf("body2"));
        Assert.DoesNotContain("Welcome", TextOf("footer2"));
        Host.Do("MessagePanel.Close");
        Wait(2);
        Assert.True(IsActive("MenuController"));
    }

    [Fact]
    public void RewardedAdsFallBackFromUnityAdsToAdMobToAMessageAndRewardOnlyAFinishedVideo() {
        Play(1);
        PrefInfo.SetTotalSkip(0);
        // With no stored skips, Skip uses Unity Ads first. A blank Unity ID moves it to the AdMob
        // rewarded video.
        Assert.Contains("Ad: Unity Ads video shown", Output("UIManager.Skip"));
        Assert.Equal(2, Level().levelData.level);
        AdsManager.Instance.unityID = "";
        AdsManager.Instance.Init();
        Assert.Contains("Ad: AdMob rewarded video shown", Output("UIManager.Skip"));
        Assert.Equal(3, Level().levelData.level);
        AdsManager.Instance.rewardID = "";
        AdsManager.Instance.Init();
        // With both IDs blank, the player gets "NOT AVAILABLE" and the banner is destroyed.
        Assert.Contains("Ad: AdMob banner destroyed", Output("UIManager.Skip"));
        Assert.Equal("NOT AVAILABLE", TextOf("header"));
        // A skipped video gives no reward, so the level stays at 3.
        Host.Do("AdsManager.HandleAdResult Skipped");
        Assert.Equal(3, Level().levelData.level);
    }

    [Fact]
    public void RateDialogIgnoresAQuickReturnAndSendsOnlyFiveStarsToTheStore() {
        Host.Do("key Escape");
        // Index 3 is four stars, which does not open the store.
        Host.Do("Rate.SelectStar 3");
        Assert.DoesNotContain("Open URL", Output("Rate.Submit"));
        // An immediate focus return after RateUs is ignored: no thanks and no saved flag, and the
        // dialog still closes.
        Host.Do("Rate.RateUs");
        Host.Do("Rate.OnApplicationFocus true");
        Assert.False(IsActive("MessagePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        Wait(1);
        Assert.False(IsActive("Rate"));
    }

    [Fact]
    public void HintsCountForTheFixedLevelsAndWhereSaved() {
        // Level 18 reports its hint as used without anything saved, while other levels count only
        // once SetLevelHint saves them.
        Assert.True(PrefInfo.IsHintUsedForThisLevel(18));
        Assert.False(PrefInfo.IsHintUsedForThisLevel(3));
        PrefInfo.SetLevelHint(3);
        Assert.True(PrefInfo.IsHintUsedForThisLevel(3));
    }
}
