using System;
using Ixtefen;
using UnityEngine;

/// <summary>
/// The start: a player who has won four levels, can sign in to Facebook, and has a special event
/// running, opens the game. Then each line typed is the player's input.
/// </summary>
class Program
{
	static void Main()
	{
		DataManager data = DataManager.Instance;
		data.userData.lastFinishedLevels[UserData.Key(Level.mainLevelSetName, LevelMode.Casual)] = 4;
		data.specialEvents.Add(new SpecialEventData { eventName = "halloween", minLevel = 3, endTime = Utils.GetGMTInSeconds() + 7 * 86400, assetBundle = MapScreen.EventArt() });
		data.collectedEnergyCount = 5;
		GSManager.Instance.SetFacebookLoginPossible(true);
		OfferManager.Instance.isCoinStarterPackActive = true;

		MapMenu mapMenu = MapScreen.Build();
		mapMenu.ShowMap(-1, true, MapMenu.ShowReason.PlayerStartsGame);
		Engine.RunFrame();

		Console.WriteLine("Type a button (Home, Settings, Messages, FriendInvite, StarterPack, CoinStarterPack), a level mode (main Casual, main Ninja, halloween Casual), back or close. While a popup is open, only close and the tutorial's button answer.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!MapScreen.Input(mapMenu, line))
			{
				Console.WriteLine("Nothing on the screen answers to \"" + line.Trim() + "\".");
			}
			Engine.RunFrame();
		}
	}
}
