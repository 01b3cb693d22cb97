/*
 * A timed tap prompt. On the first call it tells PageManager that input is required. While Active,
 * it drains a TapTimer image over myTimer seconds; a tap before the time runs out counts as
 * success, otherwise it fails. Either outcome shows the matching child panel and drives it through
 * Panel.Process until that panel finishes, then moves to Wait. Shortly after the outcome,
 * ActionComplete tells PageManager that input is no longer required. Player input is handled here
 * instead of being returned early as in the other actions.
 */
using UnityEngine;

public class TapAction : PanelAction {
    Transform   mySuccess;
    Transform   myFail;

    UnityEngine.UI.Image myTapCenter;
    UnityEngine.UI.Image myTapTimer;

    /// <summary>
    /// Once set, these flags are never cleared by this class.
    /// </summary>
    bool        mybSuccess;
    bool        mybFail;
    
    float       myRemainingTime;

    /// <summary>
    /// Length of the tap window, in seconds.
    /// </summary>
    public  float myTimer = 4.0f;

    public void Start ( ) {       
        // Children named Success, Fail, TapTimer and Center must exist. Success and Fail each need
        // a Panel, and TapTimer needs a TapTimer component.
        mySuccess = Utilities.FindChildByName( transform, "Success" );
        mySuccess.gameObject.SetActive( false );

        myFail = Utilities.FindChildByName( transform, "Fail" );
        myFail.gameObject.SetActive( false );
        
        myTapTimer = Utilities.FindChildByName( transform, "TapTimer" ).GetComponent<UnityEngine.UI.Image>();
        myTapCenter = Utilities.FindChildByName( transform, "Center" ).GetComponent<UnityEngine.UI.Image>();
        myRemainingTime = myTimer;
    }

    public override bool ProcessAction(bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed)
	{
        if ( myCurrentState == eActionState.eStateNone ) {
            PageManager.Instance.ActionRequiresInput( true );
        } else if ( myCurrentState == eActionState.eStateActive ) {
            if( !mybFail && !mybSuccess ) {
                // Uses raw deltaTime, so playback speed and bForceComplete do not shorten the
                // window.
                myRemainingTime -= Time.deltaTime;

                // The fill is the fraction of time left: with myTimer 4, after one second it reads
                // 0.75.
                myTapTimer.fillAmount = myRemainingTime / myTimer;
                  
                if( bPlayerInput ) {
                    mybSuccess = true;
                    myTapTimer.enabled = false;
                    myTapTimer.gameObject.GetComponent<TapTimer>().Success();
                    AudioManager.Instance.PlaySound( SoundGlobals.SoundType.INTERACT_BUTTON, 1.0f );                    
                    Invoke( "ActionComplete", 0.10f );
                }

                // Checking !mybSuccess lets a tap on the very frame the time runs out still count
                // as success.
                if( !mybSuccess && myRemainingTime <= 0.0f ) {
                    mybFail = true;
                    myTapTimer.gameObject.GetComponent<TapTimer>().Fail();
                    Invoke( "ActionComplete", 0.10f );
                }
            }

            // Runs every frame after the outcome, driving the child panel until its Process
            // returns false.
            if( mybSuccess ) {
                mySuccess.gameObject.SetActive( true );
                if ( !mySuccess.GetComponent<Panel>().Process( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed ) ) {
                    myCurrentState = eActionState.eStateWait;
                }
                myTapCenter.gameObject.SetActive( false );
            } else if ( mybFail ) {
                myFail.gameObject.SetActive( true );
                if( !myFail.GetComponent<Panel>().Process( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed ) ) {
                    myCurrentState = eActionState.eStateWait;
                }
                myTapCenter.gameObject.SetActive( false );
            }
        }

        return base.ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed );
    }

    public void ActionComplete ( ) {
        PageManager.Instance.ActionRequiresInput( false );
    }
}
