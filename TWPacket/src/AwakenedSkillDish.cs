/*
 * Keeps one battle slot's awakened-skill buffs in usableSkills, together with an
 * AwakenedSkillBattleInfo and a count of remaining targets. fwi(BattleSquadSlot) must run first:
 * it sets owner, which fwm and every total getter read and which is null until then. Buffs enter
 * through fwi(int,int,int), which refuses a second buff with the same id. They leave through
 * fwi(AwakenedSkillInstance), which also destroys them; rlp and the pattern overload remove
 * through it. fwn and fwo count down durations and drop expired buffs, and fye and fyf move the
 * checked-key count between battleInfo and remainingTargetCount.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;


/// <summary>
/// 術師皿。
/// ※注。
/// （作成課程）ユニット基礎情報→　バトルスロット管理情報に作成
/// （基礎術師スキル用）ユニット基礎情報→　発動Manager作成時に術師管理リストにコピー。
/// </summary>
public partial class AwakenedSkillDish
{
    /// <summary>
    /// 側の所有者（BattleSquadSlot型）
    /// </summary>
    BattleSquadSlot owner;

    /// <summary>
    /// 残っている期日管理リストの数。
    /// </summary>
    int remainingTargetCount;
    
    /// <summary>
    /// バトル用の術師情報。
    /// </summary>
    AwakenedSkillBattleInfo battleInfo = new AwakenedSkillBattleInfo();

    /// <summary>
    /// Returns the shared instance itself, so changes a caller makes are seen by this object's own
    /// methods.
    /// </summary>
    public AwakenedSkillBattleInfo fwi()
    {
        return battleInfo;
    }
    
    /// <summary>
    /// 術師が使用できるスキルの配列。
    /// </summary>
    public List <AwakenedSkillInstance> usableSkills = new List<AwakenedSkillInstance>();

    /// <summary>
    /// 武闘時ボランティア用術師情報。
    /// </summary>
    public List< NordaZa.Tuple<BattleSquadSlot , AwakenedSkillInstance > > fwf
        = new List< NordaZa.Tuple<BattleSquadSlot, AwakenedSkillInstance > >();
    
    /// <summary>
    /// 最初、左側キャラクターが使う用。
    /// </summary>
    public void fwi( BattleSquadSlot slot )
    {
        // The owner is stored before the reset, and both reset groups run, so a newly assigned
        // dish starts with cleared counters, target, key lists, offense mark and used patterns.
        owner = slot;

        // 自上から降り注がれる、術師からの好意を管理する。
        fwl( true , true );
    }

    /// <summary>
    /// バトル用情報を初めからにする: resetTurn clears the counters, the target and the lists (fvc),
    /// resetUse the offense flag and the used patterns (fve).
    /// </summary>
    void fwl( bool resetTurn , bool resetUse )
    {
        // resetTurn maps to the broad fvc() reset, which does not clear the evolved, clash or
        // death-avoided marks.
        if( resetTurn )
            battleInfo.fvc();

        // resetUse maps to fve(), which drops only the offense mark and the used-pattern record.
        if( resetUse )
            battleInfo.fve();
    }

    /// <summary>
    /// 期限切れの術師が消えた後、所有者の表示を更新する。
    /// </summary>
    void fwm()
    {
        // Throws NullReferenceException if fwi(BattleSquadSlot) was never called, because owner
        // starts null.
        owner.UpdateBuffStatus();
    }

    /// <summary>
    /// 攻撃衝突時に、驚く傾向バフ期待、行動傾向の印を付けた。
    /// </summary>
    public void rln()
    {
        // Calls fvj, which clears the clash mark; nothing else in battleInfo changes.
        battleInfo.fvj();
    }
    
    /// <summary>
    /// 使用対象のパターンの印を付けた。
    /// </summary>
    public void fwj()
    {
        // fvd clears the target and both key lists but keeps the use counters, unlike the full
        // fvc() reset.
        battleInfo.fvd();
    }
    
    /// <summary>
    /// バトル用単位情報を初期化する。
    /// </summary>
    public void fwk()
    {
        battleInfo.fve();
    }
    
    /// <summary>
    /// 単体入力コードを作成。
    /// </summary>
    public AwakenedSkillInstance fwi( int skillId , int correction , int percent )
    {
        // Returns null when an effect with this id is already in usableSkills, so callers must handle null.
        int skill = skillId;

        // 同じ種類のバフをかけたくない。
        if( fwi( skill ) )
            return null;

        // Converts an integer percent to a fraction: 50 becomes 0.5f and 150 becomes 1.5f;
        // dividing by a float keeps the fraction that integer division would drop.
        float buff_point = percent / 100f; // 100で割る。

        // 生成。
        AwakenedSkillInstance new_buff = AwakenedSkillInstance.fyo( skill );

        // 補正値を格納。
        new_buff.fyg = correction;

        // 条件付き補正値。
        new_buff.fyh = buff_point;

        // リストに登録。
        usableSkills.Add( new_buff );

        // The new buff starts with fyi 0, state KEEP and the default fyj of 1, so a single fwn
        // call expires it unless fyj is changed first.
        return new_buff;
    }
    
    /// <summary>
    /// バフ同一判定。同一はtrue、不同はfalse。
    /// </summary>
    public bool fwi( int skillId )
    {
        // 最初の醒術師カウンタ。
        for( int i = 0 ; i < usableSkills.Count ; i++ )
        {
            // Null entries are skipped and never match; the first entry whose rsc_id equals
            // skillId ends the scan.
            if( usableSkills[ i ] != null )
            {
                // バフ確認。
                if( usableSkills[ i ].rsc_id == skillId )
                {
                    // 同一判定。
                    return true;
                }
            }
        }

        // Returns false for an empty list or one holding only nulls, in which case
        // fwi(int,int,int) goes on to add the buff.
        return false;
    }

    /// <summary>
    /// 削除を使用すると、指定したIDを一つ削除する。
    /// </summary>
    public void fwi( AwakenedSkillInstance skill )
    {
        // The instance is destroyed whether or not it was in usableSkills; callers must not use it
        // afterwards.
        bool bIsRemove = usableSkills.Remove( skill );
        
        // Object.Destroy is Unity's deferred destroy, so the object is released at the end of the
        // current frame rather than at once.
        Object.Destroy( skill );
    }

    /// <summary>
    /// 削除を使用すると、指定したIDを一つ削除する。
    /// </summary>
    public void rlp( int skillId )
    {
        // 最初の醒術師カウンタ。
        for( int i = 0 ; i < usableSkills.Count ; i++ )
        {
            // Only the first entry with a matching rsc_id is removed; the break stops the forward
            // loop right after the removal has shifted the following entries down.
            AwakenedSkillInstance skill = usableSkills[ i ];

            // 一つ目　確認。
            if( skill != null )
            {
                // バフ確認。
                if( skill.rsc_id == skillId )
                {
                    // 継続終了。
                    fwi( skill );
                    break;
                }
            }
        }
    }

    #region 追加した機能
    
    /// <summary>
    /// パターン呪文を削除する。
    /// </summary>
    public void fwi( GarsaTo.Pattern.PATTERN pattern )
    {
        // 最初の醒術師カウンタ。
        for( int i = usableSkills.Count - 1 ; i >= 0 ; i-- )
        {
            // Walks backwards so removals do not shift entries not yet visited. Reads through qly,
            // so an entry's fyl is loaded from rsc_id on first use.
            AwakenedSkillInstance skill = usableSkills[ i ];

            // 一つ目　確認。
            if( skill != null )
            {
                // マップパターンの種類が同じなら。
                if( skill.qly.__n4bf5122f344554c53bde2ebb == pattern )
                {
                    // 継続終了。
                    fwi( skill );
                }
            }
        }
    }
    
    /// <summary>
    /// 必須遷移時に持続時間確認。
    /// </summary>
    public void fwn()
    {
        // 術師の、持続時間内スキル配列。
        for( int i = 0 ; i < usableSkills.Count ; i++ )
        {
            // Every entry is counted before any is removed; there is no null check, so usableSkills must
            // not contain nulls here.
            AwakenedSkillInstance skill = usableSkills[ i ];

            // fyo increments fyi and switches fyk to TIMEOVER when fyi equals fyj. With fyj 1, a
            // new buff at fyi 0 reaches TIMEOVER on this call.
            skill.fyo();
        }

        // Removal walks backwards so that deleting index i does not shift the entries still to be
        // visited.
        for( int i = usableSkills.Count - 1 ; i >= 0 ; i-- )
        {
            // Entries must be non-null here too, since fyk is read without a check.
            AwakenedSkillInstance skill = usableSkills[ i ];

            // タイムアップしていたら、削除。
            if( skill.fyk == AwakenedSkillInstance.DURATION_STATE.TIMEOVER )
            {
                fwi( skill );
            }
        }

        // The owner's buff display is refreshed on every call, even when nothing expired.
        fwm();
    }

    /// <summary>
    /// 特定のスキルパターン。
    /// </summary>
    public void fwo()
    {
        // 術師の、持続時間内スキル配列。
        for( int i = 0 ; i < usableSkills.Count ; i++ )
        {
            AwakenedSkillInstance skill = usableSkills[ i ];

            // Only entries whose qly.__n67586e98fad27da0b9968bc0 is 1 or 2 are counted down.
            // Reading qly loads the data from rsc_id and throws if none is found, and the entry
            // itself is not null-checked.
            if(
                skill.qly.__n67586e98fad27da0b9968bc0 == 2 ||
                skill.qly.__n67586e98fad27da0b9968bc0 == 1
            )
            {
                skill.fyo();
            }
        }

        for( int i = usableSkills.Count - 1 ; i >= 0 ; i-- )
        {
            AwakenedSkillInstance skill = usableSkills[ i ];
            
            // The same 1-or-2 filter applies again, so a TIMEOVER entry outside it stays in the
            // list; unlike fwn, no display refresh follows.
            if(
                skill.qly.__n67586e98fad27da0b9968bc0 == 2 ||
                skill.qly.__n67586e98fad27da0b9968bc0 == 1
            )
            {
                // タイムアップしていたら、削除。
                if( skill.fyk == AwakenedSkillInstance.DURATION_STATE.TIMEOVER )
                {
                    // Removal goes through fwi(AwakenedSkillInstance), so the expired buff is also
                    // destroyed.
                    fwi( skill );
                }
            }
        }
    }

    /// <summary>
    /// デバフ耐性アップ。
    /// </summary>
    public float qkj
    {
        get
        {
            // Every getter in this region passes a null buff list and sums over usableSkills for owner.pxu;
            // an empty usableSkills is still passed through to PatternSys.
            return PatternSys.GetResistDebuffTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    #region 以下予定関禁テーブル

    // 催眠耐性アップ。
    public float qkk
    {
        get
        {
            // Each total is recomputed on every read and nothing is cached here, so the value
            // follows usableSkills as buffs are added or removed.
            return PatternSys.GetResistHypnosisTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 妨害耐性アップ。

    public float qkl
    {
        get
        {
            return PatternSys.GetResistObstructTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 衰弱耐性アップ。
    public float qkm
    {
        get
        {
            return PatternSys.GetResistWeakenTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 洗脳耐性アップ。
    public float qkn
    {
        get
        {
            return PatternSys.GetResistBrainwashTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 毒耐性アップ。
    public float qko
    {
        get
        {
            return PatternSys.GetResistPoisonTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 即死耐性アップ。
    public float qkp
    {
        get
        {
            return PatternSys.GetResistInstantDeathTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 盲目耐性アップ。
    public float qkq
    {
        get
        {
            return PatternSys.GetResistBlindTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 毒針耐性アップ。
    public float qkr
    {
        get
        {
            return PatternSys.GetResistPoisonNeedleTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 魅了耐性アップ。
    public float qks
    {
        get
        {
            return PatternSys.GetResistCharmTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 混乱耐性アップ。

    public float qkt
    {
        get
        {
            return PatternSys.GetResistConfusionTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 悪臭耐性アップ。
    public float qku
    {
        get
        {
            return PatternSys.GetResistStenchTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 挑発耐性アップ。
    public float qkv
    {
        get
        {
            return PatternSys.GetResistProvokeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 酒乱耐性アップ。
    public float qkw
    {
        get
        {
            return PatternSys.GetResistDrunkTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 調子要素アップ。
    public float qkx
    {
        get
        {
            return PatternSys.GetConditionUpTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }
    
    // 爆弾入手確率アップ。
    public float qky
    {
        get
        {
            return PatternSys.GetBombGetRateUpTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 催涙入手確率アップ。
    public float qkz
    {
        get
        {
            return PatternSys.GetTearGasGetRateUpTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 詠唱速度アップ。
    public float qla
    {
        get
        {
            return PatternSys.GetCastSpeedUpTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 死の宣告顕現日数減衰率。
    public float qlb
    {
        get
        {
            return PatternSys.GetDeathSentenceDaysDecayTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    //逃走時の判定成功率。
    public float qlc
    {
        get
        {
            return PatternSys.GetEscapeSuccessRateTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }
    
    // イレギュラー呪文発動率。
    public float qld
    {
        get
        {
            return PatternSys.GetIrregularSpellRateTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }
    
    // 術師素質。
    public float qle
    {
        get
        {
            return PatternSys.GetCasterAptitudeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }
    
    // 腐敗入手確率(減)。
    public float qlf
    {
        get
        {
            return PatternSys.GetRotGetRateDownTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 医学知識得意度。
    public float qlg
    {
        get
        {
            float value = PatternSys.GetMedicalKnowledgeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );

            // A negative total is clamped to zero, e.g. -0.25 becomes 0.0; qlh does the same,
            // while the other getters return the PatternSys value unchanged.
            if( value < 0.0f )
                value = 0.0f;

            return value;
        }
    }

    // 機械知識得意度。
    public float qlh
    {
        get
        {
            float value = PatternSys.GetMachineKnowledgeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
            
            if( value < 0.0f )
                value = 0.0f;

            return value;
        }
    }

    // 魔業知識得意度。
    public float qli
    {
        get
        {
            return PatternSys.GetMagicWorkKnowledgeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 教育知識得意度。
    public float qlj
    {
        get
        {
            return PatternSys.GetEducationKnowledgeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 獣令犬愛好度。
    public float qlk
    {
        get
        {
            return PatternSys.GetBeastDogFondnessTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // デバフ強化。
    
    public float qll
    {
        get
        {
            // This getter and the next three pass owner as an extra fifth argument, unlike the
            // rest of the region.
            return PatternSys.GetDebuffEnhanceTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills , owner );
        }
    }
    
    // 妨害発動体補正。
    public float qlm
    {
        get
        {
            // Calls the same PatternSys method as qkl, with owner added as a fifth argument.
            return PatternSys.GetResistObstructTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills , owner );
        }
    }
    
    // 衰弱発動体補正。
    public float qln
    {
        get
        {
            // Same PatternSys method as qkm, with owner added.
            return PatternSys.GetResistWeakenTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills , owner );
        }
    }

    // 毒針発動。
    public float qlo
    {
        get
        {
            // Same PatternSys method as qkr, with owner added.
            return PatternSys.GetResistPoisonNeedleTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills , owner );
        }
    }

    // 死の宣告顕現日数減衰率。
    public float qlp
    {
        get
        {
            // Uses GetDeathSentenceDecayTotal, which is a different PatternSys method from the
            // GetDeathSentenceDaysDecayTotal behind qlb.
            return PatternSys.GetDeathSentenceDecayTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 死の宣告付き与ダメ。
    public float qlq
    {
        get
        {
            return PatternSys.GetDeathSentenceDamageTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 催眠発動体補正。
    public float qlr
    {
        get
        {
            return PatternSys.GetInvokeHypnosisTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 毒発動体補正。
    public float qls
    {
        get
        {
            return PatternSys.GetInvokePoisonTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 悪臭発動体補正。
    public float qlt
    {
        get
        {
            return PatternSys.GetInvokeStenchTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 挑発発動体補正。
    public float qlu
    {
        get
        {
            return PatternSys.GetInvokeProvokeTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 魅了発動体補正。
    public float qlv
    {
        get
        {
            return PatternSys.GetInvokeCharmTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 酒乱発動体補正。
    public float qlw
    {
        get
        {
            return PatternSys.GetInvokeDrunkTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    // 必殺のゲージ減少攻撃。
    public float qlx
    {
        get
        {
            return PatternSys.GetGaugeReduceAttackTotal( PatternSys.CALL_TYPE.AWAKEN , owner.unitInstance , null , usableSkills );
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// 術師スキルに対応する期日管理リストが残っているか？
    /// </summary>
    public bool rlo()
    {
        // True when remainingTargetCount is above zero, as it is after fye copied a non-empty
        // checked-key list; fyf sets it back to zero.
        if( remainingTargetCount > 0 )
            return true;

        return false;
    }

    /// <summary>
    /// 術師スキル期日管理リストを無視するためのフラグ立て
    /// </summary>
    public void fye()
    {
        // 敵ターゲットIndex
        List< int > target_index_list = battleInfo.qkh;

        if( target_index_list == null )
            throw new UnityException();
        
        // Records how many slot keys were checked; the keys themselves stay in battleInfo, and
        // only the shuffle indices are cleared next.
        remainingTargetCount = target_index_list.Count;

        // Leaves checkedSlotKeys in place, so fyf can still clear them depending on this count.
        battleInfo.fwc();
    }
    
    /// <summary>
    /// 術師スキルタイプ用、術師スキルの上書き遷移制御関係。
    /// </summary>
    public void fyf()
    {
        //（移写を完了しているならクリアする）
        if( battleInfo.qki.Count > 0 )
        {
            // Checked keys are cleared when shuffle indices exist, or when none exist but fye left
            // a positive count. Example: fye copies 3 keys, nothing refills the shuffle list, so
            // the second branch clears the keys.
            battleInfo.fwb();
        }
        // 移写を完了していない　かつ　管理リストが残っていたら
        else if( battleInfo.qki.Count == 0 && remainingTargetCount > 0 )
        {
            battleInfo.fwb();
        }

        // Both branches end here: the count drops to 0 and the shuffle indices are cleared, so rlo
        // returns false right after this call.
        remainingTargetCount = 0;

        battleInfo.fwc();
    }
}
