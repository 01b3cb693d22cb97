using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maps each SoundType to a clip by the enum's position in mySoundList. The list order must
/// therefore match the enum, with BUTTON_PRESS at index 0.
/// </summary>
public class SoundGlobals : Singleton<SoundGlobals> {
    public List<AudioClip> mySoundList;

    public enum SoundType {
        BUTTON_PRESS,
        UI_TICK,
        INTERACT_BUTTON,
        PAGE_TAP,
    }

    public AudioClip Get( SoundType soundType ) {
        if ( mySoundList != null ) {
            // A list shorter than the enum throws here; only a null list yields null.
            return mySoundList[ (int)soundType ];
        }
        return null;
    }
}
