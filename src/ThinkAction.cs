/*
 * Grows this object from zero scale to 1 while the action is Active, at 10 per second scaled by
 * playback, then moves to Wait. bForceComplete snaps the scale straight to 1. Without forcing, it
 * takes about six frames at 60 fps.
 */
using UnityEngine;

public class ThinkAction : PanelAction {
    [HideInInspector]
    public string text     = "";

    float      myScale;
    const float TARGETSCALE = 1.0f;
	const float SCALERATE = 10.0f;

    void Start ( ) {
        myScale = 0.0f;
        transform.localScale = new Vector3( myScale, myScale, myScale );
    }

    public override bool ProcessAction ( bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed ) {
        if( bPlayerInput ) {
            return true;
        }

        if ( myCurrentState == eActionState.eStateActive ) {
            if ( bForceComplete ) {
                // After the snap the scale is no longer below the target, so the else branch below
                // keeps the Wait state.
                myScale = TARGETSCALE;
                transform.localScale = new Vector3( myScale, myScale, myScale );
                myCurrentState = eActionState.eStateWait;
            }

            if ( myScale < TARGETSCALE ) {
                myScale += Time.deltaTime * SCALERATE * fPlaybackSpeed;
                transform.localScale = new Vector3( myScale, myScale, myScale );
            } else {
                myCurrentState = eActionState.eStateWait;
            }
        }

        return base.ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed );
    }
}
