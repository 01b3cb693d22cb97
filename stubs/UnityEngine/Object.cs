// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Transform and MonoBehaviour: written
// for this project from what its scripts call, not Unity's code. The lifecycle they run is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool myDestroyed;

        public virtual string name { get; set; }

        // Destroyed objects compare equal to null, as in Unity.
        public static bool operator ==( Object a, Object b )
        {
            bool aNull = a is null || a.myDestroyed;
            bool bNull = b is null || b.myDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
        }

        public static bool operator !=( Object a, Object b ) => !( a == b );

        public static implicit operator bool( Object o ) => o != null;

        public override bool Equals( object o ) => o is Object other ? this == other : o is null && this == null;

        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate( Object original )
        {
            if( original is Material material )
            {
                return new Material( material );
            }
            GameObject source = original as GameObject ?? ( (Component)original ).gameObject;
            // The clone is rebuilt from the JSON the original was built from, so changes made to
            // the original since it was loaded are not carried over, whereas Unity copies the
            // object as it currently stands.
            GameObject copy = Prefabs.Build( source.mySource, true );
            return original is GameObject ? copy : copy.GetComponent( original.GetType() );
        }

        public static T Instantiate<T>( T original ) where T : Object => (T)Instantiate( (Object)original );

        public static void Destroy( Object obj ) => Engine.myDestroyQueue.Add( obj );

        public static void DontDestroyOnLoad( Object target )
        {
            GameObject go = target as GameObject ?? ( (Component)target ).gameObject;
            go.myScene = Engine.myKeptScene;
        }

        public static Object FindObjectOfType( Type type ) => Engine.Components( type ).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType( typeof( T ) );
    }

    public sealed class GameObject : Object
    {
        internal List<Component> myComponents = new List<Component>();
        internal List<GameObject> myChildren = new List<GameObject>();
        internal GameObject myParent;
        internal Scene myScene;
        internal bool myAsset;
        internal bool myActiveSelf = true;
        internal System.Text.Json.JsonElement mySource;
        Transform myTransform;

        public GameObject() : this( "New Game Object" ) { }

        public GameObject( string name )
        {
            this.name = name;
            myAsset = Engine.myLoadingAsset;
            myTransform = new Transform { myGameObject = this };
            myComponents.Add( myTransform );
            if( !myAsset )
            {
                Engine.SetParent( this, null );
            }
        }

        public Transform transform => myTransform;

        public GameObject gameObject => this;

        public bool activeSelf => myActiveSelf;

        public bool activeInHierarchy => !myDestroyed && !myAsset && myActiveSelf && ( myParent == null || myParent.activeInHierarchy );

        public bool active => activeInHierarchy;

        public Scene scene => myParent == null ? myScene : myParent.scene;

        public void SetActive( bool value )
        {
            if( myActiveSelf != value )
            {
                myActiveSelf = value;
                Engine.Refresh( this );
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent( typeof( T ) );

        public Component AddComponent( Type type )
        {
            Component c = (Component)Activator.CreateInstance( type, true );
            c.myGameObject = this;
            if( c is Transform t )
            {
                // A RectTransform takes the Transform's place.
                t.localPosition = myTransform.localPosition;
                t.localScale = myTransform.localScale;
                myComponents[ myComponents.IndexOf( myTransform ) ] = t;
                myTransform = t;
                return t;
            }
            myComponents.Add( c );
            if( c is MonoBehaviour b )
            {
                Engine.Refresh( b );
            }
            return c;
        }

        public Component GetComponent( Type type ) => myComponents.FirstOrDefault( type.IsInstanceOfType );

        public T GetComponent<T>() => (T)(object)GetComponent( typeof( T ) );

        public T[] GetComponents<T>() => myComponents.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree( this ).Where( go => go.activeInHierarchy ).SelectMany( go => go.myComponents ).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched as well, unlike Unity's GetComponentInParent without
            // includeInactive, which skips components on inactive GameObjects.
            for( GameObject go = this; go != null; go = go.myParent )
            {
                T found = go.GetComponent<T>();
                if( found != null )
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage( string methodName, object value )
        {
            foreach( MonoBehaviour b in myComponents.OfType<MonoBehaviour>().ToArray() )
            {
                Engine.Call( b, methodName, value );
            }
        }

        /// <summary>
        /// A name containing slashes is compared as a whole name, whereas Unity's Find reads it as
        /// a path through the hierarchy.
        /// </summary>
        public static GameObject Find( string name ) =>
            Engine.myRoots.SelectMany( Engine.Tree ).FirstOrDefault( go => go.activeInHierarchy && go.name == name );
    }

    public class Component : Object
    {
        internal GameObject myGameObject;

        public GameObject gameObject => myGameObject;

        public Transform transform => myGameObject.transform;

        public override string name { get => myGameObject.name; set => myGameObject.name = value; }

        public T GetComponent<T>() => myGameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => myGameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => myGameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => myGameObject.GetComponentInParent<T>();
    }

    /// <summary>
    /// Position is the parent's position plus the local one: no rotation or hierarchy scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => gameObject.myParent?.transform;
            set => SetParent( value );
        }

        public void SetParent( Transform newParent )
        {
            Vector3 world = position;
            Engine.SetParent( gameObject, newParent?.gameObject );
            position = world;
        }

        public IEnumerator GetEnumerator() => gameObject.myChildren.Select( go => go.transform ).ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Only localPosition's x and y are used, and anchors and pivot play no part, whereas
            // Unity measures anchoredPosition from the anchor reference point.
            get => localPosition;
            set => localPosition = new Vector3( value.x, value.y, localPosition.z );
        }

        /// <summary>
        /// It only stores the value, whereas in Unity changing the pivot moves the rectangle around
        /// it.
        /// </summary>
        public Vector2 pivot { get; set; }
    }

    public class Behaviour : Component
    {
        bool myEnabled = true;

        public bool enabled
        {
            get => myEnabled;
            set
            {
                myEnabled = value;
                if( this is MonoBehaviour b )
                {
                    Engine.Refresh( b );
                }
            }
        }

        public bool isActiveAndEnabled => myEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool myAwoken;
        internal bool myOnEnabled;
        internal bool myStarted;
        internal List<Routine> myRoutines = new List<Routine>();
        internal List<(string name, float due)> myInvokes = new List<(string, float)>();

        public Coroutine StartCoroutine( IEnumerator routine ) => StartCoroutine( routine, null );

        public Coroutine StartCoroutine( string methodName, object value = null ) =>
            StartCoroutine( (IEnumerator)Engine.Method( GetType(), methodName, value != null ).Invoke( this, value != null ? new[] { value } : null ), methodName );

        Coroutine StartCoroutine( IEnumerator routine, string methodName )
        {
            Routine r = new Routine { myIterator = routine, myName = methodName };
            myRoutines.Add( r );
            Engine.Step( this, r );
            return new Coroutine();
        }

        public void StopCoroutine( string methodName ) => myRoutines.RemoveAll( r => r.myName == methodName );

        public void Invoke( string methodName, float time ) => myInvokes.Add( ( methodName, Time.time + time ) );

        public void CancelInvoke( string methodName ) => myInvokes.RemoveAll( i => i.name == methodName );
    }

    public class Coroutine
    {
    }

    internal class Routine
    {
        internal IEnumerator myIterator;
        internal string myName;
        internal int myFrame;
        internal long myPhase;
        internal float myUntil;
    }
}
