/*
 * A singleton that loads font textures and sets character sizes for the SpriteText objects in the
 * scene. On landscape widths up to 512 it keeps the base fonts; on wider screens it swaps in the
 * x2 font assets. Awake registers the instance and snapshots the scene's SpriteTexts, and Start
 * sizes that snapshot. Other code calls SizeSpriteTexts() after creating new text. Textures this
 * class assigns to shared materials are recorded and cleared again when it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class UniversalSpriteTextSizer : MonoBehaviour {
	/// <summary>
	/// Guards Awake, because the instance getter can call Awake before Unity does.
	/// </summary>
	protected bool m_awake = false;
	
	//=================================================================================
	// Singleton Methods
	//=================================================================================
	private static UniversalSpriteTextSizer s_Instance = null; // must be static
	
	/// <summary>
	/// Lazy lookup: it calls Awake on the found object, so s_Instance is set and the snapshot is
	/// taken. A missing object is logged only in the editor.
	/// </summary>
	public static UniversalSpriteTextSizer instance {
		get {
			if( s_Instance == null )
			{
				UniversalSpriteTextSizer found = FindObjectOfType(typeof(UniversalSpriteTextSizer)) as UniversalSpriteTextSizer;
				if( found != null )
					found.Awake();
				s_Instance = found;
				
				if( s_Instance == null && Application.isEditor )
				{
					Debug.LogError("Could not locate a UniversalSpriteTextSizer object.");
				}
			}
			
			return s_Instance;
		}
	}
	
	/// <summary>
	/// Same lookup as the instance getter, without the error log.
	/// </summary>
	public static bool Exists() {
		if( s_Instance == null )
		{
			UniversalSpriteTextSizer found = FindObjectOfType(typeof(UniversalSpriteTextSizer)) as UniversalSpriteTextSizer;
			if( found != null )
				found.Awake();
			s_Instance = found;
		}
		return s_Instance != null;
	}
	
	/// <summary>
	/// Snapshot taken in Awake, used once in Start and then released.
	/// </summary>
	SpriteText[] foundSpriteTexts;
	ArrayList modifiedMaterials = new ArrayList();

	/// <summary>
	/// Clearing s_Instance lets a later instance register. UndoModifications removes the textures
	/// this instance put on shared materials.
	/// </summary>
	public void OnDestroy()
	{
		s_Instance = null;
		UndoModifications();
	}
	
	public void Awake()
	{
		if(m_awake) return; // some custom awake methods need to check if awake was already called. (ugly, but necessary)
		m_awake = true;

		// A second instance logs an error and stays unregistered, so its public SizeSpriteTexts()
		// returns immediately.
		if( s_Instance != null )
		{
			Debug.LogError( "You can only have one instance of this singleton object in existence." );
		}
		else
		{
			s_Instance = this;
		}

		foundSpriteTexts = FindObjectsOfType(typeof(SpriteText)) as SpriteText[];
	}
	
	void Start() {
		SizeSpriteTexts(foundSpriteTexts);
		foundSpriteTexts = null;
	}
	
	public void SizeSpriteTexts() {
		
		// Don't bother if this instance is no longer accesible
		if (s_Instance != this) {
			return;
		}

		// A fresh scan, so it includes objects created since Awake.
		SpriteText[] tempSpriteTexts = FindObjectsOfType(typeof(SpriteText)) as SpriteText[];
		SizeSpriteTexts(tempSpriteTexts);
	}
	
	private void SizeSpriteTexts(SpriteText[] spriteTexts) {

		foreach ( SpriteText st in spriteTexts )
		{
			
			// Force a texture load
			st.Start();
			
			// Font loading worked out.
			if ( Constants.GetLandscapeScreenWidth() <= 512.0f )
			{
				// On small screens the texture is loaded into the existing material, and SetFont
				// is then called with the same font and material so the text picks it up.
				LoadFontTexture(st);
				st.SetFont( st.font, st.renderer.sharedMaterial );
				SetCorrectFontSize( st );
			}
			else
			{
				// Base and x2 fonts map to the same character size in SetCorrectFontSize, so the
				// text keeps its size on screen while drawing higher-resolution glyphs.
				LoadDoubleSizeFontTexture(st);
				SetCorrectFontSize( st );
			}
		}
		
		// Frees assets no longer referenced, such as base fonts replaced by their x2 versions.
		Resources.UnloadUnusedAssets();
	}

	private void UndoModifications() {
		Material mat;
		for (int i=0; i<modifiedMaterials.Count; i++) {
			mat = (Material)modifiedMaterials[i];
			mat.mainTexture = null;
		}
	}
	
	/// <summary>
	/// Maps each of the four base fonts to its x2 asset and returns true on a swap. It returns
	/// false when the font is already x2, or when it is unknown, which is logged with the parent's
	/// name.
	/// </summary>
	private bool LoadDoubleSizeFontTexture( SpriteText spriteText )
	{
		if (spriteText.font.name == "BD_CartoonShout14_txt") {
			spriteText.SetFont( Resources.Load("Fonts/BD_CartoonShout14x2_txt") as TextAsset, Resources.Load("Fonts/BD_CartoonShout14x2") as Material );
			return true;
		}
		else if (spriteText.font.name == "BD_CartoonShout18_txt") {
			spriteText.SetFont( Resources.Load("Fonts/BD_CartoonShout18x2_txt") as TextAsset, Resources.Load("Fonts/BD_CartoonShout18x2") as Material );
			return true;
		}
		else if (spriteText.font.name == "BD_CartoonShout24_txt") {
			spriteText.SetFont( Resources.Load("Fonts/BD_CartoonShout24x2_txt") as TextAsset, Resources.Load("Fonts/BD_CartoonShout24x2") as Material );
			return true;
		}
		else if (spriteText.font.name == "BD_CartoonShout48_txt") {
			spriteText.SetFont( Resources.Load("Fonts/BD_CartoonShout48x2_txt") as TextAsset, Resources.Load("Fonts/BD_CartoonShout48x2") as Material );
			return true;
		}
		else if (spriteText.font.name == "BD_CartoonShout14x2_txt" || spriteText.font.name == "BD_CartoonShout18x2_txt" || spriteText.font.name == "BD_CartoonShout24x2_txt" || spriteText.font.name == "BD_CartoonShout48x2_txt") {
			// well...its already loaded. Don't do anything.
			return false;
		}
		else {
			Debug.LogError("Unexpected Font '"+spriteText.font.name+"' in \""+(spriteText.transform.parent != null ? spriteText.transform.parent.name+" > " : "")+spriteText.name+"\"");
			return false;
		}
	}
	
	// This function loads the font texture only if it is the Default texture.
	// When it changes the texture the material is stored
	//      (to unload it later, using UndoModifications() ) and then it is 
	//      returned to the default texture.
	private void LoadFontTexture( SpriteText spriteText )
	{
		// Only a material with no texture is filled, from a resource named after the material plus
		// "_0".
		if ( spriteText.renderer.sharedMaterial == null ) return;
		if ( spriteText.renderer.sharedMaterial.mainTexture != null) return;

		spriteText.renderer.sharedMaterial.mainTexture = Resources.Load("Fonts/"+spriteText.renderer.sharedMaterial.name+"_0") as Texture;
		if ( spriteText.renderer.sharedMaterial.mainTexture != null )
		{
			// Recorded only when the load succeeded, so UndoModifications clears only textures
			// assigned here.
			modifiedMaterials.Add( spriteText.renderer.sharedMaterial );
		}
	}
	
	/// <summary>
	/// The size is the point size divided by 16: 14 gives 0.875, 18 gives 1.125, 24 gives 1.5 and
	/// 48 gives 3.0. An unknown font falls back to pixel-perfect sizing.
	/// </summary>
	private void SetCorrectFontSize(SpriteText st) {
		if (st.font.name == "BD_CartoonShout14_txt" || st.font.name == "BD_CartoonShout14x2_txt") {
			st.SetCharacterSize(0.875f);
		} else if (st.font.name == "BD_CartoonShout18_txt" || st.font.name == "BD_CartoonShout18x2_txt") {
			st.SetCharacterSize(1.125f);
		} else if (st.font.name == "BD_CartoonShout24_txt" || st.font.name == "BD_CartoonShout24x2_txt") {
			st.SetCharacterSize(1.5f);
		} else if (st.font.name == "BD_CartoonShout48_txt" || st.font.name == "BD_CartoonShout48x2_txt") {
			st.SetCharacterSize(3.0f);
		} else {
			Debug.Log ("Error: Unknown font.  Using pixel perfect on "+GetFullName("",st.gameObject));
			st.pixelPerfect = true;
			st.UpdateCamera();
		}
	}

	/// <summary>
	/// Walks up to the root, prepending each name. Example: Text under Panel under Root gives "Root
	/// &gt; Panel &gt; Text".
	/// </summary>
	private string GetFullName(string prefix, GameObject go) {
		string name = go.name;
		while (go.transform.parent != null) { // Not sure if we can access parent after null test, so do it this clunky way
			go = go.transform.parent.gameObject;
			name = go.name + " > " + name; // Send back in expected order
		}
		return prefix + name;
	}
}
