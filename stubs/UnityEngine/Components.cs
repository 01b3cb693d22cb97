// Stand-in for Unity's built-in components (Camera, Physics and BoxCollider, Renderer, Animator,
// AudioSource, AudioClip, AudioMixer): written for this project from what its scripts call, not
// Unity's code. Nothing is drawn or heard: they keep and compute their state.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic, looking along +z: the screen centre is the camera's x,y and a world unit is
    /// Screen.height / (2 * orthographicSize) pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5.0f;

        public static Camera main => Engine.Components( typeof( Camera ) ).Cast<Camera>().FirstOrDefault( c => c.enabled );

        float PixelsPerUnit => Screen.height / ( 2.0f * orthographicSize );

        public Vector3 WorldToScreenPoint( Vector3 position )
        {
            Vector3 eye = transform.position;
            return new Vector3( ( position.x - eye.x ) * PixelsPerUnit + Screen.width / 2.0f, ( position.y - eye.y ) * PixelsPerUnit + Screen.height / 2.0f, position.z - eye.z );
        }

        public Vector3 ScreenToWorldPoint( Vector3 position )
        {
            Vector3 eye = transform.position;
            return new Vector3( ( position.x - Screen.width / 2.0f ) / PixelsPerUnit + eye.x, ( position.y - Screen.height / 2.0f ) / PixelsPerUnit + eye.y, position.z + eye.z );
        }

        public Ray ScreenPointToRay( Vector3 position )
        {
            Vector3 point = ScreenToWorldPoint( position );
            return new Ray( new Vector3( point.x, point.y, transform.position.z ), new Vector3( 0, 0, 1 ) );
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active box ahead along +z whose x-y box holds the ray's x,y.
        /// </summary>
        public static bool Raycast( Ray ray, out RaycastHit hitInfo )
        {
            BoxCollider hit = Engine.Components( typeof( BoxCollider ) ).Cast<BoxCollider>()
                .Select( b => ( box: b, at: b.transform.position + b.center ) )
                .Where( b => b.at.z >= ray.origin.z && Mathf.Abs( ray.origin.x - b.at.x ) <= b.box.size.x / 2 && Mathf.Abs( ray.origin.y - b.at.y ) <= b.box.size.y / 2 )
                .OrderBy( b => b.at.z ).Select( b => b.box ).FirstOrDefault();
            hitInfo = new RaycastHit { collider = hit };
            return hit != null;
        }
    }

    public class Renderer : Component
    {
        Material myMaterial;

        public Material material
        {
            get => myMaterial ??= new Material();
            set => myMaterial = value;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> myBools = new Dictionary<string, bool>();

        public void SetBool( string name, bool value ) => myBools[ name ] = value;

        public bool GetBool( string name ) => myBools.TryGetValue( name, out bool value ) && value;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps what it was told to play; lastOneShotClip and lastOneShotScale are the host's, not Unity API.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float myVolume = 1.0f;

        public AudioClip clip { get; set; }

        public float volume
        {
            get => myVolume;
            set => myVolume = value < 0.0f ? 0.0f : value > 1.0f ? 1.0f : value;
        }

        public float pitch { get; set; } = 1.0f;

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public AudioClip lastOneShotClip { get; private set; }

        public float lastOneShotScale { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot( AudioClip clip, float volumeScale )
        {
            lastOneShotClip = clip;
            lastOneShotScale = volumeScale;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> myValues = new Dictionary<string, float>();

        public bool SetFloat( string name, float value )
        {
            myValues[ name ] = value;
            return true;
        }

        public bool GetFloat( string name, out float value ) => myValues.TryGetValue( name, out value );
    }
}
