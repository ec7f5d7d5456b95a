/// <summary>
/// Opens the starter pack or the coin starter pack, as its pack type says.
/// </summary>
public class StarterPackButton : Button
{
	public OfferManager.PackType packType;

	public void Init(OfferManager.PackType packType)
	{
		this.packType = packType;
		buttonName = packType == OfferManager.PackType.StarterPack ? "StarterPack" : "CoinStarterPack";
	}
}
