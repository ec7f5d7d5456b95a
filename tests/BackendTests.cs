using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Xunit;

public class BackendTests : Fresh
{
	/// <summary>
	/// One entry under data, two under first and no last list; GSData holds each JSON number as a
	/// double.
	/// </summary>
	const string Board = "{\"data\":[{\"LevelNumber\":3,\"Mode\":\"Ninja\",\"Score\":1200,\"Stars\":2}],\"first\":[{\"LevelNumber\":1},{\"LevelNumber\":2}]}";

	[Fact]
	public void LevelProgressRequestsGoThroughTheServiceAndReadTypedEntries()
	{
		GSObject sent = null;
		// Keeps the request the service receives and answers every request with Board; the later
		// AroundMe request goes through the same Answer, so sent then holds that request.
		GSService.Answer = request => { sent = request; return new GSData(Board); };

		LeaderboardDataResponse_LevelProgress data = null;
		new LeaderboardDataRequest_LevelProgress().SetEntryCount(10).SetOffset(5).SetSocial(true).SetFriendIds(new List<string> { "f1" }).Send(r => data = r);

		Assert.Equal(".LeaderboardDataRequest", sent.GetString("@class"));
		Assert.Equal("LevelProgress", sent.GetString("leaderboardShortCode"));
		// AddNumber stores 10 as the double 10.0 and GetNumber casts it back, giving the long 10.
		Assert.Equal(10, sent.GetNumber("entryCount"));
		Assert.Equal(5, sent.GetNumber("offset"));
		Assert.True(sent.GetBoolean("social"));
		// Read from BaseData because GSData has no typed getter for a list of strings.
		Assert.Equal(new List<string> { "f1" }, sent.BaseData["friendIds"]);
		Assert.False(data.HasErrors);
		// Single fails unless exactly one entry came back, the one under data.
		_LeaderboardEntry_LevelProgress entry = data.Data_LevelProgress.Single();
		Assert.Equal(3, entry.LevelNumber);
		Assert.Equal("Ninja", entry.Mode);
		Assert.Equal(1200, entry.Score);
		Assert.Equal(2, entry.Stars);
		// first holds LevelNumber 1 and 2, compared as long? values.
		Assert.Equal(new long?[] { 1, 2 }, data.First_LevelProgress.Select(e => e.LevelNumber));
		// Board has no last list, and the test expects an empty sequence rather than null.
		Assert.Empty(data.Last_LevelProgress);

		AroundMeLeaderboardResponse_LevelProgress aroundMe = null;
		new AroundMeLeaderboardRequest_LevelProgress().SetIncludeFirst(2).SetTeamIds(new List<string> { "t" }).Send(r => aroundMe = r);
		// sent now holds the second request, so these checks concern the AroundMe request only.
		Assert.Equal(".AroundMeLeaderboardRequest", sent.GetString("@class"));
		Assert.Equal("LevelProgress", sent.GetString("leaderboardShortCode"));
		Assert.Equal(2, sent.GetNumber("includeFirst"));
		Assert.Equal(1200, aroundMe.Data_LevelProgress.Single().Score);
		Assert.Equal(2, aroundMe.First_LevelProgress.Count());

		// With no Answer, GSService.Send returns an object holding only an error key, which
		// HasErrors detects.
		GSService.Answer = null;
		new LeaderboardDataRequest_LevelProgress().Send(r => data = r);
		Assert.True(data.HasErrors);
	}

	[Fact]
	public void HighestCompletedLevelResponsesWrapTheirLists()
	{
		GSData board = new GSData(Board);
		Assert.Single(new LeaderboardDataResponse_HighestCompletedLevel(board).Data_HighestCompletedLevel);
		Assert.Equal(2, new AroundMeLeaderboardResponse_HighestCompletedLevel(board).First_HighestCompletedLevel.Count());
		Assert.Empty(new AroundMeLeaderboardResponse_HighestCompletedLevel(board).Last_HighestCompletedLevel);
	}

	[Fact]
	public void PushedMessagesReachTheirKindsListener()
	{
		List<string> got = new List<string>();
		ScriptMessage_GameUpdateNotification.Listener = m => got.Add("GameUpdateNotification");
		ScriptMessage_LifeRequestMessage.Listener = m => got.Add("LifeRequestMessage");
		ScriptMessage_LifeSentMessage.Listener = m => got.Add("LifeSentMessage");
		ScriptMessage_RamadanEventNotification.Listener = m => got.Add("RamadanEventNotification");
		ScriptMessage_RoadPassRequestMessage.Listener = m => got.Add("RoadPassRequestMessage");
		ScriptMessage_RoadPassSentMessage.Listener = m => got.Add("RoadPassSentMessage");
		ScriptMessage_WeeklyEventNotification.Listener = m => got.Add("WeeklyEventNotification");
		// The push order differs from the order the listeners were set in, and the final check
		// expects got in push order, so each listener must run as its message arrives.
		string[] kinds = { "WeeklyEventNotification", "LifeSentMessage", "GameUpdateNotification", "RoadPassRequestMessage", "LifeRequestMessage", "RamadanEventNotification", "RoadPassSentMessage" };

		// No handler is registered for UnknownMessage, so Push drops it and got holds exactly the
		// seven kinds.
		foreach (string kind in kinds.Append("UnknownMessage"))
		{
			// Push looks up the handler under @class joined to extCode by an underscore, here
			// .ScriptMessage_ followed by the kind.
			GSService.Push(new GSData("{\"@class\":\".ScriptMessage\",\"extCode\":\"" + kind + "\"}"));
		}

		Assert.Equal(kinds, got);
	}
}
