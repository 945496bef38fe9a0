/*
 * Pays out a gift as pooled stars that fly from a button to the UI, each adding 5 collectables
 * when it arrives. The source string chooses the launch point and star count: "lose" and "store"
 * take the video gift button's path, and any other value takes the regular gift path. Only regular
 * gifts store the gift time and restart the BigButtonManager timer.
 */
using System;
using UnityEngine;

public class Gift : MonoBehaviour
{
    public GameController game;

    public GameObject giftButton;
    public GameObject giftForVideoButton;
    public PoolManager starsPool;
    public Transform starBeginPosGift;
    public Transform starBeginPosGiftForVideoLose;
    public Transform starBeginPosGiftForVideoStore;
    public Transform starEndPos;

    public void GetGift(string source)
    {
        BeginCoinsFromButtonToUI(source);

        // The cooldown is recorded as the current local time in ticks, and only for regular gifts.
        if (source != "lose" && source != "store")
        {
            SaveLoad.savedGame.lastGiftTime = DateTime.Now.Ticks;
            FindObjectOfType<BigButtonManager>().StartTimer();
        }
    }

    public void BeginCoinsFromButtonToUI(string source)
    {
        int starCount;

        // Video gifts give 8 stars (40 collectables). The first regular gift gives 40 stars (200),
        // and later ones give 4 (20).
        if (source == "lose" || source == "store")
        {
            starCount = 8;
        }
        else
        {
            if (!SaveLoad.savedGame.wasFirstGift)
            {
                starCount = 40;
                SaveLoad.savedGame.wasFirstGift = true;
            }
            else
            {
                starCount = 4;
            }
        }

        for (int i = 0; i < starCount; i++)
        {
            GameObject star = starsPool.GetFromPool();
            GameObject visual = star.transform.Find("visual").gameObject;
            // Stars stay hidden until their random start delay in MoveStarFromButtonToUI has
            // passed.
            star.SetActive(false);

            MoveStarFromButtonToUI(star, visual, source);
        }

        // The button that launched the stars is hidden after a 0.01-second delayed call.
        if (source == "lose" || source == "store")
        {
            LeanTween.delayedCall(0.01f, () =>
            {
                HideGiftForVideoButton();
            });
        }
        else
        {
            LeanTween.delayedCall(0.01f, () =>
            {
                HideGiftButton();
            });
        }
    }

    private void MoveStarFromButtonToUI(GameObject star, GameObject visual, string source)
    {
        if (source == "lose")
        {
            star.transform.position = starBeginPosGiftForVideoLose.position;
        }
        else if (source == "store")
        {
            star.transform.position = starBeginPosGiftForVideoStore.position;
        }
        else
        {
            star.transform.position = starBeginPosGift.position;
        }

        float delay = UnityEngine.Random.Range(0f, .15f);

        LeanTween.delayedCall(delay, () =>
        {
            star.SetActive(true);
            // The collectable count goes up only when the 0.9-second flight finishes, so the total
            // climbs as each star lands.
            LeanTween.move(star, CollectableBezierPath(source), 0.9f).setEaseInQuad().setOnComplete(() =>
            {
                AudioController.instance.PlaySound("collectable_plate");

                game.gameplayJuice.Collected += 5;
            });
            // The spin of 540 degrees lasts 0.91 seconds, just longer than the flight, so the star
            // goes back to the pool after its arrival callback has run.
            LeanTween.rotateAroundLocal(visual, Vector3.forward, 360 * 1.5f, 0.91f).setEaseOutBack().setOnComplete(() =>
            {
                starsPool.ReturnToPool(star);
            });
        });
    }

    private void HideGiftButton()
    {
        giftButton.GetComponent<Animator>().SetTrigger("Hide");
    }

    private void HideGiftForVideoButton()
    {
        giftForVideoButton.GetComponent<Animator>().SetTrigger("Hide");
    }

    private Vector3[] CollectableBezierPath(string source)
    {
        Vector3 start;
        if (source == "lose")
        {
            start = starBeginPosGiftForVideoLose.position;
        }
        else if (source == "store")
        {
            start = starBeginPosGiftForVideoStore.position;
        }
        else
        {
            start = starBeginPosGift.position;
        }

        Vector3 end = starEndPos.position;

        float rndX = UnityEngine.Random.Range(10f, 16f);
        float rndY = UnityEngine.Random.Range(2f, 5f);

        // The control point lies 1/10 to 1/16 of the way across in x and dips below the start in y
        // by 1/2 to 1/5 of the height. With start (0,0), end (8,10), rndX 10 and rndY 2, it is
        // (0.8,-5,-1).
        float controlPointX = start.x + (end.x - start.x) / rndX;
        float controlPointY = start.y - (end.y - start.y) / rndY;
        float controlPointZ = -1;

        Vector3 controlPoint = new Vector3(controlPointX, controlPointY, controlPointZ);
        // Both inner control points of LeanTween's point, control, control, point path are the
        // same, so the curve bends toward one point.
        Vector3 _controlPoint = controlPoint;

        Vector3[] path =
        {
            start,
            controlPoint,
            _controlPoint,
            end,
        };
        return path;
    }

}
