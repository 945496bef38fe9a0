/*
 * Forms a thin Android bridge for the cross-promotion. Each method opens the Java helper class and
 * calls one static method on it: show the promotion, fetch the square, show it at a fractional
 * position, or remove it. The class handle is disposed through using.
 */
using UnityEngine;

class TelbetorPromotionAndroid
{
    #region
    /// <summary>
    /// Shows the promotion
    /// </summary>
    public static void Show()
    {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			jc.CallStatic("showPromotion");
		}
    }

    public static void FetchSquare()
    {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			jc.CallStatic("fetchSquare");
		}
    }

    public static void ShowSquare(float x, float y)
    {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			jc.CallStatic("showSquare", x, y);
		}
    }

    public static void RemoveSquare()
    {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			jc.CallStatic("removeSquare");
		}
    }
   
	#endregion

}
