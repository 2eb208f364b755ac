using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sprite of an atlas: its UV corners in the atlas texture and its pivot in pixels. Atlases
/// register their sprites when they are initialised, and sprites are then found by Id.
/// </summary>
[Serializable]
public class SpriteData
{
	private static Dictionary<int, SpriteData> loaded = new Dictionary<int, SpriteData>();

	public int Id;
	public Vector2 uvMin;
	public Vector2 uvMax;
	public Vector2 pivot;

	[NonSerialized]
	public FroggyAtlas atlas;

	public static void Register(SpriteData sprite, FroggyAtlas atlas)
	{
		sprite.atlas = atlas;
		loaded[sprite.Id] = sprite;
	}

	/// <summary>
	/// Null when no initialised atlas holds the sprite.
	/// </summary>
	public static SpriteData Get(int id)
	{
		SpriteData sprite;
		loaded.TryGetValue(id, out sprite);
		return sprite;
	}

	public static void DisposeAll()
	{
		loaded.Clear();
	}
}
