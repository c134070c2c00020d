/*
 * Prepares and runs the turn-end continuous buffs of one unit. Init empties everything, then for a
 * summoned unit queues each eligible buff into a pooled ContinuousBuffInstance, ending in READY or
 * STOP. ResultCalculate settles every queued instance and sets START, and IsReflectDamage is then
 * polled until no unit's damage display is running. ClearSetting or DamageCalc return the
 * instances to the pool, ending in STOP or NULL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MemoryManagement;
using GarsaTo;

/// <summary>
/// 連続バフ管理クライアント
/// ※バフ自体の管理はクライアント上では行わないように設計
//  ダメージ計算結果通知、バフの継続時間管理はサーバーに委ねる
/// </summary>
public class ContinuousBuffSys {

    public enum STATE : int {
        NULL  = 0,
        READY,    // 準備
        START,    // 開始しているか(Update中)
        STOP      // 停止している
    }
	
	/// <summary>
	/// Set only by Init, ResultCalculate, ClearSetting_ and DamageCalc.
	/// </summary>
	private STATE m_state;
	
	//------------------------------------------------------------------------------
	// プールサイト
	//------------------------------------------------------------------------------

	// ContinuousBuffInstance
	private MemoryManagement.ObjectPoolWithCollectiveReset<ContinuousBuffInstance> m_continuous_poolwcr = new MemoryManagement.ObjectPoolWithCollectiveReset<ContinuousBuffInstance>(16, __MyMethd_CBI_OnPoolItemNew, null);

	/// <summary>
	/// The static constructor sets this before any instance exists, so the pool field initializer
	/// receives the reset delegate and not null.
	/// </summary>
	private static System.Action<ContinuousBuffInstance> __MyMethd_CBI_OnPoolItemNew;

	static ContinuousBuffSys()
	{
		if(__MyMethd_CBI_OnPoolItemNew == null)
		{
			// Each reused instance loses its slot id and queued buffs.
			__MyMethd_CBI_OnPoolItemNew = (item)  => item.BuffBuferClear();
		}
	}
	//------------------------------------------------------------------------------
	//

	//継続バフインスタンス管理
	private List<ContinuousBuffInstance> m_continuous_buff_list = new List<ContinuousBuffInstance>();

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BattleSquadSlot slot){
		ContinuousBuffInstance instance;
		BuffInstance buff;

        // Clears and returns the previous instances first, so buffs from an earlier Init are never
        // settled twice.
        AllClear();
        // Non-summoned units queue nothing and leave the system in STOP.
        if (slot.IsSummoned)
        {
			for(int i = 0; i < slot.m_buff.list.Count; i++){
				buff = slot.m_buff.list[i];
				// A buff qualifies when its pattern is related to active skills or is one of the
				// three listed patterns, and its cycle is waiting for the end of the turn.
				if((BuffSys.IsActiveSkillRelatedBuff(buff.m_buff) ||
					(buff.m_buff.PATTERN == global::GarsaTo.Pattern.PATTERN.PARAMETASU_SKILL_DRAIN_FRONTLINE) ||
					(buff.m_buff.PATTERN == global::GarsaTo.Pattern.PATTERN.PARAMETASU_PLACE_BOMB) ||
					(buff.m_buff.PATTERN == global::GarsaTo.Pattern.PATTERN.PARAMETASU_HEM_DIDENEX)
					)&&
					buff.m_cycle.state == global::BuffCycle.CYCLE_STATE.ACTIVATION_AFTER_TURN
	                ){
					// Every match uses the same unit id, so the list holds at most one instance
					// after Init.
					instance = m_continuous_buff_list.Find(x => x.slot_id == slot.unitInstanceId);
					if(instance == null){
						instance = m_continuous_poolwcr.GetNew();
						m_continuous_buff_list.Add(instance);
					}
					instance.SetSlotId(slot.unitInstanceId);
					instance.Enqueue(buff);
				}
			}
        }
        if (IsEmpty == false)
        {
            m_state = STATE.READY;
        }
        else
        {
            m_state = STATE.STOP;
        }
	}
	
	/// <summary>
	/// クリア
	/// </summary>
	public void AllClear(){
		m_continuous_buff_list.Clear();
		// Returns all pooled instances at once; the list is cleared first so no entry points to a
		// reused instance.
		m_continuous_poolwcr.PoolAllObject();
	}
	
	/// <summary>
	/// 継続バフ実行情報が空かどうか？
	/// </summary>
	public bool IsEmpty {
		get {
            if (m_continuous_buff_list.Count == 0)
            {
                return true;
            }
			return false;
		}
	}

    public void ResultCalculate()
    {
        for (int i = 0; i < m_continuous_buff_list.Count; ++i)
        {
            ContinuousBuffInstance bi = m_continuous_buff_list[i];
            bi.ResultCalculateDamage();
        }
        // START is set even when the list is empty.
        m_state = STATE.START;
    }


    /// <summary>
    /// ダメージ反映中かどうか？
    /// </summary>
	public bool IsReflectDamage {
		get {
            bool ret = true;
            // True when no unit's damage display has started. An empty list or missing slots also
            // count as done.
            for (int i = 0; i < m_continuous_buff_list.Count; ++i)
            {
                ContinuousBuffInstance bi = m_continuous_buff_list[i];
                BattleSquadSlot slot = bi.slot;
                if (slot != null)
                {
                    if (slot.m_damage.IsStarted)
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }
	}

    /// <summary>
    /// 状態を取得
    /// </summary>
    public STATE state {
        get { return m_state; }
    }

    /// <summary>
    /// 通信エラー時のクリア処理
    /// </summary>
    public void ClearSetting()
    {
        ClearSetting_();
    }

    public void ClearSetting_()
    {
        m_state = STATE.STOP;
        AllClear();
    }

    public void DamageCalc()
    {
        // Unlike ClearSetting, this leaves the state at NULL instead of STOP.
        m_state = STATE.NULL;
        AllClear();
    }
}
