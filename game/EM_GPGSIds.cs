// NOTE: This file is auto-generated and will be overwritten.

public static class EM_GPGSIds
{
    public const string leaderboard_score = "YOUR_LEADERBOARD_ID";
}
