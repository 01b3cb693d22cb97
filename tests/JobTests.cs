/*
 * Plays the reader end to end the way a player would. Every test gets the fresh engine and empty
 * preferences that ReaderTest's constructor sets up. Most tests then start the player or open the
 * front issue, feed in taps, swipes, pinches, slider values and pointer events, and advance the
 * clock with Engine.Frame, Engine.Run or RunUntil. They then check scenes, transforms, sounds,
 * mixer levels, preferences and console lines. The seconds given to Engine.Run and RunUntil are
 * the time the game gets, so each range in an assert is a timing tolerance. Settings, Config,
 * Events and Round call one service directly and never start the player.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, through the reader as the player starts it.
/// </summary>
public class JobTests : ReaderTest
{
    /// <summary>
    /// Checks start-up from saved preferences: values written before Player.Start have to reach the
    /// mixers during that start.
    /// </summary>
    [Fact]
    public void Start()
    {
        // Assert.Equal with precision 3 rounds both sides to three decimals, so music at 0.2 must
        // come out within 0.0005 of -14 on the MusicManager mixer, and sound at 0 must come out as
        // exactly -80.
        PlayerPrefs.SetFloat( UIOptions.MUSIC_VOLUME, 0.2f );
        PlayerPrefs.SetFloat( UIOptions.SFX_VOLUME, 0.0f );
        Player.Start();

        // The GameManager must hold exactly these three spawned children, in this order; any extra
        // child fails the check.
        Assert.Equal( new[] { "PageManager(Clone)", "AudioManager(Clone)", "SoundGlobals(Clone)" },
            GameManager.Instance.transform.Cast<Transform>().Select( t => t.name ) );
        Assert.True( GameObject.FindObjectOfType<EventSystem>() != null );
        Assert.True( GameObject.FindObjectOfType<InputManager>() != null );
        Assert.Equal( -14.0f, Mixer( "MusicManager" ), 3 );
        Assert.Equal( -80.0f, Mixer( "SoundManager" ) );
        // The menu shows first, so the in-game UI stays hidden and the menu music loop is playing.
        Assert.False( MenuManager.Instance.myInGameUI.gameObject.activeSelf );
        Assert.True( Loop( "MusicManager", "MenuMusic" ).isPlaying );
    }

    /// <summary>
    /// A 100 px swipe to the left, from x 900 to 800, moves the carousel on by one issue.
    /// </summary>
    [Fact]
    public void IssueCarousel()
    {
        Player.Start();
        Swipe( 900, 800 );
        // OneShots holds null for channels that never played, hence the null check before
        // StartsWith.
        Assert.Contains( OneShots(), s => s != null && s.StartsWith( "PageTurn" ) );
        Engine.Run( 2.0f );

        // After 2 s the slide has settled: Issue1 sits about 160 units left of centre and is
        // darkened (red below 0.4), while Issue2 sits at 0 at near full brightness.
        Assert.InRange( GameObject.Find( "Issue1" ).transform.localPosition.x, -160.7f, -160.0f );
        Assert.Equal( 0.0f, GameObject.Find( "Issue2" ).transform.localPosition.x );
        Assert.InRange( GameObject.Find( "Issue1" ).GetComponentInChildren<Renderer>().material.color.r, 0.0f, 0.4f );
        Assert.InRange( GameObject.Find( "Issue2" ).GetComponentInChildren<Renderer>().material.color.r, 0.8f, 1.0f );

        // A tap on a collider that belongs to no issue changes nothing.
        GameObject sign = new GameObject( "Sign" );
        // A depth of 10 from the camera puts the sign under screen point (100, 100), and its 50 by
        // 50 collider makes the tap there hit it rather than empty space.
        sign.transform.position = Camera.main.ScreenToWorldPoint( new Vector3( 100, 100, 10 ) );
        sign.AddComponent<BoxCollider>().size = new Vector3( 50, 50, 1 );
        Tap( 100, 100 );
        Engine.Run( 2.0f );
        // Issue1 still at its slid-aside place shows that the tap on the sign did not move the
        // carousel.
        Assert.InRange( GameObject.Find( "Issue1" ).transform.localPosition.x, -160.7f, -160.0f );
    }

    [Fact]
    public void OpenAnIssue()
    {
        // Everything the two taps print is captured, so the Assert.Single below sees the
        // issue-open analytics line once across both taps; each Tap costs two frames, press and
        // release.
        string log = Log( () =>
        {
            Player.Start();
            Tap();
            Tap();
        } );

        // The second tap comes while the issue opens, and is ignored.
        Assert.Single( log.Split( '\n' ), l => l.Contains( "ADBMobile.TrackState Issue1 cd.appId=reader-local, cd.appName=Motion Comic Reader" ) );
        // Right after the taps the issue's animator has its open flag set, the menu music is
        // already at 0, and some channel has played each of the select and button sounds.
        Assert.True( GameObject.Find( "Issue1" ).GetComponentInChildren<Animator>().GetBool( "open" ) );
        Assert.Equal( 0.0f, Loop( "MusicManager", "MenuMusic" ).volume );
        Assert.Contains( "Select", OneShots() );
        Assert.Contains( "ButtonPress", OneShots() );
        // Within 1.6 s the opened issue slides at least 500 units off to the left.
        Engine.Run( 1.6f );
        Assert.True( GameObject.Find( "Issue1" ).transform.localPosition.x <= -500.0f );

        // RunUntil's default 15 s covers the scene load; once Page1 is active the in-game UI
        // shows, and the page selector lists the issue's pages in order, the same list Config
        // checks for issue1.
        Assert.True( RunUntil( () => SceneIs( "Page1" ) ) );
        Assert.True( MenuManager.Instance.myInGameUI.gameObject.activeSelf );
        Assert.Equal( new[] { "Page1", "Page2" }, GameObject.Find( "PageSelector" ).GetComponentsInChildren<UIPreviewImage>().Select( p => p.scene ) );
    }

    [Fact]
    public void PagePlayback()
    {
        OpenIssue();
        // Only output from the run up to the camera shake is captured, so the Page1 lines filtered
        // below are the panels that started before it, in order; Trim drops surrounding whitespace
        // such as a trailing carriage return.
        string log = Log( () => Assert.True( RunUntil( () => GameObject.Find( "CameraShake" ) != null ) ) );

        Assert.Equal( new[] { "Page1: Panel1", "Page1: Panel2", "Page1: Panel3" }, log.Split( '\n' ).Select( l => l.Trim() ).Where( l => l.StartsWith( "Page1:" ) ) );
        // By then each speech element has grown (Text to at least twice its size, Think and
        // Narration to at least full size), and exactly one channel last played Thud.
        Assert.True( GameObject.Find( "Text" ).transform.localScale.x >= 2.0f );
        Assert.True( GameObject.Find( "Think" ).transform.localScale.x >= 1.0f );
        Assert.True( GameObject.Find( "Narration" ).transform.localScale.x >= 1.0f );
        Assert.Single( OneShots(), "Thud" );

        // Page1 swoops the camera to the CameraMove point, then shakes it.
        Vector3 camera = Camera.main.transform.position;
        // Both ranges allow 20 units either side of (400, 250).
        Assert.InRange( camera.x, 380.0f, 420.0f );
        Assert.InRange( camera.y, 230.0f, 270.0f );
        // 0.3 s later the camera has moved again, which is the shake.
        Engine.Run( 0.3f );
        Assert.NotEqual( camera, Camera.main.transform.position );
    }

    [Fact]
    public void TapToHurry()
    {
        OpenIssue();
        // One more frame into Page1 and then a tap forces the running actions to finish: 0.1 s
        // later Think is already at full size.
        Engine.Frame( FRAME );
        Tap();
        Engine.Run( 0.1f );
        Assert.True( GameObject.Find( "Think" ).transform.localScale.x >= 1.0f );

        // Both actions are done, and the panel holds half a second before the next starts.
        Engine.Run( 0.35f );
        // The waits bracket the hold: 0.45 s after the tap Narration has not appeared, and by 0.75
        // s it has.
        Assert.Null( GameObject.Find( "Narration" ) );
        Engine.Run( 0.3f );
        Assert.NotNull( GameObject.Find( "Narration" ) );
    }

    [Fact]
    public void TapChallenge()
    {
        OpenIssue();
        // Waits for the Tap prompt, then taps the screen centre: within 0.2 s the success and
        // timer-success objects exist, Fail does not, and the InteractButton sound has played.
        Assert.True( RunUntil( () => GameObject.Find( "Tap" ) != null ) );
        Engine.Frame( FRAME );
        Tap();
        Engine.Run( 0.2f );
        Assert.NotNull( GameObject.Find( "Success" ) );
        Assert.NotNull( GameObject.Find( "TimerSuccess" ) );
        Assert.Null( GameObject.Find( "Fail" ) );
        Assert.Contains( "InteractButton", OneShots() );

        // Restarting Page1 replays the challenge; left untouched for 4.5 s, it gives the fail
        // outcome instead of success.
        GameManager.Instance.StartPage( "Page1" );
        Engine.Frame( FRAME );
        Assert.True( RunUntil( () => GameObject.Find( "Tap" ) != null ) );
        Engine.Run( 4.5f );
        Assert.NotNull( GameObject.Find( "Fail" ) );
        Assert.NotNull( GameObject.Find( "TimerFail" ) );
        Assert.Null( GameObject.Find( "Success" ) );
    }

    [Fact]
    public void CameraPanAndZoom()
    {
        OpenIssue();
        // Half a second of playback, then a press held for 0.3 s, hands the camera to the player
        // through myPlayerOverride.
        Engine.Run( 0.5f );
        Vector3 start = Camera.main.transform.position;
        Press( 800, 450 );
        Engine.Run( 0.3f );
        Assert.True( PageManager.Instance.myPlayerOverride );

        // The content follows the finger: the camera moves against it.
        Move( 850, 420 );
        // A move of +50 px in x and -30 px in y shifts the camera by -50 and +30 units, to two
        // decimals, so at this zoom one screen pixel pans one world unit.
        Assert.Equal( start.x - 50.0f, Camera.main.transform.position.x, 2 );
        Assert.Equal( start.y + 30.0f, Camera.main.transform.position.y, 2 );
        // The fingers go from 1200 to 1260 px apart, which zooms in to an orthographic size of
        // 420.
        Pinch( 60 );
        Assert.Equal( 420.0f, Camera.main.orthographicSize );

        // After release the camera must be given back within 2 s (60 frames) and return to within
        // 1 unit of where the player took it.
        Release();
        Assert.True( RunUntil( () => !PageManager.Instance.myPlayerOverride, 2 ) );
        Assert.InRange( ( Camera.main.transform.position - start ).magnitude, 0.0f, 1.0f );
    }

    [Fact]
    public void PageTurn()
    {
        OpenIssue();
        // A 500 px swipe to the left, from 1200 to 700, turns to the next page within 0.5 s, which
        // is 15 frames.
        Swipe( 1200, 700 );
        Assert.True( RunUntil( () => SceneIs( "Page2" ), 0.5f ) );

        // The previous page plays finished at once.
        string log = Log( () =>
        {
            // A 500 px swipe to the right goes back; within 1.5 s of the return, Page1's last
            // panel, Panel4, has printed.
            Swipe( 400, 900 );
            Assert.True( RunUntil( () => SceneIs( "Page1" ), 0.5f ) );
            Engine.Run( 1.5f );
        } );
        Assert.Contains( "Page1: Panel4", log );

        // Two more forward turns pass Page2, the issue's last page, and land on the main menu.
        Swipe( 1200, 700 );
        Assert.True( RunUntil( () => SceneIs( "Page2" ), 0.5f ) );
        Swipe( 1200, 700 );
        Assert.True( RunUntil( () => SceneIs( "MainMenu" ), 0.5f ) );
    }

    [Fact]
    public void Pause()
    {
        OpenIssue();
        UIInGame ui = MenuManager.Instance.myInGameUI;
        // SendMessage with a null argument reaches ToggleActive by name. The first call stops time
        // and shows the pause menu with the Play sprite; the second undoes all three.
        ui.gameObject.SendMessage( "ToggleActive", null );
        Assert.Equal( 0.0f, Time.timeScale );
        Assert.True( ui.myPauseMenu.activeSelf );
        Assert.Equal( "Play", ui.myPauseButton.sprite.name );

        ui.gameObject.SendMessage( "ToggleActive", null );
        Assert.Equal( 1.0f, Time.timeScale );
        Assert.False( ui.myPauseMenu.activeSelf );
        Assert.Equal( "Pause", ui.myPauseButton.sprite.name );
    }

    [Fact]
    public void Options()
    {
        OpenIssue();
        UIInGame ui = MenuManager.Instance.myInGameUI;
        // Opens the options menu and runs one frame so it is set up before the slider callbacks.
        ui.Options();
        UIOptions options = ui.myOptionsMenu;
        Engine.Frame( FRAME );
        // The sliders must give the same mixer levels as the saved preferences do in Start, and a
        // playback slider at 1.0 gives a playback speed of 1.5; the music value is also written to
        // PlayerPrefs.
        options.OnMusicSliderChanged( 0.2f );
        options.OnSFXSliderChanged( 0.0f );
        options.OnPlaybackSliderChanged( 1.0f );
        Assert.Equal( -14.0f, Mixer( "MusicManager" ), 3 );
        Assert.Equal( -80.0f, Mixer( "SoundManager" ) );
        Assert.Equal( 1.5f, PageManager.Instance.myPlaybackSpeed );
        Assert.Equal( 0.2f, PlayerPrefs.GetFloat( UIOptions.MUSIC_VOLUME ) );

        // A pointer down on the close area, with the event's raycast hitting that object, hides
        // the options; calling Options again shows the same object.
        GameObject close = GameObject.Find( "CloseArea" );
        close.GetComponent<UICloseArea>().OnPointerDown( Pointer( 10, 10, close ) );
        Assert.False( options.gameObject.activeSelf );
        ui.Options();
        Assert.True( options.gameObject.activeSelf );

        // Unlike the base constructor, this Engine.Reset is not followed by PlayerPrefs.DeleteAll,
        // so the 1.5 speed has to come back from saved preferences on the next start.
        Engine.Reset();
        Player.Start();
        Assert.Equal( 1.5f, PageManager.Instance.myPlaybackSpeed );
    }

    [Fact]
    public void PageSelector()
    {
        OpenIssue();
        UIPageSelector selector = Find<UIPageSelector>( "PageSelector" );
        // Pressing at (850, 100) and dragging to (900, 100) stays inside the selector's band.
        // After 0.1 s the first thumbnail is at scale 1.45 and the second, now the choice, is at
        // 1.6 and raised to 70, and a UITick sound has played.
        selector.OnPointerDown( Pointer( 850, 100 ) );
        selector.OnDrag( Pointer( 900, 100 ) );
        Engine.Run( 0.1f );

        RectTransform[] thumbs = selector.GetComponentsInChildren<UIPreviewImage>().Select( p => p.GetComponent<RectTransform>() ).ToArray();
        Assert.Equal( 1.45f, thumbs[ 0 ].localScale.x, 3 );
        Assert.Equal( 1.6f, thumbs[ 1 ].localScale.x, 3 );
        Assert.Equal( 70.0f, thumbs[ 1 ].anchoredPosition.y );
        Assert.Contains( "UITick", OneShots() );

        // Letting go over the choice loads Page2 within 0.1 s, about three frames.
        selector.OnPointerUp( Pointer( 900, 100 ) );
        Assert.True( RunUntil( () => SceneIs( "Page2" ), 0.1f ) );
    }

    [Fact]
    public void Quit()
    {
        OpenIssue();
        UIInGame ui = MenuManager.Instance.myInGameUI;
        // Pausing first sets the time scale to 0; quitting from there still reaches the main menu,
        // puts the time scale back to 1 and hides the in-game UI.
        ui.ToggleActive();
        ui.Quit();
        Assert.True( RunUntil( () => SceneIs( "MainMenu" ), 0.1f ) );
        Engine.Frame( FRAME );
        Assert.Equal( 1.0f, Time.timeScale );
        Assert.False( ui.gameObject.activeSelf );
        Assert.True( GameManager.Instance.IsInMenu() );
    }

    [Fact]
    public void PageAudio()
    {
        // Page1 plays: halfway through its 2 s music fade, its 0.5 s ambient fade done.
        OpenIssue();
        // After 1.1 s the Theme loop is mid-fade, between 0.35 and 0.45, the menu music is silent,
        // and the Rain loop is between 0.6 and 0.65.
        Engine.Run( 1.1f );
        Assert.InRange( Loop( "MusicManager", "Theme" ).volume, 0.35f, 0.45f );
        Assert.Equal( 0.0f, Loop( "MusicManager", "MenuMusic" ).volume );
        Assert.InRange( Loop( "SoundManager", "Rain" ).volume, 0.6f, 0.65f );

        // Page2 sets new levels for both loops: after 2.5 s Theme is near 0.5 and Rain is between
        // 0.25 and 0.3.
        Swipe( 1200, 700 );
        Engine.Run( 2.5f );
        Assert.InRange( Loop( "MusicManager", "Theme" ).volume, 0.48f, 0.52f );
        Assert.InRange( Loop( "SoundManager", "Rain" ).volume, 0.25f, 0.3f );

        // Page3 fades both loops to silence within 2.5 s.
        GameManager.Instance.StartPage( "Page3" );
        Engine.Run( 2.5f );
        Assert.Equal( 0.0f, Loop( "MusicManager", "Theme" ).volume );
        Assert.Equal( 0.0f, Loop( "SoundManager", "Rain" ).volume );
    }

    [Fact]
    public void AnimationEventSound()
    {
        OpenIssue();
        AudioClip boing = new AudioClip { name = "Boing" };
        // PlaySound on the Robot's animation-event component must put the clip on exactly one
        // sound channel, at a volume scale of 1; Single throws on none or more than one.
        Find<AnimEvent_PlaySound>( "Robot" ).PlaySound( boing );
        AudioSource played = GameObject.Find( "SoundManager" ).GetComponentsInChildren<AudioSource>().Single( a => a.lastOneShotClip == boing );
        Assert.Equal( 1.0f, played.lastOneShotScale );
    }

    [Fact]
    public void ImageRevealEndsAtRest()
    {
        // Page1 fades in.
        OpenIssue();
        // One frame into Page1 the backdrop is nearly transparent; 0.6 s later it is fully opaque.
        Engine.Frame( FRAME );
        Assert.InRange( Find<Image>( "Backdrop" ).color.a, 0.0f, 0.1f );
        Engine.Run( 0.6f );
        Assert.True( Find<Image>( "Backdrop" ).color.a >= 1.0f );

        // Page2 slides in horizontally, its caption held in place, and ends at rest.
        Swipe( 1200, 700 );
        // 0.2 s into Page2 the backdrop is still left of x 0 while the caption stays at world x
        // 800. After 0.5 s more, the backdrop rests at (800, 450, 0) and the caption at local (0,
        // -300, 0).
        Engine.Run( 0.2f );
        Assert.True( GameObject.Find( "Backdrop" ).transform.position.x < 0.0f );
        Assert.Equal( 800.0f, GameObject.Find( "Caption" ).transform.position.x, 2 );
        Engine.Run( 0.5f );
        Assert.Equal( new Vector3( 800, 450, 0 ), GameObject.Find( "Backdrop" ).transform.position );
        Assert.Equal( new Vector3( 0, -300, 0 ), GameObject.Find( "Caption" ).transform.localPosition );
    }

    [Fact]
    public void ScrollingTexture()
    {
        OpenIssue();
        Image clouds = Find<Image>( "Clouds" );
        // The name ends in (Clone), so Clouds scrolls its own copy of the default UI material
        // rather than the shared one; Backdrop's offset staying at zero below shows the scroll
        // reaches no other image.
        Assert.Equal( "Default UI Material(Clone)", clouds.material.name );
        Engine.Run( 5.0f );

        // 0.25 a second for 5 s, wrapped past 1.
        Assert.InRange( clouds.material.GetTextureOffset( "_MainTex" ).x, 0.2f, 0.3f );
        // For x, 0.25 × 5 = 1.25, which wraps to 0.25, inside 0.2 to 0.3; y must land between 0.45
        // and 0.55.
        Assert.InRange( clouds.material.GetTextureOffset( "_MainTex" ).y, 0.45f, 0.55f );
        Assert.Equal( Vector2.zero, Find<Image>( "Backdrop" ).material.GetTextureOffset( "_MainTex" ) );
    }

    [Fact]
    public void Settings()
    {
        PersistentData data = PersistentData.Instance;
        // Set takes string, int and float values; after Save the string can be read straight from
        // PlayerPrefs.
        data.Set( "Name", "Reader" );
        data.Set( "Count", 3 );
        data.Set( "Speed", 0.75f );
        data.Save();

        Assert.Equal( "Reader", PlayerPrefs.GetString( "Name" ) );
        Assert.Equal( 3, data.GetInt( "Count", 0 ) );
        Assert.Equal( 0.75f, data.GetFloat( "Speed", 0.0f ) );
        // Missing keys give an empty string, and GetInt and GetFloat return the default passed in.
        Assert.Equal( "", data.GetString( "Missing" ) );
        Assert.Equal( 7, data.GetInt( "Missing", 7 ) );
        Assert.Equal( 0.5f, data.GetFloat( "Missing", 0.5f ) );
    }

    [Fact]
    public void Config()
    {
        // The Config resource has CRLF line ends.
        ConfigFile config = ConfigFile.Instance;
        // The lines read correctly despite their CRLF ends: the title, the issue1 list in order,
        // and null for a list that does not exist.
        Assert.Equal( "Motion Comic Reader", config.Get( "title" ) );
        Assert.Equal( new[] { "Page1", "Page2" }, config.GetList( "issue1" ) );
        Assert.Null( config.GetList( "issue3" ) );

        // Set rewrites the streaming-assets copy, lists kept.
        string ini = Application.streamingAssetsPath + "/Config.ini";
        // Set writes to the file on disk, so the original text is read first and written back in
        // finally, even when an assert fails, leaving the file as later tests expect.
        string original = File.ReadAllText( ini );
        try
        {
            config.Set( "title", "Changed" );
            Assert.Contains( "title=Changed", File.ReadAllLines( ini ) );
            // The lists survive the rewrite: the editor reader still finds issue2.
            Assert.Equal( new[] { "Page3" }, ConfigFile.GetListEditor( "issue2" ) );
        }
        finally
        {
            File.WriteAllText( ini, original );
        }
    }

    [Fact]
    public void Analytics()
    {
        Player.Start();
        // The action line must be the call's only console output, with the same custom data as the
        // issue-open state line.
        string log = Log( () => ADBAnalytics.Instance.TrackAction( "share" ) );
        Assert.Equal( "ADBMobile.TrackAction share cd.appId=reader-local, cd.appName=Motion Comic Reader", log.Trim() );
    }

    [Fact]
    public void PreviewImage()
    {
        OpenIssue();
        string path = "Assets/Resources/UI/Previews/Page1.png";
        // Deleting first makes sure the bytes read below were written by this Render call.
        File.Delete( path );
        Find<WritePNG>( "PreviewWriter" ).Render();

        byte[] png = File.ReadAllBytes( path );
        // In a PNG, bytes 1 to 3 spell PNG and the IHDR width sits big-endian in bytes 16 to 19,
        // so bytes 18 and 19 give its low 16 bits: the preview is 160 px wide.
        Assert.Equal( "PNG", System.Text.Encoding.ASCII.GetString( png, 1, 3 ) );
        Assert.Equal( 160, png[ 18 ] * 256 + png[ 19 ] );
    }

    /// <summary>
    /// An empty event type private to these tests, so only the listeners added here can receive it.
    /// </summary>
    class Ping : Event
    {
    }

    [Fact]
    public void Events()
    {
        List<string> calls = new List<string>();
        EventManager.EventListenerDelegate<Ping> first = e => calls.Add( "first" );
        EventManager.EventListenerDelegate<Ping> second = e => calls.Add( "second" );
        // Adding first a second time has no effect: one send calls first and second once each, in
        // the order they were added.
        EventManager.Instance.AddListener( first );
        EventManager.Instance.AddListener( second );
        EventManager.Instance.AddListener( first );
        EventManager.Instance.SendEvent( new Ping() );
        Assert.Equal( new[] { "first", "second" }, calls );

        // After first is removed only second runs, and once second is removed the send calls
        // nothing.
        EventManager.Instance.RemoveListener( first );
        EventManager.Instance.SendEvent( new Ping() );
        EventManager.Instance.RemoveListener( second );
        EventManager.Instance.SendEvent( new Ping() );
        Assert.Equal( new[] { "first", "second", "second" }, calls );

        // A listener that removes itself while called; the next one is still called.
        EventManager.EventListenerDelegate<Ping> once = null;
        // once removes itself from inside SendEvent; second, added after it, must still run once,
        // so removing a listener during a send does not skip the next one.
        once = e => EventManager.Instance.RemoveListener( once );
        EventManager.Instance.AddListener( once );
        EventManager.Instance.AddListener( second );
        EventManager.Instance.SendEvent( new Ping() );
        EventManager.Instance.RemoveListener( second );
        Assert.Equal( new[] { "first", "second", "second", "second" }, calls );
    }

    [Fact]
    public void Round()
    {
        // Rounds to the given number of decimals; negative values keep their sign, and 0 decimals
        // gives a whole number.
        Assert.Equal( 1.23f, GameManager.Round( 1.2345f, 2 ) );
        Assert.Equal( -2.718f, GameManager.Round( -2.71828f, 3 ) );
        Assert.Equal( 3.0f, GameManager.Round( 3.4f, 0 ) );
    }
}
