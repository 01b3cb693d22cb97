/*
 * Gives every test the same starting point and the same player-side tools. The constructor runs
 * before each test: it resets the engine and deletes all preferences, and the assembly attribute
 * stops tests from running in parallel because the engine is one global. Input helpers set the
 * mouse or touches and then advance exactly one 1/30 s frame each, so a tap or swipe takes a known
 * number of frames. Read helpers find objects by name and return scene names, console output,
 * sound channel state, mixer levels and ready-made pointer events.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one global: tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts from a fresh engine with nothing saved, and drives it as the player does.
/// </summary>
public abstract class ReaderTest
{
    /// <summary>
    /// One frame of 1/30 s; the RunUntil loop also counts 30 frames to a second.
    /// </summary>
    protected const float FRAME = 1.0f / 30.0f;
    /// <summary>
    /// The last mouse position, so Release lifts the button where the finger is.
    /// </summary>
    static Vector3 myMouse;

    protected ReaderTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    protected static void Press( float x, float y ) => Mouse( new Vector3( x, y, 0 ), true );

    /// <summary>
    /// The same as Press: both hold the button at a new point, and only the frame before tells a
    /// press from a move.
    /// </summary>
    protected static void Move( float x, float y ) => Mouse( new Vector3( x, y, 0 ), true );

    protected static void Release() => Mouse( myMouse, false );

    static void Mouse( Vector3 at, bool held )
    {
        myMouse = at;
        Input.SetMouse( at, held );
        Engine.Frame( FRAME );
    }

    /// <summary>
    /// Takes two frames, at the screen centre by default: button down, then up.
    /// </summary>
    protected static void Tap( float x = 800, float y = 450 )
    {
        Press( x, y );
        Release();
    }

    /// <summary>
    /// Takes three frames, so a swipe covers its whole distance in a single 1/30 s move.
    /// </summary>
    protected static void Swipe( float fromX, float toX, float toY = 450 )
    {
        Press( fromX, 450 );
        Move( toX, toY );
        Release();
    }

    // Two fingers 1200 px apart that move d px further apart in one frame.
    protected static void Pinch( float d )
    {
        // The previous positions are 200 and 1400, 1200 apart; the touches are cleared after the
        // frame so later frames see none.
        Input.SetTouches( new Touch { position = new Vector2( 200 - d / 2, 450 ), deltaPosition = new Vector2( -d / 2, 0 ) },
            new Touch { position = new Vector2( 1400 + d / 2, 450 ), deltaPosition = new Vector2( d / 2, 0 ) } );
        Engine.Frame( FRAME );
        Input.SetTouches();
    }

    /// <summary>
    /// Checks before each frame, for about seconds × 30 frames, and returns one final check, so a
    /// condition met on the last frame still counts.
    /// </summary>
    protected static bool RunUntil( Func<bool> done, float seconds = 15 )
    {
        for( int i = 0; i < seconds * 30 && !done(); i++ )
        {
            Engine.Frame( FRAME );
        }
        return done();
    }

    protected static bool SceneIs( string name ) => SceneManager.GetActiveScene().name == name;

    // Starts the reader and taps the front issue, up to the first frame of Page1.
    protected static void OpenIssue()
    {
        Player.Start();
        Tap();
        Assert.True( RunUntil( () => SceneIs( "Page1" ) ) );
    }

    protected static T Find<T>( string name ) => GameObject.Find( name ).GetComponent<T>();

    protected static string Log( Action run )
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut( log );
        try
        {
            run();
        }
        finally
        {
            Console.SetOut( console );
        }
        return log.ToString();
    }

    protected static string[] OneShots() =>
        GameObject.Find( "SoundManager" ).GetComponentsInChildren<AudioSource>().Select( a => a.lastOneShotClip?.name ).ToArray();

    protected static AudioSource Loop( string manager, string clip ) =>
        GameObject.Find( manager ).GetComponentsInChildren<AudioSource>().First( a => a.loop && a.clip.name == clip );

    protected static float Mixer( string manager )
    {
        Find<ChannelManager>( manager ).myAudioMixer.GetFloat( "Volume", out float volume );
        return volume;
    }

    protected static PointerEventData Pointer( float x, float y, GameObject target = null )
    {
        RaycastResult hit = new RaycastResult { gameObject = target, screenPosition = new Vector2( x, y ) };
        return new PointerEventData( null ) { position = hit.screenPosition, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
    }
}
