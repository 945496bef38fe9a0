/*
 * Prepares the screen position for a native cross-promotion square. Start applies the device scale
 * factor to the canvas, forces a layout rebuild and converts a world pivot into fractions of the
 * screen, which ShowTelbetorSquare passes to the native side. Showing is skipped when ads are
 * removed, and removing a shown square fetches the next one. Closing the promotion restores audio,
 * the banner and the daily reward check.
 */
using UnityEngine;
using UnityEngine.UI;

public class TelbetorInit : MonoBehaviour
{
	private bool isSquareShown;
    public RectTransform rect;
    public Transform pivot;
	private float relativeX;
	private float relativeY;
    public CanvasScaler scaler;
    public Text scaleText;

	// Use this for initialization
	void Start () {
        scaler.scaleFactor = DeviceDisplay.scaleFactor;
        scaleText.text = "Scale Factor = " + scaler.scaleFactor + " DDS = " + DeviceDisplay.scaleFactor;
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect.transform.parent.GetComponent<RectTransform>());

		Debug.Log("Pivot X = " + Camera.main.WorldToScreenPoint(pivot.position).x);
		Debug.Log("Pivot Y = " + Camera.main.WorldToScreenPoint(pivot.position).y);
		// Screen coordinates start at the bottom left, so y is flipped to be measured from the
		// top. A pivot at (540, 1440) on a 1080x1920 screen gives 0.5 and 0.25.
		Vector2 screenCoordinates = Camera.main.WorldToScreenPoint(pivot.position);
		relativeX = screenCoordinates.x / Screen.width;
		relativeY = 1 - (screenCoordinates.y / Screen.height);
	}
	
	public void ShowTelbetorSquare()
	{
        if (HeyzapController.isNoAds)
        {
			return;
        }
		TelbetorPromo.ShowTelbetorSquare(relativeX, relativeY);
		isSquareShown = true;
	}

	public void RemoveTelbetorSquare()
	{
		if (isSquareShown)
		{
			TelbetorPromo.RemoveTelbetorSquare();
			isSquareShown = false;
			TelbetorPromo.FetchTelbetorSquare();
		}
	}

	public void CrossPromoLoaded(string s)
    {

    }

	public void CrossPromoClosed(string s)
    {
		FindObjectOfType<AudioController>().UnmuteForCrossPromo();
		FindObjectOfType<HeyzapController>().ShowBanner();
        FindObjectOfType<DailyRewardsController>().CheckForReward();
    }
}
