using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Panel is a base class for what would normally be
/// called a control in other applications but using 
/// that word in Unity is confusing.
/// 
/// Defines the outline for panels around their text
/// by including an outline script.
/// 
/// Processes the panel's custom action steps in 
/// sequence.
/// </summary>
public class Panel : MonoBehaviour {

    /// <summary>
    /// Filled in Awake with every PanelAction under this transform, in the order
    /// Utilities.FindNodes returns them; that order is the play order.
    /// </summary>
    List<PanelAction> myActions;
    int               myCurrentAction;
    float             myPanelDelay;

    void Awake ( ) {
        myCurrentAction = 0;

        myActions = new List<PanelAction>();
        
        // Each action is hidden until Process reaches it, so later actions stay invisible while
        // earlier ones play.
        Utilities.FindNodes<PanelAction>( transform, myActions );
        foreach( PanelAction pAction in myActions ) {
            pAction.gameObject.SetActive( false );
        }

        UnityEngine.UI.Outline lTextOutline = gameObject.AddComponent<UnityEngine.UI.Outline>();
        lTextOutline.effectColor = new Color( 0, 0, 0, 1.0f );
        lTextOutline.effectDistance = new Vector2( 2, -2 );

        // A Canvas without overrideSorting is removed, so this panel draws with its parent canvas;
        // one set to override sorting is kept.
        Canvas lCanvas = GetComponent<Canvas>();
        // YOU CAN NEVER BE TOO SURE IF YOU'RE SURE
        if( lCanvas != null && !lCanvas.overrideSorting ) {
            Destroy( lCanvas );
        }
    }

    /// <summary>
    /// Returns true while the panel is still playing. It runs one action per call and only moves on
    /// when that action's ProcessAction returns false.
    /// </summary>
    public bool Process ( bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed ) {
        if( myActions.Count > myCurrentAction ) {
            myActions[ myCurrentAction ].gameObject.SetActive( true );
            if ( !myActions[ myCurrentAction ].ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed ) ) {
                // if we're force completing, tack on a little extra time to make sure you can see the result
                // on big ol' projectors during the demo
                if ( bForceComplete && !bForceSkip ) {
                    // Keeps the panel alive for half a second of playback time once its actions
                    // finish under force-complete.
                    myPanelDelay = 0.5f;
                }
                myCurrentAction++;
            }
        } else {
            // done with actions
            myPanelDelay -= Time.deltaTime * fPlaybackSpeed;
            if ( myPanelDelay > 0.0f ) {
                return true;
            }
            return false;
        }

        return true;
    }

    public void OnDestroy() {
        myActions.Clear();
    }
}
