/*
 * Plays its clip once through AudioManager on the first Active frame. It then moves to Wait, so
 * myWaitTime decides when the action finishes, not the clip's length.
 */
using UnityEngine;

public class SoundAction : PanelAction {
    [SerializeField]
    AudioClip      mySound;
    [SerializeField]
    float          myVolume = 1.0f;

	public override bool ProcessAction(bool bPlayerInput, bool bForceComplete, bool bForceSkip, float fPlaybackSpeed)
	{
        if( bPlayerInput ) {
            return true;
        }

        if ( myCurrentState == eActionState.eStateActive ) {
            AudioManager.Instance.PlaySound( mySound, myVolume );            
            myCurrentState = eActionState.eStateWait;
        }

		return base.ProcessAction( bPlayerInput, bForceComplete, bForceSkip, fPlaybackSpeed );
    }
    
    /// <summary>
    /// Drops the clip reference when this component is destroyed.
    /// </summary>
    public void OnDestroy() {
        mySound = null;
    }
}
