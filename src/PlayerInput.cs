using UnityEngine;

/// <summary>
/// What the five control schemes share: the jump, trick and grind buttons, the held input handed to the bike while
/// the scheme's panel is shown and the game takes input, simulation mode, and the hints for new tricks.
/// A trick or grind button dragged in a direction picks that trick or grind; a tap, or any press in a simplified
/// scheme, takes the next unlocked one.
/// </summary>
public abstract class PlayerInput : MonoBehaviour
{
	public Bicycle playerBMX;
	public GuiManager guiManager;
	public UIButton jumpButton;
	public UIButton trickButton;
	public UIButton grindButton;
	public float dragDistance = 20f;			// pixels a press must move to count as a drag
	public float touchRange = 0.1f;				// part of the screen height a touch slides for full input
	
	protected bool pedal;
	protected bool brake;
	protected float lean;
	private bool jump;
	private bool simulationMode;
	private UIButton hintedButton;
	private int touchId = -1;
	private Vector2 touchStart;
	
	public virtual void Awake()
	{
		jumpButton.SetInputDelegate(JumpButtonDelegate);
		trickButton.SetInputDelegate(TrickButtonDelegate);
		grindButton.SetInputDelegate(GrindButtonDelegate);
	}
	
	void OnDestroy()
	{
		playerBMX = null;
		guiManager = null;
		hintedButton = null;
	}
	
	/// <summary>
	/// Only the scheme whose panel is shown hands its input on, and only while the game takes input.
	/// </summary>
	void Update()
	{
		if (!jumpButton.gameObject.active)
		{
			return;
		}
		if (hintedButton)
		{
			hintedButton.SetColor((int)(Time.time * 2f) % 2 == 0 ? Color.red : Color.white);
		}
		if (CanDrive())
		{
			ReadControls();
			playerBMX.SetInput(pedal, brake, jump, lean);
		}
		else
		{
			playerBMX.SetInput(false, false, false, 0f);
		}
	}
	
	protected abstract void ReadControls();
	
	protected virtual bool IsSimplified()
	{
		return false;
	}
	
	private bool CanDrive()
	{
		return !simulationMode && GameMasterX.Instance().IsGameOn() && GameMasterX.Instance().CanAcceptPlayerInput();
	}
	
	protected static bool IsDown(POINTER_INFO ptr)
	{
		return ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS;
	}
	
	protected static bool IsUp(POINTER_INFO ptr)
	{
		return ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
	}
	
	void JumpButtonDelegate(ref POINTER_INFO ptr)
	{
		jump = IsDown(ptr) || jump && !IsUp(ptr);
	}
	
	void TrickButtonDelegate(ref POINTER_INFO ptr)
	{
		if (IsUp(ptr) && CanDrive())
		{
			StopHint(trickButton);
			int x, y;
			BIKE_TRICK[] tricks = { BIKE_TRICK.DECADE, BIKE_TRICK.TABLETOP, BIKE_TRICK.TAILWHIP, BIKE_TRICK.CANCAN, BIKE_TRICK.NONE, BIKE_TRICK.BARSPIN, BIKE_TRICK.SUPERMANSEATGRAB, BIKE_TRICK.NOHANDER, BIKE_TRICK.THREESIXTY };
			playerBMX.DoTrick(Drag(ptr, out x, out y) ? tricks[(y + 1) * 3 + x + 1] : BIKE_TRICK.NONE);
		}
	}
	
	void GrindButtonDelegate(ref POINTER_INFO ptr)
	{
		if (IsUp(ptr) && CanDrive())
		{
			StopHint(grindButton);
			int x, y;
			if (!Drag(ptr, out x, out y))
			{
				playerBMX.SetGrind(BIKE_TRICK.NONE);
			}
			else if (Mathf.Abs(ptr.devicePos.x - ptr.origPos.x) > Mathf.Abs(ptr.devicePos.y - ptr.origPos.y))
			{
				playerBMX.SetGrind(x < 0 ? BIKE_TRICK.FEEBLEGRIND : BIKE_TRICK.SMITHGRIND);
			}
			else
			{
				playerBMX.SetGrind(y > 0 ? BIKE_TRICK.RAILRIDE : BIKE_TRICK.FIFTYFIFTYGRIND);
			}
		}
	}
	
