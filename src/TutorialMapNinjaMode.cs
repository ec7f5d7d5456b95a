using UnityEngine;

/// <summary>
/// Points at the Ninja button until the player taps it.
/// </summary>
public class TutorialMapNinjaMode : MonoBehaviour
{
	public void Init(Vector3 position, Camera camera)
	{
		transform.position = position;
		Debug.Log("Tutorial shown: tap Ninja");
	}

	public void Hide()
	{
		Destroy(gameObject);
	}
}
