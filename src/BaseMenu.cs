/*
 * Base for menu screens: each holds its game state and popup flag, and the back button plays a
 * click then pops the menu stack.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
	public GameManager.GameState state;
	public bool isPopup = false;

	public BaseButtonsMenu baseButtonsMenu;

	public void MenuWillAppear() {}
	
	public void MenuDidAppear() {}
	
	public void MenuWillDisappear() {}
	
	public void MenuDidDisappear() {}

	/// <summary>
	/// Subclasses can override this; the base version always plays the Click clip before popping
	/// the current menu off MenuManager.
	/// </summary>
	public virtual void BackBtnPressed()
	{
		SoundManager.Instance.PlaySFXClip ((int)SoundManager.SoundClipName.Click);
		Singleton<MenuManager>.Instance.PopMenu();
	}
	
	public virtual void NextButtonPressed()
	{
	}
}
