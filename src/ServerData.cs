/*
 * Turns the script data of one server response into plain fields describing a player.
 * InitWithResponse is the single entry point, and it reads each section only when its key is
 * present. Absent sections leave their fields as they were, which is null on a fresh instance. The
 * unlock lists, level progress and timed gifts are parsed inside try blocks, so bad data there is
 * logged and later sections still load. HCLForKey and ProgressDictionaryForKey read the filled
 * dictionaries afterwards and give null when nothing was loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GameSparks.Core;
using UnityEngine;
using Ixtefen;

public class ServerData
{
	/// <summary>
	/// False when InitWithResponse met a response with errors; it becomes true only after every
	/// section has been read.
	/// </summary>
	public bool valid;

	/// <summary>
	/// Nullable flags stay null when the response lacks the key, so an unknown value can be told
	/// apart from false.
	/// </summary>
	public bool? isTestUser;

	public bool? disableAnalytics;
	
	public string playerId;
	
	public string displayName;
	
	public string userName;
	
	public string password;
	
	public string facebookId;
	
	/// <summary>
	/// Filled from the "hcl" section; keys whose values are not numbers are left out.
	/// </summary>
	public Dictionary<string, long> hcls;
	
	/// <summary>
	/// Keyed by section name; each value is the raw BaseData of that nested object.
	/// </summary>
	public Dictionary<string, IDictionary<string, object>> levelProgress;
	
	public List<string> roadBlocksUnlocked;
	
	public List<string> boostersUnlocked;

	public List<string> bonusesUnlocked;
	
	/// <summary>
	/// Null when the response omits the balance, which is distinct from a balance of zero.
	/// </summary>
	public long? hardCoins;
	
	public long? softCoins;
	
	public bool? didSpendMoney;
	
	public Dictionary<string, int> vGoods;

	public Dictionary<string, string> segments;

	public Dictionary<string, bool> gifts;

	public Dictionary<string, bool> offers;
	
	public Dictionary<string, iSlashEvent> specialEvents;

	public Dictionary<string, TimedGift> timedGifts;

	public class iSlashEvent
	{
		public string name;
		
		public long? startTS;
		
		public long? endTS;
		
		public int version;
		
		public string url;
		
		public long minLevel;
	}

	public struct TimedGift
	{
		public string name;

		public string status;

		public long endTS;
	}

	/// <summary>
	/// Gives the stored number for key, or null when the hcl section was absent or lacked the key,
	/// so callers need no separate existence check.
	/// </summary>
	public long? HCLForKey(string key)
	{
		if (hcls != null && hcls.ContainsKey(key))
		{
			return hcls[key];
		}
		
		return null;
	}
	
	public IDictionary<string, object> ProgressDictionaryForKey(string key)
	{
		if (levelProgress != null && levelProgress.ContainsKey(key))
		{
			return levelProgress[key];
		}
		
		return null;
	}

	/// <summary>
	/// Accepts a real boolean or the exact strings "true" and "false"; any other string, such as
	/// "True" or "1", gives null.
	/// </summary>
	private bool? ExtendedGetBoolean(GSData data, string key)
	{
		bool? b = data.GetBoolean(key);

		if (!b.HasValue)
		{
			string s = data.GetString(key);

			if (s != null)
			{
				if (s == "true")
				{
					b = true;
				}
				else if (s == "false")
				{
					b = false;
				}
			}
		}

		return b;
	}
	
	public void InitWithResponse(GSTypedResponse response)
	{
		// On errors only valid changes, and every other field keeps whatever it held before.
		if (response.HasErrors)
		{
			valid = false;
			return;
		}
		
		GSData resultData = response.ScriptData;
		playerId = resultData.GetString("playerId");
		facebookId = resultData.GetString("facebookId");
		userName = resultData.GetString("uname");
		password = resultData.GetString("pwd");
		displayName = resultData.GetString("displayName");
		// Read with plain GetBoolean, so a string "true" here stays null, unlike the IAP segment
		// below.
		isTestUser = resultData.GetBoolean("testUser");
		disableAnalytics = resultData.GetBoolean("disableAnalytics");

		GSData segmentsData = resultData.GetGSData("segments");
		if (segmentsData != null)
		{
			// IAP goes through ExtendedGetBoolean because it may arrive as a string; when it does,
			// the loop below also copies it into segments.
			didSpendMoney = ExtendedGetBoolean(segmentsData, "IAP");
			
			segments = new Dictionary<string, string>();

			IDictionary<string, object> iD = segmentsData.BaseData;

			foreach (string key in iD.Keys)
			{
				object o = iD[key];

				// Segment values that are not strings, such as numbers or booleans, are dropped.
				if (o is string)
				{
					segments[key] = (string)o;
				}
			}
		}

		GSData giftsData = resultData.GetGSData("gifts");
		if (giftsData != null)
		{
			gifts = new Dictionary<string, bool>();

			IDictionary<string, object> iD = giftsData.BaseData;

			foreach (string key in iD.Keys)
			{
				// Only presence counts: every listed gift maps to true, whatever its value.
				gifts[key] = true;
			}
		}

		GSData offersData = resultData.GetGSData("offers");
		if (offersData != null)
		{
			offers = new Dictionary<string, bool>();

			IDictionary<string, object> iD = offersData.BaseData;

			foreach (string key in iD.Keys)
			{
				// An offer is off only for the exact value "disable"; any other string turns it
				// on.
				offers[key] = ((string)iD[key] != "disable");
			}
		}

		GSData hclData = resultData.GetGSData("hcl");
		if (hclData != null)
		{
			IDictionary<string, object> hclD = hclData.BaseData;

			hcls = new Dictionary<string, long>(2);
			foreach (string key in hclD.Keys)
			{
				long? hcl = hclData.GetNumber(key);
				if (hcl.HasValue)
				{
					hcls[key] = hcl.Value;
				}
			}
		}

		try
		{
			GSData roadBlocksUnlockedData = resultData.GetGSData("RoadBlocksUnlocked");
			if (roadBlocksUnlockedData != null)
			{
				roadBlocksUnlocked = new List<string>(1);

				IDictionary<string, object> dict = roadBlocksUnlockedData.BaseData;

				foreach (string key in dict.Keys)
				{
					// Only keys marked true are kept. A non-boolean value throws, and the catch
					// turns that into a null list plus a log entry.
					if ((bool)dict[key])
					{
						roadBlocksUnlocked.Add(key);
					}
				}
			}
		}
		catch (System.Exception e)
		{
			roadBlocksUnlocked = null;
			Debug.LogException(e);
		}

		try
		{
			GSData boostersUnlockedData = resultData.GetGSData("BoostersUnlocked");
			if (boostersUnlockedData != null)
			{
				boostersUnlocked = new List<string>(1);

				IDictionary<string, object> dict = boostersUnlockedData.BaseData;

				foreach (string key in dict.Keys)
				{
					if ((bool)dict[key])
					{
						boostersUnlocked.Add(key);
					}
				}
			}
		}
		catch (System.Exception e)
		{
			boostersUnlocked = null;
			Debug.LogException(e);
		}

		try
		{
			GSData bonusesUnlockedData = resultData.GetGSData("BonusesUnlocked");
			if (bonusesUnlockedData != null)
			{
				bonusesUnlocked = new List<string>(1);

				IDictionary<string, object> dict = bonusesUnlockedData.BaseData;
				
				foreach (string key in dict.Keys)
				{
					if ((bool)dict[key])
					{
						bonusesUnlocked.Add(key);
					}
				}
			}
		}
		catch (System.Exception e)
		{
			bonusesUnlocked = null;
			Debug.LogException(e);
		}

		hardCoins = resultData.GetNumber("hardCoins");
		softCoins = resultData.GetNumber("softCoins");

		GSData vGoodsData = resultData.GetGSData("VGoods");
		if (vGoodsData != null)
		{
			IDictionary<string, object> vGoodsDict = vGoodsData.BaseData;

			vGoods = new Dictionary<string, int>(vGoodsDict.Count);
			foreach (string key in vGoodsDict.Keys)
			{
				// Numbers arrive as doubles, and Convert.ToInt32 rounds to the nearest integer
				// with ties to even, so 3.7 becomes 4 and 2.5 becomes 2.
				vGoods[key] = System.Convert.ToInt32((double)vGoodsDict[key]);
			}
		}

		GSData lpData = resultData.GetGSData("level_progress");
		if (lpData != null)
		{
			try
			{
				// The cast needs BaseData to be a Dictionary; any failure in this block logs the
				// exception and leaves levelProgress null.
				Dictionary<string, object> lpDict = (Dictionary<string, object>)lpData.BaseData;

				levelProgress = new Dictionary<string, IDictionary<string, object>>(3);

				foreach (string key in lpDict.Keys)
				{
					// Entries named _id are skipped, as are values that are not nested objects.
					if (key == "_id")
					{
						continue;
					}

					GSData d2 = lpData.GetGSData(key);
					if (d2 != null)
					{
						levelProgress[key] = d2.BaseData;
					}
				}
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				levelProgress = null;
			}
		}

		//Special events
		GSData specialEventData = resultData.GetGSData ("specialEvents");
		if (specialEventData != null) {

			specialEvents = new Dictionary<string, iSlashEvent>(1);

			foreach (string key in specialEventData.BaseData.Keys)
			{
				if (key == "_id")
				{
					continue;
				}
				
				GSData eventData = specialEventData.GetGSData(key);
				if (eventData != null)
				{
					string eName = key;


					int? eVersion = eventData.GetInt("version");
					string estartDate = eventData.GetString ("startDate");
					string eendDate = eventData.GetString("endDate");
					bool? eUsesLocalTime = eventData.GetBoolean("usesLocalTime");

					// An event missing its version, either date or usesLocalTime is skipped
					// without logging.
					if (eName == null || !(eVersion.HasValue) || estartDate == null || eendDate == null || !(eUsesLocalTime.HasValue)) {
						continue;
					}

					DateTime startTime;
					DateTime endTime;

					// Dates must match "yyyy-MM-dd HH:mm" exactly under the invariant culture; if
					// either date fails to parse, the event is dropped.
					bool startParsed = DateTime.TryParseExact(estartDate, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out startTime);
					bool endParsed = DateTime.TryParseExact(eendDate, "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out endTime);

					if (startParsed && endParsed) {

						// With usesLocalTime, the times are read in the device's time zone and
						// shifted to UTC, so the same event starts at different absolute moments
						// on devices in different zones. Otherwise the times are taken as UTC.
						if (eUsesLocalTime.Value) {
							startTime = DateTime.SpecifyKind(startTime, DateTimeKind.Local);
							startTime = TimeZoneInfo.ConvertTimeToUtc(startTime);
							
							endTime = DateTime.SpecifyKind(endTime, DateTimeKind.Local);
							endTime = TimeZoneInfo.ConvertTimeToUtc(endTime);
						} else {
							startTime = DateTime.SpecifyKind(startTime, DateTimeKind.Utc);
							endTime = DateTime.SpecifyKind(endTime, DateTimeKind.Utc);
						}

						long? minLevelValue = eventData.GetNumber("minLevel");

						// minLevel defaults to 0 when absent.
						long actualMinLevel = 0;

						if (minLevelValue.HasValue) {
							actualMinLevel = minLevelValue.Value;
						}
						
						iSlashEvent iE = new iSlashEvent();
						iE.name = eName;
						iE.version = eVersion.Value;
						iE.startTS = Utils.GetTimeStampInSeconds(startTime);
						iE.endTS = Utils.GetTimeStampInSeconds(endTime);
						iE.minLevel = actualMinLevel;

						specialEvents[key] = iE;

					}
				}
			}
		}

		GSData timedGiftsData = resultData.GetGSData("timedGifts");
		if (timedGiftsData != null) {
			try {

				timedGifts = new Dictionary<string, TimedGift>(1);

				foreach (string key in timedGiftsData.BaseData.Keys)
				{
					if (key == "_id") {
						continue;
					}

					GSData d2 = timedGiftsData.GetGSData(key);
					if (d2 != null) {
						TimedGift tg = new TimedGift();
						tg.name = key;
						tg.status = d2.GetString("status");

						long? endTS = d2.GetLong("endTS");
						if (endTS.HasValue) {
							tg.endTS = endTS.Value;
						} else {
							// -1 marks a gift that has no endTS; status may still be null.
							tg.endTS = -1;
						}

						timedGifts[key] = tg;
					}
				}

			} catch (System.Exception e) {
				// A failure is logged, but gifts added before it stay in the dictionary.
				Debug.LogException(e);
			}
		}
		
		valid = true;
	}
}
