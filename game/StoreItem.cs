/*
 * One ball button in the store. Awake caches the child renderers and marker objects, records the
 * ball's own texture and colours, and takes the locked look from the lockedBall transform.
 * SetButtonState reads this ball's entry in SaveLoad.savedGame.ballStyles and shows either the
 * ball's own look or the locked look, plus at most one marker. Pressed acts on the same entry: it
 * chooses the ball, opens a social link and then chooses it, or shows the gacha panel or a deny
 * animation. Choose moves the CHOSEN mark and asks BallView to refresh every button and the
 * current ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour {

    /// <summary>
    /// Position of this item in BallView.ballStyles. Choose and SetButtonState overwrite it from
    /// that list, while Pressed uses whatever value it holds at the time.
    /// </summary>
    public int index;
    public Texture texture;
    public Color outline;
    public Color shade;
    public Color highlight;

    private GameObject _select;
    private GameObject _lock;
    private GameObject _facebook;
    private GameObject _twitter;
    private GameObject _instagram;

    private Renderer textureRend;
    private SpriteRenderer outlineRend;
    private SpriteRenderer shadeRend;
    private SpriteRenderer highlightRend;

    public Transform lockedBall;
    private Texture lockedTexture;
    private Color lockedOutline;
    private Color lockedShade;
    private Color lockedHighlight;


    void Awake()
    {
        textureRend = transform.Find("Ball/base/ball_plane_holder/ball_plane").GetComponent<Renderer>();
        outlineRend = transform.Find("Ball/base/outline").GetComponent<SpriteRenderer>();
        shadeRend = transform.Find("Ball/base/shade").GetComponent<SpriteRenderer>();
        highlightRend = transform.Find("Ball/base/highlight").GetComponent<SpriteRenderer>();

        // Whatever was set in the inspector for texture and the three colours is replaced here
        // with what the prefab renders at Awake. After Awake these fields hold the item's own
        // look.
        texture = textureRend.material.mainTexture;
        outline = outlineRend.color;
        shade = shadeRend.color;
        highlight = highlightRend.color;

        _select = transform.Find("Select").gameObject;
        _lock = transform.Find("Lock").gameObject;
        _facebook = transform.Find("Facebook").gameObject;
        _twitter = transform.Find("Twitter").gameObject;
        _instagram = transform.Find("Instagram").gameObject;
        //Locked colors take
        lockedTexture = lockedBall.Find("base/ball_plane_holder/ball_plane").GetComponent<Renderer>().material.mainTexture;
        lockedOutline = lockedBall.Find("base/outline").GetComponent<SpriteRenderer>().color;
        lockedShade = lockedBall.Find("base/shade").GetComponent<SpriteRenderer>().color;
        lockedHighlight = lockedBall.Find("base/highlight").GetComponent<SpriteRenderer>().color;
        // The listener is added once, in Awake, so each press calls Pressed a single time.
        GetComponent<Button>().onClick.AddListener(Pressed);
    }
    void Start()
    {
        
    }
    public void Pressed()
    {
        // A status with no case here, such as PREUNLOCKED, makes a press do nothing.
        switch (SaveLoad.savedGame.ballStyles[index])
        {
            case StyleStatus.UNLOCKED:
                Choose();
                break;
            case StyleStatus.FACEBOOK:
                FindObjectOfType<OpenURL>().OpenFacebook();
                // The ball is chosen half a second after the link opens, whatever happens at the
                // link. Choose then replaces the social status with CHOSEN.
                LeanTween.delayedCall(0.5f, () => { Choose(); });
                break;
            case StyleStatus.TWITTER:
                FindObjectOfType<OpenURL>().OpenTwitter();
                LeanTween.delayedCall(0.5f, () => { Choose(); });
                break;
            case StyleStatus.INSTAGRAM:
                FindObjectOfType<OpenURL>().OpenInstagram();
                LeanTween.delayedCall(0.5f, () => { Choose(); });
                break;
            case StyleStatus.LOCKED:
                //locked
                if (FindObjectOfType<GameplayJuice>().Collected >= Config.GACHA_PRICE)
                {
                    // A locked ball pressed with at least Config.GACHA_PRICE coins opens the gacha
                    // panel rather than unlocking this item.
                    FindObjectOfType<MenuController>().ShowGachaPanel();
                }
                else
                {
                    //not enough coins
                    FindObjectOfType<StorePanel>().rewardedButtonAnimator.SetTrigger("Notify");
                    // Below the price, the rewarded-video button gets a Notify trigger and the
                    // lock plays its Deny animation.
                    AudioController.instance.PlaySound("store_deny");
                    _lock.GetComponent<Animator>().SetTrigger("Deny");
                }
                break;

        }
    }

    public void Choose()
    {
        // The index is read again from BallView's list. If this item is not in that list, IndexOf
        // returns -1 and the writes below throw.
        index = FindObjectOfType<BallView>().ballStyles.IndexOf(this);
        Debug.Log(SaveLoad.savedGame.ballStyles.Length + " -- " + index);
        // The old item is set to 1 before the new one is set to 2, so exactly one 2 remains even
        // when a second delayed Choose comes for the ball already chosen.
        SaveLoad.savedGame.ballStyles[SaveLoad.savedGame.currentBallStyle] = StyleStatus.UNLOCKED;
        SaveLoad.savedGame.ballStyles[index] = StyleStatus.CHOSEN;
        SaveLoad.savedGame.currentBallStyle = index;
        // The buttons are refreshed only after the save data changes, so each button reads the new
        // statuses.
        FindObjectOfType<BallView>().UpdateBallStyles();
        AudioController.instance.PlaySound("store_choose");
        FindObjectOfType<BallView>().SetCurrentBallStyle();
    }

    public void SetButtonState()
    {
        index = FindObjectOfType<BallView>().ballStyles.IndexOf(this);
        // Every case sets all five markers, so the result does not depend on what was shown
        // before. UNLOCKED shows none of them, and each other case shows exactly one.
        switch (SaveLoad.savedGame.ballStyles[index])
        {
            case StyleStatus.LOCKED:
                //locked
                textureRend.material.mainTexture = lockedTexture;
                outlineRend.color = lockedOutline;
                shadeRend.color = lockedShade;
                highlightRend.color = lockedHighlight;

                _select.SetActive(false);
                _lock.SetActive(true);
                _facebook.SetActive(false);
                _twitter.SetActive(false);
                _instagram.SetActive(false);
                break;
            case StyleStatus.UNLOCKED:
                //unlocked & deactive
                textureRend.material.mainTexture = texture;
                outlineRend.color = outline;
                shadeRend.color = shade;
                highlightRend.color = highlight;

                // Unlocked and chosen differ only in the Select marker.
                _select.SetActive(false);
                _lock.SetActive(false);
                _facebook.SetActive(false);
                _twitter.SetActive(false);
                _instagram.SetActive(false);
                break;
            case StyleStatus.CHOSEN:
                //unlocked & active
                textureRend.material.mainTexture = texture;
                outlineRend.color = outline;
                shadeRend.color = shade;
                highlightRend.color = highlight;

                _select.SetActive(true);
                _lock.SetActive(false);
                _facebook.SetActive(false);
                _twitter.SetActive(false);
                _instagram.SetActive(false);
                break;
            case StyleStatus.FACEBOOK:
                //facebook like
                textureRend.material.mainTexture = lockedTexture;
                outlineRend.color = lockedOutline;
                shadeRend.color = lockedShade;
                highlightRend.color = lockedHighlight;

                _select.SetActive(false);
                _lock.SetActive(false);
                _facebook.SetActive(true);
                _twitter.SetActive(false);
                _instagram.SetActive(false);
                break;
            case StyleStatus.TWITTER:
                //twitter follow
                textureRend.material.mainTexture = lockedTexture;
                outlineRend.color = lockedOutline;
                shadeRend.color = lockedShade;
                highlightRend.color = lockedHighlight;

                _select.SetActive(false);
                _lock.SetActive(false);
                _facebook.SetActive(false);
                _twitter.SetActive(true);
                _instagram.SetActive(false);
                break;
            case StyleStatus.INSTAGRAM:
                //instagram follow
                textureRend.material.mainTexture = lockedTexture;
                outlineRend.color = lockedOutline;
                shadeRend.color = lockedShade;
                highlightRend.color = lockedHighlight;

                _select.SetActive(false);
                _lock.SetActive(false);
                _facebook.SetActive(false);
                _twitter.SetActive(false);
                _instagram.SetActive(true);
                break;
        }
    }
}
