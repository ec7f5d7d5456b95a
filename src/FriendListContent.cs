/// <summary>
/// The friend list popup's content: what it does with the friends picked.
/// </summary>
public class FriendListContent
{
	public enum ActionType
	{
		SendEnergy
	}
}
