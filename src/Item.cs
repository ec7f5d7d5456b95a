/// <summary>
/// An item the player holds, such as energy.
/// </summary>
public class Item
{
	public int count;
}
