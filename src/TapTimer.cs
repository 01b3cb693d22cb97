/*
 * Holds the TimerSuccess and TimerFail markers under the tap timer. Both are hidden whenever the
 * object is enabled, and TapAction shows one through Success or Fail.
 */
using UnityEngine;

public class TapTimer : MonoBehaviour {
    Transform mySuccess;
    Transform myFail;

    /// <summary>
    /// The markers are looked up again on every enable, so re-enabling the object hides both.
    /// </summary>
    public void OnEnable ( ) {
        mySuccess = Utilities.FindChildByName( transform, "TimerSuccess" );
        myFail = Utilities.FindChildByName( transform, "TimerFail" );

        myFail.gameObject.SetActive( false );
        mySuccess.gameObject.SetActive( false );
    }

    public void Success ( ) {
        mySuccess.gameObject.SetActive( true );
    }

    public void Fail ( ) {
        myFail.gameObject.SetActive( true );
    }
}
