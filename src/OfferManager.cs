/// <summary>
/// The store's offers. Which packs are active and which starter pack is new is set by the store.
/// </summary>
public class OfferManager
{
	public enum PackType
	{
		None,
		StarterPack,
		CoinStaterPack
	}

	public bool isStarterPackActive;
	public bool isCoinStarterPackActive;
	public int newStarterPackId = -1;
	public int currentStarterPackId = -1;

	static OfferManager _instance;

	public static OfferManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new OfferManager();
			}

			return _instance;
		}
	}

	/// <summary>
	/// -1 when no starter pack is new.
	/// </summary>
	public int GetNewStarterPackId()
	{
		return newStarterPackId != currentStarterPackId ? newStarterPackId : -1;
	}

	/// <summary>
	/// The chosen pack becomes the active starter pack.
	/// </summary>
	public void SetCurrentStarterPackId(int starterPackId)
	{
		currentStarterPackId = starterPackId;
		isStarterPackActive = true;
		EventManager.StarterPackStatusChanged();
	}
}
