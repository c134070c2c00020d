/*
 * Gathers, for one battle unit identified by a slot id, the buffs whose effect falls due at turn
 * end, and settles them in one pass. ResultCalculateDamage drains the queue. For a unit in the
 * ACTIVITY state it runs each buff's pattern logic into a shared damage list, hands that list to
 * the unit's damage with the caster, and returns the list to the pool. Every dequeued buff has its
 * cycle moved on, whether or not damage was applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 継続バフ情報クラス
/// </summary>
public class ContinuousBuffInstance {

	/// <summary>
	/// A value of 0 means no slot is set; BuffBuferClear restores it when the pool reuses this
	/// object.
	/// </summary>
	private long m_slot_id = 0;
	private Queue<BuffInstance> m_buff_queue = new Queue<BuffInstance>();
	private List<BattleDamageInfo> m_degree_list = new List<BattleDamageInfo>();

	public ContinuousBuffInstance(){
	}

	/// <summary>
	/// 対象のスロットを設定する
	/// </summary>
	public void SetSlotId(long entity_id){
		m_slot_id = entity_id;
	}

	/// <summary>
	/// 対象のスロットを取得
	/// </summary>
	public long slot_id {
		get { return m_slot_id; }
	}

	/// <summary>
	/// 対象のスロットを返す
	/// </summary>
	public BattleSquadSlot slot {
		// Resolved again through Battle on every read, so it can be null once the unit is gone.
		get { return Battle.GetSquadSlot(m_slot_id); }
	}

	/// <summary>
	/// 継承バフを追加する
	/// </summary>
	public void Enqueue(BuffInstance item){
		m_buff_queue.Enqueue(item);
	}

	/// <summary>
	/// 継承バフを取り出す
	/// </summary>
	private BuffInstance Dequeue(){
		if(m_buff_queue.Count > 0){
			return m_buff_queue.Dequeue();
		}
		return null;
	}
	/// <summary>
	/// バッファの情報を破棄する
	/// </summary>
	public void BuffBuferClear(){
		m_slot_id = 0;
		m_buff_queue.Clear();
	}

	/// <summary>
	/// ダメージ計算を行う
	/// </summary>
	public void ResultCalculateDamage()
    {
		// Returns any leftover entries to the pool before the list is refilled.
		BattleDamageInfo.ReturnToPool(m_degree_list);

		// アニメ再生検知用
		bool anim_play = false;

        // The queue is drained, so each enqueued buff is settled once per fill.
        while (m_buff_queue.Count > 0)
        {
            // バフ取得
            BuffInstance buff_instance = Dequeue();

            // キャスター取得
            BattleSquadSlot squad_slot = slot;
            // An inactive or missing unit skips the damage step, but the buff's cycle still
            // advances below.
            if (buff_instance != null)
            {
                // ダメージ計算
                if (squad_slot != null && squad_slot.status == BattleSquadSlot.STATUS_TYPE.ACTIVITY)
                {
                    ContinuousBuffLogicPattern.Logic(this.slot, buff_instance, ref m_degree_list);
                    // Bomb buffs also update the unit's placed-bomb injury from the buff record.
                    if(buff_instance.m_buff.PATTERN == global::GarsaTo.Pattern.PATTERN.PARAMETASU_PLACE_BOMB)
                    {
                        squad_slot.UpdateBuffPlaceInjure(buff_instance.m_buff);
                    }

					anim_play = true;

					// ダメージ列挙
                    this.slot.m_damage.AddDamage(false, m_degree_list, buff_instance.m_caster);

					// リリース
					BattleDamageInfo.ReturnToPool(m_degree_list);
				}

                // 状態異常は次ターン
                buff_instance.m_cycle.SetStateActivationTurnNext();
				// SetStateActivationTurnNext runs first, then SetStateActivationTurn, on every
				// dequeued buff.
				buff_instance.m_cycle.SetStateActivationTurn();
            }
        }
		// The HP bar is enabled once, and only if at least one buff was applied to an active unit.
		if(anim_play){
			//HPバーの更新を再生
			this.slot.m_damage.SetEnable = true;
		}
	}

	/// <summary>
	/// ダメージバッファが空かどうか？
	/// </summary>
	public bool IsBufferEmpty {
		get {
			if(m_buff_queue.Count == 0){
				return true;
			}
			return false;
		}
	}
}
