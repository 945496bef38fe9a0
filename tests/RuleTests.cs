/*
 * Checks the game's level, retry, reward, experience, gift, ad, store, save, purchase and
 * promotion rules against a freshly loaded scene. Each test sets up its case with the TestScene
 * helpers, either Load or LoadToMain, then writes the values it needs straight into
 * SaveLoad.savedGame. It then acts by calling game methods, by reaching private members through
 * reflection, or by sending text commands through Do. Results are read back from the saved game,
 * panel visibility and the printed log via Printed and Count. The shared static state is why the
 * assembly runs its tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using EasyMobile;
using Heyzap;
using UnityEngine;
using Xunit;
using static TestScene;

// The rules and branches the jobs rest on, related cases grouped.
public class RuleTests
{
    /// <summary>
    /// Returns the name of the method NextLevel picks for a score, so the assertions compare level
    /// names instead of delegates.
    /// </summary>
    static string Next(int score) => GameScene.Level.NextLevel(score).Method.Name;

    [Fact]
    public void NextLevelIsChosenByScore()
    {
        LoadToMain();
        string[] easy = { "Level_SingleRandomPin", "Level_HeapEasy", "Level_TwoDiagonalPinsEasy" };
        string[] medium = { "Level_SingleCornerPin", "Level_TwoDiagonalPinsMedium", "Level_TwoVerticalPins", "Level_HeapMedium",
            "Level_SingleMovableRandomPin", "Level_TwoMovableDiagonalPins" };
        Assert.Equal("Level_First", Next(0));
        Assert.Contains(Next(3), easy);
        // At score 5 the curved tutorial wins while its flag is set, and clearing the flag lets
        // the same score fall through to the medium pool.
        Assert.Equal("Level_TutorialCurved", Next(5));
        GameScene.Game.tutorial.tutorialsToShow["Curved"] = false;
        Assert.Contains(Next(5), medium);
        Assert.Contains(Next(12), easy);
        Assert.Contains(Next(18), easy);
        // From score 30 up, ten picks in a row must come from neither pool, must not be
        // Level_First, and must differ from the level that was current just before the call.
        for (int i = 0; i < 10; i++)
        {
            string previous = GameScene.Level.currentLevel.Method.Name;
            string hard = Next(30 + i);
            Assert.DoesNotContain(hard, easy.Concat(medium).Append("Level_First"));
            Assert.NotEqual(previous, hard);
        }
    }

    [Fact]
    public void TryAgainNeedsEightyPercentOfTheBestAboveFiveOncePerRun()
    {
        Load();
        // IsTryAgain and wasContinue are private, so reflection is the only way the test can reach
        // them.
        MethodInfo isTryAgain = typeof(GameController).GetMethod("IsTryAgain", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo wasContinue = typeof(GameController).GetField("wasContinue", BindingFlags.NonPublic | BindingFlags.Instance);
        // Clears wasContinue before each call so every case starts as a new run. For example, 16
        // of a best of 20 is 80% and passes, while 15 is 75% and fails.
        bool TryAgain(int last, int best)
        {
            wasContinue.SetValue(GameScene.Game, false);
            SaveLoad.savedGame.lastScore = last;
            SaveLoad.savedGame.bestScore = best;
            return (bool)isTryAgain.Invoke(GameScene.Game, null);
        }
        Assert.True(TryAgain(16, 20));
        // Calling again without the reset returns false, which shows the offer comes once per run.
        Assert.False((bool)isTryAgain.Invoke(GameScene.Game, null));
        Assert.False(TryAgain(15, 20));
        // A best of 5 fails even though the last score equals it, while a best of 6 passes, so the
        // best must be above five.
        Assert.False(TryAgain(5, 5));
        Assert.True(TryAgain(6, 6));
    }

    [Fact]
    public void DeclinedContinueChoosesTheLoseButtonsOnceWithThePlayCounted()
    {
        LoadToMain();
        // Starting from 41 means the expected 42 proves that declining counted exactly one play.
        SaveLoad.savedGame.playCount = 41;
        Do(MissSwipe);
        Juice.Score = 6;
        Do("wait 4", "press GameController.NoContinue", "wait 1");
        Assert.True(GameScene.Menu.losePanel.activeSelf);
        Assert.Equal(42, SaveLoad.savedGame.playCount);
        Assert.Equal(1, Count("[rating] native rating dialog shown"));
    }

    [Fact]
    public void DailyCheckRewardsFirstLaunchAndTheNextDayOnly()
    {
        Load();
        DailyRewardsController daily = Find<DailyRewardsController>();
        // Shows the game panel first so the panel visible afterwards is the one CheckForReward
        // switched to.
        void Check(DateTime last, int days)
        {
            GameScene.Menu.ShowGamePanel();
            SaveLoad.savedGame.lastOpenedDate = last;
            SaveLoad.savedGame.daysInRow = days;
            daily.CheckForReward();
        }
        DateTime today = DateTime.Now.Date;
        // DateTime.MinValue stands for a first launch, which shows the reward and starts the
        // streak at 1.
        Check(DateTime.MinValue, 0);
        Assert.True(GameScene.Menu.dailyRewardPanel.activeSelf);
        Assert.Equal(1, SaveLoad.savedGame.daysInRow);
        // Yesterday with a streak of 5 still shows the reward panel, and the streak is expected
        // back at 0.
        Check(today.AddDays(-1), 5);
        Assert.True(GameScene.Menu.dailyRewardPanel.activeSelf);
        Assert.Equal(0, SaveLoad.savedGame.daysInRow);
        Check(today, 3);
        Assert.True(GameScene.Menu.mainPanel.activeSelf);
        Assert.Equal(3, SaveLoad.savedGame.daysInRow);
        // A three-day gap skips the reward and resets the streak, and the last opened date is
        // moved to today.
        Check(today.AddDays(-3), 3);
        Assert.True(GameScene.Menu.mainPanel.activeSelf);
        Assert.Equal(0, SaveLoad.savedGame.daysInRow);
        Assert.Equal(today, SaveLoad.savedGame.lastOpenedDate);
    }

    [Fact]
    public void ExperienceGainsOneLevelACallAndUnlocksItsTable()
    {
        LoadToMain();
        SaveLoad.savedGame.currentLevel = 1;
        SaveLoad.savedGame.currentExperience = 500;
        ExperienceController exp = GameScene.Game.exp;
        int collected = SaveLoad.savedGame.collected;
        // From level 1 with 500 points, one call costs 40 and leaves 460 at level 2. The next call
        // costs 70 and leaves 390 at level 3, so only one level is gained per call even with
        // points to spare.
        exp.AddSessionExperienceToTotal();
        Assert.Equal(2, SaveLoad.savedGame.currentLevel);
        Assert.Equal(460, SaveLoad.savedGame.currentExperience);
        Assert.Equal(5, SaveLoad.savedGame.tableStyles[1]);
        Assert.True(Find<BigButtonManager>().showNewBoardButton);
        // The wait lets the level-up add its 2 collected items.
        Do("wait 2");
        Assert.Equal(collected + 2, SaveLoad.savedGame.collected);
        exp.AddSessionExperienceToTotal();
        Assert.Equal(3, SaveLoad.savedGame.currentLevel);
        Assert.Equal(390, SaveLoad.savedGame.currentExperience);
    }

    [Fact]
    public void GiftTimeoutsGrowAndLaterGiftsAreSmaller()
    {
        LoadToMain();
        BigButtonManager bbm = Find<BigButtonManager>();
        Gift gift = Find<Gift>();
        gift.GetGift("gift");
        Do("wait 2");
        int collected = SaveLoad.savedGame.collected;
        // Two minutes after the first gift is too soon for a new one, while four minutes is
        // enough, and the timeout index then reads 2.
        SaveLoad.savedGame.lastGiftTime = DateTime.Now.AddMinutes(-2).Ticks;
        Do("wait 1");
        Assert.False(bbm.showNewGiftButton);
        SaveLoad.savedGame.lastGiftTime = DateTime.Now.AddMinutes(-4).Ticks;
        Do("wait 1");
        Assert.True(bbm.showNewGiftButton);
        Assert.Equal(2, SaveLoad.savedGame.lastGiftTimeoutIndex);
        gift.GetGift("gift");
        bbm.ShowVideoForGift("store");
        Do("wait 2");
        // The later gift adds 20 and the video for it adds 40 on top of the count taken after the
        // first gift.
        Assert.Equal(collected + 20 + 40, SaveLoad.savedGame.collected);
    }

    [Fact]
    public void InterstitialsComeAtLeastThreePlaysApart()
    {
        LoadToMain();
        BigButtonManager bbm = Find<BigButtonManager>();
        GameController game = GameScene.Game;
        // Coming back from the game panel is the case in which an interstitial may play.
        game.menu.prevPanel = game.menu.gamePanel;
        int shown = 0;
        foreach (int play in new[] { 2, 3, 4, 5, 6 })
        {
            game.playCountFromStart = play;
            bbm.ChooseAgressiveInvasion();
            // Only plays 3 and 6 may show an ad, and Fetch after each show lets a later one load.
            if (HZInterstitialAd.ShownCount > shown) { shown++; Assert.Contains(play, new[] { 3, 6 }); HZInterstitialAd.Fetch(); }
        }
        Assert.Equal(2, shown);
        // From the main panel, even play 9 shows no ad.
        game.menu.prevPanel = game.menu.mainPanel;
        game.playCountFromStart = 9;
        bbm.ChooseAgressiveInvasion();
        Assert.Equal(2, HZInterstitialAd.ShownCount);
    }

    [Fact]
    public void StoreItemStateCodesOnAPress()
    {
        LoadToMain();
        Do("press MenuController.ShowStorePanel 0");
        int[] balls = SaveLoad.savedGame.ballStyles;
        balls[5] = 1;
        // Ball 5 is marked owned, so pressing it selects it at once.
        Do("press Ball5.Pressed");
        Assert.Equal(5, SaveLoad.savedGame.currentBallStyle);
        Do("press Ball3.Pressed", "press Ball2.Pressed", "wait 1");
        // Balls 3 and 2 open the two social links, after which ball 2 is selected and ball 3 is
        // marked 1.
        Assert.True(Printed("[url] opened https://www.twitter.com/") && Printed("[url] opened https://www.instagram.com/"));
        Assert.Equal(2, SaveLoad.savedGame.currentBallStyle);
        Assert.Equal(1, balls[3]);
        // Without enough coins, ball 9 leaves the store open, while with 200 coins it opens the
        // gacha panel.
        Do("press Ball9.Pressed");
        Assert.True(GameScene.Menu.storePanel.activeSelf);
        Juice.Collected = 200;
        Do("press Ball9.Pressed");
        Assert.True(GameScene.Menu.gachaPanel.activeSelf);
        SaveLoad.savedGame.tableStyles[2] = 5;
        Do("press MenuController.ShowStorePanel 1", "press Table2.Pressed");
        Assert.Equal(2, SaveLoad.savedGame.currentTableStyle);
        Assert.True(Printed("[sound] new_table"));
        Do("press Table0.Pressed", "press Table3.Pressed");
        // Table 2, set to 5, becomes current and plays the new-table sound. The first four codes
        // are then expected to read 2, 0, 1, 0.
        Assert.Equal(new[] { 2, 0, 1, 0 }, SaveLoad.savedGame.tableStyles.Take(4));
    }

    [Fact]
    public void SaveLoadRefusesAFileOfAnotherType()
    {
        Load();
        // Writes a List<int> under the save file's name, so loading meets the wrong type and must
        // throw.
        using (FileStream file = File.Create(Application.persistentDataPath + "/savedGames11.gd"))
            new BinaryFormatter().Serialize(file, new List<int> { 1 });
        Assert.Throws<SerializationException>(() => SaveLoad.Load());
    }

    [Fact]
    public void PaidPurchaseRemovesAdsAndReportsTheSignatureToTenjin()
    {
        LoadToMain();
        IAPManager.InitializePurchasing();
        IAPManager.SetPaidForTest("NoAds");
        Do("press Billing.PurchasePressed");
        Assert.True(HeyzapController.isNoAds);
        Assert.Equal(1, SaveLoad.savedGame.isNoAds);
        // The signature sits two JSON layers deep: the receipt's Payload field is itself a JSON
        // string holding signature.
        string signature = (string)((Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode(
            (string)((Dictionary<string, object>)UnityEngine.Purchasing.MiniJson.JsonDecode(
                IAPManager.GetGooglePlayReceipt("NoAds").ToString()))["Payload"]))["signature"];
        Assert.True(Printed("[tenjin] transaction") && Printed(signature));
        // Clearing the flag shows that the restore press alone sets it again.
        HeyzapController.isNoAds = false;
        Do("press Billing.RestorePressed");
        Assert.True(HeyzapController.isNoAds);
    }

    [Fact]
    public void AdListenerRestoresTimeAndInputOnIncompleteAndFailed()
    {
        LoadToMain();
        GameObject eventSystem = Find<UnityEngine.EventSystems.EventSystem>().gameObject;
        foreach (string end in new[] { "incentivized_result_incomplete", "failed" })
        {
            // A show pauses time and turns off input, and both incomplete and failed endings must
            // bring them back.
            HZIncentivizedAd.Listener("show", "lose");
            Assert.Equal(0f, Time.timeScale);
            Assert.False(eventSystem.activeSelf);
            HZIncentivizedAd.Listener(end, "lose");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(eventSystem.activeSelf);
        }
    }

    [Fact]
    public void PromotionIsShownOncePerRun()
    {
        // showCount is static and outlives a single test, so it is zeroed before the scene loads.
        typeof(TelbetorPromo).GetField("showCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        Load();
        TelbetorPromo.RequestTelbetorPromo();
        TelbetorPromo.RequestTelbetorPromo();
        Assert.Equal(1, Count("[promo] promotion shown"));
    }

    [Fact]
    public void NetworkTimeAndRandomPicks()
    {
        Load();
        // Network time must land within five seconds of the local clock.
        Assert.True(Math.Abs((Utils.GetNetworkTime() - DateTime.Now).TotalSeconds) < 5);
        Assert.True(Printed("[time] answered"));
        var list = new List<string> { "a", "b", "c" };
        for (int i = 0; i < 30; i++)
            Assert.NotEqual("b", list.RandomElementExcluding("b"));
        // A one-element list returns its only element even when that element is the excluded one.
        Assert.Equal("a", new List<string> { "a" }.RandomElementExcluding("a"));
    }
}
