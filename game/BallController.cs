/*
 * On each physics step while the ball rolls and is off the level's screen area, it stops the ball
 * and asks the game to judge the turn. Appear puts the ball at the level's begin anchor and
 * enables swipes only once the appear animation calls back. Touching an untaken collectable takes
 * it.
 */
using UnityEngine;

// The ball: appears at the level's anchor, takes collectables it crosses and ends the turn when it rolls off the screen.
public class BallController : MonoBehaviour
{
    public GameController game;
    public BowlingBallMoveController moveController;
    public Rigidbody2D rb;
    public float Speed { get; set; }

    BallView view;

    void Awake()
    {
        Speed = 1;
        moveController = GetComponent<BowlingBallMoveController>();
        rb = GetComponent<Rigidbody2D>();
        view = GetComponent<BallView>();
    }

    void FixedUpdate()
    {
        if (moveController.IsBallRolling && !game.level.IsOnScreen(transform.position, Vector3.zero))
        {
            moveController.StopMoving();
            game.CheckWinOrLose();
        }
    }

    public void Appear()
    {
        transform.position = game.level.beginPositionAnchor.position;
        view.AppearAnimation(() => moveController.IsAcceptingSwipes = true);
    }

    public void Reset()
    {
        moveController.StopMoving();
        view.Reset();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        CollectableController collectable = other.GetComponent<CollectableController>();
        // Skipping collectables already marked taken means a repeated trigger contact does nothing
        // more.
        if (collectable != null && !collectable.isTaken)
        {
            collectable.Taken();
        }
    }
}
