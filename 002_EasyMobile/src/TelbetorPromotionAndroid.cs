using UnityEngine;

/// <summary>
/// Calls the Android promotion plugin through JNI; on other platforms this class cannot be used.
/// </summary>
class TelbetorPromotionAndroid
{
    #region
    /// <summary>
    /// Shows the promotion
    /// </summary>
    public static void Show()
    {
		// The using block releases the Java class reference once the call returns.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			jc.CallStatic("showPromotion");
		}
    }
   
	#endregion

}
