// Stand-in for the iOS haptic feedback plug-in: plain stand-in that prints each triggered feedback.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure }

    static iOSHapticFeedback instance;

    public static iOSHapticFeedback Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("iOSHapticFeedback").AddComponent<iOSHapticFeedback>();
            return instance;
        }
        internal set { instance = value; }
    }

    public void Trigger(iOSFeedbackType type) { Engine.Print("[haptics] " + type); }
}
