/*
 * Grows this object from zero scale to full size while the action is Active, then lets the base
 * wait run. At 10 units per second and 60 fps, the scale rises about 0.17 per frame and reaches 1
 * in six frames. The last step is not clamped, so the scale can end slightly above 1.
 */
using UnityEngine;

/// <summary>
/// Does a little elasic arc scale into place, to draw user attention to it.
/// </summary>
public class NarrationAction : PanelAction {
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
            // Unlike TextAction and ThinkAction, bForceComplete does not skip this growth.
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
