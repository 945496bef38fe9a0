/*
 * Relays gacha machine steps: each method either plays one named sound through the shared audio
 * controller or tells the gacha panel the ball draw has ended.
 */
using UnityEngine;

public class VendingMachine : MonoBehaviour
{
    public GachaPanel gachaPanel;

    public void AnimationEnded()
    {
        gachaPanel.EndGettingNewBall();
    }

    public void GachaCoinTake()
    {
        AudioController.instance.PlaySound("gacha_coin_take");
    }

    public void GachaBallsShake()
    {
        AudioController.instance.PlaySound("gacha_balls_shake");
    }

    public void GachaBallDrop()
    {
        AudioController.instance.PlaySound("gacha_ball_drop");
    }

    public void GachaBallFinal()
    {
        AudioController.instance.PlaySound("gacha_ball_final");
    }
}
