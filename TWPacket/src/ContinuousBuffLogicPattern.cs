/*
 * Maps each continuous-effect pattern to a static handler that turns one buff into
 * BattleDamageInfo entries appended to the caller's list. The table is built once in the static
 * constructor and shared by all callers, and Logic dispatches on the buff record's PATTERN. Most
 * handlers take m_value, or max HP for poison, times GetMagnification as a percentage and floor
 * the result. Bleed, poison, burn and frostbite also change HP directly through hp_change. The
 * time bomb and the last handler wait until the remaining count reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 連続バフ処理パターン
/// </summary>
public sealed class ContinuousBuffLogicPattern : MonoBehaviour {
	
	/// <summary>
	/// The list is passed by ref, and handlers only append to it.
	/// </summary>
	private delegate void BuffLogic(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list);
	private static Dictionary<GarsaTo.Pattern.PATTERN, BuffLogic> logicDic;

    static ContinuousBuffLogicPattern()
    {
        logicDic = new Dictionary<GarsaTo.Pattern.PATTERN, BuffLogic>();
        logicDic.Add(GarsaTo.Pattern.PATTERN.XFIELD_HP_CHANGE, BuffLogic_REGEN);    // 回復
        logicDic.Add(GarsaTo.Pattern.PATTERN.XFIELD_RELIVE_ALL, BuffLogic_REGEN_AND_IF_DIE_HALF_REVIVE); // 不屈（回復＆死ぬとHP50％で蘇生）
        logicDic.Add(GarsaTo.Pattern.PATTERN.BIND_BLEEDING, BuffLogic_BLEED);     // 出血
        logicDic.Add(GarsaTo.Pattern.PATTERN.BIND_POISON, BuffLogic_POISON);    // 毒
        logicDic.Add(GarsaTo.Pattern.PATTERN.BIND_BURN, BuffLogic_BURN);      // 火傷
        logicDic.Add(GarsaTo.Pattern.PATTERN.BIND_FREEZE, BuffLogic_FROSTBITE);   // 凍傷
        logicDic.Add(GarsaTo.Pattern.PATTERN.PARAMETASU_SKILL_DRAIN_FRONTLINE, BuffLogic_DEATH_SENTENCE);    // 分解の矢
        logicDic.Add(GarsaTo.Pattern.PATTERN.PARAMETASU_PLACE_BOMB, BuffLogic_TIME_BOMB);    // 爆発タイマー
        logicDic.Add(GarsaTo.Pattern.PATTERN.PARAMETASU_HEM_DIDENEX, BuffLogic_DIE_AFTER_BESSING);    // 解もう
    }

    public static void Logic(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // Only the nine patterns registered above can be dispatched; any other pattern makes the
        // dictionary indexer throw KeyNotFoundException before the null check.
        BuffLogic logic = logicDic[buff.m_buff.PATTERN];
        if (logic != null) { logic(slot, buff, ref degree_list); }
    }

    /// <summary>
    /// 回復
    /// </summary>
    private static void BuffLogic_REGEN(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));

        // 一括送りデータを作成し、加算
        // ダメージ情報入手
        BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
        // The amount is m_value scaled by GetMagnification as a percentage and floored. Example:
        // m_value 300 with magnification 25 gives 75.
        result_damage.SetDamage(
            damage,
            false,  // 物理or魔法
            false, false, true, true,
            false, true, true);
        degree_list.Add(result_damage);
    }

	/// <summary>
	/// 行動力回復 不屈 戦闘後決済
	/// </summary>
    private static void BuffLogic_REGEN_AND_IF_DIE_HALF_REVIVE(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));

        // 一括送りデータを作成し、加算
        // ダメージ情報入手
        BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
        // Builds the same entry, with the same flags, as BuffLogic_REGEN; nothing else happens in
        // this method.
        result_damage.SetDamage(
            damage,
            false,  // 物理or魔法
            false, false, true, true,
            false, true, true);
        degree_list.Add(result_damage);
	}

    /// <summary>
    /// 出血（物理）
    /// </summary>
    private static void BuffLogic_BLEED(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));

        // The entry is added only when hpZero returns false for this amount, but hp_change below
        // runs either way.
        if (ActiveSkillSys.hpZero(damage, slot) == false)
        {
            // 一括送りデータを作成し、加算
            // ダメージ情報入手
            BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
            result_damage.SetDamage(
                damage,
                false,  // 物理or魔法
                false, false, false, true,
                true, true, true);

            degree_list.Add(result_damage);


        }
        ActiveSkillSys.hp_change(damage, slot);

    }

    /// <summary>
    /// 毒
    /// </summary>
    private static void BuffLogic_POISON(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(slot.max_hp * (buff.GetMagnification() / 100));

        // Poison scales with the unit's max HP instead of m_value. Example: max_hp 1000 with
        // magnification 25 gives 250.
        if (ActiveSkillSys.hpZero(damage, slot) == false)
        {
            // ダメージ情報入手
            BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
            result_damage.SetDamage(
                damage,
                false,  // 物理or魔法
                false, false, false, true,
                true, true, true);

            // 一括送りデータを作成し、加算
            degree_list.Add(result_damage);
        }
        ActiveSkillSys.hp_change(damage, slot);

    }
    /// <summary>
    /// 火傷
    /// </summary>
    private static void BuffLogic_BURN(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));

        // Same flow as bleed: the entry depends on hpZero, and hp_change always runs.
        if (ActiveSkillSys.hpZero(damage, slot) == false)
        {
            // ダメージ情報入手
            BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
            result_damage.SetDamage(
                damage,
                false,  // 物理or魔法
                false, false, false, true,
                true, true, true);

            // 一括送りデータを作成し、加算
            degree_list.Add(result_damage);
        }
        ActiveSkillSys.hp_change(damage, slot);

    }
    /// <summary>
    /// 凍傷
    /// </summary>
    private static void BuffLogic_FROSTBITE(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));

        // Same flow as bleed and burn.
        if (ActiveSkillSys.hpZero(damage, slot) == false)
        {
            // ダメージ情報入手
            BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
            result_damage.SetDamage(
                damage,
                false,  // 物理or魔法
                false, false, false, true,
                true, true, true);

            // 一括送りデータを作成し、加算
            degree_list.Add(result_damage);
        }
        ActiveSkillSys.hp_change(damage, slot);

    }

    /// <summary>
    /// 分解の矢
    /// </summary>
    private static void BuffLogic_DEATH_SENTENCE(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        float total = buff.GetMagnification();
        int damage = 0;
        // A magnification of 100 or more deals twice the current health. Below that it deals a
        // truncated percentage of current health: 800 health at 25 gives 200.
        if (total >= 100.0f)
        {
            damage = slot.battleHealthPoint * 2;
        }
        else
        {
            damage = (int)((slot.battleHealthPoint * (float)total) / 100.0f);
        }

        // ダメージ情報入手
        BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
        result_damage.SetDamage(
            damage,
            false,  // 物理or魔法
            false, false, false, true,
            true, true, true);
        // 一括送りデータを作成し、加算
        degree_list.Add(result_damage);

        // The effect text is queued even when the amount is 0.
        slot.effctFont.AddEffectFont(GarsaTo.SkillInvocationProtocal.InvocationType.DamageFrontLineAndDrain);
    }

    /// <summary>
    /// 爆発タイマー
    /// </summary>
    private static void BuffLogic_TIME_BOMB(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // Nothing happens while more than one turn remains. Example: a count of 2 returns, while a
        // count of 1 or 0 deals the damage and shows the turn-end effect text.
        if (buff.m_duration.Count > 1) { return; }

        // ダメージ（小数点切り捨て）
        int damage = Mathf.FloorToInt(buff.m_value * (buff.GetMagnification() / 100));
        BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();
        result_damage.SetDamage(
            damage,
            false,  // 物理or魔法
            false, false, false, true,
            true, true, true);

        // 一括送りデータを作成し、加算
        degree_list.Add(result_damage);
        slot.effctFont.AddEffectFont(GarsaTo.SkillInvocationProtocal.InvocationType.DamageFrontLineTurnEnd);
    }

    /// <summary>
    /// 戦闘後決済
    /// </summary>
    private static void BuffLogic_DIE_AFTER_BESSING(BattleSquadSlot slot, BuffInstance buff, ref List<BattleDamageInfo> degree_list)
    {
        // 次ターン
        if (buff.m_duration.Count > 1) { return; }

        // Twice the current health, added only once the count is 1 or less, with the last
        // SetDamage flag false unlike the other handlers.
        int damage = slot.battleHealthPoint * 2;

        BattleDamageInfo result_damage = BattleDamageInfo.m_pool.GetNew();

        result_damage.SetDamage(
            damage,
            false,  // 物理or魔法
            false, false, false, true,
            true, true, false);
        // 一括送りデータを作成し、加算
        degree_list.Add(result_damage);
    }

}
