/*
 * Holds per-session settings sent by the server in the SessionData part of responses, namely news
 * items, store badges and ad placement rules, and decides when an ad may be shown.
 * CheckResponseForSessionData hands that section to UpdateSessionData, which reloads only the
 * parts present and raises change events through GSEventManager. Ad gating combines three checks:
 * a per-location count of attempts since the last show, a time gap measured from
 * lastShownAdSeconds (which every location shares), and an optional minimum finished level. The
 * counters only work if DidShowAdInLocation follows each ad actually shown, and
 * DidCallInitialCacheForAdLocation follows each initial cache call.
 */
using GameSparks.Core;
using UnityEngine;
using System.Collections.Generic;
using Ixtefen;

public class SessionDataManager
{
	public enum NewsItemAction
	{
		Dismiss,
		Link,
		Buy
	}

	public class NewsItem
	{
		public int newsId = -1;
		public string title;
		public string text;
		public string buttonText;
		public string imageId;
		public string imageURL;

		public NewsItemAction actionType;
		public string actionLinkURL;
		public string actionIAP;

		public NewsItem()
		{

		}

		/// <summary>
		/// Returns null when newsId is missing, which makes LoadNewsItems skip the entry; otherwise
		/// it fills this instance and returns it.
		/// </summary>
		public NewsItem InitWithData(GSData data)
		{
			int? newsId = data.GetInt("newsId");
			if (!newsId.HasValue)
			{
				return null;
			}
			this.newsId = newsId.Value;
			title = data.GetString("title");
			text = data.GetString("text");
			buttonText = data.GetString("buttonText");
			imageId = data.GetString("imageId");
			imageURL = data.GetString("imageURL");
			string type = data.GetString("actionType");

			// Any actionType other than the exact strings Link or Buy, including a missing one,
			// means Dismiss.
			if (type == "Link")
			{
				actionType = NewsItemAction.Link;
			}
			else if (type == "Buy")
			{
				actionType = NewsItemAction.Buy;
			}
			else
			{
				actionType = NewsItemAction.Dismiss;
			}

			actionLinkURL = data.GetString("actionLinkURL");

			// Falls back to the Android-specific link only when the generic one is absent.
			if (actionLinkURL == null)
			{
				actionLinkURL = data.GetString("actionLinkURL_Android");
			}

			actionIAP = data.GetString("actionIAP");
			return this;
		}
	}

	public List<NewsItem> newsItems = new List<NewsItem>(1);

	bool adsDisabledForThisSession;
	/// <summary>
	/// A value of -1 turns the level gate off.
	/// </summary>
	int minLevelForAds = -1;
	/// <summary>
	/// Static and read by every AdLocation without its own gap; UpdateSessionData can replace the
	/// default of 3 * 60 = 180 seconds.
	/// </summary>
	static long minSecondsBetweenAds = 3 * 60;
	/// <summary>
	/// Starting the clock at construction means the first ad of the session is also held back by
	/// the minimum gap.
	/// </summary>
	long lastShownAdSeconds = Utils.GetGMTInSeconds();

	class AdLocation
	{
		/// <summary>
		/// Attempts needed between shows after the first one; zero or less disables the location.
		/// </summary>
		public int frequency;
		/// <summary>
		/// Attempts needed before the first show.
		/// </summary>
		public int firstShow;

		long _minSeconds = -1;
		long _minSecondsFromStart = -1;

		/// <summary>
		/// Only positive values count, so 0 or the -1 default fall back to the current static
		/// minSecondsBetweenAds.
		/// </summary>
		public long minSeconds
		{
			get
			{
				return _minSeconds > 0 ? _minSeconds : minSecondsBetweenAds;
			}
		}

		/// <summary>
		/// Falls back to minSeconds, so with neither value set the first show also waits
		/// minSecondsBetweenAds.
		/// </summary>
		public long minSecondsFromStart
		{
			get
			{
				return _minSecondsFromStart > 0 ? _minSecondsFromStart : minSeconds;
			}
		}
		
		/// <summary>
		/// Returns null when data is absent or lacks frequency or firstShow, which leaves a null
		/// dictionary entry that never allows an ad. The two gap values are optional.
		/// </summary>
		public AdLocation LoadGSData(GSData data)
		{
			if (data == null)
			{
				return null;
			}
			
			long? freq = data.GetNumber("frequency");
			long? first = data.GetNumber("firstShow");
			
			if (freq.HasValue)
			{
				frequency = (int)freq.Value;
			}
			else
			{
				return null;
			}
			
			if (first.HasValue)
			{
				firstShow = (int)first.Value;
			}
			else
			{
				return null;
			}

			long? minSec = data.GetNumber("minSeconds");

			if (minSec.HasValue)
			{
				_minSeconds = minSec.Value;
			}

			long? minSecFS = data.GetNumber("minSecondsFromStart");
			if (minSecFS.HasValue)
			{
				_minSecondsFromStart = minSecFS.Value;
			}

			return this;
		}
	}

