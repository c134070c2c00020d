/*
 * Holds one side of a battle as a fixed array of nine slot objects, plus the scene objects for
 * each position, and offers the queries and bulk actions that battle code runs over that array.
 * The constructor creates every slot. Init or AsBattle clears the slots and binds scene objects,
 * from the camp paths for BATTLE or from the skill preview popup for HELPER. SetupHero or
 * SetupZako then fill the slots from a party or an enemy list and apply team-wide and awakened
 * buffs. The AI delivery methods share one static BattleLog whose target set each targeting call
 * overwrites.
 */
using System;
using System.Collections.Generic;


public class BattleSquad
{
    public const int MEMBER_SLOT_COUNT = 3;
    public const int FORMATION_TYPE_COUNT = 3;
    /// <summary>
    /// Also used as the per-unit stride when SetSquadCardCurtainOn picks an arrow gauge: unit
    /// ordinal times this plus skill index, so ordinal 2 and skill 1 give arrow 5.
    /// </summary>
    public const int UNIT_SIZE_TYPE_COUNT = 2;
    // チームに所属できるキャラクター数の上限.
    public const int MAX_UNIT_COUNT = 9;
    /// <summary>
    /// Equals MAX_UNIT_COUNT minus one, the highest valid index into squadSlots, squad and
    /// squadBoard; the two constants must change together.
    /// </summary>
    public const int LAST_UNIT_INDEX = 8;

    // キャラクターの使用用途を表す型.
    public enum USE_TYPE
    {
        BATTLE,     // バトルで使用するキャラクター.
        HELPER,     // コレクションビューのヘルパーキャラクター.
        ENEMY,      // 敵側のログ.
        SELF,       // 自分自身にかかるログ (継続バフ).
        FORCE,      // 強制行動のログ (カメラ演出なし).
    }

    // ブロック単位のチームの種類を表す型.
    public enum TYPE
    {
        HERO,   // 味方.
        ENEMY,  // 敵.
        BARRELS,    // 樽などの設置物.
        BORNIN,     // 戦闘中に生まれたもの.
        FLAG,       // 旗.
    }

    // ユニットのサイズを表す型.
    public enum UNIT_SIZE_TYPE
    {
        /// <summary>
        /// Starts at 1 so that SetupZako can cast an enemy's size field straight to this type: 1
        /// becomes M and 2 becomes L, and any other number gives an unnamed enum value without an
        /// error.
        /// </summary>
        M = 1,
        L = 2,
    }


    // 用途.
    public USE_TYPE useType;

    // 派閥/陣営.
    public TYPE teamType;

    // 初期化時の編成人数.
    private int initialMemberCount = 0;
    public float atkBuff = 0f;

    // チーム情報.
    public BattleSquadSlot[] squadSlots = new BattleSquadSlot[MAX_UNIT_COUNT];

    // このチームのキャラクターのオブジェクト.
    public UnityEngine.GameObject[] squad = new UnityEngine.GameObject[MAX_UNIT_COUNT];
    // 味方側のボード部分のオブジェクト.
    public UnityEngine.GameObject[] squadBoard = new UnityEngine.GameObject[MAX_UNIT_COUNT];

    // チーム全体で補正がかかるスキル.
    public TeamBuff teamBuff = new TeamBuff();

    // ダメージ情報を一時保存しておく領域.
    private List<BattleDamageInfo> cachedBattleDamageInfo = new List<BattleDamageInfo>();

    // 設定中はこの部隊の行動順を止める (the turn order holds while either flag of either squad is set).
    public bool pxb = false;
    public bool pwy = false;

    // バトルで戦った部隊か (a squad of a real battle, not a helper view).
    public bool IsBattleSquad
    {
        get { return useType == USE_TYPE.BATTLE; }
    }

    // バトルのHUDパネル.
    public UnityEngine.GameObject bpanel_battle
    {
        // Searches the scene on every read, so it costs a lookup each time and gives null when no
        // active object with that name exists.
        get { return UnityEngine.GameObject.Find("Battle"); }
    }


    // コンストラクタ.
    // a : チームの派閥.
    public BattleSquad(TYPE a, USE_TYPE b, bool shieldOption = false)
    {
        this.teamType = a;
        this.useType = b;
        for (int i = 0;
            i < MAX_UNIT_COUNT; ++i)
        {
            // Each slot takes the squad's team type, use type and shieldOption at creation; later
            // code reorders these slot objects (SwapSquadSlot) but never replaces the array, so it
            // stays MAX_UNIT_COUNT long.
            squadSlots[i] = new BattleSquadSlot(a, b, shieldOption);
        }
    }

    // 처음 배치된 슬롯들. 미리보기는 슬롯을 채운 뒤 currentSquadInfo를 여기에 넣는다.
    public BattleSquadSlot[] originSquadInfo;

    /// <summary>The slots as they stand now, as a new array.</summary>
    public BattleSquadSlot[] currentSquadInfo
    {
        // Clone makes a new array that holds the same slot objects, so reordering the returned
        // array leaves this squad alone, but changing a slot through it changes this squad's slot.
        get { return (BattleSquadSlot[])squadSlots.Clone(); }
    }

    /// <summary>
    /// Readies the squad to be filled as a battle's squad: with bClear every slot is emptied first,
    /// so the caller fills only the slots it needs.
    /// </summary>
    public void AsBattle(bool bClear)
    {
        // With bClear false the slots and their bindings are left exactly as they are.
        if (bClear)
        {
            // Each slot is emptied and bound to its camp object (the skill preview's for HELPER use).
            Init(true);
        }
    }

    /// <summary>
    /// Reports the array length, nine as the array is created here, whether or not the slots hold a
    /// unit.
    /// </summary>
    public int slotCount
    {
        get { return squadSlots.Length; }
    }

    /// <summary>The slot at the position, or null out of range.</summary>
    public BattleSquadSlot SearchSlot(int index)
    {
        // Any negative index, or one at or past the array length, gives null instead of an
        // exception.
        return (index >= 0 && index < squadSlots.Length) ? squadSlots[index] : null;
    }

    /// <summary>The slot holding the unit, or null.</summary>
    public BattleSquadSlot SearchByUnitId(long unitId)
    {
        // Only slots passing IsUnitDataPossible are compared, and the first one whose
        // unitInstanceId matches is returned.
        foreach (BattleSquadSlot slot in squadSlots)
        {
            if (slot.IsUnitDataPossible && slot.unitInstanceId == unitId)
            {
                return slot;
            }
        }
        return null;
    }


    // 非表示時の表示位置
    static UnityEngine.Vector3 INSTANT_DEATH_ATTACK_HIDE_POS =
        new UnityEngine.Vector3(30000, 30000, 0);

    // ログ情報を一時保存しておく領域.
    static BattleLog cachedLog = new BattleLog();


    // BattleSquadSlotにあるdataを、sort順を無視して、配置されているIndex順に検索する
    public BattleSquadSlot GetBattleSquadSlotSearchIndex(int itr)
    {
        // itr is an ordinal among filled slots, not an array index: with slots 1 and 3 filled, itr
        // 0 gives slot 1 and itr 1 gives slot 3. An itr that is negative or not below the filled
        // count gives null.
        BattleSquadSlot found_unit_data = null;
        int buff_itr = 0;
        for (int iter = 0; iter < squadSlots.Length; ++iter)
        {
            if (squadSlots[iter].IsUnitDataPossible == false)
            {
                continue;
            }
            if (buff_itr == itr)
            {
                found_unit_data = squadSlots[iter];
                break;
            }
            ++buff_itr;
        }
        return found_unit_data;
    }

