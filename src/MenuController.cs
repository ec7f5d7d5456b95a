/*
 * Records that the main menu was shown and logs it.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public bool isMainMenuShown;

	public void ShowMainMenu()
	{
		isMainMenuShown = true;
		Debug.Log("Main menu shown");
	}
}
