/*
 * Drives a level-select panel. It clones a locked overlay and a medal badge into every level row,
 * fills a main list of seven rows and a bonus list of fifteen the first time each is shown, and
 * shows saved unlock, story and competition progress on each row. Show captures the previous panel
 * and the saved difficulty and map, then RefreshButtons rebuilds the visible list, picks the row
 * to scroll to, and calls ShowAvailableGameModes to fill the detail pane for that map. Row taps
 * resolve to a MAP_ID through the row's parent container. The play buttons set a game mode and
 * call LoadMap, which saves difficulty and map to GlobalGameOptions, flushes them and loads the
 * game. The fields selectedMapId and selectGameDifficulty are the state that the list, the detail
 * pane and the load all share.
 */
using UnityEngine;

/// <summary>
/// The containers, list buttons, templates and detail objects are dereferenced without null checks
/// in Awake, Start, Show and RefreshButtons, so they must all be assigned in the scene before this
/// component wakes.
/// </summary>
public class LevelSelectMenu : MonoBehaviour
{
    /// <summary>
    /// Chooses how a map is started in PlayLite, PlayLiteHighscoreReplay and LoadMap: true goes
    /// through GameMasterX.Instance().LoadMap with the map id, false loads the scene whose build
    /// index is (int)SCENES.IN_GAME.
    /// </summary>
    public bool useGamemaster = false;
    public SoundFXManager soundFXManager = null;
    public UIPanelManager panelManager = null;
    public UIPanel selectLevelPanel = null;
    public SpriteBase background = null;
    /// <summary>
    /// Show sets its toggle state to 0 when the difficulty is NORMAL and to 1 for anything else.
    /// The tap handler reads StateNum back to choose the difficulty.
    /// </summary>
    public UIStateToggleBtn selectLevelDifficultyButton = null;
    public UIButton selectLevelBackButton = null;
    /// <summary>
    /// The bonus and main buttons share one handler that flips isShowingBonusLevels, and
    /// RefreshButtons activates only one of the two at a time.
    /// </summary>
    public UIButton bonusLevelsButton = null;
    public UIButton mainLevelsButton = null;
    public UIButton purchaseLevelsButton = null;
    /// <summary>
    /// Filled by ShowAvailableGameModes with the unlock hint for a locked map, and set to
    /// string.Empty when the map is unlocked.
    /// </summary>
    public SpriteText lockedLevelsText = null;
    /// <summary>
    /// Template for the locked overlays. Awake clones it once per row, and Show deactivates the
    /// template itself so only the clones appear inside the lists.
    /// </summary>
    public UIButton lockedLevelListButton = null;
    /// <summary>
    /// The gold template is the source for every medal clone in Awake. RefreshListItemContainer
    /// copies from the gold, silver or bronze template according to the competition placing, and
    /// uses each template's name as the marker of which look a clone carries.
    /// </summary>
    public UIButton medalGoldListButton = null;
    public UIButton medalSilverListButton = null;
    public UIButton medalBronzeListButton = null;
    /// <summary>
    /// Starts empty and receives the seven main containers on the first RefreshButtons call that
    /// shows it. A later call sees Count above zero and adds nothing, so rows are never added
    /// twice.
    /// </summary>
    public UIScrollList mainLevelScrollList = null;
    /// <summary>
    /// Gets the fifteen bonus containers the same way, on the first refresh that shows the bonus
    /// set.
    /// </summary>
    public UIScrollList bonusLevelScrollList = null;
    /// <summary>
    /// One container per map row. Each is the parent of that row's list button, locked clone and
    /// medal clone, and SelectLevelButtonDelegate compares a tap target's parent against these
    /// references to recover the MAP_ID.
    /// </summary>
    public UIListItemContainer selectLevelBeachListContainer = null;
    public UIListItemContainer selectLevelParkListContainer = null;
    public UIListItemContainer selectLevelSchoolListContainer = null;
    public UIListItemContainer selectLevelCityListContainer = null;
    public UIListItemContainer selectLevelHalfpipeListContainer = null;
    public UIListItemContainer selectLevelMegarampListContainer = null;
    public UIListItemContainer selectLevelBMXGamesListContainer = null;
    public UIListItemContainer selectLevelBeach2ListContainer = null;
    public UIListItemContainer selectLevelBeach3ListContainer = null;
    public UIListItemContainer selectLevelBeach4ListContainer = null;
    public UIListItemContainer selectLevelPark2ListContainer = null;
    public UIListItemContainer selectLevelPark3ListContainer = null;
    public UIListItemContainer selectLevelPark4ListContainer = null;
    public UIListItemContainer selectLevelSchool2ListContainer = null;
    public UIListItemContainer selectLevelSchool3ListContainer = null;
    public UIListItemContainer selectLevelSchool4ListContainer = null;
    public UIListItemContainer selectLevelCity2ListContainer = null;
    public UIListItemContainer selectLevelCity3ListContainer = null;
    public UIListItemContainer selectLevelCity4ListContainer = null;
    public UIListItemContainer selectLevelBMXGames2ListContainer = null;
    public UIListItemContainer selectLevelBMXGames3ListContainer = null;
    public UIListItemContainer selectLevelBMXGames4ListContainer = null;
    /// <summary>
    /// The tappable row buttons. RefreshListItemContainer enables each one and gives it its
    /// container's layer only while the map is unlocked.
    /// </summary>
    public UIButton selectLevelBeachListButton = null;
    public UIButton selectLevelParkListButton = null;
    public UIButton selectLevelSchoolListButton = null;
    public UIButton selectLevelCityListButton = null;
    public UIButton selectLevelHalfpipeListButton = null;
    public UIButton selectLevelMegarampListButton = null;
    public UIButton selectLevelBMXGamesListButton = null;
    public UIButton selectLevelBeach2ListButton = null;
    public UIButton selectLevelBeach3ListButton = null;
    public UIButton selectLevelBeach4ListButton = null;
    public UIButton selectLevelPark2ListButton = null;
    public UIButton selectLevelPark3ListButton = null;
    public UIButton selectLevelPark4ListButton = null;
    public UIButton selectLevelSchool2ListButton = null;
    public UIButton selectLevelSchool3ListButton = null;
    public UIButton selectLevelSchool4ListButton = null;
    public UIButton selectLevelCity2ListButton = null;
    public UIButton selectLevelCity3ListButton = null;
    public UIButton selectLevelCity4ListButton = null;
    public UIButton selectLevelBMXGames2ListButton = null;
    public UIButton selectLevelBMXGames3ListButton = null;
    public UIButton selectLevelBMXGames4ListButton = null;
    /// <summary>
    /// Locked overlays created in Awake, one per container. Each is disabled and moved to
    /// Layers.NOTHING while its map is unlocked, and enabled on the container's layer while it is
    /// locked.
    /// </summary>
    private UIButton selectLevelBeachListLockedButton = null;
    private UIButton selectLevelParkListLockedButton = null;
    private UIButton selectLevelSchoolListLockedButton = null;
    private UIButton selectLevelCityListLockedButton = null;
    private UIButton selectLevelHalfpipeListLockedButton = null;
    private UIButton selectLevelMegarampListLockedButton = null;
    private UIButton selectLevelBMXGamesListLockedButton = null;
    private UIButton selectLevelBeach2ListLockedButton = null;
    private UIButton selectLevelBeach3ListLockedButton = null;
    private UIButton selectLevelBeach4ListLockedButton = null;
    private UIButton selectLevelPark2ListLockedButton = null;
    private UIButton selectLevelPark3ListLockedButton = null;
    private UIButton selectLevelPark4ListLockedButton = null;
    private UIButton selectLevelSchool2ListLockedButton = null;
    private UIButton selectLevelSchool3ListLockedButton = null;
    private UIButton selectLevelSchool4ListLockedButton = null;
    private UIButton selectLevelCity2ListLockedButton = null;
    private UIButton selectLevelCity3ListLockedButton = null;
    private UIButton selectLevelCity4ListLockedButton = null;
    private UIButton selectLevelBMXGames2ListLockedButton = null;
    private UIButton selectLevelBMXGames3ListLockedButton = null;
    private UIButton selectLevelBMXGames4ListLockedButton = null;
    /// <summary>
    /// Medal badges created in Awake from the gold template, one per container. They are re-skinned
    /// by Copy only when the placing changes and are hidden on Layers.NOTHING when the placing is
    /// not 1, 2 or 3 or the map is locked.
    /// </summary>
    private UIButton selectLevelBeachListMedalButton = null;
    private UIButton selectLevelParkListMedalButton = null;
    private UIButton selectLevelSchoolListMedalButton = null;
    private UIButton selectLevelCityListMedalButton = null;
    private UIButton selectLevelHalfpipeListMedalButton = null;
    private UIButton selectLevelMegarampListMedalButton = null;
    private UIButton selectLevelBMXGamesListMedalButton = null;
    private UIButton selectLevelBeach2ListMedalButton = null;
    private UIButton selectLevelBeach3ListMedalButton = null;
    private UIButton selectLevelBeach4ListMedalButton = null;
    private UIButton selectLevelPark2ListMedalButton = null;
    private UIButton selectLevelPark3ListMedalButton = null;
    private UIButton selectLevelPark4ListMedalButton = null;
    private UIButton selectLevelSchool2ListMedalButton = null;
    private UIButton selectLevelSchool3ListMedalButton = null;
    private UIButton selectLevelSchool4ListMedalButton = null;
    private UIButton selectLevelCity2ListMedalButton = null;
    private UIButton selectLevelCity3ListMedalButton = null;
    private UIButton selectLevelCity4ListMedalButton = null;
    private UIButton selectLevelBMXGames2ListMedalButton = null;
    private UIButton selectLevelBMXGames3ListMedalButton = null;
    private UIButton selectLevelBMXGames4ListMedalButton = null;
    /// <summary>
    /// Added to a container's world position to place its medal clone. A container at (0, 10, 0)
    /// puts its badge at (1.4, 11.2, -1), up and to the right and one unit toward negative z.
    /// </summary>
    public Vector3 medalLevelButtonOffset = new Vector3(1.4f, 1.2f, -1f);
    /// <summary>
    /// Detail-pane titles, one per map. ShowAvailableGameModes hides all twenty-two and then turns
    /// on the one for the chosen map.
    /// </summary>
    public GameObject levelDetailBeachTitle = null;
    public GameObject levelDetailParkTitle = null;
    public GameObject levelDetailSchoolTitle = null;
    public GameObject levelDetailCityTitle = null;
    public GameObject levelDetailHalfpipeTitle = null;
    public GameObject levelDetailMegarampTitle = null;
    public GameObject levelDetailBMXGamesTitle = null;
    public GameObject levelDetailBeach2Title = null;
    public GameObject levelDetailBeach3Title = null;
    public GameObject levelDetailBeach4Title = null;
    public GameObject levelDetailPark2Title = null;
    public GameObject levelDetailPark3Title = null;
    public GameObject levelDetailPark4Title = null;
    public GameObject levelDetailSchool2Title = null;
    public GameObject levelDetailSchool3Title = null;
    public GameObject levelDetailSchool4Title = null;
    public GameObject levelDetailCity2Title = null;
    public GameObject levelDetailCity3Title = null;
    public GameObject levelDetailCity4Title = null;
    public GameObject levelDetailBMXGames2Title = null;
    public GameObject levelDetailBMXGames3Title = null;
    public GameObject levelDetailBMXGames4Title = null;
    /// <summary>
    /// Only seven icons exist. Each bonus map reuses the icon of its base location, so BEACH2 to
    /// BEACH4 all show levelDetailBeachIcon.
    /// </summary>
    public GameObject levelDetailBeachIcon = null;
    public GameObject levelDetailParkIcon = null;
    public GameObject levelDetailSchoolIcon = null;
    public GameObject levelDetailCityIcon = null;
    public GameObject levelDetailHalfpipeIcon = null;
    public GameObject levelDetailMegarampIcon = null;
    public GameObject levelDetailBMXGamesIcon = null;
    /// <summary>
    /// The six play buttons in the detail pane. ShowAvailableGameModes hides them for a locked map,
    /// and for an unlocked map enables or greys each one by mode unlock and ghost-run presence.
    /// </summary>
    public UIButton levelDetailPlayStoryButton = null;
    public UIButton levelDetailPlayFreerideButton = null;
    public UIButton levelDetailPlayTimedButton = null;
    public UIButton levelDetailPlayTimedGhostRunButton = null;
    public UIButton levelDetailPlayCompetitionButton = null;
    public UIButton levelDetailPlayCompetitionGhostRunButton = null;
    /// <summary>
    /// The map the menu currently points at. Show loads it from GlobalGameOptions, the selection
    /// helpers and ShowAvailableGameModes overwrite it, and LoadMap saves it before starting the
    /// game.
    /// </summary>
    private MAP_ID selectedMapId;
    /// <summary>
    /// The difficulty used for every unlock and progress query in the menu. It is saved to
    /// GlobalGameOptions only by LoadMap, so toggling difficulty without playing leaves the saved
    /// value unchanged.
    /// </summary>
    private GAME_DIFFICULTY selectGameDifficulty;
    /// <summary>
    /// The row the active list scrolls to at the end of RefreshButtons. Each refresh resets it to
    /// null and then picks a row again.
    /// </summary>
    private UIListItemContainer selectedListItemContainer = null;
    /// <summary>
    /// The panel that was current when Show was last called with savePreviousPanel true. The back
    /// button brings it back in.
    /// </summary>
    private UIPanelBase previousPanel = null;
    /// <summary>
    /// Selects which list RefreshButtons shows. Show sets it from whether the saved map is a bonus
    /// level, and the pack toggle inverts it.
    /// </summary>
    private bool isShowingBonusLevels = false;
    /// <summary>
    /// Grey at half alpha, used to tint play buttons whose mode is unavailable while their controls
    /// are disabled.
    /// </summary>
    private Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Blue tint applied to the background while the bonus list is showing. The main list restores
    /// white.
    /// </summary>
    private Color bonusBgColor = new Color(0.5f, 0.5f, 1.0f, 1.0f);

