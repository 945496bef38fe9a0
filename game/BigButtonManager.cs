/*
 * Chooses which end-of-round buttons and ad or rating prompts appear, and runs the gift countdown.
 * ChooseButtons is the entry point. On a loss it first sets up the rewarded-video button and then
 * chooses between an interstitial, a rating request and a square ad. On a win or a loss it always
 * picks the store-holder and gift-holder buttons. The countdown polls DecTimer every half second
 * and compares the saved last gift time plus the current timeout against the clock. When it
 * reaches zero, TimerExpired advances the saved timeout index, shows the gift button and stops
 * polling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BigButtonManager : MonoBehaviour
{
    /// <summary>
    /// One minute in ticks (600,000,000), used to turn the timeout list into tick counts.
    /// </summary>
    static readonly long MINUTE = System.TimeSpan.TicksPerMinute;

    public GameObject rewardedVideoButton;
    public GameObject rewardedVideoButtonShop;

    public GameObject giftButton;
    public GameObject giftTimerButton;
    public GameObject gachaButton;
    public GameObject storeButton;
    public GameObject storeTablesButton;
    public Text timerText;

    public bool showNewBoardButton;
    public bool showNewGiftButton;

    /// <summary>
    /// The playCountFromStart at which the last interstitial was shown. It is not saved, so it
    /// starts at 0 each time this component is created.
    /// </summary>
    int lastInterstitialPlayCount = 0;

    /// <summary>
    /// Minutes to wait for each gift step. The index wraps modulo 9, so after the 360-minute step
    /// it returns to 0.
    /// </summary>
    List<int> giftTimeouts = new List<int>{0, 3, 6, 10, 30, 60, 120, 180, 360}; 

    bool timerWorking = true;

    GameController game;

    /// <summary>
    /// Set by ChoseRewardedVideoButton and read by ChooseAgressiveInvasion, so the rewarded choice
    /// must be made first in a round.
    /// </summary>
    bool rewardedVideoThisTime = false;

    void Awake()
    {
        game = FindObjectOfType<GameController> ();
    }

	// Use this for initialization
	void Start ()
    {
        if (timerWorking)
        {
            StartTimer ();
        }
	}

    #region button manager

    public void ChooseButtons(bool isLose)
    {
        if(isLose)
        {
            // The order matters: this call sets rewardedVideoThisTime before the next one reads
            // it.
            ChoseRewardedVideoButton ();
            ChooseAgressiveInvasion ();
        }
        else
        {
            rewardedVideoButton.SetActive (false);
        }

        ChooseStoreHolderButton ();
        ChooseGiftHolderButton ();
    }

    public void ChooseStoreHolderButton()
    {
        bool interfaceRating = true;
        // Gacha is offered only when the collected amount covers the price and at least one ball
        // is still locked.
        bool ballsToOpen = (SaveLoad.savedGame.collected >= Config.GACHA_PRICE) && IsLockedBalls ();
        bool newLevel = showNewBoardButton;

        // The priority is new board first, then gacha. interfaceRating is always true, so the
        // plain store button is the fallback.
        if (newLevel)
        {
            ShowStoreTableButton ();
        }
        else if (ballsToOpen)
        {
            ShowGachaButton ();
        }
        else if (interfaceRating)
        {
            ShowStoreButton ();
        }
    }

    public void ChooseGiftHolderButton()
    {
        bool timeRating = true;

        bool newGift = showNewGiftButton;

        if (newGift)
        {
            ShowGiftButton ();
        }
        else if (timeRating)
        {
            // timeRating is always true, so the timer button shows whenever no new gift is
            // pending.
            ShowGiftTimerButton ();
        }
    }

    public void ChoseRewardedVideoButton()
    {
        

        bool hasVideo = Heyzap.HZIncentivizedAd.IsAvailable();
        // Needs an available Heyzap incentivized ad, an even play count of at least 2, and a
        // return from the game panel. For example, play 4 shows the button and play 3 hides it.
        if (hasVideo && (game.playCountFromStart % 2 == 0) && (game.playCountFromStart > 1) && game.menu.prevPanel == game.menu.gamePanel)
        {
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing rewarded button = " + game.playCountFromStart + " and last Interstitial = " + lastInterstitialPlayCount + "</color>");
            rewardedVideoButton.SetActive (true);
            rewardedVideoThisTime = true;
        }
        else
        {
            rewardedVideoButton.SetActive (false);
            rewardedVideoThisTime = false;
        }
    }

    public void ChooseAgressiveInvasion()
    {
        
        // At least 3 plays since the last interstitial; with the counter starting at 0, the first
        // can come at play 3.
        bool showInterstitial = game.playCountFromStart >= lastInterstitialPlayCount + 3 && game.menu.prevPanel == game.menu.gamePanel;

        // Asks for a rating only if not yet rated, the total playCount is over 40 + 100 ×
        // ratedPeriod (over 40 at period 0, over 140 at period 1), and this score equals the best.
        bool rateMe = !SaveLoad.savedGame.rated && SaveLoad.savedGame.playCount > (40 + SaveLoad.savedGame.ratedPeriod * 100) && (SaveLoad.savedGame.lastScore == SaveLoad.savedGame.bestScore);

        // Only the first matching branch runs, so an interstitial round never also asks for a
        // rating or shows a square.
        if (showInterstitial)
        {
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing interstitial = " + game.playCountFromStart + " and last Interstitial = " + lastInterstitialPlayCount + "</color>");
            ShowInterstitial ();
        }
        else if(rateMe)
        {
            FindObjectOfType<EMRaitingRequest>().RequestRating();
        }
            
        else if (!showInterstitial && !rewardedVideoThisTime &&
            (game.playCountFromStart % 5 == 0) && (game.playCountFromStart >1))
        {
            Debug.Log("<color=Cyan>!!!!!!!!!! Showing square = " + game.playCountFromStart + "</color>");
            FindObjectOfType<TelbetorInit> ().ShowTelbetorSquare ();
        }
    }

    void ShowGiftButton()
    {
        giftButton.SetActive (true);
        giftTimerButton.SetActive (false);
    }

    void ShowGiftTimerButton()
    {
        giftButton.SetActive (false);
        giftTimerButton.SetActive (true);
    }

    void ShowGachaButton()
    {
        gachaButton.SetActive (true);
        storeButton.SetActive (false);
        storeTablesButton.SetActive (false);
    }

    void ShowStoreButton()
    {
        gachaButton.SetActive (false);
        storeButton.SetActive (true);
        storeTablesButton.SetActive (false);
    }

    void ShowStoreTableButton()
    {
        gachaButton.SetActive (false);
        storeButton.SetActive (false);
        storeTablesButton.SetActive (true);
        // Clearing the flag shows the new-board button for one round only, until something sets it
        // again.
        showNewBoardButton = false;
    }

    void ShowInterstitial()
    {
        FindObjectOfType<HeyzapController> ().ShowInterstitial ();
        // Recording the current play count makes the next interstitial wait at least 3 more plays.
        ChangeLastIterstitial ();
    }

    public void ChangeLastIterstitial ()
    {
        lastInterstitialPlayCount = game.playCountFromStart;
        Debug.Log("<color=Cyan>!!!!!!!!!! Last Interstitial is changed to = " + lastInterstitialPlayCount + "</color>");
    }

    void ShowRateMePanel()
    {
        FindObjectOfType<MenuController> ().ShowRatePanel ();
        // Each call raises the rating threshold by another 100 plays.
        SaveLoad.savedGame.ratedPeriod++;
    }

    public void ShowVideoForGift(string source)
    {
        // The button is hidden before the video is requested.
        rewardedVideoButton.SetActive (false);
        FindObjectOfType<HeyzapController> ().ShowIncentivazedVideo (source);
    }

    public void VideoForGiftCallback(string tag)
    {
        // Passes the tag on to Gift.GetGift.
        FindObjectOfType<Gift> ().GetGift (tag);
    }

    #endregion


    #region timer

    void DecTimer()
    {
        int giftTimeoutsIndex = SaveLoad.savedGame.lastGiftTimeoutIndex;
        
        // Example: index 11 gives 11 % 9 = 2, so 6 minutes; timeLeft = lastGiftTime + 6 × MINUTE −
        // now, in ticks.
        long timeLeft = (SaveLoad.savedGame.lastGiftTime + giftTimeouts [giftTimeoutsIndex % giftTimeouts.Count] * MINUTE) - System.DateTime.Now.Ticks;
        // Once the deadline has passed, the display is clamped to 00:00:00 and the expiry runs.
        if (timeLeft < 0)
        {
            timeLeft = 0;
            TimerExpired ();
        }

        // Only the Hours component (0–23) is shown and days are dropped; the longest timeout, 360
        // minutes, fits.
        int hours = System.TimeSpan.FromTicks(timeLeft).Hours;
        int minutes = System.TimeSpan.FromTicks(timeLeft).Minutes;
        int seconds = System.TimeSpan.FromTicks(timeLeft).Seconds;

        timerText.text = string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    public void TimerExpired()
    {
        // Advancing the saved index makes the next countdown use the next timeout in the list.
        SaveLoad.savedGame.lastGiftTimeoutIndex++;

        showNewGiftButton = true;
        ShowGiftButton ();
        // CancelInvoke with no arguments stops every pending Invoke on this behaviour, including
        // the repeating DecTimer.
        CancelInvoke ();
        timerWorking = false;
    }

    public void StartTimer()
    {
        showNewGiftButton = false;
        // The first tick comes after 0.5 s, then one every 0.5 s, until TimerExpired cancels it.
        InvokeRepeating ( "DecTimer", 0.5f, 0.5f);
        timerWorking = true;
    }

    #endregion


    bool IsLockedBalls()
    {
        foreach (int ballStyle in SaveLoad.savedGame.ballStyles)
        {
            // Returns on the first locked style; an empty list gives false.
            if (ballStyle == StyleStatus.LOCKED)
            {
                return true;
            }
        }
        return false;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        // Takes down the square ad whenever this manager is disabled.
        FindObjectOfType<TelbetorInit>().RemoveTelbetorSquare();
    }
}
