/*
 * Base for the tests: it resets the program's static state and offers helpers. The helpers seed
 * save data, backend responses and events, build the map screen, feed it input and read which
 * popups are open. Reset runs in the constructor and again in Dispose, because xUnit makes one
 * instance per test and disposes it afterwards. The assembly attribute turns off parallel runs,
 * since all tests share these statics.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using GameSparks.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts and ends with the static state the program starts with: no singletons, no
/// event subscribers, no popups, no scene objects, no backend, no saved game data.
/// </summary>
public abstract class Fresh : IDisposable
{
	/// <summary>
	/// Used for every reflective lookup here, so private statics are found as well as public ones.
	/// </summary>
	const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

	/// <summary>
	/// Set by Show or by a test that builds the screen itself; Tap and ModeButton read it, so a
	/// screen must be built first.
	/// </summary>
	protected MapMenu menu;

	protected Fresh()
	{
		Reset();
	}

	public void Dispose()
	{
		Reset();
	}

	static void Set(Type type, string field, object value)
	{
		// A static field is set with a null target; when the name is not found, GetField returns
		// null and the call throws, which fails the test at construction.
		type.GetField(field, Static).SetValue(null, value);
	}

	static void Reset()
	{
		// Nulls the _instance field of each listed type, so no manager object from a previous test
		// is kept.
		foreach (Type type in new[] { typeof(DataManager), typeof(SessionDataManager), typeof(NewsManager), typeof(AdManager), typeof(OfferManager), typeof(SocialManager), typeof(GSManager) })
		{
			Set(type, "_instance", null);
		}
		foreach (Type type in new[] { typeof(EventManager), typeof(GSEventManager), typeof(Map) })
		{
			// A field-like event keeps its subscribers in a field of the same name, so setting
			// that field to null drops them all.
			foreach (EventInfo e in type.GetEvents())
			{
				Set(type, e.Name, null);
			}
		}
		// Clears the public Listener field of every type in the assembly of
		// ScriptMessage_LifeSentMessage that declares one; otherwise listeners set by BackendTests
		// would carry over.
		foreach (Type type in typeof(GameSparks.Api.Messages.ScriptMessage_LifeSentMessage).Assembly.GetTypes().Where(t => t.GetField("Listener") != null))
		{
			Set(type, "Listener", null);
		}
		// Puts back the start values: 180 seconds between ads, and the welcome social check not
		// yet made this session.
		Set(typeof(SessionDataManager), "minSecondsBetweenAds", 180L);
		Set(typeof(MapMenu), "welcomeSocialPopupCheckedAtThisSession", false);
		((IList)typeof(Engine).GetField("gameObjects", Static).GetValue(null)).Clear();
		// Open popups, the main camera and the backend answer are emptied along with the scene
		// objects.
		PopupManager.openPopups.Clear();
		Camera.main = null;
		GSService.Answer = null;
		// Application.persistentDataPath creates its folder, so the delete never meets a missing
		// directory, and File.Delete does nothing when the file is absent.
		File.Delete(Path.Combine(Application.persistentDataPath, "GameData.json"));
	}

	protected static DataManager Data
	{
		// Goes through DataManager.Instance on every read, so after Reset it reaches the current
		// test's manager.
		get { return DataManager.Instance; }
	}

	protected static GSTypedResponse Response(string scriptData)
	{
		// Tests write JSON with single quotes, and every one of them becomes a double quote,
		// including any inside a value. For example {'a':1} becomes {"scriptData":{"a":1}}.
		return new GSTypedResponse(new GSData("{\"scriptData\":" + scriptData.Replace('\'', '"') + "}"));
	}

	protected static void SessionData(string sessionData)
	{
		// Passes the data to SessionDataManager as a backend response would. With the News
		// constant of MapFlowTests, the scriptData is
		// {"SessionData":{"news":[{"newsId":1,"title":"A"}]}}.
		SessionDataManager.Instance.CheckResponseForSessionData(Response("{'SessionData':" + sessionData + "}"));
	}

	protected static void Won(int level, LevelMode mode = LevelMode.Casual)
	{
		// Records level as the last finished level of the main level set in that mode, without
		// playing it.
		Data.userData.lastFinishedLevels[UserData.Key(Level.mainLevelSetName, mode)] = level;
	}

	protected static SpecialEventData AddEvent(string name, int minLevel, bool withArt = true, long endsIn = 86400)
	{
		// endTime is now plus endsIn seconds, one day by default, so a negative endsIn gives an
		// event that has already ended; without art the assetBundle stays null.
		SpecialEventData data = new SpecialEventData { eventName = name, minLevel = minLevel, endTime = Ixtefen.Utils.GetGMTInSeconds() + endsIn, assetBundle = withArt ? MapScreen.EventArt() : null };
		Data.specialEvents.Add(data);
		return data;
	}

	/// <summary>The screen as the start builds it, shown for the reason, and one frame run.</summary>
	protected MapMenu Show(MapMenu.ShowReason reason, bool allowPopupAtStart = true)
	{
		// Builds a new screen on each call and replaces menu, so references taken earlier still
		// point at the old screen.
		menu = MapScreen.Build();
		menu.ShowMap(-1, allowPopupAtStart, reason);
		// Runs one frame so each active component gets its Update before the test checks popups.
		Engine.RunFrame();
		return menu;
	}

	protected void Tap(string input)
	{
		// The input is also the failure message, so a tap that MapScreen.Input does not handle
		// names itself.
		Assert.True(MapScreen.Input(menu, input), input);
		// The frame after each tap lets reactions driven by Update happen before the next check.
		Engine.RunFrame();
	}

	protected static string[] Popups()
	{
		// Names of the open popups in the order PopupManager keeps them, such as News:A.
		return PopupManager.openPopups.Select(p => p.name).ToArray();
	}

	protected LevelModeButton ModeButton(string levelSetName, LevelMode levelMode)
	{
		// Gives null when the screen has no button for that level set and mode; tests use this to
		// check an event without art or an event that was removed.
		return menu.levelModeButtonCtrl.GetButton(levelSetName, levelMode);
	}
}
