/*
 * Plays bike crash, focus and adrenaline sounds through the object's AudioSource, which Awake
 * caches. Each request swaps in its clip and restarts playback, cutting off the previous sound.
 * Nothing plays when sound is disabled or the clip is unassigned.
 */
using UnityEngine;

public class AudioBike : MonoBehaviour
{
	AudioSource myAudio;
	public AudioClip fatalCrashSFX;
	public AudioClip nonfatalCrashSFX;
	public AudioClip focusSFX;
	public AudioClip adrenalineSFX;
	// Use this for initialization
	public void Awake ()
	{
		this.myAudio = audio;
	}
	
	public void PlayFatalCrashFX()
	{
		Play(fatalCrashSFX);
	}
	
	public void PlayNonFatalCrashFX()
	{
		Play(nonfatalCrashSFX);
	}
	
	public void PlayFocusFX()
	{
		Play(focusSFX);
	}
	
	public void PlayAdrenalineFX()
	{
		Play(adrenalineSFX);
	}
	
	void Play(AudioClip clip)
	{	
		if(GlobalGameOptions.GetSoundState() && clip!=null)
		{
			myAudio.clip = clip;
			myAudio.Play();
		}
	}
	
	public void Stop()
	{
		myAudio.Stop();
		myAudio.clip = null;
	}	
}
