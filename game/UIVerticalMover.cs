/*
 * MoveUI shifts this object, two back buttons, the banner and the collectables panel down by 35
 * units, moves the lose button up by 35, and sets both canvas scalers to an even width and height
 * blend.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIVerticalMover : MonoBehaviour 
{
    public RectTransform backButtonSettings;
    public RectTransform backButtonDailyReward;
    public RectTransform rewardedLoseButton;
    public RectTransform telbetorBanner;
    public RectTransform collectablesPanel;

    public CanvasScaler mainCanvas;
    public CanvasScaler rewardedCanvas;

    public void MoveUI()
    {
        // Offsets are assigned, not added, so repeated calls give the same layout; x is also
        // forced to 0, except on the collectables panel, which keeps its own x.
        GetComponent<RectTransform>().offsetMin = new Vector2(0f, -35f);
        GetComponent<RectTransform>().offsetMax = new Vector2(0f, -35f);

        backButtonSettings.offsetMin = new Vector2(0f, -35f);
        backButtonSettings.offsetMax = new Vector2(0f, -35f);

        backButtonDailyReward.offsetMin = new Vector2(0f, -35f);
        backButtonDailyReward.offsetMax = new Vector2(0f, -35f);

        rewardedLoseButton.offsetMin = new Vector2(0f, 35f);
        rewardedLoseButton.offsetMax = new Vector2(0f, 35f);

        telbetorBanner.offsetMin = new Vector2(0f, -35f);
        telbetorBanner.offsetMax = new Vector2(0f, -35f);

        collectablesPanel.offsetMin = new Vector2(collectablesPanel.offsetMin.x, -35f);
        collectablesPanel.offsetMax = new Vector2(collectablesPanel.offsetMax.x, -35f);

        // A value of 0.5 makes each CanvasScaler weight screen width and height equally when
        // scaling.
        mainCanvas.matchWidthOrHeight = 0.5f;
        rewardedCanvas.matchWidthOrHeight = 0.5f;
    }
}
