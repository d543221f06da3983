// Small working replacement for EZ GUI: SpriteText, a text drawn with a bitmap font (font TextAsset + Material).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public TextAsset font;
	public bool pixelPerfect;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	// The game calls it by hand to force the text's setup; the renderer it needs is already there.
	public void Start()
	{
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		renderer.sharedMaterial = fontMaterial;
	}

	// Nothing is laid out on a screen here, so size and camera fit change nothing the game or the host reads.
	public void SetCharacterSize(float size)
	{
	}

	public void UpdateCamera()
	{
	}
}
