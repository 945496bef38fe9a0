/*
 * Shares a score image. Pressing share renders a dedicated camera to an offscreen texture, crops a
 * centered square into a Texture2D and shows it on a preview object. Half a second later it hands
 * the image and a score message with the platform's store link to the native share sheet, then
 * hides the preview two seconds after that. previewIsOn keeps overlapping presses from sharing
 * twice. Share is a separate route that sends an image file and text through an Android chooser
 * intent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class NativeShare : MonoBehaviour
{
    public string gameName;
    [HideInInspector]
    public string LinkToShare; //your ios/android app link
    public string iosLinkToShare;
    public string androidLinkToShare;
	[HideInInspector]
	public string ScreenshotName = "Screenshot";
    public Text scoreText;
	public Camera ScreenshotCamera; //if you have one
	[HideInInspector]
	public Texture2D shot;

    public GameObject previewScreenshotObj;

    string textToShare;
	string screenShotPath;
	bool previewIsOn;

    void Start()
    {
        // Chooses the link once at start; every platform other than iPhone uses the Android link.
        LinkToShare = Application.platform == RuntimePlatform.IPhonePlayer ? iosLinkToShare : androidLinkToShare;
    }

    //use this function on share button
    public void ShareButtonPressed()
    {
        SaveScreenshot();
    }

	IEnumerator ShowPreview()
	{
        yield return new WaitForSeconds(0.5f);
		// Skips a second share while a preview is already in progress.
		if (!previewIsOn)
		{
			previewIsOn = true;
			textToShare = "OMG! I scored " + SaveLoad.savedGame.lastScore + " points in #" + gameName + " ! Can you beat my score?" + " " + LinkToShare;
			MobileNativeShare.ShareTexture2D(shot, ScreenshotName, textToShare, string.Empty);
			StartCoroutine(ClosePreview());
		}
	}

	IEnumerator ClosePreview()
	{
		yield return new WaitForSeconds(2f);
		if (previewIsOn)
		{
			previewScreenshotObj.SetActive(false);
			previewIsOn = false;
		}
	}

    #region Native screen capture

    /// <summary>
    /// Save screenshot
    /// </summary>
    public void SaveScreenshot()
    {
    	StartCoroutine(ScreenshotFromScreenshotCamera());
    }

    IEnumerator ScreenshotFromScreenshotCamera()
    {
		yield return new WaitForEndOfFrame();
		float height = 1136;
		// The square's side is the screen height scaled by 550/1136; a screen 1920 pixels tall
		// gives 1920 / 2.065, about 929 pixels.
		int size = (int)(Screen.height / (height / 550));
		screenShotPath = Application.persistentDataPath + "/" + ScreenshotName + ".png";
        ScreenshotCamera.enabled = true;
		scoreText.text = "" + SaveLoad.savedGame.lastScore;
		// ReadPixels copies from RenderTexture.active, so this texture is made active and set as
		// the camera's target before rendering.
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
        rt.useMipMap = false;
        rt.antiAliasing = 2;
		RenderTexture.active = rt;
		ScreenshotCamera.targetTexture = rt;
		// The previous capture is destroyed before a new one replaces it, so repeated shares do
		// not pile up textures.
		if (shot != null) Destroy(shot);
		shot = new Texture2D(size, size, TextureFormat.RGB24, false); //RGB24

        ScreenshotCamera.Render();
        // The read rectangle is centered on the screen; for example, 1080x1920 with size 929
        // starts at (76, 496).
        shot.ReadPixels(new Rect(Screen.width / 2 - size / 2, Screen.height / 2 - size / 2, size, size), 0, 0, false);
        shot.Apply();
		previewScreenshotObj.GetComponent<Renderer>().material.mainTexture = shot;

		// Releases the offscreen texture and turns the camera back off, leaving only shot, which
		// the preview material now uses.
		Destroy(rt);
		ScreenshotCamera.targetTexture = null;
		RenderTexture.active = null;
		ScreenshotCamera.enabled = false;
		previewScreenshotObj.SetActive(true);
		StartCoroutine(ShowPreview());
    }

	/// <summary>
	/// Builds an Android send intent carrying the image as a file URI stream, the PNG type and the
	/// text. It wraps the intent in a chooser titled with subject and starts it from the current
	/// Unity activity.
	/// </summary>
	public void Share(string shareText, string imagePath, string url, string subject = "Share")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call("startActivity", chooser);
	}
    #endregion
}
