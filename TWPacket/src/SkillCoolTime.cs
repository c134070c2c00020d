using UnityEngine;

/// <summary>
/// The cool time of one active skill of a slot. A skill starts charged (WAIT: waiting to be used);
/// using it (Use) starts the charge again. The data holds no cool time of its own, so a skill
/// charges over the battle's global skill delay (GeneralData.BATTLE_GLOBAL_DELAY_TIME), at the
/// battle's speed.
/// </summary>
public class SkillCoolTime
{
    public enum COOLTIME_STATE
    {
        NONE,
        PLAYING,
        WAIT,
    }

    private float m_coolTime;
    private float m_elapsed;
    private bool m_shownReady;

    public COOLTIME_STATE coolTimeUpDateApplicationSquad = COOLTIME_STATE.NONE;

    /// <summary>Binds the cool time to a skill (null: the position holds no skill).</summary>
    public void Setup(GarsaTo.ActiveSkill skill)
    {
        m_coolTime = GeneralData.GetGeneralData().BATTLE_GLOBAL_DELAY_TIME;
        m_elapsed = m_coolTime;
        m_shownReady = false;
        coolTimeUpDateApplicationSquad = (skill != null) ? COOLTIME_STATE.WAIT : COOLTIME_STATE.NONE;
    }

    /// <summary>A skill is assigned to this position, so its timer runs.</summary>
    public bool IsSquadAssignTimer
    {
        get { return coolTimeUpDateApplicationSquad != COOLTIME_STATE.NONE; }
    }

    public bool IsSquadAssignOff
    {
        get { return coolTimeUpDateApplicationSquad == COOLTIME_STATE.NONE; }
    }

    /// <summary>Charged and waiting to be used.</summary>
    public bool IsCharged()
    {
        return coolTimeUpDateApplicationSquad == COOLTIME_STATE.WAIT;
    }

    /// <summary>Still charging.</summary>
    public bool IsCharging
    {
        get { return coolTimeUpDateApplicationSquad == COOLTIME_STATE.PLAYING; }
    }

    /// <summary>The skill is used: the charge starts again.</summary>
    public void Use()
    {
        if (IsSquadAssignOff)
        {
            return;
        }
        m_elapsed = 0f;
        m_shownReady = false;
        coolTimeUpDateApplicationSquad = (m_coolTime > 0f) ? COOLTIME_STATE.PLAYING : COOLTIME_STATE.WAIT;
    }

    /// <summary>Per frame while a skill is assigned: the charge runs on.</summary>
    public void CaptureCoolTimeUpdateTimerUsePhase()
    {
        if (coolTimeUpDateApplicationSquad != COOLTIME_STATE.PLAYING)
        {
            return;
        }
        float speed = (Battle.Instance != null) ? Battle.Instance.GetCurSpeedMultifly() : 1f;
        m_elapsed += Time.deltaTime * speed;
        if (m_elapsed >= m_coolTime)
        {
            m_elapsed = m_coolTime;
            coolTimeUpDateApplicationSquad = COOLTIME_STATE.WAIT;
        }
    }

    /// <summary>The ready state has been shown once; the charge gauge is done with.</summary>
    public void InstructorCaptureCoolTimeUpdateInitializeElements()
    {
        m_shownReady = true;
    }

    /// <summary>How full the charge is, 0 to 1.</summary>
    public float coolTimeUpDateShowHoldGage
    {
        get { return (m_coolTime > 0f) ? m_elapsed / m_coolTime : 1f; }
    }

    /// <summary>How much of the charge is still to run, 0 to 1 (0 once charged); the skill frame colours by it.</summary>
    public float coolTimeUpDateArrowControl
    {
        get { return (coolTimeUpDateApplicationSquad == COOLTIME_STATE.PLAYING) ? 1f - coolTimeUpDateShowHoldGage : 0f; }
    }
}
