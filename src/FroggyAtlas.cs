using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A texture atlas: the material that draws it and the sprites cut from it.
/// </summary>
[Serializable]
public class FroggyAtlas
{
	public Material material;
	public List<SpriteData> sprites = new List<SpriteData>();

	/// <summary>
	/// The four UV corners of the sprite with the given Id, [0] and [3] opposite; null when the
	/// atlas does not hold it.
	/// </summary>
	public Vector2[] GetUV(int frame)
	{
		SpriteData sprite = sprites.Find(delegate(SpriteData s) { return s.Id == frame; });
		if (sprite == null)
			return null;

		Vector2 a = sprite.uvMin;
		Vector2 b = sprite.uvMax;
		return new Vector2[] { a, new Vector2(b.x, a.y), new Vector2(a.x, b.y), b };
	}
}
