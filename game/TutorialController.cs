/*
 * Plays each named tutorial at most once until reset, sending the same triggers to a main animator
 * and a ghost ball animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour {
    public Animator tutorialAnimator;
	public Animator tutorialGhostBallAnimator;
	public bool reset;
    public Dictionary<string, bool> tutorialsToShow = new Dictionary<string, bool> {
        {"Curved", true},
        {"Straight", true}
    };

    public void ShowTutorial(string tutorialType) {
        // Any name other than Curved or Straight throws KeyNotFoundException.
        if (!tutorialsToShow[tutorialType])
            return;

        // Clearing a leftover Stop trigger first keeps an earlier HideTutorial call from stopping
        // the new animation.
        tutorialAnimator.ResetTrigger("Stop");
        tutorialAnimator.SetTrigger(tutorialType);
		tutorialGhostBallAnimator.ResetTrigger("Stop");
		tutorialGhostBallAnimator.SetTrigger(tutorialType);

		tutorialsToShow[tutorialType] = false;
    }

    public void HideTutorial() {
        tutorialAnimator.SetTrigger("Stop");
		tutorialGhostBallAnimator.SetTrigger("Stop");
    }

	public void Reset() {
		tutorialsToShow["Curved"] = true;
		tutorialsToShow ["Straight"] = true;
	}

	void Update(){
		if (reset) {
			Reset ();
			reset = false;
		}
	}
}
