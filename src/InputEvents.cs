/*
 * Event payloads for EventManager: a tap carries no data, a swipe carries its page direction, and
 * a hold carries whether it started or ended.
 */
using UnityEngine;

public class TapEvent : Event 
{
} 

public class SwipeEvent : Event 
{
    public PageManager.ePageDirection myDir;

    public SwipeEvent( PageManager.ePageDirection dir )
    {
        myDir = dir;
    }
} 

public class HoldEvent : Event 
{
    public bool myStarted;

    public HoldEvent( bool started )
    {
        myStarted = started;
    }
}
