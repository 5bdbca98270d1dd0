using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Describes data saved on device
/// </summary>
[XmlRoot("PlayerData")]
public class PlayerSaveData
{
    /// <summary>
    /// Written as an attribute, but Init builds nineteen levels no matter what this value says.
    /// </summary>
    [XmlAttribute("numberOfLevels")]
	public int levels;
    //level list were information about high scores, locking is stored

    //for serialization
    [XmlArray("Levels")]
    [XmlArrayItem("Level")]
    public List<Level> levelList;
	//has player played tutorial yet
	[XmlAttribute("tutorialPlayed")]
	public bool tutorialPlayed;
	
	[XmlAttribute("coins")]
	public int coins;
    
    [XmlAttribute("lastLevel")]
    public int lastLevel;
	//list of bools that describe horses unlock state
	[XmlArray("Horses")]
	[XmlArrayItem("Horse")]
	public List<bool> unlockedHorses;
	[XmlArray("Lances")]
	[XmlArrayItem("Lance")]
	public List<bool> unlockedLances;
	[XmlArray("Helmets")]
	[XmlArrayItem("Helmet")]
	public List<bool> unlockedHelmets;
	
	[XmlAttribute("Helmet")]
	public int currentHelmet;
	[XmlAttribute("Lance")]
	public int currentLance;
	[XmlAttribute("Horse")]
	public int currentHorse;
	
	/// <summary>
	/// The constructor leaves every list null; only Init fills them, so data loaded from an older
	/// file keeps whatever lists that file held.
	/// </summary>
	public PlayerSaveData()
	{
		tutorialPlayed = false;
        lastLevel = 0;
        levels = 3;
		coins = 0;
	}
	
	/// <summary>
	/// Initializes data so that new can be used
	/// </summary>
	public void Init()
	{
		currentHelmet = 0;
		currentHorse = 0;
		currentLance = 0;
		tutorialPlayed = false;

		unlockedHelmets = new List<bool>();
		unlockedHelmets.Add(true);
        // Item 0 of each gear kind starts unlocked, and there are nineteen slots in total.
        for (int i = 1; i < 19; i++)
        {
            unlockedHelmets.Add(false);
        }
		unlockedHorses = new List<bool>();
		unlockedHorses.Add(true);
        for (int i = 1; i < 19; i++)
        {
            unlockedHorses.Add(false);
        }
		unlockedLances = new List<bool>();
		unlockedLances.Add(true);
        for (int i = 1; i < 19; i++)
        {
            unlockedLances.Add(false);
        }

        levelList = new List<Level>();
        levelList.Clear();

        //create new instance of level data
        levelList.Add(new Level());
        // Together with the Add above, this gives nineteen levels, numbered 1 to 19 in
        // _levelNumber.
        for (int i = 1; i < 19; i++)
        {
            levelList.Add(new Level());
        }
        for (int l = 0; l < levelList.Count; l++)
        {
            levelList[l]._levelNumber = l + 1;
            levelList[l]._locked = true;
        }

        // Only the first level is open on a new save.
        levelList[0]._locked = false;
	}
   

    [XmlRoot("Level")]
    public class Level
    {
        [XmlAttribute]
        public int _levelNumber;
        [XmlAttribute]
        public bool _locked;

        //list of scores sent by PlayerSave
        [XmlArray("Scores")]
        [XmlArrayItem("Score")]
        public List<int> highScores;
        public Level()
        {

        }
        public void Init()
        {
            // Capacity is exactly the value given here, so the loop adds ten zeros.
            highScores = new List<int>(10);
            //create new instance of score data
            for (int h = 0; h < highScores.Capacity; h++)
            {
                highScores.Add(0);
            }
        }
    }
}
