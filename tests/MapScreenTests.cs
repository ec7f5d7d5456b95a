/*
 * Tests the map menu: each test sets up saved data, special events, offers or session settings,
 * shows the map for a given reason, then checks the shown map, the mode buttons, button positions,
 * opened popups and ad gating. The tests drive the menu through members of Fresh such as Show,
 * Tap, Popups, ModeButton, Won, AddEvent and SessionData, and read state through menu, Data and
 * the manager singletons.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MapScreenTests : Fresh
{
	const string Main = Level.mainLevelSetName;

	[Fact]
	public void ShowsTheMainMapOnGameStartWithItsButtonsLaidOut()
	{
		Show(MapMenu.ShowReason.PlayerStartsGame);

		Assert.True(menu.mainMap.gameObject.activeSelf);
		Assert.Equal(LevelMode.Casual, menu.mainMap.levelMode);
		Assert.Equal(1, menu.mainMap.shownLevel);
		// The mode buttons sit at half the screen width, and settings and home mirror each other
		// across the margins; with a width of 10 and a margin of 0.2, settings is at 5 - 0.2 - 0.5
		// = 4.3 and home at -4.3.
		float half = Device.orthoScreenWidth * 0.5f;
		Assert.Equal(half, menu.levelModeButtonCtrl.transform.position.x, 3);
		Assert.Equal(half - iSlash.Config.uiContentMargin - 0.5f, menu.btnSettings.transform.position.x, 3);
		Assert.Equal(-(half - iSlash.Config.uiContentMargin) + 0.5f, menu.btnHome.transform.position.x, 3);
		Assert.True(ModeButton(Main, LevelMode.Casual).isUnlocked);
		Assert.True(ModeButton(Main, LevelMode.Casual).isSelected);
		Assert.False(ModeButton(Main, LevelMode.Ninja).isUnlocked);
		// On game start the one popup opened is the first casual level of the main set.
		Assert.Equal(new[] { "Level:main:Casual:1" }, Popups());
	}

	[Fact]
	public void AfterACompletedLevelShowsTheSavedModeTheEventsAndAnAd()
	{
		// The saved file is written before Show so the map reads it: Ninja is the saved mode, and
		// one finished Ninja level makes level 2 the shown level.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameData.json"),
			"{\"isNinjaLevelsTutorialShowed\":true,\"userData\":{\"currentLevelMode\":\"Ninja\",\"lastFinishedLevels\":{\"main:Casual\":4,\"main:Ninja\":1,\"xmas:Casual\":0}}}");
		// Of these events, halloween (3) gets an unlocked button with a new badge and xmas (9) a
		// locked one, while noArt (false) and ended (-10) get no button at all.
		SpecialEventData halloween = AddEvent("halloween", 3);
		AddEvent("xmas", 9);
		AddEvent("noArt", 1, false);
		AddEvent("ended", 1, true, -10);
		// With no minimum gap between ads and the first show at 1, the level-complete ad is shown
		// at once.
		SessionData("{'minSecondsBetweenAds':0,'adLocations':{'LevelComplete':{'frequency':2,'firstShow':1}}}");

		Show(MapMenu.ShowReason.PlayerCompleteLevel);

		Assert.Equal(LevelMode.Ninja, menu.mainMap.levelMode);
		Assert.Equal(2, menu.mainMap.shownLevel);
		Assert.True(ModeButton(Main, LevelMode.Ninja).isUnlocked);
		Assert.True(ModeButton(Main, LevelMode.Ninja).isSelected);
		LevelModeButton open = ModeButton("halloween", LevelMode.Casual);
		Assert.True(open.isUnlocked);
		Assert.Equal("map_tab", open.spriteOff.name);
		Assert.True(open.isNewBadgeVisible);
		Assert.Equal(halloween.endTime, open.endTime);
		LevelModeButton locked = ModeButton("xmas", LevelMode.Casual);
		Assert.False(locked.isUnlocked);
		Assert.Equal("map_tab_off", locked.spriteOff.name);
		Assert.False(locked.isNewBadgeVisible);
		Assert.Null(ModeButton("noArt", LevelMode.Casual));
		Assert.Null(ModeButton("ended", LevelMode.Casual));
		// The ad was shown: the next one waits for the frequency.
		Assert.False(SessionDataManager.Instance.ShouldShowAdInLocation("LevelComplete"));
	}

	[Fact]
	public void OnQuitShowsTheCurrentEventsMapWithInputOffUntilItIsReady()
	{
		Won(4);
		Data.isNinjaLevelsTutorialShowed = true;
		Data.currentLevelSetName = "halloween";
		AddEvent("halloween", 3);
		// The menu is built directly, not through Show, so ShowMap can be called here with the
		// quit reason.
		menu = MapScreen.Build();

		// Home and mode buttons stay inactive right after ShowMap and turn active only after one
		// engine frame.
		menu.ShowMap(-1, false, MapMenu.ShowReason.PlayerQuitLevel);
		Assert.False(menu.btnHome.isActive);
		Assert.False(ModeButton(Main, LevelMode.Casual).isActive);
		Engine.RunFrame();

		Assert.True(menu.btnHome.isActive);
		Assert.True(ModeButton(Main, LevelMode.Casual).isActive);
		// Because the current set is the halloween event, its map is shown and the main map stays
		// hidden.
		Assert.False(menu.mainMap.gameObject.activeSelf);
		Assert.Equal("halloween", Data.currentLevelSetName);
		Assert.True(ModeButton("halloween", LevelMode.Casual).isSelected);
		// Quitting a level opens no popup, unlike game start.
		Assert.Empty(Popups());
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensAndSocialButtonsFollowTheSignIn()
	{
		Show(MapMenu.ShowReason.PlayerStartsGame, false);

		Tap("Home");
		Assert.True(menu.menuController.isMainMenuShown);
		Tap("Settings");
		Assert.Equal(new[] { "Settings:Map" }, Popups());
		Tap("close");

		// Before a Facebook login is possible, Messages takes no input and the invite button is
		// hidden.
		Assert.False(MapScreen.Input(menu, "Messages"));
		Assert.False(menu.btnInvite.gameObject.activeSelf);
		// Once a login is possible but not done, both social buttons open the Facebook connect
		// popup, tagged with the button that asked.
		GSManager.Instance.SetFacebookLoginPossible(true);
		Tap("Messages");
		Assert.Equal(new[] { "FacebookConnect:Messages" }, Popups());
		Tap("close");
		Tap("FriendInvite");
		Assert.Equal(new[] { "FacebookConnect:FriendInvite" }, Popups());
		Tap("close");

		// After login, FriendInvite opens its own popup instead of the connect popup.
		GSManager.Instance.SetFacebookLoggedIn(true);
		Tap("Messages");
		Tap("close");
		Tap("FriendInvite");
		Assert.Equal(new[] { "FriendInvite" }, Popups());
		Tap("close");
		Assert.Empty(Popups());
	}

	[Fact]
	public void StarterPackButtonsFollowTheOffersAndOpenTheirPopups()
	{
		OfferManager.Instance.isStarterPackActive = true;
		Show(MapMenu.ShowReason.PlayerStartsGame, false);

		Tap("StarterPack");
		Assert.Equal(new[] { "StarterPack:User" }, Popups());
		Tap("close");

		// The expiry event hides the starter pack button even though the coin pack is active.
		OfferManager.Instance.isStarterPackActive = false;
		OfferManager.Instance.isCoinStarterPackActive = true;
		EventManager.StarterPackExpired(1);
		Assert.False(menu.btnStarterPack.gameObject.activeSelf);
		// The coin pack button is tapped only after four won levels, the finished tutorial and the
		// offer-ready event.
		Won(4);
		Data.isNinjaLevelsTutorialShowed = true;
		EventManager.OfferManagerReady();
		Tap("CoinStarterPack");
		Assert.Equal(new[] { "CoinStarterPack" }, Popups());
		Tap("close");

		// At twenty won levels the status change leaves the starter pack button hidden.
		Won(20);
		EventManager.StarterPackStatusChanged();
		Assert.False(menu.btnStarterPack.gameObject.activeSelf);
	}

	[Fact]
	public void CollectedEnergyIsUsedOnceWhenNoneIsLeft()
	{
		// Collected energy is moved into the energy item on show and the collected count reset to
		// zero.
		Data.collectedEnergyCount = 5;
		Show(MapMenu.ShowReason.PlayerStartsGame, false);
		Assert.Equal(5, Data.energyItem.count);
		Assert.Equal(0, Data.collectedEnergyCount);

		Data.collectedEnergyCount = 3;
		// A second show with the item still at 5 does not add the 3 newly collected.
		menu.ShowMap(-1, false, MapMenu.ShowReason.PlayerCompleteLevel);
		Assert.Equal(5, Data.energyItem.count);
	}
}
