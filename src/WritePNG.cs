using UnityEngine;
using UnityEngine.SceneManagement;

public class WritePNG : MonoBehaviour {

    public RenderTexture renderTexture;

    public void Render()
    {
    }

    /// <summary>
    /// Path of the preview image for the active scene, matching the names UIPageSelector loads.
    /// </summary>
    public string GetPath()
    {
        string path = "Assets/Resources/UI/Previews/" + SceneManager.GetActiveScene().name + ".png";
        return path;
    }
}
