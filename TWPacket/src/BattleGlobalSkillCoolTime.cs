using UnityEngine;

/// <summary>
/// The delay after any active skill of one side before that side may use the next one
/// (GeneralData.BATTLE_GLOBAL_DELAY_TIME), run at the battle's speed.
/// </summary>
public class BattleGlobalSkillCoolTime
{
    public enum COOLTIME_STATE
    {
        READY,
        PLAYING,
        FINISHED,
    }

    private float m_delayTime;
    private float m_speed = 1f;
    private float m_elapsed;

    public COOLTIME_STATE state = COOLTIME_STATE.READY;

    /// <summary>Sets the delay and the speed it runs at; the cool time is ready.</summary>
    public void Setup(float delayTime, float speed)
    {
        m_delayTime = delayTime;
        m_speed = speed;
        m_elapsed = 0f;
        state = COOLTIME_STATE.READY;
    }

    /// <summary>Starts the delay after a skill.</summary>
    public void Begin()
    {
        m_elapsed = 0f;
        state = (m_delayTime > 0f) ? COOLTIME_STATE.PLAYING : COOLTIME_STATE.FINISHED;
    }

    /// <summary>The finish has been shown: ready again.</summary>
    public void SetReady()
    {
        state = COOLTIME_STATE.READY;
    }

    /// <summary>Per frame.</summary>
    public void Tick()
    {
        if (state != COOLTIME_STATE.PLAYING)
        {
            return;
        }
        m_elapsed += Time.deltaTime * m_speed;
        if (m_elapsed >= m_delayTime)
        {
            m_elapsed = m_delayTime;
            state = COOLTIME_STATE.FINISHED;
        }
    }

    /// <summary>How far the delay has run, 0 to 1.</summary>
    public float progress
    {
        get { return (m_delayTime > 0f) ? m_elapsed / m_delayTime : 1f; }
    }

    /// <summary>True while the delay runs, so no skill of this side may start.</summary>
    public bool isRunning
    {
        get { return state == COOLTIME_STATE.PLAYING; }
    }
}
