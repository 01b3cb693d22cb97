/*
 * Sends Adobe Mobile analytics calls for page states and user actions. Each call is tagged with
 * the same two context values, read from serialized fields set in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

using com.adobe.mobile;

public class ADBAnalytics : Singleton<ADBAnalytics>
{
    [SerializeField]
    private string appId;  

    [SerializeField]
    private string appName;  

    public void TrackState( string pagename )
    {
        // A new dictionary is built per call, so the two fixed keys are added only once and Add
        // never meets a duplicate.
        Dictionary<string, object> contextData = new Dictionary<string, object>();
        contextData.Add( "cd.appId", appId );
        contextData.Add( "cd.appName", appName );

        ADBMobile.TrackState( pagename, contextData );
    }

    public void TrackAction( string action )
    {
        Dictionary<string, object> contextData = new Dictionary<string, object>();
        contextData.Add( "cd.appId", appId );
        contextData.Add( "cd.appName", appName );

        ADBMobile.TrackAction( action, contextData );
    }
}
