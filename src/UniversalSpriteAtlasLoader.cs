using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that fills empty material textures with resolution-specific atlases from Resources,
/// and clears them again on destroy.
/// </summary>
public class UniversalSpriteAtlasLoader : MonoBehaviour {
	protected bool m_awake = false;
	
	//=================================================================================
	// Singleton Methods
	//=================================================================================
	private static UniversalSpriteAtlasLoader s_Instance = null; // must be static
	ArrayList modifiedMaterials = new ArrayList();
	
	private string instanceString = " (Instance)";
	private string emptyString = string.Empty;
	public static UniversalSpriteAtlasLoader instance {
		get {
			if( s_Instance == null )
			{
				UniversalSpriteAtlasLoader found = FindObjectOfType(typeof(UniversalSpriteAtlasLoader)) as UniversalSpriteAtlasLoader;
				// Awake is called by hand so the instance is ready even if Unity has not woken it
				// yet; the m_awake flag keeps it to a single run.
				if( found != null )
					found.Awake();
				s_Instance = found;
				
				if( s_Instance == null && Application.isEditor )
				{
					Debug.LogError("Could not locate a UniversalSpriteAtlasLoader object.");
				}
			}
			
			return s_Instance;
		}
	}
	
	public static bool Exists() {
		if( s_Instance == null )
		{
			UniversalSpriteAtlasLoader found = FindObjectOfType(typeof(UniversalSpriteAtlasLoader)) as UniversalSpriteAtlasLoader;
			if( found != null )
				found.Awake();
			s_Instance = found;
		}
		return s_Instance != null;
	}
	
	public void OnDestroy()
	{
		s_Instance = null;
		UndoModifications();
	}
	
	public void Awake()
	{
		// A second call would load the atlases twice.
		if(m_awake) return; // some custom awake methods need to check if awake was already called. (ugly, but necessary)
		m_awake = true;

		if( s_Instance != null )
		{
			Debug.LogError( "You can only have one instance of this singleton object in existence." );
		}
		else
		{
			s_Instance = this;
		}
		
		LoadSpriteAtlases();
	}
	
	public void LoadChildSpriteAtlases(Transform t) {

		Renderer[] rends = t.GetComponentsInChildren<Renderer>(true);
		
		LoadChildSpriteAtlases(rends);
	}
	
	public void LoadSpriteAtlases() {
		LoadChildSpriteAtlases(FindObjectsOfType(typeof(Renderer)) as Renderer[]);
	}

	// For the given Renderer List, load Sprite Atlases as required
	public void LoadChildSpriteAtlases(Renderer[] renderers) {

		// Don't bother if this instance is no longer accesible
		if (s_Instance != this) {
			return;
		}

		string resourcePath = emptyString;

		// Go through all of the renderers..
		foreach( Renderer ren in renderers )
		{
			// The ones with null materials are of no concern to us.
			if ( ren.sharedMaterial == null )
				continue;

			// If the main texture exists, then we're good.
			if ( ren.sharedMaterial.mainTexture != null)
				continue;

			resourcePath = emptyString;

			// So far our only support is for if >480 width (like ipad or big droid).  Assume <480 otherwise.
			if (Screen.width > 480) {
				// Runtime copies carry " (Instance)" in their name, which is stripped to match the
				// resource file name.
				resourcePath = "SpriteAtlases/Retina/"+ren.sharedMaterial.name.Replace(instanceString, emptyString);
			} else { // 480 width and below
				resourcePath = "SpriteAtlases/Standard/"+ren.sharedMaterial.name.Replace(instanceString, emptyString);
			}

			ren.sharedMaterial.mainTexture = Resources.Load(resourcePath) as Texture;

			if ( ren.sharedMaterial.mainTexture != null ) {
				// Only materials that were actually changed are recorded, so UndoModifications
				// resets just those.
				modifiedMaterials.Add (ren.sharedMaterial);
			}
		}
	}

	private void UndoModifications() {
		Material mat;
		for (int i=0; i<modifiedMaterials.Count; i++) {
			mat = (Material)modifiedMaterials[i];
			// Sets the textures back to null so the shared materials do not keep the loaded
			// atlases.
			mat.mainTexture = null;
		}
	}
}
