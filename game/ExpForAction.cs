// In your ball touchs a pin you get some experience.
// Same with collectiore or something else that happens while game is.

public struct ExpForAction 
{
	/// <summary>
	/// Experience granted per event; all currently 1.
	/// </summary>
	public static int HIT_PIN = 1;
	public static int SESSION_START = 1;
	public static int EFFECT = 1;
}