    /// <summary>
    /// Drops the references to the sound manager, panel manager and previous panel when the
    /// component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        soundFXManager = null;
        panelManager = null;
        previousPanel = null;
    }

    /// <summary>
    /// Runs before Start, which attaches input handlers to the clones made here. Every container
    /// must be assigned or the first dereference of a null container throws.
    /// </summary>
    private void Awake()
    {
        // create all the locked, medal buttons so they can be attached to the lists
        selectLevelBeachListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBeachListContainer.transform.position, Quaternion.identity);
        // Each locked clone is created at its container's world position with no rotation, so it
        // covers the row once it is parented.
        selectLevelParkListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelParkListContainer.transform.position, Quaternion.identity);
        selectLevelSchoolListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelSchoolListContainer.transform.position, Quaternion.identity);
        selectLevelCityListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelCityListContainer.transform.position, Quaternion.identity);
        selectLevelHalfpipeListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelHalfpipeListContainer.transform.position, Quaternion.identity);
        selectLevelMegarampListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelMegarampListContainer.transform.position, Quaternion.identity);
        selectLevelBMXGamesListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBMXGamesListContainer.transform.position, Quaternion.identity);
        selectLevelBeach2ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBeach2ListContainer.transform.position, Quaternion.identity);
        selectLevelBeach3ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBeach3ListContainer.transform.position, Quaternion.identity);
        selectLevelBeach4ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBeach4ListContainer.transform.position, Quaternion.identity);
        selectLevelPark2ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelPark2ListContainer.transform.position, Quaternion.identity);
        selectLevelPark3ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelPark3ListContainer.transform.position, Quaternion.identity);
        selectLevelPark4ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelPark4ListContainer.transform.position, Quaternion.identity);
        selectLevelSchool2ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelSchool2ListContainer.transform.position, Quaternion.identity);
        selectLevelSchool3ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelSchool3ListContainer.transform.position, Quaternion.identity);
        selectLevelSchool4ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelSchool4ListContainer.transform.position, Quaternion.identity);
        selectLevelCity2ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelCity2ListContainer.transform.position, Quaternion.identity);
        selectLevelCity3ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelCity3ListContainer.transform.position, Quaternion.identity);
        selectLevelCity4ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelCity4ListContainer.transform.position, Quaternion.identity);
        selectLevelBMXGames2ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBMXGames2ListContainer.transform.position, Quaternion.identity);
        selectLevelBMXGames3ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBMXGames3ListContainer.transform.position, Quaternion.identity);
        selectLevelBMXGames4ListLockedButton = (UIButton)Instantiate(lockedLevelListButton, selectLevelBMXGames4ListContainer.transform.position, Quaternion.identity);
        // Parenting after Instantiate keeps each clone's world position. It also makes the
        // container the clone's transform parent, and SelectLevelButtonDelegate relies on that to
        // find the map from a tapped locked button.
        selectLevelBeachListLockedButton.transform.parent = selectLevelBeachListContainer.transform;
        selectLevelParkListLockedButton.transform.parent = selectLevelParkListContainer.transform;
        selectLevelSchoolListLockedButton.transform.parent = selectLevelSchoolListContainer.transform;
        selectLevelCityListLockedButton.transform.parent = selectLevelCityListContainer.transform;
        selectLevelHalfpipeListLockedButton.transform.parent = selectLevelHalfpipeListContainer.transform;
        selectLevelMegarampListLockedButton.transform.parent = selectLevelMegarampListContainer.transform;
        selectLevelBMXGamesListLockedButton.transform.parent = selectLevelBMXGamesListContainer.transform;
        selectLevelBeach2ListLockedButton.transform.parent = selectLevelBeach2ListContainer.transform;
        selectLevelBeach3ListLockedButton.transform.parent = selectLevelBeach3ListContainer.transform;
        selectLevelBeach4ListLockedButton.transform.parent = selectLevelBeach4ListContainer.transform;
        selectLevelPark2ListLockedButton.transform.parent = selectLevelPark2ListContainer.transform;
        selectLevelPark3ListLockedButton.transform.parent = selectLevelPark3ListContainer.transform;
        selectLevelPark4ListLockedButton.transform.parent = selectLevelPark4ListContainer.transform;
        selectLevelSchool2ListLockedButton.transform.parent = selectLevelSchool2ListContainer.transform;
        selectLevelSchool3ListLockedButton.transform.parent = selectLevelSchool3ListContainer.transform;
        selectLevelSchool4ListLockedButton.transform.parent = selectLevelSchool4ListContainer.transform;
        selectLevelCity2ListLockedButton.transform.parent = selectLevelCity2ListContainer.transform;
        selectLevelCity3ListLockedButton.transform.parent = selectLevelCity3ListContainer.transform;
        selectLevelCity4ListLockedButton.transform.parent = selectLevelCity4ListContainer.transform;
        selectLevelBMXGames2ListLockedButton.transform.parent = selectLevelBMXGames2ListContainer.transform;
        selectLevelBMXGames3ListLockedButton.transform.parent = selectLevelBMXGames3ListContainer.transform;
        selectLevelBMXGames4ListLockedButton.transform.parent = selectLevelBMXGames4ListContainer.transform;
        // Medal clones all start as copies of the gold template, shifted by
        // medalLevelButtonOffset. Their name therefore differs from the template's until
        // RefreshListItemContainer first copies a look onto them and renames them.
        selectLevelBeachListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBeachListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelParkListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelParkListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelSchoolListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelSchoolListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelCityListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelCityListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelHalfpipeListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelHalfpipeListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelMegarampListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelMegarampListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBMXGamesListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBMXGamesListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBeach2ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBeach2ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBeach3ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBeach3ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBeach4ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBeach4ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelPark2ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelPark2ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelPark3ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelPark3ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelPark4ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelPark4ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelSchool2ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelSchool2ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelSchool3ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelSchool3ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelSchool4ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelSchool4ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelCity2ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelCity2ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelCity3ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelCity3ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelCity4ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelCity4ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBMXGames2ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBMXGames2ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBMXGames3ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBMXGames3ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        selectLevelBMXGames4ListMedalButton = (UIButton)Instantiate(medalGoldListButton, selectLevelBMXGames4ListContainer.transform.position + medalLevelButtonOffset, Quaternion.identity);
        // Same parenting as the locked clones, so medal taps also resolve to their container.
        selectLevelBeachListMedalButton.transform.parent = selectLevelBeachListContainer.transform;
        selectLevelParkListMedalButton.transform.parent = selectLevelParkListContainer.transform;
        selectLevelSchoolListMedalButton.transform.parent = selectLevelSchoolListContainer.transform;
        selectLevelCityListMedalButton.transform.parent = selectLevelCityListContainer.transform;
        selectLevelHalfpipeListMedalButton.transform.parent = selectLevelHalfpipeListContainer.transform;
        selectLevelMegarampListMedalButton.transform.parent = selectLevelMegarampListContainer.transform;
        selectLevelBMXGamesListMedalButton.transform.parent = selectLevelBMXGamesListContainer.transform;
        selectLevelBeach2ListMedalButton.transform.parent = selectLevelBeach2ListContainer.transform;
        selectLevelBeach3ListMedalButton.transform.parent = selectLevelBeach3ListContainer.transform;
        selectLevelBeach4ListMedalButton.transform.parent = selectLevelBeach4ListContainer.transform;
        selectLevelPark2ListMedalButton.transform.parent = selectLevelPark2ListContainer.transform;
        selectLevelPark3ListMedalButton.transform.parent = selectLevelPark3ListContainer.transform;
        selectLevelPark4ListMedalButton.transform.parent = selectLevelPark4ListContainer.transform;
        selectLevelSchool2ListMedalButton.transform.parent = selectLevelSchool2ListContainer.transform;
        selectLevelSchool3ListMedalButton.transform.parent = selectLevelSchool3ListContainer.transform;
        selectLevelSchool4ListMedalButton.transform.parent = selectLevelSchool4ListContainer.transform;
        selectLevelCity2ListMedalButton.transform.parent = selectLevelCity2ListContainer.transform;
        selectLevelCity3ListMedalButton.transform.parent = selectLevelCity3ListContainer.transform;
        selectLevelCity4ListMedalButton.transform.parent = selectLevelCity4ListContainer.transform;
        selectLevelBMXGames2ListMedalButton.transform.parent = selectLevelBMXGames2ListContainer.transform;
        selectLevelBMXGames3ListMedalButton.transform.parent = selectLevelBMXGames3ListContainer.transform;
        selectLevelBMXGames4ListMedalButton.transform.parent = selectLevelBMXGames4ListContainer.transform;
    }

    /// <summary>
    /// Wires every button to its handler. The clones from Awake already exist by this point.
    /// </summary>
    private void Start()
    {
        // attach buttons
        selectLevelBackButton.SetInputDelegate(SelectLevelBackButtonDelegate);
        // The difficulty toggle, the pack switch and the purchase button each get their own
        // handler. Both pack buttons share one, because each tap simply flips the flag.
        selectLevelDifficultyButton.SetInputDelegate(SelectLevelDifficultyButtonDelegate);
        bonusLevelsButton.SetInputDelegate(ToggleLevelPackButtonDelegate);
        mainLevelsButton.SetInputDelegate(ToggleLevelPackButtonDelegate);
        purchaseLevelsButton.SetInputDelegate(PurchaseLevelsButtonDelegate);
        // Play buttons respond to PRESS in their handlers, while list and menu buttons respond to
        // TAP.
        levelDetailPlayStoryButton.SetInputDelegate(LevelDetailPlayStoryButtonDelegate);
        levelDetailPlayFreerideButton.SetInputDelegate(LevelDetailPlayFreerideButtonDelegate);
        levelDetailPlayTimedButton.SetInputDelegate(LevelDetailPlayTimedButtonDelegate);
        levelDetailPlayTimedGhostRunButton.SetInputDelegate(LevelDetailPlayTimedGhostRunButtonDelegate);
        levelDetailPlayCompetitionButton.SetInputDelegate(LevelDetailPlayCompetitionButtonDelegate);
        levelDetailPlayCompetitionGhostRunButton.SetInputDelegate(LevelDetailPlayCompetitionGhostButtonDelegate);
        // All twenty-two row buttons share one handler, which tells rows apart by their parent
        // container rather than by the button.
        selectLevelBeachListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelParkListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchoolListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCityListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelHalfpipeListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelMegarampListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGamesListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach2ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach3ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach4ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark2ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark3ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark4ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool2ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool3ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool4ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity2ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity3ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity4ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames2ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames3ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames4ListButton.SetInputDelegate(SelectLevelButtonDelegate);
        // Locked overlays use the same handler, so tapping a locked row still opens its detail
        // pane with the unlock text and purchase button.
        selectLevelBeachListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelParkListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchoolListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCityListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelHalfpipeListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelMegarampListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGamesListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach2ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach3ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBeach4ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark2ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark3ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelPark4ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool2ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool3ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelSchool4ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity2ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity3ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelCity4ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames2ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames3ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        selectLevelBMXGames4ListLockedButton.SetInputDelegate(SelectLevelButtonDelegate);
        // The three medal templates are also given the row handler.
        medalGoldListButton.SetInputDelegate(SelectLevelButtonDelegate);
        medalSilverListButton.SetInputDelegate(SelectLevelButtonDelegate);
        medalBronzeListButton.SetInputDelegate(SelectLevelButtonDelegate);

        // Starts on the main list. Show with savePreviousPanel true later overwrites this from the
        // saved map.
        isShowingBonusLevels = false;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// With savePreviousPanel true (the default), the menu remembers the panel it came from and
    /// reloads difficulty, map and pack from GlobalGameOptions. With false, it keeps its current
    /// in-menu choices and the earlier back target.
    /// </summary>
    public void Show(bool savePreviousPanel = true)
    {
        soundFXManager.PlayPanelChangeFX();

        // Skipping this block keeps whatever selectedMapId and selectGameDifficulty were last set
        // in the menu, even if they were never saved.
        if (savePreviousPanel)
        {
            previousPanel = panelManager.CurrentPanel;
            selectGameDifficulty = GlobalGameOptions.GetGameDifficulty();
            selectedMapId = GlobalGameOptions.GetSelectedMapId();
            // A saved bonus map opens the bonus list directly, so the selected row is in the list
            // being shown.
            isShowingBonusLevels = Constants.IsABonusLevel(selectedMapId);
        }

        panelManager.BringIn(selectLevelPanel);

        // Syncs the toggle's displayed state with selectGameDifficulty before the lists are
        // refreshed.
        if (selectGameDifficulty == GAME_DIFFICULTY.NORMAL)
        {
            selectLevelDifficultyButton.SetToggleState(0);
        }
        else
        {
            selectLevelDifficultyButton.SetToggleState(1);
        }

        // Hides the four templates so only their per-row clones are visible.
        lockedLevelListButton.gameObject.active = false;
        medalGoldListButton.gameObject.active = false;
        medalSilverListButton.gameObject.active = false;
        medalBronzeListButton.gameObject.active = false;
        // Rebuilds the list and the detail pane from the state set above.
        RefreshButtons();
    }

    /// <summary>
    /// Starts the saved map in TIMED mode. It uses the map already stored in GlobalGameOptions, not
    /// selectedMapId, and does not save the menu's difficulty.
    /// </summary>
    public void PlayLite()
    {
        GlobalGameOptions.SetGameMode(GAME_MODE.TIMED);
        // Flush runs before the load, so the scene that starts reads the saved mode.
        GlobalGameOptions.Flush();

        // Same loading choice as LoadMap, except that the map id comes from GlobalGameOptions.
        if (useGamemaster)
        {
            GameMasterX.Instance().LoadMap(GlobalGameOptions.GetSelectedMapId());
        }
        else
        {
            Application.LoadLevel((int)SCENES.IN_GAME);
        }
    }

    /// <summary>
    /// Starts a ghost-run replay of the saved map. The mode becomes PLAYBACK and the replayed mode
    /// is TIMED, both flushed before loading.
    /// </summary>
    public void PlayLiteHighscoreReplay()
    {
        GlobalGameOptions.SetGameMode(GAME_MODE.PLAYBACK);
        GlobalGameOptions.SetGhostrunPlaybackGameMode(GAME_MODE.TIMED);
        GlobalGameOptions.Flush();

        if (useGamemaster)
        {
            GameMasterX.Instance().LoadMap(GlobalGameOptions.GetSelectedMapId());
        }
        else
        {
            Application.LoadLevel((int)SCENES.IN_GAME);
        }
    }

    /// <summary>
    /// Finds the first map, in numeric MAP_ID order from BEACH up to MAX_MAP_COUNT minus one, whose
    /// story mode is unlocked but not complete at the saved difficulty, and starts it in STORY
    /// mode. If no map qualifies, the loop ends and nothing loads.
    /// </summary>
    public void LoadNextStoryLevel()
    {
        // The range covers every MAP_ID value below MAX_MAP_COUNT, bonus maps included. Any bonus
        // map whose story mode is unlocked and incomplete can therefore be picked.
        for (int mapID = (int)MAP_ID.BEACH; mapID < (int)MAP_ID.MAX_MAP_COUNT; ++mapID)
        {
            // Uses the saved difficulty, not the menu's selectGameDifficulty, for both checks. For
            // example, if BEACH is story-complete and PARK is story-unlocked but incomplete, the
            // loop stops at PARK.
            if (GlobalGameOptions.IsLevelUnlocked(GAME_MODE.STORY, GlobalGameOptions.GetGameDifficulty(), (MAP_ID)mapID)
                && !GlobalGameOptions.IsLevelStoryComplete(GlobalGameOptions.GetGameDifficulty(), (MAP_ID)mapID))
            {
                // The menu fields are set first because LoadMap saves selectGameDifficulty and
                // selectedMapId rather than taking arguments.
                selectGameDifficulty = GlobalGameOptions.GetGameDifficulty();
                selectedMapId = (MAP_ID)mapID;
                GlobalGameOptions.SetGameMode(GAME_MODE.STORY);
                LoadMap();
                // Stops after the first match, so only one load is requested.
                break;
            }
        }
    }

    /// <summary>
    /// Saves the menu's difficulty and map to GlobalGameOptions and flushes before loading. Callers
    /// set the game mode first, so all three values are persisted together.
    /// </summary>
    private void LoadMap()
    {
        GlobalGameOptions.SetGameDifficulty(selectGameDifficulty);
        GlobalGameOptions.SetSelectedMap(selectedMapId);
        GlobalGameOptions.Flush();

        // With useGamemaster the map id is handed over directly; otherwise the in-game scene loads
        // and reads the saved options.
        if (useGamemaster)
        {
            GameMasterX.Instance().LoadMap(selectedMapId);
        }
        else
        {
            Application.LoadLevel((int)SCENES.IN_GAME);
        }
    }

    /// <summary>
    /// On TAP, plays the button sound and brings back the panel stored by Show.
    /// </summary>
    private void SelectLevelBackButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            // previousPanel is only set by Show with savePreviousPanel true, so it stays null
            // until such a call.
            panelManager.BringIn(previousPanel);
        }
    }

    /// <summary>
    /// Flips between the main and bonus lists and rebuilds. Whichever of the two buttons is
    /// visible, the effect is the same toggle.
    /// </summary>
    private void ToggleLevelPackButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            isShowingBonusLevels = !isShowingBonusLevels;
            RefreshButtons();
        }
    }

    /// <summary>
    /// On TAP, plays the button sound and calls IAP.Init. This panel changes nothing else here.
    /// </summary>
    private void PurchaseLevelsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // The sound plays before IAP.Init is called.
            soundFXManager.PlayMenuButtonFX();

            // start IN-APP-PURCAHSE
            IAP.Init();
        }
    }

    /// <summary>
    /// Rebuilds whichever list isShowingBonusLevels selects. It shows that list, adds its rows on
    /// first use, refreshes each row's locked and medal state, picks a row to scroll to, and
    /// finally updates the detail pane for selectedMapId. Main rows pick their target before the
    /// row refresh and bonus rows after it, so the two lists settle their selection differently.
    /// </summary>
    private void RefreshButtons()
    {
        // Resets the toggle tint at the start of every refresh.
        selectLevelDifficultyButton.SetColor(Color.white);

        // Main list: white background, the bonus button offered, and the bonus scroll list hidden
        // along with its children.
        if (isShowingBonusLevels == false)
        {
            background.SetColor(Color.white);
            this.bonusLevelsButton.gameObject.active = true;
            this.mainLevelsButton.gameObject.active = false;
            // SetActiveRecursively switches the whole list hierarchy, rows and clones included, so
            // the hidden list takes no input.
            bonusLevelScrollList.gameObject.SetActiveRecursively(false);
            mainLevelScrollList.gameObject.SetActiveRecursively(true);

            // do one time setup
            if (this.mainLevelScrollList.Count == 0)
            {
                // Order of AddItem sets the on-screen order: BEACH, PARK, SCHOOL, CITY, HALFPIPE,
                // MEGARAMP, BMXGAMES.
                this.mainLevelScrollList.AddItem(selectLevelBeachListContainer);
                this.mainLevelScrollList.AddItem(selectLevelParkListContainer);
                this.mainLevelScrollList.AddItem(selectLevelSchoolListContainer);
                this.mainLevelScrollList.AddItem(selectLevelCityListContainer);
                this.mainLevelScrollList.AddItem(selectLevelHalfpipeListContainer);
                this.mainLevelScrollList.AddItem(selectLevelMegarampListContainer);
                this.mainLevelScrollList.AddItem(selectLevelBMXGamesListContainer);
            }

            // Cleared so the selection below is recomputed from current progress each time.
            selectedListItemContainer = null;

            // story mode
            if (GlobalGameOptions.GetGameMode() == GAME_MODE.STORY)
            {
                // In STORY mode, the first row in list order whose story is incomplete becomes the
                // target. Once one is chosen, the later calls see a non-null container and change
                // nothing. If BEACH is complete and PARK is not, PARK is picked.
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.BEACH, selectLevelBeachListContainer);
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.PARK, selectLevelParkListContainer);
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.SCHOOL, selectLevelSchoolListContainer);
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.CITY, selectLevelCityListContainer);
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.HALFPIPE, selectLevelHalfpipeListContainer);
                this.SmartSetSelectedListItemContainerForStory(selectGameDifficulty, MAP_ID.MEGARAMP, selectLevelMegarampListContainer);
                // The BMXGAMES row is chosen by competition result rather than story, so it
                // becomes the target only if no earlier row matched and its competition is not
                // won.
                this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BMXGAMES, selectLevelBMXGamesListContainer);
            }

            // The row refresh runs after the story choice. A row whose map equals selectedMapId
            // and is unlocked becomes the target, which confirms the story pick or, if none was
            // made, the map loaded by Show.
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BEACH, selectLevelBeachListContainer, selectLevelBeachListButton, selectLevelBeachListLockedButton, selectLevelBeachListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.PARK, selectLevelParkListContainer, selectLevelParkListButton, selectLevelParkListLockedButton, selectLevelParkListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.SCHOOL, selectLevelSchoolListContainer, selectLevelSchoolListButton, selectLevelSchoolListLockedButton, selectLevelSchoolListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.CITY, selectLevelCityListContainer, selectLevelCityListButton, selectLevelCityListLockedButton, selectLevelCityListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.HALFPIPE, selectLevelHalfpipeListContainer, selectLevelHalfpipeListButton, selectLevelHalfpipeListLockedButton, selectLevelHalfpipeListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.MEGARAMP, selectLevelMegarampListContainer, selectLevelMegarampListButton, selectLevelMegarampListLockedButton, selectLevelMegarampListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BMXGAMES, selectLevelBMXGamesListContainer, selectLevelBMXGamesListButton, selectLevelBMXGamesListLockedButton, selectLevelBMXGamesListMedalButton);

            // Falls back to BEACH if no row matched. This also covers a selectedMapId from the
            // bonus set or a locked map.
            if (selectedListItemContainer == null)
            {
                selectedListItemContainer = selectLevelBeachListContainer;
                selectedMapId = MAP_ID.BEACH;
            }

            // RepositionItems lays out the added rows, and ScrollListTo(0) returns to the top
            // before scrolling to the chosen row with argument 1f.
            mainLevelScrollList.RepositionItems();
            mainLevelScrollList.ScrollListTo(0);

            if (selectedListItemContainer != null)
            {
                mainLevelScrollList.ScrollToItem(selectedListItemContainer, 1f);
            }
        }
        else
        {
            // Bonus list: tinted background, the main button offered, and the main scroll list
            // hidden.
            background.SetColor(bonusBgColor);
            this.bonusLevelsButton.gameObject.active = false;
            this.mainLevelsButton.gameObject.active = true;
            bonusLevelScrollList.gameObject.SetActiveRecursively(true);
            mainLevelScrollList.gameObject.SetActiveRecursively(false);

            // do one time setup
            if (this.bonusLevelScrollList.Count == 0)
            {
                // Bonus rows are grouped by location: Beach 2 to 4, Park 2 to 4, School 2 to 4,
                // City 2 to 4, then BMX Games 2 to 4.
                this.bonusLevelScrollList.AddItem(selectLevelBeach2ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelBeach3ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelBeach4ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelPark2ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelPark3ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelPark4ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelSchool2ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelSchool3ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelSchool4ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelCity2ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelCity3ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelCity4ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelBMXGames2ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelBMXGames3ListContainer);
                this.bonusLevelScrollList.AddItem(selectLevelBMXGames4ListContainer);
            }

            // Cleared so the row refresh and selection below start fresh.
            selectedListItemContainer = null;

            // The row refresh comes first here. If selectedMapId is an unlocked bonus map, its row
            // is picked and the competition checks below leave it alone.
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BEACH2, selectLevelBeach2ListContainer, selectLevelBeach2ListButton, selectLevelBeach2ListLockedButton, selectLevelBeach2ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BEACH3, selectLevelBeach3ListContainer, selectLevelBeach3ListButton, selectLevelBeach3ListLockedButton, selectLevelBeach3ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BEACH4, selectLevelBeach4ListContainer, selectLevelBeach4ListButton, selectLevelBeach4ListLockedButton, selectLevelBeach4ListMedalButton);

            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.PARK2, selectLevelPark2ListContainer, selectLevelPark2ListButton, selectLevelPark2ListLockedButton, selectLevelPark2ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.PARK3, selectLevelPark3ListContainer, selectLevelPark3ListButton, selectLevelPark3ListLockedButton, selectLevelPark3ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.PARK4, selectLevelPark4ListContainer, selectLevelPark4ListButton, selectLevelPark4ListLockedButton, selectLevelPark4ListMedalButton);

            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.SCHOOL2, selectLevelSchool2ListContainer, selectLevelSchool2ListButton, selectLevelSchool2ListLockedButton, selectLevelSchool2ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.SCHOOL3, selectLevelSchool3ListContainer, selectLevelSchool3ListButton, selectLevelSchool3ListLockedButton, selectLevelSchool3ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.SCHOOL4, selectLevelSchool4ListContainer, selectLevelSchool4ListButton, selectLevelSchool4ListLockedButton, selectLevelSchool4ListMedalButton);

            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.CITY2, selectLevelCity2ListContainer, selectLevelCity2ListButton, selectLevelCity2ListLockedButton, selectLevelCity2ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.CITY3, selectLevelCity3ListContainer, selectLevelCity3ListButton, selectLevelCity3ListLockedButton, selectLevelCity3ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.CITY4, selectLevelCity4ListContainer, selectLevelCity4ListButton, selectLevelCity4ListLockedButton, selectLevelCity4ListMedalButton);

            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BMXGAMES2, selectLevelBMXGames2ListContainer, selectLevelBMXGames2ListButton, selectLevelBMXGames2ListLockedButton, selectLevelBMXGames2ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BMXGAMES3, selectLevelBMXGames3ListContainer, selectLevelBMXGames3ListButton, selectLevelBMXGames3ListLockedButton, selectLevelBMXGames3ListMedalButton);
            this.RefreshListItemContainer(selectGameDifficulty, MAP_ID.BMXGAMES4, selectLevelBMXGames4ListContainer, selectLevelBMXGames4ListButton, selectLevelBMXGames4ListLockedButton, selectLevelBMXGames4ListMedalButton);

            // Only if no row matched above does the first bonus row, in list order, whose
            // competition is not won become the target.
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BEACH2, selectLevelBeach2ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BEACH3, selectLevelBeach3ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BEACH4, selectLevelBeach4ListContainer);

            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.PARK2, selectLevelPark2ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.PARK3, selectLevelPark3ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.PARK4, selectLevelPark4ListContainer);

            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.SCHOOL2, selectLevelSchool2ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.SCHOOL3, selectLevelSchool3ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.SCHOOL4, selectLevelSchool4ListContainer);

            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.CITY2, selectLevelCity2ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.CITY3, selectLevelCity3ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.CITY4, selectLevelCity4ListContainer);

            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BMXGAMES2, selectLevelBMXGames2ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BMXGAMES3, selectLevelBMXGames3ListContainer);
            this.SmartSetSelectedListItemContainerForCompetition(selectGameDifficulty, MAP_ID.BMXGAMES4, selectLevelBMXGames4ListContainer);

            // Falls back to BEACH2 when every bonus competition is won and the current map matched
            // no unlocked bonus row.
            if (selectedListItemContainer == null)
            {
                selectedListItemContainer = selectLevelBeach2ListContainer;
                selectedMapId = MAP_ID.BEACH2;
            }

            // Same reset-then-scroll sequence as the main list.
            bonusLevelScrollList.RepositionItems();
            bonusLevelScrollList.ScrollListTo(0);

            if (selectedListItemContainer != null)
            {
                bonusLevelScrollList.ScrollToItem(selectedListItemContainer, 1f);
            }
        }

        // Updates the detail pane for whichever map the steps above settled on, which also writes
        // selectedMapId again.
        ShowAvailableGameModes(selectedMapId);
    }

    /// <summary>
    /// Claims the container as the scroll target only if nothing has claimed it yet and the map's
    /// story is incomplete at the given difficulty, so the first qualifying call in a sequence
    /// wins.
    /// </summary>
    private void SmartSetSelectedListItemContainerForStory(GAME_DIFFICULTY difficulty, MAP_ID mapId, UIListItemContainer container)
    {
        // Does not check whether the level is unlocked, so an incomplete but locked map can still
        // be chosen here.
        if (selectedListItemContainer == null && !GlobalGameOptions.IsLevelStoryComplete(difficulty, mapId))
        {
            selectedListItemContainer = container;
            selectedMapId = mapId;
        }
    }

    /// <summary>
    /// Same first-wins rule as the story version, but the condition is that the competition for the
    /// map has not been won.
    /// </summary>
    private void SmartSetSelectedListItemContainerForCompetition(GAME_DIFFICULTY difficulty, MAP_ID mapId, UIListItemContainer container)
    {
        if (selectedListItemContainer == null && !GlobalGameOptions.IsLevelCompetitionWon(difficulty, mapId))
        {
            selectedListItemContainer = container;
            selectedMapId = mapId;
        }
    }

    /// <summary>
    /// Sets up one row from saved progress: which of the list and locked buttons is active, which
    /// medal look the badge carries, and whether the row becomes the scroll target because it
    /// matches selectedMapId.
    /// </summary>
    private void RefreshListItemContainer(GAME_DIFFICULTY difficulty, MAP_ID mapId, UIListItemContainer container, UIButton listButton, UIButton lockedButton, UIButton medalButton)
    {
        // Resets the row tint every refresh.
        listButton.SetColor(Color.white);

        // This two-argument unlock check is for the map as a whole; ShowAvailableGameModes checks
        // each mode separately.
        if (GlobalGameOptions.IsLevelUnlocked(difficulty, mapId))
        {
            listButton.controlIsEnabled = true;
            // Placing a control on its container's layer makes it visible and tappable with the
            // list. Moving it to Layers.NOTHING is how this class hides a row element without
            // deactivating it.
            listButton.gameObject.layer = container.gameObject.layer;

            lockedButton.controlIsEnabled = false;
            lockedButton.gameObject.layer = (int)Layers.NOTHING;

            // Placing 1, 2 or 3 maps to the gold, silver or bronze template. Any other value, such
            // as 0 or 4, hides the badge.
            if (GlobalGameOptions.GetLevelCompetitionPlacing(difficulty, mapId) == 1)
            {
                // The badge's name records which template it was last copied from, so Copy runs
                // only when the placing changes. A fresh clone from Awake is named after its
                // template with Unity's "(Clone)" suffix, so the first gold refresh also copies.
                if (medalButton.gameObject.name != medalGoldListButton.gameObject.name)
                {
                    medalButton.gameObject.name = medalGoldListButton.gameObject.name;
                    medalButton.Copy(medalGoldListButton);
                }

                // Enabled after a copy or a skipped copy alike, since visibility comes from the
                // layer, not from the copy.
                medalButton.controlIsEnabled = true;
                medalButton.gameObject.layer = container.gameObject.layer;
            }
            else if (GlobalGameOptions.GetLevelCompetitionPlacing(difficulty, mapId) == 2)
            {
                if (medalButton.gameObject.name != medalSilverListButton.gameObject.name)
                {
                    medalButton.gameObject.name = medalSilverListButton.gameObject.name;
                    medalButton.Copy(medalSilverListButton);
                }

                medalButton.controlIsEnabled = true;
                medalButton.gameObject.layer = container.gameObject.layer;
            }
            else if (GlobalGameOptions.GetLevelCompetitionPlacing(difficulty, mapId) == 3)
            {
                if (medalButton.gameObject.name != medalBronzeListButton.gameObject.name)
                {
                    medalButton.gameObject.name = medalBronzeListButton.gameObject.name;
                    medalButton.Copy(medalBronzeListButton);
                }

                medalButton.controlIsEnabled = true;
                medalButton.gameObject.layer = container.gameObject.layer;
            }
            else
            {
                // Reached when there is no medal placing: the badge is disabled and hidden.
                medalButton.controlIsEnabled = false;
                medalButton.gameObject.layer = (int)Layers.NOTHING;
            }

            // An unlocked row matching the current map becomes the scroll target and overrides any
            // earlier pick. Locked rows never claim it here.
            if (selectedMapId == mapId)
            {
                selectedListItemContainer = container;
            }
        }
        else
        {
            // Locked row: medal and list button are disabled and hidden, and the locked overlay
            // takes the row's layer so taps land on it.
            medalButton.controlIsEnabled = false;
            medalButton.gameObject.layer = (int)Layers.NOTHING;
            listButton.controlIsEnabled = false;
            listButton.gameObject.layer = (int)Layers.NOTHING;
            lockedButton.controlIsEnabled = true;
            lockedButton.gameObject.layer = container.gameObject.layer;
            // Returns the overlay to its NORMAL control state when it is shown again.
            lockedButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }

    /// <summary>
    /// On TAP, reads the toggle's state to pick the difficulty and rebuilds the lists and detail
    /// pane under it. The choice stays in the menu until LoadMap saves it.
    /// </summary>
    private void SelectLevelDifficultyButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            // StateNum 1 selects NORMAL; any other state selects EASY.
            if (selectLevelDifficultyButton.StateNum == 1)
            {
                selectGameDifficulty = GAME_DIFFICULTY.NORMAL;
            }
            else
            {
                selectGameDifficulty = GAME_DIFFICULTY.EASY;
            }

            // A refresh is needed because unlocks, medals, story completion and the scroll target
            // are all per difficulty.
            RefreshButtons();
        }
    }

    /// <summary>
    /// Opens the detail pane for the tapped row unless the touch moved too far. The row is found
    /// from the tapped object's parent container, so the same handler serves list, locked and medal
    /// buttons.
    /// </summary>
    private void SelectLevelButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Measures how far the pointer moved between press and release, in device coordinates.
            float xDist = ptr.devicePos.x - ptr.origPos.x;
            float yDist = ptr.devicePos.y - ptr.origPos.y;
            float xDistAbs = Mathf.Abs(xDist);
            float yDistAbs = Mathf.Abs(yDist);

            // Movement over 30 on either axis is taken as a scroll drag, not a selection. A touch
            // from (100, 200) to (135, 205) moves 35 on x and is ignored, while (100, 200) to
            // (120, 225) is accepted.
            if (xDistAbs > 30f || yDistAbs > 30f)
            {
                return;
            }

            // The sound plays only for accepted taps.
            soundFXManager.PlayMenuButtonFX();

            // Requires the tapped button to be a direct child of a container. A target whose
            // parent has no UIListItemContainer gives null, and then no branch below matches.
            UIListItemContainer container = ptr.targetObj.transform.parent.GetComponent<UIListItemContainer>();

            // Each branch compares by reference to a configured container and passes the matching
            // MAP_ID. A container matching none of the twenty-two leaves the pane unchanged.
            if (container == selectLevelBeachListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BEACH);
            }
            else if (container == selectLevelParkListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.PARK);
            }
            else if (container == selectLevelSchoolListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.SCHOOL);
            }
            else if (container == selectLevelCityListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.CITY);
            }
            else if (container == selectLevelHalfpipeListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.HALFPIPE);
            }
            else if (container == selectLevelMegarampListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.MEGARAMP);
            }
            else if (container == selectLevelBMXGamesListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BMXGAMES);
            }
            else if (container == selectLevelBeach2ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BEACH2);
            }
            else if (container == selectLevelBeach3ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BEACH3);
            }
            else if (container == selectLevelBeach4ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BEACH4);
            }
            else if (container == selectLevelPark2ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.PARK2);
            }
            else if (container == selectLevelPark3ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.PARK3);
            }
            else if (container == selectLevelPark4ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.PARK4);
            }
            else if (container == selectLevelSchool2ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.SCHOOL2);
            }
            else if (container == selectLevelSchool3ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.SCHOOL3);
            }
            else if (container == selectLevelSchool4ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.SCHOOL4);
            }
            else if (container == selectLevelCity2ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.CITY2);
            }
            else if (container == selectLevelCity3ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.CITY3);
            }
            else if (container == selectLevelCity4ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.CITY4);
            }
            else if (container == selectLevelBMXGames2ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BMXGAMES2);
            }
            else if (container == selectLevelBMXGames3ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BMXGAMES3);
            }
            else if (container == selectLevelBMXGames4ListContainer)
            {
                this.ShowAvailableGameModes(MAP_ID.BMXGAMES4);
            }
        }
    }

    /// <summary>
    /// Makes mapid the current map and rebuilds the detail pane: one title and icon, then either
    /// the locked message with the purchase button, or the six play buttons enabled or greyed
    /// according to per-mode unlocks and saved ghost runs.
    /// </summary>
    private void ShowAvailableGameModes(MAP_ID mapid)
    {
        // Stored first, so a later LoadMap from a play button uses this map.
        selectedMapId = mapid;
        // The purchase button is hidden here and shown again only in the locked branch below.
        purchaseLevelsButton.gameObject.SetActiveRecursively(false);
        levelDetailBeachTitle.active = false;
        levelDetailParkTitle.active = false;
        levelDetailSchoolTitle.active = false;
        levelDetailCityTitle.active = false;
        levelDetailHalfpipeTitle.active = false;
        levelDetailMegarampTitle.active = false;
        levelDetailBMXGamesTitle.active = false;
        // Bonus titles are switched with SetActiveRecursively, which also changes their children,
        // while the seven main titles are switched with active alone.
        levelDetailBeach2Title.SetActiveRecursively(false);
        levelDetailBeach3Title.SetActiveRecursively(false);
        levelDetailBeach4Title.SetActiveRecursively(false);
        levelDetailPark2Title.SetActiveRecursively(false);
        levelDetailPark3Title.SetActiveRecursively(false);
        levelDetailPark4Title.SetActiveRecursively(false);
        levelDetailSchool2Title.SetActiveRecursively(false);
        levelDetailSchool3Title.SetActiveRecursively(false);
        levelDetailSchool4Title.SetActiveRecursively(false);
        levelDetailCity2Title.SetActiveRecursively(false);
        levelDetailCity3Title.SetActiveRecursively(false);
        levelDetailCity4Title.SetActiveRecursively(false);
        levelDetailBMXGames2Title.SetActiveRecursively(false);
        levelDetailBMXGames3Title.SetActiveRecursively(false);
        levelDetailBMXGames4Title.SetActiveRecursively(false);
        // All seven icons are cleared, since bonus maps share them with the main maps.
        levelDetailBeachIcon.active = false;
        levelDetailParkIcon.active = false;
        levelDetailSchoolIcon.active = false;
        levelDetailCityIcon.active = false;
        levelDetailHalfpipeIcon.active = false;
        levelDetailMegarampIcon.active = false;
        levelDetailBMXGamesIcon.active = false;

        // Exactly one case matches each of the twenty-two map ids listed. Any other value leaves
        // every title and icon hidden.
        switch (mapid)
        {
            case MAP_ID.BEACH:
                levelDetailBeachIcon.active = true;
                levelDetailBeachTitle.active = true;
                break;
            case MAP_ID.PARK:
                levelDetailParkIcon.active = true;
                levelDetailParkTitle.active = true;
                break;
            case MAP_ID.SCHOOL:
                levelDetailSchoolIcon.active = true;
                levelDetailSchoolTitle.active = true;
                break;
            case MAP_ID.CITY:
                levelDetailCityIcon.active = true;
                levelDetailCityTitle.active = true;
                break;
            case MAP_ID.HALFPIPE:
                levelDetailHalfpipeIcon.active = true;
                levelDetailHalfpipeTitle.active = true;
                break;
            case MAP_ID.MEGARAMP:
                levelDetailMegarampIcon.active = true;
                levelDetailMegarampTitle.active = true;
                break;
            case MAP_ID.BMXGAMES:
                levelDetailBMXGamesIcon.active = true;
                levelDetailBMXGamesTitle.active = true;
                break;
            // Bonus cases reuse the base location's icon alongside their own title.
            case MAP_ID.BEACH2:
                levelDetailBeachIcon.active = true;
                levelDetailBeach2Title.SetActiveRecursively(true);
                break;
            case MAP_ID.BEACH3:
                levelDetailBeachIcon.active = true;
                levelDetailBeach3Title.SetActiveRecursively(true);
                break;
            case MAP_ID.BEACH4:
                levelDetailBeachIcon.active = true;
                levelDetailBeach4Title.SetActiveRecursively(true);
                break;
            case MAP_ID.PARK2:
                levelDetailParkIcon.active = true;
                levelDetailPark2Title.SetActiveRecursively(true);
                break;
            case MAP_ID.PARK3:
                levelDetailParkIcon.active = true;
                levelDetailPark3Title.SetActiveRecursively(true);
                break;
            case MAP_ID.PARK4:
                levelDetailParkIcon.active = true;
                levelDetailPark4Title.SetActiveRecursively(true);
                break;
            case MAP_ID.SCHOOL2:
                levelDetailSchoolIcon.active = true;
                levelDetailSchool2Title.SetActiveRecursively(true);
                break;
            case MAP_ID.SCHOOL3:
                levelDetailSchoolIcon.active = true;
                levelDetailSchool3Title.SetActiveRecursively(true);
                break;
            case MAP_ID.SCHOOL4:
                levelDetailSchoolIcon.active = true;
                levelDetailSchool4Title.SetActiveRecursively(true);
                break;
            case MAP_ID.CITY2:
                levelDetailCityIcon.active = true;
                levelDetailCity2Title.SetActiveRecursively(true);
                break;
            case MAP_ID.CITY3:
                levelDetailCityIcon.active = true;
                levelDetailCity3Title.SetActiveRecursively(true);
                break;
            case MAP_ID.CITY4:
                levelDetailCityIcon.active = true;
                levelDetailCity4Title.SetActiveRecursively(true);
                break;
            case MAP_ID.BMXGAMES2:
                levelDetailBMXGamesIcon.active = true;
                levelDetailBMXGames2Title.SetActiveRecursively(true);
                break;
            case MAP_ID.BMXGAMES3:
                levelDetailBMXGamesIcon.active = true;
                levelDetailBMXGames3Title.SetActiveRecursively(true);
                break;
            case MAP_ID.BMXGAMES4:
                levelDetailBMXGamesIcon.active = true;
                levelDetailBMXGames4Title.SetActiveRecursively(true);
                break;
        }

        // A locked map shows unlock text and the purchase button instead of play buttons.
        if (GlobalGameOptions.IsLevelUnlocked(selectGameDifficulty, mapid) == false)
        {
            // The difficulty toggle is hidden while a locked map is shown and restored in the
            // unlocked branch.
            selectLevelDifficultyButton.gameObject.SetActiveRecursively(false);

            purchaseLevelsButton.gameObject.SetActiveRecursively(true);

            // The message depends on the list the map belongs to: bonus maps and main maps are
            // unlocked by different progress.
            if (Constants.IsABonusLevel(mapid))
            {
                lockedLevelsText.Text = "Unlock this level by winning a medal in all previous competitions or...";
            }
            else
            {
                lockedLevelsText.Text = "Unlock this level by completing the previous level's story or...";
            }

            // Appended to either message, separated by a blank line.
            lockedLevelsText.Text += "\n\nskip ahead and unlock all levels with a single in-app purchase.  Also unlocks cheat options!";

            // All six play buttons are hidden, so none can start a locked map.
            levelDetailPlayStoryButton.gameObject.active = false;
            levelDetailPlayFreerideButton.gameObject.active = false;
            levelDetailPlayTimedButton.gameObject.active = false;
            levelDetailPlayTimedGhostRunButton.gameObject.active = false;
            levelDetailPlayCompetitionButton.gameObject.active = false;
            levelDetailPlayCompetitionGhostRunButton.gameObject.active = false;
        }
        else
        {
            // Unlocked map: difficulty toggle back, purchase hidden, message cleared, and all six
            // play buttons made active before the per-mode checks below enable or grey them.
            selectLevelDifficultyButton.gameObject.SetActiveRecursively(true);
            purchaseLevelsButton.gameObject.SetActiveRecursively(false);
            lockedLevelsText.Text = string.Empty;
            levelDetailPlayStoryButton.gameObject.active = true;
            levelDetailPlayFreerideButton.gameObject.active = true;
            levelDetailPlayTimedButton.gameObject.active = true;
            levelDetailPlayTimedGhostRunButton.gameObject.active = true;
            levelDetailPlayCompetitionButton.gameObject.active = true;
            levelDetailPlayCompetitionGhostRunButton.gameObject.active = true;

            // Free ride is enabled and white when its mode is unlocked, and disabled and greyed
            // otherwise.
            if (GlobalGameOptions.IsLevelUnlocked(GAME_MODE.FREERIDE, selectGameDifficulty, mapid))
            {
                levelDetailPlayFreerideButton.controlIsEnabled = true;
                levelDetailPlayFreerideButton.SetColor(Color.white);
            }
            else
            {
                levelDetailPlayFreerideButton.controlIsEnabled = false;
                levelDetailPlayFreerideButton.SetColor(disabledColor);
            }

            // An unlocked story mode re-activates and enables the story button.
            if (GlobalGameOptions.IsLevelUnlocked(GAME_MODE.STORY, selectGameDifficulty, mapid))
            {
                levelDetailPlayStoryButton.gameObject.active = true;
                levelDetailPlayStoryButton.controlIsEnabled = true;
                levelDetailPlayStoryButton.SetColor(Color.white);
            }
            else
            {
                // A locked story mode is hidden entirely when the story is already complete or the
                // map is a bonus level. Otherwise it stays visible but greyed and disabled.
                if (GlobalGameOptions.IsLevelStoryComplete(selectGameDifficulty, mapid) || Constants.IsABonusLevel(mapid))
                {
                    levelDetailPlayStoryButton.gameObject.active = false;
                }

                // Runs for any locked story mode, so a hidden button is also disabled and greyed.
                levelDetailPlayStoryButton.controlIsEnabled = false;
                levelDetailPlayStoryButton.SetColor(disabledColor);
            }

            // Timed play is enabled when its mode is unlocked. Its ghost-run button also needs a
            // saved ghost run for this mode, difficulty and map.
            if (GlobalGameOptions.IsLevelUnlocked(GAME_MODE.TIMED, selectGameDifficulty, mapid))
            {
                levelDetailPlayTimedButton.controlIsEnabled = true;
                levelDetailPlayTimedButton.SetColor(Color.white);

                // The -1f argument is passed as given to the ghost-run lookup.
                if (GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, selectGameDifficulty, mapid, -1f))
                {
                    levelDetailPlayTimedGhostRunButton.controlIsEnabled = true;
                    levelDetailPlayTimedGhostRunButton.SetColor(Color.white);
                }
                else
                {
                    levelDetailPlayTimedGhostRunButton.controlIsEnabled = false;
                    levelDetailPlayTimedGhostRunButton.SetColor(disabledColor);
                }
            }
            else
            {
                // A locked timed mode disables both timed buttons, whether or not a ghost run
                // exists.
                levelDetailPlayTimedButton.SetColor(disabledColor);
                levelDetailPlayTimedGhostRunButton.SetColor(disabledColor);
                levelDetailPlayTimedButton.controlIsEnabled = false;
                levelDetailPlayTimedGhostRunButton.controlIsEnabled = false;
            }

            // Same pattern for competition: the mode unlock gates both buttons, and a saved
            // competition ghost run gates the second.
            if (GlobalGameOptions.IsLevelUnlocked(GAME_MODE.COMPETITION, selectGameDifficulty, mapid))
            {
                levelDetailPlayCompetitionButton.controlIsEnabled = true;
                levelDetailPlayCompetitionButton.SetColor(Color.white);

                if (GhostRun.HasExistingGhostRunForLevel(GAME_MODE.COMPETITION, selectGameDifficulty, mapid, -1f))
                {
                    levelDetailPlayCompetitionGhostRunButton.controlIsEnabled = true;
                    levelDetailPlayCompetitionGhostRunButton.SetColor(Color.white);
                }
                else
                {
                    levelDetailPlayCompetitionGhostRunButton.controlIsEnabled = false;
                    levelDetailPlayCompetitionGhostRunButton.SetColor(disabledColor);
                }
            }
            else
            {
                // A locked competition mode disables both competition buttons.
                levelDetailPlayCompetitionButton.SetColor(disabledColor);
                levelDetailPlayCompetitionGhostRunButton.SetColor(disabledColor);
                levelDetailPlayCompetitionButton.controlIsEnabled = false;
                levelDetailPlayCompetitionGhostRunButton.controlIsEnabled = false;
            }
        }
    }

    /// <summary>
    /// On PRESS, sets STORY mode and starts the menu's selected map and difficulty through LoadMap.
    /// </summary>
    private void LevelDetailPlayStoryButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameMode(GAME_MODE.STORY);
            // The mode is set before LoadMap so the flush inside it saves all three values
            // together.
            LoadMap();
        }
    }

    /// <summary>
    /// Starts the selected map in FREERIDE mode.
    /// </summary>
    private void LevelDetailPlayFreerideButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameMode(GAME_MODE.FREERIDE);
            LoadMap();
        }
    }

    /// <summary>
    /// Starts the selected map in TIMED mode.
    /// </summary>
    private void LevelDetailPlayTimedButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameMode(GAME_MODE.TIMED);
            LoadMap();
        }
    }

    /// <summary>
    /// Starts a replay of the saved timed ghost run: the game mode becomes PLAYBACK, with TIMED as
    /// the mode being replayed.
    /// </summary>
    private void LevelDetailPlayTimedGhostRunButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            // Both values are set before LoadMap flushes, so the loaded game reads them together.
            GlobalGameOptions.SetGameMode(GAME_MODE.PLAYBACK);
            GlobalGameOptions.SetGhostrunPlaybackGameMode(GAME_MODE.TIMED);
            LoadMap();
        }
    }

    /// <summary>
    /// Starts the selected map in COMPETITION mode.
    /// </summary>
    private void LevelDetailPlayCompetitionButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameMode(GAME_MODE.COMPETITION);
            LoadMap();
        }
    }

    /// <summary>
    /// Starts a replay of the saved competition ghost run: PLAYBACK mode, with COMPETITION as the
    /// mode being replayed.
    /// </summary>
    private void LevelDetailPlayCompetitionGhostButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameMode(GAME_MODE.PLAYBACK);
            GlobalGameOptions.SetGhostrunPlaybackGameMode(GAME_MODE.COMPETITION);
            LoadMap();
        }
    }
}
