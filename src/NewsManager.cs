using System.Collections.Generic;

/// <summary>
/// Shows the session's news items, each once. News arriving in a response is passed on as
/// EventManager.OnNewsDataUpdated.
/// </summary>
public class NewsManager
{
	HashSet<int> shownNewsIds = new HashSet<int>();

	static NewsManager _instance;

	public static NewsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new NewsManager();
				GSEventManager.OnNewsItemsChanged += EventManager.NewsDataUpdated;
			}

			return _instance;
		}
	}

	SessionDataManager.NewsItem CurrentNews()
	{
		return SessionDataManager.Instance.newsItems.Find(x => !shownNewsIds.Contains(x.newsId));
	}

	public bool ShouldShowNews()
	{
		return CurrentNews() != null;
	}

	public void ShowCurrentNews()
	{
		SessionDataManager.NewsItem item = CurrentNews();

		if (item != null)
		{
			shownNewsIds.Add(item.newsId);
			PopupManager.CreateNews(item).Show(true, true);
		}
	}
}
