/*
 * Shows one arrow effect per locked squad slot after a delay, using only static state, so one
 * guide exists at a time. DoBackup must run first: it stores the parent transforms, delay, squad
 * and the count of locked slots. ApplyParents then enables the guide, creates that many arrows and
 * attaches arrow i to parents[i]. SetInitializeTimer starts the delay, and SetTimeLooping, called
 * repeatedly, shows the arrows once it expires. SetActiveCasting then hides arrows whose slot has
 * no actor or is shooting. SetFocusOut destroys everything and disables the guide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleSkillGuide
{
    const int maxParents = 5;
    const string rscPath = "Prefabs/UIEffect/Skill_guide";
    static readonly Vector3 posBase = new Vector3(-3000f, 0f, 0f);
    static List<GameObject> effects = new List<GameObject>();

    static BattleSquad squad;
    static Transform[] parents = null;
    static bool isEnable = false;
    static float progTime = 0f;
    static float endTime = 0f;
    static float durationTime = 0f;
    /// <summary>
    /// Starts true, so the timer can run before SetInitializeTimer is called.
    /// </summary>
    static bool isTimelooping = true;
    /// <summary>
    /// True means the arrows were last hidden through SetSkillGuideState(true).
    /// </summary>
    static bool isHideAll = true;

    static int i_ActiveSquadCount = 0;
    static float battleTimeScale = 0f;

    public static void DoBackup(Transform[] _parents, float _overTime, BattleSquad _squad, float _battleTimeScale)
    {
        parents = _parents;
        durationTime = _overTime;
        squad = _squad;

        // Only locked slots are counted, matching how SetActiveCasting walks the slots, so arrow i
        // belongs to the i-th locked slot.
        int count = 0;
        foreach (BattleSquadSlot slot in squad.squadSlots)
        {
            if (!slot.isLock)
                continue;

            count++;
        }

        i_ActiveSquadCount = count;
        battleTimeScale = _battleTimeScale;
    }

    public static void Initialize(int count)
    {
        effects.Clear();
        
        UnityEngine.Object prefab = Game.contents.Load(rscPath, typeof(GameObject));
        // If the prefab fails to load, the list stays empty and later loops over it do nothing.
        if (prefab != null)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(prefab);
                go.transform.parent = null;
                // New arrows sit at a far-off position with no parent until ApplyParents attaches
                // them.
                go.transform.localPosition = posBase;
                go.name = "touchArrow";
                effects.Add(go);
            }
        }
    }

    public static void Terminate()
    {
        for (int i = 0; i < effects.Count; ++i)
        {
            UnityEngine.Object.Destroy(effects[i]);
            effects[i] = null;
        }

        effects.Clear();
    }
    
    //! 스킬 가이드 On/Off
    public static void SetEnable(bool _isEnable)
    {
        isEnable = _isEnable;
    }

    //! 스킬 가이드 On/Off 상태.
    public static bool GetEnableState()
    {
        return isEnable;
    }
    
    //! 전대 화살표 보이기 활성화 상태 
    public static bool GetLoopState()
    {
        return isTimelooping;
    }

    //! 화살표 Renderer 활성화 상태 
    public static bool GetActiveState()
    {
        return isHideAll;
    }
    
    //! 스킬 가이드 부모 설정
    public static void ApplyParents()
    {
        isEnable = true;

        Initialize(i_ActiveSquadCount);

        for (int i = 0; i < effects.Count; ++i)
        {
            GameObject go = effects[i];
            // parents must hold at least as many entries as there are locked slots.
            go.transform.parent = parents[i];
            go.transform.localPosition = Vector3.zero;
        }
    }

    //! 스킬 가이드 On/Off
    public static void SetFocusOut()
    {
        if (!isEnable)
            return;

        Terminate();
        isEnable = false;
    }

    //! state
    public static void SetSkillGuideState(bool _states)
    {
        if (!isEnable)
            return;

        isHideAll = _states;

        // Passing true hides every arrow, and false shows every arrow.
        for (int i = 0; i < effects.Count; ++i)
            effects[i].SetActive(!_states);

        // 숨기기 요청시 타이머를 중단한다.
        if (isHideAll)
            StopTimer();
    }

    //! 누적시간을 중단합니다.
    public static void StopTimer()
    {
        isTimelooping = false;
    }

    //! 타이머를 초기화 합니다.
    public static void SetInitializeTimer()
    {
        if (!isEnable)
            return;

        progTime = Time.time;
        endTime = progTime + durationTime;
        isTimelooping = true;
    }

    //! 화살표 누적 시간 체크.
    public static void SetTimeLooping()
    {
        if (!isEnable)
            return;

        if (!isTimelooping)
            return;

        // Dividing by timeScale recovers real frame time, so the delay is counted in real seconds.
        // Example: durationTime 3 at Time.time 10 gives endTime 13, reached after about 3 real
        // seconds even at timeScale 0.5.
        progTime += Time.deltaTime / Time.timeScale;
        if (progTime > endTime)
        {
            // Shows all arrows first, so that SetActiveCasting can then hide the ones whose slot
            // should not show one.
            SetSkillGuideState(false);

            SetTimeScaleParticleEffects();
            SetActiveCasting();

            isTimelooping = false;
            progTime = 0.0f;
        }
    }

    //! 파티클 TimeScale 을 설정 합니다.
    public static void SetTimeScaleParticleEffects()
    {
        // Example: battleTimeScale 2 with Time.timeScale 1 gives playbackSpeed 2; at
        // Time.timeScale 0 the speed is left unchanged.
        float playBackSpeed = battleTimeScale / Time.timeScale;

        for (int i = 0; i < effects.Count; ++i)
        {
            if (effects[i] == null) continue;
            if (effects[i].activeSelf == false) continue;

            ParticleSystem[] particles = effects[i].GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                if (Time.timeScale > 0)
                    particle.playbackSpeed = playBackSpeed;
            }
        }
    }
    
    //! 화곽표 Renderer 활성 비활성 
    public static bool SetActiveEffect(int index)
    {
        if (!isEnable)
            return false;

        // Returns true only when this call turned a hidden arrow on.
        if (!effects[index].activeSelf)
        {
            effects[index].SetActive(true);
            return true;
        }

        return false;
    }

    //! 화살표 Renderer 활성 비활성
    public static void SetDeactiveEffect(int index)
    {
        if (!isEnable)
            return;

        if (effects[index].activeSelf)
        {
            effects[index].SetActive(false);
        }
    }

    //! 화살표 Renderer 비활성화시
    public static void SetActiveCasting()
    {
        int nIndex = 0;
        bool modified = false;

        // nIndex advances only on locked slots, so it stays aligned with the arrow order from
        // ApplyParents.
        foreach (var squadslot in squad.squadSlots)
        {
            if (!squadslot.isLock)
                continue;

            if (squadslot.unitActor == null || squadslot.unitActor.m_CS_InShooting)
            {
                SetDeactiveEffect(nIndex);
            }
            else
            {
                bool result = SetActiveEffect(nIndex);
                if (!modified && result) { modified = true; }
            }
            ++nIndex;
        }

        // When at least one arrow was newly shown, every visible arrow's particles are stopped and
        // played again, so all of them restart from the beginning.
        if (modified)
        {
            for (int i = 0; i < effects.Count; ++i)
            {
                if (effects[i].activeSelf == false) continue;
                ParticleSystem[] particles = effects[i].GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in particles)
                {
                    particle.Stop();
                    particle.Play();
                }
            }
        }
    }
}
