/*
 * Shows the splash, then after one second either requests the TelbetorPromo (online, ads not
 * removed) or checks the daily reward. CheckForReward updates the saved streak and either shows
 * the reward panel or goes straight to the first level and main menu.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class DailyRewardsController : MonoBehaviour
{
	public MenuController menu;

	public void Start ()
	{
		menu.splashPanel.SetActive(true);
		menu.collectablePanel.SetActive(false);

		LeanTween.delayedCall(1f, () =>
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				CheckForReward();
			}
			else
			{
				if (HeyzapController.isNoAds == false)
				{
					TelbetorPromo.RequestTelbetorPromo();
				}
				else
				{
					CheckForReward();
				}
			}
		});
	}

	public void CheckForReward()
	{
		// The reward shows on first launch or exactly one day after the last open. Its index is
		// the streak, which then advances modulo 6, so day 5 wraps to 0. A missed day resets the
		// streak, and a same-day reopen keeps it.
		if ((SaveLoad.savedGame.lastOpenedDate == DateTime.MinValue) ||
			(DateTime.Now.Date == SaveLoad.savedGame.lastOpenedDate.AddDays(1)))
		{
			menu.ShowDailyRewardPanel();
			menu.collectablePanel.SetActive(true);
            		
			FindObjectOfType<DailyRewards>().SetRewardDay(SaveLoad.savedGame.daysInRow);
			SaveLoad.savedGame.daysInRow = (SaveLoad.savedGame.daysInRow + 1) % 6;
		}
		else if (DateTime.Now.Date > SaveLoad.savedGame.lastOpenedDate.AddDays(1))
		{
			SaveLoad.savedGame.daysInRow = 0;
			ActionsAfterClosingPanel();
		}
		else
		{
			ActionsAfterClosingPanel();
		}
		SaveLoad.savedGame.lastOpenedDate = DateTime.Now.Date;
	}
	
	public void ActionsAfterClosingPanel()
	{
		FindObjectOfType<GameController>().level.NextLevel(0)();
		FindObjectOfType<GameController>().ball.gameObject.SetActive(true);
		FindObjectOfType<GameController>().ball.Appear();
					
		menu.ShowMainPanel();
		menu.collectablePanel.SetActive(true);
		menu.splashPanel.SetActive(false);
						
	}
}
