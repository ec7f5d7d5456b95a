using UnityEngine;

/// <summary>
/// The button of one level set and mode. An event's button also shows its end time and, until the
/// set is played, a new badge.
/// </summary>
public class LevelModeButton : MonoBehaviour
{
	public LevelModeButtonController controller;
	public string levelSetName;
	public LevelMode levelMode;
	public Sprite spriteOn;
	public Sprite spriteOff;
	public bool isUnlocked;
	public bool isActive;
	public bool isSelected;
	public long endTime;
	public bool isNewBadgeVisible;

	public void Unlocked(bool unlocked)
	{
		isUnlocked = unlocked;
	}

	public void UnlockWithAnimation(float delay)
	{
		Unlocked(true);
		Debug.Log("Level mode unlocked: " + levelSetName + " " + levelMode);
	}

	public void SetEndTime(long endTime)
	{
		this.endTime = endTime;
	}

	public void SetNewBadgeVisible(bool visible)
	{
		isNewBadgeVisible = visible;
	}

	void OnMouseUpAsButton()
	{
		if (isActive)
		{
			controller.OnButtonUp(this);
		}
	}
}