    /// <summary>
    /// Marks every slot that passes IsSquadSelfAlive, with no IsUnitDataPossible check; after this
    /// IsPossibleNotMoveAlive reads true as soon as one slot was marked.
    /// </summary>
    public void SetSquadMoveDead()
    {
        for (int iter = 0; iter < squadSlots.Length; ++iter)
        {
            if (squadSlots[iter].IsSquadSelfAlive == false)
            {
                continue;
            }
            squadSlots[iter].status = BattleSquadSlot.STATUS_TYPE.SQUAD_MOVE_DEAD;
        }
    }

    /// <summary>
    /// Counts slots passing IsSummoned, the same filter GetAliveNum_DataInSquad uses, so that
    /// method's valid indices run from 0 to this count minus one.
    /// </summary>
    public int GetAliveNum()
    {
        int ret = 0;

        for (int iter = 0; iter < this.squadSlots.Length; ++iter)
        {
            BattleSquadSlot checker = this.squadSlots[iter];
            if (checker.IsSummoned == false)
            {
                continue;
            }
            ret += 1;
        }
        return ret;
    }

    /// <summary>
    /// Returns the slot at the given ordinal among IsSummoned slots, or null when the ordinal is
    /// negative or too large.
    /// </summary>
    public BattleSquadSlot GetAliveNum_DataInSquad(int target_alive_index)
    {
        BattleSquadSlot ret = null;
        int buff_st_1_ite = 0;

        for (int iter = 0; iter < this.squadSlots.Length; ++iter)
        {
            BattleSquadSlot checker = this.squadSlots[iter];
            if (checker.IsSummoned == false)
            {
                continue;
            }

            if (buff_st_1_ite == target_alive_index)
            {
                ret = checker;
                break;
            }
            ++buff_st_1_ite;
        }
        return ret;
    }

