using UnityEngine;

/// <summary>
/// A button of the UI. A tap on an active button sends On_ButtonUp with the button up to its
/// parents.
/// </summary>
public class Button : MonoBehaviour
{
	public string buttonName;
	public Vector2 size = new Vector2(1, 1);
	public bool isActive = true;

	void OnMouseUpAsButton()
	{
		if (isActive)
		{
			gameObject.SendMessageUpwards("On_ButtonUp", this);
		}
	}
}
