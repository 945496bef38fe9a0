/*
 * Holds the haptic setting. SetStartVibro, called from GameController.Start, applies the saved
 * choice; the toggle flips it, saves at once and reapplies it. canVibrate gates both iOS haptic
 * triggers, and the settings button stays hidden from Start until TurnButtonOn is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class VibroController : MonoBehaviour
{
	public GameObject button;
	public Sprite vibroButtonOn;
	public Sprite vibroButtonOff;
	public Image icon;
	private bool canVibrate = true;

	void Start()
	{
		TurnButtonOff();
	}

    public void SetStartVibro()
    {
        ResetIsVibroOn();
    }

    void ResetIsVibroOn()
    {
		if (SaveLoad.savedGame.vibroOn)
		{
			canVibrate = true;
			// A success pulse confirms that vibration is on, both at startup and right after the
			// setting is toggled on.
			VibrateSuccess();
			icon.sprite = vibroButtonOn;
			Debug.Log("Is Vibro On = " + SaveLoad.savedGame.vibroOn);
		}
		else
		{
			canVibrate = false;
			icon.sprite = vibroButtonOff;
			Debug.Log("Is Vibro On = " + SaveLoad.savedGame.vibroOn);
		}
    }

	public void SetIsVibroOn()
	{
		SaveLoad.savedGame.vibroOn = !SaveLoad.savedGame.vibroOn;
		SaveLoad.Save();
		ResetIsVibroOn();
	}

    public void VibrateSuccess()
    {
        if (canVibrate)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
        }
    }

    public void VibrateLight()
    {
        if (canVibrate)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
    }

	public void TurnButtonOn()
	{
		button.SetActive(true);
	}

	public void TurnButtonOff()
	{
        button.SetActive(false);
	}
}
