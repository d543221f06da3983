/*
 * Plays a random clip from the skid, jump, land or touch arrays through the object's AudioSource.
 * Skid, jump and touch are skipped while anything is playing, whereas landing interrupts the
 * current sound. Empty arrays or disabled sound play nothing.
 */
using UnityEngine;

public class AudioTyres : MonoBehaviour
{
	public AudioClip[] sfxSkid;
	public AudioClip[] sfxJump;
	public AudioClip[] sfxLand;
	public AudioClip[] sfxTouch;
	
	private AudioSource myAudio;
	
	// Use this for initialization
	public void Awake ()
	{
		this.myAudio = audio;
	}
	
	public void PlaySkid()
	{	
		if(!GlobalGameOptions.GetSoundState() || sfxSkid.Length==0)
			return;
		
		if(myAudio.isPlaying)
			return;

		// Integer Random.Range excludes the upper bound, so the pick is always a valid index into
		// the array.
		myAudio.clip = sfxSkid [Random.Range(0,sfxSkid.Length)];
		myAudio.Play();

	}
	
	public void PlayJump()
	{	
		if(!GlobalGameOptions.GetSoundState() || sfxJump.Length==0)
			return;
		
		if(myAudio.isPlaying)
			return;

		myAudio.clip = sfxJump [Random.Range(0,sfxJump.Length)];
		myAudio.Play();
		
	}
	
	public void PlayLand()
	{	
		if(!GlobalGameOptions.GetSoundState() || sfxLand.Length==0)
			return;

		myAudio.clip = sfxLand [Random.Range(0,sfxLand.Length)];
		myAudio.Play();
		
	}
	
	public void PlayTouch()
	{	
		if(!GlobalGameOptions.GetSoundState() || sfxTouch.Length==0)
			return;
		
		if(myAudio.isPlaying)
			return;

		myAudio.clip = sfxTouch[Random.Range(0,sfxTouch.Length)];
		myAudio.Play();
		
	}
	
	public void Stop()
	{
		myAudio.Stop();
		myAudio.clip = null;
	}
	
}
