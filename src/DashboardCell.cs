using UnityEngine;

/// <summary>
/// One item's cell on the dashboard, with the item's icon.
/// </summary>
public class DashboardCell : MonoBehaviour
{
	public GameObject icon;
}
