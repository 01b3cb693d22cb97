using UnityEngine;

/// <summary>
/// Using a Material's texture, scrolls it. Simply create a Material that uses a seamless
/// texture, then use it with this script and a SkinnedMeshRenderer to make it scroll.
/// </summary>
public class ScrollUVs : MonoBehaviour
{
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );    
    public string  textureName     = "_MainTex";

    Vector2        uvOffset        = Vector2.zero;
    Material       myMaterial;
    
    /// <summary>
    /// Copies the material so scrolling affects only this Image and not every user of the shared
    /// material. The object must have an Image.
    /// </summary>
    void Awake ( ) {
        // export needs an image
        Material lNewMaterial = Instantiate( GetComponent<UnityEngine.UI.Image>().materialForRendering );
        GetComponent<UnityEngine.UI.Image>().material = lNewMaterial;
        myMaterial = lNewMaterial;
    }

    /// <summary>
    /// The copy belongs to this Image alone, so it goes with it.
    /// </summary>
    void OnDestroy ( ) {
        Destroy( myMaterial );
    }

    void LateUpdate()
    {        
        // The offset only advances while the object is active.
        if( gameObject.active ) {
            uvOffset += (uvAnimationRate * Time.deltaTime);
        }

        // Only do the offset if this material is visible at least one frame! Otherwise, jumpy!
        if ( GetComponent<UnityEngine.UI.Image>().enabled ) {
            GetComponent<UnityEngine.UI.Image>().materialForRendering.SetTextureOffset( textureName, uvOffset );
        }

        // A lot of URPs have issues with this. If off Canvas, can't have > 1 float... or set to float repeat or clamp
        // or GPUs don't know how to deal with it cause they're stupid.
        // It works fine in editor, but wacky things on iOS.
        if( uvOffset.x > 1.0f ) {
            uvOffset = new Vector2( uvOffset.x - 1.0f, uvOffset.y );
        }
        if ( uvOffset.y > 1.0f ) {
            uvOffset = new Vector2( uvOffset.x, uvOffset.y - 1.0f );
        }
	}	
}
