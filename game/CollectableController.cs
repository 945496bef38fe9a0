/*
 * Animates a pooled pickup. Appear scales it in, and Disappear shrinks it away when it was not
 * picked. Taken flies it along a curve to a UI anchor while it spins and a "+N" popup plays. Both
 * exits end in Reset and a return to game.level.collectablesPool, so a reused instance starts with
 * its collider on, its visual shown at reduced scale and its popup reattached.
 */
using UnityEngine;
public class CollectableController : MonoBehaviour
{
    public bool isTaken = false;
    public Transform shadow;
    public GameController game;
    private Vector3 uiCollectableEndPosition;

    private bool isDisappeared = false;
    /// <summary>
    /// The visual shrinks to this scale when disappearing and is reset to it for pooling; Appear
    /// grows it from here to full size.
    /// </summary>
    private float scaleBeforeDisappear = .7f;

    public GameObject visual;

    public Transform plusOneTransform;
    public Animator plusOneAnimator;
    public GameObject plusOneParticles;

    public UnityEngine.UI.Text plusOneText;
    
    private void Start()
    {
        // The anchor position is cached once, so later movement of that UI object is not followed.
        uiCollectableEndPosition = GameObject.Find("UICollectableEndPosition").transform.position;
        game = FindObjectOfType<GameController>();
    }

    public void Appear()
    {
        LeanTween.scale(visual, Vector3.one, .2f);

        isDisappeared = false;
    }

    public void Disappear()
    {
        // Without this guard, a second call during the shrink tween would schedule a second return
        // to the pool.
        if (isDisappeared) return;

        isDisappeared = true;

        LeanTween.scale(visual, Vector3.one * scaleBeforeDisappear, .15f)
            .setOnComplete(() =>
            {
                Reset();

                game.level.collectablesPool.ReturnToPool(gameObject);
            });
    }

    public void Reset()
    {
        // Cancels tweens and delayed calls registered on this object, so none can finish after the
        // instance is reused.
        LeanTween.cancel(gameObject);

        // PlusOne detaches the popup so it stays behind while this object flies off; reparenting
        // here restores it for the next use.
        plusOneTransform.parent = transform;
        plusOneTransform.localScale = Vector3.one;
        plusOneTransform.localPosition = Vector3.zero;

        plusOneParticles.SetActive(false);

        visual.transform.localScale = Vector3.one * scaleBeforeDisappear;
        visual.transform.rotation = Quaternion.identity;
        visual.SetActive(true);

        isTaken = false;
        GetComponent<Collider2D>().enabled = true;
        

    }

    public void Taken(int howMany = 1)
    {
        isTaken = true;
        
        game.gameplayJuice.CollectableTaken(transform.position);

        GetComponent<Collider2D>().enabled = false;
        
        AudioController.instance.PlaySound("collectable_pick");
        
        LeanTween.move(gameObject, CollectableBezierPath(), .5f)
            .setEaseInQuad()
            .setOnComplete(() =>
            {
                visual.SetActive(false);

                // The count rises only when the item reaches the UI. The extra 0.8 s lets the
                // detached popup finish before Reset pulls it back.
                game.gameplayJuice.Collected += howMany;
                game.gameplayJuice.CollectableTakenAndCounted();

                AudioController.instance.PlaySound("collectable_plate");
                

                LeanTween.delayedCall(gameObject, .8f, () =>
                {
                    Reset();

                    game.level.collectablesPool.ReturnToPool(gameObject);
                });
            });

        LeanTween.rotateAroundLocal(visual, Vector3.forward, 540, .5f)
            .setEaseOutBack();

        PlusOne(howMany);
    }

    void PlusOne(int howMany = 1)
    {
        plusOneTransform.parent = transform.parent;
        // Disabling and re-enabling the animator restarts it, so "Show" plays again even
        // mid-animation.
        plusOneAnimator.speed = Random.Range(.8f, 1.2f);
        plusOneAnimator.enabled = false;
        plusOneAnimator.enabled = true;
        plusOneAnimator.SetTrigger("Show");

        plusOneParticles.SetActive(false);
        plusOneParticles.SetActive(true);

        plusOneText.text = string.Format("+{0}", howMany);
    }

    /// <summary>
    /// Builds a four-point path for LeanTween.move whose two middle points coincide. They sit one
    /// eighth of the way along x and are pushed away from the target by a quarter of the vertical
    /// gap. For example, start (0,0,0) and end (8,4,0) give (1,-1,0), so the item dips before
    /// rising.
    /// </summary>
    Vector3 [] CollectableBezierPath()
    {
        Vector3 wp = transform.position;
        Vector3 ep = uiCollectableEndPosition;

        float p1x = wp.x + (ep.x - wp.x)/8;
        float p1y = wp.y - (ep.y - wp.y)/4;
        float p1z = wp.z;
        Vector3 p1 = new Vector3(p1x, p1y, p1z);

        Vector3 p2 = p1;

        Vector3 [] path = {wp, p1, p2, ep};

        return path;
    }
}
