/*
 * Draws seven stacked buttons, for feedback type values 0 to 6, each triggering that haptic type.
 */
using UnityEngine;

public class iOSHapticFeedbackExample : MonoBehaviour 
{
	private void OnGUI()
	{
		for (int i = 0; i < 7; i++)
		{
			if (GUI.Button(new Rect(0f, i * 60, 300, 50), "Trigger " + (iOSHapticFeedback.iOSFeedbackType)i))
			{
				iOSHapticFeedback.Instance.Trigger((iOSHapticFeedback.iOSFeedbackType)i);
			}
		}
	}
}
