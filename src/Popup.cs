using UnityEngine;

/// <summary>
/// One popup on the popup layer. The first popup shown makes the layer visible and the last one
/// closed makes it invisible again; a close then calls back the target set for it.
/// </summary>
public class Popup
{
	public string name;

	GameObject closeTarget;
	string closeMethod;

	public Popup(string name)
	{
		this.name = name;
	}

	public void Show(bool animated, bool modal)
	{
		Debug.Log("Popup opened: " + name);
		PopupManager.openPopups.Add(this);

		if (PopupManager.openPopups.Count == 1)
		{
			EventManager.PopupLayerVisible();
		}
	}

	public void SetCloseCallBack(GameObject target, string method)
	{
		closeTarget = target;
		closeMethod = method;
	}

	public void Close()
	{
		if (!PopupManager.openPopups.Remove(this))
		{
			return;
		}

		Debug.Log("Popup closed: " + name);

		if (PopupManager.openPopups.Count == 0)
		{
			EventManager.PopupLayerInvisible();
		}

		if (closeTarget != null)
		{
			closeTarget.SendMessage(closeMethod);
		}
	}
}
