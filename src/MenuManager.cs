using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the menus of its scene as a stack. A full menu hides the one on top first; a popup shows
/// over it. The game state follows the menu on top.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
	public BaseMenu[] menus;

	private Stack<BaseMenu> menuStack = new Stack<BaseMenu>();

	void Start()
	{
		GameManager gameManager = Singleton<GameManager>.Instance;
		if (gameManager.currentState == GameManager.GameState.NoMenu)
		{
			PushMenu(gameManager.initialState);
		}
		else
		{
			PushMenu(gameManager.currentState);
		}
	}

	public void PushMenu(GameManager.GameState state)
	{
		BaseMenu menu = System.Array.Find(menus, m => m != null && m.state == state);
		if (!menu.isPopup && menuStack.Count > 0)
		{
			HideMenu(menuStack.Peek());
		}
		ShowMenu(menu);
		menuStack.Push(menu);
		// After the menu is enabled, so its OnEnable still reads the state it came from.
		Singleton<GameManager>.Instance.ChangeGameStateTo(state);
	}

	public void PopMenu()
	{
		HideMenu(menuStack.Pop());
		while (menuStack.Count > 0 && menuStack.Peek() == null)
		{
			menuStack.Pop();
		}
		if (menuStack.Count > 0)
		{
			ShowMenu(menuStack.Peek());
			Singleton<GameManager>.Instance.ChangeGameStateTo(menuStack.Peek().state);
		}
	}

	void ShowMenu(BaseMenu menu)
	{
		menu.MenuWillAppear();
		menu.gameObject.SetActive(true);
		menu.MenuDidAppear();
	}

	void HideMenu(BaseMenu menu)
	{
		if (menu == null)
		{
			return;
		}
		menu.MenuWillDisappear();
		menu.gameObject.SetActive(false);
		menu.MenuDidDisappear();
	}
}
