/*
 * Creates, finds and toggles the map's level mode buttons and routes their taps to the map menu. A
 * tap goes from LevelModeButton.OnMouseUpAsButton to OnButtonUp and then to
 * mapMenu.OnLevelModeButtonUp, so mapMenu must be set before any tap. A button's position is set
 * only when it is added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's level mode buttons, one for each level set and mode that can be played, stacked from
/// the top. A tap on one of them reaches the map menu.
/// </summary>
public class LevelModeButtonController : MonoBehaviour
{
	public MapMenu mapMenu;
	public List<LevelModeButton> buttons = new List<LevelModeButton>();

	/// <summary>
	/// Kept so that buttons added later start in the state last set by SetAllButtonsActive.
	/// </summary>
	bool areButtonsActive = true;

	public LevelModeButton GetButton(string levelSetName, LevelMode levelMode)
	{
		// Matches on both set name and mode; returns null when no such button exists.
		return buttons.Find(x => x.levelSetName == levelSetName && x.levelMode == levelMode);
	}

	public LevelModeButton AddButton(string levelSetName, LevelMode levelMode, bool unlocked, bool instant, Sprite spriteOn, Sprite spriteOff)
	{
		GameObject buttonObject = new GameObject("Level Mode " + levelSetName + " " + levelMode);
		buttonObject.transform.parent = transform;
		// Buttons stack downward by list count; for example, with two buttons already added, the
		// third sits at local y = -2.2.
		buttonObject.transform.localPosition = new Vector3(0, -1.1f * buttons.Count, 0);

		LevelModeButton button = buttonObject.AddComponent<LevelModeButton>();
		button.controller = this;
		button.levelSetName = levelSetName;
		button.levelMode = levelMode;
		button.spriteOn = spriteOn;
		button.spriteOff = spriteOff;
		button.isActive = areButtonsActive;
		button.Unlocked(unlocked);
		buttons.Add(button);
		return button;
	}

	public void RemoveButton(string levelSetName, LevelMode levelMode)
	{
		LevelModeButton button = GetButton(levelSetName, levelMode);

		if (button != null)
		{
			buttons.Remove(button);
			Destroy(button.gameObject);
		}
	}

	public void SetButtonSelected(string levelSetName, LevelMode levelMode, bool animated, bool byUser)
	{
		foreach (LevelModeButton button in buttons)
		{
			// Every button whose set and mode match is selected, and every other button is
			// cleared.
			button.isSelected = button.levelSetName == levelSetName && button.levelMode == levelMode;
		}
	}

	public void ShowButtons(bool animated)
	{
		gameObject.SetActive(true);
	}

	public void SetAllButtonsActive(bool active)
	{
		areButtonsActive = active;

		foreach (LevelModeButton button in buttons)
		{
			button.isActive = active;
		}
	}

	public void SetButtonActive(string levelSetName, LevelMode levelMode, bool active)
	{
		// Precondition: a button for this set and mode must exist, because GetButton returns null
		// and this line would then throw.
		GetButton(levelSetName, levelMode).isActive = active;
	}

	public void UnlockButton(string levelSetName, LevelMode levelMode)
	{
		// Same precondition as SetButtonActive: the button must already have been added.
		GetButton(levelSetName, levelMode).UnlockWithAnimation(0);
	}

	public void OnButtonUp(LevelModeButton button)
	{
		mapMenu.OnLevelModeButtonUp(button.levelSetName, button.levelMode);
	}
}
