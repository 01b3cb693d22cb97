// Stand-in for Unity's core services (Time, Screen, Input, Debug, Application, PlayerPrefs, yield
// instructions, attributes): written for this project from what its scripts call, not Unity's code.
// Input.SetMouse and Input.SetTouches are the host's, not Unity API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1.0f;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1600;

        public static int height { get; private set; } = 900;

        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The fullscreen argument is ignored here; Unity also switches the window to full screen.
        /// </summary>
        public static void SetResolution( int width, int height, bool fullscreen )
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static bool myHeld, myWasHeld, myDown, myUp;
        static Touch[] myTouches = new Touch[ 0 ];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton( int button ) => button == 0 && myHeld;

        public static bool GetMouseButtonDown( int button ) => button == 0 && myDown;

        public static bool GetMouseButtonUp( int button ) => button == 0 && myUp;

        public static int touchCount => myTouches.Length;

        public static Touch GetTouch( int index ) => myTouches[ index ];

        /// <summary>
        /// Host: the mouse (or first finger) position and whether button 0 is held; the next frame
        /// turns a change into a button down or up.
        /// </summary>
        public static void SetMouse( Vector3 position, bool held )
        {
            mousePosition = position;
            myHeld = held;
        }

        /// <summary>
        /// Host: the fingers on the screen from the next frame on.
        /// </summary>
        public static void SetTouches( params Touch[] touches ) => myTouches = touches;

        internal static void NextFrame()
        {
            myDown = myHeld && !myWasHeld;
            myUp = !myHeld && myWasHeld;
            myWasHeld = myHeld;
        }

        internal static void Reset()
        {
            myHeld = myWasHeld = myDown = myUp = false;
            mousePosition = Vector3.zero;
            myTouches = new Touch[ 0 ];
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity writes to its console and player log.
        /// </summary>
        public static void Log( object message ) => Console.WriteLine( message );
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine( Directory.GetCurrentDirectory(), "Assets", "StreamingAssets" );
    }

    /// <summary>
    /// Kept in memory; Save writes PlayerPrefs.txt in the working directory, read back at the first read.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept as a tab-separated text file in the working directory. Unity keeps PlayerPrefs in
        /// platform storage such as the registry or a plist.
        /// </summary>
        const string FILE = "PlayerPrefs.txt";
        static Dictionary<string, object> myValues;

        static Dictionary<string, object> Values
        {
            get
            {
                if( myValues == null )
                {
                    myValues = new Dictionary<string, object>();
                    foreach( string line in File.Exists( FILE ) ? File.ReadAllLines( FILE ) : new string[ 0 ] )
                    {
                        string[] parts = line.Split( '\t', 3 );
                        myValues[ parts[ 0 ] ] = parts[ 1 ] == "f" ? float.Parse( parts[ 2 ], CultureInfo.InvariantCulture )
                            : parts[ 1 ] == "i" ? int.Parse( parts[ 2 ] ) : (object)parts[ 2 ];
                    }
                }
                return myValues;
            }
        }

        public static void SetString( string key, string value ) => Values[ key ] = value;

        public static void SetInt( string key, int value ) => Values[ key ] = value;

        public static void SetFloat( string key, float value ) => Values[ key ] = value;

        public static string GetString( string key ) => Values.TryGetValue( key, out object v ) && v is string s ? s : "";

        public static int GetInt( string key ) => Values.TryGetValue( key, out object v ) && v is int i ? i : 0;

        public static float GetFloat( string key ) => Values.TryGetValue( key, out object v ) && v is float f ? f : 0.0f;

        public static bool HasKey( string key ) => Values.ContainsKey( key );

        public static void DeleteAll() => myValues = new Dictionary<string, object>();

        /// <summary>
        /// Nothing is written unless Save is called; Unity also writes preferences when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines( FILE, Values.Select( p =>
            p.Key + "\t" + ( p.Value is float ? "f" : p.Value is int ? "i" : "s" ) + "\t" + Convert.ToString( p.Value, CultureInfo.InvariantCulture ) ) );
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mySeconds;

        public WaitForSeconds( float seconds )
        {
            mySeconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage( AttributeTargets.Field )]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage( AttributeTargets.Field )]
    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Assertions
{
    // GameManager names this namespace but calls nothing in it.
    public static class Assert
    {
    }
}
