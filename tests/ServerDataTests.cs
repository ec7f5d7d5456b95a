/*
 * Tests how ServerData reads a player-data response: one full response exercises every section,
 * with entries of wrong types, bad dates and reserved _id keys that must be dropped, then an error
 * response that only clears the valid flag. A second test checks that the spend flag reads only
 * true or false values. Seconds turns expected dates into Unix seconds for comparing event times.
 */
using System;
using Xunit;

public class ServerDataTests : Fresh
{
	/// <summary>
	/// DateTimeOffset uses offset zero for a Utc time and the machine's offset for a Local one, so
	/// the same clock time gives different seconds.
	/// </summary>
	static long Seconds(DateTime time)
	{
		return new DateTimeOffset(time).ToUnixTimeSeconds();
	}

	[Fact]
	public void ReadsEverySectionOfAPlayersData()
	{
		ServerData data = new ServerData();
		data.InitWithResponse(Response(@"{'playerId':'p1','facebookId':'fb1','uname':'u','pwd':'pw','displayName':'Ann','testUser':true,
			'segments':{'IAP':'true','country':'DE','cohort':3},
			'gifts':{'g1':false},
			'offers':{'o1':'on','o2':'disable'},
			'hcl':{'main':12,'bad':'x'},
			'RoadBlocksUnlocked':{'r1':true,'r2':false},
			'BoostersUnlocked':{'b1':'yes'},
			'BonusesUnlocked':{'x1':true},
			'hardCoins':5,'softCoins':100,
			'VGoods':{'a':2.5,'b':3.5},
			'level_progress':{'_id':{'x':1},'main':{'1':3},'flat':4},
			'specialEvents':{'_id':{},
				'utc':{'version':2,'startDate':'2026-10-01 10:00','endDate':'2026-10-31 23:59','usesLocalTime':false,'minLevel':7},
				'local':{'version':1,'startDate':'2026-10-01 10:00','endDate':'2026-10-02 10:00','usesLocalTime':true},
				'badDate':{'version':1,'startDate':'2026-10-01','endDate':'2026-10-02 10:00','usesLocalTime':false},
				'noVersion':{'startDate':'2026-10-01 10:00','endDate':'2026-10-02 10:00','usesLocalTime':false}},
			'timedGifts':{'_id':{},'t1':{'status':'open','endTS':1700000000},'t2':{'status':'new'}}}"));

		Assert.True(data.valid);
		Assert.Equal("p1", data.playerId);
		Assert.Equal("Ann", data.displayName);
		Assert.True(data.isTestUser);
		// disableAnalytics is not sent, so it stays null.
		Assert.Null(data.disableAnalytics);
		Assert.True(data.didSpendMoney);
		// The numeric cohort segment is left out of the keys.
		Assert.Equal(new[] { "IAP", "country" }, data.segments.Keys);
		Assert.True(data.gifts["g1"]);
		// The offer value on reads as true and disable as false.
		Assert.True(data.offers["o1"]);
		Assert.False(data.offers["o2"]);
		Assert.Equal(12, data.HCLForKey("main"));
		// An hcl value that is not a number reads as null.
		Assert.Null(data.HCLForKey("bad"));
		// Only road blocks set to true are listed; one non-boolean booster value leaves the whole
		// booster list null.
		Assert.Equal(new[] { "r1" }, data.roadBlocksUnlocked);
		Assert.Null(data.boostersUnlocked);
		Assert.Equal(new[] { "x1" }, data.bonusesUnlocked);
		Assert.Equal(100, data.softCoins);
		// Goods values round half to even: 2.5 gives 2 and 3.5 gives 4.
		Assert.Equal(2, data.vGoods["a"]);
		Assert.Equal(4, data.vGoods["b"]);
		Assert.Equal(3.0, data.ProgressDictionaryForKey("main")["1"]);
		// Progress keeps only nested dictionaries: the _id key and the flat number give null.
		Assert.Null(data.ProgressDictionaryForKey("_id"));
		Assert.Null(data.ProgressDictionaryForKey("flat"));

		// badDate lacks a time of day and noVersion lacks a version, so both events are dropped.
		Assert.Equal(new[] { "utc", "local" }, data.specialEvents.Keys);
		Assert.Equal(Seconds(new DateTime(2026, 10, 1, 10, 0, 0, DateTimeKind.Utc)), data.specialEvents["utc"].startTS);
		Assert.Equal(Seconds(new DateTime(2026, 10, 31, 23, 59, 0, DateTimeKind.Utc)), data.specialEvents["utc"].endTS);
		Assert.Equal(7, data.specialEvents["utc"].minLevel);
		// usesLocalTime true reads the dates as local time, and a missing minLevel reads as 0.
		Assert.Equal(Seconds(new DateTime(2026, 10, 1, 10, 0, 0, DateTimeKind.Local)), data.specialEvents["local"].startTS);
		Assert.Equal(0, data.specialEvents["local"].minLevel);

		Assert.Equal(1700000000, data.timedGifts["t1"].endTS);
		// A timed gift without endTS gets -1.
		Assert.Equal(-1, data.timedGifts["t2"].endTS);
		Assert.Equal("new", data.timedGifts["t2"].status);
		Assert.False(data.timedGifts.ContainsKey("_id"));

		// An error response only marks the data invalid.
		data.InitWithResponse(new GameSparks.Core.GSTypedResponse(new GameSparks.Core.GSData("{\"error\":{\"code\":\"UNKNOWN\"}}")));
		// The error response keeps fields read before, such as the player id.
		Assert.False(data.valid);
		Assert.Equal("p1", data.playerId);
	}

	[Fact]
	public void TheSpendFlagReadsOnlyExactBooleanStrings()
	{
		ServerData data = new ServerData();
		data.InitWithResponse(Response("{'segments':{'IAP':false}}"));
		Assert.False(data.didSpendMoney);
		// The capitalised True string is not read, so the flag becomes null.
		data.InitWithResponse(Response("{'segments':{'IAP':'True'}}"));
		Assert.Null(data.didSpendMoney);
		Assert.Null(data.hcls);
	}
}
