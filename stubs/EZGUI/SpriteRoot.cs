// Stands in for the EZ GUI / SpriteManager 2 sprite base: SpriteRoot, SimpleSprite, SpriteRootMirror, UVAnimation, CSpriteFrame, TextureAnim.
using UnityEngine;

public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15f;
	public bool loop;
}

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { }

	public float width;
	public float height;
	public bool uvsInitialized;
	public UVAnimation[] animations = new UVAnimation[0];
	public int curAnim = -1;
	public int curFrame;
	float animTime;
	bool animating;

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// Only the frame counter moves here and no UVs are changed, whereas SpriteManager 2 shows each
	/// frame of the animation on the sprite.
	/// </summary>
	public void PlayAnim(int index)
	{
		if (animations == null || index < 0 || index >= animations.Length) return;
		curAnim = index;
		curFrame = 0;
		animTime = 0f;
		animating = true;
	}

	protected void Update()
	{
		if (!animating) return;
		UVAnimation a = animations[curAnim];
		animTime += Time.deltaTime;
		curFrame = (int)(animTime * a.framerate);
		if (curFrame < a.frameCount) return;
		if (a.loop && a.frameCount > 0) curFrame %= a.frameCount;
		else
		{
			curFrame = Mathf.Max(0, a.frameCount - 1);
			animating = false;
		}
	}

	public virtual void Copy(SpriteRoot s)
	{
		SetSize(s.width, s.height);
		animations = s.animations;
	}
}

public class SimpleSprite : SpriteRoot
{
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;
}

public class SpriteRootMirror
{
	public float width, height;

	public virtual void Mirror(SpriteRoot s)
	{
		width = s.width;
		height = s.height;
	}

	public virtual bool DidChange(SpriteRoot s)
	{
		return s.width != width || s.height != height;
	}
}

public class CSpriteFrame { }

public class TextureAnim { }
