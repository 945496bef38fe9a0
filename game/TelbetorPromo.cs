/// <summary>
/// Static entry points for the cross promotion; the full-screen promo is shown at most once per app
/// run.
/// </summary>
public class TelbetorPromo
{
	private static int showCount = 0;
	#region Public methods
	/// <summary>
	/// If the variable "showCount" is 0, shows the promotion
	/// </summary>
	public static void RequestTelbetorPromo()
	{
		// showCount is never reset, so later requests in the same process do nothing.
		if (showCount != 0)
		{
			return;
		}
		showCount++;
		TelbetorPromotionAndroid.Show();
	}

	/// <summary>
	/// Loads the square promotion
	/// </summary>
	public static void FetchTelbetorSquare()
	{
		TelbetorPromotionAndroid.FetchSquare();
	}

	/// <summary>
	/// Show the square in "Portrait"
	/// </summary>
	public static void ShowTelbetorSquare(float positionX, float positionY)
	{
		TelbetorPromotionAndroid.ShowSquare(positionX, positionY);
	}

	
	/// <summary>
	/// This function should be called when the square should be destroyed **on the square menu index**
	/// </summary>
	public static void RemoveTelbetorSquare()
	{
		TelbetorPromotionAndroid.RemoveSquare();
	}
	#endregion
}
