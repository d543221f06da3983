/*
 * Shows a scrolling list of the unlocked tricks and, when an item is tapped, plays a reference
 * ghost run of that trick in a separate camera panel. Show rebuilds the list only when the
 * unlocked trick or grind count differs from the counts it was last built with; otherwise it just
 * scrolls back to the top. A tap on an item starts playback. The ghost's start callback brings in
 * the camera panel, and its finish callback turns off the reference camera and returns to the
 * panel that was current at the tap. Start must run before the back buttons respond.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TrickListMenu
/// Stores the info to display the trick list menu
/// </summary>
public class TrickListMenu : MonoBehaviour {
	public CameraMan cameraMan;
	
	public GhostRun trickReferenceGhost;
	public SoundFXManager soundFXManager;

	// main menu panels
	public UIPanelManager panelManager;
	public UIPanel menuPanel;

	// trick reference video panels
	public Camera2D trickRefCamera;
	public UIPanel trickCameraPanel;
	public UIButton trickCameraBackButton;
	public SpriteText trickCameraInstructionsText;

	// trick list panel
	public UIPanel trickListPanel;
	public UIButton trickListBackButton;
	public UIScrollList trickScrollList;
	
	public GameObject listItemPrefab;
	
	// for going back to previous displayed panel
	private UIPanelBase trickCameraPreviousPanel;

	/// <summary>
	/// Unlock counts the list was last built from. -1 means it was never built, so the first Show
	/// rebuilds unless a getter itself returns -1.
	/// </summary>
	private int grindUnlockedN = -1;
	private int trickUnlockedN = -1;

	public void Awake()
	{
		grindUnlockedN = -1;
		trickUnlockedN = -1;
	}

	void OnDestroy() {
		// Release references
		cameraMan = null;
		trickReferenceGhost = null;
		soundFXManager = null;
		panelManager = null;
		trickCameraPreviousPanel = null;
	}

	public void Start()
	{
		trickListBackButton.SetInputDelegate(TrickListBackButtonDelegate);
		trickCameraBackButton.SetInputDelegate(TrickCameraBackButtonDelegate);
	}
	
	/// <summary>
	/// Used by the camera panel's back button to end reference playback early.
	/// </summary>
	public void Stop()
	{
		trickReferenceGhost.FinishGhostRun(false, 0f);
	}
	
	public void Show() {
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn( trickListPanel );
		// Example: the list was built with 5 tricks and 2 grinds, and a grind is then unlocked;
		// the counts become 5 and 3, which differ from the cache, so the list is cleared and
		// rebuilt.
		if (trickUnlockedN != GlobalGameOptions.GetNumUnlockedTricks() || grindUnlockedN != GlobalGameOptions.GetNumUnlockedGrinds()) {
			trickUnlockedN = GlobalGameOptions.GetNumUnlockedTricks();
			grindUnlockedN = GlobalGameOptions.GetNumUnlockedGrinds();
			trickScrollList.ClearList(true);
			List<IUIListObject> tempItemList = new List<IUIListObject>();

			// Walks enum values 1 through 22, skipping 0. Each unlocked value gets an item whose
			// Data holds the enum value, so the tap handler can recover which trick to play.
			for( int i = 1; i < 23; ++i )
			{
				if( GlobalGameOptions.IsTrickUnlocked( (BIKE_TRICK_FAMILY)i ) )
				{
					GameObject listItemObject = Instantiate( listItemPrefab ) as GameObject;
					UIListItemContainer line = listItemObject.GetComponent<UIListItemContainer>();
		            line.SetInputDelegate( TrickReferenceItemDelegate );
	                line.Data = (BIKE_TRICK_FAMILY)i;	
	                line.Text = BikeTrick.GetTrickNameAndInstructions( (BIKE_TRICK_FAMILY)i );
	                tempItemList.Add(line);
				}
			}

			// Runs after the new items are instantiated and before they are added. The sizer
			// rescans the whole scene, so the new item texts also get font textures and character
			// sizes.
			UniversalSpriteTextSizer.instance.SizeSpriteTexts();

			foreach ( IUIListObject uiItem in tempItemList )
			{
				trickScrollList.AddItem( uiItem );
			}
			// A rebuilt list starts at the top with the first item selected.
			trickScrollList.ScrollListTo(0);
	        trickScrollList.SetSelectedItem(0);
		} else {
			trickScrollList.ScrollListTo(0); // if continue was pressed after watching a trick - we need to reset scroll
			trickScrollList.SetSelectedItem(0);
		}
	}

	/// <summary>
	/// A tap returns to the main menu panel.
	/// </summary>
	private void TrickListBackButtonDelegate(ref POINTER_INFO ptr)
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			soundFXManager.PlayMenuButtonFX();
			panelManager.BringIn( menuPanel );
		}
	}
	
	private void TrickCameraBackButtonDelegate(ref POINTER_INFO ptr)
	{
		if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			soundFXManager.PlayMenuButtonFX();
			Stop();
		}
	}
	
	/// <summary>
	/// Acts only on release-type events, and ignores any touch that moved more than 30 device units
	/// on either axis, so dragging the scroll list doesn't start playback. Example: a press at
	/// y=100 released at y=160 gives diffY 60, so it is ignored.
	/// </summary>
	private void TrickReferenceItemDelegate(ref POINTER_INFO ptr)
	{
		if ( IsButtonOffEvent( ptr.evt ) )
		{
			float distX = ptr.devicePos.x - ptr.origPos.x;
			float distY = ptr.devicePos.y - ptr.origPos.y;

			float diffX = Mathf.Abs(distX);
			float diffY = Mathf.Abs(distY);
			
			if ( diffX > 30.0f || diffY > 30.0f )
				return;
			
			// Taps are ignored while a reference run is already playing, so playback isn't
			// restarted.
			if ( !trickReferenceGhost.IsPlaying() )
			{
				soundFXManager.PlayMenuButtonFX();
				cameraMan.EnableTrickReferenceCamera();
				// Remembered so OnGhostRunPlaybackFinished can return to this panel.
				trickCameraPreviousPanel = panelManager.CurrentPanel;
				// The pointer target is a child of the list item, so the container is fetched from
				// its parent.
				IUIListObject listItem = ptr.targetObj.transform.parent.GetComponent<UIListItemContainer>();
				
				if ( listItem != null )
				{
					// Data holds the enum value stored in Show; it is unboxed to int and cast back
					// to the trick family.
					trickCameraInstructionsText.Text = BikeTrick.GetTrickNameAndInstructions( (BIKE_TRICK_FAMILY)(int)listItem.Data );
					trickReferenceGhost.SetCamera( trickRefCamera );
					trickReferenceGhost.SetCallbackOnStartDelegate(OnGhostRunPlaybackStarted);
					trickReferenceGhost.SetCallbackOnFinishDelegate(OnGhostRunPlaybackFinished);
					// The trick family's enum name selects which reference run to play.
					trickReferenceGhost.PlayTrickReferenceGhostRun( GlobalGameOptions.GetGameDifficulty(), ((BIKE_TRICK_FAMILY)(int)listItem.Data).ToString() );
				}
			}
		}
	}
	
	/// <summary>
	/// The camera panel is brought in only once playback has actually started.
	/// </summary>
	public void OnGhostRunPlaybackStarted() {
		panelManager.BringIn( trickCameraPanel );
	}
	
	/// <summary>
	/// Turns the reference camera off, then goes back to the remembered panel, or dismisses the
	/// current one if none was recorded.
	/// </summary>
	public void OnGhostRunPlaybackFinished() {
		cameraMan.DisableTrickReferenceCamera();
		if ( trickCameraPreviousPanel == null )
			panelManager.Dismiss();
		else
			panelManager.BringIn( trickCameraPreviousPanel );
	}
	
	/// <summary>
	/// Release, release-off, move-off and tap all count as the end of a press.
	/// </summary>
	public static bool IsButtonOffEvent( POINTER_INFO.INPUT_EVENT evt )
	{
		return evt == POINTER_INFO.INPUT_EVENT.RELEASE || evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || evt == POINTER_INFO.INPUT_EVENT.TAP;
	}
}
