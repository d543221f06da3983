// The bike and its controls (../shared/JOBS.md J14-J16): one test a job through example's in-game scene, then the
// rules the bike rests on (flips per full turn, landing judgement, combo award and loss, power-up charge).
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Each test opens its own Session in a using block and drives it through Run, whose command
/// strings press, tap, tilt, drag and wait, and whose returned text of what was shown is searched
/// for trick names and panel lines. Ride takes the menu scene to a running timed game and returns
/// the bike, and Jump chains the press, release and tilt steps of one jump. The three job tests
/// also end by asserting that Host recorded no exceptions.
/// </summary>
public class BikeTests
{
	// A timed run on School at normal difficulty with the button controls, tilt calibrated on the x axis;
	// 'level' may add to the School level first.
	static Bicycle Ride(Session s, Action<GameObject> level = null)
	{
		s.Start();
		// Both options are set after Start and before any menu tap, so the whole run below begins
		// with them in force.
		GlobalGameOptions.SetAccelerometerAxis(ACCELEROMETER_AXIS.X);
		GlobalGameOptions.SetShowExtraHelp(false);
		// The School map is loaded through Resources before the play button is tapped, so the
		// caller's changes to it are made before the run starts.
		if (level != null) level((GameObject)Resources.Load(Constants.GetMapFilename(MAP_ID.SCHOOL)));
		// Play, normal difficulty, then the controls menu's button; the last wait lets the timed
		// run begin before the bike is looked up.
		s.Run("wait 2", "tap playButton", "tap chooseNormalDifficultyButton", "tap controlsMenuButtonControlsButton", "wait 2",
			"tap startTimedLiteButton", "wait 4");
		return Find<Bicycle>();
	}

	/// <summary>
	/// One jump: hold jump for 0.3 s, release, tilt by lean times -0.5 for leanTime seconds, level
	/// and wait. For example, lean -1 gives "tilt 0.5", which the back-flip tests hold for about
	/// 1.05 s, and lean 1 gives "tilt -0.5". Returns the text printed over all the steps.
	/// </summary>
	static string Jump(Session s, float lean, float leanTime, float wait = 2f)
	{
		return s.Run("press jumpButton", "wait 0.3", "release", "tilt " + lean * -0.5f, "wait " + leanTime, "tilt 0", "wait " + wait);
	}