	/// <summary>
	/// The direction of a drag as -1, 0 or 1 on each axis; an axis counts unless the drag is within 22.5 degrees
	/// of the other one. False for a tap, and always in a simplified scheme.
	/// </summary>
	private bool Drag(POINTER_INFO ptr, out int x, out int y)
	{
		Vector3 d = ptr.devicePos - ptr.origPos;
		x = Mathf.Abs(d.x) * 2.4142f < Mathf.Abs(d.y) ? 0 : (d.x > 0f ? 1 : -1);
		y = Mathf.Abs(d.y) * 2.4142f < Mathf.Abs(d.x) ? 0 : (d.y > 0f ? 1 : -1);
		return !IsSimplified() && d.magnitude >= dragDistance;
	}
	
	/// <summary>
	/// The device tilt on the calibrated axis as a lean: as in the tilt calibration half a g is full deflection and a
	/// clockwise tilt reads negative, leaning forward. Below the balance indicator's 0.1 the device counts as level.
	/// </summary>
	protected float ReadTilt()
	{
		Vector3 a = Input.acceleration;
		float[] readings = { 0f, a.x, -a.x, a.y, -a.y, a.z, -a.z };
		float tilt = Mathf.Clamp(-readings[(int)GlobalGameOptions.GetAccelerometerAxis()] / 0.5f, -1f, 1f);
		guiManager.ShowDeviceBalanceIndicator(tilt);
		return Mathf.Abs(tilt) > 0.1f ? tilt : 0f;
	}
	
	/// <summary>
	/// How far the touch that went down on the left half of the screen has slid, each axis -1 to 1 over touchRange;
	/// zero with no such touch.
	/// </summary>
	protected Vector2 ReadTouch()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase == TouchPhase.Began && t.position.x < Screen.width / 2)
			{
				touchId = t.fingerId;
				touchStart = t.position;
			}
			if (t.fingerId == touchId && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				Vector2 d = (t.position - touchStart) / (Screen.height * touchRange);
				return new Vector2(Mathf.Clamp(d.x, -1f, 1f), Mathf.Clamp(d.y, -1f, 1f));
			}
		}
		touchId = -1;
		return Vector2.zero;
	}
	
	/// <summary>
	/// Sliding right pedals and left brakes.
	/// </summary>
	protected void SlidePedal(float slide)
	{
		pedal = slide > 0.1f;
		brake = slide < -0.1f;
	}
	
	/// <summary>
	/// Clears held input and simulation mode, and lets the bike go.
	/// </summary>
	public void Restart()
	{
		pedal = brake = jump = false;
		lean = 0f;
		touchId = -1;
		simulationMode = false;
		StopHint(hintedButton);
		playerBMX.SetInput(false, false, false, 0f);
	}
	
	public bool IsSimulationMode()
	{
		return simulationMode;
	}
	
	/// <summary>
	/// In simulation mode the controls take no input; the ghost being replayed shows its moves.
	/// </summary>
	public void SetSimulationMode(bool simulation)
	{
		simulationMode = simulation;
	}
	
	/// <summary>
	/// The button flashes until it is used. The newly unlocked trick is the next one a tap takes.
	/// </summary>
	public void HintTrickButtonPress(BIKE_TRICK trick)
	{
		StopHint(hintedButton);
		hintedButton = trickButton;
	}
	
	public void HintGrindButtonPress(BIKE_TRICK trick)
	{
		StopHint(hintedButton);
		hintedButton = grindButton;
	}
	
	private void StopHint(UIButton button)
	{
		if (hintedButton && hintedButton == button)
		{
			hintedButton.SetColor(Color.white);
			hintedButton = null;
		}
	}
}
