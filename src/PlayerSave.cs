using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps one copy of the player's progress in static fields so every scene reads and writes the
/// same data; changes reach the disk only when Save is called.
/// </summary>
public class PlayerSave : MonoBehaviour
{
    static PlayerSaveData save;

    static string path;

    /// <summary>
    /// Unity function called when script is being initialized
    /// </summary>
    void Awake()
    {

        //this object will not be destroyed when there is a new level loaded
        DontDestroyOnLoad(gameObject);

        //get path for saving
        path = Path.Combine(Application.persistentDataPath, "data.xml");

        //does the file not exist?
        if (!File.Exists(path))
        {
            //create file
            File.Create(path).Close(); ;

            // A fresh save must have Init called on it, otherwise the unlock lists and level list
            // stay null and every getter below would throw.
            PlayerSaveData data = new PlayerSaveData();

            data.Init();

            //initialize the score list of every level
            for (int i = 0; i < data.levelList.Count; i++)
            {
                // Each level's score list starts with ten zeros, so highScores[0] can be read
                // before any game has been played.
                data.levelList[i].Init();
            }

            //save it there to the path
            PlayerPrefsSerializer.Save(path, data);

            // The file is loaded again right after writing, so the first run works on exactly what
            // a later launch will read.
            save = PlayerPrefsSerializer.Load(path);

        }

        else
        {
            //load data
            save = PlayerPrefsSerializer.Load(path);
        }

        // Both level fields start from the last played level so a relaunch resumes there.
        StaticVariables.level = StaticVariables.currentLevelIndex = save.lastLevel;

        // Rewards are checked again at startup, so gear earned with a score of 300 or more stays
        // unlocked even if an earlier unlock was never saved. This needs at least four levels and
        // six helmets, horses and lances in the file.
        if (save.levelList[1].highScores[0] >= 300)
        {
            UnLockHelmet(true, 5);
        }
        if (save.levelList[2].highScores[0] >= 300)
        {
            UnLockLance(true, 6);
        }
        if (save.levelList[3].highScores[0] >= 300)
        {
            UnLockHorse(true, 5);
        }

        // Writes back any unlocks made just above.
        Save();
    }

    /// <summary>
    /// Describes where the save file is located
    /// </summary>
    /// <returns></returns>
    public string GetPath()
    {
        return path;
    }

    /// <summary>
    /// Gets all save data
    /// </summary>
    /// <returns></returns>
    public static PlayerSaveData GetData()
    {
        return save;
    }

    /// <summary>
    /// Sets highest and adds best score
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <param name="highScore"></param>
    public static void AddHighscore(int levelIndex, int highScore)
    {

        // Only level index 1 with a score of 150 or more reports the mission.
        if (highScore >= 150 && levelIndex == 1)
            GiftizBinding.missionComplete();

        //Has highscore reached the conditions for rewarding player
        if (highScore >= 300)
        {

            // Index 0 gives no reward; indexes above 3 fall through and only record the score.
            switch (levelIndex)
            {
            case 0:
                break;

            case 1:
                UnLockHelmet(true, 5);
                break;

            case 2:
                UnLockLance(true, 6);
                break;

            case 3:
                UnLockHorse(true, 5);
                break;
            }
        }

        //Add score to this level
        save.levelList[levelIndex].highScores.Add(highScore);

        //sort scores from smallest to highest
        save.levelList[levelIndex].highScores.Sort();

        //limit the list count to 10, remove smallest score if needed
        while (save.levelList[levelIndex].highScores.Count > 10)
        {
            // The list is sorted ascending here, so index 0 is the lowest score. Example: eleven
            // scores 0..300 lose the lowest and keep ten.
            save.levelList[levelIndex].highScores.RemoveAt(0);
        }

        //reverse highest is first
        save.levelList[levelIndex].highScores.Reverse();
    }

    //adds coins to the save file
    public static void AddCoins(int amount)
    {
        save.coins += amount;
    }
    //gets amount of coins from save file
    public static int GetCoinAmount()
    {
        return save.coins;
    }

    /// <summary>
    /// Serializes and saves all the save data 
    /// </summary>
    public static void Save()
    {
        // Overwrites the whole file with the current in-memory data.
        PlayerPrefsSerializer.Save(path, save);
    }



    /// <summary>
    /// Locks or unlocks a level index
    /// </summary>
    public static void LockLevel(int index, bool locked)
    {
        save.levelList[index]._locked = locked;
    }

    /// <summary>
    /// Gets if level is locked or not
    /// </summary>
    public static bool GetLevelLock(int index)
    {
        return save.levelList[index]._locked;
    }


