using Heyzap;
using UnityEngine;

/// <summary>
/// Wraps the Heyzap ad SDK: starts it, routes rewarded-video results back into the game, and
/// suppresses banners and interstitials once the player owns the no-ads purchase.
/// </summary>
public class HeyzapController : MonoBehaviour
{
	public string heyzapID_iOS;
	public string heyzapID_Android;
	/// <summary>
	/// Static so other scripts can check the purchase without holding a reference to this
	/// component.
	/// </summary>
	public static bool isNoAds = false;
	public GameObject noAdsButton;
	public GameObject restorePurchasesButton;
	public GameObject eventSystem;

	public static bool rvFetched = true;

	[HideInInspector]
	private bool isBannerShowCalled;

    public void CheckIfIsNoAds()
    {
		// The save stores the purchase as an int flag; only 1 counts as purchased, any other value
		// turns ads back on.
		if (SaveLoad.savedGame.isNoAds == 1)
		{
			isNoAds = true;
		}
		else
		{
			isNoAds = false;
		}

		HideAdsButtons();
        // The restore button is hidden here on every call, whether or not ads were bought.
        restorePurchasesButton.SetActive(false);

		if (isNoAds)
		{
			HZBannerAd.Hide();
		}

    }

    void HideAdsButtons()
    {
		if (isNoAds)
		{
			noAdsButton.SetActive(false);
			restorePurchasesButton.SetActive(false);
		}
    }

	/// <summary>
	/// Runs in Awake so the no-ads flag is set before any Start can ask for a banner.
	/// </summary>
	void Awake()
	{
		CheckIfIsNoAds();
		// Only the Android ID is passed, so the iOS field is never read here.
		HeyzapAds.Start(heyzapID_Android, HeyzapAds.FLAG_NO_OPTIONS);
		AddHeyzapListener();
	}

	void AddHeyzapListener()
	{
		HZIncentivizedAd.AdDisplayListener adDisplayListener = delegate (string adState, string adTag)
		{
			// Rewarded results are dispatched by tag: "continue" resumes the run, and any other
			// tag is treated as a gift reward.
			if (adState.Equals("incentivized_result_complete"))
			{
				//The user viewed the complete video and should be rewarded
				Debug.Log("Result Complete " + adTag + " tag");
				if (adTag == "continue")
				{
					FindObjectOfType<GameController>().YesContinueCallback();
				}
				else
				{
					FindObjectOfType<BigButtonManager>().VideoForGiftCallback(adTag);
				}
				FindObjectOfType<BigButtonManager>().ChangeLastIterstitial();
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{
				//The user did not view the complete video and should not be rewarded
				Debug.Log("Result Incomplete " + adTag + " tag");
				Debug.Log("Video IS NOT Completed");
				// An incomplete video gets no "hide" handling here, so time and input are restored
				// in this branch instead, or the game would stay frozen.
				if (Time.timeScale == 0)
				{
					Time.timeScale = 1;
				}
				if (!eventSystem.activeSelf)
				{
					eventSystem.SetActive(true);
				}
			}
			if (adState.Equals("show"))
			{
				//The ad content was shown successfully
				Debug.Log("Show " + adTag + " tag");
				
				// Freezes gameplay and blocks UI input while the ad covers the screen; "hide" and
				// "failed" undo this.
				Time.timeScale = 0f;
				eventSystem.SetActive(false);
				AudioListener.pause = true;
			}
			if (adState.Equals("hide"))
			{
				//The ad content was dismissed and control is returned to your game
				Debug.Log("Hide " + adTag + " tag");
				
				Time.timeScale = 1f;
				eventSystem.SetActive(true);
				AudioListener.pause = false;
			}
			if (adState.Equals("failed"))
			{
				//The ad failed to be download and displayed
				Debug.Log("Failed " + adTag + " tag");
				Time.timeScale = 1f;
				eventSystem.SetActive(true);
			}
			if (adState.Equals("audio_starting"))
			{
				//The sound is about to come on.  Mute any background music here
				Debug.Log("Start Audio " + adTag + " tag");
				AudioListener.pause = true;
			}
			if (adState.Equals("audio_finished"))
			{
				//The sound is about to finish.  Done playing audio for this app.
				Debug.Log("Finish Audio " + adTag + " tag");
				AudioListener.pause = false;
			}
			Debug.Log("HZ AD STATE " + adState + " AD TAG " + adTag);
		};
		// Set the listener for any incentivized ad events.
		HZIncentivizedAd.SetDisplayListener(adDisplayListener);
		//Preload an ad for a more seamless experience
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.Fetch();
	}

    public void ShowBanner()
    {
		// isBannerShowCalled is only read here, so this check does not prevent repeated show
		// calls.
		if (!isNoAds && !isBannerShowCalled)
		{
			Debug.Log("Show Banner is Called");
			HZBannerShowOptions showOptions = new HZBannerShowOptions();
			showOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;
			HZBannerAd.ShowWithOptions(showOptions);
		}
        
    }

	/// <summary>
	/// Nothing happens when no video is loaded, and the reward callback never fires, so the
	/// caller's UI must not wait on it.
	/// </summary>
	public void ShowIncentivazedVideo(string tag)
	{
		//Check if the ad is available
		if (Heyzap.HZIncentivizedAd.IsAvailable())
		{
			//Show option
			Heyzap.HZIncentivizedShowOptions showOptions = new Heyzap.HZIncentivizedShowOptions();
			showOptions.Tag = tag;
			Heyzap.HZIncentivizedAd.ShowWithOptions(showOptions);
		}
		//Fetch for next time
		Heyzap.HZIncentivizedAd.Fetch();
	}

	public void ShowInterstitial()
	{
		if (!isNoAds)
		{
			//Check if the ad is available
			if (Heyzap.HZInterstitialAd.IsAvailable())
			{
				// When an ad is shown, no new fetch is started here; the next one is requested in
				// the else branch of a later call or from GameController.FinalLose.
				Heyzap.HZInterstitialAd.Show();
			}
			else
			{
				//Fetch for next time
				Heyzap.HZInterstitialAd.Fetch();
			}
		}
	}

    public void RemoveAds()
    {
        isNoAds = true;
        // Only the in-memory save is changed; it is written to disk on the next SaveLoad.Save.
        SaveLoad.savedGame.isNoAds = 1;
        HZBannerAd.Hide();
        HideAdsButtons();
    }

	public void ShowTestSuit()
	{
		HeyzapAds.ShowMediationTestSuite();
	}
}
