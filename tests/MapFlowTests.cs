/*
 * Drives the map screen through the Fresh helpers. Each test seeds progress, events, news or
 * offers, shows the screen for a given reason and taps inputs. It then checks which popups open,
 * in what order, and how the level mode buttons and maps respond. The cases cover which popup wins
 * when several are due, popups that wait until the screen is ready, fallbacks when an event or
 * mode is unavailable, and reactions to EventManager and Map events.
 */
using UnityEngine;
using Xunit;

public class MapFlowTests : Fresh
{
	const string Main = Level.mainLevelSetName;
	/// <summary>
	/// One news item titled A, written with single quotes for the Response helper; it opens as the
	/// popup News:A.
	/// </summary>
	const string News = "{'news':[{'newsId':1,'title':'A'}]}";

	[Fact]
	public void NinjaUnlockedPopupComesFirstAndItsCloseStartsTheTutorialThatNinjaEnds()
	{
		// Level 1 finished in Casual with the Ninja tutorial unseen; news and a new starter pack
		// are also due, yet only the Ninja unlock popup opens.
		Won(1);
		SessionData(News);
		OfferManager.Instance.newStarterPackId = 7;
		Show(MapMenu.ShowReason.PlayerStartsGame);

		Assert.Equal(new[] { "LevelModeUnlocked:Ninja" }, Popups());
		// The Ninja button stays locked while its unlock popup is open; closing the popup marks
		// the tutorial seen, unlocks and highlights that button, and turns off Casual and home.
		Assert.False(ModeButton(Main, LevelMode.Ninja).isUnlocked);

		Tap("close");
		Assert.True(Data.isNinjaLevelsTutorialShowed);
		Assert.True(ModeButton(Main, LevelMode.Ninja).isUnlocked);
		Assert.True(ModeButton(Main, LevelMode.Ninja).isActive);
		Assert.False(ModeButton(Main, LevelMode.Casual).isActive);
		Assert.False(menu.btnHome.isActive);

		// Tapping Ninja ends the tutorial: the main map switches mode and home comes back, with no
		// popup left open.
		Tap("main Ninja");
		Assert.Equal(LevelMode.Ninja, menu.mainMap.levelMode);
		Assert.True(menu.btnHome.isActive);
		Assert.Empty(Popups());
	}

	[Fact]
	public void AJustUnlockedEventHoldsBackOtherPopupsAndUnlocksWithTheLevel()
	{
		// Level 4 is done, main Casual is just unlocked, and both events need level 5; the screen
		// opens no popup at all, news included.
		Won(4);
		Data.isNinjaLevelsTutorialShowed = true;
		Data.userData.justUnlockedLevels.Add(UserData.Key(Main, LevelMode.Casual));
		AddEvent("halloween", 5);
		AddEvent("xmas", 5);
		SessionData(News);
		Show(MapMenu.ShowReason.PlayerStartsGame);

		Assert.Empty(Popups());
		Assert.False(ModeButton("halloween", LevelMode.Casual).isUnlocked);

		// Unlocking level 5 of main Casual unlocks the buttons of both events in one call.
		EventManager.NewLevelUnlocked(Main, LevelMode.Casual, 5);
		Assert.True(ModeButton("halloween", LevelMode.Casual).isUnlocked);
		Assert.True(ModeButton("xmas", LevelMode.Casual).isUnlocked);

		// With no event list at all, the same call must not throw, since any exception fails the
		// test.
		Data.specialEvents = null;
		EventManager.NewLevelUnlocked(Main, LevelMode.Casual, 6);
	}

	/// <summary>
	/// After a completed level, its level popup, here level 1 of main Casual, opens in place of the
	/// news.
	/// </summary>
	[Theory]
	[InlineData(MapMenu.ShowReason.PlayerStartsGame, "News:A")]
	[InlineData(MapMenu.ShowReason.PlayerCompleteLevel, "Level:main:Casual:1")]
	public void NewsOpensOnGameStartButNotAfterACompletedLevel(MapMenu.ShowReason reason, string popup)
	{
		SessionData(News);
		Show(reason);
		Assert.Equal(new[] { popup }, Popups());
	}

