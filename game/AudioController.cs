/*
 * Keeps the most recently awakened instance in a static field and plays clips by name only while
 * the saved game's soundOn flag is set. SetStartSound applies that flag to the global listener
 * volume and to the button sprite; SetIsSoundOn flips the flag, saves it and reapplies it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Plays the named sounds while the saved sound setting is on, and toggles that setting.
public class AudioController : MonoBehaviour
{
    public static AudioController instance;
    public AudioSource audioSource;
    public List<AudioClip> clips;
    public Image icon;
    public Sprite soundButtonOn;
    public Sprite soundButtonOff;

    void Awake()
    {
        instance = this;
    }

    public void PlaySound(string name)
    {
        if (!SaveLoad.savedGame.soundOn)
        {
            return;
        }
        // The first clip whose asset name matches is played; an unknown name plays nothing.
        AudioClip clip = clips.Find(c => c.name == name);
        if (clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }

    public void SetStartSound()
    {
        AudioListener.volume = SaveLoad.savedGame.soundOn ? 1 : 0;
        icon.sprite = SaveLoad.savedGame.soundOn ? soundButtonOn : soundButtonOff;
    }

    public void SetIsSoundOn()
    {
        SaveLoad.savedGame.soundOn = !SaveLoad.savedGame.soundOn;
        SaveLoad.Save();
        SetStartSound();
    }

    public void UnmuteForCrossPromo()
    {
        AudioListener.pause = false;
        SetStartSound();
    }
}
