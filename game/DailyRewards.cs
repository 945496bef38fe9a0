/*
 * Marks the reward days before the given index as on and the rest as off. The day at the index
 * plays its reward after one second, and the back button reappears one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewards : MonoBehaviour
{
	public List<RewardDay> rewardDays;
	public int rewDaySet = 1;
	
	public Color circleOnCol;
	public Color ringOnCol;
	public Color numberOnCol;
	
	public Color circleOffCol;
	public Color ringOffCol;
	public Color numberOffCol;

	public GameObject backButton;

	
	void Start () {
	}
	
	public void SetRewardDay (int day)
	{
		backButton.SetActive(false);
		
		for (int i = 0; i < rewardDays.Count; i++)
		{
			if (i < day)
				rewardDays[i].SetOn();
			else
				if (i == day)
				{
					rewardDays[i].SetOff();
					StartCoroutine(PlayReward(rewardDays[i]));
				}
				else
					rewardDays[i].SetOff();
			
		}		
	}
	
	IEnumerator PlayReward(RewardDay rewDay)
	{
		yield return new WaitForSeconds(1f);
		rewDay.PlayReward();
		
		yield return new WaitForSeconds(1f);
		backButton.SetActive(true);
	}
}
