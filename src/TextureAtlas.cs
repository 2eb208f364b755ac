using System;
using UnityEngine;

/// <summary>
/// The frog's atlases. The registry is shared: FroggyPlayer fills it from the scene data and Init
/// makes each atlas's sprites findable by Id.
/// </summary>
[Serializable]
public class TextureAtlas : FroggyAtlas
{
	public static ListedDictionary<string, TextureAtlas> atlases = new ListedDictionary<string, TextureAtlas>();

	public void Init()
	{
		foreach (SpriteData sprite in sprites)
		{
			SpriteData.Register(sprite, this);
		}
	}

	/// <summary>
	/// Empties the registry; the scene data it was filled from is kept.
	/// </summary>
	public static void DisposeAll()
	{
		atlases = new ListedDictionary<string, TextureAtlas>();
	}
}
