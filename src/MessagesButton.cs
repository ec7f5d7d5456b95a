/// <summary>
/// Adds no members to Button, so a tap is handled just as Button handles it.
/// </summary>
public class MessagesButton : Button
{
}
