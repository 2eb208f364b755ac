// Stands in for EZ GUI's UIRadioBtn, UIProgressBar, UIScrollList and UIListItemContainer.
using System.Collections.Generic;
using UnityEngine;

public class UIRadioBtn : UIControlBase
{
	bool value;

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (!value || transform.parent == null) return;
			foreach (UIRadioBtn other in transform.parent.GetComponentsInChildren<UIRadioBtn>())
			{
				if (other != this && other.transform.parent == transform.parent) other.value = false;
			}
		}
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (AcceptsInput && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) Value = true;
		base.OnInput(ref ptr);
	}
}

public class UIProgressBar : UIControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UIScrollList : MonoBehaviour
{
	public List<UIListItemContainer> items = new List<UIListItemContainer>();
	public float ScrollPosition;

	public void AddItem(UIListItemContainer item)
	{
		if (item == null) return;
		item.transform.parent = transform;
		items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (UIListItemContainer item in items)
			{
				if (item != null) Destroy(item.gameObject);
			}
		}
		items.Clear();
	}

	/// <summary>
	/// scrollTime is ignored and the position jumps to the item at once, whereas EZ GUI scrolls the
	/// list to it over that time.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= items.Count) return;
		ScrollPosition = items.Count > 1 ? index / (float)(items.Count - 1) : 0f;
	}
}

public class UIListItemContainer : MonoBehaviour
{
	public void MakeChild(GameObject go)
	{
		go.transform.parent = transform;
	}
}
