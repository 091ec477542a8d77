/*
 * Game message menu; its Start and Update are empty.
 */
using UnityEngine;

public class GameMessage : GamePlayMenus
{
	void Start ()
	{
	}

	void Update ()
	{
	}
}
