// Stands in for EZ GUI / SpriteManager 2's PackedSprite.
using UnityEngine;

public class PackedSprite : SpriteRoot
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Vector2 offset;

	public void SetState(int index)
	{
		PlayAnim(index);
	}

	public void SetUVs(Rect uvs)
	{
		uvRect = uvs;
	}

	public void SetOffset(Vector2 o)
	{
		offset = o;
	}
}