	/// <summary>
	/// Per-location counters; LoadAdLocations clears only the rules, so these survive reloads.
	/// </summary>
	class AdLocationTracker
	{
		public int currentAttempt;
		public bool didCallInitialCache;
		public int numShown;
	}

	Dictionary<string, AdLocation> adLocations = new Dictionary<string, AdLocation>();
	Dictionary<string, AdLocationTracker> adLocationTrackers = new Dictionary<string, AdLocationTracker>();

	/// <summary>
	/// Creates a tracker the first time a location name is used, so every public ad method works
	/// for names without rules.
	/// </summary>
	AdLocationTracker TrackerForAdLocation(string adLocation)
	{
		if (!adLocationTrackers.ContainsKey(adLocation))
		{
			adLocationTrackers[adLocation] = new AdLocationTracker();
		}

		return adLocationTrackers[adLocation];
	}

	public bool ShouldShowAdInLocation(string adLocation)
	{
		AdLocationTracker tracker = TrackerForAdLocation(adLocation);

		// The attempt is counted before any check, so attempts refused by the level gate or the
		// time gap still bring the next show closer.
		tracker.currentAttempt++;

		if (minLevelForAds != -1)
		{
			int lastLevel = DataManager.Instance.GetLastFinishedLevel(Level.mainLevelSetName, LevelMode.Casual);

			if (lastLevel < minLevelForAds)
			{
				return false;
			}
		}

		if (adLocations.ContainsKey(adLocation))
		{
			AdLocation loc = adLocations[adLocation];

			if (loc != null && tracker != null)
			{
				long currTime = Utils.GetGMTInSeconds();

				// lastShownAdSeconds is shared by all locations, so an ad shown anywhere restarts
				// the gap for every location. Until this location has shown an ad, its gap from start applies.
				long minSeconds = tracker.numShown == 0 ? loc.minSecondsFromStart : loc.minSeconds;

				if (adsDisabledForThisSession || (currTime - lastShownAdSeconds) < minSeconds)
				{
					return false;
				}

				if (loc.frequency <= 0)
				{
					return false;
				}

				// Example with firstShow 3, frequency 2 and the gap met: attempts 1 and 2 return
				// false and attempt 3 returns true. After DidShowAdInLocation resets the count,
				// attempt 1 is false and attempt 2 is true again.
				if (tracker.numShown == 0)
				{
					if (tracker.currentAttempt >= loc.firstShow)
					{
						return true;
					}
				}
				else if (tracker.currentAttempt >= loc.frequency)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Resets this location's attempts, counts the show and restarts the shared gap for all
	/// locations.
	/// </summary>
	public void DidShowAdInLocation(string adLocation)
	{
		AdLocationTracker tracker = TrackerForAdLocation(adLocation);

		tracker.currentAttempt = 0;
		tracker.numShown++;
		lastShownAdSeconds = Utils.GetGMTInSeconds();
	}

	/// <summary>
	/// True once per location, until DidCallInitialCacheForAdLocation is called, and only for a
	/// loaded location with positive frequency.
	/// </summary>
	public bool ShouldCallInitialCacheForAdLocation(string adLocation)
	{
		AdLocationTracker tracker = TrackerForAdLocation(adLocation);

		if (adLocations.ContainsKey(adLocation))
		{
			AdLocation loc = adLocations[adLocation];

			return loc != null && !tracker.didCallInitialCache && loc.frequency > 0;
		}

		return false;
	}

	public void DidCallInitialCacheForAdLocation(string adLocation)
	{
		AdLocationTracker tracker = TrackerForAdLocation(adLocation);
		tracker.didCallInitialCache = true;
	}

	public class StoreBadge
	{
		public string uniformId;
		public string text;
		public Color bgColor = new Color(1, 1, 1);
		public Color labelColor = new Color(1, 1, 1);

		public float? scale = null;

		public StoreBadge(GSData badgeData)
		{
			uniformId = badgeData.GetString("uniformId");
			text = badgeData.GetString("text");
			this.scale = badgeData.GetFloat("scale");

			GSData bgData = badgeData.GetGSData ("bg");
			bgColor = ParseColor(bgData);

			GSData labelData = badgeData.GetGSData("label");
			labelColor = ParseColor(labelData);
		}

		/// <summary>
		/// Maps 0..255 to 0..1, so 51 becomes 0.2; a missing or out-of-range component gives 1,
		/// which pushes bad data toward white.
		/// </summary>
		float ConvertToColorFloat(int? c)
		{
			if (!c.HasValue)
			{
				return 1;
			}

			float f = c.Value;

			if (f < 0 || f > 255)
			{
				return 1;
			}

			return f / 255.0f;
		}

		Color ParseColor(GSData colorData)
		{
			// A missing color object gives white.
			if (colorData == null)
			{
				return Color.white;
			}

			int? r = colorData.GetInt("r");
			int? g = colorData.GetInt("g");
			int? b = colorData.GetInt("b");

			return new Color(ConvertToColorFloat(r), ConvertToColorFloat(g), ConvertToColorFloat(b));
		}
	}

	public List<StoreBadge> discountBadges = new List<StoreBadge>(0);

	public List<StoreBadge> infoBadges = new List<StoreBadge>(0);

	static SessionDataManager _instance;

	/// <summary>
	/// Created on first access, with Init restarting the ad clock.
	/// </summary>
	public static SessionDataManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SessionDataManager();
				_instance.Init();
			}
			
			return _instance;
		}
	}
	
