using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's bike, moved by its own small model in the level's plane: x along the level, y up.
/// transform.position is where the wheels touch the ground and eulerAngles.z is the bike's angle, positive with
/// the nose up. The ground is the bottom of the level bounds and the tops of the level colliders; a level
/// collider tagged "Rail" is a rail to grind.
/// </summary>
public class Bicycle : MonoBehaviour
{
	public BikeTrick bikeTrick;
	public SpecialFX specialFX;
	public GuiManager guiManager;
	public BalanceBar balanceBar;
	public Transform rearWheel;
	public Transform frontWheel;
	
	public float topSpeed = 10f;				// pedalling speed at full skill, m/s
	public float pedalAcceleration = 5f;
	public float brakeDeceleration = 10f;
	public float rollingDeceleration = 0.5f;
	public float gravity = 9.81f;
	public float jumpSpeed = 7f;				// take-off speed of a full compression at full skill
	public float compressTime = 0.25f;			// seconds of holding jump for a full compression
	public float airSpinSpeed = 360f;			// degrees per second at full lean
	public float wheelieSpeed = 90f;			// degrees per second a full lean lifts or lowers a wheel
	public float balanceAngle = 30f;			// the one-wheel balance point; twice it loops out
	public float tipRate = 1f;					// how fast a one-wheel angle runs from the balance point, per second
	public float cleanLandingAngle = 20f;
	public float crashLandingAngle = 45f;
	public float airTrickTime = 0.5f;
	public float bigAirHeight = 5f;
	public float longAirDistance = 10f;
	public float bigDropHeight = 5f;
	public float stallSpeed = 0.5f;				// slower than this a grind is stalled
	public float wheelRadius = 0.3f;			// also the highest step the bike rolls up
	public float powerUpTimeMax = 5f;			// seconds of Focus or Adrenaline at full charge
	public float powerUpTimePerScore = 0.002f;	// seconds of charge per banked combo point
	
	private const string railTag = "Rail";
	
	private bool pedal;
	private bool brake;
	private bool jump;
	private float lean;
	
	private Rect[] boxes;
	private bool[] rails;
	private LevelBounds levelBounds;
	private Vector2 velocity;
	private float angle;
	private bool inAir;
	private bool jumped;
	private bool crashed;
	private bool stationary;
	private int wheel;
	private int hopWheel;
	private float compression;
	private float airSpin;
	private int flipsReported;
	private float takeOffX;
	private float takeOffY;
	private float jumpHeight;
	private BIKE_TRICK airTrick;
	private float airTrickTimer;
	private List<BIKE_TRICK> airTricks = new List<BIKE_TRICK>();
	private BIKE_TRICK chosenGrind;
	private BIKE_TRICK grind;
	private int groundBox = -1;
	private int leftRail = -1;
	
	private float powerUpTime;
	private float powerUpLeft;
	private bool isPowerUpOn;
	private bool isBulletTime;
	private int bulletTimeCount;
	private int turboTimeCount;
	
	void OnDestroy()
	{
		bikeTrick = null;
		specialFX = null;
		guiManager = null;
		balanceBar = null;
	}
	
	/// <summary>
	/// A new run from where the GameMaster placed the rider: the power-up charge and counts start again too.
	/// </summary>
	public void Restart()
	{
		powerUpTime = 0f;
		bulletTimeCount = 0;
		turboTimeCount = 0;
		Respawn();
		guiManager.SetPowerUpTimeIndicatorValue(0f);
		guiManager.HidePowerUpIndicators();
	}
	
	/// <summary>
	/// Back on the bike where the GameMaster placed the rider after a crash; charge and counts are kept.
	/// </summary>
	public void Respawn()
	{
		EndPowerUp();
		GameMasterX.Instance().deadPlayer.Hide();
		gameObject.SetActiveRecursively(true);
		pedal = brake = jump = false;
		lean = 0f;
		velocity = Vector2.zero;
		angle = 0f;
		inAir = jumped = crashed = stationary = false;
		wheel = hopWheel = 0;
		compression = 0f;
		jumpHeight = 0f;
		airTrick = chosenGrind = grind = BIKE_TRICK.NONE;
		airTrickTimer = 0f;
		leftRail = -1;
		transform.eulerAngles = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		balanceBar.SetVisible(false);
		GatherGround();
	}
	
