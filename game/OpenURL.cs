/*
 * Opens the configured social profiles and the store rating page. Each social link prefers the
 * app's own link scheme when that app is installed and falls back to a web address otherwise.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string facebookID = "000000000000000";
	public string facebookUsername = "telbetorgames";
	public string twitterUsername = "telbetorgames";
	public string instagramUsername = "telbetor";
	public string iOSAppID = "0000000000";

	public void OpenFacebook()
	{
		if (IsAppInstalled.IsFBInstalled())
		{
			Application.OpenURL("fb://profile/" + facebookID);
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/" + facebookUsername);
		}
	}

	public void OpenTwitter()
    {
        if (IsAppInstalled.IsTwitterInstalled())
        {
            Application.OpenURL("twitter:///user?screen_name=" + twitterUsername);
        }
        else
        {
			Application.OpenURL("https://www.twitter.com/" + twitterUsername);
        }
    }

    public void OpenInstagram()
    {
        if (IsAppInstalled.IsInstagramInstalled())
        {
            Application.OpenURL("instagram://user?username=" + instagramUsername);
        }
        else
        {
			Application.OpenURL("https://www.instagram.com/" + instagramUsername);
        }
    }

	/// <summary>
	/// iPhone builds open the iOS store page for iOSAppID, and every other platform opens the store
	/// entry for this app's identifier. The rated flag is only set in the in-memory save here and
	/// is written when SaveLoad.Save next runs.
	/// </summary>
	public void OpenRateApp()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + iOSAppID);
		}
		else
		{
			Application.OpenURL("market://details?id=" + Application.identifier);
		}
        SaveLoad.savedGame.rated = true;
	}
}
