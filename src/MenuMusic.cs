/*
 * Plays the menu music source on Start only when the menu music option is ON. Play and Stop are
 * public; Awake makes the source ignore the global listener volume.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour
{
    public SoundFXManager soundFXManager;
    public UIButton menuIpodMusicButton;
    
    void Awake()
    {
        audio.ignoreListenerVolume = true;
    }
    
    void Start()
    {
        PlayOptionally();
    }
    
    public void PlayOptionally()
    {
        if (GlobalGameOptions.GetMenuMusicState() != MUSIC_OPTION.ON)
            return;
        
        Play();
    }
    
    public void Play()
    {
        audio.Play();
    }
    
    public void Stop()
    {
        audio.Stop();
    }
}
