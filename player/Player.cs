// The start: a console host that plays Unity's part for the reader. It builds each scene's objects as
// Unity's scene loader would (engine scenes are not written), runs frames and delivers input read as
// commands from standard input. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every frame this host runs itself (at start, for down, move, up and pinch) is 1/30 s long, the
/// same step Engine.Run uses. So "wait 1" runs 30 frames of that same length.
/// </summary>
public static class Player
{
    const float FRAME = 1.0f / 30.0f;
    /// <summary>
    /// Last position given by down or move. "up" has no coordinates, so it releases the button
    /// where the pointer last was.
    /// </summary>
    static Vector3 myMouse;

    public static void Main()
    {
        // Start must run first: it hooks BuildScene to sceneLoaded before MainMenu is requested.
        // Commands then runs until standard input ends.
        Start();
        Commands( Console.In );
    }

    /// <summary>
    /// Sets the screen, loads MainMenu (built by BuildScene) and turns the action trace on.
    /// </summary>
    public static void Start()
    {
        // BuildScene gives the camera an orthographicSize of 450. At a height of 900 that makes
        // one world unit 900 / (2 * 450) = 1 pixel, so screen and world positions differ only by
        // the camera's offset.
        Screen.SetResolution( 1600, 900, true );
        // LoadScene only records the name; sceneLoaded is raised at the end of the next Frame, so
        // the handler must already be attached.
        SceneManager.sceneLoaded += BuildScene;
        SceneManager.LoadScene( "MainMenu" );
        // This frame ends by swapping in MainMenu, which calls BuildScene and activates its roots.
        Engine.Frame( FRAME );
        // GameManager is read only after the first frame has loaded and built MainMenu.
        Singleton<GameManager>.Instance.myTraceActions = true;
        // Runs the first Start and Update of the objects built at the end of the previous frame.
        Engine.Frame( FRAME );
    }

