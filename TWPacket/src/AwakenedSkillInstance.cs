using UnityEngine;
using GarsaTo;

/// <summary>
/// One skill effect on a unit in battle; counts activations in fyi until fyj is reached, then marks
/// itself TIMEOVER.
/// </summary>
public class AwakenedSkillInstance : TWElementSO
{
    /// <summary>
    /// 削除の理由。
    /// </summary>
    public enum DURATION_STATE
    {
        NONE,
        /// <summary>
        /// 継続む。
        /// </summary>
        KEEP,
        /// <summary>
        /// 必要回数の発動と完了。
        /// </summary>
        TIMEOVER
    }

    /// <summary>
    /// リソースの作成の理由。
    /// </summary>
    public enum CREATE_TYPE
    {
        MYSELF,
        OTHER,
        FROM_BATTLESQUAD_SELF,
        FROM_BATTLESQUAD_OTHER,
        NONE // 지정된 스킬이 없음
    }

    public DURATION_STATE fyk;

    public GarsaTo.AwakenedSkill fyl = null;
    
    /// <summary>
    /// Loads fyl from rsc_id on first access and caches it; throws if the lookup returns null, so
    /// rsc_id must be set before this is read.
    /// </summary>
    public GarsaTo.AwakenedSkill qly
    {
        get
        {
            if( fyl == null )
            {
                fyl = AwakenedSkillSys.GetData( rsc_id );

                if( fyl == null )
                    throw new System.Exception();
            }

            return fyl;
        }
    }

    /// <summary>
    /// 術師のスキルリストに追加されたタイプを記録する。
    /// </summary>
    public CREATE_TYPE fym = CREATE_TYPE.MYSELF;


    /// <summary>
    /// 効果継続時間。
    /// </summary>
    public int fyj = 1;

    /// <summary>
    /// カウント。
    /// </summary>
    public int fyi;

    /// <summary>
    /// 増減値(１の時は100%使用時効果)。
    /// </summary>
    public float fyg;

    /// <summary>
    /// ターゲットに対面した時の％(１の時は100%…0だった場合は対面は無効)。
    /// </summary>
    public float fyh;

    /// <summary>
    /// 呪文タイプ生成。
    /// </summary>
    static public AwakenedSkillInstance fyo( int skillId )
    {
        int i = skillId;
        // fyj is left at its default of 1 unless the caller sets it, so the first fyo() call
        // expires the effect.
        AwakenedSkillInstance skill = AwakenedSkillInstance.CreateInstance<AwakenedSkillInstance >();

        skill.rsc_id = i;
        skill.fyi = 0;
        skill.fyk = AwakenedSkillInstance.DURATION_STATE.KEEP;

        return skill;
    }

    /// <summary>
    /// 発動毎で持続時間終端をカウント。
    /// </summary>
    public void fyo()
    {
        fyi++;

        // Equality, not >=: with fyj 3 the third call sets TIMEOVER; an fyj of 0 or less is never
        // matched, so that effect never times out.
        if( fyi == fyj )
        {
            fyk = AwakenedSkillInstance.DURATION_STATE.TIMEOVER;
        }
    }

    /// <summary>
    /// 呪文の発動。
    /// </summary>
    public void fyo( BattleSquadSlot slot )
    {
        // Reads through qly, so fyl is loaded from rsc_id on first use.
        int patternId = (int )qly.__n4bf5122f344554c53bde2ebb;
        
        GarsaTo.Pattern buffPattern = PatternSys.Get( patternId );

        slot.effctFont.AddEffectFont(
            buffPattern.animType ,
            buffPattern.text ,
            default( SkillInvocationProtocal.Timing )
        );
    }

    /// <summary>
    /// 呪文の消去。
    /// </summary>
    public void fyp( BattleSquadSlot slot )
    {
        // フォント商品のエフェクトを削除。
        slot.effctFont.StopEffectFont();
    }
}
