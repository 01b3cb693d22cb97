/*
 * Drives page playback. Taps, holds and swipes arrive as EventManager events; each Update runs the
 * current Panel through Process until it returns false, then moves on to the next. A hold or swipe
 * sets myPlayerOverride, which stops playback until the next scene load resets it. SceneLoaded
 * resets the per-page state, and the panels themselves are gathered in the first Update after it.
 * PageChangeRequired asks GameManager for the neighbouring page, or for the main menu after the
 * last one. SetPageList must be called before pages load, since the page index comes from that
 * list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Plays the current page's panels in order, hands taps to them, and turns pages.
/// </summary>
public class PageManager : Singleton<PageManager>
{
    public enum ePageDirection { NONE = 0, NEXT, PREVIOUS }

    public bool myPlayerOverride;
    public float myPlaybackSpeed = 1.0f;

    List<string> myPageList = new List<string>();
    List<Panel> myPanels;
    Scene myScene;
    /// <summary>
    /// -1 while not on a listed page; Update does nothing then.
    /// </summary>
    int myPageIndex = -1;
    int myCurrentPanel;
    /// <summary>
    /// The panel last traced. It is -1 after a load, so the first panel gets logged.
    /// </summary>
    int myStartedPanel;
    bool myActionRequiresInput;
    bool myTapped;
    bool myForceComplete;
    bool myForceSkip;
    bool myShowFinished;

    protected override void Awake()
    {
        base.Awake();
        EventManager.Instance.AddListener<TapEvent>( OnTapEvent );
        EventManager.Instance.AddListener<HoldEvent>( OnHoldEvent );
        EventManager.Instance.AddListener<SwipeEvent>( OnSwipeEvent );
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void Start()
    {
        // Same mapping as UIOptions.OnPlaybackSliderChanged.
        myPlaybackSpeed = 0.5f + Singleton<PersistentData>.Instance.GetFloat( UIOptions.PLAYBACK_SPEED, 0.5f );
    }

    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<TapEvent>( OnTapEvent );
        EventManager.Instance.RemoveListener<HoldEvent>( OnHoldEvent );
        EventManager.Instance.RemoveListener<SwipeEvent>( OnSwipeEvent );
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public void SetPageList( List<string> pages )
    {
        myPageList = pages;
    }

    void SceneLoaded( Scene scene, LoadSceneMode mode )
    {
        // The main menu is no page: -1.
        myPageIndex = myPageList.IndexOf( scene.name );
        myScene = scene;
        myPanels = null;
        myCurrentPanel = 0;
        myStartedPanel = -1;
        myPlayerOverride = false;
        myActionRequiresInput = false;
        myTapped = false;
        // A page turned back to plays finished at once.
        myForceComplete = myShowFinished;
        myForceSkip = myShowFinished;
        myShowFinished = false;
    }

    void Update()
    {
        // The tap is taken and cleared before the early returns, so a tap during an override or
        // after the last panel is dropped, not held for later.
        bool bTapped = myTapped;
        myTapped = false;

        if( myPageIndex < 0 || myPlayerOverride )
        {
            return;
        }

        // Gathered here, as the scene's objects may be built after SceneLoaded.
        if( myPanels == null )
        {
            myPanels = new List<Panel>();
            foreach( GameObject root in myScene.GetRootGameObjects() )
            {
                Utilities.FindNodes( root.transform, myPanels, 1 );
            }
        }

        if( myCurrentPanel >= myPanels.Count )
        {
            return;
        }

        // A tap answers an action that asks for one, else it hurries the panel until it ends.
        bool bPlayerInput = bTapped && myActionRequiresInput;
        if( bTapped && !myActionRequiresInput )
        {
            // Stays set until the panel ends, so one tap hurries the whole remaining panel.
            myForceComplete = true;
        }

        if( myStartedPanel != myCurrentPanel && Singleton<GameManager>.Instance.myTraceActions )
        {
            Debug.Log( myScene.name + ": " + myPanels[ myCurrentPanel ].name );
        }
        myStartedPanel = myCurrentPanel;

        if( !myPanels[ myCurrentPanel ].Process( bPlayerInput, myForceComplete, myForceSkip, myPlaybackSpeed ) )
        {
            myCurrentPanel++;
            // Goes back to the skip flag after each panel. On a normal page that is false; on a
            // page turned back to it stays true, so every panel finishes at once.
            myForceComplete = myForceSkip;
        }
    }

    public void OnTapEvent( TapEvent eventData )
    {
        myTapped = true;
    }

    public void OnHoldEvent( HoldEvent eventData )
    {
        if( eventData.myStarted )
        {
            PlayerOverride();
        }
    }

    public void OnSwipeEvent( SwipeEvent eventData )
    {
        PlayerOverride();
    }

    /// <summary>
    /// Hands the page to the CameraController, which pans or turns the swipe into PageChangeRequired.
    /// </summary>
    public void PlayerOverride()
    {
        myPlayerOverride = true;
    }

    public void ActionRequiresInput( bool on )
    {
        myActionRequiresInput = on;
    }

    public void PageChangeRequired( ePageDirection dir )
    {
        if( dir == ePageDirection.NEXT )
        {
            if( myPageIndex + 1 < myPageList.Count )
            {
                // SceneLoaded finds the index by name, so if a name appears twice in the list, the
                // first occurrence is used.
                Singleton<GameManager>.Instance.StartPage( myPageList[ myPageIndex + 1 ] );
            }
            else
            {
                Singleton<GameManager>.Instance.LoadMainMenu();
            }
        }
        else if( dir == ePageDirection.PREVIOUS && myPageIndex > 0 )
        {
            // Set before StartPage so that the new page's SceneLoaded copies it into the force
            // flags.
            myShowFinished = true;
            Singleton<GameManager>.Instance.StartPage( myPageList[ myPageIndex - 1 ] );
        }
    }
}