	[Fact]
	public void ANewStarterPackOpensAndItsCloseUpdatesTheButtonAndInput()
	{
		// A new starter pack id opens the pack at game start and shows its button, with home off
		// while the popup is open.
		OfferManager.Instance.newStarterPackId = 7;
		Show(MapMenu.ShowReason.PlayerStartsGame);

		Assert.Equal(new[] { "StarterPack:Game" }, Popups());
		Assert.True(menu.btnStarterPack.gameObject.activeSelf);
		Assert.False(menu.btnHome.isActive);

		// The offer is marked inactive before the close, so closing hides the button and gives
		// home back.
		OfferManager.Instance.isStarterPackActive = false;
		Tap("close");
		Assert.False(menu.btnStarterPack.gameObject.activeSelf);
		Assert.True(menu.btnHome.isActive);
	}

	[Fact]
	public void TheWelcomeSocialPromptOpensOncePerSession()
	{
		// A Facebook login, one friend and a third launch are the conditions this test sets for
		// the welcome prompt.
		GSManager.Instance.SetFacebookLoggedIn(true);
		SocialManager.Instance.friendProfiles.Add(new SocialManager.FriendProfile());
		Data.gameLaunchCount = 3;
		Show(MapMenu.ShowReason.PlayerStartsGame);

		Assert.Equal(new[] { "FriendList:SendEnergy:Game" }, Popups());
		// The show time is stored as current GMT seconds, within five seconds of now.
		Assert.InRange(Ixtefen.Utils.GetGMTInSeconds() - Data.welcomeSocialPopupLastShowTime, 0, 5);

		Tap("close");
		// Even with the last show time cleared, a second ShowMap in the same session opens
		// nothing, because the per-session flag is reset only by Fresh between tests.
		Data.welcomeSocialPopupLastShowTime = 0;
		menu.ShowMap(-1, false, MapMenu.ShowReason.PlayerStartsGame);
		Assert.Empty(Popups());
	}

	[Fact]
	public void LevelModeButtonsSwitchMaps()
	{
		Won(1);
		Data.isNinjaLevelsTutorialShowed = true;
		AddEvent("halloween", 1);
		// Popups at start are turned off, so only the buttons are under test.
		Show(MapMenu.ShowReason.PlayerStartsGame, false);

		Tap("main Ninja");
		Assert.Equal(LevelMode.Ninja, menu.mainMap.levelMode);
		// The choice is saved in DataManager as well as shown on the map.
		Assert.Equal(LevelMode.Ninja, Data.currentLevelMode);
		Assert.True(ModeButton(Main, LevelMode.Ninja).isSelected);

		// Tapping the mode that is already selected must leave the map as it is, so the marker 99
		// survives.
		menu.mainMap.shownLevel = 99;
		Tap("main Ninja");
		Assert.Equal(99, menu.mainMap.shownLevel);

		// An event's button hides the main map and makes that event the current level set; main
		// Casual brings the main map back.
		Tap("halloween Casual");
		Assert.False(menu.mainMap.gameObject.activeSelf);
		Assert.Equal("halloween", Data.currentLevelSetName);
		Tap("main Casual");
		Assert.True(menu.mainMap.gameObject.activeSelf);
		Assert.Equal(LevelMode.Casual, menu.mainMap.levelMode);
		Assert.Empty(Popups());
	}

