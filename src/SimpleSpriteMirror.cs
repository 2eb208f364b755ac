/*
 * Keeps copies of a SimpleSprite's lowerLeftPixel and pixelDimensions so that a change to either
 * can be spotted. When DidChange finds one, it clears uvsInitialized so the sprite's UVs are
 * recomputed.
 */
using UnityEngine;

public class SimpleSpriteMirror : SpriteRootMirror
{
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;
		
	/// <summary>
	/// Both overrides cast s to SimpleSprite, so s must be one.
	/// </summary>
	public override void Mirror(SpriteRoot s)
	{
		base.Mirror(s);
		lowerLeftPixel = ((SimpleSprite) s).lowerLeftPixel;
		pixelDimensions = ((SimpleSprite) s).pixelDimensions;
	}

	public override bool DidChange(SpriteRoot s)
	{
		// check base class mirror calls
		if (base.DidChange(s)) return true;
		
		// A difference in either value returns true at once, before the other value is compared.
		if (((SimpleSprite) s).lowerLeftPixel != lowerLeftPixel) 
		{
			s.uvsInitialized = false; // need to recompute uvs for this sprite
			return true;
		}
		
		if (((SimpleSprite) s).pixelDimensions != pixelDimensions) 
		{
			s.uvsInitialized = false; // need to recompute uvs for this sprite
			return true;
		}

		// is unchanged
		return false;
	}
}
