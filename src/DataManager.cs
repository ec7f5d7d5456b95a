using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's data: the current user's progress, the special events and the settings. What comes
/// from outside this code (a sign-in, a store, gameplay) is set by whoever holds it.
/// </summary>
public class DataManager
{
	public UserData userData = new UserData();
	public List<SpecialEventData> specialEvents = new List<SpecialEventData>();
	public BasicGameSettings basicSettings = new BasicGameSettings();
	public CoinStarterPackSettings coinStaterPackSettings = new CoinStarterPackSettings();
	public int gameLaunchCount;
	public bool isNinjaLevelsTutorialShowed;
	public long welcomeSocialPopupLastShowTime;
	public Item energyItem = new Item();
	public int collectedEnergyCount;

	static DataManager _instance;

	public static DataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DataManager();
			}

			return _instance;
		}
	}

	public string currentLevelSetName
	{
		get { return userData.currentLevelSetName; }
		set { userData.currentLevelSetName = value; }
	}

	public LevelMode currentLevelMode
	{
		get { return userData.currentLevelMode; }
		set { userData.currentLevelMode = value; }
	}

	/// <summary>
	/// A GameData.json in documents, when there is one, overwrites the fields it names.
	/// </summary>
	public void UpdateGameData()
	{
		string path = Path.Combine(Application.persistentDataPath, "GameData.json");

		if (File.Exists(path))
		{
			JsonUtility.FromJsonOverwrite(File.ReadAllText(path), this);
		}
	}

	/// <summary>
	/// 0 when no level of the set was finished in that mode.
	/// </summary>
	public int GetLastFinishedLevel(string levelSetName, LevelMode levelMode)
	{
		int level;
		return userData.lastFinishedLevels.TryGetValue(UserData.Key(levelSetName, levelMode), out level) ? level : 0;
	}

	/// <summary>
	/// The next level to play.
	/// </summary>
	public int GetCurrentLevel(string levelSetName, LevelMode levelMode)
	{
		return GetLastFinishedLevel(levelSetName, levelMode) + 1;
	}

	public bool IsCurrentLevelJustUnlocked(string levelSetName, LevelMode levelMode)
	{
		return userData.justUnlockedLevels.Contains(UserData.Key(levelSetName, levelMode));
	}

	public int HighestCurrentLevelInAllModes(string levelSetName)
	{
		return System.Math.Max(GetCurrentLevel(levelSetName, LevelMode.Casual), GetCurrentLevel(levelSetName, LevelMode.Ninja));
	}

	/// <summary>
	/// Main Casual is always open and main Ninja once the first Casual level is won. An event has
	/// Casual only, while it is active and the player's main level has reached its minLevel.
	/// </summary>
	public bool IsLevelModeAvailable(string levelSetName, LevelMode levelMode)
	{
		if (levelSetName == Level.mainLevelSetName)
		{
			return levelMode == LevelMode.Casual || GetLastFinishedLevel(Level.mainLevelSetName, LevelMode.Casual) > 0;
		}

		SpecialEventData eventData = GetSpecialEvent(levelSetName);
		return levelMode == LevelMode.Casual && eventData != null && eventData.isActive && HighestCurrentLevelInAllModes(Level.mainLevelSetName) >= eventData.minLevel;
	}

	/// <summary>
	/// Null when no event has that name or no event data is loaded.
	/// </summary>
	public SpecialEventData GetSpecialEvent(string eventName)
	{
		return specialEvents != null ? specialEvents.Find(x => x.eventName == eventName) : null;
	}
}
