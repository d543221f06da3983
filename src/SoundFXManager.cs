/*
 * Plays named interface and gameplay sound effects through the one AudioSource on its GameObject.
 * Each Play* method forwards a public clip to Play, which checks the component, the object, the
 * clip and the global sound option before starting it. Because every effect shares that source,
 * starting a new clip replaces whatever was playing.
 */
using UnityEngine;

public class SoundFXManager : MonoBehaviour
{
	public AudioClip menuButtonSFX,
					screenshotButtonSFX,
					panelChangeSFX,
					timeTickSFX,
					timeStartSFX,
					timeWarningSFX,
					trickAwardedSFX,
					trickLostSFX,
					trickPerformedSFX,
					completedObjectiveSFX,
					collectedHealthSFX,
					collectedSkillSFX,
					collectedStarSFX,
					collectedTicketSFX,
					collectedTrickSFX,
					collectedChallengeSFX;
					
		
	AudioSource myAudio;
	
	public SoundFXManager()
	{
	}
	
	/// <summary>
	/// Takes the sibling AudioSource once and sets it to ignore the listener volume, so Play never
	/// has to look it up again.
	/// </summary>
	void Awake()
	{
		audio.ignoreListenerVolume = true;
		myAudio = audio;
	}

	public void Play(AudioClip clip)
	{
		if ( enabled && 
			 gameObject.active && 
			 clip != null && 
			 GlobalGameOptions.GetSoundState() )
		{
			myAudio.clip = clip;
			myAudio.Play();
		}
	}

	public void PlayMenuButtonFX()
	{
		Play(menuButtonSFX);
	}

    public void PlayScreenshotButtonFX()
    {
        Play(screenshotButtonSFX);
    }

	public void PlayPanelChangeFX()
	{
		Play(panelChangeSFX);
	}

	public void PlayTimeTickFX()
	{
		Play(timeTickSFX);
	}
	
	public void PlayTimeStartFX()
	{
		Play(timeStartSFX);
	}

	public void PlayTimeWarningFX()
	{
		Play(timeWarningSFX);
	}

	public void PlayTrickAwardedFX()
	{
		Play(trickAwardedSFX);
	}

	public void PlayTrickLostFX()
	{
		Play(trickLostSFX);
	}

	public void PlayTrickPerformedFX()
	{
		Play(trickPerformedSFX);
	}

	public void PlayCompletedObjectiveFX()
	{
		Play(completedObjectiveSFX);
	}

	/// <summary>
	/// Maps a collected piece to its clip; both challenge kinds share one clip, and any other kind
	/// only prints an error.
	/// </summary>
	public void PlayCollectedPieceFX(COLLECTABLE_PIECE type)
	{
		switch (type)
		{
			case COLLECTABLE_PIECE.HEALTH:
			{
				Play(collectedHealthSFX);
			}
			break;
			
			case COLLECTABLE_PIECE.STAR:
			{
				Play(collectedStarSFX);
			}
			break;
			
			case COLLECTABLE_PIECE.TICKET:
			{
				Play(collectedTicketSFX);
			}
			break;
			
			case COLLECTABLE_PIECE.EASY_CHALLENGE:
			{
				Play(collectedChallengeSFX);
			}
			break;

			case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			{
				Play(collectedChallengeSFX);
			}
			break;
			
			default:
				print("Error!!!: Unknown COLLECTABLE_PIECE " + type);
			break;
			
		}
	}	
}
