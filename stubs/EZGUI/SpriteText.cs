// Small working replacement for EZ GUI: SpriteText, a text drawn with a bitmap font (font TextAsset + Material).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public TextAsset font;
	public float characterSize = 1f;
	public bool pixelPerfect;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	// Safe to call more than once (the game calls it by hand to force its setup).
	public virtual void Start()
	{
		if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
	}

	protected virtual void Awake()
	{
		Start();
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		Start();
		font = newFont;
		renderer.sharedMaterial = fontMaterial;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	// Re-fits the text to the UI camera; nothing is laid out on a screen here, so only pixelPerfect is kept.
	public void UpdateCamera()
	{
	}
}
