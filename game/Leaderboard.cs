/*
 * Opens the game-services leaderboard or submits the saved best score, each only once the service
 * is initialized. When it is not, showing the board starts initialization and shows a native alert
 * instead.
 */
using EasyMobile;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public void ShowLeaderboard()
    {
        if (GameServiceManager.IsInitialized())
        {
            GameServiceManager.ShowLeaderboardUI();
        }
        else
        {
            GameServiceManager.Init();
            MobileNativeAlert alert = MobileNativeUI.Alert("Leaderboard is unavailable", "Player is not signed in");
        }
        
    }

    public void PostScoreToLeaderboard()
    {
        if (GameServiceManager.IsInitialized())
        {
            GameServiceManager.ReportScore(SaveLoad.savedGame.bestScore, EM_GameServiceConstants.Leaderboard_BowlingLeaders, null);
        }
    }

}
