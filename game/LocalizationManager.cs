/*
 * Writes a label word, a space and a number into a UI text: level 3 gives "LEVEL 3".
 */
using UnityEngine;
using UnityEngine.UI;

// Writes the captions of locked tables.
public class LocalizationManager : MonoBehaviour
{
    public string levelWord = "LEVEL";
    public string scoreWord = "SCORE";

    public void SetLevelString(Text text, int level)
    {
        text.text = levelWord + " " + level;
    }

    public void SetScoreString(Text text, int score)
    {
        text.text = scoreWord + " " + score;
    }
}
