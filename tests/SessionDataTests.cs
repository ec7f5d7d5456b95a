/*
 * Tests SessionDataManager: each session section sent, news, ad locations and store badges, raises
 * its own GSEventManager event in that order, while sections not sent keep their values and raise
 * nothing. The second test traces the ad gate per location through first show, frequency, a
 * per-location minimum gap, a minimum level and the global switch, also through the AdManager
 * wrapper.
 */
using UnityEngine;
using Xunit;

public class SessionDataTests : Fresh
{
	[Fact]
	public void AppliesNewsAdsAndStoreBadgesEachWithItsEvent()
	{
		// Each handler appends to one string, so the assert checks both which events fired and
		// their order.
		string raised = "";
		GSEventManager.OnNewsItemsChanged += () => raised += "news ";
		GSEventManager.OnAdsChanged += () => raised += "ads ";
		GSEventManager.OnStoreBadgesChanged += () => raised += "badges";

		// The item without a newsId is dropped, leaving two items.
		SessionData(@"{'news':[{'newsId':1,'title':'A','actionType':'Link','actionLinkURL_Android':'android'},
				{'title':'no id'},
				{'newsId':2,'actionType':'Sell','actionLinkURL':'generic','actionLinkURL_Android':'android'}],
			'adLocations':{'Map':{'frequency':1,'firstShow':1}},
			'storeBadges':{'discountBadges':[{'uniformId':'pack1','text':'-50%','scale':1.5,'bg':{'r':255,'g':0,'b':51},'label':{'r':300}}],
				'infoBadges':[{'uniformId':'pack2'}]}}");

		Assert.Equal("news ads badges", raised);
		SessionDataManager session = SessionDataManager.Instance;
		Assert.Equal(2, session.newsItems.Count);
		Assert.Equal(SessionDataManager.NewsItemAction.Link, session.newsItems[0].actionType);
		Assert.Equal("android", session.newsItems[0].actionLinkURL);
		// An unknown action such as Sell reads as Dismiss, and this item keeps the generic link.
		Assert.Equal(SessionDataManager.NewsItemAction.Dismiss, session.newsItems[1].actionType);
		Assert.Equal("generic", session.newsItems[1].actionLinkURL);

		SessionDataManager.StoreBadge badge = session.discountBadges[0];
		Assert.Equal(1.5f, badge.scale);
		// Badge colours are read on a 0 to 255 scale: blue 51 gives 0.2.
		Assert.Equal(new Color(1, 0, 0.2f), badge.bgColor);
		// A channel out of range, such as 300, or a missing colour falls back to white.
		Assert.Equal(Color.white, badge.labelColor);
		Assert.Equal("pack2", session.infoBadges[0].uniformId);
		Assert.Equal(Color.white, session.infoBadges[0].bgColor);

		// Parts that are not sent keep what they hold and raise nothing.
		raised = "";
		SessionData("{'adsDisabled':true}");
		Assert.Equal("", raised);
		Assert.Equal(2, session.newsItems.Count);
	}

	[Fact]
	public void GatesAdsPerLocation()
	{
		AdManager ads = AdManager.Instance;
		SessionDataManager session = SessionDataManager.Instance;
		// Map with firstShow 3 is refused on the first two queries and allowed on the third; after
		// the shown ad, frequency 2 refuses the next query and allows the one after.
		SessionData(@"{'minSecondsBetweenAds':0,'adLocations':{
			'Map':{'frequency':2,'firstShow':3},
			'LevelQuit':{'frequency':1,'firstShow':1,'minSeconds':1000},
			'Off':{'frequency':0,'firstShow':1},
			'Broken':{'frequency':1},
			'Other':{'frequency':1,'firstShow':1}}}");

		// The ad manager made the initial cache call of its own locations that can show ads.
		Assert.False(session.ShouldCallInitialCacheForAdLocation("Map"));
		Assert.True(session.ShouldCallInitialCacheForAdLocation("Other"));
		Assert.False(session.ShouldCallInitialCacheForAdLocation("Off"));
		Assert.False(session.ShouldCallInitialCacheForAdLocation("Broken"));

		Assert.False(ads.ShouldShowAdInLocation(AdManager.AdLocation.Map));
		Assert.False(ads.ShouldShowAdInLocation(AdManager.AdLocation.Map));
		Assert.True(ads.ShouldShowAdInLocation(AdManager.AdLocation.Map));
		ads.ShowAdInLocation(AdManager.AdLocation.Map, null);
		Assert.False(session.ShouldShowAdInLocation("Map"));
		Assert.True(session.ShouldShowAdInLocation("Map"));

		// LevelQuit is held back by its 1000-second minimum, Off by frequency 0, Broken by its
		// missing firstShow, and Unknown because it was never sent.
		Assert.False(session.ShouldShowAdInLocation("LevelQuit"));
		Assert.False(session.ShouldShowAdInLocation("Off"));
		Assert.False(session.ShouldShowAdInLocation("Broken"));
		Assert.False(session.ShouldShowAdInLocation("Unknown"));

		// With a minimum level of 3, two won levels keep ads off and three turn them on.
		SessionData("{'minLevelForAds':3}");
		Won(2);
		Assert.False(session.ShouldShowAdInLocation("Other"));
		Won(3);
		Assert.True(session.ShouldShowAdInLocation("Other"));

		// Disabling ads refuses the location even though every other condition allows it.
		SessionData("{'adsDisabled':true}");
		Assert.False(session.ShouldShowAdInLocation("Other"));
	}
}
