/*
 * Drives the turn loop of a pin-knocking game. TurnBegin starts a turn and CheckWinOrLose decides
 * its outcome; Win or Lose then reset the ball, level and score effects before the next level is
 * built. A loss may offer one continue per run, which goes through a rewarded video whose
 * completion calls YesContinueCallback. Otherwise FinalLose ends the run, awards experience, bumps
 * the play counters and prefetches ads. Awake loads the save, seeds the score display from it and
 * sizes the camera for the screen; the save is written on each loss and when the object is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using UnityEngine;

public class GameController : MonoBehaviour
{

    public BallController ball;
    public LevelController level;
    public MenuController menu;
    public GameplayJuice gameplayJuice;
    public TutorialController tutorial;
    public ExperienceController exp;
    public TableView tableView;

    public bool IsTurnGoingOn;
    public bool isResetSaves;
    public int playCountFromStart;

    private bool isNewSession = true;
    private bool winLastChanceThisTurn;
    private bool wasContinue;
    //Experimental things
    public float iphoneXpathTweakX = 1;
    public float iphoneXpathTweakY = 1;

    /// <summary>
    /// The ball and level get their back references first. Loading comes before the optional reset,
    /// so the reset replaces the loaded data. Both must finish before collected and best score are
    /// copied into gameplayJuice.
    /// </summary>
    void Awake()
    {
		Application.targetFrameRate = 60;

		Debug.logger.logEnabled = false;
		ball.game = this;
        level.game = this;
        SaveLoad.Load();
        if (isResetSaves)
        {
            SaveLoad.ResetSave();
        }

        gameplayJuice.Collected = SaveLoad.savedGame.collected;
        gameplayJuice.BestScore = SaveLoad.savedGame.bestScore;



        Debug.Log("Device Display is = " + DeviceDisplay.scaleFactor);

        // One exact resolution gets an orthographic size of 6 instead of 5, path tweak factors of
        // 0.99 and 1.2, and a shifted UI. Every other screen uses the defaults of 1.
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            Camera.main.orthographicSize = 6;
            iphoneXpathTweakX = 0.99f;
            iphoneXpathTweakY = 1.2f;
            FindObjectOfType<UIVerticalMover>().MoveUI();
        }
        else
        {

            Camera.main.orthographicSize = 5;
            iphoneXpathTweakX = 1;
            iphoneXpathTweakY = 1;
        }

        Debug.Log("Date " + Utils.GetNetworkTime().AddDays(12).Date);
    }

    // Use this for initialization
    void Start()
    {
        AudioController.instance.SetStartSound();
        FindObjectOfType<VibroController>().SetStartVibro();
    }

    public void CheckWinOrLose()
    {
        // With no pins left the turn is won after 0.3 seconds; otherwise the coroutine watches the
        // pins that are still moving.
        if (level.PinsOnField())
        {
            StartCoroutine("CheckWinOrLoseCo");
        }
        else
        {
            Invoke("Win", 0.3f);
        }
    }

    /// <summary>
    /// Watches for up to about one second while fading in the lose progress bar and draining its
    /// fill. Dividing by Time.timeScale keeps the alpha step and the countdown unscaled when the
    /// game is slowed. The loop stops early once the pins stop moving or none remain. Pins still
    /// standing mean a loss. Clearing them with under half the window left (time below 0.5) counts
    /// as a last-chance clear worth 2 points; for example, clearing at 0.7 seconds leaves 0.3 and
    /// earns the bonus.
    /// </summary>
    IEnumerator CheckWinOrLoseCo()
    {

        float time = 1;
        menu.loseProgressBarGroup.alpha = 0;

        while (time > 0)
        {
            yield return new WaitForEndOfFrame();
            menu.loseProgressBarGroup.alpha += 0.2f / Time.timeScale;
            time -= Time.deltaTime / Time.timeScale;

            bool stillMoving = level.MovingPinsOnFieldAfterHit();

            if (!stillMoving || !level.PinsOnField())
            {
                break;
            }
            else
            {
                menu.loseProgressBarFiller.fillAmount = time;

            }

        }

        if (level.PinsOnField())
        {
            level.DisappearPins();
            Invoke("Lose", 0.3f);
        }
        else
        {
            if (time < 0.5f)
            {
                // Flagged so Win skips its normal +1 point and win effect for this turn.
                winLastChanceThisTurn = true;
                gameplayJuice.Score += 2;
                gameplayJuice.LastChanceEffect();
            }

            level.DisappearPins();
            Invoke("Win", 0.3f);
        }

        menu.loseProgressBarGroup.alpha = 0;
    }

    /// <summary>
    /// Only the first turn of a session zeroes the score and switches to the game panel; FinalLose
    /// sets isNewSession again.
    /// </summary>
    public void TurnBegin()
    {
        Debug.Log("--turn begin");

        if (isNewSession)
        {
            gameplayJuice.Score = 0;
            isNewSession = false;
            menu.ShowGamePanel();
        }

        IsTurnGoingOn = true;
        tutorial.HideTutorial();
    }

    void Win()
    {
        Reset();

		if (winLastChanceThisTurn)
		{
			winLastChanceThisTurn = false;
		}
		else
		{
			gameplayJuice.Score++;
		    gameplayJuice.Win();
            AudioController.instance.PlaySound("score_change");
		}

        IsTurnGoingOn = false;
        StartCoroutine(NextLevelCo(gameplayJuice.Score));
    }

    /// <summary>
    /// Waits 0.2 seconds, then invokes the action that NextLevel returns for the given score and
    /// brings the ball back.
    /// </summary>
    IEnumerator NextLevelCo(int score)
    {
        yield return new WaitForSeconds(0.2f);
        level.NextLevel(score)();
        ball.Appear();
    }

    /// <summary>
    /// Swipes are stopped first so no input lands during the reset or while the continue or lose
    /// panel is up.
    /// </summary>
    void Lose()
    {
        ball.moveController.isSwiping = false;
        ball.moveController.IsAcceptingSwipes = false;
		SaveLoad.Save();
		Reset();
        if (IsTryAgain())
        {
			LeanTween.delayedCall(0.3f, () => {
				menu.ShowContinuePanel();
			});
        }
        else
        {
            FinalLose();
        }
    }

    /// <summary>
    /// Allows one continue per run when the last score is above 5 and at least 80% of a positive
    /// best score; the comparison multiplies both sides instead of dividing. Example: best 20 and
    /// last 16 give 1600 &gt;= 1600, so the result is true. wasContinue then blocks a second offer
    /// until FinalLose clears it.
    /// </summary>
    bool IsTryAgain()
    {
        bool result = false;
        Debug.Log(SaveLoad.savedGame.lastScore * 100 + " best " + (SaveLoad.savedGame.bestScore*80));

        if(!wasContinue && SaveLoad.savedGame.lastScore * 100 >= SaveLoad.savedGame.bestScore * 80 
           && SaveLoad.savedGame.bestScore > 0
           && SaveLoad.savedGame.lastScore > 5)
        {
            result = true;
            wasContinue = true;
		}

        return result;
    }

    public void NoContinue()
    {
        menu.ShowLosePanel();
        FinalLose();
    }

    /// <summary>
    /// The video is tagged "continue"; the display listener in HeyzapController calls
    /// YesContinueCallback only when that video completes.
    /// </summary>
    public void YesContinue()
    {
        FindObjectOfType<HeyzapController>().ShowIncentivazedVideo("continue");
    }

    /// <summary>
    /// Rebuilds a level for the current score and returns to play, without the end-of-run
    /// bookkeeping in FinalLose.
    /// </summary>
    public void YesContinueCallback()
    {
        level.NextLevel(gameplayJuice.Score)();
        ball.Appear();
        menu.ShowGamePanel();
    }

    /// <summary>
    /// Ends the run: it clears the continue allowance, adds session experience and rebuilds the
    /// level for score 0 after 0.2 seconds. It also counts the play and marks the next turn as a
    /// new session. A rewarded video is prefetched on the second play of this launch if none is
    /// ready, an interstitial whenever none is ready, and a cross-promotion square on the third
    /// play.
    /// </summary>
    public void FinalLose()
    {
        wasContinue = false;
        gameplayJuice.Lose();
        exp.AddExperience(ExpForAction.SESSION_START);

        if (SaveLoad.savedGame.currentLevel > 0)
        {
            exp.AddSessionExperienceToTotal();
        }

        AudioController.instance.PlaySound("lose");
        StartCoroutine(NextLevelCo(0));
        playCountFromStart++;
        SaveLoad.savedGame.playCount++;
        menu.ShowLosePanel();
        isNewSession = true;
        IsTurnGoingOn = false;

        if (!HZIncentivizedAd.IsAvailable() && playCountFromStart == 2)
        {
            HZIncentivizedAd.Fetch();
        }

        if (!HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Fetch();
        }

        if (playCountFromStart == 3)
        {
            TelbetorPromo.FetchTelbetorSquare();
        }
    }

    public void Reset()
    {
		ball.Reset();
        level.Reset();
        gameplayJuice.Reset();
    }

    void OnDisable()
    {
        SaveLoad.Save();
    }
}
