/*
 * Checks, one at a time, the rules the player-level tests rely on, often on objects the test
 * builds itself. Some tests start the player or open an issue and then drive input. Others build a
 * panel with one action, a chain of colliders or a set of config lines, and call the code directly
 * with a frame step, flags and a playback speed. The expected values come from traced cases near a
 * boundary, such as a swipe just under or just over the distance that counts, or a camera dragged
 * past its limits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : ReaderTest
{
    [Fact]
    public void SingletonInstanceIsRegisteredByAwake()
    {
        // Without Player.Start both instances already exist, and GameManager's is the same object
        // that FindObjectOfType returns.
        Assert.True( MenuManager.Instance != null );
        Assert.True( GameManager.Instance != null );
        Assert.Same( GameObject.FindObjectOfType<GameManager>(), GameManager.Instance );
    }

    [Fact]
    public void ChannelManagerRoundRobinCrossFadeAndZeroFade()
    {
        Player.Start();
        AudioClip a = new AudioClip { name = "A" }, b = new AudioClip { name = "B" };

        // One-shots rotate through the channels, starting after the current one.
        ChannelManager sounds = Find<ChannelManager>( "SoundManager" );
        // The plays go A, B, A, B, A. The expected array fits four rotating channels with the
        // current one at 0: the plays land on 1, 2, 3, 0 and 1, leaving B, A, B, A, and the two
        // trailing sources played no one-shot.
        for( int i = 0; i < 5; i++ )
        {
            sounds.Play( i % 2 == 0 ? a : b, 0.5f, 1.0f );
        }
        Assert.Equal( new[] { "B", "A", "B", "A", null, null }, OneShots() );

        // A zero-fade stop of silent loops leaves them at 0, not NaN; a later fade stops at its target.
        AudioManager.Instance.StopAmbient( 0.0f );
        Assert.Equal( 0.0f, Find<AudioSource>( "AmbientLoop1" ).volume );
        Assert.Equal( 0.0f, Find<AudioSource>( "AmbientLoop2" ).volume );
        // A fades in; 1 s, twice the 0.5 fade, leaves it at or just above its 0.8 target, no
        // higher than 0.86.
        AudioManager.Instance.PlayAmbient( a, 0.5f, 0.8f );
        Engine.Run( 1.0f );
        Assert.InRange( Loop( "SoundManager", "A" ).volume, 0.8f, 0.86f );

        // A new loop cross-fades from the old one; asking again for the playing loop only retargets it.
        AudioManager.Instance.PlayAmbient( b, 0.5f, 1.0f );
        // Halfway through, 0.25 s into a 0.5 s cross-fade, A has fallen from 0.8 toward 0 (about
        // 0.4) and B has risen toward 1.0 (about 0.5), which the ranges bracket.
        Engine.Run( 0.25f );
        Assert.InRange( Loop( "SoundManager", "A" ).volume, 0.25f, 0.45f );
        Assert.InRange( Loop( "SoundManager", "B" ).volume, 0.45f, 0.65f );
        // Asking for B again with a target of 0.2 lowers B where it is, while A finishes at 0.
        AudioManager.Instance.PlayAmbient( b, 0.5f, 0.2f );
        Engine.Run( 1.0f );
        Assert.Equal( 0.0f, Loop( "SoundManager", "A" ).volume );
        Assert.InRange( Loop( "SoundManager", "B" ).volume, 0.15f, 0.2f );
    }

    [Fact]
    public void ConfigParsingKeepsCommentsListsAndReparses()
    {
        ConfigFile config = ConfigFile.Instance;
        // These lines hold a comment, a plain pair, a pair with two equals signs, a list block
        // whose items are trimmed, and a pair after the block.
        string[] lines = { "# a comment", "a=1", "b=2=3", "<list>", " x ", "y", "</list>", "c=4" };
        config.ParseLines( lines );
        // Parsing twice still gives x and y once each, so a parse replaces what came before; the
        // issue1 list from the Config resource is gone too.
        config.ParseLines( lines );

        Assert.Equal( "1", config.Get( "a" ) );
        // The line b=2=3 yields an empty string from Get.
        Assert.Equal( "", config.Get( "b" ) );
        Assert.Equal( "4", config.Get( "c" ) );
        Assert.Equal( new[] { "x", "y" }, config.GetList( "list" ) );
        Assert.Null( config.GetList( "issue1" ) );
    }

    /// <summary>
    /// The panel stays inactive while the child action and the Panel are added, so Unity-style
    /// Awake and OnEnable on the Panel run at SetActive(true) with the action already in place.
    /// </summary>
    static T Action<T>( string name ) where T : PanelAction
    {
        GameObject panel = new GameObject( name );
        panel.SetActive( false );
        GameObject child = new GameObject( "Action" );
        child.transform.SetParent( panel.transform );
        T action = child.AddComponent<T>();
        panel.AddComponent<Panel>();
        panel.SetActive( true );
        return action;
    }

    [Fact]
    public void PanelActionWaitsAtPlaybackSpeedAndForceCompletes()
    {
        ThinkAction action = Action<ThinkAction>( "Waits" );
        ThinkAction forced = Action<ThinkAction>( "Forced" );
        // This frame sets the 0.1 s step that the ProcessAction and Process calls below advance
        // by.
        Engine.Frame( 0.1f );

        // Full size in one step of 0.1 s, then 0.5 s of wait at playback speed 2 in three.
        Assert.True( action.ProcessAction( false, false, false, 1.0f ) );
        Assert.True( action.ProcessAction( true, false, false, 1.0f ) );
        Assert.True( action.ProcessAction( false, false, false, 1.0f ) );
        Assert.Equal( 1.0f, action.transform.localScale.x, 3 );
        // At playback speed 2 each 0.1 s step counts as 0.2 s, so the 0.5 s wait runs out on the
        // third such call.
        Assert.True( action.ProcessAction( false, false, false, 2.0f ) );
        Assert.True( action.ProcessAction( false, false, false, 2.0f ) );
        Assert.False( action.ProcessAction( false, false, false, 2.0f ) );

        // Forcing completes the action at once: one true call brings it to full scale, and the
        // next reports it done.
        Assert.True( forced.ProcessAction( false, true, false, 1.0f ) );
        Assert.False( forced.ProcessAction( false, true, false, 1.0f ) );
        Assert.Equal( 1.0f, forced.transform.localScale.x );
    }

    [Fact]
    public void PanelHoldsAfterForceCompleteButNotWhenSkipping()
    {
        Panel held = Action<ThinkAction>( "Held" ).transform.parent.GetComponent<Panel>();
        Panel skipped = Action<ThinkAction>( "Skipped" ).transform.parent.GetComponent<Panel>();
        Engine.Frame( 0.1f );

        int calls = 0;
        // For a forced panel the loop counts 6 or 7 true calls: the forced step plus about half a
        // second of hold in 0.1 s steps.
        while( held.Process( false, true, false, 1.0f ) )
        {
            calls++;
        }
        Assert.InRange( calls, 6, 7 );
        // With the third flag set the panel skips the hold and is done on the third call.
        Assert.True( skipped.Process( false, true, true, 1.0f ) );
        Assert.True( skipped.Process( false, true, true, 1.0f ) );
        Assert.False( skipped.Process( false, true, true, 1.0f ) );
    }

    [Fact]
    public void InputManagerTellsTapsSwipesAndHolds()
    {
        List<string> seen = new List<string>();
        EventManager.EventListenerDelegate<TapEvent> tap = e => seen.Add( "tap" );
        EventManager.EventListenerDelegate<HoldEvent> hold = e => seen.Add( e.myStarted ? "hold" : "release" );
        EventManager.EventListenerDelegate<SwipeEvent> swipe = e => seen.Add( e.myDir.ToString() );
        EventManager.Instance.AddListener( tap );
        EventManager.Instance.AddListener( hold );
        EventManager.Instance.AddListener( swipe );
        try
        {
            // The menu's tap is its own.
            OpenIssue();
            // A 390 px move gives a tap, and so does 410 px with 80 px of vertical drift; 410 px
            // with 70 px of drift is NEXT, and 410 px to the right is PREVIOUS. So the thresholds
            // lie between these values.
            Swipe( 1200, 810 );
            Swipe( 1200, 790, 530 );
            Swipe( 1200, 790, 520 );
            Swipe( 400, 810 );
            // Holding 0.3 s before moving gives a hold, and a 500 px move then release gives a
            // release, not a swipe.
            Press( 1200, 450 );
            Engine.Run( 0.3f );
            Move( 700, 450 );
            Release();
        }
        finally
        {
            // Removing in finally takes the listeners off even when the run throws.
            EventManager.Instance.RemoveListener( tap );
            EventManager.Instance.RemoveListener( hold );
            EventManager.Instance.RemoveListener( swipe );
        }
        // The tap that opens the issue from the menu is absent: the first two taps are the short
        // swipe and the tilted swipe.
        Assert.Equal( new[] { "tap", "tap", "NEXT", "PREVIOUS", "hold", "release" }, seen );
    }

    [Fact]
    public void CameraStaysInBoundsAndZoomLimits()
    {
        OpenIssue();
        Engine.Run( 0.5f );
        // Holds at (100, 100), then drags up and to the right in 200 px steps to (1900, 1900).
        Press( 100, 100 );
        Engine.Run( 0.3f );
        for( int i = 1; i < 10; i++ )
        {
            Move( 100 + 200 * i, 100 + 200 * i );
        }
        // Dragging up and to the right pushes the camera down and to the left, where it stops
        // between 100 and 300 on both axes.
        Assert.InRange( Camera.main.transform.position.x, 100.0f, 300.0f );
        Assert.InRange( Camera.main.transform.position.y, 100.0f, 300.0f );
        // Then 24 moves back down and to the left, ending at (-2900, -2900), push the camera into
        // its far corner: 1970 to 2113 in x and 3057 to 3200 in y.
        for( int i = 1; i < 25; i++ )
        {
            Move( 1900 - 200 * i, 1900 - 200 * i );
        }
        Assert.InRange( Camera.main.transform.position.x, 1970.0f, 2113.0f );
        Assert.InRange( Camera.main.transform.position.y, 3057.0f, 3200.0f );

        // Spreading the fingers by 2000 px reaches the smallest size, 400. Closing them by 1000 px
        // twice gives 900 and then 1100, the largest size this test expects.
        Pinch( 2000 );
        Assert.Equal( 400.0f, Camera.main.orthographicSize );
        Pinch( -1000 );
        Assert.Equal( 900.0f, Camera.main.orthographicSize );
        Pinch( -1000 );
        Assert.Equal( 1100.0f, Camera.main.orthographicSize );
    }

    [Fact]
    public void PageSelectorDropsTheChoiceAboveItsBand()
    {
        OpenIssue();
        UIPageSelector selector = Find<UIPageSelector>( "PageSelector" );
        selector.OnPointerDown( Pointer( 850, 100 ) );
        // A drag to y 300 is above the band: no thumbnail scales up, and the release leaves the
        // reader on Page1.
        selector.OnDrag( Pointer( 900, 300 ) );
        Engine.Run( 0.1f );
        Assert.All( selector.GetComponentsInChildren<UIPreviewImage>(), p => Assert.Equal( 1.0f, p.transform.localScale.x ) );

        selector.OnPointerUp( Pointer( 900, 300 ) );
        Engine.Run( 0.1f );
        Assert.True( SceneIs( "Page1" ) );
    }

    [Fact]
    public void CarouselSlidesBothWays()
    {
        Player.Start();
        Swipe( 900, 800 );
        Engine.Run( 2.0f );
        // Swiping back the other way by the same 100 px returns Issue1 to the centre, within 1.5
        // units.
        Swipe( 800, 900 );
        Engine.Run( 2.0f );
        Assert.InRange( GameObject.Find( "Issue1" ).transform.localPosition.x, -1.5f, 1.5f );

        // Going forward, then a tap on the issue slid aside brings it back.
        Swipe( 900, 800 );
        Engine.Run( 2.0f );
        // The tap at x 640, left of centre, lands on the slid-aside Issue1, which brings it back
        // to the centre with Issue2 at 0.
        Tap( 640, 450 );
        Engine.Run( 2.0f );
        Assert.InRange( GameObject.Find( "Issue1" ).transform.localPosition.x, -1.5f, 1.5f );
        Assert.Equal( 0.0f, GameObject.Find( "Issue2" ).transform.localPosition.x );
    }

    [Fact]
    public void VerticalRevealPutsChildrenBack()
    {
        OpenIssue();
        // Page3 reveals vertically. 0.3 s in, the backdrop is still below y 450; after 0.5 s more,
        // it and the caption are back at the same rest positions as in the Page2 slide.
        GameManager.Instance.StartPage( "Page3" );
        Engine.Run( 0.3f );
        Assert.True( GameObject.Find( "Backdrop" ).transform.position.y < 450.0f );
        Engine.Run( 0.5f );
        Assert.Equal( new Vector3( 800, 450, 0 ), GameObject.Find( "Backdrop" ).transform.position );
        Assert.Equal( new Vector3( 0, -300, 0 ), GameObject.Find( "Caption" ).transform.localPosition );
    }

    [Fact]
    public void FindNodesDepthAndFindChildByName()
    {
        // Builds Root > A > B > C, each with a BoxCollider, every new node nested under the last
        // one.
        GameObject root = new GameObject( "Root" );
        root.AddComponent<BoxCollider>();
        Transform parent = root.transform;
        foreach( string name in new[] { "A", "B", "C" } )
        {
            GameObject child = new GameObject( name );
            child.AddComponent<BoxCollider>();
            child.transform.SetParent( parent );
            parent = child.transform;
        }

        // Depth counts levels below the root, and the root's own collider is not listed: 1 finds
        // A, 2 finds A and B, and -1 has no limit; the results come in depth order.
        foreach( (int depth, string[] found) in new[] { ( 1, new[] { "A" } ), ( 2, new[] { "A", "B" } ), ( -1, new[] { "A", "B", "C" } ) } )
        {
            List<BoxCollider> list = new List<BoxCollider>();
            Utilities.FindNodes( root.transform, list, depth );
            Assert.Equal( found, list.Select( c => c.name ) );
        }
        // FindChildByName searches all descendants and finds C three levels down, but does not
        // match the root itself and gives null for an unknown name.
        Assert.Same( parent, Utilities.FindChildByName( root.transform, "C" ) );
        Assert.Null( Utilities.FindChildByName( root.transform, "Root" ) );
        Assert.Null( Utilities.FindChildByName( root.transform, "D" ) );
    }
}
