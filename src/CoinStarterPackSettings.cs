/// <summary>
/// The coin starter pack's badge shows from badgeMinLevel to badgeMaxLevel, both included.
/// </summary>
public class CoinStarterPackSettings
{
	public int badgeMinLevel = 5;
	public int badgeMaxLevel = 20;
}
