/*
 * Turns gameplay events into feedback: camera shake, particles, animator triggers, vibration, a
 * brief slow motion and experience gains. It also holds the score, best score, pins-hit-by-pin and
 * collected counters. Each counter setter writes the value into SaveLoad.savedGame and refreshes
 * the matching menu text, so any assignment both persists and displays it. Per-turn state (the
 * pin-on-pin flag and per-turn counters) builds up across events until Reset clears it for the
 * next turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayJuice : MonoBehaviour {
    public GameController game;
    public PerlinShake cameraShaker;

    public GameObject ballHitsPinParticles;
    public GameObject pinHitsPinParticles;
    /// <summary>
    /// Set by PinHitsPinEffect and cleared only in Reset, so it reports whether a pin-on-pin effect
    /// happened since the last reset.
    /// </summary>
    public bool WasPinHitPinEffect
    {
        get; set;
    }
    public Animator ballHitsPinAnimator;
    public Animator flickerAnimator;
    public RippleEffect rippleEffect;
    public Animator cameraAnimator;
    public Animator scoreOnTableAnimator;
    public Animator tableMarksAnimator;
    public Animator pinHitsPinRing;
    private int score;
    public GameObject lastPinParticles;

    /// <summary>
    /// Raising the score past the best also raises the best. For example, with a best of 12,
    /// setting Score to 15 sets BestScore to 15 and runs all of its side effects.
    /// </summary>
    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            SaveLoad.savedGame.lastScore = score;
            game.menu.SetScoreTextes(score);

            if (BestScore < score)
            {
                BestScore = score;
            }
        }
    }
    private int bestScore;
    /// <summary>
    /// The table style unlock check gets index 1 and the current score field, not the new best.
    /// FindObjectOfType searches the scene on every assignment, so a Leaderboard object must exist
    /// there.
    /// </summary>
    public int BestScore
    {
        get
        {
            return bestScore;
        }
        set
        {
            bestScore = value;
            SaveLoad.savedGame.bestScore = bestScore;
            game.tableView.CheckTableStyleToUnlock(1, score);
            game.menu.SetBestScoreTextes(bestScore);
            FindObjectOfType<Leaderboard>().PostScoreToLeaderboard();
        }
    }

    private int pinsHitPin;
    private int pinsHitPinThisTurn;

    /// <summary>
    /// Every assignment adds exactly one to the per-turn count, whatever the new value is, so the
    /// per-turn figure counts assignments rather than the size of the change.
    /// </summary>
    public int PinsHittedByPin
    {
        get
        {
            return pinsHitPin;
        }
        set
        {
            pinsHitPin = value;
            SaveLoad.savedGame.pinsHittedByPin = pinsHitPin;
            ++pinsHitPinThisTurn;
            game.menu.SetPinsHitedByPinTextes(pinsHitPin);
        }
    }

    private int collected;
    public GameObject plusOneCollectable;
    public Animator plusOneCollectableAnimator;
    public Text plusOneCollectableText;
    public GameObject plusOneCollectableParticles;
    public Animator collectedPanelAnimator;
    public int collectedThisTurn;

    /// <summary>
    /// Gift adds 5 here for each star that reaches the UI.
    /// </summary>
    public int Collected
    {
        get
        {
            return collected;
        }
        set
        {
            collected = value;
            SaveLoad.savedGame.collected = collected;
            game.menu.SetCollectedTextes(collected);
        }
    }

    public VibroController vibro;

    public void PinHitsPinEffect(Vector3 contactPos)
    {
        if (!WasPinHitPinEffect)
        {
            WasPinHitPinEffect = true;
        }

        
        Debug.Log("PIN HITS PIN");

        // Shake settings are assigned on each call because BallHitsAPin drives the same shaker,
        // and either method may have left its values there.
        cameraShaker.duration = 0.1f;
        cameraShaker.speed = 2f;
        cameraShaker.magnitude = 0.02f;
        cameraShaker.PlayShake();

        vibro.VibrateLight();

        // The particles move 5 units along negative z from the contact point. Turning the object
        // off and then on re-enables it, so effects that start on enable play again at the new
        // spot.
        pinHitsPinParticles.transform.position = contactPos + Vector3.forward * -5f;
        pinHitsPinParticles.SetActive(false);
        pinHitsPinParticles.SetActive(true);

        pinHitsPinRing.transform.position = contactPos;
        pinHitsPinRing.SetTrigger("Play");

        slowMotion();

        game.level.PlaceAndTakeCollectable(contactPos, 2);

        game.exp.AddExperience(ExpForAction.EFFECT);
    }

    public void LastChanceEffect()
    {
        scoreOnTableAnimator.SetTrigger("BigBounce");
        Debug.Log("LAST CHANCE");

        game.exp.AddExperience(ExpForAction.EFFECT);
        vibro.VibrateSuccess();
    }

    public void DoubleHitByBall()
    {
        Debug.Log("DOUBLE HIT BY BALL");
    }

    public void BallHitsFirstPin()
    {
        Debug.Log("BALL HITS FIRST PIN");

        // Negating the velocity sends the ball straight back along the direction it came from.
        game.ball.rb.velocity = -game.ball.rb.velocity;
    }

    public void BallHitsAPin(Vector3 pinPosition)
    {
        Debug.Log(">BALL HITS A PIN");

        game.ball.rb.velocity = -game.ball.rb.velocity;

        cameraShaker.duration = 0.1f;
        cameraShaker.speed = 2f;
        cameraShaker.magnitude = 0.02f;
        cameraShaker.PlayShake();

        ballHitsPinParticles.transform.position = pinPosition + Vector3.forward * -5f;
        ballHitsPinParticles.SetActive(false);
        ballHitsPinParticles.SetActive(true);

        Transform anim = ballHitsPinAnimator.transform.parent;
        Vector3 ballUp = game.ball.transform.up;

        // Vector2.Angle ignores z and returns an unsigned 0–180 value. The next line picks the
        // sign: a pin left of the effect's parent gives a positive, counter-clockwise turn. A pin
        // directly to the right, with the ball's up pointing up, gives 90 and then -90.
        Vector3 diff = pinPosition - anim.transform.position;
        float angle = Vector2.Angle(diff, ballUp);
        angle *= pinPosition.x < anim.transform.position.x ? 1 : -1;
        anim.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        ballHitsPinAnimator.SetTrigger("Hit");
        flickerAnimator.SetTrigger("Show");
        scoreOnTableAnimator.SetTrigger("SmallBounce");
        tableMarksAnimator.SetTrigger("Bounce");

        game.exp.AddExperience(ExpForAction.HIT_PIN);
    }

    public void CollectableTaken(Vector3 pos)
    {
        // Counts only this turn's pickups. Reset sets it back to zero.
        collectedThisTurn++;
    }

    public void CollectableTakenAndCounted()
    {
        collectedPanelAnimator.SetTrigger("Bounce");
    }

    public void Lose()
    {
        Debug.Log("Lose");
        cameraAnimator.SetTrigger("Shake");
    }

    public void Win()
    {
        scoreOnTableAnimator.SetTrigger("Bounce");
        Debug.Log("Win");
    }

    public void PinLanded()
    {
    }

    private bool isSlowMotion = false;
    private float slowMotionSpeed = 0.2f;
    /// <summary>
    /// Time scale is tweened from 0.01 back to 1 over 0.2 seconds, which produces a short freeze
    /// that eases out.
    /// </summary>
    private void slowMotion()
    {
        isSlowMotion = true;

        LeanTween.value(0.01f, 1f, 0.2f).setOnUpdate(val =>
        {
            Time.timeScale = val;
            // Scaling the physics step with the time scale keeps the simulation smooth. At 0.5,
            // the step becomes 0.01 instead of 0.02.
            Time.fixedDeltaTime = val * 0.02f;
        }).setOnComplete(() =>
        {
            isSlowMotion = false;
        });
    }

    public void PinDisappearedOutsideScreen()
    {
    }

    private Vector2 WorldToRippleCoords(Vector3 pos)
    {
        Debug.Log(pos);
        // Maps a world position into the stage rectangle as 0–1 fractions. With the stage spanning
        // (0,0) to (10,20), the point (5,5) becomes (0.5,0.25).
        float x = 1f * (pos.x - game.level.stageBottomLeft.x) / (game.level.stageTopRight.x - game.level.stageBottomLeft.x);
        float y = 1f * (pos.y - game.level.stageBottomLeft.y) / (game.level.stageTopRight.y - game.level.stageBottomLeft.y);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Clears only the per-turn state. Score, best and totals stay as they are.
    /// </summary>
    public void Reset()
    {
        WasPinHitPinEffect = false;
        pinsHitPinThisTurn = 0;
        collectedThisTurn = 0;
    }
}
