using UnityEngine;

/// <summary>
/// The screen in world units, as the main camera sees it.
/// </summary>
public static class Device
{
	public static float orthoScreenHeight
	{
		get { return Camera.main.orthographicSize * 2; }
	}

	public static float orthoScreenWidth
	{
		get { return orthoScreenHeight * Screen.width / Screen.height; }
	}
}
