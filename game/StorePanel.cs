/*
 * Switches the store between its ball and table lists. Each Show method hides the other list,
 * disables its own tab button and recolours both tabs, then after 0.2 s tweens the scrollbar to
 * the saved current style. OnEnable opens the list chosen by viewNum and resets viewNum to 0, but
 * only when a TableView exists. It also starts a once-a-second check that shows the active or the
 * inactive rewarded-video button depending on Heyzap ad availability, which OnDisable cancels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorePanel : MonoBehaviour {

    public GameObject ballsScrollView;
    public GameObject tablesScrollView;
    public BallView ballView;
    public Scrollbar ballsScrollbar;
    public Scrollbar tablesScrollbar;
    public Button ballButton;
    public Image ballBottomImage;
    public Image ballTopImage;
    public Image ballIcon;
    public Button tableButton;
    public Image tableBottomImage;
    public Image tableTopImage;
    public Image tableIcon;

    public Color bottomActiveColor;
    public Color topActiveColor;
    public Color bottomDeactiveColor;
    public Color topDeactiveColor;
    public Color iconActiveColor;
    public Color iconDeactiveColor;

    public Animator rewardedButtonAnimator;
    public Animator rewardedButtonInactiveAnimator;

    /// <summary>
    /// A value of 0 opens balls on the next enable and any other value opens tables; OnEnable sets
    /// it back to 0 afterwards.
    /// </summary>
    public int viewNum;

    public int lastOpenedBallIndex;

    public int lastOpenedTableIndex;

    public GameObject tablesParticles;

    public Button revardedVideoButton;
    public Button revardedVideoButtonInactive;

    float autoscrollTime = 0.3f;

	void Start () {
		
	}

    public void ShowBallsScrollView()
    {
        HideTablesScrollView();
        ballButton.interactable = false;
        ballBottomImage.color = bottomActiveColor;
        ballTopImage.color = topActiveColor;
        tableButton.interactable = true;
        tableBottomImage.color = bottomDeactiveColor;
        tableTopImage.color = topDeactiveColor;
        ballIcon.color = iconActiveColor;
        tableIcon.color = iconDeactiveColor;
        ballsScrollView.SetActive(true);
        // The index is captured now, so a choice made during the 0.2 s delay does not change the
        // scroll target.
        int ind = SaveLoad.savedGame.currentBallStyle;

        LeanTween.delayedCall(0.2f, () => { ScrollToBall(ind); });

    }

    void ScrollToBall(int index)
    {
        List<StoreItem> list = ballView.ballStyles;
        float firstPos = list[1].transform.localPosition.x;
        float lastPos = list[list.Count - 2].transform.localPosition.x;

        // Item 1's x maps to 0 and the second-to-last item's x maps to 1, so the end items fall
        // just outside 0 to 1. Example: first 100, last 900, item at 500 gives 1 - 400/800 = 0.5,
        // and an item at 0 gives -0.125. This needs at least three items with distinct x values.
        float val = 1 - (lastPos - list[index].transform.localPosition.x) / (lastPos - firstPos);
        float from = ballsScrollbar.value;

        LeanTween.value(from, val, autoscrollTime).setEaseOutQuad().setOnUpdate((float val1) => { ballsScrollbar.value = val1; });

    }

    public void ShowTablesScrollView()
    {
        HideBallsScrollView();
        tableButton.interactable = false;
        tableBottomImage.color = bottomActiveColor;
        tableTopImage.color = topActiveColor;
        ballButton.interactable = true;
        ballBottomImage.color = bottomDeactiveColor;
        ballTopImage.color = topDeactiveColor;
        tableIcon.color = iconActiveColor;
        ballIcon.color = iconDeactiveColor;
        tablesScrollView.SetActive(true);
        int ind = SaveLoad.savedGame.currentTableStyle;
        LeanTween.delayedCall(0.2f, () => { ScrollToTable(ind); });
        lastOpenedTableIndex = 0;
        tablesParticles.SetActive(false);
    }

    void ScrollToTable(int index)
    {
        // Unlike ScrollToBall, the list comes from the scene's TableView rather than from a field.
        List<StoreItemTable> list = FindObjectOfType<TableView>().tableStyles;
        float firstPos = list[1].transform.localPosition.x;
        float lastPos = list[list.Count - 2].transform.localPosition.x;
        float val = 1 - (lastPos - list[index].transform.localPosition.x) / (lastPos - firstPos);
        float from = tablesScrollbar.value;

        LeanTween.value(from, val, autoscrollTime).setEaseOutQuad().setOnUpdate((float val1) => { tablesScrollbar.value = val1; });
    }

    void HideBallsScrollView()
    {
        ballsScrollView.SetActive(false);
    }

    void HideTablesScrollView()
    {
        tablesScrollView.SetActive(false);
    }

    void OnEnable()
    {
        tablesParticles.SetActive(false);
        // Without a TableView, the lists and viewNum stay as they were, but the ad check below
        // still starts.
        if (FindObjectOfType<TableView>() != null)
        {
            FindObjectOfType<TableView>().UbdateStoreTableButtons();
            if (viewNum == 0)
            {
                ShowBallsScrollView();
            }
            else
            {
                ShowTablesScrollView();
            }
            viewNum = 0;
        }
        // The first check runs after 1 s and then every second. CancelInvoke in OnDisable stops
        // it, so enabling the panel again does not stack repeats.
        InvokeRepeating("RewardedVideoAvailabilityCheck", 1, 1);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void RewardedVideoAvailabilityCheck()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            revardedVideoButton.gameObject.SetActive(true);
            revardedVideoButtonInactive.gameObject.SetActive(false);
        }
        else
        {
            revardedVideoButton.gameObject.SetActive(false);
            revardedVideoButtonInactive.gameObject.SetActive(true);
        }
    }
}
