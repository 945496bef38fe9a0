/*
 * Keeps one panel active at a time: ShowPanel hides the current panel, records it in prevPanel and
 * activates the new one. Start hides the listed panels and treats the splash as current, so it
 * must run before any Show call. The main and lose panels also ask the BigButtonManager to choose
 * buttons. Each Set...Textes method writes one number into every text of its list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Shows one menu panel at a time (remembering the one before) and writes the counters into the texts.
public class MenuController : MonoBehaviour
{
    public GameObject splashPanel, mainPanel, gamePanel, losePanel, continuePanel, dailyRewardPanel, storePanel, gachaPanel, ratePanel, collectablePanel;
    public GameObject prevPanel;
    public CanvasGroup loseProgressBarGroup;
    public Image loseProgressBarFiller;
    public StorePanel storePanelController;
    public List<Text> scoreTextes, bestScoreTextes, pinsHitedByPinTextes, collectedTextes;

    GameObject currentPanel;

    void Start()
    {
        // collectablePanel is not in this list, so it keeps whatever active state the scene gave
        // it.
        foreach (GameObject panel in new GameObject[] { mainPanel, gamePanel, losePanel, continuePanel, dailyRewardPanel, storePanel, gachaPanel, ratePanel })
        {
            panel.SetActive(false);
        }
        currentPanel = splashPanel;
    }

    void ShowPanel(GameObject panel)
    {
        currentPanel.SetActive(false);
        // Only one step back is kept, and showing the same panel twice makes prevPanel that panel
        // itself.
        prevPanel = currentPanel;
        currentPanel = panel;
        panel.SetActive(true);
    }

    public void ShowMainPanel()
    {
        ShowPanel(mainPanel);
        FindObjectOfType<BigButtonManager>().ChooseButtons(false);
    }

    public void ShowGamePanel() { ShowPanel(gamePanel); }

    public void ShowLosePanel()
    {
        ShowPanel(losePanel);
        // A declined continue shows this panel before FinalLose shows it again with the play counted.
        if (prevPanel != continuePanel) FindObjectOfType<BigButtonManager>().ChooseButtons(true);
    }

    public void ShowContinuePanel() { ShowPanel(continuePanel); }

    public void ShowDailyRewardPanel() { ShowPanel(dailyRewardPanel); }

    public void ShowGachaPanel() { ShowPanel(gachaPanel); }

    public void ShowRatePanel() { ShowPanel(ratePanel); }

    public void ShowStorePanel(int viewNum)
    {
        // This is set before ShowPanel activates the panel, so the value is already in place when
        // the panel's enable callbacks run.
        storePanelController.viewNum = viewNum;
        ShowPanel(storePanel);
    }

    public void SetScoreTextes(int score) { SetTextes(scoreTextes, score); }

    public void SetBestScoreTextes(int bestScore) { SetTextes(bestScoreTextes, bestScore); }

    public void SetPinsHitedByPinTextes(int pins) { SetTextes(pinsHitedByPinTextes, pins); }

    public void SetCollectedTextes(int collected) { SetTextes(collectedTextes, collected); }

    void SetTextes(List<Text> textes, int value)
    {
        foreach (Text text in textes)
        {
            text.text = value.ToString();
        }
    }
}
