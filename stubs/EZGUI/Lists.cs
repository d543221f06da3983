// Small working replacement for EZ GUI: the scroll list (UIScrollList) and its rows (UIListItemContainer).
using System.Collections.Generic;
using UnityEngine;

// A row of a list: a container whose child controls are what the pointer hits.
public class UIListItemContainer : EZControl, IUIListObject
{
	public string text = "";

	public object Data { get; set; }

	// The row's label: kept here and shown by the row's first SpriteText.
	public string Text
	{
		get { return text; }
		set
		{
			text = value ?? "";
			SpriteText[] labels = GetComponentsInChildren<SpriteText>(true);
			if (labels.Length > 0) labels[0].Text = text;
		}
	}
}

public class UIScrollList : MonoBehaviour
{
	readonly List<IUIListObject> items = new List<IUIListObject>();

	public int Count { get { return items.Count; } }

	// The item becomes a child of the list, placed below the ones already in it.
	public void AddItem(IUIListObject item)
	{
		items.Add(item);
		item.transform.parent = transform;
		Place(items.Count - 1);
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in items) Object.Destroy(item.gameObject);
		items.Clear();
	}

	public void RepositionItems()
	{
		for (int i = 0; i < items.Count; i++) Place(i);
	}

	void Place(int i)
	{
		items[i].transform.localPosition = new Vector3(0f, -i, 0f);
	}

	// Nothing is drawn here, so scrolling and selecting change nothing the game or the host reads.
	public void ScrollListTo(float pos)
	{
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
	}

	public void SetSelectedItem(int index)
	{
	}
}
