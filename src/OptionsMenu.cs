/*
 * Drives a panel-based options menu made of the main options panel, a controls chooser, a
 * tilt-calibration panel and a cheats panel. Start binds every button to a handler. Show,
 * ShowChooseControlsMenu and ShowCheatsMenu bring a panel in through the shared panelManager and
 * set toggles from GlobalGameOptions, and the handlers write changes back there. The controls
 * chooser remembers the panel it was opened from and an optional callback, which a finished choice
 * runs instead of returning to the options panel. Tilt calibration is a step machine that Update
 * advances from accelerometer readings, timed with Time.realtimeSinceStartup, which time scale
 * does not affect.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	private static bool hasInit = false;
	/// <summary>
	/// Calibration steps in the order Update walks them: SETUP waits for Continue, CENTER picks the
	/// tilt axis, CLOCKWISE fixes its sign, ANTICLOCKWISE confirms it, and REVIEW shows Accept.
	/// </summary>
	private enum CONFIG_TILT_STEP
	{
		SETUP = 0,
		CENTER = 1,
		CLOCKWISE = 2,
		ANTICLOCKWISE = 3,
		REVIEW = 4
	}

	/// <summary>
	/// Runs after the player finishes choosing controls, in place of returning to the options
	/// panel.
	/// </summary>
	public delegate void ChooseControlsCallback();

	public SoundFXManager soundFXManager;

	/// <summary>
	/// May be left unassigned; Show then hides the music toggle, and the music handler ignores
	/// presses.
	/// </summary>
	public MenuMusic optionalMenuMusic;

	public UIPanelManager panelManager;

	public UIPanel optionMenuPanel;

	public UIButton optionMenuBackButton;

	public UIStateToggleBtn optionMenuMusicButton;

	public UIStateToggleBtn optionMenuSfxButton;

	public UIStateToggleBtn optionMenuShowExtraHelpButton;

	public UIStateToggleBtn optionMenuBloodButton;

	public UIButton optionMenuControlsButton;

	public UIButton optionMenuCheatsButton;

	public SpriteText optionMenuIpodSongText;

	public UIButton optionMenuIpodMusicButton;

	public UIButton optionMenuIpodBackButton;

	public UIButton optionMenuIpodForwardButton;

	public UIButton optionMenuIpodPlayButton;

	public UIButton optionMenuIpodStopButton;

	/// <summary>
	/// A single border object that UpdateControlsMenu reparents under the selected controls button,
	/// then places at selectedControlsBorderOffset in that button's local space.
	/// </summary>
	public GameObject selectedControlsBorder;

	public Vector3 selectedControlsBorderOffset;

	public UIPanel controlsPanel;

	public UIButton controlsMenuBackButton;

	public UIButton controlsMenuTiltSettingsButton;

	public UIRadioBtn controlsMenuButtonControlsButton;

	public UIRadioBtn controlsMenuSlideControlsButton;

	public UIRadioBtn controlsMenuStickControlsButton;

	public UIRadioBtn controlsMenuHardwareControlsButton;

	public UIPanel controlsTiltOrientationPanel;

	public SpriteBase controlsTiltOrientationGuide;

	public SpriteBase controlsTiltOrientationIndicator;

	public UIButton controlsTiltOrientationBackButton;

	public UIButton controlsTiltOrientationRetryButton;

	public UIButton controlsTiltOrientationContinueButton;

	public UIButton controlsTiltOrientationAcceptButton;

	public SpriteText controlsTiltOrientationText;

	public UIPanel controlsHardwarePanel;

	public UIButton controlsHardwareBackButton;

	public UIRadioBtn controlsHardwareIcadeButton;

	public UIRadioBtn controlsHardwareICPButton;

	public UIRadioBtn controlsHardwareICPAccelerometerButton;

	public UIPanel cheatsPanel;

	public UIButton cheatsMenuBackButton;

	public UIStateToggleBtn cheatsNinjaSkinButton;

	public UIStateToggleBtn cheatsAllTricksMenuButton;

	public UIStateToggleBtn cheatsAllSkillsMenuButton;

	/// <summary>
	/// Replaced on every ShowChooseControlsMenu call; it is null when the chooser is opened from
	/// the options panel's Controls button.
	/// </summary>
	private OptionsMenu.ChooseControlsCallback afterChooseControls;

	/// <summary>
	/// Panel that the options Back button returns to. Only Show(true) overwrites it, so internal
	/// returns through Show(false) keep the panel that first opened the menu.
	/// </summary>
	private UIPanelBase previousPanel;

	/// <summary>
	/// Panel that was current when the controls chooser opened; the chooser and tilt panels go back
	/// to it.
	/// </summary>
	private UIPanelBase previousChooseControlsMenuPanel;

	/// <summary>
	/// Axis candidate built during calibration; it reaches GlobalGameOptions only when Accept is
	/// pressed.
	/// </summary>
	private ACCELEROMETER_AXIS accelerometerAxis;

	private OptionsMenu.CONFIG_TILT_STEP configTiltStep;

	/// <summary>
	/// Real seconds the current pose has been held; each step completes at 1.
	/// </summary>
	private float configTiltTimer;

	private Color fadedWhite = new Color(1f, 1f, 1f, 0.25f);

	/// <summary>
	/// Guide tint while no pose is being held; guideGoalColor below is used while one is.
	/// </summary>
	private Color guideDefaultColor = new Color(0.6f, 0.6f, 0.6f, 0.8f);

	private Color guideGoalColor = new Color(0.6f, 1f, 0.6f, 1f);

	/// <summary>
	/// Frame delta taken from Time.realtimeSinceStartup, so calibration timing ignores
	/// Time.timeScale.
	/// </summary>
	private float realDeltaTime;

	/// <summary>
	/// A value of 0 means no sample yet: Update records the time and skips that frame.
	/// </summary>
	private float lastRealtimeSinceStartup;

	/// <summary>
	/// Current rotation of the balance indicator; only z changes, and it is eased toward a target
	/// angle each frame.
	/// </summary>
	private Vector3 deviceBalanceIndicatorV3z = Vector3.zero;

	private void OnDestroy()
	{
		this.soundFXManager = null;
		this.optionalMenuMusic = null;
		this.panelManager = null;
		this.previousPanel = null;
		this.previousChooseControlsMenuPanel = null;
	}

	/// <summary>
	/// The first four toggles are bound only if assigned; every other button is used without a
	/// check. The tilt panel's Back shares the chooser's Back handler.
	/// </summary>
	private void Start()
	{
		if (!OptionsMenu.hasInit)
		{
			OptionsMenu.hasInit = true;
		}
		if (this.optionMenuShowExtraHelpButton)
		{
			this.optionMenuShowExtraHelpButton.SetInputDelegate(new EZInputDelegate(this.ShowControlReferenceOnStartButtonDelegate));
		}
		if (this.optionMenuMusicButton)
		{
			this.optionMenuMusicButton.SetInputDelegate(new EZInputDelegate(this.OptionMenuMusicButtonDelegate));
		}
		if (this.optionMenuSfxButton)
		{
			this.optionMenuSfxButton.SetInputDelegate(new EZInputDelegate(this.OptionMenuSfxButtonDelegate));
		}
		if (this.optionMenuBloodButton)
		{
			this.optionMenuBloodButton.SetInputDelegate(new EZInputDelegate(this.OptionMenuBloodButtonDelegate));
		}
		this.optionMenuControlsButton.SetInputDelegate(new EZInputDelegate(this.OptionMenuControlsButtonDelegate));
		this.optionMenuCheatsButton.SetInputDelegate(new EZInputDelegate(this.OptionMenuCheatsButtonDelegate));
		this.optionMenuBackButton.SetInputDelegate(new EZInputDelegate(this.BackButtonDelegate));
		this.controlsMenuBackButton.SetInputDelegate(new EZInputDelegate(this.ChooseControlsBackButtonDelegate));
		this.controlsMenuButtonControlsButton.SetInputDelegate(new EZInputDelegate(this.ControlsMenuButtonControlsButtonDelegate));
		this.controlsMenuSlideControlsButton.SetInputDelegate(new EZInputDelegate(this.ControlsMenuSlideControlsButtonDelegate));
		this.controlsMenuStickControlsButton.SetInputDelegate(new EZInputDelegate(this.ControlsMenuStickControlsButtonDelegate));
		this.controlsTiltOrientationBackButton.SetInputDelegate(new EZInputDelegate(this.ChooseControlsBackButtonDelegate));
		this.controlsTiltOrientationRetryButton.SetInputDelegate(new EZInputDelegate(this.ControlsTiltOrientationRetryButtonDelegate));
		this.controlsTiltOrientationAcceptButton.SetInputDelegate(new EZInputDelegate(this.ControlsTiltOrientationAcceptButtonDelegate));
		this.controlsTiltOrientationContinueButton.SetInputDelegate(new EZInputDelegate(this.ControlsTiltOrientationContinueButtonDelegate));
		this.controlsMenuTiltSettingsButton.SetInputDelegate(new EZInputDelegate(this.ControlsTiltSettingsButtonDelegate));
		this.cheatsMenuBackButton.SetInputDelegate(new EZInputDelegate(this.CheatsBackButtonDelegate));
		this.cheatsAllSkillsMenuButton.SetInputDelegate(new EZInputDelegate(this.CheatsAllSkillButtonDelegate));
		this.cheatsAllTricksMenuButton.SetInputDelegate(new EZInputDelegate(this.CheatsAllTricksButtonDelegate));
		this.cheatsNinjaSkinButton.SetInputDelegate(new EZInputDelegate(this.CheatNinjaSkinButtonDelegate));
	}

	/// <summary>
	/// Toggle state 0 shows an option as on and 1 as off; the handlers assume this same mapping.
	/// The cheats button is shown only when GetDidPurchaseBonusPack is true, and the music toggle
	/// only when optionalMenuMusic is assigned.
	/// </summary>
	public void Show(bool savePreviousPanel = true)
	{
		if (savePreviousPanel)
		{
			// Sub-panels return here with false, so Back still leads to the panel that opened the
			// options menu and not to a sub-panel.
			this.previousPanel = this.panelManager.CurrentPanel;
		}
		this.panelManager.BringIn(this.optionMenuPanel);
		this.UpdateSongText();
		if (GlobalGameOptions.GetShowExtraHelp())
		{
			this.optionMenuShowExtraHelpButton.SetToggleState(0);
		}
		else
		{
			this.optionMenuShowExtraHelpButton.SetToggleState(1);
		}
		if (GlobalGameOptions.GetSoundState())
		{
			this.optionMenuSfxButton.SetToggleState(0);
		}
		else
		{
			this.optionMenuSfxButton.SetToggleState(1);
		}
		if (GlobalGameOptions.GetUseBlood())
		{
			this.optionMenuBloodButton.SetToggleState(0);
		}
		else
		{
			this.optionMenuBloodButton.SetToggleState(1);
		}
		if (!GlobalGameOptions.GetDidPurchaseBonusPack())
		{
			this.optionMenuCheatsButton.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.optionMenuCheatsButton.gameObject.SetActiveRecursively(true);
		}
		if (this.optionalMenuMusic)
		{
			this.optionMenuMusicButton.gameObject.SetActiveRecursively(true);
			if (GlobalGameOptions.GetMenuMusicState() == MUSIC_OPTION.ON)
			{
				this.optionMenuMusicButton.SetToggleState(0);
			}
			else
			{
				this.optionMenuMusicButton.SetToggleState(1);
			}
		}
		else
		{
			this.optionMenuMusicButton.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// cb replaces any earlier callback, even with null, so opening the chooser from the options
	/// screen never runs a callback left from an earlier caller.
	/// </summary>
	public void ShowChooseControlsMenu(ChooseControlsCallback cb = null)
	{
		this.afterChooseControls = cb;
		this.previousChooseControlsMenuPanel = this.panelManager.CurrentPanel;
		this.panelManager.BringIn(this.controlsPanel);
		this.UpdateControlsMenu();
	}

	/// <summary>
	/// Marks the stored controls type by setting each radio button's Value and moving the shared
	/// border under the selected one. STICK is split by hardware mode into the stick button or the
	/// hardware button. For NONE all four radios are cleared and the border is hidden.
	/// </summary>
	private void UpdateControlsMenu()
	{
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.BUTTONS)
		{
			this.selectedControlsBorder.SetActiveRecursively(true);
			this.selectedControlsBorder.transform.parent = this.controlsMenuButtonControlsButton.transform;
			this.selectedControlsBorder.transform.localPosition = this.selectedControlsBorderOffset;
			this.controlsMenuButtonControlsButton.Value = true;
		}
		else
		{
			this.controlsMenuButtonControlsButton.Value = false;
		}
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.SLIDING)
		{
			this.selectedControlsBorder.SetActiveRecursively(true);
			this.selectedControlsBorder.transform.parent = this.controlsMenuSlideControlsButton.transform;
			this.selectedControlsBorder.transform.localPosition = this.selectedControlsBorderOffset;
			this.controlsMenuSlideControlsButton.Value = true;
		}
		else
		{
			this.controlsMenuSlideControlsButton.Value = false;
		}
		// Hardware controllers are stored as STICK plus a hardware mode, so the mode decides which
		// of these two buttons is marked.
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.STICK && GlobalGameOptions.GetControllerHardwareMode() == CONTROLLER_HARDWARE.NONE)
		{
			this.selectedControlsBorder.SetActiveRecursively(true);
			this.selectedControlsBorder.transform.parent = this.controlsMenuStickControlsButton.transform;
			this.selectedControlsBorder.transform.localPosition = this.selectedControlsBorderOffset;
			this.controlsMenuStickControlsButton.Value = true;
		}
		else
		{
			this.controlsMenuStickControlsButton.Value = false;
		}
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.STICK && GlobalGameOptions.GetControllerHardwareMode() != CONTROLLER_HARDWARE.NONE)
		{
			this.selectedControlsBorder.SetActiveRecursively(true);
			this.selectedControlsBorder.transform.parent = this.controlsMenuHardwareControlsButton.transform;
			this.selectedControlsBorder.transform.localPosition = this.selectedControlsBorderOffset;
			this.controlsMenuHardwareControlsButton.Value = true;
		}
		else
		{
			this.controlsMenuHardwareControlsButton.Value = false;
		}
		if (GlobalGameOptions.GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.NONE)
		{
			this.selectedControlsBorder.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Brings in the cheats panel and sets its three toggles from the stored cheat flags, using
	/// state 0 for on.
	/// </summary>
	private void ShowCheatsMenu()
	{
		this.panelManager.BringIn(this.cheatsPanel);
		if (GlobalGameOptions.GetUseSkillCheat())
		{
			this.cheatsAllSkillsMenuButton.SetToggleState(0);
		}
		else
		{
			this.cheatsAllSkillsMenuButton.SetToggleState(1);
		}
		if (GlobalGameOptions.GetUseTrickCheat())
		{
			this.cheatsAllTricksMenuButton.SetToggleState(0);
		}
		else
		{
			this.cheatsAllTricksMenuButton.SetToggleState(1);
		}
		if (GlobalGameOptions.GetUseNinjaSkin())
		{
			this.cheatsNinjaSkinButton.SetToggleState(0);
		}
		else
		{
			this.cheatsNinjaSkinButton.SetToggleState(1);
		}
	}

	/// <summary>
	/// Blanks the song label; it runs when the menu opens and after music is toggled.
	/// </summary>
	private void UpdateSongText()
	{
		this.optionMenuIpodSongText.Text = string.Empty;
	}

	private void ClearSongText()
	{
		this.optionMenuIpodSongText.Text = string.Empty;
	}

	private void ShowControlReferenceOnStartButtonDelegate(ref POINTER_INFO ptr)
	{
		// Reacts to TAP rather than PRESS. Unlike the other toggles, it reads the button's state
		// instead of the stored option to decide the new value.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.soundFXManager.PlayMenuButtonFX();
			// The toggle's state changes after this delegate, so state 1 (off) here means the user
			// is switching help on.
			if (this.optionMenuShowExtraHelpButton.StateNum == 1)
			{
				GlobalGameOptions.SetShowExtraHelp(true);
			}
			else
			{
				GlobalGameOptions.SetShowExtraHelp(false);
			}
		}
	}

	/// <summary>
	/// Flips the stored flag instead of reading the toggle; Show set the toggle from this same
	/// flag, so both start in step.
	/// </summary>
	private void OptionMenuSfxButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if (GlobalGameOptions.GetSoundState())
			{
				GlobalGameOptions.SetSoundState(false);
			}
			else
			{
				GlobalGameOptions.SetSoundState(true);
			}
			this.soundFXManager.PlayMenuButtonFX();
		}
	}

	private void OptionMenuCheatsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			this.ShowCheatsMenu();
		}
	}

	/// <summary>
	/// Each cheat handler inverts its stored flag on PRESS; ShowCheatsMenu set the matching toggle
	/// from the same flag.
	/// </summary>
	private void CheatsAllSkillButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (GlobalGameOptions.GetUseSkillCheat())
			{
				GlobalGameOptions.SetUseSkillCheat(false);
			}
			else
			{
				GlobalGameOptions.SetUseSkillCheat(true);
			}
		}
	}

	private void CheatsAllTricksButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (GlobalGameOptions.GetUseTrickCheat())
			{
				GlobalGameOptions.SetUseTrickCheat(false);
			}
			else
			{
				GlobalGameOptions.SetUseTrickCheat(true);
			}
		}
	}

	private void CheatNinjaSkinButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (GlobalGameOptions.GetUseNinjaSkin())
			{
				GlobalGameOptions.SetUseNinjaSkin(false);
			}
			else
			{
				GlobalGameOptions.SetUseNinjaSkin(true);
			}
		}
	}

	/// <summary>
	/// Opens the chooser with no callback, so a finished choice returns to the options panel
	/// through Show(false).
	/// </summary>
	private void OptionMenuControlsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			this.ShowChooseControlsMenu(null);
		}
	}

	/// <summary>
	/// Stores BUTTONS, then either sends the player to tilt calibration or finishes the choice.
	/// Calibration's Accept later finishes it the same way.
	/// </summary>
	private void ControlsMenuButtonControlsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			GlobalGameOptions.SetPlayerControlsType(PLAYER_CONTROLS_TYPE.BUTTONS);
			this.UpdateControlsMenu();
			// ACCELEROMETER_AXIS.NONE means no axis has been accepted yet, so calibration runs
			// before the choice finishes.
			if (GlobalGameOptions.GetAccelerometerAxis() == ACCELEROMETER_AXIS.NONE)
			{
				this.ShowControlsTiltOrientationPanel();
			}
			else if (this.afterChooseControls != null)
			{
				this.afterChooseControls();
			}
			else
			{
				this.Show(false);
			}
		}
	}

	/// <summary>
	/// Same flow as the button-controls handler, but it stores SLIDING.
	/// </summary>
	private void ControlsMenuSlideControlsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			GlobalGameOptions.SetPlayerControlsType(PLAYER_CONTROLS_TYPE.SLIDING);
			this.UpdateControlsMenu();
			if (GlobalGameOptions.GetAccelerometerAxis() == ACCELEROMETER_AXIS.NONE)
			{
				this.ShowControlsTiltOrientationPanel();
			}
			else if (this.afterChooseControls != null)
			{
				this.afterChooseControls();
			}
			else
			{
				this.Show(false);
			}
		}
	}

	/// <summary>
	/// Stick controls skip calibration and clear the hardware mode, so UpdateControlsMenu marks the
	/// stick button and not the hardware one.
	/// </summary>
	private void ControlsMenuStickControlsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			GlobalGameOptions.SetPlayerControlsType(PLAYER_CONTROLS_TYPE.STICK);
			GlobalGameOptions.SetControllerHardwareMode(CONTROLLER_HARDWARE.NONE);
			this.UpdateControlsMenu();
			if (this.afterChooseControls != null)
			{
				this.afterChooseControls();
			}
			else
			{
				this.Show(false);
			}
		}
	}

	/// <summary>
	/// Calibration can be rerun from here even when an axis is already stored.
	/// </summary>
	private void ControlsTiltSettingsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			this.ShowControlsTiltOrientationPanel();
		}
	}

	/// <summary>
	/// Every entry to the tilt panel restarts calibration from SETUP.
	/// </summary>
	private void ShowControlsTiltOrientationPanel()
	{
		this.panelManager.BringIn(this.controlsTiltOrientationPanel);
		this.SetupTiltProcedure();
	}

	private void ControlsTiltOrientationRetryButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			this.SetupTiltProcedure();
		}
	}

	/// <summary>
	/// Moves SETUP to CENTER, and from then on Update reacts to the accelerometer. Continue is
	/// swapped for Retry so the player can restart partway through.
	/// </summary>
	private void ControlsTiltOrientationContinueButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			this.configTiltStep = OptionsMenu.CONFIG_TILT_STEP.CENTER;
			this.controlsTiltOrientationContinueButton.gameObject.SetActiveRecursively(false);
			this.controlsTiltOrientationRetryButton.gameObject.SetActiveRecursively(true);
			this.controlsTiltOrientationText.Text = "Hold device upright facing you.";
		}
	}

	/// <summary>
	/// Saves the calibrated axis, then finishes the controls choice. This button becomes visible
	/// only once REVIEW is reached.
	/// </summary>
	private void ControlsTiltOrientationAcceptButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			GlobalGameOptions.SetAccelerometerAxis(this.accelerometerAxis);
			if (this.afterChooseControls != null)
			{
				this.afterChooseControls();
			}
			else
			{
				this.Show(false);
			}
		}
	}

	/// <summary>
	/// Resets calibration to SETUP, with Accept and Retry hidden, Continue shown, the guide visible
	/// and unrotated, and the axis and timers cleared. Zeroing lastRealtimeSinceStartup makes
	/// Update skip its next frame, so the first delta does not include the time spent before the
	/// reset.
	/// </summary>
	private void SetupTiltProcedure()
	{
		this.controlsTiltOrientationAcceptButton.gameObject.SetActiveRecursively(false);
		this.controlsTiltOrientationContinueButton.gameObject.SetActiveRecursively(true);
		this.controlsTiltOrientationRetryButton.gameObject.SetActiveRecursively(false);
		this.accelerometerAxis = ACCELEROMETER_AXIS.NONE;
		this.configTiltStep = OptionsMenu.CONFIG_TILT_STEP.SETUP;
		this.controlsTiltOrientationText.Text = "Hold device upright facing you.\n\nThen press continue to begin.";
		this.controlsTiltOrientationGuide.gameObject.SetActiveRecursively(true);
		this.controlsTiltOrientationGuide.transform.localEulerAngles = Vector3.zero;
		this.configTiltTimer = 0f;
		this.realDeltaTime = 0f;
		this.lastRealtimeSinceStartup = 0f;
	}

	/// <summary>
	/// Acts only while the tilt panel is current. Each frame it scales the raw acceleration,
	/// advances the step in configTiltStep, and rotates the indicator to show tilt along the
	/// current axis candidate.
	/// </summary>
	private void Update()
	{
		if (this.panelManager.CurrentPanel == this.controlsTiltOrientationPanel)
		{
			if (this.lastRealtimeSinceStartup != 0f)
			{
				this.realDeltaTime = Time.realtimeSinceStartup - this.lastRealtimeSinceStartup;
				this.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
			}
			else
			{
				this.lastRealtimeSinceStartup = Time.realtimeSinceStartup;
				return;
			}
			// Dividing by 0.5 and clamping makes ±0.5 g read as full ±1: a raw x of 0.3 becomes
			// 0.6, and 0.8 becomes 1.
			float accelX = Mathf.Clamp(Input.acceleration.x / 0.5f, -1f, 1f);
			float accelY = Mathf.Clamp(Input.acceleration.y / 0.5f, -1f, 1f);
			float accelZ = Mathf.Clamp(Input.acceleration.z / 0.5f, -1f, 1f);
			// Negated readings, used when the chosen axis reads in the opposite direction.
			float inverseX = -accelX;
			float inverseY = -accelY;
			float inverseZ = -accelZ;
			// Small |x| (≤ 0.5) with large |y| (≥ 0.5) selects X, and the reverse selects Y; any
			// other pose clears the candidate. The timer grows only while the same candidate
			// persists, so switching restarts it. For example, x = 0.1 and y = -0.9 selects X, and
			// x = y = 0.5 also selects X because this branch is tested first.
			if (this.configTiltStep == OptionsMenu.CONFIG_TILT_STEP.CENTER)
			{
				if (Mathf.Abs(accelX) <= 0.5f && Mathf.Abs(accelY) >= 0.5f)
				{
					if (this.accelerometerAxis != ACCELEROMETER_AXIS.X)
					{
						this.configTiltTimer = 0f;
						this.accelerometerAxis = ACCELEROMETER_AXIS.X;
					}
					else
					{
						this.configTiltTimer += this.realDeltaTime;
					}
				}
				else if (Mathf.Abs(accelX) >= 0.5f && Mathf.Abs(accelY) <= 0.5f)
				{
					if (this.accelerometerAxis != ACCELEROMETER_AXIS.Y)
					{
						this.configTiltTimer = 0f;
						this.accelerometerAxis = ACCELEROMETER_AXIS.Y;
					}
					else
					{
						this.configTiltTimer += this.realDeltaTime;
					}
				}
				else
				{
					this.accelerometerAxis = ACCELEROMETER_AXIS.NONE;
					this.configTiltTimer = 0f;
				}
				// The guide shows the goal color only while the timer is nonzero, so it changes
				// one frame after a pose is first detected.
				this.controlsTiltOrientationGuide.SetColor((this.configTiltTimer != 0f) ? this.guideGoalColor : this.guideDefaultColor);
				// After one real second, moves to CLOCKWISE and turns the guide to -45 degrees to
				// show the target pose.
				if (this.configTiltTimer >= 1f)
				{
					this.configTiltStep = OptionsMenu.CONFIG_TILT_STEP.CLOCKWISE;
					this.controlsTiltOrientationText.Text = "Tilt to right (clockwise) and Hold";
					this.controlsTiltOrientationGuide.transform.localEulerAngles = new Vector3(0f, 0f, -45f);
					this.configTiltTimer = 0f;
				}
			}
			else if (this.configTiltStep == OptionsMenu.CONFIG_TILT_STEP.CLOCKWISE)
			{
				// Clockwise tilt must drive the reading to -0.5 or below. If the plain reading
				// does, the axis stays plain; if the negated one does, the axis becomes INVERSE; a
				// switch between them restarts the timer. For example, with X chosen and accelX =
				// 0.7, inverseX is -0.7, so the axis becomes INVERSE_X.
				if (this.accelerometerAxis == ACCELEROMETER_AXIS.X || this.accelerometerAxis == ACCELEROMETER_AXIS.INVERSE_X)
				{
					if (accelX <= -0.5f)
					{
						if (this.accelerometerAxis != ACCELEROMETER_AXIS.X)
						{
							this.configTiltTimer = 0f;
							this.accelerometerAxis = ACCELEROMETER_AXIS.X;
						}
						else
						{
							this.configTiltTimer += this.realDeltaTime;
						}
					}
					else if (inverseX <= -0.5f)
					{
						if (this.accelerometerAxis != ACCELEROMETER_AXIS.INVERSE_X)
						{
							this.configTiltTimer = 0f;
							this.accelerometerAxis = ACCELEROMETER_AXIS.INVERSE_X;
						}
						else
						{
							this.configTiltTimer += this.realDeltaTime;
						}
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				else if (this.accelerometerAxis == ACCELEROMETER_AXIS.Y || this.accelerometerAxis == ACCELEROMETER_AXIS.INVERSE_Y)
				{
					if (accelY <= -0.5f)
					{
						if (this.accelerometerAxis != ACCELEROMETER_AXIS.Y)
						{
							this.configTiltTimer = 0f;
							this.accelerometerAxis = ACCELEROMETER_AXIS.Y;
						}
						else
						{
							this.configTiltTimer += this.realDeltaTime;
						}
					}
					else if (inverseY <= -0.5f)
					{
						if (this.accelerometerAxis != ACCELEROMETER_AXIS.INVERSE_Y)
						{
							this.configTiltTimer = 0f;
							this.accelerometerAxis = ACCELEROMETER_AXIS.INVERSE_Y;
						}
						else
						{
							this.configTiltTimer += this.realDeltaTime;
						}
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				this.controlsTiltOrientationGuide.SetColor((this.configTiltTimer != 0f) ? this.guideGoalColor : this.guideDefaultColor);
				if (this.configTiltTimer >= 1f)
				{
					this.configTiltStep = OptionsMenu.CONFIG_TILT_STEP.ANTICLOCKWISE;
					this.controlsTiltOrientationText.Text = "Tilt to left (anti-clockwise) and Hold";
					this.controlsTiltOrientationGuide.transform.localEulerAngles = new Vector3(0f, 0f, 45f);
					this.configTiltTimer = 0f;
				}
			}
			else if (this.configTiltStep == OptionsMenu.CONFIG_TILT_STEP.ANTICLOCKWISE)
			{
				// The sign fixed in CLOCKWISE is kept, and the same reading must now reach 0.5 or
				// more. Easing off resets the timer but never changes the axis.
				if (this.accelerometerAxis == ACCELEROMETER_AXIS.X)
				{
					if (accelX >= 0.5f)
					{
						this.configTiltTimer += this.realDeltaTime;
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				else if (this.accelerometerAxis == ACCELEROMETER_AXIS.INVERSE_X)
				{
					if (inverseX >= 0.5f)
					{
						this.configTiltTimer += this.realDeltaTime;
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				else if (this.accelerometerAxis == ACCELEROMETER_AXIS.Y)
				{
					if (accelY >= 0.5f)
					{
						this.configTiltTimer += this.realDeltaTime;
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				else if (this.accelerometerAxis == ACCELEROMETER_AXIS.INVERSE_Y)
				{
					if (inverseY >= 0.5f)
					{
						this.configTiltTimer += this.realDeltaTime;
					}
					else
					{
						this.configTiltTimer = 0f;
					}
				}
				this.controlsTiltOrientationGuide.SetColor((this.configTiltTimer != 0f) ? this.guideGoalColor : this.guideDefaultColor);
				if (this.configTiltTimer >= 1f)
				{
					this.configTiltStep = OptionsMenu.CONFIG_TILT_STEP.REVIEW;
					this.controlsTiltOrientationText.Text = "Tilt detection completed.\n\nPress accept or retry";
					this.configTiltTimer = 0f;
				}
			}
			else if (this.configTiltStep == OptionsMenu.CONFIG_TILT_STEP.REVIEW)
			{
				// Runs every frame while in REVIEW; Retry has been visible since Continue and
				// restarts from SETUP.
				this.controlsTiltOrientationAcceptButton.gameObject.SetActiveRecursively(true);
				this.controlsTiltOrientationGuide.gameObject.SetActiveRecursively(false);
			}
			// The indicator follows the current axis candidate and targets 0 while that candidate
			// is NONE.
			float axisValue = 0f;
			switch (this.accelerometerAxis)
			{
			case ACCELEROMETER_AXIS.X:
				axisValue = accelX;
				break;
			case ACCELEROMETER_AXIS.Y:
				axisValue = accelY;
				break;
			case ACCELEROMETER_AXIS.Z:
				axisValue = accelZ;
				break;
			case ACCELEROMETER_AXIS.INVERSE_X:
				axisValue = inverseX;
				break;
			case ACCELEROMETER_AXIS.INVERSE_Y:
				axisValue = inverseY;
				break;
			case ACCELEROMETER_AXIS.INVERSE_Z:
				axisValue = inverseZ;
				break;
			}
			// A dead zone of ±0.1, then linear up to ±45 degrees: axisValue 0.5 gives 22.5 and 1
			// gives 45.
			float targetAngle = 0f;
			if (axisValue >= 0.1f)
			{
				targetAngle = Mathf.Lerp(0f, 45f, axisValue);
			}
			else if (axisValue <= -0.1f)
			{
				targetAngle = Mathf.Lerp(0f, -45f, -axisValue);
			}
			// Within 10 degrees of the target the indicator eases slowly, with a fraction equal to
			// the frame delta; farther away it eases ten times faster. At 0.016 s per frame that
			// closes 1.6% or 16% of the gap each frame.
			if (Mathf.Abs(targetAngle - this.deviceBalanceIndicatorV3z.z) <= 10f)
			{
				this.deviceBalanceIndicatorV3z.z = Mathf.Lerp(this.deviceBalanceIndicatorV3z.z, targetAngle, this.realDeltaTime);
			}
			else
			{
				this.deviceBalanceIndicatorV3z.z = Mathf.Lerp(this.deviceBalanceIndicatorV3z.z, targetAngle, this.realDeltaTime * 10f);
			}
			this.controlsTiltOrientationIndicator.transform.localEulerAngles = this.deviceBalanceIndicatorV3z;
		}
	}

	private void OptionMenuBloodButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (GlobalGameOptions.GetUseBlood())
			{
				GlobalGameOptions.SetUseBlood(false);
			}
			else
			{
				GlobalGameOptions.SetUseBlood(true);
			}
		}
	}

	/// <summary>
	/// Starts or stops playback so that it matches the newly stored music state.
	/// </summary>
	private void OptionMenuMusicButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && this.optionalMenuMusic)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (GlobalGameOptions.GetMenuMusicState() == MUSIC_OPTION.OFF)
			{
				GlobalGameOptions.SetMenuMusicState(MUSIC_OPTION.ON);
				this.optionalMenuMusic.Play();
			}
			else
			{
				GlobalGameOptions.SetMenuMusicState(MUSIC_OPTION.OFF);
				this.optionalMenuMusic.Stop();
			}
			this.UpdateSongText();
		}
	}

	private void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Flurry.OnOptionsSaved();
			this.soundFXManager.PlayMenuButtonFX();
			// Returns to the panel saved by the last Show(true).
			this.panelManager.BringIn(this.previousPanel);
		}
	}

	/// <summary>
	/// Shared by the chooser and the tilt panel, so Back from the tilt panel skips the chooser.
	/// When the chooser was opened from the options panel, Show(false) brings that panel back and
	/// re-syncs its toggles.
	/// </summary>
	private void ChooseControlsBackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.soundFXManager.PlayMenuButtonFX();
			if (this.optionMenuPanel != this.previousChooseControlsMenuPanel)
			{
				this.panelManager.BringIn(this.previousChooseControlsMenuPanel);
			}
			else
			{
				this.Show(false);
			}
		}
	}

	private void CheatsBackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			this.soundFXManager.PlayMenuButtonFX();
			// Reopens options without touching previousPanel, so the options Back still leads out
			// of the menu.
			this.Show(false);
		}
	}
}
