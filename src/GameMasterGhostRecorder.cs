/*
 * A development tool built on the challenge mode for recording reference ghost runs; the run
 * starts at once. On-screen buttons start recording a trick or challenge reference, stop and save
 * it with the current total score, or end the game and play back the latest recording. It can swap
 * in a reference level set in the inspector instead of loading the map.
 */
using UnityEngine;
using System;

public class GameMasterGhostRecorder : GameMasterChallenge
{
	public GameObject trickReferenceLevel = null;
	public bool useTrickReferenceLevel = false;
	
	private bool isRecording = false;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		trickReferenceLevel = null;
	}
	
	public override bool IsCollectablePiecesEnabled(COLLECTABLE_PIECE type)
	{
		switch (type)
		{
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
			// Only the challenge piece for the current difficulty is enabled; every other piece
			// type is off.
			return GetGameDifficulty() == GAME_DIFFICULTY.EASY;

		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			return GetGameDifficulty() == GAME_DIFFICULTY.NORMAL;
			
		default:
			return false;
		}
	}
	
	protected override void PrepareGame()
	{
		if (useTrickReferenceLevel)
		{
			// use this level
			map = trickReferenceLevel;
			// Set before base.PrepareGame so that it uses this level and skips map loading.
			doMapLoading = false;
		}
		
		base.PrepareGame();
		
		// Closes any ghost run left from before, with false and a score of 0, and clears the
		// recording flag.
		ghostRun.FinishGhostRun(false, 0);
		isRecording = false;
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		EnablePlayerCamera();
		
		if (useTrickReferenceLevel)
		{
			// only turn it on, because we use this level as well
			// and a good camera system would automatically turn it
			// on for us anyway.
			cameraMan.SetRenderLevelColliders(true);
		}
		
		StartGame();
	}
	
	public override void OnChallengeAccepted()
	{
		base.OnChallengeAccepted();
		
		// Accepting a challenge restarts the recording as a challenge reference.
		ghostRun.FinishGhostRun(false, 0);
		ghostRun.SaveChallengeReferenceGhostRun();
		isRecording = true;
	}
	
	public void OnGUI()
	{
		try
		{
			if (isRecording)
			{
				if (GUI.Button(new Rect(50, 0, 70, 50), "Stop"))
				{
					// Saves the recording with the current total trick score.
					ghostRun.FinishGhostRun(true, bikeTrick.GetTotalScore());
					isRecording = false;
				}
			}
			else
			{
				if (GUI.Button(new Rect(120, 0, 70, 50), "Record\nTrick\nRef"))
				{
					ghostRun.SaveTrickReferenceGhostRun();
					isRecording = true;
				}
				
				if (GUI.Button(new Rect(190, 0, 70, 50), "Record\nChallenge\nRef"))
				{
					ghostRun.SaveChallengeReferenceGhostRun();
					isRecording = true;
				}
				
				if (GUI.Button(new Rect(250, 0, 70, 50), "Play\nLatest"))
				{
					EndGame();
					ghostRun.PlayLatestGhostRun();
				}
			}
		}
		catch (Exception e)
		{
			// Exceptions from the buttons are printed instead of escaping OnGUI.
			print(e);
		}
	}
}
