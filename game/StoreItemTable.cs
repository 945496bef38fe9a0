/*
 * One table button in the store, driven by its entry in SaveLoad.savedGame.tableStyles. Start
 * draws the button from that status. Pressed chooses an unlocked table, plays particles and a
 * sound before choosing a pre-unlocked one, or denies a locked one. Preunlock only writes the
 * status, so the button changes on the next SetButtonState. Choose moves the CHOSEN mark and asks
 * TableView to refresh the buttons and the current table.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItemTable : MonoBehaviour {

    public Text priceText;
    public int price;
    /// <summary>
    /// With 0 the price is shown as a level requirement and with 1 as a score requirement; any
    /// other value leaves the price text empty.
    /// </summary>
    public int openForWhat;

    public Material gradientMaterial;
    public Color blurredHighlightColor;
    public Color blurredBorderColor;
    public Color bottomShadingColor;
    public int patternNum;

    public int index;

    public GameObject _select;
    public GameObject _lock;
    public GameObject _pattern;
    public GameObject _btnTop;
    public GameObject _preUnlockedLock;

    public Color lockedColor;
    public Color unlockedColor;
    public Color preUnlockedColor;

    public GameObject particles;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Pressed);
    }

    void Start()
    {
        SetButtonState();
    }

    public void Pressed()
    {
        int state = SaveLoad.savedGame.tableStyles[index];
        Debug.Log("pressed " + state);

        switch (state)
        {
            case StyleStatus.UNLOCKED:
                Choose();
                break;
            case StyleStatus.PREUNLOCKED:
                //preunlocked
                particles.transform.parent = transform;
                particles.transform.localPosition = Vector3.zero;
                particles.SetActive(false);
                particles.SetActive(true);
                AudioController.instance.PlaySound("new_table");
                Choose();
                break;
            case StyleStatus.LOCKED:
                //locked
                AudioController.instance.PlaySound("store_deny");
                // Locked tables only play the lock's deny animation; there is no coin path here as
                // there is for balls.
                _lock.transform.Find("LockImage").GetComponent<Animator>().SetTrigger("Deny");
                break;

        }
    }

    public void Preunlock()
    {
        SaveLoad.savedGame.tableStyles[index] = StyleStatus.PREUNLOCKED;
    }

    public void Choose()
    {
        SaveLoad.savedGame.tableStyles[index] = StyleStatus.CHOSEN;
        // currentTableStyle is still the old index at this point, so the previously chosen table
        // drops to UNLOCKED.
        SaveLoad.savedGame.tableStyles[SaveLoad.savedGame.currentTableStyle] = StyleStatus.UNLOCKED;
        SaveLoad.savedGame.currentTableStyle = index;
        FindObjectOfType<TableView>().UbdateStoreTableButtons();
        AudioController.instance.PlaySound("store_choose");
        FindObjectOfType<TableView>().SetCurrentStyle();
    }

    public void SetButtonState()
    {
        switch (SaveLoad.savedGame.tableStyles[index])
        {
            case StyleStatus.LOCKED:
                //locked
                _select.SetActive(false);
                _lock.SetActive(true);
                _pattern.SetActive(false);
                _preUnlockedLock.SetActive(false);
                // The locked case leaves _btnTop's active state as it is; the other three cases
                // activate it.
                _btnTop.GetComponent<Image>().color = lockedColor;
                switch (openForWhat)
                {
                    case 0:
                        FindObjectOfType<LocalizationManager>().SetLevelString(priceText, price);
                        break;
                    case 1:
                        FindObjectOfType<LocalizationManager>().SetScoreString(priceText, price);
                        break;
                    default:
                        priceText.text = string.Empty;
                        break;
                }
                break;
            case StyleStatus.UNLOCKED:
                //unlocked & deactive
                _select.SetActive(false);
                _lock.SetActive(false);
                _pattern.SetActive(true);
                _btnTop.SetActive(true);
                _preUnlockedLock.SetActive(false);
                _btnTop.GetComponent<Image>().color = unlockedColor;
                break;
            case StyleStatus.CHOSEN:
                //unlocked & active
                _select.SetActive(true);
                _lock.SetActive(false);
                _pattern.SetActive(true);
                _btnTop.SetActive(true);
                _preUnlockedLock.SetActive(false);
                _btnTop.GetComponent<Image>().color = unlockedColor;
                break;
            case StyleStatus.PREUNLOCKED:
                // A pre-unlocked table shows its own lock and colour, but no pattern until it is
                // pressed.
                _select.SetActive(false);
                _lock.SetActive(false);
                _pattern.SetActive(false);
                _btnTop.SetActive(true);
                _preUnlockedLock.SetActive(true);
                _btnTop.GetComponent<Image>().color = preUnlockedColor;
                break;
        }
    }
}
