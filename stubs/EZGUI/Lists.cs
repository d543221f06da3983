// Small working replacement for EZ GUI: the scroll list (UIScrollList) and its rows (UIListItemContainer).
using System.Collections.Generic;
using UnityEngine;

// A row of a list: a container whose child controls are what the pointer hits.
public class UIListItemContainer : EZControl, IUIListObject
{
	public string text = "";

	object data;

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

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
	public float itemSpacing = 1f;

	readonly List<IUIListObject> items = new List<IUIListObject>();
	float scrollPos;
	int selectedIndex = -1;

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
		foreach (IUIListObject item in items)
		{
			if (destroy) Object.Destroy(item.gameObject);
			else item.transform.parent = null;
		}
		items.Clear();
		selectedIndex = -1;
		scrollPos = 0f;
	}

	public void RepositionItems()
	{
		for (int i = 0; i < items.Count; i++) Place(i);
	}

	void Place(int i)
	{
		items[i].transform.localPosition = new Vector3(0f, -i * itemSpacing, 0f);
	}

	// 0 = top, 1 = bottom.
	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		int i = items.IndexOf(item);
		if (i >= 0) ScrollListTo(items.Count > 1 ? (float)i / (items.Count - 1) : 0f);
	}

	public void SetSelectedItem(int index)
	{
		selectedIndex = index >= 0 && index < items.Count ? index : -1;
	}
}