	void Init()
	{
		lastShownAdSeconds = Utils.GetGMTInSeconds();
	}

	/// <summary>
	/// Does nothing unless the response's script data holds a SessionData object.
	/// </summary>
	public void CheckResponseForSessionData(GSTypedResponse response)
	{
		GSData scriptResult = response.ScriptData;
		
		if (scriptResult != null)
		{
			GSData sessionData = scriptResult.GetGSData("SessionData");
			
			if (sessionData != null)
			{
				UpdateSessionData(sessionData);
			}
		}
	}
	
	void UpdateSessionData(GSData sessionData)
	{
		if (sessionData != null)
		{
			List<GSData> newsData = sessionData.GetGSDataList("news");

			// A response without news keeps the old list and raises no event.
			if (newsData != null)
			{
				LoadNewsItems(newsData);
				GSEventManager.NewsItemsChanged();
			}

			bool didUpdateAdLocations = false;
			GSData adLocationData = sessionData.GetGSData("adLocations");

			if (adLocationData != null)
			{
				LoadAdLocations(adLocationData);
				didUpdateAdLocations = true;
			}

			// adsDisabled, minSecondsBetweenAds and minLevelForAds keep their previous values when
			// absent; changing them without an adLocations section raises no AdsChanged event.
			bool? adsDisabled = sessionData.GetBoolean("adsDisabled");
			
			if (adsDisabled.HasValue)
			{
				adsDisabledForThisSession = adsDisabled.Value;
			}

			long? minSeconds = sessionData.GetLong("minSecondsBetweenAds");

			if (minSeconds.HasValue)
			{
				minSecondsBetweenAds = minSeconds.Value;
			}

			long? minLevelForAdsValue = sessionData.GetNumber("minLevelForAds");

			if (minLevelForAdsValue.HasValue)
			{
				minLevelForAds = (int)minLevelForAdsValue.Value;
			}

			if (didUpdateAdLocations)
			{
				GSEventManager.AdsChanged();
			}

			GSData storeBadgesData = sessionData.GetGSData("storeBadges");
			if (storeBadgesData != null)
			{
				LoadStoreBadges(storeBadgesData);
				GSEventManager.StoreBadgesChanged();
			}
		}
	}

	void LoadStoreBadges(GSData storeBadgesData)
	{
		if (storeBadgesData == null)
		{
			return;
		}

		// Both lists are cleared even when the new data lacks one of them, so a missing list ends
		// up empty.
		discountBadges.Clear();
		infoBadges.Clear();

		List<GSData> discountBadgesData = storeBadgesData.GetGSDataList("discountBadges");
		if (discountBadgesData != null)
		{
			foreach (GSData data in discountBadgesData)
			{
				discountBadges.Add(new StoreBadge(data));
			}
		}

		List<GSData> infoBadgesData = storeBadgesData.GetGSDataList("infoBadges");
		if (infoBadgesData != null)
		{
			foreach (GSData data in infoBadgesData)
			{
				infoBadges.Add(new StoreBadge(data));
			}
		}
	}

	void LoadAdLocations(GSData adLocationDatas)
	{
		if (adLocationDatas == null)
		{
			return;
		}

		// Rules are replaced as a whole, so locations missing from the new data lose their rules,
		// while their trackers remain.
		adLocations.Clear();

		foreach (string key in adLocationDatas.BaseData.Keys)
		{
			adLocations[key] = new AdLocation().LoadGSData(adLocationDatas.GetGSData(key));
		}
	}

	void LoadNewsItems(List<GSData> newsDatas)
	{
		if (newsDatas == null)
		{
			return;
		}
		
		// Items whose data lacks a newsId are skipped, so the list can end up shorter than the
		// data.
		newsItems.Clear();

		for (int i = 0, c = newsDatas.Count; i < c; i++)
		{
			NewsItem item = new NewsItem().InitWithData(newsDatas[i]);

			if (item != null)
			{
				newsItems.Add(item);
			}
		}
	}
}