    /// <summary>
    /// Builds what the scene holds under inactive roots, setting serialized members as Unity's loader
    /// does, then activates the roots.
    /// </summary>
    public static void BuildScene( Scene scene, LoadSceneMode mode )
    {
        Console.WriteLine( "scene " + scene.name + " loaded" );
        // Every object made by Root, kept so that all of them are activated together once the
        // scene is fully built.
        List<GameObject> roots = new List<GameObject>();
        // Each root starts inactive, so the components added to it and to its children get no
        // Awake or OnEnable until the closing loop activates it. By then every serialized member
        // has been set.
        GameObject Root( string name, float x, float y, float z = 0.0f )
        {
            GameObject go = new GameObject( name );
            go.SetActive( false );
            go.transform.position = new Vector3( x, y, z );
            roots.Add( go );
            return go;
        }
        // Read again on every scene load, relative to the working directory. A line such as
        // "<issue1>" opens a list and becomes a menu issue. A line that is not empty, does not
        // start with '#' or '<', and has no '=' is a page name.
        string[] config = File.ReadAllLines( "Assets/Resources/Config.txt" );
        // At z = -10 the camera sits behind everything built at z >= 0. Physics.Raycast takes the
        // nearest box ahead of the ray's z, so the issue at z 0 wins over those stacked at z 1, 2
        // and so on.
        GameObject camera = Root( "Main Camera", 0, 0, -10 );
        camera.AddComponent<Camera>().orthographicSize = 450.0f;

        if( scene.name == "MainMenu" )
        {
            Root( "Bootstrap", 0, 0 ).AddComponent<Bootstrap>();
            ADBAnalytics analytics = Root( "Analytics", 0, 0 ).AddComponent<ADBAnalytics>();
            Set( analytics, "appId", "reader-local" );
            Set( analytics, "appName", "Motion Comic Reader" );

            // One issue per list in the Config, stacked at the centre, the first in front.
            GameObject menu = Root( "MainMenu", 0, 0 );
            UIMainMenu mainMenu = menu.AddComponent<UIMainMenu>();
            List<UIIssue> issues = new List<UIIssue>();
            // Closing tags such as "</issue1>" fail the second test and are skipped. "<issue1>"
            // gives the key "issue1" and a child named "Issue1" placed at z = its index.
            foreach( string list in config.Where( l => l.StartsWith( "<" ) && !l.StartsWith( "</" ) ) )
            {
                string key = list.Trim( '<', '>' );
                GameObject issue = Child( menu, char.ToUpper( key[ 0 ] ) + key.Substring( 1 ), 0, 0, issues.Count );
                issues.Add( issue.AddComponent<UIIssue>() );
                // The capitalized object name, e.g. "Issue1", is what the issue reports as its
                // Config value.
                issues.Last().configValue = issue.name;
                // A 300 by 400 box centred on the issue lets a press at the screen centre hit it
                // through the camera's ray.
                issue.AddComponent<BoxCollider>().size = new Vector3( 300, 400, 1 );
                GameObject cover = Child( issue, "Cover", 0, 0 );
                // Dump prints this grey colour; the Animator below holds the "open" bool that Dump
                // also prints.
                cover.AddComponent<Renderer>().material.color = new Color( 0.6f, 0.6f, 0.6f, 1.0f );
                cover.AddComponent<Animator>();
            }
            // These fields are private in UIMainMenu, so they are set by reflection, still before
            // any Awake.
            Set( mainMenu, "myIssueList", issues );
            Set( mainMenu, "myCamera", camera.GetComponent<Camera>() );
            // Clip makes a new clip on each call, so two calls with the same name give two
            // distinct objects.
            Set( mainMenu, "myMenuMusic", new List<AudioClip> { Clip( "MenuMusic" ) } );
            Set( mainMenu, "myPageSounds", new List<AudioClip> { Clip( "PageTurn1" ), Clip( "PageTurn2" ) } );
            Set( mainMenu, "mySelectSound", Clip( "Select" ) );
            Set( mainMenu, "myButtonPressSound", Clip( "ButtonPress" ) );
        }
        else
        {
            // Each page varies the camera style, audio instruction and reveal by its place in the Config.
            List<string> pages = config.Where( l => l.Length > 0 && !"#<".Contains( l[ 0 ] ) && !l.Contains( '=' ) ).ToList();
            // A page's index in the Config picks style 0, 1 or 2, e.g. the fourth page (index 3)
            // gets 0. A scene missing from the list gives IndexOf -1, and -1 % 3 is -1 in C#.
            int style = pages.IndexOf( scene.name ) % 3;
            // The centre of the 1600 by 900 page. At one pixel per unit, the page exactly fills
            // the screen.
            camera.transform.position = new Vector3( 800, 450, -10 );
            camera.AddComponent<CameraController>();

            GameObject page = Root( "Page", 0, 0 );
            // The four panels sit at the quadrant centres: (400, 650) top left, (1200, 650) top
            // right, (400, 250) bottom left, (1200, 250) bottom right.
            GameObject panel = Child( page, "Panel1", 400, 650 );
            panel.AddComponent<Panel>();
            Child( panel, "Text", 0, 0 ).AddComponent<TextAction>();
            Child( panel, "Think", 0, 100 ).AddComponent<ThinkAction>();

            panel = Child( page, "Panel2", 1200, 650 );
            panel.AddComponent<Panel>();
            Child( panel, "Narration", 0, 0 ).AddComponent<NarrationAction>();
            // mySound is private in SoundAction, so it is set by reflection.
            Set( Child( panel, "Sound", 0, 0 ).AddComponent<SoundAction>(), "mySound", Clip( "Thud" ) );

            panel = Child( page, "Panel3", 400, 250 );
            panel.AddComponent<Panel>();
            Child( panel, "CameraMove", 0, 0 ).AddComponent<CameraMoveAction>().myCameraStyle = (CameraMoveAction.eCameraStyle)style;
            Child( panel, "CameraShake", 0, 0 ).AddComponent<CameraShakeAction>();

            panel = Child( page, "Panel4", 1200, 250 );
            panel.AddComponent<Panel>();
            GameObject tap = Child( panel, "Tap", 0, 0 );
            tap.AddComponent<TapAction>();
            foreach( string result in new[] { "Success", "Fail" } )
            {
                GameObject resultPanel = Child( tap, result, 0, 0 );
                resultPanel.AddComponent<Panel>();
                Child( resultPanel, "Mark", 0, 0 ).AddComponent<Image>();
            }
            GameObject timer = Child( tap, "TapTimer", 0, 0 );
            timer.AddComponent<Image>();
            timer.AddComponent<TapTimer>();
            Child( timer, "TimerSuccess", 0, 0 ).AddComponent<Image>();
            Child( timer, "TimerFail", 0, 0 ).AddComponent<Image>();
            Child( tap, "Center", 0, 0 ).AddComponent<Image>();

            AudioPlayer audio = Root( "AudioPlayer", 0, 0 ).AddComponent<AudioPlayer>();
            // Style 0 gives sound type 1 at music 0.8 and ambient 0.6. Style 2 gives type 3 at
            // music 0.8 - 0.6 = 0.2 and ambient 0.6 - 0.6 = 0.0.
            audio.Music = audio.Ambient = (AudioPlayer.eSoundType)( style + 1 );
            audio.myMusic = Clip( "Theme" );
            audio.myAmbient = Clip( "Rain" );
            audio.myMusicVolume = 0.8f - 0.3f * style;
            audio.myAmbientVolume = 0.6f - 0.3f * style;
            audio.myMusicFadeTime = 2.0f;
            audio.myAmbientFadeTime = 0.5f;

            GameObject backdrop = Root( "Backdrop", 800, 450 );
            backdrop.AddComponent<Image>();
            backdrop.AddComponent<ImageReveal>().myRevealType = (ImageReveal.eAnimType)style;
            Child( backdrop, "Caption", 0, -300 ).AddComponent<Image>();

            GameObject clouds = Root( "Clouds", 800, 800 );
            clouds.AddComponent<Image>();
            clouds.AddComponent<ScrollUVs>().uvAnimationRate = new Vector2( 0.25f, 0.1f );

            Root( "Robot", 1400, 100 ).AddComponent<AnimEvent_PlaySound>();
            // A 160 by 90 target with a 24-bit depth buffer, one tenth of the 1600 by 900 screen
            // on each side.
            Root( "PreviewWriter", 0, 0 ).AddComponent<WritePNG>().renderTexture = new RenderTexture( 160, 90, 24 );
        }

        // Roots are activated in creation order, camera first. Each activation wakes every
        // component beneath it.
        foreach( GameObject root in roots )
        {
            root.SetActive( true );
        }
    }

