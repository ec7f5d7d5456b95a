using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's prefabs, by name.
/// </summary>
public class AssetManager : MonoBehaviour
{
	public List<GameObject> prefabs = new List<GameObject>();

	public GameObject GetGameObject(string name)
	{
		return prefabs.Find(x => x.name == name);
	}
}
