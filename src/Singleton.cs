using UnityEngine;

/// <summary>
/// A generic singleton. Note that this is a valid singleton even without DontDestroyOnLoad. It's
/// all about if it's the *only* one of a component type in the scene and the user needs to know if
/// that's expected before using this base class. If it doesn't exist, it creates one to match your
/// expectations and keep the user from CROAKing with null component refs.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T instance;
    protected bool preferNewInstance;
    
    /// <summary>
    /// Uses the existing instance or finds one in the scene; if there is none, it creates a
    /// persistent object. Awake on the new component assigns instance.
    /// </summary>
    public static T Instance {
        get {
            if (instance == null) {
                instance = (T) FindObjectOfType(typeof(T));
                if (instance == null) {
                    GameObject singleton = new GameObject();
                    T newT = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                    singleton.name = "" + newT.GetType() + "(Singleton)";
                }    
            }
            return instance;
        }
    }

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or instance is never registered and
    /// duplicates are never removed.
    /// </summary>
    protected virtual void Awake() {
        if (instance == null) {
            instance = this as T;
        }

        // Keeps the first instance unless preferNewInstance is set; either way the losing
        // component is destroyed, not its GameObject.
        if (instance != null && instance != this) {
            if (preferNewInstance) {
                Destroy(instance);
                instance = this as T;
            } else {
                Destroy(this);
            }
        }
        
    }
}
