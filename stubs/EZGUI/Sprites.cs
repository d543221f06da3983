// Small working replacement for EZ GUI: the sprite classes (SpriteBase, AutoSpriteBase, SimpleSprite, PackedSprite, UVAnimation).
using UnityEngine;

// A sprite draws through a Renderer (the game switches renderer.enabled and reads its material).
[RequireComponent(typeof(MeshRenderer))]
public abstract class SpriteBase : MonoBehaviour
{
	public Color color = Color.white;

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}
}

public abstract class AutoSpriteBase : SpriteBase
{
}

// Nothing is drawn here, so what the sprite shows of its texture changes nothing the game or the host reads.
public class SimpleSprite : SpriteBase
{
	public void SetPixelDimensions(Vector2 size)
	{
	}

	public void SetTexture(Texture2D tex)
	{
	}

	public void SetLowerLeftPixel(int x, int y)
	{
	}
}

// One clip of a PackedSprite: index is its place in the sprite's animations; a non-looping clip ends after its frames.
[System.Serializable]
public class UVAnimation
{
	public int index;
	public int frameCount = 1;
	public float framerate = 15f;
	public bool loop;
}

public class PackedSprite : AutoSpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];

	UVAnimation curAnim;
	float animTime;

	public void DoAnim(int index)
	{
		curAnim = index >= 0 && index < animations.Length ? animations[index] : null;
		if (curAnim != null) curAnim.index = index;
		animTime = 0f;
	}

	public UVAnimation GetCurAnim()
	{
		return curAnim;
	}

	protected virtual void Update()
	{
		if (curAnim == null) return;
		animTime += Time.deltaTime;
		if (!curAnim.loop && animTime * curAnim.framerate >= curAnim.frameCount) curAnim = null;
	}
}
