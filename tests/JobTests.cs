/*
 * Drives the game end to end through the TestScene helpers: Load or LoadToMain starts a scene, Do
 * runs scripted steps given as strings such as "wait 3", "press Type.Method arg", "click x,y" or
 * "swipe ...", and the asserts then read scene objects, the static SaveLoad.savedGame, and printed
 * log lines through Printed and Count. Static state such as SaveLoad.savedGame, Juice,
 * Application.platform and AndroidDevice.InstalledPackages is set directly to force a case, so the
 * order of setup calls and Do steps inside each test matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyMobile;
using Heyzap;
using UnityEngine;
using Xunit;
using static TestScene;

// One test for each job of the game (the rows of JOBS.md), run from the start's scene as a player runs it.
public class JobTests
{
    [Fact]
    public void Job01_StartShowsSplashThenDailyRewardThenLevelZero()
    {
        Load();
        Assert.True(GameScene.Menu.splashPanel.activeSelf);
        // Three seconds are enough for the splash to give way to the daily reward panel. Closing
        // that panel and waiting one more second reaches the main panel with one pin and the
        // Straight tutorial.
        Do("wait 3");
        Assert.True(GameScene.Menu.dailyRewardPanel.activeSelf);
        Do("press DailyRewardsController.ActionsAfterClosingPanel", "wait 1");
        Assert.True(GameScene.Menu.mainPanel.activeSelf);
        Assert.False(GameScene.Menu.splashPanel.activeSelf);
        Assert.Single(GameScene.Level.pinsInCurrentTurn);
        Assert.Contains("Straight", GameScene.Game.tutorial.tutorialAnimator.Triggers);
        Assert.True(GameScene.Ball.moveController.IsAcceptingSwipes);
        NoErrors();
    }

    [Fact]
    public void Job02_SwipeRollsTheBallAndHitsThePin()
    {
        LoadToMain();
        Do(StraightSwipe);
        Assert.True(GameScene.Game.IsTurnGoingOn);
        // Checked on the same step as the swipe, before any wait: the ball must already be moving
        // up faster than 5 units per second.
        Assert.True(GameScene.Ball.rb.velocity.y > 5);
        Assert.True(Printed("[sound] ball_rolling"));
        Do("wait 0.5");
        Assert.Contains("Hit", Juice.ballHitsPinAnimator.Triggers);
        // Half a second later the ball has set off the pin-hit animation, and its x is still
        // within 0.1 of 0, so the swipe rolled it straight.
        Assert.True(Mathf.Abs(GameScene.Ball.transform.position.x) < 0.1f);
        NoErrors();
    }

    [Fact]
    public void Job03_KnockedPinWinsAndMissLoses()
    {
        string data = Load();
        // One straight swipe knocks the single starting pin. The turn scores 1, the best score
        // becomes 1, and currentLevel now points to a method other than Level_First.
        Do("wait 3", "press DailyRewardsController.ActionsAfterClosingPanel", "wait 1", StraightSwipe, "wait 3");
        Assert.Equal(1, SaveLoad.savedGame.lastScore);
        Assert.Equal(1, SaveLoad.savedGame.bestScore);
        Assert.NotEqual("Level_First", GameScene.Level.currentLevel.Method.Name);
        Assert.True(GameScene.Ball.moveController.IsAcceptingSwipes);
        Do(MissSwipe, "wait 4");
        Assert.True(GameScene.Menu.losePanel.activeSelf);
        Assert.Equal("1", GameScene.Menu.scoreTextes[0].text);
        Assert.Equal(1, SaveLoad.savedGame.playCount);
        // Adds a pin at (1,2,0) and sets it moving up at one unit per second, which is enough for
        // MovingPinsOnFieldAfterHit to report movement.
        GameScene.Level.PlacePin(new Vector3(1, 2, 0));
        GameScene.Level.pinsInCurrentTurn.Last().GetComponent<Rigidbody2D>().velocity = Vector2.up;
        Assert.True(GameScene.Level.MovingPinsOnFieldAfterHit());
        // After Quit, replacing the in-memory state with a blank GameState and loading again must
        // still give playCount 1, so the count reached storage.
        GameScene.Quit();
        SaveLoad.savedGame = new GameState();
        SaveLoad.Load();
        Assert.Equal(1, SaveLoad.savedGame.playCount);
        NoErrors();
    }

    [Fact]
    public void Job04_ContinueAfterALoseResumesAtTheSameScore()
    {
        LoadToMain();
        Do(MissSwipe);
        // The score is set after the missed swipe but before the four seconds that end the turn.
        // The turn therefore ends with a score of 6, and with that score the continue panel
        // appears.
        Juice.Score = 6;
        Do("wait 4");
        Assert.True(GameScene.Menu.continuePanel.activeSelf);
        Do("press GameController.YesContinue", "wait 1");
        Assert.True(Printed("[ads] rewarded shown: continue"));
        Assert.True(GameScene.Menu.gamePanel.activeSelf);
        // Continuing keeps the score at 6 and puts the time scale back to 1. A second miss after
        // that ends on the lose panel.
        Assert.Equal(6, Juice.Score);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameScene.Ball.moveController.IsAcceptingSwipes);
        Do(MissSwipe, "wait 4");
        Assert.True(GameScene.Menu.losePanel.activeSelf);
    }

    [Fact]
    public void Job05_BallCrossingAStarCollectsIt()
    {
        LoadToMain();
        int before = SaveLoad.savedGame.collected;
        // The star sits at (0,-1.5,0), on the straight path of the ball, so the swipe picks it up
        // and both the count and its label go up by one.
        GameScene.Level.PlaceCollectable(new Vector3(0, -1.5f, 0));
        Do(StraightSwipe, "wait 2");
        Assert.Equal(before + 1, SaveLoad.savedGame.collected);
        Assert.Equal((before + 1).ToString(), GameScene.Menu.collectedTextes[0].text);
        // A star told to disappear twice, then reused from the pool, stays on the field.
        CollectableController star = PlaceStar(new Vector3(1, 2, -1));
        star.Disappear();
        Do("wait 0.1");
        star.Disappear();
        Do("wait 0.1");
        Assert.Same(star, PlaceStar(new Vector3(-1, 2, -1)));
        Do("wait 0.2");
        Assert.True(star.gameObject.activeSelf);
        // A taken star, put back and reused before its delayed return, stays on the field.
        star.Taken();
        Do("wait 0.7");
        star.Disappear();
        Do("wait 0.2");
        Assert.Same(star, PlaceStar(new Vector3(1, 2, -1)));
        Do("wait 1");
        Assert.True(star.gameObject.activeSelf);
        NoErrors();
    }

    /// <summary>
    /// Returns the active object whose position equals the requested one. First throws, failing the
    /// test, if no such object has a CollectableController. Callers use Assert.Same on the result
    /// to check that the pool handed back the same star.
    /// </summary>
    static CollectableController PlaceStar(Vector3 position)
    {
        GameScene.Level.PlaceCollectable(position);
        return Engine.AllObjects.Where(g => g.activeSelf && g.transform.position == position)
            .Select(g => g.GetComponent<CollectableController>()).First(c => c != null);
    }

    [Fact]
    public void Job06_FinalLoseBanksExperienceAndLevelsUp()
    {
        LoadToMain();
        // Level 1 with 40 experience is set by hand before the miss. The final lose banks the run
        // past level 1's threshold and leaves 1 point at level 2.
        SaveLoad.savedGame.currentLevel = 1;
        SaveLoad.savedGame.currentExperience = 40;
        Do(MissSwipe, "wait 4");
        Assert.Equal(2, SaveLoad.savedGame.currentLevel);
        Assert.Equal(1, SaveLoad.savedGame.currentExperience);
        ExperienceController exp = GameScene.Game.exp;
        // The level-2 bar's maximum is 70 times 1.085, about 75.95, compared to three decimal
        // places.
        Assert.Equal(70 * 1.085f, exp.progressSlider.maxValue, 3);
        Assert.Equal("2", exp.levelText.text);
        Assert.Equal(5, SaveLoad.savedGame.tableStyles[1]);
        NoErrors();
    }

    [Fact]
    public void Job07_DailyRewardTheDayAfter()
    {
        Load();
        // The last visit was yesterday with a streak of 2. The start must raise the streak to 3,
        // pay the reward at index 2 (the third day of the zero-based table) and stamp today's
        // date.
        SaveLoad.savedGame.lastOpenedDate = DateTime.Now.Date.AddDays(-1);
        SaveLoad.savedGame.daysInRow = 2;
        Do("wait 3");
        Assert.True(GameScene.Menu.dailyRewardPanel.activeSelf);
        Assert.Equal(3, SaveLoad.savedGame.daysInRow);
        Assert.Equal(Find<DailyRewards>().rewardDays[2].price, SaveLoad.savedGame.collected);
        Assert.Equal(DateTime.Now.Date, SaveLoad.savedGame.lastOpenedDate);
    }

    [Fact]
    public void Job08_GiftTimerShowsTheGiftAndTheFirstGiftIs200()
    {
        LoadToMain();
        BigButtonManager bbm = Find<BigButtonManager>();
        Assert.True(bbm.giftButton.activeSelf);
        Assert.Equal("00:00:00", bbm.timerText.text);
        int before = SaveLoad.savedGame.collected;
        // The click at 555,70 collects the gift. The first gift pays 200 and sets wasFirstGift.
        Do("click 555,70", "wait 2");
        Assert.Equal(before + 200, SaveLoad.savedGame.collected);
        Assert.True(SaveLoad.savedGame.wasFirstGift);
        // A second click during the cooldown pays nothing. Substring keeps seven characters, so
        // only the tens of seconds are compared, and any remaining time from 00:02:50 to 00:02:59
        // passes.
        Do("wait 1", "click 555,70", "wait 2");
        Assert.Equal(before + 200, SaveLoad.savedGame.collected);
        Assert.Equal("00:02:5", bbm.timerText.text.Substring(0, 7));
        // While the cooldown runs, ChooseButtons with false must show the timer button.
        Do("press BigButtonManager.ChooseButtons false");
        Assert.True(bbm.giftTimerButton.activeSelf);
    }

    [Fact]
    public void Job09_StoreBalls()
    {
        LoadToMain();
        Do("press MenuController.ShowStorePanel 0", "press Ball1.Pressed", "wait 1");
        Assert.True(Printed("[url] opened https://www.facebook.com/"));
        // In ballStyles these tests read 0 as locked, 1 as owned and 2 as chosen. Choosing ball 1
        // leaves ball 0 at 1 and ball 1 at 2.
        Assert.Equal(1, SaveLoad.savedGame.currentBallStyle);
        Assert.Equal(new[] { 1, 2 }, SaveLoad.savedGame.ballStyles.Take(2));
        StoreItem ball1 = Find<StoreItem>("Ball1");
        // The chosen ball's outline colour must reach both the share view and the ball's
        // base/outline sprite.
        Assert.Equal(ball1.outline, Find<SharingView>().outline.color);
        Assert.Equal(ball1.outline, GameScene.Ball.transform.Find("base/outline").GetComponent<SpriteRenderer>().color);
        Do("press Ball7.Pressed");
        Assert.Contains("Deny", Find<StoreItem>("Ball7").transform.Find("Lock").GetComponent<Animator>().Triggers);
        Assert.Equal(0, SaveLoad.savedGame.ballStyles[7]);
        // Pressing ball 2 twice ends with it chosen and ball 1 back to owned, which gives 1, 1, 2.
        Do("press Ball2.Pressed", "press Ball2.Pressed", "wait 1");
        Assert.Equal(new[] { 1, 1, 2 }, SaveLoad.savedGame.ballStyles.Take(3));
    }

    [Fact]
    public void Job10_StoreTables()
    {
        LoadToMain();
        // Marks table 1 as owned, so pressing it chooses it.
        SaveLoad.savedGame.tableStyles[1] = 1;
        Do("press MenuController.ShowStorePanel 1", "wait 0.5");
        Assert.True(GameScene.Menu.storePanelController.tablesScrollView.activeSelf);
        Do("press Table1.Pressed");
        Assert.Equal(1, SaveLoad.savedGame.currentTableStyle);
        Assert.Equal(new[] { 1, 2 }, SaveLoad.savedGame.tableStyles.Take(2));
        // Table 5 stays locked at 0. The press plays store_deny, and the price label ends with a
        // space followed by the price.
        Do("press Table5.Pressed");
        Assert.Equal(0, SaveLoad.savedGame.tableStyles[5]);
        Assert.True(Printed("[sound] store_deny"));
        StoreItemTable table5 = Find<StoreItemTable>("Table5");
        Assert.EndsWith(" " + table5.price, table5.priceText.text);
    }

    [Fact]
    public void Job11_GachaSpends200AndUnlocksALockedBall()
    {
        LoadToMain();
        // Exactly 200 collected is spent down to 0. After four seconds the drawn ball has index 4
        // or higher, is marked chosen (2), and the accept button is shown.
        Juice.Collected = 200;
        Do("press MenuController.ShowGachaPanel", "press GachaPanel.BeginGettingNewBall", "wait 4");
        Assert.Equal(0, SaveLoad.savedGame.collected);
        int chosen = SaveLoad.savedGame.currentBallStyle;
        Assert.True(chosen >= 4);
        Assert.Equal(2, SaveLoad.savedGame.ballStyles[chosen]);
        Assert.True(Find<GachaPanel>().acceptButton.activeSelf);
        Assert.True(Printed("[sound] gacha_ball_final"));
        NoErrors();
    }

    [Fact]
    public void Job12_RemoveAdsAnswersUnpaid()
    {
        LoadToMain();
        // The first purchase press only reports that in-app purchase is unavailable. The next
        // purchase and the restore each report a failure, which makes the count 2. Ads stay on
        // both in HeyzapController and in the save.
        Do("press Billing.PurchasePressed");
        Assert.True(Printed("[alert] In-App purchase is unavailable"));
        Do("press Billing.PurchasePressed", "press Billing.RestorePressed");
        Assert.Equal(2, Count("[alert] Remove Ads purchase: Purchase failed"));
        Assert.False(HeyzapController.isNoAds);
        Assert.Equal(0, SaveLoad.savedGame.isNoAds);
    }

    [Fact]
    public void Job13_AdsAfterLoses()
    {
        LoadToMain();
        BigButtonManager bbm = Find<BigButtonManager>();
        // Two losses show the rewarded video button without any interstitial; the third loss shows
        // the first interstitial.
        Do(MissSwipe, "wait 4", MissSwipe, "wait 4");
        Assert.True(bbm.rewardedVideoButton.activeSelf);
        Assert.Equal(0, HZInterstitialAd.ShownCount);
        Do(MissSwipe, "wait 4");
        Assert.Equal(1, HZInterstitialAd.ShownCount);
        // Watching the gift video from the lose screen must leave the game at normal speed with
        // the EventSystem object active again.
        Do("press BigButtonManager.ShowVideoForGift lose", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find<UnityEngine.EventSystems.EventSystem>().gameObject.activeSelf);
        Do("press HeyzapController.ShowBanner", "press HeyzapController.ShowTestSuit");
        Assert.True(Printed("[ads] banner shown") && Printed("[ads] test suite shown"));
    }

    [Fact]
    public void Job14_LeaderboardSignsInThenShowsTheBest()
    {
        LoadToMain();
        // With no score yet, the leaderboard press only shows an alert. Once the score is 3, the
        // next press reports 3 to BowlingLeaders and opens the leaderboards.
        Do("press Leaderboard.ShowLeaderboard");
        Assert.True(Printed("[alert] Leaderboard is unavailable"));
        Juice.Score = 3;
        Do("press Leaderboard.ShowLeaderboard");
        Assert.Equal(3, GameServiceManager.Scores["BowlingLeaders"]);
        Assert.True(Printed("[games] leaderboards shown"));
    }

    [Fact]
    public void Job15_ShareAScoreStampedScreenshot()
    {
        LoadToMain();
        SaveLoad.savedGame.lastScore = 7;
        NativeShare share = Find<NativeShare>();
        // The press shows the preview stamped with lastScore at once. One second later the share
        // text, a 550x550 image and the Android link are printed, and two seconds after that the
        // preview is hidden.
        Do("press NativeShare.ShareButtonPressed");
        Assert.True(share.previewScreenshotObj.activeSelf);
        Assert.Equal("7", share.scoreText.text);
        Do("wait 1");
        Assert.True(Printed("OMG! I scored 7 points") && Printed("550x550") && Printed(share.androidLinkToShare));
        Do("wait 2");
        Assert.False(share.previewScreenshotObj.activeSelf);
        // Calling Share directly must start an Android SEND activity that carries the given text.
        share.Share("my text", "/tmp/shot.png", "");
        Assert.True(Printed("started activity") && Printed("android.intent.action.SEND") && Printed("my text"));
        Load(platform: RuntimePlatform.IPhonePlayer);
        share = Find<NativeShare>();
        Do("press NativeShare.ShareButtonPressed", "wait 1");
        // This holds only if Printed sees lines from after the reload, since the Android link was
        // printed earlier in this test.
        Assert.True(Printed(share.iosLinkToShare) && !Printed(share.androidLinkToShare));
    }

    [Fact]
    public void Job16_RateTheGame()
    {
        LoadToMain();
        Do("press OpenURL.OpenRateApp");
        Assert.True(Printed("[url] opened market://details?id=" + Application.identifier));
        Assert.True(SaveLoad.savedGame.rated);
        SaveLoad.savedGame.rated = false;
        // With rated cleared and playCount at 41, ChooseAgressiveInvasion asks for a native rating
        // exactly once.
        SaveLoad.savedGame.playCount = 41;
        Find<BigButtonManager>().ChooseAgressiveInvasion();
        Assert.Equal(1, MobileNativeRatingRequest.RequestCount);
        // The platform is switched without reloading, so the rate press must pick its store URL
        // from the platform at the time of the press.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("press OpenURL.OpenRateApp");
        Assert.True(Printed("[url] opened itms-apps://itunes.apple.com/app/id" + Find<OpenURL>().iOSAppID));
    }

    [Fact]
    public void Job17_SocialPagesOpenTheAppWhenInstalled()
    {
        LoadToMain();
        Do("press OpenURL.OpenTwitter");
        Assert.True(Printed("[url] opened https://www.twitter.com/"));
        // Adding the Facebook and Instagram package names makes those pages open through their app
        // schemes instead of the web.
        AndroidDevice.InstalledPackages.Add("com.facebook.katana");
        AndroidDevice.InstalledPackages.Add("com.instagram.android");
        Do("press OpenURL.OpenFacebook", "press OpenURL.OpenInstagram");
        Assert.True(Printed("[url] opened fb://profile/") && Printed("[url] opened instagram://user?username="));
    }

    [Fact]
    public void Job18_SettingsAreSavedAndFollowed()
    {
        string data = Load();
        Do("wait 3");
        VibroController vibro = Find<VibroController>();
        Do("press VibroController.SetIsVibroOn");
        Assert.Equal(vibro.vibroButtonOff, vibro.icon.sprite);
        // The counts are taken just before each direct call. With vibration or sound off, that
        // call must add no new haptics or sound line.
        int haptics = Count("[haptics]");
        vibro.VibrateSuccess();
        Assert.Equal(haptics, Count("[haptics]"));
        Do("press AudioController.SetIsSoundOn");
        int sounds = Count("[sound]");
        AudioController.instance.PlaySound("lose");
        Assert.Equal(sounds, Count("[sound]"));
        // Reloading with the string the first Load returned must bring both settings back as off
        // and mute the AudioListener.
        Load(data: data);
        Assert.False(SaveLoad.savedGame.vibroOn);
        Assert.False(SaveLoad.savedGame.soundOn);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void Job19_TutorialsShowOnceUntilResetAndHideOnATurn()
    {
        LoadToMain();
        TutorialController tutorial = GameScene.Game.tutorial;
        Do(StraightSwipe);
        // The swipe stops the Straight tutorial. Asking for it again does nothing until reset is
        // set and a short wait has passed.
        Assert.Equal("Stop", tutorial.tutorialAnimator.Triggers.Last());
        tutorial.ShowTutorial("Straight");
        Assert.Equal("Stop", tutorial.tutorialAnimator.Triggers.Last());
        tutorial.reset = true;
        Do("wait 0.1");
        tutorial.ShowTutorial("Straight");
        Assert.Equal("Straight", tutorial.tutorialAnimator.Triggers.Last());
    }

    [Fact]
    public void Job20_CameraShakesMoveAndRestoreTheTarget()
    {
        LoadToMain();
        Transform cam = Camera.main.transform;
        // The camera is first moved away from the origin, so restoring means coming back to
        // (1,2,-10), not to zero.
        cam.position = new Vector3(1, 2, -10);
        Vector3 start = cam.position;
        // The three shake types are held only as MonoBehaviour, so PlayShake is called through
        // reflection. Each shake must move the camera by less than 0.5 within 0.1 s.
        foreach (MonoBehaviour shake in new MonoBehaviour[] { Find<PerlinShake>(), Find<PeriodicShake>(), Find<RandomShake>() })
        {
            shake.GetType().GetMethod("PlayShake").Invoke(shake, null);
            Do("wait 0.1");
            Assert.NotEqual(start, cam.position);
            Assert.True(Vector3.Distance(start, cam.position) < 0.5f);
            // Played again before the first shake ends: the camera still comes back to the start.
            shake.GetType().GetMethod("PlayShake").Invoke(shake, null);
            Do("wait 1");
            Assert.Equal(start, cam.position);
        }
    }

    [Fact]
    public void Job21_SaveWritesAndLoadReadsBack()
    {
        Load();
        SaveLoad.savedGame.bestScore = 9;
        SaveLoad.Save();
        // ResetSave brings the in-memory best score to 0, and Load then reads back the 9 that Save
        // wrote.
        SaveLoad.ResetSave();
        Assert.Equal(0, SaveLoad.savedGame.bestScore);
        SaveLoad.Load();
        Assert.Equal(9, SaveLoad.savedGame.bestScore);
    }

    [Fact]
    public void Job22_TenjinConnectsOnStartAndResume()
    {
        Load();
        Assert.Equal(1, Count("[tenjin] connect"));
        // Start connects once, and a pause followed by a resume connects a second time.
        Do("pause", "resume");
        Assert.Equal(2, Count("[tenjin] connect"));
    }

    [Fact]
    public void Job23_CrossPromotionOnlineThenDailyCheck()
    {
        // The private static counter is zeroed by reflection before loading, because a static
        // field keeps its value from earlier tests in the same process.
        typeof(TelbetorPromo).GetField("showCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
        Load(online: true);
        // After 1.5 s the promotion is up and the daily reward panel is held back. One more second
        // closes the promotion, shows the banner and lets the daily reward panel open.
        Do("wait 1.5");
        Assert.True(Printed("[promo] promotion shown"));
        Assert.False(GameScene.Menu.dailyRewardPanel.activeSelf);
        Do("wait 1");
        Assert.True(Printed("[promo] promotion closed") && Printed("[ads] banner shown"));
        Assert.True(GameScene.Menu.dailyRewardPanel.activeSelf);
        TelbetorInit init = Find<TelbetorInit>();
        init.ShowTelbetorSquare();
        init.RemoveTelbetorSquare();
        Assert.True(Printed("[promo] square shown") && Printed("[promo] square removed") && Printed("[promo] square fetched"));
    }

    [Fact]
    public void Job24_TallScreenWidensTheCameraAndMovesTheInterface()
    {
        // A 1125x2436 screen raises the orthographic size from 5 to 6, sets the mover's bottom
        // offset to -35 and sets the canvas match to 0.5. Loading again at the default size gives
        // 5 again.
        Load(width: 1125, height: 2436);
        Assert.Equal(6f, Camera.main.orthographicSize);
        UIVerticalMover mover = Find<UIVerticalMover>();
        Assert.Equal(new Vector2(0, -35), ((RectTransform)mover.transform).offsetMin);
        Assert.Equal(0.5f, mover.mainCanvas.matchWidthOrHeight);
        Load();
        Assert.Equal(5f, Camera.main.orthographicSize);
    }

    [Fact]
    public void Job25_SwipePrototypeDrawsAndMovesTheBall()
    {
        Load("prototype");
        // Five screen points give a line of five positions. 1.5 s later the ball sits within 0.01
        // of the last one, positions[4].
        Do("swipe 320,200 340,300 360,400 380,500 400,600", "wait 1.5");
        Assert.Equal(5, GameScene.Line.positionCount);
        Vector3 end = GameScene.Line.positions[4];
        Assert.True(Vector3.Distance(end, GameScene.Prototype.ball.transform.position) < 0.01f);
    }

    [Fact]
    public void Job26_HapticsExampleButtons()
    {
        Load("haptics");
        for (int i = 0; i < 7; i++)
        {
            // Buttons are 60 pixels apart counting down from 1136, each clicked 25 pixels below
            // its row's top: i = 0 clicks y 1111 and i = 6 clicks y 751. Each click must print the
            // feedback type whose enum value is i.
            Do("click 150," + (1136 - i * 60 - 25));
            Assert.True(Printed("[haptics] " + (iOSHapticFeedback.iOSFeedbackType)i));
        }
        Assert.Equal(7, Count("[haptics]"));
    }

    [Fact]
    public void Job27_TestSuiteSetsTheTimeScaleAtStart()
    {
        Load();
        // The suite is added after loading, so one Engine.Frame is what runs its startup and
        // applies the 0.5 time scale.
        TestSuite suite = new GameObject("Suite").AddComponent<TestSuite>();
        suite.timeScale = 0.5f;
        Engine.Frame();
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void Job28_HelpersPointerOverUIAndSwipeTrail()
    {
        LoadToMain();
        // Screen point 85,70 lies over a UI element and 320,400 does not. A frame runs after each
        // pointer move before the check.
        Engine.Pointer(new Vector3(85, 70, 0), false);
        Engine.Frame();
        Assert.True(InputController.IsPointerOverUIObject());
        Engine.Pointer(new Vector3(320, 400, 0), false);
        Engine.Frame();
        Assert.False(InputController.IsPointerOverUIObject());
        SwipeTrail trail = Find<SwipeTrail>();
        trail.UpdateTrail();
        // The trail follows the last pointer position: its y matches the world y of 320,400 to
        // three decimal places.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(320, 400, 0)).y, trail.transform.position.y, 3);
    }

    [Fact]
    public void Job29_AnimationEventHooks()
    {
        LoadToMain();
        // These presses call the animation-event methods directly and check their sounds, the
        // gacha accept button and the fireworks.
        Do("press JumpingButton.JumpingButtonSound", "press MenuController.ShowGachaPanel", "press VendingMachine.GachaCoinTake",
            "press VendingMachine.AnimationEnded", "press ScorePanel.PlayFireworksParticles");
        Assert.True(Printed("[sound] gacha_coin_take") && Printed("[sound] last_chance_effect") && Printed("[sound] jumping_button"));
        Assert.True(Find<GachaPanel>().acceptButton.activeSelf);
        Assert.True(Find<ScorePanel>().fireworksParticles.activeSelf);
    }
}
