/*
 * Keeps one GameState in a binary file under Unity's persistent data path. savedGame is the shared
 * in-memory state that other code reads and writes directly. Save writes it whole, and Load
 * replaces it from the file only when the file exists, leaving it unchanged otherwise. ResetSave
 * swaps in fresh defaults without touching the file. Loading goes through a binder that accepts
 * only the GameState type name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;



public static class SaveLoad {

    public static GameState savedGame = new GameState();

    /// <summary>
    /// This is appended to Application.persistentDataPath as it stands, so it carries its own
    /// leading slash.
    /// </summary>
    private static string saveFileName = "/savedGames11.gd";

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any earlier save file with a new, empty one before writing.
        FileStream file = File.Create(Application.persistentDataPath + saveFileName);
        bf.Serialize(file, savedGame);
        file.Close();

        Debug.Log("Game saved");
    }

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + saveFileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder is set before Deserialize so the stream's type names are checked as it is
            // read.
            bf.Binder = new GameStateBinder();
            FileStream file = File.Open(Application.persistentDataPath + saveFileName, FileMode.Open);
            // The finally block closes the stream even when deserialization throws. The exception
            // still leaves Load, and savedGame keeps its previous value because the assignment
            // never happens.
            try
            {
                savedGame = (GameState)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
            
        }
        else
        {
        }
    }

    public static void ResetSave()
    {
        // Only memory changes here; the old file stays on disk until the next Save overwrites it.
        savedGame = new GameState();

        Debug.Log("Saves reseted");
    }

    private sealed class GameStateBinder : SerializationBinder
    {
        /// <summary>
        /// Any type name other than GameState's full name throws, so the whole Load fails rather
        /// than building a different type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(GameState).FullName)
            {
                return typeof(GameState);
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}

/// <summary>
/// All persistent player data in one object. Values come either from the constructor below or,
/// after Load, from the file.
/// </summary>
[Serializable]
public class GameState
{
    public int collected;
    public int lastScore;
    public int bestScore;
    public int playCount;
    public int giftsRecieved;
    public bool soundOn;
    public bool vibroOn;
    /// <summary>
    /// The array lengths set how many ball and table styles exist: 44 and 36. The constructor
    /// allocates them again with the same sizes.
    /// </summary>
    public int[] ballStyles = new int[44];
    public int[] tableStyles = new int[36];
    public int isNoAds;
    public bool isTutorialOn;
    public int pinsHittedByPin;
    public int currentBallStyle;
    public int currentTableStyle;
    public int lastGiftTimeoutIndex;
    /// <summary>
    /// Stored as DateTime ticks; a new state records the local time at which it was created.
    /// </summary>
    public long lastGiftTime;
    public int currentExperience;
    public int currentLevel;
    public bool rated;
    public int ratedPeriod;
    //DailyRewards
    public DateTime lastOpenedDate;
    public int daysInRow;
    public bool wasFirstGift;
    //end of DailyRewards

    public GameState()
    {
        collected = 0;
        lastScore = 0;
        playCount = 0;
        bestScore = 0;
        giftsRecieved = 0;
        soundOn = true;
        vibroOn = true;
        isNoAds = 0;
        isTutorialOn = true;
        pinsHittedByPin = 0;
        currentBallStyle = 0;
        currentTableStyle = 0;
        lastGiftTimeoutIndex = 0;
        lastGiftTime = System.DateTime.Now.Ticks;

        currentLevel = 0;
        currentExperience = 1;

        rated = false;
        ratedPeriod = 0;

        //DailyRewards
        lastOpenedDate = DateTime.MinValue;
        daysInRow = 0;
        wasFirstGift = false;
        //end of DailyRewards

        ballStyles = new int[44]; //40 + 3 + 1
        // Index 0 starts chosen, indexes 1 to 3 start as the three social-link styles, and the
        // remaining 40 start locked.
        for (int i = 0; i < ballStyles.Length; i++)
        {
            if (i == 0)
            {
                ballStyles[i] = StyleStatus.CHOSEN;
            }
            else if (i == 1)
            {
                ballStyles[i] = StyleStatus.FACEBOOK;
            }
            else if (i == 2)
            {
                ballStyles[i] = StyleStatus.INSTAGRAM;
            }
            else if (i == 3) {
                ballStyles[i] = StyleStatus.TWITTER;
            }
            else
            {
                ballStyles[i] = StyleStatus.LOCKED;
            }
        }
        tableStyles = new int[36];
        // Every branch after index 0 assigns LOCKED, so table 0 starts chosen and all 35 others
        // start locked.
        for (int i = 0; i < tableStyles.Length; i++)
        {
            if (i == 0)
            {
                tableStyles[i] = StyleStatus.CHOSEN;
            }
            else if (i == 1)
            {
                tableStyles[i] = StyleStatus.LOCKED;
            }
            else if (i == 2)
            {
                tableStyles[i] = StyleStatus.LOCKED;
            }
            else
            {
                tableStyles[i] = StyleStatus.LOCKED;
            }
        }
    }

    /// <summary>
    /// Builds a 62-item list: 2, 1 and 3, then 59 zeros from the loop running i = 1 to 59.
    /// </summary>
    private List<int> StartBallStylesList()
    {
        List<int> list = new List<int>();
        list.Add(2);
        list.Add(1);
        list.Add(3);

        for (int i = 1; i < 60; i++)
        {
            list.Add(0);
        }
        return list;
    }
}