	[Fact]
	public void J14_EachSchemeRidesJumpsAndLeans_AHintFlashesTheButtonADragPicksTheTrick_ACrashShowsTheCrashBodyAndCostsALife()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s);
			GuiManager gui = Find<GuiManager>();
			// The five schemes in order: indexes 0 and 1 pedal with a button, 2 to 4 by dragging,
			// and only 4 leans by touch instead of tilt, as the steps below choose by i.
			Action[] schemes = { () => gui.ShowPlayerStandardControls(), () => gui.ShowPlayerSimplifiedControls(),
				() => gui.ShowPlayerStandardSlidingControls(), () => gui.ShowPlayerSimplifiedSlidingControls(),
				() => gui.ShowPlayerStandardStickControls() };
			for (int i = 0; i < schemes.Length; i++)
			{
				gui.HidePlayerControls();
				schemes[i]();
				// Within one second of pedalling or dragging, the bike must move more than one
				// unit forward in x from here.
				float x = bike.transform.position.x;
				if (i < 2) s.Run("press pedalButton", "wait 1", "release");
				else s.Run("touch 100 300", "drag 200 300", "wait 1", "lift");
				Assert.True(bike.transform.position.x > x + 1f, "scheme " + i);
				// A tilt of 0.5 is the lean that GetLean must report as -1; the stick scheme must
				// give the same lean from a touch dragged 100 pixels along y.
				s.Run(i < 4 ? "tilt 0.5" : "touch 100 300", i < 4 ? "wait 0.1" : "drag 100 400");
				Assert.Equal(-1f, bike.GetLean());
				// Tilt and touch are cleared first; 0.1 s after the release the bike must still
				// report that it is jumping.
				s.Run("tilt 0", "lift", "press jumpButton", "wait 0.2", "release", "wait 0.1");
				Assert.True(bike.IsJumping());
				// Lets the bike land before the next scheme is tried.
				s.Run("wait 2");
			}
			// The stick scheme is still shown after the loop; a tap on its trick button in mid-air
			// must print the current-trick line.
			Assert.Contains("currentTrickStringMessageTextR", s.Run("tap jumpButton", "wait 0.1", "tap trickButton", "wait 2"));
			schemes[0]();
			// Back on the standard buttons, a Table Top hint is requested, which must turn the
			// trick button red at one of the samples below.
			gui.HintTrickButtonPress(BIKE_TRICK.TABLETOP);
			UIButton trick = Find<PlayerInputStandard>().trickButton;
			// Select is lazy, so Contains runs each half-second wait only as it checks, samples
			// the colour after it and stops at the first red.
			Assert.Contains(Color.red, new[] { "wait 0.5", "wait 0.5" }.Select(c => { s.Run(c); return trick.color; }));
			s.Run("press jumpButton", "wait 0.3", "release", "wait 0.1");
			// Pedal and trick are held while the trick is dragged 50 pixels left in the air; no
			// "pressed" line may be printed, and the drag picks the CanCan checked after landing.
			Assert.DoesNotContain("pressed", s.Run("press pedalButton", "press trickButton", "drag -50 0", "release trickButton", "release pedalButton"));
			Assert.Contains("CanCan", s.Run("wait 2"));
			// Once the trick is done, the hint flash must have left the button white.
			Assert.Equal(Color.white, trick.color);
			// Lean 1 tilts -0.5 for half a second, which the asserts below take as a crash: the
			// dead-player body replaces the bike, the third life icon goes and the damage overlay
			// shows.
			Jump(s, 1f, 0.5f);
			Assert.True(GameMasterX.Instance().deadPlayer.gameObject.activeSelf && !bike.gameObject.activeSelf);
			Assert.False(gui.life3GO.active);
			Assert.True(gui.damageOverlay.gameObject.active);
			s.Run("wait 3");
			// Three seconds later the bike is back and the crash body hidden again.
			Assert.True(bike.gameObject.activeSelf && !GameMasterX.Instance().deadPlayer.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J15_BackflipManualPogoAirTrickAndGrindAreAnnouncedAndBanked()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s, level =>
			{
				// A 12-unit rail, 1 unit high, centred at x 20 of the School level, put on the
				// level layer and tagged Rail, is what the grind at the end rides.
				GameObject rail = new GameObject("Rail");
				rail.transform.parent = level.transform;
				rail.transform.localPosition = new Vector3(20f, 1f, 0f);
				rail.layer = InGameScene.LevelLayer;
				rail.tag = "Rail";
				rail.AddComponent<BoxCollider>().size = new Vector3(12f, 0.1f, 1f);
			});
			// Lean -1 for 1.05 s gives one back flip, announced during the jump; 0.5 s after
			// levelling the combo is not yet banked.
			Assert.Contains("Back Flip", Jump(s, -1f, 1.05f, 0.5f));
			Assert.DoesNotContain("lastComboStringMessageText", s.Run("wait 0.3"));
			// Still unbanked 0.8 s after levelling, but by 1.8 s the last-combo line shows the
			// back flip.
			Assert.Contains("lastComboStringMessageText: Back Flip", s.Run("wait 1"));
			// Holding jump while tilting 0.5 for 0.3 s, then levelling before the release, must
			// announce both Manual and Pogo.
			string manual = s.Run("press jumpButton", "tilt 0.5", "wait 0.3", "tilt 0", "wait 0.2", "release", "wait 1.5");
			Assert.Contains("Manual", manual);
			Assert.Contains("Pogo", manual);
			// Tilts the other way for half a second, then lets the bike settle before the next
			// jump.
			s.Run("tilt -0.5", "wait 0.5", "tilt 0", "wait 2");
			Assert.Contains("Table Top", s.Run("press jumpButton", "wait 0.3", "release", "wait 0.1", "tap trickButton", "wait 2"));
			// Pedals 1.5 s for speed and taps grind, so that the following flat jump is announced
			// as a 50-50 Grind.
			s.Run("press pedalButton", "wait 1.5", "release", "tap grindButton");
			Assert.Contains("50-50 Grind", Jump(s, 0f, 0f, 3f));
			// A height above 1 puts the bike up on the rail, whose centre is at y 1, not on the
			// ground.
			Assert.True(bike.GetHeight() > 1f);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J16_ComboScoreChargesFocusAndAdrenalineWhichChangeTheGameSpeedUntilUsed()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s);
			GuiManager gui = Find<GuiManager>();
			// At 0.1 power-up time per score point, the score of one back flip must be enough to
			// show both power-up buttons.
			bike.powerUpTimePerScore = 0.1f;
			Jump(s, -1f, 1.05f);
			Assert.True(gui.bulletTimeButtonGO.active && gui.turboTimeButtonGO.active);
			// Bullet time sets the slow time scale and counts one use; after 5 s the scale is back
			// to normal.
			s.Run("tap bulletTimeButton", "wait 0.1");
			Assert.Equal(Constants.SLOW_TIME_SCALE, Time.timeScale);
			Assert.Equal(1, bike.GetBulletTimeCount());
			s.Run("wait 5");
			Assert.Equal(Constants.NORMAL_TIME_SCALE, Time.timeScale);
			// A second back flip charges again, and turbo then sets the fast scale and counts its
			// own use.
			Jump(s, -1f, 1.05f);
			s.Run("tap turboTimeButton", "wait 0.1");
			Assert.Equal(Constants.FAST_TIME_SCALE, Time.timeScale);
			Assert.Equal(1, bike.GetTurboTimeCount());
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void FlipsAreCountedPerFullTurn_ALevelLandingAwardsThem_AFastJumpIsALongAir()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s);
			// If the spin lasts the 1.35 s of lean, 540 degrees a second turns 729 degrees: two
			// full turns of 360 but not three, so the announcement is 2x Back Flip.
			bike.airSpinSpeed = 540f;
			string flips = Jump(s, -1f, 1.35f);
			Assert.Contains("2x Back Flip", flips);
			Assert.Contains("lastComboStringMessageText: 2x Back Flip", flips);
			// 2.5 s of pedalling builds speed, so a jump with no lean must be a Long Air whose
			// distance the pattern holds between 10.0 and 19.9 m.
			s.Run("press pedalButton", "wait 2.5", "release");
			Assert.Matches(@"1\d\.\dm Long Air", Jump(s, 0f, 0f));
		}
	}

	[Fact]
	public void ANoseDownLandingOrATrickUnfinishedAtLandingCrashesAndLosesTheCombo()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s);
			// Leans back 1.05 s for a flip, then tilts -0.5 the other way into the landing; the
			// flip is announced, then lost, and the crash hides the bike.
			string crash = s.Run("press jumpButton", "wait 0.3", "release", "tilt 0.5", "wait 1.05", "tilt -0.5", "wait 1");
			Assert.Contains("Back Flip", crash);
			Assert.Contains("Trick Lost", crash);
			Assert.False(bike.gameObject.activeSelf);
			// 3.5 s later the bike is active again.
			s.Run("tilt 0", "wait 3.5");
			Assert.True(bike.gameObject.activeSelf);
			// A trick tapped 1.2 s after take-off is still running at landing, which must also
			// crash the bike.
			s.Run("press jumpButton", "wait 0.3", "release", "wait 1.2", "tap trickButton", "wait 1");
			Assert.False(bike.gameObject.activeSelf);
		}
	}

	[Fact]
	public void BankedScoreChargesThePowerUpUpToFull()
	{
		using (Session s = new Session())
		{
			Bicycle bike = Ride(s);
			GuiManager gui = Find<GuiManager>();
			// Adds the score worth half of powerUpTimeMax; with, say, a maximum of 10 at 0.1 per
			// point that is 50 points, so the indicator must read 0.5 to two places and bullet
			// time must stay hidden until the charge is full.
			bike.AddScoreToPowerUpTime(Mathf.RoundToInt(bike.powerUpTimeMax / bike.powerUpTimePerScore / 2f));
			s.Run("wait 3");
			Assert.Equal(0.5f, gui.powerUpTimeIndicator.Value, 2);
			Assert.False(gui.bulletTimeButtonGO.active);
			// 10000 points overfill the charge, which then shows bullet time and hides the
			// indicator.
			bike.AddScoreToPowerUpTime(10000);
			s.Run("wait 0.1");
			Assert.True(gui.bulletTimeButtonGO.active && !gui.powerUpTimeIndicatorGO.active);
		}
	}

	// The lite edition unlocks the 50-50 and the rail ride, in grind slots 0 and 3.
	[Fact]
	public void TheGrindButtonTakesTurnsOverTheUnlockedGrinds()
	{
		using (Session s = new Session())
		{
			s.Start();
			// Each call moves to the next unlocked slot and wraps, so from slot 0 it goes to 3 and
			// back to 0.
			Assert.Equal(BIKE_TRICK.FIFTYFIFTYGRIND, GlobalGameOptions.ChooseUnlockedGrind());
			Assert.Equal(BIKE_TRICK.RAILRIDE, GlobalGameOptions.ChooseUnlockedGrind());
			Assert.Equal(BIKE_TRICK.FIFTYFIFTYGRIND, GlobalGameOptions.ChooseUnlockedGrind());
		}
	}
}
