/*
 * Runs the level-map screen. The public ShowMap picks at most one startup popup, in this priority:
 * the ninja-mode unlock, then a just-unlocked special event, then news, then a starter pack, then
 * the welcome social prompt. It then lays out the side buttons and shows either the main map or a
 * special-event map built from a prefab. Button input stays off until the shown map calls
 * OnMapReady. That callback fires any queued news or starter pack popup, or else turns input back
 * on. Shared fields carry the popup states, tutorial mode and the current selection between
 * ShowMap, the ready callback and the static-event handlers subscribed in OnEnable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;
using GameSparks.Api.Responses;

/// <summary>
/// Main map container class that uses 2 sub-Map classes for Main (casual and ninja) and special level set maps
/// </summary>
public class MapMenu : MonoBehaviour
{
	// Type of reason to open map showed to player
	public enum ShowReason
	{
		/// <summary>
		/// PlayerStartsGame alone allows the button slide-in animation, the welcome social popup
		/// and the animated level-mode tabs. News is considered only for PlayerStartsGame and
		/// PlayerQuitLevel.
		/// </summary>
		PlayerStartsGame,
		PlayerCompleteLevel,
		PlayerQuitLevel,
	}

	/// <summary>
	/// None means nothing is pending. WillOpen means the popup waits for OnMapReady. Fired means
	/// its delayed coroutine has started. ShowNewsPopup and ShowStarterPackPopup set the state back
	/// to None once the popup is really shown.
	/// </summary>
	private enum PopupOpenStatus
	{
		None,
		WillOpen,
		Fired,
	}

	/// <summary>
	/// Static, so it outlives any one MapMenu instance. It is set only after the login and
	/// friend-list checks pass, so the launch-count and interval test runs at most once per
	/// session.
	/// </summary>
	private static bool welcomeSocialPopupCheckedAtThisSession = false;

	[Header("Linked Objects")]
	public AssetManager assetManager;
	public Dashboard dashboard;
	public MenuController menuController;
	public Map mainMap;
	public Button btnHome;
	public Button btnSettings;
	public FriendInviteButton btnInvite;
	public MessagesButton btnMessages;
	public StarterPackButton btnStarterPack;
	public LevelModeButtonController levelModeButtonCtrl;
	
	[Header("Sprites")]
	public Sprite spriteCasualLevelButtonOn;
	public Sprite spriteCasualLevelButtonOff;
	public Sprite spriteNinjaLevelButtonOn;
	public Sprite spriteNinjaLevelButtonOff;
	
	[Header("Prefab")]
	public GameObject eventMapPrefab;
	
	private DataManager dataManager;
	private OfferManager offerManager;
	private SocialManager socialManager;
	private GSManager gsManager;
	
	/// <summary>
	/// Cleared at the start of the public ShowMap and set by OnMapReady. OnNewsDataUpdated uses it
	/// to choose between opening news now and queueing it.
	/// </summary>
	private bool isMapReady;
	/// <summary>
	/// Guards mainMap.InitMap so that it runs once. Later calls only use SetMap or ChangeLevelMode.
	/// </summary>
	private bool isMainMapInited;
	private EventMap eventMap;
	private TutorialMapNinjaMode ninjaModeTutorial;
	/// <summary>
	/// While true, no other startup popup is queued, OnMapReady leaves input disabled, and the
	/// Ninja tab is kept locked in UpdateLevelModeButtons.
	/// </summary>
	private bool isTutorialModeEnabled;
	private bool isCollectedEnergyAnimPlaying;
	private bool isPopupLayerVisible;
	private PopupOpenStatus starterPackPopupOpenStatus;
	private PopupOpenStatus newsPopupOpenStatus;
	private bool isAnyNewsShowed;
	/// <summary>
	/// Set to the inverse of the final allowPopupAtStart in ShowMap. News arriving later through
	/// OnNewsDataUpdated may open only when the start-up call did not let the map show its own
	/// popup.
	/// </summary>
	private bool canOpensNewsPopupInIdle;
	/// <summary>
	/// Both selected fields change only on a successful private ShowMap. They are null/default
	/// before the first map is shown.
	/// </summary>
	private string selectedLevelSetName;
	private LevelMode selectedLevelMode;
	/// <summary>
	/// Recomputed on every public ShowMap. UpdateLevelModeButtons uses it to give a just-unlocked
	/// event tab the locked look.
	/// </summary>
	private List<string> unlockedSpecialEvents;
	
	#region Public Methods
	
	/// <summary>
	/// Caches the manager singletons, and reloads game data outside the editor when the config flag
	/// asks for it. It registers OnMapReady by name with the main map. The starter pack button is
	/// hidden so that UpdateStarterPackButtons first sees PackType.None and slides the button in.
	/// </summary>
	private void Awake()
	{
		dataManager = DataManager.Instance;
		offerManager = OfferManager.Instance;
		socialManager = SocialManager.Instance;
		gsManager = GSManager.Instance;
		
		if ( iSlash.Config.LOAD_DATA_FROM_DOCUMENTS && !Application.isEditor )
		{
			dataManager.UpdateGameData();
		}
		
		mainMap.SetMapReadyCallback( gameObject, "OnMapReady" );
		
		btnStarterPack.gameObject.SetActive( false );
	}
	
	public void ShowMap( int levelToShow, bool allowPopupAtStart, ShowReason showReason )
	{
		isMapReady = false;
		isTutorialModeEnabled = false;
		
		// Has any special event unlocked?
		unlockedSpecialEvents = GetJustUnlockedSpecialEvents();
		
		// Setting map
		string levelSetName = dataManager.currentLevelSetName;
		// The current set and mode are read before the private ShowMap, which may replace them,
		// for example when an event has ended.
		LevelMode levelMode = dataManager.currentLevelMode;
		bool startSpecialEvent = false;
		
		// Input stays off until OnMapReady. A tutorial or a popup may keep it off longer.
		SetInputEnabled( false );

		// Ninja level tutorial if the first level won on casual mode
		if ( levelMode == LevelMode.Casual
			&& dataManager.IsLevelModeAvailable( Level.mainLevelSetName, LevelMode.Ninja )
			&& !dataManager.isNinjaLevelsTutorialShowed
		)
		{
			// Applies only when the player is on Casual, Ninja has become available and the
			// tutorial flag is still false. That flag is set only in StartNinjaModeTutorialAction,
			// so this popup keeps being offered until then. The coroutine disables input again
			// before its 0.5 s wait.
			StartCoroutine( ShowLevelModeUnlockedPopup( LevelMode.Ninja, 0.5f ) );
			isTutorialModeEnabled = true;
			allowPopupAtStart = false;
		}

		// Special event unlocked?
		if ( unlockedSpecialEvents != null && unlockedSpecialEvents.Count > 0 )
		{
			// Only suppresses the lower-priority popups here. How the event tab itself looks is
			// decided later, in UpdateLevelModeButtons.
			startSpecialEvent = true;
			allowPopupAtStart = false;
		}

		// News?
		if ( !isTutorialModeEnabled && !startSpecialEvent )
		{
			if (showReason == ShowReason.PlayerStartsGame || showReason == ShowReason.PlayerQuitLevel)
			{
				if (NewsManager.Instance.ShouldShowNews())
				{
					// The news popup is not opened here. OnMapReady opens it once the map reports
					// ready.
					newsPopupOpenStatus = PopupOpenStatus.WillOpen;
					allowPopupAtStart	= false;
				}
			}
		}
		
		// Coins starter pack?
		if ( !isTutorialModeEnabled && !startSpecialEvent && newsPopupOpenStatus == PopupOpenStatus.None )
		{
			// -1 means there is no new pack. The chosen id is stored on OfferManager before the
			// popup is queued for OnMapReady.
			int starterPackId = offerManager.GetNewStarterPackId();
			if (starterPackId != -1)
			{
				offerManager.SetCurrentStarterPackId( starterPackId );
				starterPackPopupOpenStatus = PopupOpenStatus.WillOpen;
				allowPopupAtStart = false;
			}
		}

		// Welcome social popup?
		if ( showReason == ShowReason.PlayerStartsGame
			&& newsPopupOpenStatus == PopupOpenStatus.None
			&& starterPackPopupOpenStatus == PopupOpenStatus.None
			&& !isTutorialModeEnabled
			&& !startSpecialEvent
			&& CanShowWelcomeSocialPopup()
		)
		{
			// CanShowWelcomeSocialPopup is evaluated last in the condition, so its
			// once-per-session flag is set only when every other check has passed. This popup
			// opens immediately rather than being queued. The stamped time starts the interval
			// measured on later launches.
			ShowSendEnergyToFriendPopup("Game"); // Ignore close and done action
			dataManager.welcomeSocialPopupLastShowTime = Ixtefen.Utils.GetGMTInSeconds();
			allowPopupAtStart = false;
		}
		
		// May start the collected-energy animation when the energy count is zero;
		// CheckCollectedEnergy explains the guards.
		CheckCollectedEnergy();
		
		// Buttons are positioned before the map is shown. Their slide-in tweens run only for
		// PlayerStartsGame.
		ShowUI( showReason, isTutorialModeEnabled );
		
		// forceInit true makes the private ShowMap rebuild the map even when the level set is
		// unchanged, so SetMap always receives the final allowPopupAtStart.
		ShowMap( levelSetName, levelMode, levelToShow, allowPopupAtStart, true );

		// Example: with no tutorial, event, news or pack, allowPopupAtStart stays true and idle
		// news is blocked. If any of them cleared it, idle news is allowed.
		canOpensNewsPopupInIdle = !allowPopupAtStart;
								
		// Each ShowReason maps to its own ad location. Whether an ad appears is decided by
		// AdManager.ShouldShowAdInLocation.
		AdManager adManager = AdManager.Instance;
		if ( showReason == ShowReason.PlayerStartsGame )
		{
			if ( adManager.ShouldShowAdInLocation( AdManager.AdLocation.Map ) )
			{
				adManager.ShowAdInLocation( AdManager.AdLocation.Map, null );
			}
		}
		else if ( showReason == ShowReason.PlayerCompleteLevel )
		{
			if ( adManager.ShouldShowAdInLocation( AdManager.AdLocation.LevelComplete ) )
			{
				adManager.ShowAdInLocation( AdManager.AdLocation.LevelComplete, null );
			}
		}
		else if ( showReason == ShowReason.PlayerQuitLevel )
		{
			if ( adManager.ShouldShowAdInLocation( AdManager.AdLocation.LevelQuit ) )
			{
				adManager.ShowAdInLocation( AdManager.AdLocation.LevelQuit, null );
			}
		}

		// Tabs animate in only when the game starts. On other reasons they are updated in place.
		UpdateLevelModeButtons( showReason == ShowReason.PlayerStartsGame );
	}

	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Shows map
	/// </summary>
	/// <returns>False if event map creation failed (event ended) and default map is shown</returns>
	private bool ShowMap( string levelSetName, LevelMode levelMode, int levelToShow, bool allowPopupAtStart, bool forceInit = false )
	{
		// There are two paths. When forced or when the set changes, the map is rebuilt or swapped.
		// When the set is unchanged, only the mode of the current map changes. Example: the
		// selection is main/Casual and the call asks for main/Ninja without force. That takes the
		// else branch, calls mainMap.ChangeLevelMode(Ninja) and records Ninja. It returns false
		// only when an event map could not be created.
		bool eventFailed = false;
		
		if ( forceInit || selectedLevelSetName != levelSetName )
		{
			if ( levelSetName != Level.mainLevelSetName )
			{
				// A cached event map is reused only for the same set. A map for another event is
				// destroyed first.
				if ( eventMap != null && eventMap.levelSetName != levelSetName )
				{
					Destroy( eventMap.gameObject );
					eventMap = null;
				}
				
				if ( eventMap == null )
				{
					eventMap = CreateSpecialEventMap( levelSetName, levelMode );
				}
				else
				{
					eventMap.gameObject.SetActive( true );
				}
				
				// Creation returns null when the event data is missing or Init fails. The code
				// then falls back to main/Casual, and the block below shows the main map.
				if ( eventMap != null )
				{
					mainMap.gameObject.SetActive( false );
					eventMap.SetMap( levelMode, levelToShow, allowPopupAtStart );
				}
				else
				{
					// Event has ended
					levelSetName = Level.mainLevelSetName;
					levelMode = LevelMode.Casual;
					eventFailed = true;
				}
			}
			
			// Reached both when the main set is requested and after an event fails. On a failure
			// the main map is shown, but the selection is not written.
			if ( levelSetName == Level.mainLevelSetName )
			{
				if ( eventMap != null )
				{
					eventMap.gameObject.SetActive( false );
				}

				mainMap.gameObject.SetActive( true );

				// InitMap runs once, with the set and mode of the first call. Later calls rely on
				// SetMap to switch the mode.
				if ( !isMainMapInited )
				{
					mainMap.InitMap( levelSetName, levelMode, assetManager );
					isMainMapInited = true;
				}
				
				mainMap.SetMap( levelMode, levelToShow, allowPopupAtStart );
			}
		}
		else
		{
			// The set is unchanged, so the map already on screen only switches its mode, without
			// SetMap or a popup.
			if ( levelSetName == Level.mainLevelSetName ) 
			{
				mainMap.ChangeLevelMode( levelMode );
			}
			else
			{
				if ( eventMap == null )
				{
					eventMap = CreateSpecialEventMap( levelSetName, levelMode ); 
					
					if ( eventMap == null )
					{
						eventFailed = true;
					}
				}
				else
				{
					eventMap.ChangeLevelMode( levelMode );
				}
			}
		}
		
		// Only a success updates both the local selection and DataManager. A failed event leaves
		// the previous set and mode recorded.
		if ( !eventFailed )
		{
			this.dataManager.currentLevelSetName = selectedLevelSetName = levelSetName;
			this.dataManager.currentLevelMode = selectedLevelMode = levelMode;
		}
		
		return !eventFailed;
	}
	
	/// <summary>
	/// Creates special event map
	/// </summary>
	/// <param name="eventName">Special event name</param>
	/// <returns>Created event map component. Null if special event data is missing or any other error occurs</returns>
	private EventMap CreateSpecialEventMap( string eventName, LevelMode levelMode )
	{
		// Returns null when no data exists for the name. Otherwise the prefab instance is parented
		// under this object and given the same OnMapReady callback, so an event map also
		// re-enables input. An instance whose Init fails is destroyed and null is returned.
		SpecialEventData eventData = dataManager.GetSpecialEvent( eventName );
		if ( eventData != null ) 
		{
			EventMap map = ( Instantiate( eventMapPrefab ) as GameObject ).GetComponent<EventMap>();
			map.name = "Map " + eventData.eventName;
			map.transform.parent = transform;
			map.transform.position = Vector3.zero;
			
			map.SetMapReadyCallback( gameObject, "OnMapReady" );
			if ( map.Init( eventData, levelMode, assetManager, Camera.main.GetComponent<CC_GradientRamp>() ) )
			{
				return map;
			}
			else
			{
				Destroy( map.gameObject );
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Opens at most one popup per ready signal, with news winning over the starter pack. Each
	/// popup's coroutine disables input again. After that, input is turned back on by other
	/// handlers such as OnPopupLayerInvisible.
	/// </summary>
	private void OnMapReady()
	{
		isMapReady = true;
		
		if ( newsPopupOpenStatus == PopupOpenStatus.WillOpen )
		{
			newsPopupOpenStatus = PopupOpenStatus.Fired;
			StartCoroutine( ShowNewsPopup( 0.5f ) );
		}
		else if ( starterPackPopupOpenStatus == PopupOpenStatus.WillOpen )
		{
			starterPackPopupOpenStatus = PopupOpenStatus.Fired;
			StartCoroutine( ShowStarterPackPopup( 0.5f, "Game" ) );
		}
		else if ( !isTutorialModeEnabled )
		{
			SetInputEnabled(true);
		}
	}

	/// <summary>
	/// Fails early, without using up the session check, when there is no Facebook login or no
	/// friends, so a later ShowMap can try again. Example: the setting is 3 launches, there are 5
	/// launches, and the interval is 86400 s. The last show was 90000 s ago, so 90000 &gt;= 86400
	/// and the result is true.
	/// </summary>
	private bool CanShowWelcomeSocialPopup()
	{
		if ( welcomeSocialPopupCheckedAtThisSession || !gsManager.IsFacebookLoggedIn() )
		{
			return false;
		}

		List<SocialManager.FriendProfile> friendProfiles = socialManager.friendProfiles;
		if ( friendProfiles == null || friendProfiles.Count == 0 )
		{
			return false;
		}

		welcomeSocialPopupCheckedAtThisSession = true;

		BasicGameSettings settings = dataManager.basicSettings;
		if ( dataManager.gameLaunchCount >= settings.welcomeSocialPopupLaunchesUntilPrompt )
		{
			return ( Ixtefen.Utils.GetGMTInSeconds() - dataManager.welcomeSocialPopupLastShowTime >= settings.welcomeSocialPopupSecondsBetweenPrompts );
		}

		return false;
	}

	/// <summary>
	/// Opens the friend list in send-energy mode, tagged with the referer string. Its close and
	/// done actions are not tracked here.
	/// </summary>
	private void ShowSendEnergyToFriendPopup(string refererInfo)
	{
		Popup popup = PopupManager.CreateFriendList( FriendListContent.ActionType.SendEnergy, null, refererInfo );
		popup.Show(true, true);
	}

	/// <summary>
	/// Example: orthoScreenWidth 10 and a margin of 0.3 give a half width of 5 and an inset of 4.7.
	/// The settings button sits at 4.7 minus its half width. Home ends at -4.7 plus its half width.
	/// Its start, -(5 + half width), is just off the left edge, and HOTween.From animates from
	/// there. Messages starts after 0.05 s, Home after 0.15 s and Invite after 0.25 s.
	/// </summary>
	private void ShowUI( ShowReason reason, bool isNinjaTutorialEnabled )
	{
		bool isTabButtonAnimAllowed = reason == ShowReason.PlayerStartsGame;
		
		// Main menu button
		float screenRadiusX = Device.orthoScreenWidth * 0.5f;
		float buttonScreenDistance = screenRadiusX - iSlash.Config.uiContentMargin;

		Vector3 levelModeButtonPosition = levelModeButtonCtrl.transform.position;
		// The level-mode tab controller is anchored exactly at the right screen edge, without the
		// margin.
		levelModeButtonPosition.x = screenRadiusX;
		levelModeButtonCtrl.transform.position = levelModeButtonPosition;

		// Menu button
		Vector3 menuButtonPos = btnSettings.transform.position;
		menuButtonPos.x = buttonScreenDistance - btnSettings.size.x * 0.5f;
		btnSettings.transform.position = menuButtonPos;
		
		// Home button
		float homeButtonHalfWidth = btnHome.size.x * 0.5f;
		float msgButtonHalfWidth = btnMessages.size.x * 0.5f;
		
		Vector3 btnPos = btnHome.transform.position;
		btnPos.x = -( screenRadiusX + homeButtonHalfWidth );
		
		Vector3 endPosition = btnPos;
		endPosition.x = -buttonScreenDistance + homeButtonHalfWidth;		
		btnHome.transform.position = endPosition;
		
		if ( isTabButtonAnimAllowed )
		{
			HOTween.From( btnHome.transform, 0.25f, new TweenParms().Delay( 0.15f ).Prop( "position", btnPos ).Ease( EaseType.EaseOutSine ) );	
		}
		
		// Messages button
		endPosition.x += 0.05f + homeButtonHalfWidth + msgButtonHalfWidth;
		btnMessages.transform.position = endPosition;
		
		if ( isTabButtonAnimAllowed )
		{
			HOTween.From( btnMessages.transform, 0.25f, new TweenParms().Delay( 0.05f ).Prop( "position", btnPos ).Ease( EaseType.EaseOutSine ) );
		}
		
		// FriendInvite button
		float friendBtnHalfWidth = btnInvite.size.x * 0.5f;
		Vector3 friendBtnStartPos = btnPos;
		// Invite's start point is raised by a gap built from the button widths, and its x lines up
		// with the left margin. It slides in from that raised, off-screen spot.
		friendBtnStartPos.y += 0.05f + homeButtonHalfWidth + friendBtnHalfWidth;
		
		Vector3 friendBtnEndPos  = friendBtnStartPos;
		friendBtnEndPos.x = -buttonScreenDistance + friendBtnHalfWidth;
		btnInvite.transform.position = friendBtnEndPos;
		
		if ( isTabButtonAnimAllowed )
		{
			HOTween.From( btnInvite.transform, 0.25f, new TweenParms().Delay( 0.25f ).Prop( "position", friendBtnStartPos ).Ease( EaseType.EaseOutSine ) );
		}
		
		UpdateStarterPackButtons();
		UpdateSocialButtons();
	}

	/// <summary>
	/// Adds the main tabs if missing and refreshes the Ninja lock. It drops tabs for events no
	/// longer in the data and adds tabs for active events that lack one. Each new tab receives the
	/// inverse of withAnimation as its AddButton argument.
	/// </summary>
	private void UpdateLevelModeButtons( bool withAnimation = true )
	{
		// Default main level and mode buttons

		LevelModeButton casualButton = levelModeButtonCtrl.GetButton( Level.mainLevelSetName, LevelMode.Casual );
		if ( casualButton == null )
		{
			levelModeButtonCtrl.AddButton( Level.mainLevelSetName, LevelMode.Casual, true, !withAnimation, spriteCasualLevelButtonOn, spriteCasualLevelButtonOff );
		}
		
		LevelModeButton ninjaButton = levelModeButtonCtrl.GetButton( Level.mainLevelSetName, LevelMode.Ninja );
		if ( ninjaButton == null )
		{
			levelModeButtonCtrl.AddButton( Level.mainLevelSetName, LevelMode.Ninja, ( !isTutorialModeEnabled && dataManager.IsLevelModeAvailable( Level.mainLevelSetName, LevelMode.Ninja ) ), !withAnimation, spriteNinjaLevelButtonOn, spriteNinjaLevelButtonOff );
		}
		else
		{
			// Ninja stays locked during tutorial mode, even when the data says the mode is
			// available.
			ninjaButton.Unlocked( ( !isTutorialModeEnabled && dataManager.IsLevelModeAvailable( Level.mainLevelSetName, LevelMode.Ninja ) ) );
		}

		// Remove old special event buttons
		List<SpecialEventData> events = dataManager.specialEvents;
		List<LevelModeButton> buttons = levelModeButtonCtrl.buttons;
		// Walks backwards so that buttons removed from the controller's list do not shift entries
		// not yet visited. Event tabs are always keyed with Casual, so that is the key used for
		// removal.
		for(int i = buttons.Count - 1; i >= 0; i--)
		{
			LevelModeButton button = buttons[i];
			string eventSetName = button.levelSetName;
			// The main set is never removed. An event tab goes when the event list is null or has
			// no entry with that name.
			if ( eventSetName != Level.mainLevelSetName && ( events == null || events.Find(x => x.eventName == eventSetName) == null ) )
			{
				levelModeButtonCtrl.RemoveButton( eventSetName, LevelMode.Casual );
			}
		}

		// Add new special event buttons

		if ( events != null )
		{
			foreach ( SpecialEventData data in events )
			{
				if (data.isActive)
				{
					string eventSetName = data.eventName;
					LevelMode eventMode = LevelMode.Casual;
					LevelModeButton eventButton = levelModeButtonCtrl.GetButton( eventSetName, LevelMode.Casual );

					if ( eventButton == null )
					{
						AssetBundle bundle = data.assetBundle;
						if ( bundle != null)
						{
							Sprite spriteTabOn = bundle.LoadAsset<Sprite>("map_tab");
							if (spriteTabOn != null)
							{
								// A tab shows its off sprite when the mode is not yet available or
								// the event was just unlocked. If the bundle has no map_tab_off
								// sprite, no tab is added.
								if ( !dataManager.IsLevelModeAvailable( eventSetName, LevelMode.Casual ) || ( unlockedSpecialEvents != null && unlockedSpecialEvents.Contains(eventSetName) ) )
								{
									Sprite spriteTabOff = bundle.LoadAsset<Sprite>("map_tab_off");
									if ( spriteTabOff != null)
									{
										eventButton = levelModeButtonCtrl.AddButton( eventSetName, eventMode, false, !withAnimation, spriteTabOn, spriteTabOff );
									}
								}
								else
								{
									// An unlocked event tab uses the on sprite for both of its
									// states.
									eventButton = levelModeButtonCtrl.AddButton( eventSetName, eventMode, true, !withAnimation, spriteTabOn, spriteTabOn );
								}
								
								if ( eventButton != null )
								{
									// The NEW badge shows while the user has not played that event
									// set in Casual mode.
									eventButton.SetEndTime( data.endTime );
									eventButton.SetNewBadgeVisible( !dataManager.userData.IsLevelSetPlayed( eventSetName, eventMode ) );
								}
							}
						}
					}
				}
			}
		}
		
		// The selection is reapplied after the adds and removals. The tabs are revealed only on
		// the animated path.
		levelModeButtonCtrl.SetButtonSelected ( selectedLevelSetName, selectedLevelMode, withAnimation, false );
		if ( withAnimation )
		{
			levelModeButtonCtrl.ShowButtons(true);
		}
	}

	/// <summary>
	/// Applies only while the player is on the main set and its current level was just unlocked.
	/// Example: the current level is 12. An active event with minLevel 12 is listed, but one with
	/// minLevel 10 is not. The result can be an empty list rather than null, and ShowMap's Count
	/// check covers both cases.
	/// </summary>
	private List<string> GetJustUnlockedSpecialEvents()
	{
		// Did any special event unlocked with last data update?

		LevelMode levelMode = dataManager.currentLevelMode;
		if ( dataManager.currentLevelSetName != Level.mainLevelSetName || !dataManager.IsCurrentLevelJustUnlocked( Level.mainLevelSetName, levelMode ) )
		{
			return null;
		}
		
		List<SpecialEventData> events = dataManager.specialEvents;
		if ( events != null && events.Count > 0 )
		{
			int unlockedLevel = dataManager.GetCurrentLevel( Level.mainLevelSetName, levelMode );
			List<string> unlockedEvents = new List<string>();
			
			foreach ( SpecialEventData data in events )
			{
				if ( data.isActive && data.minLevel == unlockedLevel )
				{
					unlockedEvents.Add( data.eventName );
				}
			}
			
			return unlockedEvents;
		}

		return null;
	}
	
	private void UpdateSocialButtons()
	{
		// Both social buttons show when Facebook is logged in or a login is possible, and hide
		// otherwise.
		if (gsManager.IsFacebookLoggedIn() || gsManager.IsFacebookLoginPossible())
		{
			btnMessages.gameObject.SetActive(true);
			btnInvite.gameObject.SetActive(true);
		}
		else
		{
			btnMessages.gameObject.SetActive(false);
			btnInvite.gameObject.SetActive(false);
		}      
	}

	/// <summary>
	/// The flag is set before the coroutine starts, so handlers running in the meantime already
	/// treat the map as being in tutorial mode.
	/// </summary>
	private void StartNinjaModeTutorial()
	{
		isTutorialModeEnabled = true;

		StartCoroutine( StartNinjaModeTutorial(0) );
	}
	
	/// <summary>
	/// Blocks the side buttons, map input and dashboard. It then activates and unlocks only the
	/// Ninja tab, so the tutorial can point at it.
	/// </summary>
	private IEnumerator StartNinjaModeTutorial( float delay )
	{
		yield return new WaitForSeconds( delay );

		SetInputEnabled( false );
		mainMap.SetInputEnabled( false );
		dashboard.SetActive( false );
		
		levelModeButtonCtrl.SetButtonActive( Level.mainLevelSetName, LevelMode.Ninja, true );
		levelModeButtonCtrl.UnlockButton( Level.mainLevelSetName, LevelMode.Ninja );
		
		StartCoroutine( StartNinjaModeTutorialAction( 1 ) );
	}
	
	private IEnumerator StartNinjaModeTutorialAction( float delay )
	{
		yield return new WaitForSeconds( delay );
		
		// Marking the tutorial shown stops ShowMap from offering the ninja unlock popup again.
		dataManager.isNinjaLevelsTutorialShowed = true;
		ninjaModeTutorial = ( Instantiate( assetManager.GetGameObject("Tutorial Ninja Mode") ) as GameObject ).GetComponent<TutorialMapNinjaMode>();

		ninjaModeTutorial.Init( levelModeButtonCtrl.GetButton( Level.mainLevelSetName, LevelMode.Ninja ).transform.position, Camera.main );
		
		AnalyticsManager.LogEvent( "Tutorial:NinjaMode:Start" );
	}
	
	private void StopNinjaModeTutorial()
	{
		// Returns without clearing isTutorialModeEnabled when no tutorial object exists. In that
		// case the flag is reset only by the next public ShowMap.
		if ( ninjaModeTutorial == null )
		{
			return;
		}
		
		isTutorialModeEnabled = false;
		ninjaModeTutorial.Hide();
		ninjaModeTutorial = null;
		
		AnalyticsManager.LogEvent("Tutorial:NinjaMode:Complete");
	}
	
	private void UpdateStarterPackButtons()
	{
		// Is currently showed starter pack active or expired
		OfferManager.PackType currentShowedPackType = btnStarterPack.gameObject.activeSelf ? btnStarterPack.packType : OfferManager.PackType.None;
		
		OfferManager.PackType activePackType = OfferManager.PackType.None;
		// The regular starter pack takes precedence. The coin pack badge appears only inside its
		// level range. Example: with badgeMinLevel 5 and badgeMaxLevel 20, highest level 3 shows
		// nothing and level 12 shows the coin pack.
		if ( offerManager.isStarterPackActive )
		{
			activePackType = OfferManager.PackType.StarterPack;
		}
		else if ( offerManager.isCoinStarterPackActive )
		{
			int level = dataManager.HighestCurrentLevelInAllModes( Level.mainLevelSetName );
			CoinStarterPackSettings settings = dataManager.coinStaterPackSettings;
			
			if ( settings.badgeMinLevel <= level && settings.badgeMaxLevel >= level )
			{
				activePackType = OfferManager.PackType.CoinStaterPack;
			}
		}
		
		if ( currentShowedPackType == OfferManager.PackType.None && activePackType != OfferManager.PackType.None )
		{
			ShowStarterPackButton( activePackType );
		}
		else if ( currentShowedPackType != OfferManager.PackType.None && currentShowedPackType != activePackType )
		{
			HideStarterPackButton();
		}
	}
	
	private void ShowStarterPackButton( OfferManager.PackType packType )
	{
		if ( !btnStarterPack.gameObject.activeSelf )
		{
			float screenHalfX = Device.orthoScreenWidth * 0.5f;
			float screenHalfY = Device.orthoScreenHeight * 0.5f;
	
			Transform buttonTransform = btnStarterPack.transform;
			// Picks the bounce drop for about three rolls in ten and the side slide otherwise.
			bool bounceButtonType = UnityEngine.Random.Range( 0f, 10f ) <= 3f;

			if ( bounceButtonType )
			{
				Vector3 position = new Vector3( -screenHalfX + iSlash.Config.uiContentMargin + 0.65f, screenHalfY + 0.5f, 0 );
				
				// The drop starts 2 units above the top-edge point. The steps −4.25, +0.2, −0.1,
				// +0.05 and −0.02 add up to −2.12 from that point. It therefore settles at
				// screenHalfY − 1.62, the same y as the slide-in path.
				position.y += 2f;
				buttonTransform.localPosition = position;
				
				position.y -= 4.25f;
				Tweener tweener1 = HOTween.To( buttonTransform, 0.15f, new TweenParms().Prop("localPosition", position ) );

				position.y += 0.2f;
				Tweener tweener2 = HOTween.To( buttonTransform, 0.15f, new TweenParms().Prop("localPosition", position ) );

				position.y -= 0.1f;
				Tweener tweener3 = HOTween.To( buttonTransform, 0.125f, new TweenParms().Prop("localPosition", position ) );

				position.y += 0.05f;
				Tweener tweener4 = HOTween.To( buttonTransform, 0.1f, new TweenParms().Prop("localPosition", position ) );

				position.y -= 0.02f;
				Tweener tweener5 = HOTween.To( buttonTransform, 0.1f, new TweenParms().Prop("localPosition", position ) );

				Sequence seq = new Sequence( new SequenceParms() );
				seq.AppendInterval( 0.25f );
				seq.Append( tweener1 );
				seq.Append( tweener2 );
				seq.Append( tweener3 );
				seq.Append( tweener4 );
				seq.Append( tweener5 );
				seq.Play();
			}
			else
			{			
				// Slides in from just past the left screen edge to the margin position in 0.2 s.
				Vector3 startPosition = new Vector3( -screenHalfX + iSlash.Config.uiContentMargin + 0.65f, screenHalfY - 1.62f, 0 );
				Vector3 sidePosition = new Vector3( -screenHalfX - 0.65f, screenHalfY - 1.62f, 0 );
				buttonTransform.localPosition = sidePosition;

				HOTween.To( buttonTransform, 0.2f, new TweenParms().Prop( "localPosition", startPosition ) ); 
			}
			
			// Activation happens in the same call that sets the start position, so the button
			// never appears at its old spot.
			btnStarterPack.gameObject.SetActive( true );
		}

		// Buttons are both interactive. So we are switching button type with the currently active offerManager packType
		btnStarterPack.Init( packType );
	}

	private void HideStarterPackButton()
	{
		// Returns when the button is already hidden. Otherwise it raises the button by 2.5 with
		// EaseInBack, and deactivation waits for the tween's completion callback.
		if ( !btnStarterPack.gameObject.activeSelf )
		{
			return;
		}

	    Transform buttonTransform = btnStarterPack.transform;	
		Vector3 sidePosition = buttonTransform.localPosition;
		sidePosition.y += 2.5f;
		
		HOTween.To( buttonTransform, 0.35f, new TweenParms()
					.Prop( "localPosition", sidePosition )
					.Ease( EaseType.EaseInBack )
					.OnComplete( OnStarterPackButtonHideAnimDidFinish ) ); 
	}

	private void OnStarterPackButtonHideAnimDidFinish()
	{
		btnStarterPack.gameObject.SetActive( false );
	}

	private void OnStarterPackPopupClosed()
	{
		// Registered by name as the close callback of both pack popups, so the button reflects any
		// purchase or expiry.
		UpdateStarterPackButtons();
	}

	private void ShowLevelModeRequirementsPopup( string levelSetName, LevelMode levelMode )
	{
		// Used when the player taps a tab whose mode is not yet available.
		Popup popup = PopupManager.CreateLevelModeRequiretments( levelSetName, levelMode );
		popup.Show( true, true );
		
		AnalyticsManager.LogEvent( "UI:Map:LevelMode:NinjaRequirementPopup" );
	}

	private IEnumerator ShowLevelModeUnlockedPopup( LevelMode mode, float delay )
	{
		// Input is disabled before the wait, so nothing can be tapped during the delay.
		SetInputEnabled( false );
		mainMap.SetInputEnabled( false );
		
		yield return new WaitForSeconds( delay );

		ShowLevelModeUnlockedPopup( mode );
	}
	
	private void ShowLevelModeUnlockedPopup( LevelMode mode )
	{
		Popup popup = PopupManager.CreateLevelModeUnlocked( this, mode );
		popup.Show( true, true );
	}

	private void ShowMessagesPopup()
	{
		Popup popup = null;
		
		if (gsManager.IsFacebookLoggedIn())
		{
			popup = PopupManager.CreateMessages(); 
		}
		else
		{
			popup = PopupManager.CreateFacebookConnect("Messages");
		}
		
		popup.Show ( true, true );
	}

	private void ShowNewsPopup()
	{
		// isAnyNewsShowed is never reset in this class, so after the first news popup
		// OnNewsDataUpdated opens no more news for this instance.
		isAnyNewsShowed = true;
		NewsManager.Instance.ShowCurrentNews();
		newsPopupOpenStatus = PopupOpenStatus.None;
	}

	private IEnumerator ShowNewsPopup( float delay )
	{
		SetInputEnabled( false );
		mainMap.SetInputEnabled( false );
		
		yield return new WaitForSeconds( delay );
		
		ShowNewsPopup();
	}

	private IEnumerator ShowStarterPackPopup( float delay, string refererInfo )
	{
		SetInputEnabled( false );
		mainMap.SetInputEnabled( false );
		
		yield return new WaitForSeconds( delay );

		ShowStarterPackPopup( refererInfo );
	}
	
	private void ShowStarterPackPopup( string refererInfo )
	{
		// Resetting the status lets OnNewsDataUpdated pass its starter-pack guard again.
		Popup popup = PopupManager.CreateStarterPack( refererInfo );
		popup.SetCloseCallBack( gameObject, "OnStarterPackPopupClosed" );
		popup.Show ( true, true );
		starterPackPopupOpenStatus = PopupOpenStatus.None;
	}
	
	private void ShowCoinStarterPackPopup() 
	{
		Popup popup = PopupManager.CreateCoinStarterPack(); 
		popup.SetCloseCallBack( gameObject, "OnStarterPackPopupClosed" );
		popup.Show ( true, true );
	}

	private void ShowSettingsPopup()
	{
		Popup popup = PopupManager.CreateSettings( "Map" );
		popup.Show ( true, true );
	}

	private void ShowFriendInvitePopup()
	{
		Popup popup = null;
		if ( gsManager.IsFacebookLoggedIn() )
		{
			popup = PopupManager.CreateFriendInvite();
		}
		else
		{
			popup = PopupManager.CreateFacebookConnect( "FriendInvite" );
		}
		
		popup.Show ( true, true );
	}

	/// <summary>
	/// Covers only the tabs and the side buttons. Map input and the dashboard are toggled
	/// separately where needed.
	/// </summary>
	private void SetInputEnabled(bool enabled)
	{
		levelModeButtonCtrl.SetAllButtonsActive( enabled );
		btnHome.isActive = btnSettings.isActive = btnInvite.isActive = btnMessages.isActive = btnStarterPack.isActive = enabled;
	}

	private void On_ButtonUp( Button button )
	{
		// Dispatches on the button's name string. Names not listed are ignored.
		string buttonName = button.buttonName;
		if (buttonName == "Home") 
		{
			ShowHomeMenu();
		}
		else if (buttonName == "Settings") 
		{
			ShowSettingsPopup();
		}
		else if (buttonName == "Messages") 
		{
			ShowMessagesPopup();
		}
		else if (buttonName == "StarterPack") 
		{
			ShowStarterPackPopup("User");
		}
		else if (buttonName == "CoinStarterPack") 
		{
			ShowCoinStarterPackPopup();
		}
		else if (buttonName == "FriendInvite") 
		{
			ShowFriendInvitePopup();
		}
	}
	
	public void OnLevelModeButtonUp( string levelSetName, LevelMode levelMode )
	{
		// Tapping the tab that is already selected does nothing. A mode that is not available
		// opens the requirements popup instead of switching.
		if ( selectedLevelSetName == levelSetName && selectedLevelMode == levelMode )
		{
			return;
		}
		
		if ( dataManager.IsLevelModeAvailable( levelSetName, levelMode ) )
		{
			// -1 is passed as levelToShow with popups off. Tab selection, stopping the tutorial
			// and analytics happen only when the switch succeeds.
			if ( ShowMap( levelSetName, levelMode, -1, false ) )
			{
				if ( isTutorialModeEnabled && levelMode == LevelMode.Ninja )
				{
					StopNinjaModeTutorial();
				}
				
				levelModeButtonCtrl.SetButtonSelected ( levelSetName, levelMode, true, true );
				AnalyticsManager.LogEvent("UI:Map:" + levelSetName + ":LevelMode:" + levelMode.ToString());
			}
		}
		else
		{
			ShowLevelModeRequirementsPopup( levelSetName, levelMode );
		}
	}
	
	#endregion

	#region Helpers
	
	private void ShowHomeMenu()
	{
		menuController.ShowMainMenu();
		
		AnalyticsManager.LogEvent("UI:Map:Home");
	}
	
	private void CheckCollectedEnergy()
	{
		// Runs only when no animation is running, the energy count is exactly zero and some energy
		// has been collected. Example: energy 0 and collected 3 plays the animation, while energy
		// 1 does not.
		if ( isCollectedEnergyAnimPlaying || dataManager.energyItem.count != 0 || dataManager.collectedEnergyCount == 0 )
		{
			return;
		}
		
		StartCoroutine( UseCollectedEnergy( 0.5f ) );
	}
	
	private IEnumerator UseCollectedEnergy( float delay )
	{
		// The flag is set before the delay, so a second check during the wait (for example from
		// OnPopupLayerInvisible) cannot start another animation.
		isCollectedEnergyAnimPlaying = true;
		
		yield return new WaitForSeconds( delay );
		
		CollectedEnergyUse collectedEnergyUse = ( Instantiate( assetManager.GetGameObject("Collected Energy Use") ) as GameObject ).GetComponent<CollectedEnergyUse>();
		Vector3 startPosition = dashboard.energyCell.transform.position;
		startPosition.y -= 1.25f;
		Vector3 endPosition = dashboard.energyCell.icon.transform.position;
		// Flies from 1.25 units below the energy cell to its icon over 0.8 s. The named callback
		// clears the flag when the flight finishes.
		collectedEnergyUse.Init( startPosition, endPosition, 0.8f, 101, gameObject, null, "OnCollectedEnergyAnimDidFinish" );
	}

	private void OnCollectedEnergyAnimDidFinish()
	{
		isCollectedEnergyAnimPlaying = false;
	}
	
	private void OnPopupLayerVisible()
	{
		// isPopupLayerVisible also blocks OnNewsDataUpdated while a popup layer is up.
		isPopupLayerVisible = true;
		SetInputEnabled( false );
	}
	
	private void OnPopupLayerInvisible()
	{
		isPopupLayerVisible = false;
		SetInputEnabled( true );
		// Closing the popup layer rechecks collected energy, since the energy count may have
		// dropped to zero meanwhile.
		CheckCollectedEnergy();
	}
	
	private void OnMapActionStart()
	{
		// While a map action runs, the side buttons and the dashboard are both blocked.
		// OnMapActionDidFinish reverses both.
		SetInputEnabled(false);
		dashboard.isActive = false;
	}

	private void OnMapActionDidFinish()
	{
		SetInputEnabled(true);
		dashboard.isActive = true;
	}
	
	private void OnStarterPackExpired( int starterPackId )
	{
		UpdateStarterPackButtons();
	}
	
	private void OnUserChanged( string playerId, UserData userData )
	{
		// Shows the new user's saved set and mode without forceInit. If the set is the same, only
		// the mode changes.
		ShowMap( userData.currentLevelSetName, userData.currentLevelMode, -1, false );
	}

	private void OnAnyOfUserLevelStatusChanged()
	{
		UpdateLevelModeButtons();
	}

	private void OnSpecialEventAssetChanged( string eventName )
	{
		UpdateLevelModeButtons();
	}
	
	private void OnFacebookStatusChange( bool status )
	{
		UpdateSocialButtons();
	}
	
	private void OnNewsDataUpdated()
	{
		// Skips when news was already shown, a popup is up, idle news is not allowed, or either
		// popup is pending.
		if ( isAnyNewsShowed || isPopupLayerVisible || !canOpensNewsPopupInIdle || newsPopupOpenStatus != PopupOpenStatus.None || starterPackPopupOpenStatus != PopupOpenStatus.None )
		{
			return;
		}
		
		if ( NewsManager.Instance.ShouldShowNews() )
		{
			// Before the map is ready, news is queued for OnMapReady instead of opening now.
			if ( isMapReady )
			{
				ShowNewsPopup();
			}
			else
			{
				newsPopupOpenStatus = PopupOpenStatus.WillOpen;
			}
		}
	}
	
	private void OnNewLevelUnlocked( string levelSetName, LevelMode levelMode, int level )
	{
		// Only main-set levels unlock events. Event tabs whose minLevel equals the new level and
		// that are still locked get their unlock animation.
		if ( levelSetName == Level.mainLevelSetName && dataManager.specialEvents != null )
		{
			foreach ( SpecialEventData eventData in dataManager.specialEvents )
			{
				if ( eventData.minLevel == level && eventData.isActive )
				{
					LevelModeButton button = levelModeButtonCtrl.GetButton( eventData.eventName, LevelMode.Casual );
					if ( button != null && !button.isUnlocked )
					{
						button.UnlockWithAnimation(1);
					}
				}
			}
		}
	}
	
	private void OnPhysicalBackButtonPressed()
	{
		// Follows btnHome.isActive, so the back button is ignored whenever SetInputEnabled(false)
		// is in effect.
		if ( btnHome.isActive )
		{
			ShowHomeMenu();
		}
	}

	#endregion
	
	#region Event Subscribing / Unsubscribing
	private void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable means a disabled menu reacts to
		// none of these events.
		SubscribeEvents();
	}

	private void OnDisable()
	{
		UnsubscribeEvents();
	}

	private void OnDestroy()
	{
		// After OnDisable this second removal finds nothing; removing a missing delegate is a
		// no-op in C#.
		UnsubscribeEvents();
	}
	
	private void SubscribeEvents()
	{
		// These are static events. Each handler added here must be removed in UnsubscribeEvents,
		// or the static delegate keeps calling this component after it is gone.
		EventManager.OnOfferManagerReady += UpdateStarterPackButtons;
		EventManager.OnPopupLayerVisible += OnPopupLayerVisible;
		EventManager.OnPopupLayerInvisible += OnPopupLayerInvisible;
		EventManager.OnStarterPackExpired += OnStarterPackExpired;
		EventManager.OnStarterPackStatusChanged += UpdateStarterPackButtons;
		EventManager.OnUserChanged += OnUserChanged;
		EventManager.OnAnyOfUserLevelStatusChanged += OnAnyOfUserLevelStatusChanged;
		EventManager.OnSpecialEventAssetChanged += OnSpecialEventAssetChanged;
		EventManager.OnNewsDataUpdated += OnNewsDataUpdated;
		EventManager.OnNewLevelUnlocked += OnNewLevelUnlocked;
		EventManager.OnPhysicalBackButtonPressed += OnPhysicalBackButtonPressed;
		Map.OnMapActionStart += OnMapActionStart;
		Map.OnMapActionDidFinish += OnMapActionDidFinish;

		// Facebook
		GSEventManager.OnFacebookAuthChange += OnFacebookStatusChange;
		GSEventManager.OnFacebookLoginPossibleChanged += OnFacebookStatusChange;
	}
	
	private void UnsubscribeEvents()
	{
		EventManager.OnOfferManagerReady -= UpdateStarterPackButtons;
		EventManager.OnPopupLayerVisible -= OnPopupLayerVisible;
		EventManager.OnPopupLayerInvisible -= OnPopupLayerInvisible;
		EventManager.OnStarterPackExpired -= OnStarterPackExpired;
		EventManager.OnStarterPackStatusChanged -= UpdateStarterPackButtons;
		EventManager.OnUserChanged -= OnUserChanged;
		EventManager.OnAnyOfUserLevelStatusChanged -= OnAnyOfUserLevelStatusChanged;
		EventManager.OnSpecialEventAssetChanged -= OnSpecialEventAssetChanged;
		EventManager.OnNewsDataUpdated -= OnNewsDataUpdated;
		EventManager.OnNewLevelUnlocked -= OnNewLevelUnlocked;
		EventManager.OnPhysicalBackButtonPressed -= OnPhysicalBackButtonPressed;
		Map.OnMapActionStart -= OnMapActionStart;
		Map.OnMapActionDidFinish -= OnMapActionDidFinish;

		// Facebook
		GSEventManager.OnFacebookAuthChange -= OnFacebookStatusChange;
		GSEventManager.OnFacebookLoginPossibleChanged -= OnFacebookStatusChange;
	}

	#endregion
}