	/// <summary>
	/// Level colliders are the enabled, solid BoxColliders on the camera man's level collider layers.
	/// </summary>
	private void GatherGround()
	{
		levelBounds = GameMasterX.Instance().GetLevelBounds();
		int layers = GameMasterX.Instance().cameraMan.levelColliderLayers;
		List<Rect> found = new List<Rect>();
		List<bool> foundRails = new List<bool>();
		foreach (BoxCollider c in FindObjectsOfType(typeof(BoxCollider)))
		{
			if (c.enabled && !c.isTrigger && (layers & (1 << c.gameObject.layer)) != 0)
			{
				Vector3 a = c.transform.TransformPoint(c.center - c.size / 2f);
				Vector3 b = c.transform.TransformPoint(c.center + c.size / 2f);
				found.Add(new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y)));
				foundRails.Add(c.gameObject.tag == railTag);
			}
		}
		boxes = found.ToArray();
		rails = foundRails.ToArray();
	}
	
	public void SetInput(bool pedal, bool brake, bool jump, float lean)
	{
		this.pedal = pedal;
		this.brake = brake;
		this.jump = jump;
		this.lean = lean;
	}
	
	/// <summary>
	/// Starts an air trick; NONE takes the next unlocked one. Locked tricks, tricks on the ground and a second trick
	/// before the first is done are ignored.
	/// </summary>
	public void DoTrick(BIKE_TRICK trick)
	{
		if (!inAir || crashed || airTrickTimer > 0f)
		{
			return;
		}
		if (trick == BIKE_TRICK.NONE)
		{
			trick = GlobalGameOptions.ChooseUnlockedTrick();
		}
		if (trick != BIKE_TRICK.NONE && GlobalGameOptions.IsTrickUnlocked(trick))
		{
			airTrick = trick;
			airTrickTimer = airTrickTime;
		}
	}
	
	/// <summary>
	/// Chooses the grind for the next landing on a rail; NONE takes the next unlocked one.
	/// </summary>
	public void SetGrind(BIKE_TRICK trick)
	{
		if (trick == BIKE_TRICK.NONE)
		{
			trick = GlobalGameOptions.ChooseUnlockedGrind();
		}
		if (trick != BIKE_TRICK.NONE && GlobalGameOptions.IsTrickUnlocked(trick))
		{
			chosenGrind = trick;
		}
	}
	
	void FixedUpdate()
	{
		if (boxes == null || crashed)
		{
			return;
		}
		float dt = Time.deltaTime;
		Vector3 p = transform.position;
		if (stationary)
		{
			velocity.x = 0f;
			stationary = false;
		}
		if (inAir)
		{
			Air(ref p, dt);
		}
		else
		{
			Ground(ref p, dt);
		}
		if (crashed)
		{
			return;
		}
		transform.position = p;
		transform.eulerAngles = new Vector3(0f, 0f, angle);
		rigidbody.velocity = velocity;
		specialFX.DoBikeSprocketFX(pedal && !inAir, velocity.x * 60f / (2f * Mathf.PI * wheelRadius));
		UpdatePowerUp(dt);
	}
	
	private void Ground(ref Vector3 p, float dt)
	{
		float speed = velocity.x;
		if (grind != BIKE_TRICK.NONE)
		{
			speed = Mathf.MoveTowards(speed, 0f, (brake ? brakeDeceleration : rollingDeceleration) * dt);
		}
		else if (pedal)
		{
			speed = speed < TopSpeed() ? Mathf.Min(speed + pedalAcceleration * dt, TopSpeed()) : speed;
		}
		else if (brake)
		{
			// Holding the brake at a standstill rolls the bike backwards, riding fakie.
			speed = speed > 0f ? Mathf.MoveTowards(speed, 0f, brakeDeceleration * dt) : Mathf.Max(speed - pedalAcceleration * dt, -TopSpeed());
			if (speed > stallSpeed)
			{
				specialFX.DoTyreSkidRearFX(rearWheel.position);
			}
		}
		else
		{
			speed = Mathf.MoveTowards(speed, 0f, rollingDeceleration * dt);
		}
		velocity = new Vector2(speed, 0f);
		if (jump)
		{
			compression = Mathf.Min(1f, compression + dt / compressTime);
		}
		else if (compression > 0f)
		{
			Jump(p);
			return;
		}
		if (grind != BIKE_TRICK.NONE)
		{
			Grind(dt);
		}
		else
		{
			Balance(dt);
		}
		if (crashed)
		{
			return;
		}
		p.x = Move(p, speed * dt);
		int box;
		float ground = GroundAt(p.x, p.y + wheelRadius, out box);
		if (grind != BIKE_TRICK.NONE && box != groundBox)
		{
			EndGrind();
		}
		groundBox = box;
		if (ground < p.y)
		{
			// Rolled off an edge.
			TakeOff(p);
			jumped = false;
			hopWheel = 0;
			leftRail = -1;
		}
		p.y = Mathf.Max(p.y, ground);
	}
	
	/// <summary>
	/// Lifting a wheel needs jump held and a lean; on one wheel the angle runs away from the balance point unless the
	/// lean holds it, dropping back onto both wheels below zero and looping out (a crash) at twice the balance point.
	/// </summary>
	private void Balance(float dt)
	{
		if (GameMasterX.Instance().GetUseAutoBalance())
		{
			angle = 0f;
			wheel = 0;
			return;
		}
		if (wheel == 0)
		{
			if (!jump || lean == 0f)
			{
				return;
			}
			wheel = lean < 0f ? 1 : -1;
		}
		angle += (-lean * wheelieSpeed + (angle - balanceAngle * wheel) * tipRate / Skill(GlobalGameOptions.GetBalanceSkill())) * dt;
		float balance = angle * wheel / (2f * balanceAngle);
		if (balance <= 0f)
		{
			angle = 0f;
			wheel = 0;
			balanceBar.SetVisible(false);
			bikeTrick.AwardCombo();
		}
		else if (balance >= 1f)
		{
			Crash();
		}
		else
		{
			balanceBar.SetVisible(true);
			balanceBar.SetValue(balance);
			balanceBar.SetTargetPosition(transform.position);
			bikeTrick.AddTimedTrickToCombo(Fakie(wheel > 0 ? BIKE_TRICK.MANUAL : BIKE_TRICK.ENDO), dt);
		}
	}
	
	private void Jump(Vector3 p)
	{
		velocity.y = jumpSpeed * Skill(GlobalGameOptions.GetJumpSkill()) * compression;
		compression = 0f;
		hopWheel = wheel;
		leftRail = grind != BIKE_TRICK.NONE ? groundBox : -1;
		EndGrind();
		TakeOff(p);
		if (wheel >= 0)
		{
			specialFX.DoJumpRearFX(rearWheel.position);
		}
		if (wheel <= 0)
		{
			specialFX.DoJumpFrontFX(frontWheel.position);
		}
	}
	
	private void TakeOff(Vector3 p)
	{
		inAir = true;
		jumped = true;
		takeOffX = p.x;
		takeOffY = p.y;
		jumpHeight = 0f;
		airSpin = 0f;
		flipsReported = 0;
		airTricks.Clear();
		balanceBar.SetVisible(false);
	}
	
	/// <summary>
	/// Leaning spins the bike; every full turn is a flip. With auto balance the bike levels itself instead.
	/// </summary>
	private void Air(ref Vector3 p, float dt)
	{
		velocity.y -= gravity * dt;
		if (GameMasterX.Instance().GetUseAutoBalance())
		{
			angle = Mathf.MoveTowards(angle, 0f, airSpinSpeed * dt);
		}
		else
		{
			angle -= lean * airSpinSpeed * dt;
			airSpin -= lean * airSpinSpeed * dt;
		}
		while (flipsReported < (int)(Mathf.Abs(airSpin) / 360f))
		{
			flipsReported++;
			bikeTrick.AddIncrementalTrickToCombo(airSpin > 0f ? BIKE_TRICK.BACKFLIP : BIKE_TRICK.FRONTFLIP);
		}
		if (airTrickTimer > 0f)
		{
			airTrickTimer -= dt;
			if (airTrickTimer <= 0f)
			{
				airTricks.Add(airTrick);
				airTrick = BIKE_TRICK.NONE;
			}
		}
		float top = p.y;
		p.x = Move(p, velocity.x * dt);
		p.y += velocity.y * dt;
		int box;
		float ground = GroundAt(p.x, top, out box);
		jumpHeight = Mathf.Max(jumpHeight, p.y - ground);
		if (p.y <= ground && velocity.y <= 0f)
		{
			p.y = ground;
			groundBox = box;
			Land(p);
		}
	}
	
	/// <summary>
	/// Landing judgement: a trick still going or an angle past crashLandingAngle crashes; a hop from one wheel that
	/// comes down on the same wheel is a pogo; on a rail with a grind chosen a grind starts; otherwise the combo is
	/// awarded, marked sloppy first when the angle was past cleanLandingAngle.
	/// </summary>
	private void Land(Vector3 p)
	{
		transform.position = p;
		inAir = false;
		jumped = false;
		velocity.y = 0f;
		float a = angle % 360f;
		a = a > 180f ? a - 360f : (a < -180f ? a + 360f : a);
		if (hopWheel != 0 && a * hopWheel > 0f && a * hopWheel < 2f * balanceAngle && airTrickTimer <= 0f)
		{
			angle = a;
			wheel = hopWheel;
			if (wheel > 0)
			{
				specialFX.DoTyreTouchRearFX(rearWheel.position);
			}
			else
			{
				specialFX.DoTyreTouchFrontFX(frontWheel.position);
			}
			bikeTrick.AddIncrementalTrickToCombo(wheel > 0 ? BIKE_TRICK.POGO : BIKE_TRICK.FRONTPOGO);
			ReportAir(p);
			return;
		}
		if (airTrickTimer > 0f || Mathf.Abs(a) > crashLandingAngle)
		{
			Crash();
			return;
		}
		angle = 0f;
		wheel = 0;
		specialFX.DoTyreLandRearFX(rearWheel.position);
		specialFX.DoTyreLandFrontFX(frontWheel.position);
		ReportAir(p);
		if (groundBox >= 0 && rails[groundBox] && chosenGrind != BIKE_TRICK.NONE)
		{
			if (leftRail >= 0 && leftRail != groundBox)
			{
				bikeTrick.AddDistanceTrickToCombo(BIKE_TRICK.GRINDTRANSFER, Mathf.Abs(p.x - takeOffX));
			}
			StartGrind();
			return;
		}
		if (Mathf.Abs(a) > cleanLandingAngle)
		{
			bikeTrick.SetComboSloppy();
		}
		bikeTrick.AwardCombo();
	}
	
	/// <summary>
	/// Big air, long air and big drop by their measure, then the air tricks done in this jump; BikeTrick counts a
	/// trick done several times in a row.
	/// </summary>
	private void ReportAir(Vector3 p)
	{
		if (jumpHeight >= bigAirHeight)
		{
			bikeTrick.AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, jumpHeight);
		}
		if (Mathf.Abs(p.x - takeOffX) >= longAirDistance)
		{
			bikeTrick.AddDistanceTrickToCombo(BIKE_TRICK.LONGAIR, Mathf.Abs(p.x - takeOffX));
		}
		if (takeOffY - p.y >= bigDropHeight)
		{
			bikeTrick.AddDistanceTrickToCombo(BIKE_TRICK.BIGDROP, takeOffY - p.y);
		}
		foreach (BIKE_TRICK trick in airTricks)
		{
			bikeTrick.AddTrickToCombo(trick);
		}
		airTricks.Clear();
	}
	
	/// <summary>
	/// The grind follows the chosen one and the lean at landing: a 50-50 leaning back is an icepick and forward a
	/// toothpick, a rail ride leaning back a rail manual and forward a rail endo.
	/// </summary>
	private void StartGrind()
	{
		grind = chosenGrind;
		chosenGrind = BIKE_TRICK.NONE;
		if (!GameMasterX.Instance().GetUseAutoBalance() && lean != 0f)
		{
			if (grind == BIKE_TRICK.FIFTYFIFTYGRIND)
			{
				grind = lean < 0f ? BIKE_TRICK.ICEPICKGRIND : BIKE_TRICK.TOOTHPICKGRIND;
			}
			else if (grind == BIKE_TRICK.RAILRIDE)
			{
				grind = lean < 0f ? BIKE_TRICK.RAILMANUAL : BIKE_TRICK.RAILENDO;
			}
		}
	}
	
	/// <summary>
	/// Times the grind; its stalled and fakie forms count as their own tricks.
	/// </summary>
	private void Grind(float dt)
	{
		bool stalled = Mathf.Abs(velocity.x) < stallSpeed;
		// Only the peg grinds, from the 50-50 on, have a stalled form, two values on.
		bikeTrick.AddTimedTrickToCombo(stalled && grind >= BIKE_TRICK.FIFTYFIFTYGRIND ? grind + 2 : Fakie(grind), dt);
		if (grind == BIKE_TRICK.FIFTYFIFTYGRIND || grind == BIKE_TRICK.SMITHGRIND || grind == BIKE_TRICK.TOOTHPICKGRIND)
		{
			specialFX.DoGrindFrontFX(frontWheel, !stalled);
		}
		if (grind == BIKE_TRICK.FIFTYFIFTYGRIND || grind == BIKE_TRICK.FEEBLEGRIND || grind == BIKE_TRICK.ICEPICKGRIND)
		{
			specialFX.DoGrindRearFX(rearWheel, !stalled);
		}
	}
	
	private void EndGrind()
	{
		grind = BIKE_TRICK.NONE;
		specialFX.StopGrindFX();
	}
	
	/// <summary>
	/// Riding backwards the trick is its fakie form, the next value of the enum.
	/// </summary>
	private BIKE_TRICK Fakie(BIKE_TRICK trick)
	{
		return velocity.x < 0f ? trick + 1 : trick;
	}
	
	/// <summary>
	/// The highest ground under x that is not above 'from': the floor of the level bounds or a level collider's top.
	/// </summary>
	private float GroundAt(float x, float from, out int box)
	{
		box = -1;
		float ground = levelBounds ? levelBounds.bounds.yMin : float.MinValue;
		for (int i = 0; i < boxes.Length; i++)
		{
			if (x >= boxes[i].xMin && x <= boxes[i].xMax && boxes[i].yMax <= from && boxes[i].yMax >= ground)
			{
				ground = boxes[i].yMax;
				box = i;
			}
		}
		return ground;
	}
	
	/// <summary>
	/// Moves along x, stopped by the level's sides and by the side of a box higher than a wheel can roll up.
	/// </summary>
	private float Move(Vector3 p, float dx)
	{
		float x = p.x + dx;
		for (int i = 0; i < boxes.Length; i++)
		{
			if (boxes[i].yMin < p.y + wheelRadius && boxes[i].yMax > p.y + wheelRadius)
			{
				if (p.x <= boxes[i].xMin && x > boxes[i].xMin || p.x >= boxes[i].xMax && x < boxes[i].xMax)
				{
					x = p.x <= boxes[i].xMin ? boxes[i].xMin : boxes[i].xMax;
					velocity.x = 0f;
				}
			}
		}
		if (levelBounds && (x < levelBounds.bounds.xMin || x > levelBounds.bounds.xMax))
		{
			x = Mathf.Clamp(x, levelBounds.bounds.xMin, levelBounds.bounds.xMax);
			velocity.x = 0f;
		}
		return x;
	}
	
	/// <summary>
	/// The crash body takes the rider's place with dust, and blood when the blood option is on; the combo is lost and
	/// the GameMaster is told.
	/// </summary>
	public void Crash()
	{
		if (crashed)
		{
			return;
		}
		crashed = true;
		bikeTrick.CancelCombo();
		EndGrind();
		EndPowerUp();
		GameMaster gameMaster = GameMasterX.Instance();
		gameMaster.deadPlayer.Show(transform.position, transform.rotation);
		Transform body = gameMaster.deadPlayer.transform;
		if (GlobalGameOptions.GetUseBlood())
		{
			specialFX.DoFatalPlayerCrashFX(body);
		}
		else
		{
			ParticleManager.instance.CrashDustFX(body);
			guiManager.ShowDamageOverlay();
			gameMaster.cameraMan.SetTarget(body, false);
		}
		specialFX.StopBikeSprocketFX();
		balanceBar.SetVisible(false);
		gameObject.SetActiveRecursively(false);
		gameMaster.OnPlayerDie();
	}
	
	public void AddScoreToPowerUpTime(int score)
	{
		powerUpTime = Mathf.Min(powerUpTimeMax, powerUpTime + score * powerUpTimePerScore);
		ShowCharge();
	}
	
	/// <summary>
	/// The charge is shown while no power-up runs and the game is on; the GUI shows the buttons when it is full.
	/// </summary>
	private void ShowCharge()
	{
		if (!isPowerUpOn && GameMasterX.Instance().IsGameOn())
		{
			guiManager.SetPowerUpTimeIndicatorValue(powerUpTime / powerUpTimeMax);
		}
	}
	
	public void ActivateBulletTime()
	{
		if (StartPowerUp(true))
		{
			bulletTimeCount++;
			GameMasterX.Instance().SetSpeedToSlow();
			guiManager.ShowBulletTimeIndicator();
			Announcer.instance.AnnouncePowerupActivated(Constants.focusString);
		}
	}
	
	public void ActivateTurboTime()
	{
		if (StartPowerUp(false))
		{
			turboTimeCount++;
			GameMasterX.Instance().SetSpeedToFast();
			guiManager.ShowTurboTimeIndicator();
			Announcer.instance.AnnouncePowerupActivated(Constants.adrenalineString);
		}
	}
	
	/// <summary>
	/// The whole charge is used: the power-up runs until it has drained.
	/// </summary>
	private bool StartPowerUp(bool bulletTime)
	{
		if (isPowerUpOn || powerUpTime <= 0f)
		{
			return false;
		}
		isPowerUpOn = true;
		powerUpLeft = powerUpTime;
		powerUpTime = 0f;
		isBulletTime = bulletTime;
		return true;
	}
	
	private void UpdatePowerUp(float dt)
	{
		if (!isPowerUpOn)
		{
			return;
		}
		powerUpLeft -= dt;
		if (isBulletTime)
		{
			specialFX.DoPlayerFocusFX(transform);
			guiManager.SetBulletTimeIndicatorValue(powerUpLeft / powerUpTimeMax);
		}
		else
		{
			specialFX.DoPlayerAdrenalineFX(transform);
			guiManager.SetTurboTimeIndicatorValue(powerUpLeft / powerUpTimeMax);
		}
		if (powerUpLeft <= 0f)
		{
			EndPowerUp();
		}
	}
	
	private void EndPowerUp()
	{
		if (isPowerUpOn)
		{
			isPowerUpOn = false;
			GameMasterX.Instance().SetSpeedToNormal();
			guiManager.HideBulletTimeIndicator();
			guiManager.HideTurboTimeIndicator();
			ShowCharge();
		}
	}
	
	public int GetBulletTimeCount()
	{
		return bulletTimeCount;
	}
	
	public int GetTurboTimeCount()
	{
		return turboTimeCount;
	}
	
	/// <summary>
	/// The height of the current or last jump above the ground under the bike; air tricks are worth more with it.
	/// </summary>
	public float GetHeight()
	{
		return jumpHeight;
	}
	
	public float GetLean()
	{
		return lean;
	}
	
	public void SetWheelLocalRotation(Quaternion rotation, bool isRear)
	{
		(isRear ? rearWheel : frontWheel).localRotation = rotation;
	}
	
	public bool IsPedaling()
	{
		return pedal;
	}
	
	public bool IsJumping()
	{
		return inAir && jumped;
	}
	
	public bool IsCompressing()
	{
		return compression > 0f;
	}
	
	public bool IsTricking()
	{
		return airTrickTimer > 0f || wheel != 0 || grind != BIKE_TRICK.NONE;
	}
	
	/// <summary>
	/// Holds the bike still for the next step.
	/// </summary>
	public void SetStationary(bool stationary)
	{
		this.stationary = stationary;
	}
	
	public void Disable()
	{
		SetInput(false, false, false, 0f);
		specialFX.StopBikeSprocketFX();
		gameObject.SetActiveRecursively(false);
	}
	
	private float TopSpeed()
	{
		return topSpeed * Skill(GlobalGameOptions.GetPedalSkill());
	}
	
	/// <summary>
	/// A skill from 0 to 1 gives half to all of a full-skill value.
	/// </summary>
	private static float Skill(float skill)
	{
		return (1f + skill) / 2f;
	}
}
