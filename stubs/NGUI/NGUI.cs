// Stand-in for NGUI: the widgets, layouts, tweens and the button that the game's menus use. Wiring is
// plain fields (target, method, argument) so that Instantiate remaps them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float current;
	public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
}

public static class RealTime
{
	/// <summary>Unscaled: Time.timeScale does not slow it.</summary>
	public static float deltaTime { get { return Engine.frameTime; } }
}

/// <summary>A button: on OnClick it calls its target's method, passing the argument if the method takes one.</summary>
public class UIButton : MonoBehaviour
{
	public MonoBehaviour target;
	public string method;
	public Object argument;

	void OnClick()
	{
		if (enabled && target != null) Engine.Call(target, method, argument);
	}
}

/// <summary>The base of UIGrid and UITable: lays the children out again on the next Update once repositionNow is set.</summary>
public abstract class UIWidgetContainer : MonoBehaviour
{
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public abstract void Reposition();
}

/// <summary>Lays the active children out in cells, perLine to a row (0: one row).</summary>
public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;

	public override void Reposition() { Lay(transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList(), maxPerLine, cellWidth, cellHeight); }

	internal static void Lay(List<Transform> cells, int perLine, float width, float height)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			int column = perLine > 0 ? i % perLine : i, row = perLine > 0 ? i / perLine : 0;
			cells[i].localPosition = new Vector3(column * width, -row * height, 0f);
		}
	}
}

/// <summary>A table: the active children, sorted by name when Alphabetic, laid out by columns.</summary>
public class UITable : UIWidgetContainer
{
	public enum Sorting { None, Alphabetic }

	public int columns;
	public Sorting sorting;
	public float cellWidth = 200f, cellHeight = 200f;

	public List<Transform> GetChildList()
	{
		List<Transform> list = transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	public override void Reposition() { UIGrid.Lay(GetChildList(), columns, cellWidth, cellHeight); }
}

public class UIScrollView : MonoBehaviour
{
	Vector3 start;

	void Awake() { start = transform.localPosition; }

	/// <summary>Scrolls back to where the view began.</summary>
	public void ResetPosition() { transform.localPosition = start; }
}

/// <summary>Plays from 0 to 1 over duration on unscaled time, then disables itself and calls its target's method.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public MonoBehaviour target;
	public string method;
	public Object argument;
	float factor;

	void Update()
	{
		factor = Mathf.Clamp01(factor + RealTime.deltaTime / duration);
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		if (target != null) Engine.Call(target, method, argument);
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	public void PlayForward() { enabled = true; }

	protected abstract void Sample(float at);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float at) { transform.localPosition = Vector3.Lerp(from, to, at); }
}

/// <summary>Drives the UISlider on its object.</summary>
public class TweenFill : UITweener
{
	public float from, to = 1f;
	protected override void Sample(float at) { GetComponent<UISlider>().value = at >= 1f ? to : Mathf.Lerp(from, to, at); }
}
