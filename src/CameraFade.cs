using UnityEngine;

/// <summary>
/// After FadeOut, a black texture over the whole screen goes from clear to opaque in fadeDuration seconds.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public float fadeDuration = 1f;
    private Texture2D texture;
    private float start = -1f;

    public void FadeOut()
    {
        start = Time.time;
    }

    private void OnGUI()
    {
        if (start < 0f)
            return;
        if (texture == null)
        {
            texture = new Texture2D(1, 1);
            texture.SetPixel(0, 0, Color.black);
            texture.Apply();
        }
        Color color = GUI.color;
        GUI.depth = -100;
        GUI.color = new Color(1f, 1f, 1f, Mathf.Clamp01((Time.time - start) / fadeDuration));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
        GUI.color = color;
    }
}
