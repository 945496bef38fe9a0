/*
 * Plays the "jumping_button" sound through the shared AudioController instance.
 */
using UnityEngine;

public class JumpingButton : MonoBehaviour
{
    public void JumpingButtonSound()
    {
        AudioController.instance.PlaySound("jumping_button");
    }
}
