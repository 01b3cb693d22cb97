/*
 * When enabled, waits 0.1 seconds and then issues up to one music command and one ambient command
 * to AudioManager. Each command is chosen by its eSoundType field: PLAY starts the assigned clip,
 * VOLUME fades to the set volume, STOP fades out and NONE does nothing. The fields are serialized
 * but hidden from the default Inspector.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour 
{
    public enum eSoundType
    {
        NONE = 0,
        PLAY,
        VOLUME,
        STOP,
    };

    [HideInInspector]     
    public eSoundType Music = eSoundType.NONE;

    [HideInInspector]     
    public AudioClip myMusic = null;

    [HideInInspector]     
    public float myMusicVolume = 1.0f;

    [HideInInspector]     
    public float myMusicFadeTime = 1.0f;

    [HideInInspector]     
    public eSoundType Ambient = eSoundType.NONE;

    [HideInInspector]     
    public AudioClip myAmbient = null;

    [HideInInspector]     
    public float myAmbientVolume = 1.0f;

    [HideInInspector]     
    public float myAmbientFadeTime = 1.0f;

    public void OnEnable()
    {
        // The work is deferred by 0.1 seconds; disabling the object within that time cancels it in
        // OnDisable, so no command is sent.
        Invoke("DelayedEnable", 0.1f);
    }

    public void OnDisable()
    {
        CancelInvoke("DelayedEnable");
    }

    public void DelayedEnable()
    {
        // PLAY with no clip assigned matches none of the branches, since the else-if tests check
        // other values, so nothing happens.
        if( Music == eSoundType.PLAY && myMusic != null )
        {
            Singleton<AudioManager>.Instance.PlayMusic( myMusic, myMusicFadeTime, myMusicVolume );
        }
        else if( Music == eSoundType.VOLUME )
        {
            Singleton<AudioManager>.Instance.ChangeMusicVolume( myMusicFadeTime, myMusicVolume );
        }
        else if( Music == eSoundType.STOP )
        {
            Singleton<AudioManager>.Instance.StopMusic( myMusicFadeTime );
        }

        // Ambient is decided independently of music, so one enable can, for example, stop the
        // music and start an ambient loop.
        if( Ambient == eSoundType.PLAY && myAmbient != null )
        {
            Singleton<AudioManager>.Instance.PlayAmbient( myAmbient, myAmbientFadeTime, myAmbientVolume );
        }
        else if( Ambient == eSoundType.VOLUME )
        {
            Singleton<AudioManager>.Instance.ChangeAmbientVolume( myAmbientFadeTime, myAmbientVolume );
        }
        else if( Ambient == eSoundType.STOP )
        {
            Singleton<AudioManager>.Instance.StopAmbient( myAmbientFadeTime );
        }

    }
}
