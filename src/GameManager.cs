/*
 * Global game-state singleton. Awake keeps the screen on, subscribes to scene loads, accesses the
 * MenuManager and InputManager singletons, and instantiates the PageManager, AudioManager and
 * SoundGlobals prefabs as its children. It tracks pause through Time.timeScale and whether the
 * main menu is showing. MainMenuLoaded sets the menu flag, and any later scene load clears it.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

// This is the game mode, which is a singleton for gameplay that globally manages systems.
public class GameManager : Singleton<GameManager>
{
    public bool myTraceActions = false;

    bool myPaused = false;
    bool myIsInMenu = false;
    string myCurrentScene = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        myPaused = false;

        // Make sure we know when a new scene is loaded.
        SceneManager.sceneLoaded += SceneLoaded;

        // Initialize the manager prefabs
        MenuManager mm = MenuManager.Instance;
        InputManager im = InputManager.Instance;

        GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/PageManager"));
        // Each prefab becomes a child of this object and is destroyed along with it.
        go.transform.SetParent( transform );

        go = (GameObject)Instantiate (Resources.Load ("Prefabs/AudioManager"));
        go.transform.SetParent( transform );

        go = (GameObject)Instantiate (Resources.Load ("Prefabs/SoundGlobals"));
        go.transform.SetParent( transform );
    }

    public static float Round( float value, int digits )
    {
        // Rounds to a number of decimal places: Round(3.14159f, 2) computes round(314.159) / 100 =
        // 3.14.
        float mult = Mathf.Pow( 10.0f, digits );
        return Mathf.Round( value * mult ) / mult;
    }


    public bool IsInMenu()
    {
        return myIsInMenu;
    }

    public void MainMenuLoaded()
    {
        MenuManager.Instance.Show( false );
        AudioManager.Instance.StopAmbient( 0.0f );
        AudioManager.Instance.StopMusic( 0.0f );
        myIsInMenu = true;
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene( "MainMenu" );
        // LoadScene completes on a later frame, so the unpause is already in effect when the menu
        // scene arrives.
        SetPaused( false );
    }

    public void SceneLoaded( Scene scene, LoadSceneMode mode )
    {
        myCurrentScene = scene.name;
        // Every scene load clears the menu flag, the menu included, so MainMenuLoaded has to run
        // after the load to set it again.
        myIsInMenu = false;
    }

    public bool GetPaused()
    {
        return myPaused;
    }

    public void SetPaused( bool on )
    {
        myPaused = on;

        if( on )
        {
            // A time scale of 0 makes Time.deltaTime 0, so movement driven by it stops.
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    public void StartPage( string page )
    {
        SceneManager.LoadScene( page ); 
        MenuManager.Instance.Show( true );
        MenuManager.Instance.Pause( false );  
        SetPaused( false );
    }
}
