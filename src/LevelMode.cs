/// <summary>
/// The two modes a level set can be played in; progress is kept per mode.
/// </summary>
public enum LevelMode
{
	Casual,
	Ninja
}
