/*
 * A collectable that asks the player to start a challenge once they stop inside its trigger.
 * Update waves and shows a hint while no challenge runs and the player isn't close, otherwise
 * stands still. The trigger callbacks keep isPlayerClose current, and hasAsked, reset in SetUp,
 * lets the challenge trigger once per spawn.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class ChallengePiece : CollectablePiece
{
	private enum BMX_NINJA_ANIM
	{
		STATIONARY_MIDDLE = 0,
		WAVE_START = 1,
		WAVE_MIDDLE = 2,
		WAVE_END = 3
	}
	
	public PackedSprite sprite;
	
	private bool hasAsked = false;
	
	private float stationaryStartTime = 0;
	/// <summary>
	/// Zero means the first stopped frame already passes the elapsed-time check.
	/// </summary>
	private const float stationaryActivateTime = 0;
	
	private bool isPlayerClose = false;
	
	private UVAnimation	curAnim = null;
	private UVAnimation	lastAnim = null;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		sprite = null;
		curAnim = null;
		lastAnim = null;
	}

	public override void SetUp()
	{
		base.SetUp();
		hasAsked = false;
		stationaryStartTime = 0;
		isPlayerClose = false;
	}
    
	void Update()
    {
		if (GameMasterX.Instance().IsPaused() || GameMasterX.Instance().IsLoading() || GameMasterX.Instance().IsQuiting()) return;

		if (!GameMasterX.Instance().IsGameOn())
		{
			return;
		}
		
		if (!GameMasterX.Instance().IsChallengeOn() && !hasAsked && !isPlayerClose)
		{
			Announcer.instance.AnnounceHint("Stop near the BMX Ninja", Color.white);
			DoAnim(BMX_NINJA_ANIM.WAVE_MIDDLE);
		}
		else
		{
			DoAnim(BMX_NINJA_ANIM.STATIONARY_MIDDLE);
		}
    }
	
	/// <summary>
	/// A new clip starts only after the current one ends; a change inserts WAVE_START before
	/// WAVE_MIDDLE and WAVE_END before STATIONARY_MIDDLE, unless that clip just played. Example:
	/// last WAVE_MIDDLE, asked STATIONARY_MIDDLE, so WAVE_END plays first.
	/// </summary>
	private void DoAnim(BMX_NINJA_ANIM anim)
	{
		curAnim = sprite.GetCurAnim();
		if (curAnim == null)
		{
			if (lastAnim != null && lastAnim.index != (int)anim)
			{
				switch ((int)anim)
				{
				case (int)BMX_NINJA_ANIM.STATIONARY_MIDDLE:
					if (lastAnim.index != (int)BMX_NINJA_ANIM.WAVE_END)
					{
						anim = BMX_NINJA_ANIM.WAVE_END;
					}
					break;
				case (int)BMX_NINJA_ANIM.WAVE_MIDDLE:
					if (lastAnim.index != (int)BMX_NINJA_ANIM.WAVE_START)
					{
						anim = BMX_NINJA_ANIM.WAVE_START;
					}
					break;
				default:
					break;
				}
			}
			sprite.DoAnim((int)anim);
		}
		lastAnim = sprite.GetCurAnim();
	}
	
	void OnTriggerStay(Collider c)
    {
		if (!gameObject.active) return;

		if (hasAsked)
		{
			return;
		}
		
		if (!GameMasterX.Instance().IsGameOn())
		{
			return;
		}
		
		if (GameMasterX.Instance().IsPaused())
		{
			return;
		}
		
		if (!GameMasterX.Instance().IsChallengeOn() && c.attachedRigidbody != null)
		{
			isPlayerClose = true;
			// Any rigidbody slower than 0.2 counts as stopped.
			if(c.attachedRigidbody.velocity.magnitude < 0.2f)
			{
				if (stationaryStartTime == 0)
				{
					stationaryStartTime = Time.time;
				}
				if (Time.time - stationaryStartTime >= stationaryActivateTime)
				{
					// Only a challenge placeholder triggers; otherwise hasAsked stays false and
					// the check repeats.
					ChallengePiecePH cp = placeholder as ChallengePiecePH;
					
					if (cp)
					{
						hasAsked = true;
						GameMasterX.Instance().OnChallengeTriggered(this, cp);
					}
				}
			}
		}
    }
	
	void OnTriggerExit()
	{
		isPlayerClose = false;
	}
}
