/*
 * Runs a gacha-style draw of a random locked ball style. BeginGettingNewBall plays the machine
 * animation, hides the pay button and spends collected currency by flying ten pooled stars into
 * the machine. It also picks and applies the unlocked style at once. The accept button appears
 * only when EndGettingNewBall is called. Reset, which also runs on every enable, sets the
 * animator's Reset trigger and restores the pay button. The unlock reads and writes the shared
 * saved-game style table and uses the store and ball views it finds in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaPanel : MonoBehaviour
{
	public Animator vendingMachineAnimator;
    public GameObject payButton;
    public GameObject acceptButton;
    public GameController game;
	public PoolManager starsPool;
	public Transform starBeginPos;
	public Transform starEndPos;
	public SpriteRenderer outline;
	public SpriteRenderer shade;
	public SpriteRenderer highlight;
	public Renderer textureRend;

	public void BeginGettingNewBall()
    {
        // Clears a Reset trigger left set by an earlier Reset call, so it is not consumed after
        // Play and does not snap the machine back mid-animation.
        vendingMachineAnimator.ResetTrigger("Reset");
        vendingMachineAnimator.SetTrigger("Play");
        HidePayButton();
        BeginCoinsFromUIToMachine();
        SetBallToUnlock();
    }

    public void EndGettingNewBall()
    {
        ShowAcceptButton();
    }

    public void Reset()
    {
        vendingMachineAnimator.SetTrigger("Reset");
        ShowPayButton();
        HideAcceptButton();
        
    }

	public void BeginCoinsFromUIToMachine()
	{
		// Each of the ten stars takes 20 from Collected when it launches, so one draw costs 200 in
		// total.
		for (int i = 0; i < 10; i++)
		{
			GameObject star = starsPool.GetFromPool();
			GameObject visual = star.transform.Find("visual").gameObject;
			// The star stays hidden until its random delay ends, so it never shows at the position
			// the pool last left it.
			star.SetActive(false);

			MoveStarFromUIToMachine(star, visual);
		}


	}

	void MoveStarFromUIToMachine(GameObject star, GameObject visual)
	{
		star.transform.position = starBeginPos.position;
		// A delay of 0 to 0.15 seconds staggers the stars so they leave as a stream rather than as
		// one clump.
		float time = Random.Range(0, 0.15f);

		LeanTween.delayedCall(time, () =>
			{
                game.gameplayJuice.Collected -= 20;
				star.SetActive(true);

				LeanTween.move(star, CollectableBezierPath(), 0.9f).setEaseInQuad().setOnComplete(() =>
				{
				});

                // The spin is 540 degrees (one and a half turns) over 0.91 seconds, just longer
                // than the 0.9 second move. Returning the star to the pool when this tween
                // completes therefore happens after the flight has ended.
                LeanTween.rotateAroundLocal(visual, Vector3.forward, 540, 0.91f).setEaseOutBack().
					setOnComplete(() =>
					{
						starsPool.ReturnToPool(star);
					});
			});



	}

	/// <summary>
	/// Builds a four-point bezier path whose two control points are the same point. That point sits
	/// near the start, shifted along x by a small random fraction of the distance and pushed
	/// opposite the direction of travel on y. Example: start (0,0), end (3,6) and dividers 10 and 2
	/// give a control point of (0.3, -3, -1), so the star first dips below its start and then arcs
	/// up to the end.
	/// </summary>
	Vector3[] CollectableBezierPath()
	{
		Vector3 start = starBeginPos.position;
		Vector3 end = starEndPos.position;
		float quadXDivider = Random.Range(10f, 16f);

		float quadX = start.x + (end.x - start.x) / quadXDivider;
		float quadYDivider = Random.Range(2f, 5f);
		float quadY = start.y - (end.y - start.y) / quadYDivider;

		float quadZ = -1f;
		Vector3 segment1And2 = new Vector3(quadX, quadY, quadZ);
		Vector3 segment3And4 = segment1And2;

		Vector3[] path = new Vector3[] { start, segment1And2, segment3And4, end };

		return path;
	}

	void ShowPayButton()
	{
		payButton.SetActive(true);
	}

	void HidePayButton()
	{
		payButton.SetActive(false); 
	}

    void ShowAcceptButton()
    {
        acceptButton.SetActive(true);
    }

    void HideAcceptButton()
    {
        acceptButton.SetActive(false);
    }

    /// <summary>
    /// Reports whether any saved style is still locked; SetBallToUnlock draws only from those
    /// styles.
    /// </summary>
    public bool IsLockedItems()
    {
        foreach(int item in SaveLoad.savedGame.ballStyles)
        {
            if (item == StyleStatus.LOCKED)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the indexes of the locked styles and picks one at random. It records that index as
    /// the store panel's last opened ball and marks the style chosen. It then copies the style's
    /// colours and texture onto the machine's ball and refreshes the ball view.
    /// </summary>
    void SetBallToUnlock()
    {
        List<int> lockedIndexesList = new List<int>();
        for(int i = 0; i < SaveLoad.savedGame.ballStyles.Length; i++)
        {
			if (SaveLoad.savedGame.ballStyles[i] == StyleStatus.LOCKED)
			{
                lockedIndexesList.Add(i);
			}
        }

        int randomLockedBallIndex = Utils.RandomElement(lockedIndexesList);

        StoreItem ballToUnlock = FindObjectOfType<BallView>().ballStyles[randomLockedBallIndex];
		FindObjectOfType<MenuController>().storePanelController.lastOpenedBallIndex = randomLockedBallIndex;

		ballToUnlock.Choose();
        SetRealGachaBall(ballToUnlock);
        FindObjectOfType<BallView>().UpdateBallStyles();
    }

    void SetRealGachaBall(StoreItem style)
    {
        outline.color = style.outline;
        shade.color = style.shade;
        highlight.color = style.highlight;
		textureRend.material.mainTexture = style.texture;
    }

    void OnEnable()
    {
        Reset();
    }
}
