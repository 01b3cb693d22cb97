// Stand-in for the Adobe Mobile analytics plug-in (com.adobe.mobile.ADBMobile): written for this
// project from what its scripts call, not Adobe's code. It sends nothing: each hit is one log line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.adobe.mobile
{
    public class ADBMobile
    {
        public static void TrackState( string state, Dictionary<string, object> cdata ) => Log( "TrackState", state, cdata );

        public static void TrackAction( string action, Dictionary<string, object> cdata ) => Log( "TrackAction", action, cdata );

        static void Log( string call, string name, Dictionary<string, object> cdata ) =>
            Debug.Log( "ADBMobile." + call + " " + name + " " + string.Join( ", ", cdata.Select( p => p.Key + "=" + p.Value ) ) );
    }
}
