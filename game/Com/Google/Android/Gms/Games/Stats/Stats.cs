namespace Com.Google.Android.Gms.Games.Stats {
  /// <summary>Provides access to player statistics.</summary>
  public interface Stats {

    /// <summary>Loads player stats.</summary>
    Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
        Common.Api.GoogleApiClient apiClient, bool forceReload);

  }

  /// <summary>Represents the result of loading player stats.</summary>
  public interface Stats_LoadPlayerStatsResult : Common.Api.Result {
    ///<summary>Gets the player statistics.</summary>
    PlayerStats getPlayerStats();
  }

}
