/// <summary>
/// The sprite of a SpritePlaneScript.
/// </summary>
public class Tg_Sprite : FroggySprite
{
	public Tg_Sprite(int spriteId, bool flipped) : base(spriteId, flipped)
	{
	}

	public void SetFlipped(bool flipped)
	{
		this.flipped = flipped;
	}
}
