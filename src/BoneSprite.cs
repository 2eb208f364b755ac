/*
 * Keeps a PackedSprite's texture coordinates in step with a frame-animated sprite taken from an
 * atlas. Init stores the atlas and component and runs a forced pass. Update runs unforced passes,
 * which rewrite the UVs only when the sprite reports a new frame. SetSprite swaps the renderer's
 * material to the atlas material, or to null, and re-runs Init for a new sprite, so its size and
 * pivot offset are worked out again.
 */
using UnityEngine;

public class BoneSprite : MonoBehaviour {
	public int boneID;
	private FroggyAtlas atlas;
	private PackedSprite spriteComponent;
	private FroggySprite sprite;

	public void Init(FroggyAtlas atlas)
	{
		this.atlas = atlas;
		spriteComponent = GetComponent(typeof(PackedSprite)) as PackedSprite;
		
		SpriteUpdateProcess(true);
	}

	void Update()
	{
		SpriteUpdateProcess(false);
	}

	private void SpriteUpdateProcess(bool forced)
	{
		if (sprite != null) {
			sprite.Update ();
	
			if (sprite.HasChanged () || forced) {
				// UVs are fetched on every change and on every forced pass, whether or not the
				// component exists.
				Vector2[] uv = atlas.GetUV (sprite.GetCurrentFrame ());
	
				if (spriteComponent != null && uv != null) {
					// The rect spans corners 0 and 3. For example, uv[0]=(0.25,0.5) and
					// uv[3]=(0.5,0.75) give Rect(0.25, 0.5, 0.25, 0.25).
					spriteComponent.SetUVs (new Rect (uv [0].x, uv [0].y, uv [3].x - uv [0].x, uv [3].y - uv [0].y));
				}
				
				if (forced) {
					if (spriteComponent == null)
						return;
		
					Vector2[] uvRect = atlas.GetUV (sprite.GetCurrentFrame ());
		
					// Pixel size is the texture size times the UV span, so a 1024-wide texture
					// with a 0.25 span gives a width of 256.
					Vector2 size = new Vector2 (gameObject.renderer.sharedMaterial.mainTexture.width * (uvRect [3].x - uvRect [0].x),
						gameObject.renderer.sharedMaterial.mainTexture.height * (uvRect [3].y - uvRect [0].y));
		
					spriteComponent.SetSize ((int)size.x, (int)size.y);
		
					transform.localScale = new Vector3 (sprite.flipped ? 1 : -1, 1,
						sprite.flipped ? 1 : 1);
		
					// The offset is the pivot minus half the sprite size, so a pivot at the
					// sprite's centre gives a zero offset.
					Vector2 offset = new Vector2 (
						sprite.spriteData.pivot.x - (Mathf.Abs (spriteComponent.width) / 2),
						sprite.spriteData.pivot.y - (Mathf.Abs (spriteComponent.height) / 2));
					
					spriteComponent.SetOffset (new Vector2 ((sprite.flipped ? -1 : -1) * offset.x,
						offset.y));
		
				}
			}
		}
	}
	
	public void SetSprite(FroggySprite sprite)
	{
		this.sprite = sprite;
		
		if (sprite != null) {
			gameObject.renderer.sharedMaterial = atlas.material;
		} else {
			gameObject.renderer.sharedMaterial = null;
		}
		
		if(sprite != null) {
			sprite.Update();
			Init(atlas);
		}
	}

	public FroggySprite GetSprite()
	{
		return sprite;
	}
}
