using UnityEngine;

/// <summary>
/// The bone plane of FroggyPlayer: a BoneSprite that takes each sprite's atlas from the sprite and
/// follows the flip state shared by all planes.
/// </summary>
public class SpritePlaneScript : BoneSprite
{
	private static bool flipped = false;

	public int boneId
	{
		get { return boneID; }
		set { boneID = value; }
	}

	public static void SetFlipped(bool f)
	{
		flipped = f;
	}

	public void Init()
	{
		Init(null);
	}

	public new Tg_Sprite GetSprite()
	{
		return base.GetSprite() as Tg_Sprite;
	}

	public void SetSprite(Tg_Sprite sprite)
	{
		// The old sprite is taken off first, so that it is never drawn from the new sprite's atlas.
		base.SetSprite(null);
		Init(sprite.spriteData.atlas);
		base.SetSprite(sprite);
	}

	/// <summary>
	/// Redraws the sprite in full (size, flip and pivot), with the shared flip state.
	/// </summary>
	public void Update()
	{
		Tg_Sprite sprite = GetSprite();
		if (sprite != null)
		{
			sprite.SetFlipped(flipped);
			Init(sprite.spriteData.atlas);
		}
	}
}
