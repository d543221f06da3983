using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// Records a run and plays it back as a ghost.
/// A run is plain text, one sample line every sampleTime seconds of real time:
/// "x y z rotX rotY rotZ frontWheel rearWheel tilt state" (state: 1 pedal, 2 jump, 4 compress, 8 trick,
/// 16 crashed).
/// Before a sample come "name value" lines for what changed since the one before: a GhostRunData
/// text, a GhostRunData effect flag that was set, or a COLLECTABLE_PIECE visibility mask.
/// Saved runs are files GhostRuns/NAME.txt under Application.persistentDataPath, NAME being
/// MODE_DIFFICULTY_MAP or the recorder's TrickReference/ChallengeReference (the score is kept in the
/// prefs under GhostRuns/NAME). The game ships such files under Resources: the timed demos by their
/// level name and one reference run per trick family as Trick_FAMILY.
/// </summary>
public class GhostRun : MonoBehaviour
{
	public delegate void GhostRunDelegate();
	
	/// <summary>
	/// Effect flags and texts of the current frame, written by the game and recorded with the run.
	/// </summary>
	public static GhostRunData dataHolder = new GhostRunData();
	
	public GuiManager guiManager;
	public SpecialFX specialFX;
	
	// The ghost rider that playback moves; hidden while nothing plays.
	public GameObject ghost;
	public Transform ghostFrontWheel;
	public Transform ghostRearWheel;
	
	public float sampleTime = 0.1f;
	public float jumpTime = 5.0f;
	public float fastSpeed = 4.0f;
	
	private const string folder = "GhostRuns/";
	private const string header = "# x y z rotX rotY rotZ frontWheel rearWheel tilt state(1 pedal 2 jump 4 compress 8 trick 16 crashed)";
	private static FieldInfo[] dataFields = typeof(GhostRunData).GetFields();
	private static CultureInfo invariant = CultureInfo.InvariantCulture;
	
	private List<string> recording;
	private List<string> latest;
	private string recordingName;
	private Dictionary<string, string> recordedValues = new Dictionary<string, string>();
	private float sampleTimer;
	
	private bool isPlaying;
	private bool isMain;
	private List<float[]> frames;
	private List<List<string>> events;
	private float playhead;
	private float speed = 1.0f;
	private int shownState = -1;
	private GhostRunData shown;
	private Camera2D playbackCamera;
	private Transform cameraPreviousTarget;
	private string scoreTextBefore;
	private GhostRunDelegate onStart;
	private GhostRunDelegate onFinish;
	private float lastRealtime;
	
	void Awake()
	{
		if (ghost)
		{
			ghost.SetActiveRecursively(false);
		}
	}
	
	void OnDestroy()
	{
		guiManager = null;
		specialFX = null;
		playbackCamera = null;
		cameraPreviousTarget = null;
		onStart = null;
		onFinish = null;
	}
	
