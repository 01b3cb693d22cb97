/*
 * The in-game menu. It links the pause button and pause menu to GameManager's paused flag and
 * opens the options and page selector. Start copies the current pause state into the visuals.
 * ToggleActive flips the flag in GameManager and then redraws from what GameManager reports.
 * Options creates the options menu from Resources on first use and toggles it after that.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game UI - really the point of this demo. Allows for pages to be loaded, set play state,
/// change the reading speed, etc, as well as access layouts and options.
/// </summary>
public class UIInGame : UIMenu
{
	public UIPageSelector myPageSelector;

    public GameObject myPauseMenu;

    public UIOptions myOptionsMenu;

    public UnityEngine.UI.Image myPauseButton;
    public Sprite myPauseSprite;
    public Sprite myPlaySprite;

    void Start() {
        Pause( GameManager.Instance.GetPaused() );
    }

    public override void ToggleActive(){
        AudioManager.Instance.PlaySound( SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f );
        GameManager.Instance.SetPaused( !GameManager.Instance.GetPaused() );
        // Reads the flag back instead of using the local negation, so the UI matches whatever
        // GameManager stored.
        Pause( GameManager.Instance.GetPaused() );        
    }
    
    public void Pause( bool on ) {
        if ( on ) {
            myPauseMenu.gameObject.SetActive( true );
            // While paused the button shows the play sprite, because pressing it resumes.
            myPauseButton.sprite = myPlaySprite;
        } else {
            myPauseMenu.gameObject.SetActive( false );
            myPauseButton.sprite = myPauseSprite;
        }
    }

    public void SetPageList( List<string> pages ) {
        // Passes this menu's GameObject along with the page names.
        myPageSelector.SetPageList( pages, gameObject );
    }

    public void Options() {
        if ( myOptionsMenu == null ) {
            myOptionsMenu = Instantiate( Resources.Load<UIOptions>( "UI/OptionsUI" ) );
            // The button sound plays here only when the menu is created; later presses go through
            // ToggleActive.
            AudioManager.Instance.PlaySound( SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f );
        } else {
            myOptionsMenu.ToggleActive();
        }		
    }

    public void Quit() {
        AudioManager.Instance.PlaySound( SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f );
        GameManager.Instance.LoadMainMenu();
    }
}
