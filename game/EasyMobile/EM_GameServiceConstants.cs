namespace EasyMobile
{
    /// <summary>
    /// Define the constant ids used by Easy Mobile.
    /// </summary>
    public static class EM_GameServiceConstants
    { 
        // Leaderboard ids
        public const string Leaderboard_BowlingLeaders = "BowlingLeaders";
    }
}
