using UnityEngine;

/// <summary>
/// Full-screen overlay that fades in until opaque, then fades out until complete. Pause holds it where it is. Each
/// frame it draws its image, a blank placeholder, with its current alpha.
/// </summary>
public class FadedOverlay : MonoBehaviour
{
    /// <summary>
    /// Seconds of one fade (in or out).
    /// </summary>
    public float _FadeTime = 0.5f;

    float m_alpha = 0f;
    bool m_fadeOut = false;
    bool m_paused = false;
    Texture m_image = null;

    /// <summary>
    /// Fully covers the screen.
    /// </summary>
    public bool opaque { get { return m_alpha >= 1f; } }

    /// <summary>
    /// Has faded out after being opaque.
    /// </summary>
    public bool complete { get { return m_fadeOut && m_alpha <= 0f; } }

    /// <summary>
    /// Jumps to opaque; the next updates fade it out.
    /// </summary>
    public void SetOpaque()
    {
        m_alpha = 1f;
        m_fadeOut = true;
    }

    void Awake()
    {
        m_image = new Texture2D(Screen.width, Screen.height);
        m_image.name = "Fade";
    }

    void LateUpdate()
    {
        Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_image, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color { a = m_alpha });
    }

    public void Pause()
    {
        m_paused = true;
    }

    public void Unpause()
    {
        m_paused = false;
    }

    /// <summary>
    /// Advances the fade by the real frame time.
    /// </summary>
    public void ManualUpdate()
    {
        if (m_paused)
            return;

        float step = _FadeTime > 0f ? App.realDeltaTime / _FadeTime : 1f;
        if (!m_fadeOut)
        {
            m_alpha = Mathf.Min(1f, m_alpha + step);
            if (m_alpha >= 1f)
                m_fadeOut = true;
        }
        else
        {
            m_alpha = Mathf.Max(0f, m_alpha - step);
        }
    }
}
