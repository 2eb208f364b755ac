/*
 * Base component for a popup window on GUIPopUpLayer's stack. SetZ stores the Z the layer assigns
 * when the popup is covered, while SetActive moves it to ACTIVE_POPUP_Z without changing that
 * stored value. The show and hide coroutines run on Gamelogic.Instance, play named clips on child
 * Animation components one after another, and raise isPlayingAnimation, which the layer polls
 * before pushing another popup. Escape invokes the callback set by InitCloseButton only while this
 * popup is the top of the layer's stack.
 */
using System.Collections;
using UnityEngine;

public class GUIPopUp : MonoBehaviour
{
	/// <summary>
	/// This Z is given to the top popup. GUIPopUpLayer also treats positions at or below it as the
	/// active one when it looks for the lowest Z.
	/// </summary>
	public const float ACTIVE_POPUP_Z = -1500f;
	
	public delegate void dOnClose();
	
	private float originalZ;
	
	/** 
	 * @returns the original Z position (before active state) 
	 */
	public float OriginalZ
	{
		get { return originalZ; }
		set { originalZ = value; }
	}
	
	public bool isPlayingAnimation;
	
	public Transform prefabGUIBlocker;
	Transform GUIBlocker;
	
	public Transform prefabGUIBlack;
	Transform GUIBlack;
	
	public int scrollListPage;
	
	public dOnClose OnCloseEvent;
	public void InitCloseButton(dOnClose onClose)
	{
		OnCloseEvent = onClose;
	}

	private bool IsActivePopup()
	{
		return GUIPopUpLayer.Instance.GetTopPopup() == this;
	}
	
	protected void Update()
	{
		// With no close callback, or when another popup is on top, Escape does nothing here.
		if(Input.GetKeyDown(KeyCode.Escape) && IsActivePopup() && OnCloseEvent != null)
		{
			OnCloseEvent();
		}
	}
	
	public void SetZ(float z)
	{
		originalZ = z;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}
	
	public void SetActive()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, ACTIVE_POPUP_Z);
	}
	
	public void SetPosition(Vector2 position)
	{
		transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
	}
	
	protected virtual void OnEscapePressed()
	{ 
	}
		
	public IEnumerator PlayShowAnimation()
	{
		yield return Gamelogic.Instance.StartCoroutine(PlayShowAnimation(new Vector3(0,0,0), 0));
	}
	
	public IEnumerator PlayShowAnimation(Vector3 pos, float size)
	{
		
		// For each child Animation, WindowFromLeft is played and awaited before WindowScaleShow,
		// and the components are handled in turn, so two components that both have both clips give
		// four sequential waits. A clip that is already playing is neither restarted nor awaited.
		Animation[] anims = GetComponentsInChildren<Animation>();
		if (anims != null)
		{
			foreach (Animation anim in anims)
			{
				if (anim != null)
				{
					if (HasAnimState(anim,"WindowFromLeft"))
					{
						if (!anim.IsPlaying("WindowFromLeft"))
						{
							isPlayingAnimation = true;
							anim.Play("WindowFromLeft");
							yield return Gamelogic.Instance.StartCoroutine(WaitForAnimation(anim, "WindowFromLeft"));
							isPlayingAnimation = false;
						}
					}
					
					if (HasAnimState(anim,"WindowScaleShow"))
					{
						if (!anim.IsPlaying("WindowScaleShow"))
						{	
							isPlayingAnimation = true;
							anim.Play("WindowScaleShow");
							yield return Gamelogic.Instance.StartCoroutine(WaitForAnimation(anim, "WindowScaleShow"));
							isPlayingAnimation = false;
						}
					}
				}
			}
		}
		
		
	}
	
	public IEnumerator PlayHideAnimation()
	{
		Animation[] anims = GetComponentsInChildren<Animation>();
		if (anims != null)
		{
			foreach (Animation anim in anims)
			{
				if (anim != null)
				{
					if (HasAnimState(anim,"WindowToRight"))
					{
						if (!anim.IsPlaying("WindowToRight"))
						{
							isPlayingAnimation = true;
							anim.Play("WindowToRight");
							yield return Gamelogic.Instance.StartCoroutine(WaitForAnimation(anim, "WindowToRight"));
						}
					}
					
					if (HasAnimState(anim,"WindowScaleHide"))
					{
						if (!anim.IsPlaying("WindowScaleHide"))
						{
							isPlayingAnimation = true;
							anim.Play("WindowScaleHide");
							yield return Gamelogic.Instance.StartCoroutine(WaitForAnimation(anim, "WindowScaleHide"));
						}
					}
				}
			}
		}
	}
	
	IEnumerator WaitForAnimation(Animation animation, string animName)
	{
		// Polls once per frame, and also ends when the Animation component has been destroyed.
		while (animation != null && animation.IsPlaying(animName))
		{ 
			yield return null;
		}
	}
	
	bool HasAnimState(Animation anim, string animName)
	{
		if (anim != null)
		{
			// Enumerating an Animation yields its AnimationState entries; the names must match
			// exactly.
			foreach (AnimationState animState in anim)
			{
				if (animState.name == animName)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	protected void BlockGUIBehind()
	{
		// The blocker goes at local z 2, one unit beyond the backdrop that BlackGUIBehind places
		// at z 1. Both are parented to this popup, so they are destroyed along with it.
		GUIBlocker = Instantiate(prefabGUIBlocker) as Transform;
		GUIBlocker.transform.parent = transform;
		GUIBlocker.transform.localPosition = new Vector3(0, 0, 2);		
	}
	
	protected void BlackGUIBehind()
	{
		GUIBlack = Instantiate(prefabGUIBlack) as Transform;
		GUIBlack.transform.parent = transform;
		GUIBlack.transform.localPosition = new Vector3(0, 0, 1);
	}
}
