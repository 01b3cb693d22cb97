// Stand-in for the Unity engine's player loop and scene manager: written for this project from what its
// scripts call, not Unity's code. Engine is the host's handle (Frame, Run, Reset), not Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> myRoots = new List<GameObject>();
        internal static List<Object> myDestroyQueue = new List<Object>();
        internal static Scene myActiveScene = new Scene( "" );
        internal static Scene myKeptScene = new Scene( "DontDestroyOnLoad" );
        internal static string mySceneToLoad;
        internal static bool myLoadingAsset;
        internal static int myFrame;
        internal static long myPhase;
        static Dictionary<(Type, string, bool), MethodInfo> myMethods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>
        /// Runs one frame of dt seconds, in Unity's order.
        /// </summary>
        public static void Frame( float dt )
        {
            myFrame++;
            Time.unscaledTime += dt;
            // Unlike Unity, deltaTime is not capped by a maximum step.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            // Unlike Unity, there is no FixedUpdate, physics step or rendering between these
            // phases.
            Phase( b => !b.myStarted && b.isActiveAndEnabled, b => { b.myStarted = true; Call( b, "Start" ); } );
            // Behaviours run in hierarchy order: roots in the order they became roots, and each
            // tree depth first. Unity gives no fixed order between scripts unless a script
            // execution order is set.
            Phase( b => b.myStarted && b.isActiveAndEnabled, b => Call( b, "Update" ) );
            Phase( b => true, b => Resume( b, false ) );
            Phase( b => b.myStarted && b.isActiveAndEnabled, b => Call( b, "LateUpdate" ) );
            Phase( b => true, b => Resume( b, true ) );

            foreach( Object o in myDestroyQueue.ToArray() )
            {
                Kill( o );
            }
            myDestroyQueue.Clear();

            if( mySceneToLoad != null )
            {
                foreach( GameObject root in myActiveScene.GetRootGameObjects() )
                {
                    Kill( root );
                }
                myActiveScene = new Scene( mySceneToLoad );
                mySceneToLoad = null;
                SceneManager.Loaded( myActiveScene );
            }
        }

        /// <summary>
        /// Runs frames of 1/30 s for the given seconds.
        /// </summary>
        public static void Run( float seconds )
        {
            for( int i = 0; i < (int)Math.Round( seconds * 30.0f ); i++ )
            {
                Frame( 1.0f / 30.0f );
            }
        }

        /// <summary>
        /// Destroys every object and scene, drops sceneLoaded handlers, zeroes time and input.
        /// </summary>
        public static void Reset()
        {
            foreach( GameObject root in myRoots.ToArray() )
            {
                Kill( root );
            }
            myDestroyQueue.Clear();
            mySceneToLoad = null;
            myActiveScene = new Scene( "" );
            SceneManager.Loaded( null );
            Time.time = Time.unscaledTime = Time.deltaTime = 0.0f;
            Time.timeScale = 1.0f;
            Input.Reset();
        }

        static void Phase( Func<MonoBehaviour, bool> due, Action<MonoBehaviour> run )
        {
            myPhase++;
            foreach( MonoBehaviour b in myRoots.ToArray().SelectMany( Tree ).SelectMany( go => go.myComponents ).OfType<MonoBehaviour>().ToArray() )
            {
                if( !b.myDestroyed && due( b ) )
                {
                    run( b );
                }
            }
        }

        // Runs the behaviour's due invokes and coroutines: null and WaitForSeconds yields resume in a
        // later frame, WaitForEndOfFrame ones at the end of the frame they yielded in.
        static void Resume( MonoBehaviour b, bool endOfFrame )
        {
            foreach( Routine r in b.myRoutines.ToArray() )
            {
                object wait = r.myIterator.Current;
                bool due = wait is WaitForEndOfFrame ? endOfFrame && r.myPhase < myPhase
                    : !endOfFrame && r.myFrame < myFrame && ( !( wait is WaitForSeconds ) || Time.time >= r.myUntil );
                if( due && b.myRoutines.Contains( r ) )
                {
                    Step( b, r );
                }
            }
            if( !endOfFrame )
            {
                foreach( var invoke in b.myInvokes.ToArray() )
                {
                    if( Time.time >= invoke.due && b.myInvokes.Remove( invoke ) )
                    {
                        Call( b, invoke.name );
                    }
                }
            }
        }

        internal static void Step( MonoBehaviour b, Routine r )
        {
            bool more;
            try
            {
                more = r.myIterator.MoveNext();
            }
            catch( Exception e )
            {
                Debug.Log( "Exception: " + e );
                more = false;
            }
            if( !more )
            {
                b.myRoutines.Remove( r );
                return;
            }
            r.myFrame = myFrame;
            r.myPhase = myPhase;
            if( r.myIterator.Current is WaitForSeconds wait )
            {
                r.myUntil = Time.time + wait.mySeconds;
            }
        }

        /// <summary>
        /// A message method by name, public or not, on the most derived class that declares one.
        /// </summary>
        internal static MethodInfo Method( Type type, string name, bool withArgument )
        {
            if( !myMethods.TryGetValue( ( type, name, withArgument ), out MethodInfo found ) )
            {
                for( Type t = type; found == null && t != typeof( MonoBehaviour ); t = t.BaseType )
                {
                    found = t.GetMethods( BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )
                        .FirstOrDefault( m => m.Name == name && m.GetParameters().Length == ( withArgument ? 1 : 0 ) );
                }
                myMethods[ ( type, name, withArgument ) ] = found;
            }
            return found;
        }

        // Calls a message; an exception is logged and the frame goes on, as in Unity.
        internal static void Call( MonoBehaviour b, string name, object value = null )
        {
            try
            {
                Method( b.GetType(), name, value != null )?.Invoke( b, value != null ? new[] { value } : null );
            }
            catch( TargetInvocationException e )
            {
                Debug.Log( "Exception: " + e.InnerException );
            }
        }

        // Wakes, enables or disables the behaviours under go to match whether they are active.
        internal static void Refresh( GameObject go )
        {
            foreach( MonoBehaviour b in go.myComponents.OfType<MonoBehaviour>().ToArray() )
            {
                Refresh( b );
            }
            foreach( GameObject child in go.myChildren.ToArray() )
            {
                Refresh( child );
            }
        }

        internal static void Refresh( MonoBehaviour b )
        {
            if( b.myDestroyed )
            {
                return;
            }
            if( b.gameObject.activeInHierarchy && !b.myAwoken )
            {
                b.myAwoken = true;
                Call( b, "Awake" );
            }
            if( b.isActiveAndEnabled != b.myOnEnabled )
            {
                b.myOnEnabled = !b.myOnEnabled;
                Call( b, b.myOnEnabled ? "OnEnable" : "OnDisable" );
            }
            if( !b.gameObject.activeInHierarchy )
            {
                b.myRoutines.Clear();
            }
        }

        internal static void Kill( Object o )
        {
            if( o.myDestroyed )
            {
                return;
            }
            if( o is GameObject go )
            {
                foreach( Component c in go.myComponents.ToArray() )
                {
                    Kill( c );
                }
                foreach( GameObject child in go.myChildren.ToArray() )
                {
                    Kill( child );
                }
                if( go.myParent != null )
                {
                    go.myParent.myChildren.Remove( go );
                }
                myRoots.Remove( go );
            }
            else if( o is MonoBehaviour b )
            {
                if( b.myOnEnabled )
                {
                    b.myOnEnabled = false;
                    Call( b, "OnDisable" );
                }
                if( b.myAwoken )
                {
                    Call( b, "OnDestroy" );
                }
                b.myRoutines.Clear();
                b.myInvokes.Clear();
            }
            o.myDestroyed = true;
            if( o is Component component && !( o is Transform ) )
            {
                component.gameObject.myComponents.Remove( component );
            }
        }

        internal static void SetParent( GameObject go, GameObject parent )
        {
            if( go.myParent != null )
            {
                go.myParent.myChildren.Remove( go );
            }
            else
            {
                myRoots.Remove( go );
            }
            go.myParent = parent;
            if( parent != null )
            {
                parent.myChildren.Add( go );
            }
            else
            {
                go.myScene = myActiveScene;
                myRoots.Add( go );
            }
        }

        internal static IEnumerable<GameObject> Tree( GameObject go ) => new[] { go }.Concat( go.myChildren.ToArray().SelectMany( Tree ) );

        // Components of the type on active objects of every scene, depth first.
        internal static IEnumerable<Component> Components( Type type ) =>
            myRoots.ToArray().SelectMany( Tree ).Where( go => go.activeInHierarchy ).SelectMany( go => go.myComponents ).Where( type.IsInstanceOfType );
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>( T0 arg0, T1 arg1 );
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        internal Scene( string name )
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects() => Engine.myRoots.Where( go => go.myScene == this ).ToArray();
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Loads at the end of the frame: the active scene's roots not kept on load are destroyed.
        /// </summary>
        public static void LoadScene( string sceneName ) => Engine.mySceneToLoad = sceneName;

        public static Scene GetActiveScene() => Engine.myActiveScene;

        // Raises sceneLoaded; null drops its handlers.
        internal static void Loaded( Scene scene )
        {
            if( scene == null )
            {
                sceneLoaded = null;
            }
            else
            {
                // Always reports Single. This LoadScene takes no mode, unlike Unity's, which can
                // also load a scene additively.
                sceneLoaded?.Invoke( scene, LoadSceneMode.Single );
            }
        }
    }
}
