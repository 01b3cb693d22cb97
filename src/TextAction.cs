/*
 * Grows this object from zero scale to 2 while the action is Active, at 10 per second scaled by
 * playback, then moves to Wait. bForceComplete snaps the scale straight to 2. At 60 fps it takes
 * about twelve frames, and the final step can overshoot slightly.
 */
using UnityEngine;

public class TextAction : PanelAction {
    [HideInInspector]
    public string text     = "";

    float      myScale;
    const float TARGETSCALE = 2.0f;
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
                // After the snap the scale equals the target, so the check below also goes to
                // Wait; the two agree.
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
