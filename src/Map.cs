using System;
using UnityEngine;

/// <summary>
/// A map of one level set, in one level mode. Once set, it calls its ready callback and, when
/// allowed, then opens the level popup of the level it shows.
/// </summary>
public class Map : MonoBehaviour
{
	public static event Action OnMapActionStart;
	public static event Action OnMapActionDidFinish;

	public string levelSetName;
	public LevelMode levelMode;
	public int shownLevel;
	public bool isInputEnabled = true;

	GameObject readyTarget;
	string readyMethod;
	bool isReadyPending;
	bool isStartPopupPending;

	public static void MapActionStart()
	{
		OnMapActionStart?.Invoke();
	}

	public static void MapActionDidFinish()
	{
		OnMapActionDidFinish?.Invoke();
	}

	public void SetMapReadyCallback(GameObject target, string method)
	{
		readyTarget = target;
		readyMethod = method;
	}

	public void InitMap(string levelSetName, LevelMode levelMode, AssetManager assetManager)
	{
		this.levelSetName = levelSetName;
		this.levelMode = levelMode;
	}

	/// <summary>
	/// A levelToShow of -1 shows the current level of the mode.
	/// </summary>
	public void SetMap(LevelMode levelMode, int levelToShow, bool allowPopupAtStart)
	{
		Show(levelMode, levelToShow);
		isStartPopupPending = allowPopupAtStart;
	}

	public void ChangeLevelMode(LevelMode levelMode)
	{
		Show(levelMode, -1);
	}

	/// <summary>
	/// The map is ready in the frame after it was set.
	/// </summary>
	void Show(LevelMode levelMode, int levelToShow)
	{
		this.levelMode = levelMode;
		shownLevel = levelToShow != -1 ? levelToShow : DataManager.Instance.GetCurrentLevel(levelSetName, levelMode);
		isReadyPending = true;
		isStartPopupPending = false;
		Debug.Log("Map shown: " + levelSetName + " " + levelMode + ", level " + shownLevel);
	}

	void Update()
	{
		if (!isReadyPending)
		{
			return;
		}

		isReadyPending = false;

		if (readyTarget != null)
		{
			readyTarget.SendMessage(readyMethod);
		}

		if (isStartPopupPending)
		{
			PopupManager.CreateLevel(levelSetName, levelMode, shownLevel).Show(true, true);
		}
	}

	public void SetInputEnabled(bool enabled)
	{
		isInputEnabled = enabled;
	}
}
