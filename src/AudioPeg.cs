/*
 * Plays a starting grind clip and then a middle grind clip on the object's AudioSource, and
 * ignores requests while a clip is still playing.
 */
using UnityEngine;

public class AudioPeg : MonoBehaviour
{

	AudioSource myAudio;
	public AudioClip sfxStart;
	public AudioClip sfxMiddle;
	
	// Use this for initialization
	public void Awake ()
	{
		this.myAudio = audio;
	}
	
	public void PlayGrind()
	{	
		if(!GlobalGameOptions.GetSoundState())
			return;
		
		if(myAudio.isPlaying)
			return;
		
		// A null clip means no grind has sounded since Stop, so sfxStart plays. Each later call
		// made after a clip finishes plays sfxMiddle.
		if(myAudio.clip == null)
		{
			myAudio.clip = sfxStart ;
			myAudio.Play();
		}else
		{
			myAudio.clip =  sfxMiddle;
			myAudio.Play();
		}
	}
	
	public void Stop()
	{
		myAudio.Stop();
		myAudio.clip = null;
	}	
}
