// Small working replacement for EZ GUI: the sprite classes (SpriteBase, AutoSpriteBase, SimpleSprite, PackedSprite, UVAnimation).
using UnityEngine;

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

	// A sprite draws through a Renderer (the game switches renderer.enabled and reads its material).
	protected virtual void Awake()
	{
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}
}

public abstract class AutoSpriteBase : SpriteBase
{
}

public class SimpleSprite : SpriteBase
{
	public Vector2 pixelDimensions;
	public Vector2 lowerLeftPixel;
	public Texture2D texture;

	public void SetPixelDimensions(Vector2 size)
	{
		pixelDimensions = size;
	}

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
	}

	public void SetLowerLeftPixel(int x, int y)
	{
		lowerLeftPixel = new Vector2(x, y);
	}
}

// One clip of a PackedSprite: index is its place in the sprite's animations; a non-looping clip ends after its frames.
[System.Serializable]
public class UVAnimation
{
	public int index;
	public string name;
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
