/// <summary>
/// Defaults for welcome social popup prompting: a launch count and a seconds gap.
/// </summary>
public class BasicGameSettings
{
	public int welcomeSocialPopupLaunchesUntilPrompt = 3;
	public long welcomeSocialPopupSecondsBetweenPrompts = 86400;
}
