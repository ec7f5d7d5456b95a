using System;

/// <summary>
/// Events about backend data. Each is raised by the static method of its name.
/// </summary>
public static class GSEventManager
{
	public static event Action OnNewsItemsChanged;
	public static event Action OnAdsChanged;
	public static event Action OnStoreBadgesChanged;
	public static event Action<bool> OnFacebookAuthChange;
	public static event Action<bool> OnFacebookLoginPossibleChanged;

	public static void NewsItemsChanged()
	{
		OnNewsItemsChanged?.Invoke();
	}

	public static void AdsChanged()
	{
		OnAdsChanged?.Invoke();
	}

	public static void StoreBadgesChanged()
	{
		OnStoreBadgesChanged?.Invoke();
	}

	public static void FacebookAuthChange(bool loggedIn)
	{
		OnFacebookAuthChange?.Invoke(loggedIn);
	}

	public static void FacebookLoginPossibleChanged(bool possible)
	{
		OnFacebookLoginPossibleChanged?.Invoke(possible);
	}
}
