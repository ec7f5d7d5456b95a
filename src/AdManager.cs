using System;
using UnityEngine;

/// <summary>
/// Shows ads by SessionDataManager's rules, under each location's name. The ad network is not part
/// of this code: an ad shown or cached is logged.
/// </summary>
public class AdManager
{
	public enum AdLocation
	{
		Map,
		LevelComplete,
		LevelQuit
	}

	static AdManager _instance;

	public static AdManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AdManager();
				GSEventManager.OnAdsChanged += _instance.OnAdsChanged;
			}

			return _instance;
		}
	}

	public bool ShouldShowAdInLocation(AdLocation location)
	{
		return SessionDataManager.Instance.ShouldShowAdInLocation(location.ToString());
	}

	public void ShowAdInLocation(AdLocation location, Action callback)
	{
		Debug.Log("Ad shown: " + location);
		SessionDataManager.Instance.DidShowAdInLocation(location.ToString());

		if (callback != null)
		{
			callback();
		}
	}

	void OnAdsChanged()
	{
		foreach (AdLocation location in Enum.GetValues(typeof(AdLocation)))
		{
			if (SessionDataManager.Instance.ShouldCallInitialCacheForAdLocation(location.ToString()))
			{
				Debug.Log("Ad cached: " + location);
				SessionDataManager.Instance.DidCallInitialCacheForAdLocation(location.ToString());
			}
		}
	}
}
