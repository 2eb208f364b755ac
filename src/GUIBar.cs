/*
 * Holds a bar's tag and a shown flag and moves its transform. SetZ changes only the depth, and
 * SetPosition changes only x and y, so the two can be set independently. Show and Hide are virtual
 * and here only set the flag.
 */
using UnityEngine;

public class GUIBar : MonoBehaviour
{
	private GUILayerBars tag;
	/// <summary>
	/// Read by IsShowed; SetShowed, Show and Hide write it.
	/// </summary>
	private bool Showed;
	
	public GUILayerBars Tag
	{
		get
		{
			return this.tag;
		}
		set
		{
			this.tag = value;
		}
	}
	
	public void SetZ(float z)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}
	
	public void SetPosition(Vector2 position)
	{
		transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
	}
	
	public void SetShowed(bool b)
	{
		Showed = b;
	}
	
	public bool IsShowed()
	{
		return Showed;
	}
	
	public virtual void Show()
	{
		Showed = true;
	}
	
	public virtual void Hide()
	{
		Showed = false;
	}
}
