using System.Collections.Generic;

/// <summary>
/// One user's progress. Levels are kept per level set and mode, under Key.
/// </summary>
public class UserData
{
	public string currentLevelSetName = Level.mainLevelSetName;
	public LevelMode currentLevelMode = LevelMode.Casual;
	public Dictionary<string, int> lastFinishedLevels = new Dictionary<string, int>();
	public List<string> justUnlockedLevels = new List<string>();

	public static string Key(string levelSetName, LevelMode levelMode)
	{
		return levelSetName + ":" + levelMode;
	}

	/// <summary>
	/// A set is played in a mode once a level of it was finished.
	/// </summary>
	public bool IsLevelSetPlayed(string levelSetName, LevelMode levelMode)
	{
		return lastFinishedLevels.ContainsKey(Key(levelSetName, levelMode));
	}
}
