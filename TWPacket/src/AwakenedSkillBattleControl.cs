/*
 * Rebuilds a unit's two battle skill lists, designatedSkillList and designatedAdvancedSkillList,
 * for squad slots or for a dictionary of units. A rebuild that goes ahead first empties both
 * lists. It then feeds the unit's activated awakened skills, its added skills and, for slots, its
 * advanced skills one at a time through the three-argument fuk. That method wraps each source
 * skill in a new AwakenedSkillInstance and places it by comparing it with entries already in
 * designatedSkillList, so the order of the feeding loops decides which list a repeated skill lands
 * in.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;

using NordaZa;

/// <summary>
/// 武闘会の術師スキルリスト管理コントロール。
/// </summary>
public class AwakenedSkillBattleControl
{
    /// <summary>
    /// Empties both battle lists, so entries from an earlier rebuild are not kept; the rebuild
    /// methods below call this before adding anything.
    /// </summary>
    static public void fuk( TWUnitInstance unit )
    {
        // 基礎術師情報
        unit.designatedSkillList.Clear();
        // 術師情報
        unit.designatedAdvancedSkillList.Clear();
    }

    /// <summary>
    /// 呪文情報の追加設定。
    /// </summary>
    static public void fuk(
        TWUnitInstance unit ,
        GarsaTo.AwakenedSkill awakenedSkill ,
        AwakenedSkillInstance.CREATE_TYPE createType
    )
    {
        // Read once on entry; only the first activeSkillNum entries of designatedSkillList are
        // compared, whatever the list's real length.
        int _skillTotalCount = unit.activeSkillNum;

        bool is_add_basic = false;
        
        // 術師からの好意。
        AwakenedSkillInstance new_battle_active_skill = ScriptableObject.CreateInstance< AwakenedSkillInstance >();
        new_battle_active_skill.rsc_id = (int)awakenedSkill.__n4bf5122f344554c53bde2ebb;
        new_battle_active_skill.fym = createType;

        for( int i = 0 ; i < _skillTotalCount ; i++ )
        {
            AwakenedSkillInstance skill = unit.designatedSkillList[ i ];

            GarsaTo.AwakenedSkill skill_info = skill.qly;

            // 基礎術師スキルか調べる。
            if( skill_info.__n4bf5122f344554c53bde2ebb == awakenedSkill.__n4bf5122f344554c53bde2ebb )
            {
                // Example: with activeSkillNum 2 and entries whose __n4bf5122f344554c53bde2ebb
                // values are 5 and 7, a skill with 7 is added here. A skill with 9 finds no match
                // and is appended to designatedSkillList.
                unit.designatedAdvancedSkillList.Add( new_battle_active_skill );
                is_add_basic = true;
                break;
            }
        }

        if( is_add_basic == false )
        {
            unit.designatedSkillList.Add( new_battle_active_skill );
        }
    }

    /// <summary>
    /// 武闘会の術師設定を追加する用。
    /// </summary>
    static public void SetSquad( BattleSquadSlot[] slots )
    {
        foreach( BattleSquadSlot item in slots )
        {
            // Each slot is rebuilt on its own; a slot whose IsUnitDataPossible is false is left as
            // it was.
            fuk( item );
        }
    }

    /// <summary>
    /// 自らの味方の配列に武闘会の術師設定を追加する。
    /// 同じキャラクターが二人混載した場合、術師設定は同じ可能性がある。
    /// </summary>
    static public void fuk( Dictionary< long , TWUnitInstance > units )
    {
        // Uses SetActiveSkillFairyBuff, which has no qii check and skips the lbn entries that fuk(slot) adds.
        foreach( var item in units.Values )
        {
            SetActiveSkillFairyBuff( item );
        }
    }

    /// <summary>
    /// Same rebuild as fuk(BattleSquadSlot) but without the advanced-skill loop, so units rebuilt
    /// this way get no CREATE_TYPE.OTHER entries.
    /// </summary>
    static public void SetActiveSkillFairyBuff( TWUnitInstance unit )
    {
        // バトル用の術師情報をクリアする。
        fuk( unit );

        // 術師スキルの合計数。
        int _skillTotalCount = unit.total_awakened_skill_num;

        // 基礎術師スキルのスキル合計数。
        int _basicSkillTotalCount = unit.awakenedSkillList_Count;

        // 術師スキルを登録し続ける。
        for( int i = 0 ; i < _skillTotalCount ; i++ )
        {
            GarsaTo.AwakenedSkill skill = unit.GetAwakenedSkill( i );

            // Inactive awakened skills are skipped, while every added skill in the later loop is
            // fed with no activation check.
            if( unit.IsActivatedSkill( i ) == false )
                continue;

            // 術師からの好意。
            fuk( unit , skill , AwakenedSkillInstance.CREATE_TYPE.FROM_BATTLESQUAD_SELF );
        }

        for( int i = 0 ; i < _basicSkillTotalCount ; i++ )
        {
            // 術師からの好意。
            fuk( unit , unit.GetAddedAwakenedSkill( i ) , AwakenedSkillInstance.CREATE_TYPE.FROM_BATTLESQUAD_OTHER );
        }
    }

    /// <summary>
    /// 武闘会の術師設定を追加する用。
    /// </summary>
    static public void fuk( BattleSquadSlot slot )
    {
        // Returns before clearing, so a slot without usable unit data keeps whatever lists it
        // already had.
        if( slot.IsUnitDataPossible == false )
            return;

        TWUnitInstance tw_unit = slot.unitInstance;

        // バトル用の術師情報をクリアする。
        fuk( tw_unit );

        // 術師スキルの合計数。
        int _skillTotalCount = tw_unit.total_awakened_skill_num;


        // 基礎術師スキルのスキル合計数。
        int _basicSkillTotalCount = tw_unit.awakenedSkillList_Count;

        // 秘密術師スキルのスキル合計数。
        int _secretSkillTotalCount = tw_unit.advancedSkillList_Count;
        
        // 術師スキルを登録し続ける。
        for( int i = 0 ; i < _skillTotalCount ; i++ )
        {
            GarsaTo.AwakenedSkill skill = tw_unit.GetAwakenedSkill( i );

            if( tw_unit.IsActivatedSkill( i ) == false )
                continue;

            // 術師からの好意。
            fuk( tw_unit , skill , AwakenedSkillInstance.CREATE_TYPE.FROM_BATTLESQUAD_SELF );
        }

        // Advanced skills go in after the activated ones and before the added ones; because each
        // call checks designatedSkillList, this order decides where a repeated skill is placed.
        for( int i = 0 ; i < _secretSkillTotalCount ; i++ )
        {
            // 術師からの好意。
            fuk( tw_unit , tw_unit.GetAdvancedSkill( i ) , AwakenedSkillInstance.CREATE_TYPE.OTHER );
        }

        for( int i = 0 ; i < _basicSkillTotalCount ; i++ )
        {
            // 術師からの好意。
            fuk( tw_unit , tw_unit.GetAddedAwakenedSkill( i ) , AwakenedSkillInstance.CREATE_TYPE.FROM_BATTLESQUAD_OTHER );
        }
    }
}
