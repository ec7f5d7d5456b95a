/*
 * Factories for the game's popups. Each Create method returns a new Popup that is not yet shown,
 * whose name joins its kind and arguments with colons. Only Popup.Show adds a popup to openPopups,
 * and Popup.Close removes it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Makes the game's popups. openPopups holds those shown and not yet closed, the top one last.
/// </summary>
public static class PopupManager
{
	/// <summary>
	/// Show appends and Close removes, so the last element is the top popup that the input "close"
	/// acts on.
	/// </summary>
	public static List<Popup> openPopups = new List<Popup>();

	public static Popup CreateFriendList(FriendListContent.ActionType actionType, Action doneAction, string refererInfo)
	{
		return new Popup("FriendList:" + actionType + ":" + refererInfo);
	}

	public static Popup CreateLevelModeRequiretments(string levelSetName, LevelMode levelMode)
	{
		return new Popup("LevelModeRequirements:" + levelSetName + ":" + levelMode);
	}

	/// <summary>
	/// Closing it starts the map menu's tutorial of the unlocked mode.
	/// </summary>
	public static Popup CreateLevelModeUnlocked(MapMenu mapMenu, LevelMode levelMode)
	{
		Popup popup = new Popup("LevelModeUnlocked:" + levelMode);
		// Closing this popup sends StartNinjaModeTutorial to the map menu's object.
		popup.SetCloseCallBack(mapMenu.gameObject, "StartNinjaModeTutorial");
		return popup;
	}

	public static Popup CreateMessages()
	{
		return new Popup("Messages");
	}

	public static Popup CreateFacebookConnect(string refererInfo)
	{
		return new Popup("FacebookConnect:" + refererInfo);
	}

	public static Popup CreateStarterPack(string refererInfo)
	{
		return new Popup("StarterPack:" + refererInfo);
	}

	public static Popup CreateCoinStarterPack()
	{
		return new Popup("CoinStarterPack");
	}

	public static Popup CreateSettings(string refererInfo)
	{
		return new Popup("Settings:" + refererInfo);
	}

	public static Popup CreateFriendInvite()
	{
		return new Popup("FriendInvite");
	}

	public static Popup CreateNews(SessionDataManager.NewsItem newsItem)
	{
		return new Popup("News:" + newsItem.title);
	}

	public static Popup CreateLevel(string levelSetName, LevelMode levelMode, int level)
	{
		// For example, set "main", Casual and level 5 give the name "Level:main:Casual:5".
		return new Popup("Level:" + levelSetName + ":" + levelMode + ":" + level);
	}
}
