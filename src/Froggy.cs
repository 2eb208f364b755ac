/*
 * Runs the player skeleton update at unit scale, then reapplies this object's scale (0.5 by
 * default) every frame.
 */
using UnityEngine;

public class Froggy : FroggyPlayer
{
	private float scale = 0.5F;

	void Awake()
	{
		Init();
	}

	public void SetScale(float scale)
	{
		this.scale = scale;
	}
		
	void Update()
	{
		transform.localScale = new Vector3(1, 1, 1);
		UpdateFroggy();
		
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
