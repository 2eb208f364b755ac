// Stands in for EZ GUI's control base and UIButton (with the project's IsReleaseEnabled/NeedTapSound additions) and ControlCopyFlags.
using System;
using UnityEngine;

[Flags]
public enum ControlCopyFlags { Settings = 1, Appearance = 2, All = Settings | Appearance }

public class UIControlBase : SpriteRoot, IUIObject
{
	public enum CONTROL_STATE { NORMAL, ACTIVE, DISABLED }

	public CONTROL_STATE controlState;
	protected bool m_controlIsEnabled = true;
	protected bool deleted;
	bool releaseEnabled;
	EZInputDelegate inputDelegate;
	SpriteText label;
	static long created;
	internal long order;

	public object Data { get; set; }

	public SpriteText spriteText
	{
		get
		{
			if (label == null)
			{
				GameObject go = new GameObject(name + " text");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				label = go.AddComponent<SpriteText>();
			}
			return label;
		}
		set { label = value; }
	}

	public bool IsReleaseEnabled
	{
		get
		{
			bool r = releaseEnabled;
			releaseEnabled = false;
			return r;
		}
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void SetControlState(CONTROL_STATE s)
	{
		controlState = s;
		m_controlIsEnabled = s != CONTROL_STATE.DISABLED;
	}

	public bool IsHidden()
	{
		return !gameObject.activeInHierarchy;
	}

	public bool AcceptsInput
	{
		get { return !deleted && m_controlIsEnabled && !IsHidden(); }
	}

	protected void Awake()
	{
		order = ++created;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!AcceptsInput) return;
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			controlState = CONTROL_STATE.ACTIVE;
			releaseEnabled = true;
		}
		else if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
		{
			controlState = CONTROL_STATE.NORMAL;
		}
		if (inputDelegate != null) inputDelegate(ref ptr);
	}

	protected void OnDestroy()
	{
		deleted = true;
	}
}

public class UIButton : UIControlBase
{
	public bool NeedTapSound = true;
	/// <summary>
	/// In this stub, repeat, whenToInvoke and delay are only stored and copied; nothing reads them.
	/// In EZ GUI's UIButton, they decide on which event, after what delay and how often the
	/// button's invoked method runs.
	/// </summary>
	public bool repeat;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	public override void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}

	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		if ((flags & ControlCopyFlags.Appearance) == ControlCopyFlags.Appearance) base.Copy(s);
		UIButton b = s as UIButton;
		if (b == null || (flags & ControlCopyFlags.Settings) != ControlCopyFlags.Settings) return;
		NeedTapSound = b.NeedTapSound;
		repeat = b.repeat;
		whenToInvoke = b.whenToInvoke;
		delay = b.delay;
	}
}
