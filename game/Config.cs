/// <summary>
/// Integer status codes for a style, compared against saved per-style entries, plus fixed coin
/// amounts for gifts and the gacha price.
/// </summary>
public struct StyleStatus
{
    public const int LOCKED = 0;
    public const int UNLOCKED = 1;
    public const int CHOSEN = 2;
    public const int FACEBOOK = 3;
    public const int TWITTER = 4;
    public const int PREUNLOCKED = 5;
    public const int INSTAGRAM = 6;
}

public struct Config
{
    public const int GIFT_AMOUNT = 20;
    public const int GIFT_FOR_VIDEO_AMOUNT = 40; // must be 2 * GIFT_AMOUNT
    public const int GACHA_PRICE = 200;
}
