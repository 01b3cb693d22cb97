using UnityEngine;

/// <summary>
/// Turns mouse button 0 (a touch screen's first finger) into tap, hold and swipe events on a page.
/// </summary>
public class InputManager : Singleton<InputManager>
{
    // Swipe detection values.
    private const int   SWIPE_MAX_V = 70;
    private const int   SWIPE_MIN_H = 400;
    private const float SWIPE_MAX_T = 0.27f;
    private const float OVERRIDE_DELAY = .17f;

    private Vector3 myPressPos;
    private float myPressTime;
    private bool myHolding;

    void Update()
    {
        // The main menu reads its own input.
        if( GameManager.Instance.IsInMenu() )
        {
            return;
        }

        // Unscaled time, so input still works while paused.
        if( Input.GetMouseButtonDown( 0 ) )
        {
            myPressPos = Input.mousePosition;
            myPressTime = Time.unscaledTime;
            myHolding = false;
        }
        else if( PlayerTouch() && !myHolding && Time.unscaledTime - myPressTime > OVERRIDE_DELAY )
        {
            myHolding = true;
            EventManager.Instance.SendEvent( new HoldEvent( true ) );
        }

        if( Input.GetMouseButtonUp( 0 ) )
        {
            if( myHolding )
            {
                EventManager.Instance.SendEvent( new HoldEvent( false ) );
            }

            Vector3 move = Input.mousePosition - myPressPos;
            if( Time.unscaledTime - myPressTime <= SWIPE_MAX_T && Mathf.Abs( move.x ) >= SWIPE_MIN_H && Mathf.Abs( move.y ) <= SWIPE_MAX_V )
            {
                // A swipe to the left turns to the next page.
                EventManager.Instance.SendEvent( new SwipeEvent( move.x < 0.0f ? PageManager.ePageDirection.NEXT : PageManager.ePageDirection.PREVIOUS ) );
            }
            else if( !myHolding )
            {
                EventManager.Instance.SendEvent( new TapEvent() );
            }
            myHolding = false;
        }
    }

    public bool PlayerTouch()
    {
        return Input.GetMouseButton( 0 );
    }
}
