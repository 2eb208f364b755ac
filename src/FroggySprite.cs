/// <summary>
/// A sprite shown on a bone plane. It has one frame, so it counts as changed only on its first
/// update.
/// </summary>
public class FroggySprite
{
	public SpriteData spriteData;
	public bool flipped;

	private bool shown = false;
	private bool changed = false;

	public FroggySprite(int spriteId, bool flipped)
	{
		spriteData = SpriteData.Get(spriteId);
		this.flipped = flipped;
	}

	public void Update()
	{
		changed = !shown;
		shown = true;
	}

	public bool HasChanged()
	{
		return changed;
	}

	public int GetCurrentFrame()
	{
		return spriteData.Id;
	}
}