	[Fact]
	public void AnUnavailableModeOpensItsRequirementsAndAnEndedEventFallsBackToTheMainMap()
	{
		// The saved current set is an event that ended a second ago, so the screen falls back to
		// the main map in Casual.
		Data.currentLevelSetName = "gone";
		AddEvent("gone", 1, true, -1);
		Show(MapMenu.ShowReason.PlayerQuitLevel, false);
		Assert.True(menu.mainMap.gameObject.activeSelf);
		Assert.Equal(LevelMode.Casual, menu.mainMap.levelMode);

		// Ninja is not unlocked here, so its tap opens the requirements popup and leaves the map
		// in Casual.
		Tap("main Ninja");
		Assert.Equal(new[] { "LevelModeRequirements:main:Ninja" }, Popups());
		Assert.Equal(LevelMode.Casual, menu.mainMap.levelMode);

		// With no event list at all, the screen must also end on the main map.
		Data.specialEvents = null;
		Show(MapMenu.ShowReason.PlayerQuitLevel, false);
		Assert.True(menu.mainMap.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void NewsArrivingLaterOpensOnAnIdleMapOrOnceItIsReady(bool idle)
	{
		// Shown without popups at start; when idle is false no frame has run yet when the news
		// arrives.
		menu = MapScreen.Build();
		menu.ShowMap(-1, false, MapMenu.ShowReason.PlayerCompleteLevel);
		if (idle)
		{
			Engine.RunFrame();
		}

		// After a frame has run, the news opens as soon as it arrives; otherwise it waits and
		// opens on the next frame.
		SessionData(News);
		Assert.Equal(idle ? new[] { "News:A" } : new string[0], Popups());
		Engine.RunFrame();
		Assert.Equal(new[] { "News:A" }, Popups());
	}

	[Fact]
	public void ReactsToTheUserLevelsEventArtBackKeyAndMapActions()
	{
		// An event without art, which gets no button until art arrives.
		AddEvent("halloween", 1, false);
		Show(MapMenu.ShowReason.PlayerStartsGame);

		// The first back press leaves the main menu hidden; after the close and a finished map
		// action, the same key shows it.
		EventManager.PhysicalBackButtonPressed();
		Assert.False(menu.menuController.isMainMenuShown);
		Tap("close");

		// A map action turns off home and the dashboard, and its end brings the dashboard back.
		Map.MapActionStart();
		Assert.False(menu.btnHome.isActive);
		Assert.False(menu.dashboard.isActive);
		Map.MapActionDidFinish();
		Assert.True(menu.dashboard.isActive);
		EventManager.PhysicalBackButtonPressed();
		Assert.True(menu.menuController.isMainMenuShown);

		Assert.Null(ModeButton("halloween", LevelMode.Casual));
		// Giving the event art and raising SpecialEventAssetChanged adds its button, already
		// unlocked because its minimum level is 1.
		Data.GetSpecialEvent("halloween").assetBundle = MapScreen.EventArt();
		EventManager.SpecialEventAssetChanged("halloween");
		Assert.True(ModeButton("halloween", LevelMode.Casual).isUnlocked);

		// A level status change updates the buttons from the new data: level 1 done with the
		// tutorial seen unlocks Ninja.
		Won(1);
		Data.isNinjaLevelsTutorialShowed = true;
		EventManager.AnyOfUserLevelStatusChanged();
		Assert.True(ModeButton(Main, LevelMode.Ninja).isUnlocked);

		// A changed user whose data is set to Ninja switches the main map to Ninja.
		Data.userData = new UserData { currentLevelMode = LevelMode.Ninja };
		EventManager.UserChanged("p2", Data.userData);
		Assert.Equal(LevelMode.Ninja, menu.mainMap.levelMode);
	}

	[Fact]
	public void EventButtonsGoWithTheirEvents()
	{
		// Clearing the events and raising a status change removes the buttons of both events.
		AddEvent("a", 1);
		AddEvent("b", 1);
		Show(MapMenu.ShowReason.PlayerStartsGame, false);
		Assert.NotNull(ModeButton("b", LevelMode.Casual));
		Data.specialEvents.Clear();
		EventManager.AnyOfUserLevelStatusChanged();
		Assert.Null(ModeButton("a", LevelMode.Casual));
		Assert.Null(ModeButton("b", LevelMode.Casual));
	}
}
