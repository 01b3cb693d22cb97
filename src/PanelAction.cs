using UnityEngine;

/// <summary>
/// Standard function should be to process the action and 
/// return if it has finished, but also deals with Player
/// Input and WaitTime. 
/// 
/// An easy way to add capabilities for Panels/Pages.
/// </summary>
public class PanelAction : MonoBehaviour {
    public enum       eActionState { eStateNone, eStateWait, eStateActive, eStateComplete };
    protected eActionState myCurrentState;

    [SerializeField]
    public float      myWaitTime    = 0.5f;
    protected float   myCurrentWaitTime;
    protected bool    myActive;

    /// <summary>
    /// Returns true while the action is still running. Player input always returns true here, so
    /// subclasses that ignore taps never finish on a tap.
    /// </summary>
    public virtual bool ProcessAction( bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed ) {
        if( bPlayerInput ) {
            return true;
        }

        // The first call starts the wait timer and moves to Active; subclasses switch to Wait when
        // their effect is done.
        if( myCurrentState == eActionState.eStateNone ) {
            myCurrentWaitTime = myWaitTime;
            myCurrentState = eActionState.eStateActive;
        }

        if( myCurrentState == eActionState.eStateWait ) {
            myCurrentWaitTime -= Time.deltaTime * fPlaybackSpeed;
            // With myWaitTime 0.5 and speed 1, completion comes half a second after the subclass
            // enters Wait, unless force-complete ends it at once.
            if( myCurrentWaitTime <= 0.0f || bForceComplete ) {
                myCurrentWaitTime = 0.0f;
                myCurrentState = eActionState.eStateComplete;
                myActive = false;
                return false;
            }
        }

        return true;
    }
}
