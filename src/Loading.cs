using UnityEngine;

/// <summary>
/// A loading screen shown while scenes load: each update draws its full-screen image, a blank placeholder named after
/// its look.
/// </summary>
public class Loading
{
    Texture m_image = null;

    /// <summary>
    /// Makes the image for the look named by the inspector's param.
    /// </summary>
    protected void SetImage(object look)
    {
        m_image = new Texture2D(Screen.width, Screen.height);
        m_image.name = "Loading_" + look;
    }

    public virtual void ManualUpdate()
    {
        Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_image, new Rect(0, 0, 1, 1), 0, 0, 0, 0);
    }

    public virtual void ManualDestroy()
    {
    }
}
