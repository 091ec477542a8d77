using UnityEngine;

/// <summary>
/// The on-screen stick. While the first touch is down, position is the drag from where the touch
/// began divided by radius, at most 1 long; without a touch it is zero.
/// </summary>
public class JoystickController : MonoBehaviour
{
	public float radius = 100f;
	public Vector2 position;

	private Vector2 touchStart;
	private bool touched;

	void Update()
	{
		// Only a touch that began while the stick was there moves it.
		if (Input.GetMouseButtonDown(0))
		{
			touchStart = Input.mousePosition;
			touched = true;
		}
		touched = touched && Input.GetMouseButton(0);
		if (touched)
		{
			position = Vector2.ClampMagnitude(((Vector2)Input.mousePosition - touchStart) / radius, 1f);
		}
		else
		{
			position = Vector2.zero;
		}
	}

	public void Disable()
	{
		position = Vector2.zero;
		enabled = false;
	}
}
