using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Individual issue that was read and can be chosen from a previously experienced one.
/// MainMenu controls state.
/// 
/// Using this rather than a straight up button, to try and get around the limitations of everything being
/// clickable due to fingerwagging.
/// </summary>
public class UIIssue : MonoBehaviour {
	public string configValue;
	UIMainMenu myMenu;

    /// <summary>
    /// This class does not declare IPointerDownHandler, so the event system does not call this by
    /// itself. myMenu is never set here.
    /// </summary>
    public void OnPointerDown( PointerEventData eventData ) {
        myMenu.IssueSelected( this );
    }
}
