/*
 * Plays audio through two pools of AudioSources set in the Inspector. One-shot sounds rotate
 * round-robin through myChannels, and looping clips rotate through myLoopChannels. For the loops,
 * the AdjustChannelVolumes coroutine fades the current loop channel up and every other loop
 * channel to zero. SetGlobalMaxVolume maps a 0 to 1 setting onto the mixer's exposed "Volume"
 * parameter in decibels. Both rotations use the pool sizes cached in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class ChannelManager : MonoBehaviour
{
    [SerializeField]
    List<Channel> myChannels;

    public AudioMixer myAudioMixer;

    [SerializeField]
    List<Channel> myLoopChannels;

    int myCurrentChannel = 0;
    int myNumChannels = 0;
    int myCurrentLoopChannel = 0;
    int myNumLoopChannels = 0;
    float myFadeTime;
    float myGlobalMaxVolume = 1.0f;

    /// <summary>
    /// originalVolume and targetVolume are the start and end of a fade; the coroutine derives its
    /// rate from their difference.
    /// </summary>
    [System.Serializable]
    public class Channel
    {
        public AudioSource source;
        public float targetVolume = 0f;  // the target per-channel volume
        public float originalVolume = 0f; // the volume when the fade started
    }

    void Awake( )
    {
        myNumLoopChannels = myLoopChannels.Count;
        myNumChannels = myChannels.Count;
    }

    public void SetGlobalMaxVolume( float volume )
    {
        // Lerp clamps its input to 0 to 1, giving -20 dB to +10 dB, so 0.5 maps to -5 dB. Exactly
        // 0 is sent as -80 dB instead of -20.
        float realVol = Mathf.Lerp( -20.0f, 10.0f, volume );
        if( volume == 0.0f )
        {
            realVol = -80.0f;
        }
        myAudioMixer.SetFloat("Volume", realVol );  
    }

    public bool IsPlaying( AudioClip audioClip )
    {
        // Only the current loop channel is compared, so a clip still fading out on another channel
        // counts as not playing and is started again on the next channel.
        if( myLoopChannels[ myCurrentLoopChannel ].source.clip == audioClip )
        {
            return true;
        }
        return false;
    }

    public void Play( string audioClip, float volume, float pitch )
    {
        var clip = Resources.Load<AudioClip>( audioClip );
        Play( clip, volume, pitch );
    }

    public void Play( AudioClip audioClip, float volume, float pitch )
    {
        // The index advances before playing, so with three channels the order is 1, 2, 0, 1.
        myCurrentChannel = ( myCurrentChannel + 1 ) % myNumChannels;
        // The source volume is set to 1 because PlayOneShot scales its own volume argument by it;
        // the real level is passed as that argument.
        myChannels[ myCurrentChannel ].source.volume = 1.0f;
        myChannels[ myCurrentChannel ].source.pitch = pitch;
        myChannels[ myCurrentChannel ].source.PlayOneShot( audioClip, volume * myGlobalMaxVolume );
    }

    public void PlayLoop( string audioClip, float fadetime, float volume )
    {
        var clip = Resources.Load<AudioClip>( audioClip );
        PlayLoop( clip, fadetime, volume );
    }

    public void PlayLoop( AudioClip audioClip, float fadetime, float volume )
    {
        // A clip already on the current loop channel is not restarted; only its fade target is
        // updated.
        if( !IsPlaying( audioClip ))
        {
            myCurrentLoopChannel = ( myCurrentLoopChannel + 1 ) % myNumLoopChannels;
            AudioSource source = myLoopChannels[ myCurrentLoopChannel ].source;
            // The next channel may still be fading out an older loop. It is stopped and started
            // silent, so the fade below raises it from 0.
            source.Stop();

            // Set everything up before playing.
            source.volume = 0f;
            source.loop = true;
            source.clip = audioClip;
            source.Play();
        }

        ChangeLoopVolume( fadetime, volume );
    }

    public void ChangeLoopVolume( float fadetime, float volume )
    {
        // Halts any fade in progress; stopping by name matches the name-based StartCoroutine
        // below.
        StopCoroutine( "AdjustChannelVolumes" );

        // Only the upper bound is clamped: a volume above 1 becomes 1.
        volume = Mathf.Min( volume, 1.0f );

        // Initialize new target volumes with current volume
        for( int i = 0; i < myLoopChannels.Count; ++i )
        {  
            // New Channel objects replace the list entries and record each source's present volume
            // as the fade start, so an interrupted fade carries on from where it stopped.
            Channel chanInfo = new Channel();  
            chanInfo.source = myLoopChannels[i].source;
            chanInfo.originalVolume = myLoopChannels[ i ].source.volume;
            
            if( i == myCurrentLoopChannel ) // volume up
            {
                chanInfo.targetVolume = volume * myGlobalMaxVolume;
            }
            else // fade out
            {
                chanInfo.targetVolume = 0f;
            }

            myLoopChannels[ i ] = chanInfo;
        }          

        myFadeTime = fadetime;

        StartCoroutine( "AdjustChannelVolumes" );
    }

    public void FadeAllLoops( float fadetime ) // Fade Everything Out
    {
        ChangeLoopVolume( fadetime, 0.0f );
    }

        // Coroutine to fade channels on one AudioSource
    IEnumerator AdjustChannelVolumes()
    {
        // The loop ends on the frame in which every loop channel has reached or passed its target;
        // a channel whose target equals its start counts as done at once.
        int iFadeComplete = 0;
        while( iFadeComplete < myNumLoopChannels )
        {   
            iFadeComplete = 0;     
            foreach( Channel chanInfo in myLoopChannels )
            {

                float targetDelta = chanInfo.targetVolume - chanInfo.originalVolume;
                // Linear fade: the full change spread over myFadeTime seconds; a fade time of zero
                // sets the target at once.
                chanInfo.source.volume = myFadeTime > 0.0f ? chanInfo.source.volume + Time.deltaTime * targetDelta * ( 1.0f / myFadeTime ) : chanInfo.targetVolume;

                // A fade from 0 to 0.8 over 2 seconds adds 0.4 per second, about 0.0067 a frame at
                // 60 fps. The last step may pass the target, which still counts as done.
                if( targetDelta < 0.0f && chanInfo.source.volume <= chanInfo.targetVolume )
                {
                    iFadeComplete++;
                }
                else if( targetDelta > 0.0f && chanInfo.source.volume >= chanInfo.targetVolume )
                {
                    iFadeComplete++;
                }
                else if( targetDelta == 0.0f )
                {
                    iFadeComplete++;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
