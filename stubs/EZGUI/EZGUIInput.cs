// Stands in for EZ GUI's pointer input: the host presses, holds and releases controls by their GameObject's name,
// and a place among the visible buttons of that name (from 1) where several share it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class EZGUIInput
{
	static readonly List<UIControlBase> held = new List<UIControlBase>();

	public static bool Press(string name, int place = 0)
	{
		UIControlBase c = Find(name, place);
		if (c == null || !Send(c, POINTER_INFO.INPUT_EVENT.PRESS)) return false;
		Send(c, POINTER_INFO.INPUT_EVENT.TAP);
		return true;
	}

	public static bool Hold(string name, int place = 0)
	{
		UIControlBase c = Find(name, place);
		if (c == null || !Send(c, POINTER_INFO.INPUT_EVENT.PRESS)) return false;
		held.Add(c);
		return true;
	}

	public static bool Release(string name, int place = 0)
	{
		held.RemoveAll(h => h == null);
		UIControlBase c = place > 0 ? Find(name, place) : held.LastOrDefault(h => h.gameObject.name == name) ?? Find(name, 0);
		if (c == null) return false;
		held.Remove(c);
		return Send(c, POINTER_INFO.INPUT_EVENT.TAP);
	}

	/// <summary>The labels, buttons or bars on active objects, in the scene's order.</summary>
	public static IEnumerable<T> Visible<T>() where T : Component
	{
		return Engine.SceneObjects<T>().Where(c => c.gameObject.activeInHierarchy);
	}

	static UIControlBase Find(string name, int place)
	{
		if (place > 0) return Visible<UIButton>().Where(b => b.gameObject.name == name).ElementAtOrDefault(place - 1);
		return Engine.SceneObjects<UIControlBase>()
			.Where(c => c.gameObject.name == name && c.gameObject.activeInHierarchy)
			.OrderByDescending(c => c.order).FirstOrDefault();
	}

	static bool Send(UIControlBase c, POINTER_INFO.INPUT_EVENT evt)
	{
		if (!c.AcceptsInput) return false;
		POINTER_INFO ptr = new POINTER_INFO { evt = evt, targetObj = c };
		c.OnInput(ref ptr);
		return true;
	}
}
