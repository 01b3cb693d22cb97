/*
 * Routes music and sound requests to two ChannelManager children that Awake finds by name.
 * "MusicManager" carries looping music, and "SoundManager" carries ambient loops and one-shot
 * effects. Start then applies the saved volume settings to each manager, which relies on Awake
 * having already found both children. The PlaySound overloads add an optional random pitch spread
 * around 1 before handing the clip on.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    private ChannelManager myMusicManager;  
    private ChannelManager mySoundManager;

    void Awake()
    {
        // Children are matched by exact name. A child with neither name is ignored, and a name
        // that is absent leaves its field null.
        foreach( Transform child in transform )
        {
            if( child.name == "MusicManager" )
            {
                myMusicManager = child.GetComponent<ChannelManager>();
            }
            if( child.name == "SoundManager" )
            {
                mySoundManager = child.GetComponent<ChannelManager>();
            }
        }
    }
    void Start()
    {
        // Runs in Start, after this object's Awake has found both managers. 0.5 is used when no
        // value has been saved.
        SetMusicGlobalVolume(Singleton<PersistentData>.Instance.GetFloat( UIOptions.MUSIC_VOLUME, 0.5f ));
        SetSFXGlobalVolume(Singleton<PersistentData>.Instance.GetFloat( UIOptions.SFX_VOLUME, 0.5f ));
    }

    public void PlayMusic( AudioClip audioClip, float fadeTime, float volume )
    {
        myMusicManager.PlayLoop( audioClip, fadeTime, volume );
    }

    public void SetMusicGlobalVolume( float volume )
    {
        myMusicManager.SetGlobalMaxVolume( volume );
    }

    public void ChangeMusicVolume( float fadeTime, float volume )
    {
        myMusicManager.ChangeLoopVolume( fadeTime, volume );
    }

    public void StopMusic( float fadeTime )
    {
        myMusicManager.FadeAllLoops( fadeTime );
    }

    public void PlayAmbient( AudioClip audioClip, float fadeTime, float volume )
    {
        mySoundManager.PlayLoop( audioClip, fadeTime, volume );
    }

    public void SetSFXGlobalVolume( float volume )
    {
        mySoundManager.SetGlobalMaxVolume( volume );
    }

    public void ChangeAmbientVolume( float fadeTime, float volume )
    {
        mySoundManager.ChangeLoopVolume( fadeTime, volume );
    }

    public void StopAmbient( float fadeTime )
    {
        mySoundManager.FadeAllLoops( fadeTime );
    }

    public void PlaySound( AudioClip audioClip, float volume )
    {
        PlaySound( audioClip, volume, 0.0f );
    }

    public void PlaySound( AudioClip audioClip, float volume, float pitchVar )
    {
        // Float Random.Range includes both ends, so pitchVar 0.1 gives a pitch from 0.9 to 1.1,
        // and pitchVar 0 always gives exactly 1.
        float pitch = 1.0f + Random.Range( -pitchVar, pitchVar );
        mySoundManager.Play( audioClip, volume, pitch );
    }

    public void PlaySound( SoundGlobals.SoundType type, float volume )
    {
        PlaySound( type, volume, 0.0f );
    }

    public void PlaySound( SoundGlobals.SoundType type, float volume, float pitchVar )
    {
        float pitch = 1.0f + Random.Range( -pitchVar, pitchVar );
        // The enum is turned into a clip by SoundGlobals, then played the same way as the clip
        // overload.
        mySoundManager.Play( Singleton<SoundGlobals>.Instance.Get( type ), volume, pitch );
    }
}
