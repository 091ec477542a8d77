using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands its items out in random order, each once, before it starts over.
/// </summary>
public class ShuffleBag<T>
{
	private List<T> items = new List<T>();
	private int remaining;

	public int Count
	{
		get { return items.Count; }
	}

	public void Add(T item)
	{
		items.Add(item);
		remaining = items.Count;
	}

	public T Next()
	{
		if (remaining == 0)
		{
			remaining = items.Count;
		}
		// Picks among the items not yet handed out, then moves it behind them.
		int pick = Random.Range(0, remaining);
		remaining--;
		T item = items[pick];
		items[pick] = items[remaining];
		items[remaining] = item;
		return item;
	}
}
