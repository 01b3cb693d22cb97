/*
 * Lets the player drag, pinch-zoom and swipe the main camera while PageManager's myPlayerOverride
 * flag is set. Swipe and hold events from EventManager store state that Update reads each frame
 * through ManualOverride. A pending swipe ends the override and asks PageManager for a page
 * change. A hold with touch input moves the camera with the finger inside fixed world bounds.
 * Otherwise the camera eases back toward myTargetPos until it stops getting closer, then releases
 * the override. While the override is off, the camera's current position is kept as that target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    // Swipe detection values.
    private const int   MANUAL_SCROLL_MAX = 200;
    private const int   X_BOUNDARY = -100;
    private const int   Y_BOUNDARY = -100;
    private const int   SWIPE_MAX_V = 70;
    private const int   SWIPE_MIN_H = 400;
    private const float SWIPE_MAX_T = 0.27f;
    private const float OVERRIDE_DELAY = .17f;

    enum CameraState
    {
        Waiting = 0,
        OverrideStart,
        OverrideEnding,
        OverrideComplete,
    };

    private Vector3 myLastMousePos = Vector3.zero;
    private Vector3 myTargetPos = Vector3.zero;
    private CameraState myLastCameraState;
    private CameraState myCameraState;
    private PageManager.ePageDirection mySwipe;
    public float orthoZoomSpeed = 0.5f; 	// The rate of change of the orthographic size in orthographic mode.
    /// <summary>
    /// -1 marks that no distance to the target has been measured since the override began.
    /// </summary>
    private float myLastDeltaMag = -1.0f;
    /// <summary>
    /// Set from HoldEvent; touch input drags the camera only while this is true.
    /// </summary>
    private bool myHoldOccured;

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handlers stay registered while the
        // component is merely disabled.
        EventManager.Instance.AddListener<SwipeEvent>( OnSwipeEvent );
        EventManager.Instance.AddListener<HoldEvent>( OnHoldEvent );
    }

    // Update is called once per frame
    void Update () 
    {
        if( Singleton<PageManager>.Instance.myPlayerOverride )
        {
            ManualOverride( Singleton<InputManager>.Instance.PlayerTouch() );  
        }
        else
        {
            myCameraState = CameraState.Waiting;
            // Records where the camera rests, so a later override that ends without a swipe eases
            // back to this point.
            myTargetPos = transform.position;
        }

        if( myCameraState != myLastCameraState )
        {
            myLastCameraState = myCameraState;
        }
    }

    void ManualOverride( bool bPlayerInput )
    {
        if( myCameraState == CameraState.Waiting )
        {
            // The first overriding frame resets the ease distance and the previous pointer sample.
            InitCameraOverride();
        }

        var delta = GetFingerDelta();

        // Check for a pinch zoom first
        PinchZoom();

        // Check for a swipe
        if( mySwipe != PageManager.ePageDirection.NONE )
        {
            // The override ends on the swipe frame itself, and mySwipe is cleared so each swipe
            // event asks for only one page change.
            Singleton<PageManager>.Instance.myPlayerOverride = false;      
            Singleton<PageManager>.Instance.PageChangeRequired( mySwipe );
            mySwipe = PageManager.ePageDirection.NONE;
        }

        // Move camera directly over to position
        else if( bPlayerInput && myHoldOccured )
        {
            FollowFinger( delta );
        }
        else
        {
            myCameraState = CameraState.OverrideEnding;

            // Transition based on where they moved the camera.
            Vector3 instToTarget = myTargetPos - transform.position;

            // The camera moves only while the gap keeps shrinking; once a step fails to get
            // closer, control goes back to PageManager. At 60 frames per second a 50-unit gap
            // loses a sixth each frame, so 50 becomes about 41.7.
            if( instToTarget.magnitude < myLastDeltaMag || myLastDeltaMag == -1.0f)
            {
                myLastDeltaMag = instToTarget.magnitude;

                // Normalize so it does not try to overshoot.
                if( myLastDeltaMag < 1.0f )
                {
                    // Below one unit the vector is scaled up to length 1, so the last stretch
                    // moves at a constant 10 units per second.
                    instToTarget.Normalize();
                }

                transform.position += instToTarget * Time.deltaTime * 10.0f;
            }
            else
            {
                myCameraState = CameraState.OverrideComplete;
                Singleton<PageManager>.Instance.myPlayerOverride = false;
            }
        }
    }

    public void OnSwipeEvent( SwipeEvent eventData )
    {
        mySwipe = eventData.myDir;
    }

    public void OnHoldEvent( HoldEvent eventData )
    {
        // The pointer is sampled at both the start and the end of a hold, so the next delta is
        // measured from here rather than from an older point.
        myLastMousePos = Input.mousePosition;
        if( eventData.myStarted )
        {
            myHoldOccured = true;
        }
        else
        {
            myHoldOccured = false;
        }
    }

    private Vector3 GetFingerDelta()
    {
        Vector3 mousePos = Input.mousePosition;

        Vector3 delta = Vector3.zero;
        // Zero means no previous sample, so the first frame after InitCameraOverride gives no
        // movement; a pointer exactly at the screen origin reads the same way.
        if( myLastMousePos != Vector3.zero )
        {
            delta = mousePos - myLastMousePos;
        }
        myLastMousePos = mousePos;

        return delta;
    }

    private void InitCameraOverride()
    {
        myCameraState = CameraState.OverrideStart;
        myLastDeltaMag = -1.0f;
        myLastMousePos = Vector3.zero;
    }

    private void FollowFinger( Vector3 delta )
    {
        float speedScale = 1.0f;
        Singleton<PageManager>.Instance.PlayerOverride();

        // Limits one frame's drag to 200 pixels; for example, (300, 400), of length 500, becomes
        // (120, 160).
        if( Vector3.Magnitude( delta ) > MANUAL_SCROLL_MAX )
        {
            delta.Normalize();
            delta *= MANUAL_SCROLL_MAX;
        }

        // Move camera directly over to position
        Vector3 screenPos = Camera.main.WorldToScreenPoint( transform.position );
        // The camera's screen point moves opposite to the finger by 30 times the delta per second;
        // a 10-pixel drag at 60 fps moves it 5 pixels.
        float screenX = screenPos.x - delta.x * 30.0f * speedScale * Time.deltaTime;
		float screenY = screenPos.y - delta.y * 30.0f * speedScale * Time.deltaTime;

        // Each axis is checked on its own. A step that would take x below 100 or above 2113 (y
        // below 100 or above 3200) keeps that axis's old screen position, but only when heading
        // further out, so the camera can always move back in.
        if( Camera.main.ScreenToWorldPoint( new Vector3( screenX, 0.0f, 0.0f ) ).x < ( 100.0f ) && delta.x > 0.0f )
        {
            screenX = screenPos.x;
        }
        if( Camera.main.ScreenToWorldPoint( new Vector3( screenX, 0.0f, 0.0f ) ).x > ( 1003.0f + ( 1110.0f ) ) && delta.x < 0.0f )
        {
            screenX = screenPos.x;
        }

        if( Camera.main.ScreenToWorldPoint(  new Vector3( 0.0f, screenY, 0.0f ) ).y < ( 100.0f ) && delta.y > 0.0f )
        {
            screenY = screenPos.y;
        }
        if( Camera.main.ScreenToWorldPoint(  new Vector3( 0.0f, screenY, 0.0f ) ).y > ( 1430.0f + ( 1770.0f ) ) && delta.y < 0.0f  )
        {
            screenY = screenPos.y;
        }

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(  new Vector3( screenX, screenY, 0.0f) );
        transform.position = worldPos;
    }


    void OnDestroy()
    {
        EventManager.Instance.RemoveListener<SwipeEvent>( OnSwipeEvent );
        EventManager.Instance.RemoveListener<HoldEvent>( OnHoldEvent );         
    }

    private void PinchZoom() 
    {
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
         
            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            
            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            // Fingers moving 20 pixels closer give a difference of +20, so at the default speed of
            // 0.5 the size grows by 10 and the view zooms out.
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
            
            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            
            // ... change the orthographic size based on the change in distance between the touches.
            Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
            
            // Keep the orthographic size between 400 and 1100.
            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 400.0f);
            Camera.main.orthographicSize = Mathf.Min(Camera.main.orthographicSize, 1100.0f);
        }
    }
}
