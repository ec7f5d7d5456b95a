using UnityEngine;

/// <summary>
/// The bar of the player's items over the map. It takes input while active.
/// </summary>
public class Dashboard : MonoBehaviour
{
	public DashboardCell energyCell;
	public bool isActive = true;

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
