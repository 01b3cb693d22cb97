/*
 * Moves the scene's CameraController toward this object's x and y while the action is Active,
 * using one of three styles, then hands off to the base wait countdown. The first call only lets
 * the base class switch the state from None to Active, so movement starts on the second call.
 * Swoop covers a share of the remaining distance each frame, Pan moves a fixed step, and Instant
 * snaps. Swoop and Pan both detect arrival by comparing this frame's distance with the last one,
 * kept in myLastMag.
 */
using UnityEngine;

/// <summary>
/// Moves the camera to the action's GameObject's position. Also has a few
/// movement types.
/// </summary>
public class CameraMoveAction : PanelAction {
    [SerializeField]
    public eCameraStyle myCameraStyle;
    public enum eCameraStyle { Swoop, Pan, Instant };
    [SerializeField]
    public float        mySpeed = 2.0f;
    /// <summary>
    /// Distance to the target on the previous frame. Infinity means there was no previous frame, so
    /// the first frame of a move can never count as finished.
    /// </summary>
    float               myLastMag;

    /// <summary>
    /// A CameraController must be in the scene by Start, because ProcessAction uses it without a
    /// null check.
    /// </summary>
    CameraController    myCamera; 

    void Start ( ) {
        myCamera = (CameraController)FindObjectOfType( typeof( CameraController ) );
        myLastMag = Mathf.Infinity;
    }

    public override bool ProcessAction ( bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed ) {
        if( bPlayerInput ) {
            return true;
        }

        if ( myCurrentState == eActionState.eStateActive ) {
            Vector3 vTargetPos = transform.position;
            // The target z is always one unit behind the camera's current z, so the distance never
            // reaches zero. That is why finishing is judged by the change in distance rather than
            // by arrival.
            vTargetPos = new Vector3( vTargetPos.x, vTargetPos.y, myCamera.transform.position.z - 1.0f );
            Vector3 v = vTargetPos - myCamera.transform.position;
            float fMag = Vector3.Magnitude(v);
            v.Normalize();

            float fAlmostEqual = Mathf.Abs(fMag - myLastMag);
            bool bDone = false;

            if ( bForceComplete ) {
                // This overwrites the serialized field itself, so the speed stays at 20 for any
                // later run of this component.
                mySpeed = 20.0f;
            }

            if ( myCameraStyle == eCameraStyle.Swoop ) {
                // The step scales with the remaining distance. For example, with fMag 10,
                // deltaTime 0.02, speed 2 and playback 1, the camera moves 0.4 units, and each
                // later step is smaller.
                myCamera.transform.position = myCamera.transform.position + v * fMag * Time.deltaTime * mySpeed * fPlaybackSpeed;
                // Swoop finishes once the distance shrinks by less than one unit between frames.
                if ( fAlmostEqual < 1.0f ) {
                    bDone = true;
                }
            } else if ( myCameraStyle == eCameraStyle.Pan ) {
                // Fixed speed: 100 × 0.02 × 2 gives 4 units per frame at a 0.02 deltaTime and the
                // default speed.
                myCamera.transform.position = myCamera.transform.position + v * 100.0f * Time.deltaTime * mySpeed * fPlaybackSpeed;
                // always at least one frame
                if ( fMag >= myLastMag )  {
                    bDone = true;
                }
            } else if ( myCameraStyle == eCameraStyle.Instant ) {
                myCamera.transform.position = vTargetPos;
                bDone = true;
            }

            myLastMag = fMag;
            if ( bDone ) {
                myCurrentState = eActionState.eStateWait;
                // Reset so that the next time this action runs, its first frame again compares
                // against infinity.
                myLastMag = Mathf.Infinity;
            }
        }
        return base.ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed );
    }
}
