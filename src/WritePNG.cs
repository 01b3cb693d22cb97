/*
 * Writes renderTexture as a PNG named after the active scene, in the folder that previews load
 * from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WritePNG : MonoBehaviour {

    public RenderTexture renderTexture;

    public void Render()
    {
        // ReadPixels reads from the active render texture, so this must be set first.
        RenderTexture.active = renderTexture;
        Texture2D texture = new Texture2D( renderTexture.width, renderTexture.height, TextureFormat.RGB24, false );
        texture.ReadPixels( new Rect( 0, 0, renderTexture.width, renderTexture.height ), 0, 0 );
        texture.Apply();
        System.IO.File.WriteAllBytes( GetPath(), texture.EncodeToPNG() );
    }

    public string GetPath()
    {
        return "Assets/Resources/UI/Previews/" + SceneManager.GetActiveScene().name + ".png";
    }
}