    // 戦闘不能者がいるか判定する.
    public bool IsPossibleNotMoveAlive
    {
        get
        {
            // True as soon as any slot, filled or not, has status SQUAD_MOVE_DEAD, as set by
            // SetSquadMoveDead.
            for (int iter = 0; iter < squadSlots.Length; ++iter)
            {
                if (squadSlots[iter].status != BattleSquadSlot.STATUS_TYPE.SQUAD_MOVE_DEAD)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }

    //編成内で生存しているキャラを番号で検索
    public BattleSquadSlot GetUnitDataInSquadByPlayDataIndex(int itr)
    {
        // The filter (filled and IsSquadSelfAlive) is the same one GetAliveMemberCount counts, so
        // indices from 0 to that count minus one are the ones that find a slot.
        BattleSquadSlot found_unit_data = null;
        int buff_itr = 0;
        for (int iter = 0; iter < squadSlots.Length; ++iter)
        {
            //チームの戦闘編成の中にいるかどうか
            if (squadSlots[iter].IsUnitDataPossible == false)
            {
                continue;
            }
            //死んでいるか.
            if (squadSlots[iter].IsSquadSelfAlive == false)
            {
                continue;
            }

            if (buff_itr == itr)
            {
                found_unit_data = squadSlots[iter];
                break;
            }
            ++buff_itr;
        }
        return found_unit_data;
    }

    //参戦していてスキルを持ち、ローテーション中でないキャラを番号で検索
    //カードSP用.
    public BattleSquadSlot GetUnitDataInSquadByPlayDataIndex_Card(int itr)
    {
        // Uses the same three tests as GetSquadMoveAliveCount, so that property gives the number
        // of indices this accepts; only skill indices 0 and 1 are checked for HasSkill.
        BattleSquadSlot found_unit_data = null;
        int buff_itr = 0;
        for (int iter = 0; iter < squadSlots.Length; ++iter)
        {
            //参戦しているかどうか
            if (squadSlots[iter].IsSummoned == false)
            {
                continue;
            }
            //スキルを持っているか.
            if (squadSlots[iter].HasSkill(0) == false && squadSlots[iter].HasSkill(1) == false)
            {
                continue;
            }
            //ローテーション中か.
            if (squadSlots[iter].unitParameter.IsRotation == true)
            {
                continue;
            }

            if (buff_itr == itr)
            {
                found_unit_data = squadSlots[iter];
                break;
            }
            ++buff_itr;
        }
        return found_unit_data;
    }
    /// <summary>
    /// Ordinal lookup among IsSummoned slots that are not rotating, the filter
    /// GetSquadNotRotationCount counts.
    /// </summary>
    private BattleSquadSlot _UnitDataInSquadByMeNotActionPhase(int itr)
    {
        BattleSquadSlot found_unit_data = null;
        int buff_itr = 0;
        for (int iter = 0; iter < squadSlots.Length; ++iter)
        {
            //参戦しているかどうか
            if (squadSlots[iter].IsSummoned == false)
            {
                continue;
            }
            //ローテーション中か.
            if (squadSlots[iter].unitParameter.IsRotation == true)
            {
                continue;
            }
            if (buff_itr == itr)
            {
                found_unit_data = squadSlots[iter];
                break;
            }
            ++buff_itr;
        }
        return found_unit_data;
    }


    public UnityEngine.GameObject Function_GameObject(int itr)
    {
        // A negative index raises UnityException; an index at or past the array length raises the
        // array's own out-of-range exception, and an unbound position returns null.
        if (itr < 0)
        {
            throw new UnityEngine.UnityException();
        }
        return this.squad[itr];
    }

    public UnityEngine.GameObject Function_GameObject_Board(int itr)
    {
        if (itr < 0)
        {
            throw new UnityEngine.UnityException();
        }
        // Only HERO squads have boards: Init fills squadBoard only for a BATTLE hero squad, so any
        // other team type raises UnityException.
        if (this.teamType != TYPE.HERO)
        {
            throw new UnityEngine.UnityException();
        }
        return this.squadBoard[itr];
    }

    //自キャラのリーダーデータ取得！
    public BattleSquadSlot GetLeaderData()
    {
        // Always the array position 4, the middle of the nine positions, whatever unit sits there;
        // GetAttackerData finds the leader by MEMBER_TYPE instead.
        return this.squadSlots[4];
    }

    // 起動時に、キャラクター情報を初期化し、必要ならゲームオブジェクトのインスタンスと紐づける.
    // findObjects :
    // true  == ゲームオブジェクトを検索して紐づける.
    // false == 紐づけを行わない.
    public void Init(bool findObjects)
    {
        for (int i = 0; i < BattleSquad.MAX_UNIT_COUNT; i++)
        {
            // Every slot is reset by InitLocal first, so a call with findObjects false only resets
            // the slots and keeps the existing squad and squadBoard references.
            squadSlots[i].InitLocal();
            if (findObjects == false)
            {
                continue;
            }

            switch (this.useType)
            {
                case BattleSquad.USE_TYPE.BATTLE:
                    if (this.teamType == TYPE.HERO)
                    {
                        // Scene children are named from 1, so slot index 0 binds to
                        // "Battle/HeroCamp/1" and index 8 to "Battle/HeroCamp/9".
                        this.squad[i] = UnityEngine.GameObject.Find("Battle/HeroCamp/" + (i + 1).ToString());
                        // If the camp child or its "Board" child is missing, reading transform or
                        // gameObject on null throws, so the hero camp must have all nine
                        // positions, each with a Board.
                        this.squadBoard[i] = this.squad[i].transform.Find("Board").gameObject;
                    }
                    else
                    {
                        // Enemy camps bind only the character object; squadBoard is left as it
                        // was.
                        this.squad[i] = UnityEngine.GameObject.Find("Battle/EnemyCamp/" + (i + 1).ToString());
                    }
                    break;
                case BattleSquad.USE_TYPE.HELPER:
                    // A HELPER squad binds into the skill preview popup's own HeroCamp and
                    // EnemyCamp copies. ENEMY, SELF and FORCE use types match no case and bind
                    // nothing.
                    SkillPreviewPopupState prevPopState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_PREVIEW_UI) as SkillPreviewPopupState;

                    if (this.teamType == TYPE.HERO)
                        this.squad[i] = prevPopState.UiPopup.transform.Find("Popup/Battle/HeroCamp/" + (i + 1).ToString()).gameObject;
                    else
                        this.squad[i] = prevPopState.UiPopup.transform.Find("Popup/Battle/EnemyCamp/" + (i + 1).ToString()).gameObject;
                    break;
            }
        }
    }

    // 戦闘データの再取得なしに、戦闘中のキャラクター情報を初期化する.
    public void InitPreservation()
    {
        for (int i = 0; i < MAX_UNIT_COUNT; ++i)
        {
            // Resets per-slot battle state through InitPreservation, without the InitLocal reset
            // or any scene lookup.
            squadSlots[i].InitPreservation();
        }
    }

    // ステートを設定する.
    public void SetupState(TPOCharAnimation.CHAR_ANI_STATE state)
    {
        foreach (BattleSquadSlot slot in squadSlots)
        {
            if (slot.IsUnitDataPossible == false)
            {
                continue;
            }
            // Only filled slots are touched, and each must have a unitActor, since GetCA is called
            // on it directly.
            slot.unitActor.GetCA().AniState = state;
        }
    }

    // パーティー情報をもとに味方を初期化する.
    public void SetupHero(Party party)
    {
        // count maps the n-th party entry to slot n; it grows even for entries that give no unit,
        // so party positions and slot positions stay aligned, and a party longer than nine entries
        // would index past the array.
        int count = 0;
        // The team buff is cleared before any slot registers skills, so buffs from an earlier
        // setup do not carry over.
        TeamBuffControl.ResetBuff(teamBuff);

        foreach (PartySlot member in party.party_slot_list)
        {
            BattleSquadSlot slot = squadSlots[count];
            slot.InitLocal();
            slot.unitInstanceId = member.uuid;

            // Checked after unitInstanceId is written, so it tests the id this party entry just
            // supplied.
            if (slot.IsUnitDataPossible == true)
            {
                TWUnitInstance unitData = Battle.GetUnitInstance(slot.unitInstanceId);
                slot.rsc_id = unitData.rsc_id;
                // Heroes are always set to size M; only enemies take a size from data.
                slot.unitSizeType = UNIT_SIZE_TYPE.M;
                slot.unitClassType = unitData.rsc_master.class_type;

                // Exactly the slot whose id equals the party's leader id becomes LEADER;
                // GetAttackerData later finds it by this type.
                if (slot.unitInstanceId == party.leaderUnitInstanceId)
                {
                    slot.squadMemberType = BattleSquadSlot.MEMBER_TYPE.LEADER;
                }
                else
                {
                    slot.squadMemberType = BattleSquadSlot.MEMBER_TYPE.MEMBER;
                }

                // Master data is refreshed before parameters, skills and view are built from it,
                // the same order SetupZako uses.
                slot.UpdateMaster();
                slot.SetupParameter();
                slot.SetupSkill();
                slot.SetupView();

                // A unit's designated-range awakened skill, when present, is registered into the
                // squad's teamBuff.
                GarsaTo.AwakenedSkill awakenedSkillArray = unitData.GetDesignatedRangeSkill();
                if (awakenedSkillArray != null)
                {
                    TeamBuffControl.SetSkill(teamBuff, slot, awakenedSkillArray);
                }
            }
            count++;
        }

        // Recorded after all slots are filled, as the count of filled slots whether alive or not.
        this.InitialMemberCount = this.GetLivingSquadSlotCount;

        // チーム全体のバフがある.
        if (TeamBuffControl.GetState(teamBuff) > 0)
        {
            // SetSquad spreads the collected team buff over the slots only when GetState is above
            // zero.
            TeamBuffControl.SetSquad(teamBuff, squadSlots);
        }

        // 目覚めた覚醒効果があれば有効にする.
        AwakenedSkillBattleControl.SetSquad(squadSlots);
    }

    // 敵側を初期化する.
    public void SetupZako(BattleEnemy data)
    {
        // Cleared first, as in SetupHero, so the enemy setup starts with no team buff.
        TeamBuffControl.ResetBuff(teamBuff);

        BattleEnemy item = data;
        // Every slot is reset because the enemy list fills only the positions it names; the rest
        // stay empty.
        foreach (BattleSquadSlot slot in squadSlots)
        {
            slot.InitLocal();
        }

        foreach (BattleEnemyUnitInfo member in item.list)
        {
            // pos is 1-based: pos 1 fills slot 0 and pos 9 fills slot 8; a pos of 0 or above 9
            // indexes outside the array and throws.
            BattleSquadSlot slot = squadSlots[member.pos - 1];
            slot.unitInstanceId = member.id;
            slot.rsc_id = member.unitInstance.rsc_master.rsc_id;
            slot.unitSizeType = (UNIT_SIZE_TYPE)(member.size);

            slot.unitClassType = member.unitInstance.rsc_master.class_type;

            slot.UpdateMaster();


            //敵データを取得するように変更した.
            TWUnitInstance ref_data = member.unitInstance;
            // Maximum and displayed HP both come from the instance's total HP, so an enemy starts
            // displayed at full health.
            slot.unitHealthMaximum = ref_data.parameter.total.hp;
            slot.displayHealthPoint = ref_data.parameter.total.hp;
            slot.statusAilmentTypeTimelimit = 0;

            // The contribution point is kept as unitPurposeType; GetSquadCardCurtain returns the
            // first enemy slot where this is above zero.
            slot.unitPurposeType = member.contributionPoint;
            slot.SetupParameter();
            slot.SetupSkill();
            slot.SetupView();


            GarsaTo.AwakenedSkill awakenedSkillArray = ref_data.GetDesignatedRangeSkill();
            if (awakenedSkillArray != null)
            {
                TeamBuffControl.SetSkill(teamBuff, slot, awakenedSkillArray);
            }
        }

        this.InitialMemberCount = this.GetLivingSquadSlotCount;

        // チーム全体のバフがある.
        if (TeamBuffControl.GetState(teamBuff) > 0)
        {
            TeamBuffControl.SetSquad(teamBuff, squadSlots);
        }

        // 目覚めた覚醒効果があれば有効にする.
        AwakenedSkillBattleControl.SetSquad(squadSlots);
    }


    // 編成内の人数取得.
    public int IsPossibleNumber
    {
        // Counts filled slots, giving the same number as GetLivingSquadSlotCount.
        get
        {
            int result = 0;
            foreach (BattleSquadSlot possible in squadSlots)
            {
                if (possible.IsUnitDataPossible == false)
                {
                    continue;
                }
                result += 1;
            }
            return result;
        }
    }
    //編成全員のHPが最大か.
    public bool IsFullHealth
    {
        get
        {
            // False at once when the battle state's now_rank_member differs from the number of
            // filled slots.
            if (Battle.battleRoot.battleState.now_rank_member != IsPossibleNumber) return false;

            // Every slot is checked, filled or not, so an empty slot passes only when its
            // battleHealthPoint equals its unitHealthMaximum.
            foreach (BattleSquadSlot possible in squadSlots)
            {
                if (possible.battleHealthPoint != possible.unitHealthMaximum)
                    return false;
            }
            return true;
        }
    }
    // 編成内の参戦中の人数
    public int IsPossibleMoveAliveNumber
    {
        get
        {
            // Counts slots that are filled and pass IsSquadExecution.
            int result = 0;
            foreach (BattleSquadSlot possible in squadSlots)
            {
                // PLAYERキャラかNPCキャラか
                if (possible.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (possible.IsSquadExecution == false)
                {
                    continue;
                }
                result += 1;
            }
            return result;
        }
    }
    // 参戦してる && スキルを持つ && 非ローテーション状態の人数
    public int GetSquadMoveAliveCount
    {
        get
        {
            // Counts IsSummoned slots that have skill 0 or skill 1 and are not rotating, the set
            // GetUnitDataInSquadByPlayDataIndex_Card indexes.
            int result = 0;
            foreach (BattleSquadSlot slot in this.squadSlots)
            {
                if (slot.IsSummoned == false)
                {
                    continue;
                }
                if (slot.HasSkill(0) == false && slot.HasSkill(1) == false)
                {
                    continue;
                }
                if (slot.unitParameter.IsRotation == true)
                {
                    continue;
                }
                result += 1;
            }
            return result;
        }
    }
    // 参戦してる && 非ローテーション状態の人数
    public int GetSquadNotRotationCount
    {
        get
        {
            // Counts IsSummoned slots that are not rotating, the set
            // _UnitDataInSquadByMeNotActionPhase indexes.
            int result = 0;
            foreach (BattleSquadSlot slot in this.squadSlots)
            {
                if (slot.IsSummoned == false)
                {
                    continue;
                }
                if (slot.unitParameter.IsRotation == true)
                {
                    continue;
                }
                result += 1;
            }
            return result;
        }
    }
    // 編成内の人数
    public int GetLivingSquadSlotCount
    {
        get
        {
            // Counts filled slots whether alive or dead; IsAllStandby, IsAllDead, IsZeroCurtain
            // and both Setup methods rely on this total.
            int result = 0;
            foreach (BattleSquadSlot possible in squadSlots)
            {
                // 存在
                if (possible.IsUnitDataPossible == false)
                {
                    continue;
                }
                result += 1;
            }
            return result;
        }
    }
    // 初期化時の編成人数
    public int InitialMemberCount
    {
        get
        {
            return initialMemberCount;
        }
        set
        {
            initialMemberCount = value;
        }
    }


    //instance_idを検索して、slotのindexを返す
    public int GetIndexSquadSlot(long instance_id)
    {
        // Returns the raw array index of the first slot whose id matches, with no
        // IsUnitDataPossible check, or -1 when none matches.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.unitInstanceId == instance_id)
            {
                return target;
            }
            ++target;
        }
        return -1;
    }
    //編成に存在するスロットの中での番号を返します
    public int GetIndexSquadSlotIsMySelf(BattleSquadSlot squadSlot)
    {
        // Matches by id and returns the ordinal among filled slots: with slots 1, 3 and 5 filled,
        // the slot at 5 gives 2. Gives -1 when the id is not among filled slots.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }

            if (squadslot.unitInstanceId == squadSlot.unitInstanceId)
            {
                return target;
            }
            ++target;
        }
        return -1;
    }
    //編成に存在するスロットの中で、スキル発信元を持つものを除いた番号を返します
    public int GetIndexSquadSlotIsNotTransmitter(BattleSquadSlot squadSlot)
    {
        // Same ordinal as GetIndexSquadSlotIsMySelf, except filled slots with a skillTransmitter
        // are skipped as well; SetSquadCardCurtainOn counts its gauge index the same way.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            if (squadslot.skillTransmitter != null)
            {
                continue;
            }

            if (squadslot.unitInstanceId == squadSlot.unitInstanceId)
            {
                return target;
            }
            ++target;
        }
        return -1;
    }

    //編成に存在するスロットを検索して、配列上の番号を返します
    public int GetIndexSquadSlotIsPossible(BattleSquadSlot squadSlot)
    {
        // Only filled slots can match, but the result is the raw array index: with slots 0 and 2
        // filled, the slot at 2 gives 2, where GetIndexSquadSlotIsMySelf gives 1.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == true)
            {
                if (squadslot.unitInstanceId == squadSlot.unitInstanceId)
                {
                    return target;
                }
            }
            ++target;
        }

        return -1;
    }

    //instance_idを検索して、slotを返す
    public BattleSquadSlot GetSquadSlot(long instance_id)
    {
        BattleSquadSlot found = null;
        // An id of 0 returns null before any slot is compared.
        if (instance_id == 0L)
        {
            return found;
        }
        // The loop does not stop at a match, so when two slots share an id the later array
        // position is returned.
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.unitInstanceId == instance_id)
            {
                found = squadslot;
            }
        }
        return found;
    }

    //slotそのものを検索して、indexを返す
    public int GetIndexSquadSlotReference(BattleSquadSlot squadSlot)
    {
        // Compares references, not ids, and returns the array index or -1; SwapSquadSlot uses it
        // to find where each slot object sits.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot == squadSlot)
            {
                return target;
            }
            ++target;
        }
        return -1;
    }

    public BattleSquadSlot GetSquadSlot(UnitActor actor)
    {
        // First slot whose unitActor equals actor, or null.
        BattleSquadSlot found = null;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.unitActor == actor)
            {
                found = squadslot;
                break;
            }
        }
        return found;
    }

    public BattleSquadSlot GetSquadSlot(TWUnitInstance unitData)
    {
        // First slot whose unitInstance equals unitData, or null.
        BattleSquadSlot found = null;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.unitInstance == unitData)
            {
                found = squadslot;
                break;
            }
        }
        return found;
    }

    //キャラの画面上の位置にUIを合わせる
    public void UpdateUIPosition(UnityEngine.Camera uiCamera, UnityEngine.Camera worldCamera)
    {
        // For each summoned slot with a visible UI object, this stops its delay gauges and moves
        // the UI to the point on screen over the character.
        UnityEngine.GameObject ui_object = null;
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            ui_object = member.uiInfoObject;
            if (ui_object == null)
            {
                continue;
            }
            //非表示位置にあるものは動かさない.
            if (ui_object.transform.localPosition == INSTANT_DEATH_ATTACK_HIDE_POS)
            {
                continue;
            }

            // Both delay gauges are stopped on each repositioning, before the UI object is moved.
            DelayGauge timer = member.timer_behaviourControl;
            if (timer != null)
            {
                timer.StopDelay();
            }
            DelayGauge timer2 = member.commonaGaugeBehaviourControl;
            if (timer2 != null)
            {
                timer2.StopDelay();
            }

            // The anchor goes through world camera to screen and then from screen through the UI
            // camera to world, so the UI sits over the character; z is fixed at -5000 for every UI
            // object.
            UnityEngine.Vector3 anchor_position = member.unitActor.UI_ANCHOR_TRANS.position;
            UnityEngine.Vector3 screen_position = worldCamera.WorldToScreenPoint(anchor_position);
            UnityEngine.Vector3 ui_position = uiCamera.ScreenToWorldPoint(screen_position);
            ui_object.transform.position = new UnityEngine.Vector3(ui_position.x, ui_position.y, -5000f);

            // The UI object must carry a BSUIInfo component, since its effectFont is read without
            // a null check on the component.
            BSUIInfo bsuiinfo = ui_object.GetComponent<BSUIInfo>();

            if (bsuiinfo.effectFont != null)
            {
                UnityEngine.GameObject hold = member.GetSlotObject();
                // The effect font follows the slot object's ground point (its x and z with y set
                // to 0), not the UI anchor, and is then raised by EffectFontFixedY in UI space.
                UnityEngine.Vector3 hold_screen = worldCamera.WorldToScreenPoint(new UnityEngine.Vector3(hold.transform.position.x, 0f, hold.transform.position.z));
                UnityEngine.Vector3 font_position = uiCamera.ScreenToWorldPoint(hold_screen);
                font_position.y += bsuiinfo.EffectFontFixedY;
                bsuiinfo.effectFont.transform.position = new UnityEngine.Vector3(font_position.x, font_position.y, -5000f);
            }
        }
    }

    public void SquadOptionControlAlive(bool call)
    {
        // With call false, every summoned slot first gets AppliSquadOption(true, false), and then
        // filled slots that pass IsSquadSelfAlive get (false, false), so only summoned slots that
        // are not alive end with true. With call true, every filled slot gets (false, false).
        if (call == false)
        {
            EnableSquadOptionAll();
            for (int i = 0; i < this.squadSlots.Length; i++)
            {
                if (this.squadSlots[i].IsUnitDataPossible == true)
                {
                    if (this.squadSlots[i].IsSquadSelfAlive == true)
                    {
                        this.squadSlots[i].AppliSquadOption(false, false);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < this.squadSlots.Length; i++)
            {
                if (this.squadSlots[i].IsUnitDataPossible == true)
                {
                    this.squadSlots[i].AppliSquadOption(false, false);
                }
            }
        }
    }

    public void SquadLifeNowInformation(bool call)
    {
        // With call false, every slot, filled or not, is shown through ShowActSkillFeatureAll;
        // with call true, only filled slots are set to false.
        if (call == false)
        {
            ShowActSkillFeatureAll();
        }
        else
        {
            for (int i = 0; i < this.squadSlots.Length; i++)
            {
                if (this.squadSlots[i].IsUnitDataPossible == true)
                {
                    this.squadSlots[i].SetActSkillFeature(false);
                }
            }
        }
    }

    //表示用のＨＰの数字を現在のＨＰに合わせる
    public void SyncDisplayHealthPoint()
    {
        // Copies battleHealthPoint into displayHealthPoint for filled slots that have both a UI
        // object and a unit instance.
        for (int i = 0; i < this.squadSlots.Length; i++)
        {
            BattleSquadSlot member = this.squadSlots[i];
            if (member.IsUnitDataPossible == false)
            {
                continue;
            }
            if (member.uiInfoObject == null)
            {
                continue;
            }
            if (member.unitInstance == null)
            {
                continue;
            }
            member.displayHealthPoint = member.battleHealthPoint;
        }
    }

    //編成全員が待機状態か
    public bool IsAllStandby
    {
        get
        {
            // DRAGON_BOSS units count when alive, whatever their status or animation; other units
            // count only when alive, in STANDBY status, and idling in IDLE_ORIGIN or WAIT.
            int count = 0;
            foreach (BattleSquadSlot member in squadSlots)
            {
                if (member.IsUnitDataPossible == false)
                {
                    continue;
                }
                // GetCA runs for every filled slot before the boss test, so each filled slot needs
                // a unitActor.
                TPOCharAnimation anim = member.unitActor.GetCA();
                if (member.unitInstance != null)
                {
                    if (member.unitInstance.purposeType == GarsaTo.Unit.PurposeType.DRAGON_BOSS)
                    {
                        if (member.IsSquadSelfAlive == true)
                        {
                            ++count;
                        }
                        continue;
                    }
                }
                if (member.IsSquadSelfAlive == false)
                {
                    continue;
                }
                if (member.status != BattleSquadSlot.STATUS_TYPE.STANDBY)
                {
                    continue;
                }
                if (anim.AniState == TPOCharAnimation.CHAR_ANI_STATE.IDLE_ORIGIN ||
                    anim.AniState == TPOCharAnimation.CHAR_ANI_STATE.WAIT)
                {
                    ++count;
                }
            }
            // The total includes filled slots that are dead, so one dead member keeps this false;
            // a squad with no filled slots gives 0 == 0 and reads true.
            return this.GetLivingSquadSlotCount == count;
        }
    }

    //編成全員が倒れているか
    public bool IsAllDead
    {
        get
        {
            // A filled slot counts as down at exactly 0 HP with no revive reserved. With three
            // filled slots, two at 0 HP and a third at 0 HP with a revive reserved, the count is 2
            // against 3 and the result is false. An empty squad reads true.
            int count = 0;
            foreach (BattleSquadSlot member in squadSlots)
            {
                if (member.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (member.battleHealthPoint != 0)
                {
                    continue;
                }
                if (member.unitParameter.IsReviveReserved == true)
                {
                    continue;
                }
                ++count;
            }
            return this.GetLivingSquadSlotCount == count;
        }
    }

    public void EnableSquadOptionAll()
    {
        // Only summoned slots are enabled; the next four bulk methods, by contrast, call every
        // slot, filled or empty.
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsSummoned == false)
            {
                continue;
            }
            squadslot.AppliSquadOption(true, false);
        }
    }

    public void ShowActSkillFeatureAll()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            squadslot.SetActSkillFeature(true);
        }
    }

    public void ResetSquadActionAll()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            squadslot.ResetAction();
        }
    }

    public void StartSquadActionAll()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            squadslot.StartAction();
        }
    }

    public void EndSquadActionAll()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            squadslot.EndAction();
        }
    }

    //２つのスロットを入れ替える.
    public void SwapSquadSlot(BattleSquadSlot squadslot1, BattleSquadSlot squadslot2)
    {
        // The two slot objects trade array positions, and their teamType values are traded too, so
        // each array position keeps the team type it had. If either slot is not in this squad, its
        // index is -1 and the array access throws.
        BattleSquad.TYPE fude_type = squadslot1.teamType;
        BattleSquadSlot[] stack = this.squadSlots;
        int stack_index = this.GetIndexSquadSlotReference(squadslot1);

        BattleSquad.TYPE fude_type2 = squadslot2.teamType;
        BattleSquadSlot[] stack_index2 = this.squadSlots;
        int stack_index3 = this.GetIndexSquadSlotReference(squadslot2);
        BattleSquadSlot stack_index_change = stack_index2[stack_index3];
        stack_index2[stack_index3] = stack[stack_index];
        stack[stack_index] = stack_index_change;
        stack[stack_index].teamType = fude_type;
        stack_index2[stack_index3].teamType = fude_type2;
    }


    //リーダーのユニットを取得する
    public BattleSquadSlot GetAttackerData()
    {
        // The loop has no break, so the last slot marked LEADER wins; null when none is.
        BattleSquadSlot Attacker = null;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.squadMemberType != BattleSquadSlot.MEMBER_TYPE.LEADER)
            {
                continue;
            }
            Attacker = squadslot;
        }
        return Attacker;
    }

    /// <summary>
    /// Sets up colliders with both flags true on summoned slots only.
    /// </summary>
    public void SetSquadCollider()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsSummoned == false)
            {
                continue;
            }
            squadslot.unitFrame.SetupCollider(true, true);
        }
    }

    /// <summary>
    /// Skill frame initialization runs on summoned slots, while the completion step below runs on
    /// all filled slots.
    /// </summary>
    public void SetSquadSkillFrameInitialize()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsSummoned == false)
            {
                continue;
            }
            squadslot.unitParameter.SetSkillFrameInitialize();
        }
    }

    public void SetSquadSkillFrameComplete()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.SetSkillFrameComplete();
        }
    }

    /// <summary>
    /// Only filled slots get their user interface initialized.
    /// </summary>
    public void SetSquadUserInterfaceInitialize()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.SetSquadUserInterfaceInitialize();
        }
    }

    /// <summary>
    /// Only filled slots refresh their card frame; SetSquadCardCurtainOn also calls this for the
    /// used slot in an enemy squad.
    /// </summary>
    public void ChangeSquadCardFrameAdviceSP()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.ChangeCardFrameAdviceSP();
        }
    }

    public bool CheckSquadEnableSelect()
    {
        // Starts true and turns false at the first filled slot whose MemberTypeSelect is false, so
        // a squad with no filled slots reads true.
        bool enable_call = true;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            if (squadslot.MemberTypeSelect == false)
            {
                enable_call = false;
                break;
            }
        }
        return enable_call;
    }

    /// <summary>
    /// Only filled slots update their buff number view.
    /// </summary>
    public void SetSquadBuffNumberView()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.SetBuffNumberView();
        }
    }

    /// <summary>
    /// Only filled slots run the awakened skill lookup.
    /// </summary>
    public void OpenSquadAwake()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.SetAwakenedSkillFind();
        }
    }

    public BattleSquadSlot GetSquadCardCurtain()
    {
        // Only an ENEMY squad can return a slot: the first filled one with a positive
        // unitPurposeType, which SetupZako copies from contributionPoint.
        if (this.teamType == TYPE.ENEMY)
        {
            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (squadslot.unitPurposeType > 0)
                {
                    return squadslot;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Forwards flushSquadAcceptStop to each filled slot.
    /// </summary>
    public void flushSquadAcceptStop()
    {
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            squadslot.flushSquadAcceptStop();
        }
    }

    //カードを使ったとき
    //cardはtrue、SPはFalse
    public void SetSquadCardCurtainOn(BattleSquadSlot find_slot, bool card = false)
    {
        // target is the ordinal of the current slot among filled slots without a skillTransmitter,
        // the same number GetIndexSquadSlotIsNotTransmitter gives, and it picks the unit's gauge
        // sprites in canvasKeep.
        int target = 0;
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.IsUnitDataPossible == false)
            {
                continue;
            }
            // Slots are matched by reference, and the card is applied only when the match passes
            // IsSquadExecution; the loop goes on past the match only to count.
            if (squadslot == find_slot)
            {
                if (squadslot.IsSquadExecution == true)
                {
                    // The card, or the SP when card is false, is consumed first, and the summoning
                    // frame is updated before each skill's cooldown is recaptured.
                    squadslot.unitParameter.DeleteCard(card);

                    squadslot.unitFrame.UpdateSummoning();
                    for (int skill_index = squadslot.unitInstance.active_skill_num, down = 0; down < skill_index; ++down)
                    {
                        SkillCoolTime skill_elements = squadslot.GetSkillAlive(down);
                        GarsaTo.ActiveSkill target_skill_core = squadslot.unitInstance.GetActiveSkill(down);

                        // Only skills whose timer is assigned are recaptured and recolored; the
                        // others keep their current gauge and frame.
                        if (skill_elements.IsSquadAssignTimer == true)
                        {
                            skill_elements.CaptureCoolTimeUpdateTimerUsePhase();

                            int aaa1 = target;
                            int aaa2 = down;
                            if (squadslot.teamType == BattleSquad.TYPE.HERO)
                            {
                                if (squadslot.halfCircleOption == true)
                                {
                                    if (squadslot.skillTransmitter == null)
                                    {
                                        float target_fill_time = squadslot.GetSkillAlive(down).coolTimeUpDateShowHoldGage;
                                        SpriteRoot target_sprite = Battle.battleRoot.canvasKeep.GetNgui(aaa1, aaa2);
                                        // The gauge is cut by the part not yet filled: a fill of
                                        // 0.25 truncates 0.75 off the bottom; only hero slots with
                                        // halfCircleOption and no transmitter have such a gauge.
                                        target_sprite.TruncateBottom(1f - target_fill_time);
                                    }
                                }
                            }
                            squadslot.SquadSkillFrameChangeColor(target_skill_core, skill_elements.coolTimeUpDateArrowControl);
                            //もしＳＰが準備完了になったら、更新タイミングとしては最後に行う.
                            if (skill_elements.coolTimeUpDateApplicationSquad == SkillCoolTime.COOLTIME_STATE.WAIT)
                            {
                                skill_elements.InstructorCaptureCoolTimeUpdateInitializeElements();
                                //スキルを発動できるようになたので、スキルの使用ゲージを消す.
                                if (squadslot.teamType == BattleSquad.TYPE.HERO)
                                {

                                    if (squadslot.halfCircleOption == true)
                                    {
                                        if (squadslot.skillTransmitter == null)
                                        {
                                            SpriteRoot canvas_sprite_set = Battle.battleRoot.canvasKeep.GetNgui(aaa1, aaa2);
                                            canvas_sprite_set.Untruncate();
                                            // Each particle system is stopped, cleared and played
                                            // again, so the ready effect restarts from its
                                            // beginning.
                                            UnityEngine.ParticleSystem[] particlecomponent = Battle.battleRoot.canvasKeep.GetNgui_particle(aaa1, aaa2);
                                            foreach (UnityEngine.ParticleSystem adisp in particlecomponent)
                                            {
                                                adisp.Stop();
                                                adisp.Clear();
                                                adisp.Play();
                                            }
                                            // The arrow index is the unit ordinal times
                                            // UNIT_SIZE_TYPE_COUNT plus the skill index: ordinal 1
                                            // and skill 1 give arrow 3.
                                            Battle.battleRoot.canvasKeep.SetNgui_Arrow(true, (aaa1 * BattleSquad.UNIT_SIZE_TYPE_COUNT) + down);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Enemy slots have no gauge here; their card frame is refreshed instead.
                    if (this.teamType == TYPE.ENEMY)
                    {
                        squadslot.ChangeCardFrameAdviceSP();
                    }
                }
            }

            if (squadslot.skillTransmitter == null)
            {
                ++target;
            }
        }

    }


    //編成内の生存数
    public int GetAliveMemberCount
    {
        get
        {
            // Counts filled slots that pass IsSquadSelfAlive; IsAliveNumber reads it.
            int result = 0;
            foreach (BattleSquadSlot possible in squadSlots)
            {
                // 存在判定へ.
                if (possible.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (possible.IsSquadSelfAlive == true)
                {
                    ++result;
                }
            }
            return result;
        }
    }


    //編成内に誰もいなかったらTRUE
    public bool IsZeroCurtain
    {
        get
        {
            // True only when no slot is filled at all; a squad whose members are all dead still
            // reads false.
            bool ret;
            if (this.GetLivingSquadSlotCount == 0)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
    }

    public bool IsSquadCarddValid
    {
        get
        {

            // True when any summoned slot has a skill card set up.
            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsSummoned == false)
                {
                    continue;
                }

                if (squadslot.unitParameter.IsSkillCardSetup == true)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool IsSquadCardRechargeNow
    {
        get
        {

            // True when any summoned slot is recharging a skill card.
            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsSummoned == false)
                {
                    continue;
                }

                if (squadslot.unitParameter.IsSkillCardRechargeNow == true)
                {
                    return true;
                }
            }
            return false;
        }
    }


    public bool IsHpMoveEscape
    {
        get
        {

            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsSummoned == false)
                {
                    continue;
                }

                // Half of total HP is rounded down: with 101 total HP the limit is 50, so 50 HP
                // gives true and 51 does not. The limit comes from the instance's total HP, not
                // from unitHealthMaximum.
                if (squadslot.battleHealthPoint <= UnityEngine.Mathf.FloorToInt(squadslot.unitInstance.parameter.total.hp * 0.5f))
                {
                    return true;
                }
            }
            return false;
        }
    }


    public bool IsHpMoveNow
    {
        get
        {

            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsSummoned == false)
                {
                    continue;
                }

                // True when any summoned slot is below its total HP.
                if (squadslot.battleHealthPoint < squadslot.unitInstance.parameter.total.hp)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool IsAliveNumber
    {
        get
        {
            bool ret;
            // The reverse of GetAliveMemberCount being zero.
            if (this.GetAliveMemberCount == 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return ret;
        }
    }


    public int BossCount
    {
        get
        {
            // Counts filled slots whose unit is a DRAGON_BOSS, reading unitInstance on each filled
            // slot.
            int buff = 0;
            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (squadslot.unitInstance.purposeType == GarsaTo.Unit.PurposeType.DRAGON_BOSS)
                {
                    ++buff;
                }
            }
            return buff;
        }
    }


    public void stackBaseDamageApply()
    {
        // Only slots with status STACK take stack damage in this pass.
        foreach (BattleSquadSlot squadslot in this.squadSlots)
        {
            if (squadslot.status != BattleSquadSlot.STATUS_TYPE.STACK)
            {
                continue;
            }

            // The shared damage list is handed to ReturnToPool before each slot's damage is built
            // and again after SetDamage has read it.
            BattleDamageInfo.ReturnToPool(cachedBattleDamageInfo);
            TWUnitInstance unitData = Battle.GetUnitInstance(squadslot.unitInstanceId);

            // Flat option plus rounded-down percent of base attack, once from GetOptionValue and
            // once from GetOptionValueStraight, plus base stack damage scaled by the correction
            // rate. Option 20, attack 150 and rate 10 give 20 + 15 = 35; with straight options at
            // 0, base 10 and a rate of 1.5 add 15, for 50.
            float stack_reservation = unitData.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.STACK_DAMAGE) + UnityEngine.Mathf.FloorToInt(unitData.parameter.basic.attack * unitData.GetOptionValue(EquipmentOption.OPTION_FUNCTION_TYPE.STACK_DAMAGE_RATE) / 100f);
            float penetration_reservation = unitData.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.STACK_DAMAGE) + UnityEngine.Mathf.FloorToInt(unitData.parameter.basic.attack * unitData.GetOptionValueStraight(EquipmentOption.OPTION_FUNCTION_TYPE.STACK_DAMAGE_RATE) / 100f);
            int stack_damage = (int)(stack_reservation + penetration_reservation);
            stack_damage += (int)(unitData.baseStackDamage * unitData.GetDamageCorrectionRate());

            // Damage is queued only for a slot below its maximum HP and only when the total is
            // positive; an invincible slot is skipped.
            if (squadslot.battleHealthPoint < squadslot.unitHealthMaximum && stack_damage > 0)
            {
                if (squadslot.unitParameter.IsInvincible == true)
                {
                    continue;
                }
                // One pooled damage entry carries the whole amount, and SetEnable turns the slot's
                // damage display on.
                BattleDamageInfo cachedAttackInfo = BattleDamageInfo.m_pool.GetNew();
                cachedAttackInfo.SetDamage(stack_damage, false, false, false, true, true, false, true, true);
                cachedBattleDamageInfo.Add(cachedAttackInfo);
                squadslot.m_damage.SetDamage(false, cachedBattleDamageInfo, null);
                squadslot.m_damage.SetEnable = true;
                BattleDamageInfo.ReturnToPool(cachedBattleDamageInfo);
            }
        }
    }
    /* =================================================================================================
    //以下ＡＩ情報用.
    //AI情報にスキルデータを返す.
    =====================================================================================================*/
    //自軍用（指定者用）
    public void MyselfAiActiveSkillDelivery(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // Each summoned, non-rotating member offers every active skill with the AI_SELF_TARGET
        // pattern whose assigned-timer state equals is_available, so the caller picks whether it
        // gets ready or waiting skills; no targeting is run for these.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);
                if (ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.AI_SELF_TARGET) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                        skill_status.SkillAiInfoSetElements(member, down);
                        ary.Add(skill_status);
                    }
                }
            }
        }

    }

    //自軍用（対象軍用）
    public void MyselfAiActiveSkillDelivery_further(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // For skills with a SQUAD_SWEETS pattern, targets are computed into the shared cachedLog,
        // and a skill is added only when it finds targets and _CheckAiInfoSetRange accepts that
        // number against the skill's target_count.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                //味方の人に回復スキルをわたす
                if (
                    ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_SUPER) == true ||
                    ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_MODERATION) == true ||
                    ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_NATURAL) == true
                    )
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));
                        if (cachedLog.atk_targetset.m_dicTargetSquad.Count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(cachedLog.atk_targetset.m_dicTargetSquad.Count, cachedLog.atk_targetset.target_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    //味方回復（HPが半分以下の味方がいる場合）
    public void MyselfAiActiveSkillDelivery_further_1body_recovery(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // For squad recovery skills, only targets at or below half their total HP (rounded down)
        // are counted, and that count, not the full target number, goes to _CheckAiInfoSetRange.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (ActiveSkillSys.IsActRecoverySquad(core_element) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));

                        int count = 0;
                        foreach (System.Collections.Generic.KeyValuePair<long, BattleTargetSquad> pair in cachedLog.atk_targetset.m_dicTargetSquad)
                        {
                            BattleTargetSquad targetsquad = pair.Value;
                            BattleSquadSlot one = targetsquad.GetAttachSquadInfo();
                            if (one.battleHealthPoint <= UnityEngine.Mathf.FloorToInt(one.unitInstance.parameter.total.hp * 0.5f))
                            {
                                ++count;
                            }
                        }
                        if (count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(count, cachedLog.atk_targetset.target_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    //味方サポーター＃１
    public void MyselfAiActiveSkillDelivery_further_1body_defense(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // Same flow as the SQUAD_SWEETS method, but the skill must be a squad defense-up skill.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (ActiveSkillSys.IsActDefenseUpSquad(core_element) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));
                        if (cachedLog.atk_targetset.m_dicTargetSquad.Count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(cachedLog.atk_targetset.m_dicTargetSquad.Count, cachedLog.atk_targetset.target_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    //味方サポーター＃２
    public void MyselfAiActiveSkillDelivery_further_1body_attack(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // Same flow again, for squad attack-up skills.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (ActiveSkillSys.IsActAttackUpSquad(core_element) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));
                        if (cachedLog.atk_targetset.m_dicTargetSquad.Count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(cachedLog.atk_targetset.m_dicTargetSquad.Count, cachedLog.atk_targetset.target_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    //味方サポーター＃２カウント数取得版
    public void MyselfAiActiveSkillDelivery_further_cooltime_count_get(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // For squad cooldown-down skills, every skill of every target is tallied: count takes
        // those with an assigned timer and mysquad_count takes all. Two targets with 2 and 3
        // skills, 1 and 2 of them assigned, give 3 against 5.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (ActiveSkillSys.IsActCoolTimeDownSquad(core_element) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        int count = 0;
                        int mysquad_count = 0;
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));

                        foreach (System.Collections.Generic.KeyValuePair<long, BattleTargetSquad> pair in cachedLog.atk_targetset.m_dicTargetSquad)
                        {
                            BattleTargetSquad targetsquad = pair.Value;
                            BattleSquadSlot one = targetsquad.GetAttachSquadInfo();

                            // The inner loop uses its own i2 and down2, so the outer skill index
                            // down stays intact for SkillAiInfoSetElements.
                            for (int i2 = one.unitInstance.active_skill_num, down2 = 0; down2 < i2; ++down2)
                            {
                                SkillCoolTime skill_one2 = one.GetSkillAlive(down2);
                                if (skill_one2.IsSquadAssignTimer == true)
                                {
                                    ++count;
                                }
                                ++mysquad_count;
                            }
                        }
                        if (count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(count, mysquad_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    //味方サポーター＃３
    public void MyselfAiActiveSkillDelivery_further_1body_stack(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available)
    {
        // Like the cooldown tally, but for stack-up skills, and a target skill counts when
        // IsSquadAssignOff is false.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (ActiveSkillSys.IsActStackUpSquad(core_element) == true)
                {
                    SkillCoolTime skill_one = member.GetSkillAlive(down);
                    if (skill_one.IsSquadAssignTimer == is_available)
                    {
                        int count = 0;
                        int mysquad_count = 0;
                        TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));

                        foreach (System.Collections.Generic.KeyValuePair<long, BattleTargetSquad> pair in cachedLog.atk_targetset.m_dicTargetSquad)
                        {
                            BattleTargetSquad targetsquad = pair.Value;
                            BattleSquadSlot one = targetsquad.GetAttachSquadInfo();

                            for (int i2 = one.unitInstance.active_skill_num, down2 = 0; down2 < i2; ++down2)
                            {
                                SkillCoolTime skill_one2 = one.GetSkillAlive(down2);
                                if (skill_one2.IsSquadAssignOff == false)
                                {
                                    ++count;
                                }
                                ++mysquad_count;
                            }
                        }
                        if (count > 0)
                        {
                            if (SkillAI._CheckAiInfoSetRange(count, mysquad_count) == true)
                            {
                                SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                                skill_status.SkillAiInfoSetElements(member, down);
                                ary.Add(skill_status);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// With direct false every support kind is skipped; with direct true only SQUAD_SWEETS,
    /// recovery and cooldown-down skills are skipped, so defense, attack and stack skills stay. Any
    /// skill with at least one target is added, with no range check.
    /// </summary>
    public void MyselfAiActiveSkillDelivery_further_1body_ct(ref System.Collections.Generic.List<SkillAIInfo> ary, bool is_available, bool direct)
    {
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                GarsaTo.ActiveSkill core_element = member.unitInstance.GetActiveSkill(down);

                if (direct == false)
                {
                    //味方サポート系のスキルは全面的に除外
                    if (ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_SUPER) == true ||
                        ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_MODERATION) == true ||
                        ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_NATURAL) == true ||

                        ActiveSkillSys.IsActRecoverySquad(core_element) == true ||
                        ActiveSkillSys.IsActDefenseUpSquad(core_element) == true || //#1
                        ActiveSkillSys.IsActAttackUpSquad(core_element) == true || //#2
                        ActiveSkillSys.IsActCoolTimeDownSquad(core_element) == true ||
                        ActiveSkillSys.IsActStackUpSquad(core_element) == true) //#3
                    {
                        continue;
                    }
                }
                else if (
                        ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_SUPER) == true ||
                        ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_MODERATION) == true ||
                        ActiveSkillSys.HasPattern(core_element, SkillPatternInfo.ACTIVE_SKILL_PATTERN.SQUAD_SWEETS_NATURAL) == true ||

                        ActiveSkillSys.IsActRecoverySquad(core_element) == true ||
                        ActiveSkillSys.IsActCoolTimeDownSquad(core_element) == true
                )
                {
                    continue;
                }

                SkillCoolTime skill_one = member.GetSkillAlive(down);
                if (skill_one.IsSquadAssignTimer == is_available)
                {
                    TargetingPattern.AttackTargeting(member, ref cachedLog.atk_targetset, core_element, ActiveSkillSys.GetPatternInfo(core_element));
                    if (cachedLog.atk_targetset.m_dicTargetSquad.Count > 0)
                    {
                        SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                        skill_status.SkillAiInfoSetElements(member, down);
                        ary.Add(skill_status);
                    }
                }
            }
        }
    }


    //発動可能なスキルが一つもなければtrue
    public bool IsNoSkillReady()
    {
        // Returns false at the first active skill with an assigned timer on a summoned,
        // non-rotating member, and true otherwise, including when no member qualifies.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            //Rotation除外
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                SkillCoolTime skill_one = member.GetSkillAlive(down);
                if (skill_one.IsSquadAssignTimer == true)
                {
                    return false;
                }
            }

        }
        return true;
    }



    //ゲージが進んでいるSPを取得
    public void SquadSpAccumulatorAdvance(ref System.Collections.Generic.List<SkillAIInfo> ary)
    {
        // Adds the ready skills (assigned timer) whose coolTimeUpDateArrowControl is above zero,
        // from summoned, non-rotating members.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            //Rotation除外
            if (member.unitParameter.IsRotation == true)
            {
                continue;
            }

            for (int i = member.unitInstance.active_skill_num, down = 0; down < i; ++down)
            {
                SkillCoolTime skill_one = member.GetSkillAlive(down);
                if (skill_one.IsSquadAssignTimer == true)
                {
                    if (skill_one.coolTimeUpDateArrowControl > 0)
                    {
                        SkillAIInfo skill_status = SkillAI.SkillAiInfo_Get();
                        skill_status.SkillAiInfoSetElements(member, down);
                        ary.Add(skill_status);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each filled slot gets the opposite of call as its option flag.
    /// </summary>
    public void SquadOptionControlAll(bool call)
    {
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsUnitDataPossible == false)
            {
                continue;
            }
            member.AppliSquadOption(call == false, false);
        }
    }

    //編成内で最大のinstance_id
    public long MaxUnitInstanceId
    {
        // Starts from 0, so an empty squad, or one with only negative ids, gives 0.
        get
        {
            long target1 = 0;
            foreach (BattleSquadSlot member in squadSlots)
            {
                if (member.IsUnitDataPossible == false)
                {
                    continue;
                }
                if (member.unitInstanceId > target1)
                {
                    target1 = member.unitInstanceId;
                }
            }

            return target1;
        }
    }

    /// <summary>
    /// Runs InstructorAlertSetup on every summoned slot.
    /// </summary>
    public void AllAlertStatusOff()
    {
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSummoned == false)
            {
                continue;
            }
            member.InstructorAlertSetup();
        }
    }

    //倒された召喚物を参戦中の全員に通知する.
    public void GetAllSlotDrop(BattleSquadSlot slot)
    {
        // slot may belong to another squad; each summon of it marked dead has its true_unit_id
        // passed to every summoned slot of this squad.
        foreach (BattleSquadSlot.SummonData drop in slot.modelSummonData)
        {
            if (drop.is_dead == false)
            {
                continue;
            }
            foreach (BattleSquadSlot squadslot in this.squadSlots)
            {
                if (squadslot.IsSummoned == false)
                {
                    continue;
                }
                squadslot.DerivedFunctionSummonCheck(drop.true_unit_id);
            }
        }
    }

    //編成内の召喚物で生存している数.
    public int GetSquadSummonAliveNum()
    {
        // Each summon id of a filled slot is looked up in this squad with GetSquadSlot, so id 0 or
        // an id held elsewhere is skipped, and a summon listed under two summoners is counted
        // twice.
        int count = 0;
        foreach (BattleSquadSlot slot in this.squadSlots)
        {
            if (slot.IsUnitDataPossible == false)
            {
                continue;
            }
            foreach (BattleSquadSlot.SummonData summon in slot.modelSummonData)
            {
                BattleSquadSlot summoned = GetSquadSlot(summon.true_unit_id);
                if (summoned == null)
                {
                    continue;
                }
                if (summoned.IsUnitDataPossible == true && summoned.IsSquadSelfAlive == true)
                {
                    ++count;
                }
            }
        }
        return count;
    }

    //生存しているボスのスロットを初期化する.
    public void InitBossSlot()
    {
        // IsSquadSelfAlive is tested before unitInstance is checked for null; each living
        // DRAGON_BOSS slot is reset with InitLocal.
        foreach (BattleSquadSlot member in squadSlots)
        {
            if (member.IsSquadSelfAlive == false)
            {
                continue;
            }
            if (member.unitInstance == null)
            {
                continue;
            }
            if (member.unitInstance.purposeType == GarsaTo.Unit.PurposeType.DRAGON_BOSS)
            {
                member.InitLocal();
            }
        }
    }

    // 戦闘不能になったキャラクターの数.
    public int get_DiedUnitCount()
    {
        // Counts every slot that reports IsDead, with no filled-slot check.
        int count = 0;
        foreach (BattleSquadSlot slot in squadSlots)
        {
            if (slot.IsDead)
            {
                ++count;
            }
        }
        return count;
    }
}
