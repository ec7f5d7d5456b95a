/// <summary>
/// The map of one special event's level set.
/// </summary>
public class EventMap : Map
{
	/// <summary>
	/// False when the event has ended or its art is missing.
	/// </summary>
	public bool Init(SpecialEventData eventData, LevelMode levelMode, AssetManager assetManager, CC_GradientRamp gradientRamp)
	{
		if (!eventData.isActive || eventData.assetBundle == null)
		{
			return false;
		}

		InitMap(eventData.eventName, levelMode, assetManager);
		return true;
	}
}
