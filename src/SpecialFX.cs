/*
 * Turns bike and rider events into combined sound, particle, camera and interface feedback.
 * Callers pass a transform or contact point, and each method plays the matching AudioPeg,
 * AudioSprocket, AudioTyres or AudioBike sound alongside a ParticleManager.instance effect. The
 * tyre and grind methods also raise a flag on GhostRun.dataHolder before playing anything. Most
 * come in front and rear pairs that differ only in which flag and particle call they use.
 */
using UnityEngine;

public class SpecialFX : MonoBehaviour
{
	public	AudioBike			audioBike;
	public	AudioPeg			audioPegs;
	public	AudioSprocket		audioSprocket;
	public	AudioTyres			audioTyres;
	public	CameraMan			cameraMan;
	public	GuiManager			guiManager;
	
	void OnDestroy()
	{
		cameraMan = null;
		guiManager = null;
	}
	
	/// <summary>
	/// The focus sound starts only when the particle effect is not already running, so repeated
	/// calls keep refreshing the particles without restarting the sound.
	/// </summary>
	public void DoPlayerFocusFX(Transform t)
	{
		if ( !ParticleManager.instance.IsFocusFX() )
		{
			audioBike.PlayFocusFX();
		}
		
		ParticleManager.instance.FocusFX(t);
	}
	
	public void DoPlayerAdrenalineFX(Transform t)
	{
		if ( !ParticleManager.instance.IsAdrenalineFX() )
		{
			audioBike.PlayAdrenalineFX();
		}
		
		ParticleManager.instance.AdrenalineFX(t);
	}

	public void DoNonFatalPlayerCrashFX(Transform t)
	{
		cameraMan.ShakeCamera();
		guiManager.ShowDamageOverlay();
		ParticleManager.instance.MinorBloodFX(t);
		ParticleManager.instance.CrashDustFX(t);
		audioBike.PlayNonFatalCrashFX();
	}
	
	/// <summary>
	/// Besides the heavier blood effect, a fatal crash stops the grind, tyre and sprocket loops and
	/// passes the crash transform to the camera with a false flag.
	/// </summary>
	public void DoFatalPlayerCrashFX(Transform t)
	{
		cameraMan.ShakeCamera();
		guiManager.ShowDamageOverlay();
		ParticleManager.instance.MajorBloodFX(t);
		ParticleManager.instance.CrashDustFX(t);
		audioBike.PlayFatalCrashFX();
		
		audioPegs.Stop();
		audioTyres.Stop();
		audioSprocket.Stop();
		
		cameraMan.SetTarget(t, false);
	}
	
	/// <summary>
	/// Grind audio plays at any speed, but the rail grind particles appear only when highSpeed is
	/// true; StopGrindFX ends the sound.
	/// </summary>
	public void DoGrindFrontFX(Transform t, bool highSpeed)
	{
		GhostRun.dataHolder.doRailGrindF = true;
		
		audioPegs.PlayGrind();

		if ( highSpeed )
		{
			ParticleManager.instance.RailGrindFFX(t);
        }
	}
	
	public void DoGrindRearFX(Transform t, bool highSpeed)
	{
		GhostRun.dataHolder.doRailGrindR = true;

		audioPegs.PlayGrind();

		if ( highSpeed )
		{
			ParticleManager.instance.RailGrindRFX(t);
        }
		
	}
	
	public void StopGrindFX()
	{		
		audioPegs.Stop();
	}
	
	public void DoJumpFrontFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreJumpF = true;

		audioTyres.PlayJump();
		ParticleManager.instance.TyreTouchFFX(pos);
	}
	
	public void DoJumpRearFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreJumpR = true;

		audioTyres.PlayJump();
		ParticleManager.instance.TyreTouchRFX(pos);
	}
	
	public void DoTyreLandFrontFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreLandF = true;

		audioTyres.PlayLand();
		ParticleManager.instance.TyreLandFFX(pos);
	}

	public void DoTyreTouchFrontFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreTouchF = true;

		audioTyres.PlayTouch();
		ParticleManager.instance.TyreTouchFFX(pos);
	}
	
	public void DoTyreLandRearFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreLandR = true;

		audioTyres.PlayLand();
		ParticleManager.instance.TyreLandRFX(pos);
	}

	public void DoTyreTouchRearFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreTouchR = true;

		audioTyres.PlayTouch();
		ParticleManager.instance.TyreTouchRFX(pos);
	}
	
	public void DoTyreSkidFrontFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreSkidF = true;

		audioTyres.PlaySkid();
		ParticleManager.instance.TyreSkidFFX(pos);
	}
	
	public void DoTyreSkidRearFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreSkidR = true;

		audioTyres.PlaySkid();
		ParticleManager.instance.TyreSkidRFX(pos);
	}
	
	/// <summary>
	/// Tyre burn sets its flag and plays particles but no sound.
	/// </summary>
	public void DoTyreBurnFrontFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreBurnF = true;

		ParticleManager.instance.TyreBurnFFX(pos);
	}
	
	public void DoTyreBurnRearFX(Vector3 pos)
	{
		GhostRun.dataHolder.doTyreBurnR = true;

		ParticleManager.instance.TyreBurnRFX(pos);
	}
	
	/// <summary>
	/// Hands the pedaling state and rpm straight to the sprocket audio.
	/// </summary>
	public void DoBikeSprocketFX(bool isPedaling, float rpm)
	{
		audioSprocket.PlaySprocket(isPedaling, rpm);
	}
	
	public void StopBikeSprocketFX()
	{		
		audioSprocket.Stop();
	}
}
