/*
 * Tracks player level and experience. AddExperience collects points during a session.
 * AddSessionExperienceToTotal, run in Start, adds them to the saved total and advances at most one
 * level once the current level's threshold in expForLevel is exceeded. It then animates the
 * progress slider. A level-up also asks the table view to check unlocks and, through the
 * animation, places a collectable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExperienceController : MonoBehaviour
{
	public Slider progressSlider;
	public Text levelText;
	public Animator progressAnim;

	private int experienceLastSession = 0;
	
	public const float progressBarTweenTime = .5f;

	public GameController game;

	private Dictionary<int,int> expForLevel = new Dictionary<int, int>()
	{
		{0,  0},
		{1,  40},
		{2,  70},
		{3,  84},
		{4,  108},
		{5,  134},
		{6,  169},
		{7,  213},
		{8,  267},
		{9,  336},
		{10, 422},
		{11, 531},
		{12, 667},
		{13, 839},
		{14, 1054},
		{15, 1325},
		{16, 1666},
		{17, 2093},
		{18, 2631},
		{19, 3307},
		{20, 4157},
		{21, 5225},
		{22, 6567},
		{23, 8255},
		{24, 10375},
		{25, 13041},
		{26, 16391},
		{27, 20603},
		{28, 25896},
		{29, 32549},
		{30, 40911},
		{31, 51422},
		{32, 64634},
		{33, 81239},
		{34, 102111},
		{35, 128345},
		{36, 161319},
		{37, 202765},
		{38, 254859},
		{39, 320337},
		{40, 402637},
		{41, 506082},
		{42, 636103},
		{43, 799529},
		{44, 1004942},
		{45, 1263130},
		{46, 1587651},
		{47, 1995547},
		{48, 2508238},
		{49, 3152649},
		{50, 3962621},
		{51, 4980690},
		{52, 6260318},
		{53, 7868705},
		{54, 9890316},
		{55, 12431315},
		{56, 15625141},
		{57, 19639519},
		{58, 24685262},
		{59, 31027347},
		{60, 38998827},
	};

	void Start()
    {
		AddSessionExperienceToTotal();
    }

	void AnimateSlider()
	{
		
	}

	void SliderAnim(float _prevValue, float _newValue, float _maxValue, bool _levelUp, float _upNewValue, float _upMaxValue)
	{

		// The slider's max and values are offset by 8.5% of the level max, so zero progress still
		// shows a sliver. For example, max 40 gives offset 3.4 and slider max 43.4.
		float diff = _maxValue * 0.085f;
		progressSlider.maxValue = _maxValue + diff;
		
		if (!_levelUp)
		{
					LeanTween.value(_prevValue + diff, _newValue + diff, progressBarTweenTime)
						.setOnUpdate((float val) =>
						{
							progressSlider.value = val;
						})
						.setOnStart(() =>
						{
							if (_newValue - _prevValue > 20)
							{
								progressAnim.SetTrigger("Exp");
							}
						});
					levelText.text = SaveLoad.savedGame.currentLevel.ToString();
		}
		else
		{
			// The half-second is split between both fills by their share of the gain. For example,
			// going from 30 to 50 against a threshold of 40 carries 10 over, giving 1/3 s then 1/6
			// s.
			if (SaveLoad.savedGame.currentLevel != 1)
			{
				float firstGain = _newValue - _prevValue;
				float secondGain = _upNewValue;
				float totalGain = firstGain + secondGain;

				float firstPart = firstGain/totalGain * .5f;
				float secondPart = secondGain/totalGain * .5f;
				
				LeanTween.value(_prevValue + diff, _newValue + diff, firstPart)
					.setOnUpdate((float val) =>
					{
						progressSlider.value = val;

					})
					.setOnComplete(() =>
					{
						AudioController.instance.PlaySound("level_up");
						LevelUpAnim();

						diff = _upMaxValue * 0.085f;
						progressSlider.maxValue = _upMaxValue + diff;
						
						LeanTween.value(0, _upNewValue + diff, secondPart)
							.setOnUpdate((float val) =>
							{
								progressSlider.value = val;
							});
						
						game.level.PlaceAndTakeCollectable(
							game.level.collectableForLevelPosition.position,
							SaveLoad.savedGame.currentLevel);
						
					});
			}

			
		}
	}

	void LevelUpAnim()
	{
		levelText.text = SaveLoad.savedGame.currentLevel.ToString();
		progressAnim.SetTrigger("Level");
	}

	public void AddSessionExperienceToTotal()
	{
		Debug.Log("----- " + SaveLoad.savedGame.currentLevel);
		
		float prevValue = SaveLoad.savedGame.currentExperience;
		float maxValue = expForLevel[SaveLoad.savedGame.currentLevel]; 
		
		float upMaxValue = 0; 
		float diffUp = 0;
		
		
		SaveLoad.savedGame.currentExperience += experienceLastSession;
		experienceLastSession = 0;
		float newValue = SaveLoad.savedGame.currentExperience;

		bool levelUp = false;

		// The comparison is strict, so landing exactly on the threshold does not level up. Any
		// excess carries over, as in 30 + 20 against 40 leaving 10. At level 0 the threshold is 0,
		// so any gain levels up.
		if (SaveLoad.savedGame.currentExperience > expForLevel[SaveLoad.savedGame.currentLevel])
		{
			SaveLoad.savedGame.currentExperience -= expForLevel[SaveLoad.savedGame.currentLevel];
			SaveLoad.savedGame.currentLevel++;
			levelUp = true;
			diffUp = SaveLoad.savedGame.currentExperience;
			upMaxValue = expForLevel[SaveLoad.savedGame.currentLevel];
			
			game.tableView.CheckTableStyleToUnlock(0, SaveLoad.savedGame.currentLevel);
			
		}
		

		SliderAnim(prevValue, newValue, maxValue, levelUp, diffUp, upMaxValue);
	}

	public void AddExperience(int num)
	{
		// These points reach the saved total only when AddSessionExperienceToTotal next runs.
		experienceLastSession += num;
		
	}

}
