/*
 * Shakes the scene camera by repeatedly adding random x/y offsets to its local position, for
 * myShakeTime seconds of playback time. ProcessAction starts a coroutine on the first call and
 * counts the remaining time down while the action is Active. The coroutine stops once that time
 * runs out and sets the state to Wait, so the base countdown can complete the action. The offsets
 * add up and are never undone.
 */
using UnityEngine;
using System.Collections;

public class CameraShakeAction : PanelAction {
    [SerializeField]
    public float    myMagnitude = 20;
    [SerializeField]
    public float    myShakeTime = 0.5f;
    float           myLastMag;

    CameraController myCamera; 
    
    float            myRemainingTime;

    void Start ( ) {
        myCamera = (CameraController)FindObjectOfType( typeof( CameraController ) );        
    }

    public override bool ProcessAction ( bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed ) {
        if( bPlayerInput ) {
            return true;
        }

        if ( myCurrentState == eActionState.eStateNone ) {
            myRemainingTime = myShakeTime;
            // The base call below turns None into Active in the same frame, so the countdown
            // begins on the next call.
            StartCoroutine(ShakeCamera());
        } else if ( myCurrentState == eActionState.eStateActive ) {
            myRemainingTime -= Time.deltaTime * fPlaybackSpeed;
            if ( bForceComplete ) {
                // Zeroing the time ends the coroutine at its next check, which happens within
                // about 0.02 s.
                myRemainingTime = 0.0f;
            }
        }

        return base.ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed );
    }

    IEnumerator ShakeCamera ( ) {
        while( myRemainingTime > 0.0f ) {		    
		    yield return new WaitForSeconds(0.02f);
		
		    // Each tick moves the camera by up to ±myMagnitude on x and y, relative to wherever
		    // the previous ticks left it.
		    myCamera.transform.localPosition = myCamera.transform.localPosition + new Vector3(Random.Range(-myMagnitude,myMagnitude), Random.Range(-myMagnitude,myMagnitude), 0);	        
	    }
	    myCurrentState = eActionState.eStateWait;
    }
}
