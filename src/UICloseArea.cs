using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// In-game UI has quite a few elements and tons of super transparent backgrounds, it's nice to just use
/// a card whose PointerDown results in a close event for everything else.
/// </summary>
public class UICloseArea : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        // Make sure the user didn't drag off of this control
        if (eventData.pointerPressRaycast.gameObject != gameObject)
        {
            return;
        }

        Transform cur = transform;
        // Walks up the parents and closes only the nearest UIMenu.
        while (cur)
        {
            UIMenu menu = cur.GetComponent<UIMenu>();
            if (menu)
            {
                menu.Close();
                return;
            }
            
            cur = cur.parent;
        }
    }
}
