/*
 * Gives the ball its rolling look and its current style. Awake caches the rigidbody, the
 * BallController and the materials of the two texture planes, and starts the ball at half scale;
 * Start then applies the saved style. While the rigidbody moves, Update scrolls the two plane
 * textures in opposite directions at a rate set by the controller's Speed, and turns their holder
 * against the velocity. The style is chosen by the saved index and copied onto both the ball and
 * the SharingView.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallView : MonoBehaviour
{
    public List<StoreItem> ballStyles;

    public GameObject ballPlane0;
    public GameObject ballPlane1;

    public Transform ballPlaneHolder;

    float textureOffsetSpeed = 0.035f;

    Material ballPlaneMaterial0;
    Material ballPlaneMaterial1;

    Rigidbody2D rb;
    BallController ballController;


    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        ballController = GetComponent<BallController> ();

        // Reading Renderer.material gives each renderer its own material instance, so the offsets
        // set below change only these planes.
        ballPlaneMaterial0 = ballPlane0.GetComponent<Renderer> ().material;
        ballPlaneMaterial1 = ballPlane1.GetComponent<Renderer> ().material;

        transform.localScale = Vector3.one * 0.5f;
    }
		
    void Start () 
    {
        SetCurrentBallStyle ();
	}

	
	void Update () 
    {
        // Any nonzero velocity counts as moving; a ball at rest keeps its current texture offsets.
        if(rb.velocity.magnitude > 0)
        {
            RollBall ();
        }
    }

    public void DeathAnimation(System.Action callback)
    {
        // Shrinks from the current scale to half size over 0.2 s, then runs the callback.
        LeanTween.scale (gameObject, Vector3.one * 0.5f, 0.2f).setOnComplete (callback);
    }

    public void AppearAnimation(System.Action callback)
    {
        // Snapping to half scale first means the 0.1 s tween always grows from 0.5 to 1, whatever
        // the scale was before.
        gameObject.transform.localScale = Vector3.one * 0.5f;
        LeanTween.scale (gameObject, Vector3.one, 0.1f).setOnComplete (callback);
    }


    void RollBall()
    {
        // set texture scroll speed by using bowling ball speed
        ballPlaneMaterial0.mainTextureOffset += textureOffsetSpeed * ballController.Speed * Vector2.up;
        // The two planes move in opposite directions. The step is applied once per Update call: at
        // Speed 1.3 it is 0.035 × 1.3 = 0.0455 per frame.
        ballPlaneMaterial1.mainTextureOffset -= textureOffsetSpeed * ballController.Speed * Vector2.up;

        // set texture scroll dirrection by using bowling ball velocity
        ballPlaneHolder.transform.up =  -rb.velocity;
    }

    public void Reset()
    {
        SetCurrentBallStyle ();
        // Both planes go back to the same fixed starting offset. The Vector3 is converted to a
        // Vector2, so z is dropped.
        ballPlaneMaterial0.mainTextureOffset = Vector3.right * 1.25f + Vector3.up * 4.27f;
        ballPlaneMaterial1.mainTextureOffset = Vector3.right * 1.25f + Vector3.up * 4.27f;
        ballPlaneHolder.transform.rotation = Quaternion.identity;

        transform.localScale = Vector3.one;
    }


    public void SetCurrentBallStyle()
    {
        // If the saved index is past the end of the list, nothing is changed and the previous
        // style stays.
        if (SaveLoad.savedGame.currentBallStyle < ballStyles.Count)
        {
            SharingView sharingView = FindObjectOfType<SharingView> ();

            StoreItem currentBall = ballStyles[SaveLoad.savedGame.currentBallStyle];
            Debug.Log(" >> " + currentBall.outline);
            Texture texture = currentBall.texture;
            sharingView.ballBase.material.mainTexture = texture;
            ballPlaneMaterial0.mainTexture = texture;
            ballPlaneMaterial1.mainTexture = currentBall.texture;

            Color color = currentBall.outline;
            sharingView.outline.color = color;
            // The colours are set on the sprites at the child paths base/outline, base/shade and
            // base/highlight.
            transform.Find ("base/outline").GetComponent<SpriteRenderer> ().color = color;

            color = currentBall.shade;
            sharingView.shade.color = color;
            transform.Find ("base/shade").GetComponent<SpriteRenderer> ().color = color;

            color = currentBall.highlight;
            sharingView.highlight.color = color;
            transform.Find ("base/highlight").GetComponent<SpriteRenderer> ().color = color;
        }
    }

    public void UpdateBallStyles()
    {
        // Asks each store entry to refresh its own button state.
        foreach (StoreItem item in ballStyles)
        {
            item.SetButtonState ();
        }
    }


}