	public static bool HasExistingGhostRunForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId, float score)
	{
		// A negative score asks for any saved run; otherwise the saved one must be at least as good.
		string name = LevelRunName(mode, difficulty, mapId);
		return File.Exists(SavedPath(name)) && (score < 0 || GlobalGameOptions.GetGhostRunScore(folder + name) >= score);
	}
	
	private static string LevelRunName(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("{0}_{1}_{2}", mode, difficulty, mapId);
	}
	
	private static string SavedPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, folder + name + ".txt");
	}
	
	public bool IsPlaying()
	{
		return isPlaying;
	}
	
	public void SetCamera(Camera2D cam)
	{
		playbackCamera = cam;
	}
	
	public void SetCallbackOnStartDelegate(GhostRunDelegate callback)
	{
		onStart = callback;
	}
	
	public void SetCallbackOnFinishDelegate(GhostRunDelegate callback)
	{
		onFinish = callback;
	}
	
	//**********************************************************************
	// Recording
	//**********************************************************************
	
	public void StartGhostRun()
	{
		StartRecording(LevelRunName(GameMasterX.Instance().GetGameMode(), GlobalGameOptions.GetGameDifficulty(), GlobalGameOptions.GetSelectedMapId()));
	}
	
	public void SaveTrickReferenceGhostRun()
	{
		StartRecording("TrickReference");
	}
	
	public void SaveChallengeReferenceGhostRun()
	{
		StartRecording("ChallengeReference");
	}
	
	private void StartRecording(string name)
	{
		recording = new List<string>();
		recordingName = name;
		recordedValues.Clear();
		sampleTimer = 0;
		dataHolder = new GhostRunData();
	}
	
	/// <summary>
	/// Stops recording or playback. A stopped recording becomes the latest run; when saving, it is
	/// also written to its file and its score kept for HasExistingGhostRunForLevel.
	/// </summary>
	public void FinishGhostRun(bool save, float score)
	{
		if (isPlaying)
		{
			StopPlayback();
		}
		
		if (recording != null)
		{
			Sample();
			latest = recording;
			recording = null;
			
			if (save)
			{
				string path = SavedPath(recordingName);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, header + "\n" + string.Join("\n", latest.ToArray()) + "\n");
				GlobalGameOptions.SetGhostRunScore(folder + recordingName, score);
				GlobalGameOptions.Flush();
			}
		}
	}
	
	private void Sample()
	{
		// Texts and masks are written when they change, effects each time their flag was set.
		foreach (FieldInfo field in dataFields)
		{
			object value = field.GetValue(dataHolder);
			if (value is bool)
			{
				if ((bool)value)
				{
					recording.Add(field.Name);
					field.SetValue(dataHolder, false);
				}
			}
			else
			{
				RecordChange(field.Name, ((value as string) ?? string.Empty).Replace("\n", "\\n"));
			}
		}
		foreach (COLLECTABLE_PIECE type in Enum.GetValues(typeof(COLLECTABLE_PIECE)))
		{
			RecordChange(type.ToString(), GlobalGameOptions.GetRealItemVisibilityMaskAsString(type));
		}
		
		Bicycle bmx = guiManager.playerBMX;
		Vector3 p = bmx.transform.position;
		Vector3 r = bmx.transform.eulerAngles;
		int state = (bmx.IsPedaling() ? 1 : 0) | (bmx.IsJumping() ? 2 : 0) | (bmx.IsCompressing() ? 4 : 0) | (bmx.IsTricking() ? 8 : 0)
			| (bmx.gameObject.active ? 0 : 16);
		recording.Add(string.Format(invariant, "{0:0.##} {1:0.##} {2:0.##} {3:0} {4:0} {5:0} {6:0} {7:0} {8:0.##} {9}", p.x, p.y, p.z,
			r.x, r.y, r.z, bmx.frontWheel.localEulerAngles.z, bmx.rearWheel.localEulerAngles.z, bmx.GetLean(), state));
	}
	
	private void RecordChange(string name, string value)
	{
		// Texts start empty, so only the ones set are written.
		string last;
		if (!recordedValues.TryGetValue(name, out last))
		{
			last = string.Empty;
		}
		if (last != value)
		{
			recordedValues[name] = value;
			recording.Add(name + " " + value);
		}
	}
	
	private static void ClearFlags()
	{
		foreach (FieldInfo field in dataFields)
		{
			if (field.FieldType == typeof(bool))
			{
				field.SetValue(dataHolder, false);
			}
		}
	}
	
	//**********************************************************************
	// Playback
	//**********************************************************************
	
	public void PlayGhostRunForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		string path = SavedPath(LevelRunName(mode, difficulty, mapId));
		Play(File.Exists(path) ? File.ReadAllText(path).Split('\n') : null, true);
	}
	
	public void PlayDemoForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		PlayShipped(LevelRunName(mode, difficulty, mapId));
	}
	
	/// <summary>
	/// One reference run per trick family is shipped; the difficulty does not change it.
	/// </summary>
	public void PlayTrickReferenceGhostRun(GAME_DIFFICULTY difficulty, string trickFamily)
	{
		PlayShipped(TrickRunName(trickFamily));
	}
	
	public static bool HasTrickReferenceGhostRun(string trickFamily)
	{
		return Resources.Load(folder + TrickRunName(trickFamily)) != null;
	}
	
	private static string TrickRunName(string trickFamily)
	{
		return "Trick_" + trickFamily;
	}
	
	/// <summary>
	/// Plays the run recorded last, whatever started it (a level run or a reference run).
	/// </summary>
	public void PlayLatestGhostRun()
	{
		Flurry.OnReplayLatestGhostRun();
		Play(latest == null ? null : latest.ToArray(), false);
	}
	
	private void PlayShipped(string name)
	{
		TextAsset run = Resources.Load(folder + name) as TextAsset;
		Play(run == null ? null : run.text.Split('\n'), false);
	}
	
	/// <summary>
	/// The level's own ghost shows the full ghost-run controls (jumps, speeds, progress) for a saved
	/// run and the mini controls (rewind, stop) for the latest run.
	/// </summary>
	private void Play(string[] lines, bool fullControls)
	{
		if (isPlaying)
		{
			StopPlayback();
		}
		
		frames = new List<float[]>();
		events = new List<List<string>>();
		List<string> pending = new List<string>();
		if (lines != null)
		{
			foreach (string rawLine in lines)
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}
				if (char.IsDigit(line[0]) || line[0] == '-')
				{
					string[] parts = line.Split(' ');
					float[] frame = new float[parts.Length];
					for (int i = 0; i < parts.Length; i++)
					{
						frame[i] = float.Parse(parts[i], invariant);
					}
					frames.Add(frame);
					events.Add(pending);
					pending = new List<string>();
				}
				else
				{
					pending.Add(line);
				}
			}
		}
		
		isMain = GameMasterX.Instance().ghostRun == this;
		
		if (frames.Count == 0)
		{
			// Nothing to play: the caller's finish handling still runs, so its screens come back.
			Debug.Log("GhostRun: no ghost run to play");
			CallFinish();
			return;
		}
		
		isPlaying = true;
		playhead = 0;
		speed = 1.0f;
		shownState = -1;
		shown = new GhostRunData();
		lastRealtime = Time.realtimeSinceStartup;
		// The replayed score texts overwrite the player's; it is put back when playback stops.
		scoreTextBefore = guiManager.scoreText.Text;
		
		if (!playbackCamera)
		{
			playbackCamera = guiManager.playerCamera;
		}
		GlobalGameOptions.SetUseGhostRunItemVisibilityMasks(true);
		ApplyEvents(0, 0, false);
		ShowFrame();
		cameraPreviousTarget = playbackCamera.target;
		playbackCamera.SetTarget(ghost.transform);
		
		// The player's controls are shown taking no input, while the ghost's input is announced.
		switch (GameMasterX.Instance().GetPlayerControlsMode())
		{
		case PLAYER_CONTROLS_MODE.STANDARD:
			guiManager.ShowSimulationStandardControls();
			break;
		case PLAYER_CONTROLS_MODE.SIMPLIFIED:
			guiManager.ShowSimulationSimplifiedControls();
			break;
		case PLAYER_CONTROLS_MODE.STANDARD_SLIDING:
			guiManager.ShowSimulationStandardSlidingControls();
			break;
		case PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING:
			guiManager.ShowSimulationSimplifiedSlidingControls();
			break;
		case PLAYER_CONTROLS_MODE.STANDARD_STICK:
			guiManager.ShowSimulationStandardStickControls();
			break;
		case PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK:
			guiManager.ShowSimulationSimplifiedStickControls();
			break;
		}
		
		if (isMain)
		{
			if (fullControls)
			{
				guiManager.ShowGhostRunControls();
			}
			else
			{
				guiManager.ShowMiniGhostRunControls();
			}
			Announcer.instance.AnnounceReplay();
			GameMasterX.Instance().OnGhostRunPlaybackStarted();
		}
		if (onStart != null)
		{
			onStart();
		}
	}
	
	public void JumpForward()
	{
		MoveTo(playhead + jumpTime / sampleTime, false);
	}
	
	public void JumpBackward()
	{
		MoveTo(playhead - jumpTime / sampleTime, false);
	}
	
	public void SpeedForward(bool on)
	{
		speed = on ? fastSpeed : 1.0f;
	}
	
	public void SpeedBackward(bool on)
	{
		speed = on ? -fastSpeed : 1.0f;
	}
	
	void Update()
	{
		// Real time, so slow and fast motion play back as recorded and trick demos play in the
		// paused menu; recording skips the paused time, and the level's own ghost stops with it.
		float realDelta = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		if (recording == null && !isPlaying)
		{
			return;
		}
		bool paused = GameMasterX.Instance().IsPaused();
		
		if (recording != null && !paused)
		{
			sampleTimer -= realDelta;
			if (sampleTimer <= 0)
			{
				sampleTimer += sampleTime;
				Sample();
			}
		}
		
		if (isPlaying && !(isMain && paused))
		{
			MoveTo(playhead + realDelta / sampleTime * speed, true);
			if (isPlaying && playhead >= frames.Count - 1 && speed > 0)
			{
				StopPlayback();
			}
		}
	}
	
	private void MoveTo(float position, bool withEffects)
	{
		if (!isPlaying)
		{
			return;
		}
		
		position = Mathf.Clamp(position, 0, frames.Count - 1);
		int from = (int)playhead;
		int to = (int)position;
		if (to < from)
		{
			// Going back, the texts and masks up to there are set again, without effects.
			ApplyEvents(0, to, false);
		}
		else
		{
			ApplyEvents(from + 1, to, withEffects);
		}
		playhead = position;
		ShowFrame();
	}
	
	private void ShowFrame()
	{
		int i = (int)playhead;
		float t = playhead - i;
		float[] a = frames[i];
		float[] b = frames[Mathf.Min(i + 1, frames.Count - 1)];
		
		ghost.transform.position = new Vector3(Mathf.Lerp(a[0], b[0], t), Mathf.Lerp(a[1], b[1], t), Mathf.Lerp(a[2], b[2], t));
		ghost.transform.eulerAngles = new Vector3(Mathf.LerpAngle(a[3], b[3], t), Mathf.LerpAngle(a[4], b[4], t), Mathf.LerpAngle(a[5], b[5], t));
		ghostFrontWheel.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(a[6], b[6], t));
		ghostRearWheel.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(a[7], b[7], t));
		
		guiManager.ShowGhostRunDeviceBalanceIndicator(a[8]);
		
		int state = (int)a[9];
		if (state != shownState)
		{
			// The ghost is away while the rider was crashed.
			shownState = state;
			ghost.SetActiveRecursively((state & 16) == 0);
			string input = string.Empty;
			string[] names = { "Pedal", "Jump", "Compress", "Trick" };
			for (int bit = 0; bit < names.Length; bit++)
			{
				if ((state & (1 << bit)) != 0)
				{
					input += (input.Length > 0 ? " + " : string.Empty) + names[bit];
				}
			}
			Announcer.instance.AnnounceSimulationButtonInput(input, Color.white);
		}
		
		guiManager.SetGhostRunProgressValue(playhead / Mathf.Max(1, frames.Count - 1));
	}
	
	private void ApplyEvents(int from, int to, bool withEffects)
	{
		bool comboChanged = false;
		for (int k = from; k <= to; k++)
		{
			foreach (string line in events[k])
			{
				int space = line.IndexOf(' ');
				string name = space < 0 ? line : line.Substring(0, space);
				string value = space < 0 ? string.Empty : line.Substring(space + 1).Replace("\\n", "\n");
				FieldInfo field = typeof(GhostRunData).GetField(name);
				if (field == null)
				{
					GlobalGameOptions.SetGhostRunItemVisibilityMaskFromString((COLLECTABLE_PIECE)Enum.Parse(typeof(COLLECTABLE_PIECE), name), value, withEffects);
				}
				else if (field.FieldType == typeof(bool))
				{
					if (withEffects)
					{
						PlayEffect(name);
					}
				}
				else
				{
					field.SetValue(shown, value);
					comboChanged |= AnnounceText(name, value);
				}
			}
		}
		
		if (comboChanged)
		{
			if (shown.comboString + shown.trickString + shown.comboScoreString == string.Empty)
			{
				Announcer.instance.ClearCurrentCombo();
			}
			else
			{
				Announcer.instance.AnnounceCurrentCombo(playbackCamera && playbackCamera.IsTargetOnRightSide(), shown.comboString, shown.trickString, shown.comboScoreString);
			}
		}
		
		// Replayed effects and texts write the data holder too; they are not part of any recording.
		ClearFlags();
	}
	
	/// <summary>
	/// Shows a recorded text again; the current combo's three texts are shown together by the caller.
	/// </summary>
	private bool AnnounceText(string name, string value)
	{
		switch (name)
		{
		case "lastComboStringWon":
			Announcer.instance.AnnounceLastComboStringWon(value);
			return false;
		case "lastTrickStringWon":
			Announcer.instance.AnnounceLastTrickStringWon(value);
			return false;
		case "lastComboScoreWon":
			Announcer.instance.AnnounceLastComboScoreWon(value);
			return false;
		case "lastComboStringLost":
			Announcer.instance.AnnounceLastComboStringLost(value);
			return false;
		case "lastTrickStringLost":
			Announcer.instance.AnnounceLastTrickStringLost(value);
			return false;
		case "lastComboScoreLost":
			Announcer.instance.AnnounceLastComboScoreLost(value);
			return false;
		case "scoreString":
			guiManager.ShowScoreString(value);
			return false;
		default:
			return true;
		}
	}
	
	private void PlayEffect(string name)
	{
		switch (name)
		{
		case "doRailGrindF":
			specialFX.DoGrindFrontFX(ghostFrontWheel, true);
			break;
		case "doRailGrindR":
			specialFX.DoGrindRearFX(ghostRearWheel, true);
			break;
		case "doTyreJumpF":
			specialFX.DoJumpFrontFX(ghostFrontWheel.position);
			break;
		case "doTyreJumpR":
			specialFX.DoJumpRearFX(ghostRearWheel.position);
			break;
		case "doTyreLandF":
			specialFX.DoTyreLandFrontFX(ghostFrontWheel.position);
			break;
		case "doTyreLandR":
			specialFX.DoTyreLandRearFX(ghostRearWheel.position);
			break;
		case "doTyreTouchF":
			specialFX.DoTyreTouchFrontFX(ghostFrontWheel.position);
			break;
		case "doTyreTouchR":
			specialFX.DoTyreTouchRearFX(ghostRearWheel.position);
			break;
		case "doTyreSkidF":
			specialFX.DoTyreSkidFrontFX(ghostFrontWheel.position);
			break;
		case "doTyreSkidR":
			specialFX.DoTyreSkidRearFX(ghostRearWheel.position);
			break;
		case "doTyreBurnF":
			specialFX.DoTyreBurnFrontFX(ghostFrontWheel.position);
			break;
		case "doTyreBurnR":
			specialFX.DoTyreBurnRearFX(ghostRearWheel.position);
			break;
		}
	}
	
	private void StopPlayback()
	{
		isPlaying = false;
		ghost.SetActiveRecursively(false);
		specialFX.StopGrindFX();
		
		// The level's own collectables come back.
		GlobalGameOptions.SetUseGhostRunItemVisibilityMasks(false);
		foreach (COLLECTABLE_PIECE type in Enum.GetValues(typeof(COLLECTABLE_PIECE)))
		{
			GameMasterX.Instance().RefreshVisibleCollectables(type, false);
		}
		
		if (cameraPreviousTarget)
		{
			playbackCamera.SetTarget(cameraPreviousTarget);
		}
		
		Announcer.instance.AnnounceSimulationButtonInput(string.Empty, Color.white);
		guiManager.ShowScoreString(scoreTextBefore);
		guiManager.HideDeviceBalanceIndicator();
		guiManager.HidePlayerControls();
		CallFinish();
	}
	
	private void CallFinish()
	{
		if (isMain)
		{
			guiManager.HideGhostRunControls();
			GameMasterX.Instance().OnGhostRunPlaybackFinished();
		}
		if (onFinish != null)
		{
			onFinish();
		}
	}
}
