/// <summary>
/// Holds only the main level set's name, "main", used in progress keys and availability checks.
/// </summary>
public class Level
{
	public const string mainLevelSetName = "main";
}
