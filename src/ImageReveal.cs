/*
 * Animates a UI Image into view over myRevealTime seconds. FADE raises alpha from 0 toward 1. The
 * slide types start the object myOffset units left of, or below, its start and move it back.
 * During a slide, children are shifted the opposite way in local space, so with unit scale they
 * keep their place while the parent moves. Start sets the first pose, Update steps the fraction
 * remaining/revealTime down to 0, and afterwards the rest positions are reapplied every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ImageReveal : MonoBehaviour 
{
    public enum eAnimType
    {
        FADE = 0,
        SLIDE_HORIZONTAL = 1,
        SLIDE_VERTICAL = 2,
        NONE = 3,
    }

    public eAnimType myRevealType;
    public float myRevealTime = 0.5f;
    public float myOffset = 2000.0f;

    private float myRemainingTime = 0.0f;
    private Vector3 origPosition;
    private List<Vector3> childOrigPosition;
    private Color origColor;

    // Use this for initialization
    void Start () 
    {
        // Starting at full time makes the fraction equal 1, the fully hidden pose.
        myRemainingTime = myRevealTime;
        origPosition = transform.localPosition;
        childOrigPosition = new List<Vector3>();
        // An Image component is needed for every type, since its color is read here whatever
        // myRevealType is.
        origColor = GetComponent<Image>().color;

        if( myRevealType == eAnimType.SLIDE_HORIZONTAL )
        {
            // With offset 2000 and a time of 0.5, the object starts 2000 units left; after 0.25
            // seconds it is 1000 units left.
            transform.localPosition = origPosition + new Vector3( -myOffset * ( myRemainingTime / myRevealTime ), 0.0f, 0.0f );
            foreach( Transform child in transform )
            {
                childOrigPosition.Add( child.localPosition );
            }
        }
        
        if( myRevealType == eAnimType.SLIDE_VERTICAL )
        {
            transform.localPosition = origPosition + new Vector3( 0.0f, -myOffset * ( myRemainingTime / myRevealTime ), 0.0f );
            foreach( Transform child in transform )
            {
                childOrigPosition.Add( child.localPosition );
            }
        }
        else if( myRevealType == eAnimType.FADE )
        {
            // Alpha starts at 0 and rises toward 1; the original alpha is not used.
            GetComponent<Image>().color = new Color( origColor.r, origColor.g, origColor.b, 1.0f - myRemainingTime / myRevealTime );
        }
    }
    
    // Update is called once per frame
    void Update () 
    {
        if( myRemainingTime > 0.0f )
        {
            // The remaining time can drop below zero on the last step, so the fraction goes
            // slightly negative and the slide passes the origin for one frame before the else
            // branch snaps it back.
            myRemainingTime -= Time.deltaTime;

            if( myRevealType == eAnimType.SLIDE_HORIZONTAL )
            {
                transform.localPosition = origPosition + new Vector3( -myOffset * ( myRemainingTime / myRevealTime ), 0.0f, 0.0f );
                int index = 0;
                foreach( Transform child in transform )
                {
                    // Add some account for the printer paper effect
                    child.localPosition = childOrigPosition[ index ] - new Vector3( -myOffset * ( myRemainingTime / myRevealTime ), 0.0f, 0.0f );
                    ++index;
                }
            }

            if( myRevealType == eAnimType.SLIDE_VERTICAL )
            {
                transform.localPosition = origPosition + new Vector3( 0.0f, -myOffset * ( myRemainingTime / myRevealTime ), 0.0f );
                int index = 0;
                foreach( Transform child in transform )
                {
                    // Add some account for the printer paper effect
                    child.localPosition = childOrigPosition[ index ] - new Vector3( 0.0f, -myOffset * ( myRemainingTime / myRevealTime ), 0.0f );
                    ++index;
                }
            }
            else if( myRevealType == eAnimType.FADE )
            {
               GetComponent<Image>().color = new Color( origColor.r, origColor.g, origColor.b, 1.0f - myRemainingTime / myRevealTime );
            }
        }
        else
        {
            // Reapplied on every frame after the reveal, for fades too, so any other change to
            // this object's localPosition is overwritten.
            transform.localPosition = origPosition;
            int index = 0;
            // Children are matched to saved positions by order, so the set of children must not
            // change after Start.
            if( myRevealType == eAnimType.SLIDE_HORIZONTAL || myRevealType == eAnimType.SLIDE_VERTICAL )
            {
                foreach( Transform child in transform )
                {
                    child.localPosition = childOrigPosition[ index ];
                    ++index;
                }
            }
        }
    }
}
