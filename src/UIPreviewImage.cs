/*
 * Holds the page name the page selector opens for this preview.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIPreviewImage : MonoBehaviour
{
    public string scene;
}
