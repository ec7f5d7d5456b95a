/*
 * Static events that let the game's parts react to one another without holding references: a
 * listener subscribes to an On... event, and any code raises it by calling the static method of
 * the same name, which runs every current subscriber synchronously. Raising an event with no
 * subscribers does nothing, because each method uses a null-conditional invoke.
 */
using System;

/// <summary>
/// The game's events. Each is raised by the static method of its name.
/// </summary>
public static class EventManager
{
	public static event Action OnOfferManagerReady;
	public static event Action OnPopupLayerVisible;
	public static event Action OnPopupLayerInvisible;
	/// <summary>
	/// Carries the id of the starter pack that expired.
	/// </summary>
	public static event Action<int> OnStarterPackExpired;
	public static event Action OnStarterPackStatusChanged;
	/// <summary>
	/// Carries the player id and that player's UserData.
	/// </summary>
	public static event Action<string, UserData> OnUserChanged;
	public static event Action OnAnyOfUserLevelStatusChanged;
	public static event Action<string> OnSpecialEventAssetChanged;
	public static event Action OnNewsDataUpdated;
	/// <summary>
	/// Carries the level set name, the mode and the level number that was unlocked.
	/// </summary>
	public static event Action<string, LevelMode, int> OnNewLevelUnlocked;
	public static event Action OnPhysicalBackButtonPressed;

	public static void OfferManagerReady()
	{
		OnOfferManagerReady?.Invoke();
	}

	public static void PopupLayerVisible()
	{
		OnPopupLayerVisible?.Invoke();
	}

	public static void PopupLayerInvisible()
	{
		OnPopupLayerInvisible?.Invoke();
	}

	public static void StarterPackExpired(int starterPackId)
	{
		OnStarterPackExpired?.Invoke(starterPackId);
	}

	public static void StarterPackStatusChanged()
	{
		OnStarterPackStatusChanged?.Invoke();
	}

	public static void UserChanged(string playerId, UserData userData)
	{
		OnUserChanged?.Invoke(playerId, userData);
	}

	public static void AnyOfUserLevelStatusChanged()
	{
		OnAnyOfUserLevelStatusChanged?.Invoke();
	}

	public static void SpecialEventAssetChanged(string eventName)
	{
		OnSpecialEventAssetChanged?.Invoke(eventName);
	}

	public static void NewsDataUpdated()
	{
		OnNewsDataUpdated?.Invoke();
	}

	public static void NewLevelUnlocked(string levelSetName, LevelMode levelMode, int level)
	{
		OnNewLevelUnlocked?.Invoke(levelSetName, levelMode, level);
	}

	public static void PhysicalBackButtonPressed()
	{
		OnPhysicalBackButtonPressed?.Invoke();
	}
}
