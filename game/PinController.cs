/*
 * Appear resets a reused pin. For Left or Right moves it also starts an endless tween between the
 * start point and a point along the move. The first ball contact knocks the pin, which stops the
 * tween, and reports a hit; any later ball contact reports a double hit. A knocked pin touching a
 * standing pin knocks that pin and adds one to PinsHittedByPin.
 */
using UnityEngine;

// A pooled pin: moves to and fro on moving levels, reports ball hits and counts the pins it knocks into.
public class PinController : MonoBehaviour
{
    GameController game;
    Rigidbody2D rb;
    bool isHitByBall;
    bool isKnocked;

    void Awake()
    {
        game = FindObjectOfType<GameController>();
        rb = GetComponent<Rigidbody2D>();
    }

    public void Appear(LevelController.MoveDescription move)
    {
        transform.localScale = Vector3.one;
        rb.velocity = Vector2.zero;
        isHitByBall = false;
        isKnocked = false;
        if (move.type != LevelController.MoveType.Left && move.type != LevelController.MoveType.Right)
        {
            return;
        }
        // The direction is the opposite of the type's name: a Left move sends the pin right and a
        // Right move sends it left.
        bool toRight = move.type == LevelController.MoveType.Left;
        float length = move.pathLength;
        // A negative pathLength means the pin runs to the border. For example, a Left move with
        // length -1 uses the distance to the right border.
        if (length < 0)
        {
            length = toRight ? game.level.PinDistanceToRightBorderX(gameObject) : game.level.PinDistanceToLeftBorderX(gameObject);
        }
        Vector3 start = transform.position;
        MoveBetween(start, start + (toRight ? Vector3.right : Vector3.left) * length, move.time);
    }

    void MoveBetween(Vector3 from, Vector3 to, float time)
    {
        // Each finished leg schedules the reverse leg with swapped ends, so the motion repeats
        // until LeanTween.cancel on this object stops it.
        LeanTween.move(gameObject, to, time).setOnComplete(() => MoveBetween(to, from, time));
    }

    void Knock()
    {
        isKnocked = true;
        LeanTween.cancel(gameObject);
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.gameObject.GetComponent<BallController>() != null)
        {
            if (isHitByBall)
            {
                game.gameplayJuice.DoubleHitByBall();
                return;
            }
            isHitByBall = true;
            Knock();
            game.gameplayJuice.BallHitsAPin(transform.position);
            return;
        }
        PinController other = c.gameObject.GetComponent<PinController>();
        // Only the knocked pin of a pair whose other pin still stands counts, so one contact counts once.
        if (other != null && isKnocked && !other.isKnocked)
        {
            other.Knock();
            game.gameplayJuice.PinHitsPinEffect(c.contacts[0].point);
            game.gameplayJuice.PinsHittedByPin++;
        }
    }

    public void Reset()
    {
        LeanTween.cancel(gameObject);
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
    }

    /// <summary>
    /// Pass true to hide the pin at once; false shrinks it over 0.2 s before deactivating it.
    /// </summary>
    public void Disappear(bool outside)
    {
        if (outside)
        {
            gameObject.SetActive(false);
            return;
        }
        LeanTween.scale(gameObject, Vector3.zero, 0.2f).setOnComplete(() => gameObject.SetActive(false));
    }
}
