using UnityEngine;

/// <summary>
/// The battle's view state: the standby display shown while a pass waits for its units.
/// </summary>
public class BattleUI
{
    /// <summary>How long the standby display shows before it counts as finished.</summary>
    public const float STANDBY_SHOW_TIME = 0.5f;

    // When ShowStandbyUI started the display; below 0 while it is hidden.
    private float m_standbyShownTime = -1f;

    /// <summary>The standby display is hidden, or has shown for STANDBY_SHOW_TIME.</summary>
    public bool isStandbyFinish
    {
        get { return m_standbyShownTime < 0f || Time.time - m_standbyShownTime >= STANDBY_SHOW_TIME; }
    }

    /// <summary>Starts the standby display; while it shows, further calls keep it as it is.</summary>
    public void ShowStandbyUI()
    {
        if (m_standbyShownTime < 0f)
        {
            m_standbyShownTime = Time.time;
        }
    }

    public void HideStandbyUI()
    {
        m_standbyShownTime = -1f;
    }
}
