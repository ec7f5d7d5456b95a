using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Moves the collected energy into the energy cell. When it arrives, the energy is added to the
/// player's and the target is sent the finish method.
/// </summary>
public class CollectedEnergyUse : MonoBehaviour
{
	GameObject target;
	string finishMethod;

	public void Init(Vector3 startPosition, Vector3 endPosition, float duration, int sortingOrder, GameObject target, string startMethod, string finishMethod)
	{
		this.target = target;
		this.finishMethod = finishMethod;
		transform.position = startPosition;

		if (startMethod != null)
		{
			target.SendMessage(startMethod);
		}

		HOTween.To(transform, duration, new TweenParms().Prop("position", endPosition).OnComplete(OnArrived));
	}

	void OnArrived()
	{
		DataManager dataManager = DataManager.Instance;
		Debug.Log("Collected energy used: " + dataManager.collectedEnergyCount);
		dataManager.energyItem.count += dataManager.collectedEnergyCount;
		dataManager.collectedEnergyCount = 0;
		target.SendMessage(finishMethod);
		Destroy(gameObject);
	}
}
