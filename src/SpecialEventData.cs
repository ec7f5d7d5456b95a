using Ixtefen;
using UnityEngine;

public class SpecialEventData
{
	public string eventName;
	public int minLevel;

	/// <summary>
	/// GMT seconds.
	/// </summary>
	public long endTime;

	/// <summary>
	/// The event's art, with the tab sprites "map_tab" and "map_tab_off".
	/// </summary>
	public AssetBundle assetBundle;

	public bool isActive
	{
		get { return Utils.GetGMTInSeconds() < endTime; }
	}
}
