using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Event is an abstract class for defining structures that hold
/// data that is relevant to a given game event and can be passed with
/// the event.
/// </summary>
///
public abstract class Event
{
}

/// <summary>
/// EventManager is a class that allows pieces of code that
/// don't know about each other to communicate through a fully
/// decoupled system of events. Using EventManager 
/// you will be able to create code that can both post and receive events
/// without either piece of code having any knowledge of the
/// other.
/// 
/// There are 3 things required to make this work.
/// 
/// 1) Some object that represents the event that has occurred.
///     Use a subclass of Event to add members and/or functionality to this.
/// 
/// 2) A place where a "listener" can register to listen for the event.  
///     See the add/remove methods below.
/// 
/// 3) A piece of code that causes the event to be "sent".
///     See below "SendEvent"
/// 
/// Listeners are called immediately, in the order they were added,
/// from within the call to SendEvent.
/// </summary>

public class EventManager
{
    // The delegate used for event listeners.
    public delegate void EventListenerDelegate<T>( T data ) where T: Event;

    // A lookup from event TYPE to a list of delegates, which will be called when
    // an event of that type is received.
    private Dictionary< System.Type, object > eventListeners;

    /// <summary>
    /// Private so the lazily created Instance is the only manager.
    /// </summary>
    private EventManager()
    {
        // Create our maps
        eventListeners = new Dictionary< System.Type, object >();
    }

    static private EventManager instance = null;
    static public EventManager Instance
    {
        get
        {
            if( instance == null )
            {
                instance = new EventManager();
            }

            return instance;
        }
    }

    /// <summary>
    /// Sends a specific event object to all listeners of its type.
    /// </summary>

    public void SendEvent<T>( T eventObject ) where T: Event
    {
        // Iterates by index, so listeners added during dispatch are also called in the same send.
        List< EventListenerDelegate<T> > eventListenerList = GetEventListenerDelegateList<T>( typeof(T) );

        for( int i = 0; i < eventListenerList.Count; i++ )
        {
            EventListenerDelegate<T> listener = eventListenerList[ i ];
            listener( eventObject );

            // A listener that removed itself, or one before it, moved the rest down a place.
            if( i < eventListenerList.Count && eventListenerList[ i ] != listener )
            {
                i--;
            }
        }
    }

    /// <summary>
    /// Causes the event manager to listen for the specified event type.
    /// </summary>
    public void AddListener<T>( EventListenerDelegate<T> listener ) where T: Event
    {
        System.Type eventType = typeof(T);
        List< EventListenerDelegate<T> > eventListenerList = GetEventListenerDelegateList<T>( eventType );

        // A delegate already present is not added again, so one Remove undoes any number of Adds.
        if( eventListenerList.Contains( listener ) == false )
        {
            eventListenerList.Add( listener );
        }

        // The stored list is the same object, so this reassignment changes nothing.
        eventListeners[ eventType ] = eventListenerList;
    }

    public void RemoveListener<T>( EventListenerDelegate<T> listener ) where T: Event
    {
        System.Type eventType = typeof( T );
        List< EventListenerDelegate<T> > eventListenerList = GetEventListenerDelegateList<T>( eventType );

        eventListenerList.Remove( listener );

        eventListeners[ eventType ] = eventListenerList;
    }

    /// <summary>
    /// Creates and stores an empty list on first use, so sending or removing for an unknown type is
    /// harmless.
    /// </summary>
    private List< EventListenerDelegate<T> > GetEventListenerDelegateList<T>( System.Type eventType ) where T: Event
    {
        List< EventListenerDelegate<T> > eventListenerList;
        object lookupResult;

        if( eventListeners.TryGetValue( eventType, out lookupResult ) )
        {
            // Keys are the type T itself, so the cast always matches what was stored.
            eventListenerList = ( List< EventListenerDelegate<T> > )lookupResult;
        }
        else
        {
            eventListenerList = new List< EventListenerDelegate<T> >();
            eventListeners.Add( eventType, eventListenerList );
        }

        return eventListenerList;
    }
}
