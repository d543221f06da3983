/*
 * Sets drivetrain sound from state stored by PlaySprocket and read each frame in Update. While
 * pedalling, the pedal clip keeps playing. While coasting with a nonzero hub speed, a click plays
 * at a speed-dependent interval. Otherwise the audio stops. Nothing changes while sound is off or
 * the game is paused.
 */
using UnityEngine;

public class AudioSprocket : MonoBehaviour
{
	
	AudioSource myAudio;
	
	public AudioClip sfxPedal;
	public AudioClip sfxHubClick;
	
	float hubRPM;
	float timeLapse;
	bool pedaling;
	
	// Use this for initialization
	public void Awake ()
	{
		this.myAudio = audio;
	}
	
	public void Stop()
	{
		pedaling=false;
		hubRPM=0;
		myAudio.Stop();
		myAudio.clip = null;

	}
	
	public void PlaySprocket(bool isPedaling, float rpm)
	{
		pedaling = isPedaling;
		// The absolute value makes reverse spin produce clicks the same way as forward spin.
		hubRPM = Mathf.Abs(rpm);
	}
	public void Update()
	{
		if(!GlobalGameOptions.GetSoundState())
			return;
		
		if(GameMasterX.Instance().IsPaused())
			return;
		
		if(pedaling)
		{
			if(myAudio.clip != sfxPedal || !myAudio.isPlaying)
			{
				myAudio.clip = sfxPedal;
				myAudio.Play();
			}
		}
		else
		if(hubRPM > 0)
		{
			// pause between clicks in seconds
			float pause = 60f / (hubRPM*6);
			
			// The interval works out to 10 / rpm seconds, so 60 rpm gives a click every 0.167 s,
			// six per revolution. A click restarts only once the previous one has finished
			// playing.
			timeLapse += Time.deltaTime;
			
			if(timeLapse >= pause)
			{
				timeLapse = 0;	
				
				if(myAudio.clip != sfxHubClick || !myAudio.isPlaying)
				{
					myAudio.clip = sfxHubClick;
					myAudio.Play();
				}
				
			}
		}
		else
		{
			Stop();
		}
	}
}