    /// <summary>
    /// Reads commands, one a line, until the input ends (README.md lists them).
    /// </summary>
    public static void Commands( TextReader input )
    {
        // ReadLine gives null at the end of input, which ends the loop.
        for( string line; ( line = input.ReadLine() ) != null; )
        {
            // Runs of spaces give no empty words, so "wait   2" works. Blank lines and lines
            // starting with '#' are skipped without being echoed.
            string[] w = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
            if( w.Length == 0 || w[ 0 ].StartsWith( "#" ) )
            {
                continue;
            }
            Console.WriteLine( "> " + line.Trim() );
            // Only send, pointer and dump take an object name, and only when a second word is
            // given. Dump joins all remaining words, so "dump Main Camera" finds a name with a
            // space. Send and pointer use just the second word.
            bool named = w.Length > 1 && ( w[ 0 ] == "send" || w[ 0 ] == "pointer" || w[ 0 ] == "dump" );
            GameObject target = named ? GameObject.Find( w[ 0 ] == "dump" ? string.Join( " ", w.Skip( 1 ) ) : w[ 1 ] ) : null;
            if( named && target == null )
            {
                Console.WriteLine( "no active object " + w[ 1 ] );
                continue;
            }
            switch( w[ 0 ] )
            {
                case "wait":
                    // Engine.Run rounds seconds * 30, e.g. "wait 0.5" runs 15 frames and "wait
                    // 0.01" runs none.
                    Engine.Run( Number( w[ 1 ] ) );
                    break;
                case "down":
                case "move":
                case "up":
                    if( w[ 0 ] != "up" )
                    {
                        myMouse = new Vector3( Number( w[ 1 ] ), Number( w[ 2 ] ), 0 );
                    }
                    // Each of these commands runs exactly one frame, and that frame's
                    // Input.NextFrame turns a change in the held flag into a button down or up. So
                    // "down" followed directly by "up" is a press of 1/30 s.
                    Input.SetMouse( myMouse, w[ 0 ] != "up" );
                    Engine.Frame( FRAME );
                    break;
                case "pinch":
                    // d is half the argument. "pinch 100" puts two touches at x 150 and 1450 on y
                    // 450, moving apart by 50 each way; a negative argument moves them together.
                    // The touches last a single frame and are then cleared.
                    float d = Number( w[ 1 ] ) / 2.0f;
                    Input.SetTouches( new Touch { position = new Vector2( 200 - d, 450 ), deltaPosition = new Vector2( -d, 0 ) },
                        new Touch { position = new Vector2( 1400 + d, 450 ), deltaPosition = new Vector2( d, 0 ) } );
                    Engine.Frame( FRAME );
                    Input.SetTouches();
                    break;
                case "send":
                    // The third word is the message. A fourth word that parses as a number is
                    // passed as that float; any other word is passed as a new clip with that name,
                    // e.g. "Thud". With no fourth word the message gets no argument.
                    target.SendMessage( w[ 2 ], w.Length < 4 ? null : float.TryParse( w[ 3 ], NumberStyles.Float, CultureInfo.InvariantCulture, out float f ) ? f : Clip( w[ 3 ] ) );
                    break;
                case "pointer":
                    // The fourth and fifth words give the screen point. The handler is called at
                    // once on the first component that implements it, without running a frame, so
                    // its effects show after the next frame. Any other third word does nothing.
                    Vector2 at = new Vector2( Number( w[ 3 ] ), Number( w[ 4 ] ) );
                    RaycastResult hit = new RaycastResult { gameObject = target, screenPosition = at };
                    PointerEventData data = new PointerEventData( null ) { position = at, pointerPressRaycast = hit, pointerCurrentRaycast = hit };
                    if( w[ 2 ] == "down" ) target.GetComponent<IPointerDownHandler>()?.OnPointerDown( data );
                    if( w[ 2 ] == "drag" ) target.GetComponent<IDragHandler>()?.OnDrag( data );
                    if( w[ 2 ] == "up" ) target.GetComponent<IPointerUpHandler>()?.OnPointerUp( data );
                    break;
                case "dump":
                    // With no name, dump prints the active scene's roots and then the roots of the
                    // scene holding GameManager.
                    IEnumerable<GameObject> roots = target != null ? new[] { target }
                        : SceneManager.GetActiveScene().GetRootGameObjects().Concat( Singleton<GameManager>.Instance.gameObject.scene.GetRootGameObjects() );
                    foreach( GameObject root in roots )
                    {
                        Dump( root, "" );
                    }
                    break;
                default:
                    Console.WriteLine( "unknown command " + w[ 0 ] );
                    break;
            }
        }
    }

