/*
 * A single day marker in the daily-reward strip. Awake copies the on and off colours from the
 * scene's DailyRewards object, and SetOn and SetOff switch the circle, ring, number and shadow
 * between those two looks. PlayReward shows the on look, bounces the marker, starts its particles
 * and sound, and passes price to LevelController as a collectable placed at starPosition. Awake
 * must run before SetOn or SetOff, because until then the colour fields hold default values.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDay : MonoBehaviour
{
    public int price;

    [Space]
    public Image circle;
    public Image ring;
    public Text number;
    public RectTransform shadow;

    [Space]
    public Animator anim;

    [Space]
    public GameObject particles;
    public Transform starPosition;

    private Color circleOnCol;
    private Color ringOnCol;
    private Color numberOnCol;

    private Color circleOffCol;
    private Color ringOffCol;
    private Color numberOffCol;

    private DailyRewards dailyRewScript;

    private void Awake()
    {
        // A DailyRewards object must exist when this awakes; otherwise FindObjectOfType returns
        // null and the next line throws.
        dailyRewScript = FindObjectOfType<DailyRewards>();
        circleOnCol = dailyRewScript.circleOnCol;
        ringOnCol = dailyRewScript.ringOnCol;
        numberOnCol = dailyRewScript.numberOnCol;

        circleOffCol = dailyRewScript.circleOffCol;
        ringOffCol = dailyRewScript.ringOffCol;
        numberOffCol = dailyRewScript.numberOffCol;
    }

    public void SetOn()
    {
        circle.color = circleOnCol;
        ring.color = ringOnCol;
        number.color = numberOnCol;

        ring.rectTransform.localScale = Vector3.one;

        // The on shadow spans -61 to 49 on y, 110 units tall, against -56 to 44 (100 units) in
        // SetOff. The x offsets are kept as they are.
        shadow.offsetMin = new Vector2(shadow.offsetMin.x, -61);
        shadow.offsetMax = new Vector2(shadow.offsetMax.x, 49);
    }

    public void SetOff()
    {
        circle.color = circleOffCol;
        ring.color = ringOffCol;
        number.color = numberOffCol;

        // Off days shrink the ring to 92% scale, and SetOn sets it back to 1.
        ring.rectTransform.localScale = Vector3.one * 0.92f;

        shadow.offsetMin = new Vector2(shadow.offsetMin.x, -56);
        shadow.offsetMax = new Vector2(shadow.offsetMax.x, 44);
    }

    public void PlayReward()
    {
        SetOn();

        anim.SetTrigger("Bounce");

        particles.SetActive(true);

        FindObjectOfType<AudioController>().PlaySound("last_chance_effect");
        // The collectable is placed at the star's world position and is worth this day's price.
        FindObjectOfType<LevelController>().PlaceAndTakeCollectable(starPosition.position, price);
    }
}
