/*
 * Applies the saved table style to three sets of table visuals: the in-game table, the store
 * preview and the sharing view's table, each getting a gradient material, three tint colors and
 * one active pattern. Awake stamps each style with its list position, which
 * CheckTableStyleToUnlock uses to look up saved status. CheckTableStyleToUnlock preunlocks locked
 * styles matching a subject and price and raises the new board button flag, while
 * UbdateStoreTableButtons refreshes every store button.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class TableView : MonoBehaviour {

    public List<StoreItemTable> tableStyles;

    public Image gradientTableGame;
    public Image highlightTableGame;
    public Image borderTableGame;
    public Image shadingTableGame;
    public List<GameObject> patternsTableGame;

    public Image gradientTableStore;
    public Image highlightTableStore;
    public Image borderTableStore;
    public Image shadingTableStore;
    public List<GameObject> patternsTableStore;

    public BigButtonManager bbm;

    void Awake()
    {
        // IndexOf returns the first match, so a style listed twice gets the first position's index
        // both times.
        foreach (var table in tableStyles)
            table.index = tableStyles.IndexOf(table);
    }

    void Start()
    {
        SetCurrentStyle();
    }

    public void SetCurrentStyle()
    {
        // FindObjectOfType returns null when no SharingView exists, and the assignments below
        // would then throw.
        SharingView sharingView = FindObjectOfType<SharingView>();

        // currentTableStyle must be a valid index into tableStyles, for example 0 to 4 when five
        // styles are listed.
        Material gradientMaterial = tableStyles[SaveLoad.savedGame.currentTableStyle].gradientMaterial;
        Color highlightColor = tableStyles[SaveLoad.savedGame.currentTableStyle].blurredHighlightColor;
        Color borderColor = tableStyles[SaveLoad.savedGame.currentTableStyle].blurredBorderColor;
        Color shadingColor = tableStyles[SaveLoad.savedGame.currentTableStyle].bottomShadingColor;
        int patternNum = tableStyles[SaveLoad.savedGame.currentTableStyle].patternNum;

        gradientTableGame.material = sharingView.gradientTableStore.material = gradientMaterial;
        highlightTableGame.color = sharingView.highlightTableStore.color = highlightColor;
        borderTableGame.color = sharingView.borderTableStore.color = borderColor;
        shadingTableGame.color = sharingView.shadingTableStore.color = shadingColor;

        foreach (var pattern in patternsTableGame)
        {
            // Only the pattern at position patternNum is shown; if patternNum is past the end of
            // the list, every pattern is hidden.
            if (patternsTableGame.IndexOf(pattern) == patternNum)
                pattern.SetActive(true);
            else
                pattern.SetActive(false);
        }

        foreach (var pattern in sharingView.patternsTable)
        {
            if (sharingView.patternsTable.IndexOf(pattern) == patternNum)
                pattern.SetActive(true);
            else
                pattern.SetActive(false);
        }

        gradientTableStore.material = gradientMaterial;
        highlightTableStore.color = highlightColor;
        borderTableStore.color = borderColor;
        shadingTableStore.color = shadingColor;

        foreach (var pattern in patternsTableStore)
        {
            if (patternsTableStore.IndexOf(pattern) == patternNum)
                pattern.SetActive(true);
            else
                pattern.SetActive(false);
        }
    }

    public void CheckTableStyleToUnlock(int subject, int price)
    {
        foreach (var table in tableStyles)
        {
            // Every matching locked style is preunlocked in one call, and lastOpenedTableIndex
            // ends up holding the last match's index.
            if (table.openForWhat == subject && table.price == price && SaveLoad.savedGame.tableStyles[table.index] == StyleStatus.LOCKED)
            {
                table.Preunlock();
                bbm.showNewBoardButton = true;
                FindObjectOfType<MenuController>().storePanelController.lastOpenedTableIndex = table.index;
            }
        }
    }

    public void UbdateStoreTableButtons()
    {
        foreach (var table in tableStyles)
        {
            table.SetButtonState();
        }
    }

}
