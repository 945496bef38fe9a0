/*
 * Restarts the fireworks particles by turning them off and on, so an effect that is already active
 * starts over, then plays a sound.
 */
using UnityEngine;


public class ScorePanel : MonoBehaviour {

    public GameObject fireworksParticles;
    
    public void PlayFireworksParticles()
    {
        fireworksParticles.SetActive(false);
        fireworksParticles.SetActive(true);
        AudioController.instance.PlaySound("last_chance_effect");
    }
}
