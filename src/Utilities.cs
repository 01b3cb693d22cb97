/*
 * Static helpers that search a transform tree by component or by name, and give the ratio of a
 * canvas reference resolution to the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Utilities : MonoBehaviour {
    public static void FindNodes<T>(Transform root, List<T> list, int maxDepth = -1)
    {
        if (root == null || list == null)
        {
            Debug.Log("Attempt to search null object. :(");
            return;
        }

        // maxDepth 1 checks direct children only, while the default -1 never reaches zero and
        // searches the whole tree.
        maxDepth--;

        foreach (Transform t in root)
        {
            if (t.gameObject.GetComponent<T>() != null)
            {
                list.Add(t.GetComponent<T>());
            }

            if (maxDepth != 0)
            {
                FindNodes<T>(t, list, maxDepth);
            }
        }
    }

    public static Vector2 ScreenScale(GameObject canvasScaler)
    {
        if(canvasScaler)
        {
            // Example: a 1920×1080 reference on a 3840×2160 screen gives (0.5, 0.5).
            return new Vector2(canvasScaler.GetComponent<CanvasScaler>().referenceResolution.x/ Screen.width, 
                canvasScaler.GetComponent<CanvasScaler>().referenceResolution.y / Screen.height);
        }

        return Vector2.one;
    }

    public static Transform FindChildByName(Transform root, string name)
    {
        // Searches depth-first and returns the first match in child order; the root itself is
        // never compared.
        foreach (Transform t in root)
        {
            if (t.name == name)
            {
                return t;
            }

            Transform potentialResult = FindChildByName(t, name);
            if (potentialResult != null)
            {
                return potentialResult;
            }
        }
        return null;
    }
}
