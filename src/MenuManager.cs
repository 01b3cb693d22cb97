/*
 * A singleton that makes sure an EventSystem exists and owns the in-game UI. On Awake it creates
 * an EventSystem with a StandaloneInputModule if the scene has none. It also instantiates the
 * UIInGame prefab from Resources when no UI is assigned. Show, Pause and SetPageList forward to
 * that UI. Pause and SetPageList do nothing while it is missing, but Show has no such check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton class that lets you easily display menus based on organized
/// levels.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
    public UIInGame myInGameUI;

    protected override void Awake()
    {
        base.Awake();
        // Open EventSystem.
        EventSystem eventSystem = FindObjectOfType<EventSystem>();
        if (!eventSystem)
        {
            GameObject obj = new GameObject();
            obj.name = "EventSystem";

            eventSystem = obj.AddComponent<EventSystem>();
            obj.AddComponent<StandaloneInputModule>();

            // Parenting the EventSystem to the manager ties its lifetime to the manager's object.
            obj.transform.parent = transform;
        }

        if (myInGameUI == null)
        {
            LoadInGameUI();
        }
    }
    
    public void LoadInGameUI()
    {
        if (myInGameUI == null)
        {
            myInGameUI = Instantiate(Resources.Load<UIInGame>("UI/InGameUI"));
            // Parented to the manager, so the UI lives and dies with it.
            myInGameUI.transform.parent = transform;
        }
    }

    public void Show( bool on ) {
        myInGameUI.gameObject.SetActive( on );
    }

    public void Pause( bool on ) {
        if ( myInGameUI ) {
            myInGameUI.Pause( on );
        }
    }

    public void SetPageList( List<string> pages ) {
        if ( myInGameUI ) {
            myInGameUI.SetPageList( pages );
        }
    }
}
