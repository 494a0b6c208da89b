using UnityEngine;

/// <summary>
/// Full-screen overlay that fades in until opaque, then fades out until complete. Pause holds it where it is.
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