    static void Dump( GameObject go, string indent )
    {
        // One summary per component. Transform gives null and is left out, since the object line
        // already prints position and scale. Any component no case matches prints only its type
        // name.
        List<string> state = new List<string>();
        foreach( Component c in go.GetComponents<Component>() )
        {
            string name = c.GetType().Name;
            string s = c switch
            {
                AudioSource a => $"{name}({a.clip?.name} volume {a.volume:0.###} {( a.isPlaying ? "playing" : "stopped" )}{( a.loop ? " loop" : "" )} pitch {a.pitch:0.##}"
                    + ( a.lastOneShotClip != null ? $" last one-shot {a.lastOneShotClip.name} x{a.lastOneShotScale:0.##})" : ")" ),
                ChannelManager m => m.myAudioMixer.GetFloat( "Volume", out float v ) ? $"{name}(mixer {m.myAudioMixer.name} {v:0.#} dB)" : name,
                Image i => $"{name}({i.sprite?.name} {i.color} fill {i.fillAmount:0.##} {i.material.name} offset {i.material.GetTextureOffset( "_MainTex" )}{( i.enabled ? "" : " disabled" )})",
                Renderer r => $"{name}({r.material.color})",
                Animator an => $"{name}(open {an.GetBool( "open" )})",
                Slider sl => $"{name}({sl.value:0.##})",
                Camera cam => $"{name}(size {cam.orthographicSize:0.#})",
                Transform => null,
                _ => name,
            };
            if( s != null )
            {
                state.Add( s );
            }
        }
        // activeSelf, not activeInHierarchy: the child of an inactive parent still prints
        // "active".
        Console.WriteLine( $"{indent}{go.name} {( go.activeSelf ? "active" : "inactive" )} at {go.transform.position} scale {go.transform.localScale} {string.Join( " ", state )}" );
        // Depth first, indenting two more spaces per level.
        foreach( Transform child in go.transform )
        {
            Dump( child.gameObject, indent + "  " );
        }
    }

    /// <summary>
    /// The position is local, relative to the parent. The child is not deactivated itself; it wakes
    /// when its inactive root is activated.
    /// </summary>
    static GameObject Child( GameObject parent, string name, float x, float y, float z = 0.0f )
    {
        GameObject go = new GameObject( name );
        go.transform.SetParent( parent.transform );
        go.transform.localPosition = new Vector3( x, y, z );
        return go;
    }

    // Sets a serialized member that the script keeps private, as Unity's loader does.
    static void Set( object target, string member, object value ) =>
        target.GetType().GetField( member, BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( target, value );

    static AudioClip Clip( string name ) => new AudioClip { name = name };

    /// <summary>
    /// Invariant culture, so "0.5" parses the same on any system locale. Text that is not a number
    /// throws.
    /// </summary>
    static float Number( string text ) => float.Parse( text, CultureInfo.InvariantCulture );
}