    /// <summary>
    /// Gets the set highscore
    /// </summary>
    public static int GetHighscore(int levelIndex, int scoreIndex)
    {
        // Index 0 is the best score; valid indexes are 0 to 9 once the list has ten entries.
        return save.levelList[levelIndex].highScores[scoreIndex];
    }

    /// <summary>
    /// Is the horse unlocked?
    /// </summary>
    public static bool GetUnlockedHorse(int horseIndex)
    {
        return save.unlockedHorses[horseIndex];
    }

    /// <summary>
    /// Is the lance unlocked?
    /// </summary>
    public static bool GetUnlockedLance(int lanceIndex)
    {
        return save.unlockedLances[lanceIndex];
    }

    /// <summary>
    /// Is the helmet unlocked?
    /// </summary>
    public static bool GetUnlockedHelmet(int helmetIndex)
    {
        return save.unlockedHelmets[helmetIndex];
    }

    /// <summary>
    /// Is the horse locked?
    /// </summary>
    public static bool GetHorseLock(int horseIndex)
    {
        // The opposite of GetUnlockedHorse, for callers that ask about the locked state.
        return !save.unlockedHorses[horseIndex];
    }

    /// <summary>
    /// Is the lance locked?
    /// </summary>
    public static bool GetLanceLock(int lanceIndex)
    {
        return !save.unlockedLances[lanceIndex];
    }

    /// <summary>
    /// Is the helmet locked?
    /// </summary>
    public static bool GetHelmetLock(int helmetIndex)
    {
        return !save.unlockedHelmets[helmetIndex];
    }

    /// <summary>
    /// Unlocks a helmet
    /// </summary>
    public static void UnLockHelmet(bool locked, int helmetIndex)
    {
        // The bool is stored as the unlocked flag, so passing true unlocks the item and false
        // locks it again.
        save.unlockedHelmets[helmetIndex] = locked;
    }

    /// <summary>
    /// Unlocks a horse
    /// </summary>
    public static void UnLockHorse(bool locked, int horseIndex)
    {
        save.unlockedHorses[horseIndex] = locked;
    }

    /// <summary>
    /// Unlocks a lance
    /// </summary>
    public static void UnLockLance(bool locked, int lanceIndex)
    {
        save.unlockedLances[lanceIndex] = locked;
    }

    /// <summary>
    /// Sets current helmet
    /// </summary>
    /// <param name="index"></param>
    public static void SetHelmet(int index)
    {
        save.currentHelmet = index;
    }

    /// <summary>
    /// Sets current lance
    /// </summary>
    /// <param name="index"></param>
    public static void SetLance(int index)
    {
        save.currentLance = index;
    }

    /// <summary>
    /// Sets current horse
    /// </summary>
    /// <param name="index"></param>
    public static void SetHorse(int index)
    {
        save.currentHorse = index;
    }

    /// <summary>
    /// Gets current lance
    /// </summary>
    public static int GetCurrentLance()
    {
        return save.currentLance;
    }

    /// <summary>
    /// Gets current horse
    /// </summary>
    public static int GetCurrentHorse()
    {
        return save.currentHorse;
    }

    /// <summary>
    /// gets current helmet
    /// </summary>
    public static int GetCurrentHelmet()
    {
        return save.currentHelmet;
    }

    //Gets if player has played tutorial or not
    public static bool GetTutorialPlayed()
    {
        return save.tutorialPlayed;
    }

    public static void SetTutorialPlayed(bool played)
    {
        save.tutorialPlayed = played;
    }

    public static int GetLastLevelIndex()
    {
        return save.lastLevel;
    }

    public static void SetLastLevel(int index)
    {
        save.lastLevel = index;
    }

    /// <summary>
    /// Despite the name, the data is written as an XML file at the given path, not to PlayerPrefs.
    /// </summary>
    public static class PlayerPrefsSerializer
    {
        /// <summary>
        /// One serializer is built once and shared, because building it for a type is costly.
        /// </summary>
        public static System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(PlayerSaveData));
        public static void Save(string path, object serializableObject)
        {
            // open file or create one....
            using (FileStream writer = new FileStream(path, FileMode.Create))
            {
                // will serialize data to XML file
                xml.Serialize(writer, serializableObject);
            }
        }

        /// <summary>
        /// Load data
        /// </summary>
        public static PlayerSaveData Load(string path)
        {
            //load file
            using (FileStream reader = new FileStream(path, FileMode.Open))
            {
                //deserialize
                PlayerSaveData file = (PlayerSaveData)xml.Deserialize(reader);

                //return 
                return file;
            }
        }
    }
}
