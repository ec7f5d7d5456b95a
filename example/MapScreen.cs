using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for the map screen: builds its objects as the scene holds them, wires
/// them, activates them, and turns a player's input into taps and keys.
/// </summary>
public static class MapScreen
{
	static T Add<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}

	static T AddButton<T>(string buttonName, Transform parent) where T : Button, new()
	{
		T button = Add<T>("Button " + buttonName, parent);
		button.buttonName = buttonName;
		return button;
	}

	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>
	/// The map menu with every linked object, the prefabs and a main camera; the game's managers
	/// that listen to the backend are started with it.
	/// </summary>
	public static MapMenu Build()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<CC_GradientRamp>();

		GameObject root = new GameObject("Map Menu");
		root.SetActive(false);
		MapMenu mapMenu = root.AddComponent<MapMenu>();

		mapMenu.assetManager = Add<AssetManager>("Asset Manager", null);
		mapMenu.assetManager.prefabs.Add(Add<TutorialMapNinjaMode>("Tutorial Ninja Mode", null).gameObject);
		mapMenu.assetManager.prefabs.Add(Add<CollectedEnergyUse>("Collected Energy Use", null).gameObject);
		mapMenu.eventMapPrefab = Add<EventMap>("Event Map", null).gameObject;

		mapMenu.dashboard = Add<Dashboard>("Dashboard", root.transform);
		mapMenu.dashboard.energyCell = Add<DashboardCell>("Energy Cell", mapMenu.dashboard.transform);
		mapMenu.dashboard.energyCell.icon = Add<Transform>("Energy Icon", mapMenu.dashboard.energyCell.transform).gameObject;
		mapMenu.menuController = Add<MenuController>("Menu Controller", null);
		mapMenu.mainMap = Add<Map>("Map main", root.transform);

		mapMenu.btnHome = AddButton<Button>("Home", root.transform);
		mapMenu.btnSettings = AddButton<Button>("Settings", root.transform);
		mapMenu.btnInvite = AddButton<FriendInviteButton>("FriendInvite", root.transform);
		mapMenu.btnMessages = AddButton<MessagesButton>("Messages", root.transform);
		mapMenu.btnStarterPack = AddButton<StarterPackButton>("StarterPack", root.transform);
		mapMenu.levelModeButtonCtrl = Add<LevelModeButtonController>("Level Mode Buttons", root.transform);
		mapMenu.levelModeButtonCtrl.mapMenu = mapMenu;

		mapMenu.spriteCasualLevelButtonOn = Art("casual_on");
		mapMenu.spriteCasualLevelButtonOff = Art("casual_off");
		mapMenu.spriteNinjaLevelButtonOn = Art("ninja_on");
		mapMenu.spriteNinjaLevelButtonOff = Art("ninja_off");

		root.SetActive(true);

		NewsManager news = NewsManager.Instance;
		AdManager ads = AdManager.Instance;
		return mapMenu;
	}

	/// <summary>
	/// An event's art, with its map tab sprites.
	/// </summary>
	public static AssetBundle EventArt()
	{
		return new AssetBundle(Art("map_tab"), Art("map_tab_off"));
	}

	/// <summary>
	/// A player's input: a button name taps that button, a level set and mode taps that level mode
	/// button, "back" is the device's back key and "close" closes the top popup. False when the
	/// input names nothing on the screen.
	/// </summary>
	public static bool Input(MapMenu mapMenu, string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);

		if (line.Trim() == "back")
		{
			EventManager.PhysicalBackButtonPressed();
			return true;
		}

		if (line.Trim() == "close")
		{
			if (PopupManager.openPopups.Count == 0)
			{
				return false;
			}

			PopupManager.openPopups[PopupManager.openPopups.Count - 1].Close();
			return true;
		}

		Component target = null;
		LevelMode levelMode;

		if (words.Length == 2 && Enum.TryParse(words[1], true, out levelMode))
		{
			target = mapMenu.levelModeButtonCtrl.GetButton(words[0], levelMode);
		}
		else
		{
			foreach (Button button in new Button[] { mapMenu.btnHome, mapMenu.btnSettings, mapMenu.btnMessages, mapMenu.btnInvite, mapMenu.btnStarterPack })
			{
				if (button.buttonName == line.Trim() && button.gameObject.activeSelf)
				{
					target = button;
				}
			}
		}

		if (target == null)
		{
			return false;
		}

		target.gameObject.SendMessage("OnMouseUpAsButton");
		return true;
	}
}
