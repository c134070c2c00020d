/*
 * Works out which battle slots a skill or defensive action hits, writing the chosen slots into a
 * BattleTargetSet. The public entry points (AttackTargeting, HitTarget, DefenceTargeting,
 * FightToDeathTargeting) first reset the target set and per-turn counters as needed. They then go
 * through Default, Defence or Aggro, which turn a targeting id into a Targeting delegate from
 * targeting_id_to_pattern and run it. Each squad is a 3x3 grid of nine slots numbered row by row,
 * so row is index / 3 and column is index % 3; the Get*Index helpers walk that grid and return -1
 * off its edge. The Qual* patterns build on shared helpers (row, column, cross, around, all,
 * random, sorted) that filter slots by UNIT_STATUE_TYPE and report inspected slots to
 * Battle.Instance.perf_target. The nested SummonSys keeps its own queue of squad indices waiting
 * to be summoned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public partial class TargetingPattern {

    public enum TARGET_SQUAD {
        SELF = 0,
        ALLY = 1,
        ENEMY = 2,
        BOTH = 3
    }

    /// <summary>
    /// Filter applied by AddTargetByStatus and AddCandidateByStatus: ALL admits any slot not
    /// IsDead; TANKER admits slots not IsDead that are titans or provoking; DEAD admits slots not
    /// yet IsDead whose m_buff.is_dying is set; LIVE admits only slots whose IsDead is true.
    /// </summary>
    public enum UNIT_STATUE_TYPE {
        ALL = 0,
        LIVE = 1,
        DEAD = 2,
        TANKER = 3
    }

    /// <summary>
    /// Named values for three targeting ids that also appear as keys in both targeting_id_to_squad
    /// and targeting_id_to_pattern.
    /// </summary>
    public enum TARGET_PATTERN {
        RANDOM_3RD = 2045,
        ALL_ENEMY_SUB_ROW = 2145,
        ALL_ENEMY_MID_ROW = 1191
    }

    /// <summary>
    /// Signature shared by every pattern: the acting slot decides which squads are searched, and
    /// the pattern appends targets into bts and sets or adds to bts.target_count.
    /// </summary>
    private delegate void Targeting( BattleSquadSlot slot, ref BattleTargetSet bts );

    public const int MAX_MARK_BUFF_COUNT = 4;

    /// <summary>
    /// Read only through GetTargetingType, which uses the indexer, so every targeting id that
    /// callers classify must have an entry here; the returned value is the one stored in each
    /// entry.
    /// </summary>
    private static Dictionary<int, TARGET_SQUAD> targeting_id_to_squad
        = new Dictionary<int, TARGET_SQUAD>()
        {
            // SELF
            { 1011, TARGET_SQUAD.SELF },
            { 1012, TARGET_SQUAD.SELF },
            { 1013, TARGET_SQUAD.SELF },
            { 1024, TARGET_SQUAD.SELF },
            { 1034, TARGET_SQUAD.SELF },
            { 1045, TARGET_SQUAD.SELF},
            { 1047, TARGET_SQUAD.SELF },
            { 1050, TARGET_SQUAD.SELF },
            { 1052, TARGET_SQUAD.SELF},
            { 1054, TARGET_SQUAD.SELF },
            { 1055, TARGET_SQUAD.SELF },
            { 1056, TARGET_SQUAD.SELF },
            { 1111, TARGET_SQUAD.SELF },
            { 1112, TARGET_SQUAD.SELF},
            { 1113, TARGET_SQUAD.SELF},
            { 1150, TARGET_SQUAD.SELF},
            { 1155, TARGET_SQUAD.SELF},
            { 1156, TARGET_SQUAD.SELF},
            { 1157, TARGET_SQUAD.SELF},
            { 1160, TARGET_SQUAD.SELF},
            { 1161, TARGET_SQUAD.SELF},
            { 1162, TARGET_SQUAD.SELF},
            { 1165, TARGET_SQUAD.SELF},
            { 1167, TARGET_SQUAD.SELF},
            { 1170, TARGET_SQUAD.SELF},
            { 1191, TARGET_SQUAD.SELF},
            { 1210, TARGET_SQUAD.SELF},
            { 1211, TARGET_SQUAD.SELF},
            
            // ALLY
            { 2000, TARGET_SQUAD.ALLY },
            { 2002, TARGET_SQUAD.ALLY },
            { 2011, TARGET_SQUAD.ALLY },
            { 2012, TARGET_SQUAD.ALLY },
            { 2013, TARGET_SQUAD.ALLY },
            { 2017, TARGET_SQUAD.ALLY },
            { 2024, TARGET_SQUAD.ALLY },
            { 2034, TARGET_SQUAD.ALLY },
            { 2045, TARGET_SQUAD.ALLY },
            { 2046, TARGET_SQUAD.ALLY },
            { 2047, TARGET_SQUAD.ALLY },
            { 2061, TARGET_SQUAD.ALLY },
            { 2081, TARGET_SQUAD.ALLY },
            { 2101, TARGET_SQUAD.ALLY },
            { 2111, TARGET_SQUAD.ALLY },
            { 2140, TARGET_SQUAD.ALLY },
            { 2145, TARGET_SQUAD.ALLY },
            { 2147, TARGET_SQUAD.ALLY },
            { 2200, TARGET_SQUAD.ALLY },
            { 2311, TARGET_SQUAD.ALLY },
            { 2312, TARGET_SQUAD.ALLY },
            { 2313, TARGET_SQUAD.ALLY },
            { 2314, TARGET_SQUAD.ALLY },
            { 2315, TARGET_SQUAD.ALLY },
            { 3008, TARGET_SQUAD.ALLY },
            { 3011, TARGET_SQUAD.ENEMY },
            // ENEMY
            { 4000, TARGET_SQUAD.ENEMY },
            { 4001, TARGET_SQUAD.ENEMY },
            { 4002, TARGET_SQUAD.ALLY },
            // SELF
            { 5000, TARGET_SQUAD.SELF }
        };

    /// <summary>
    /// Search order of enemy columns for Qual2000, one row per attacker column: row N lists the
    /// columns to try, nearest first. For an attacker in column 1 the enemy columns are tried as 1,
    /// then 0, then 2; for column 2 they are tried as 2, 1, 0.
    /// </summary>
    private static int[,] MATRIX_OFFSET_SQUAD_HORIZONTAL = new int[3, 3]{
            {0, 1, 2},
            {1, 0, 2},
            {2, 1, 0}  
    };

    /// <summary>
    /// Dispatch table used by Default, Defence and Aggro through the indexer, so any id they look
    /// up that is not a key here throws KeyNotFoundException. Key 0 is reserved for Aggro's
    /// single-slot DefenceTarget, and 5000 reuses the self-target pattern Qual1050.
    /// </summary>
    private static Dictionary<int, Targeting> targeting_id_to_pattern
        = new Dictionary<int, Targeting>()
        {
            { 0, DefenceTarget },
            { 1011, Qual1011 },
            { 1012, Qual1012 },
            { 1013, Qual1013 },
            { 1024, Qual1024 },
            { 1034, Qual1034 },
            { 1045, Qual1045 },
            { 1047, Qual1047 },
            { 1050, Qual1050 },
            { 1052, Qual1052 },
            { 1054, Qual1054 },
            { 1055, Qual1055 },
            { 1056, Qual1056 },
            { 1111, Qual1111 },
            { 1112, Qual1112 },
            { 1113, Qual1113 },
            { 1150, Qual1150 },
            { 1155, Qual1155 },
            { 1156, Qual1156 },
            { 1157, Qual1157 },
            { 1160, Qual1160 },
            { 1161, Qual1161 },
            { 1162, Qual1162 },
            { 1165, Qual1165 },
            { 1167, Qual1167 },
            { 1170, Qual1170 },
            { 1191, Qual1191 },
            { 1210, Qual1210 },
            { 1211, Qual1211 },
            { 2000, Qual2000 },
            { 2002, Qual2002 },
            { 2011, Qual2011 },
            { 2012, Qual2012 },
            { 2013, Qual2013 },
            { 2017, Qual2017 },
            { 2024, Qual2024 },
            { 2034, Qual2034 },
            { 2045, Qual2045 },
            { 2046, Qual2046 },
            { 2047, Qual2047 },
            { 2061, Qual2061 },
            { 2081, Qual2081 },
            { 2101, Qual2101 },
            { 2111, Qual2111 },
            { 2140, Qual2140 },
            { 2145, Qual2145 },
            { 2147, Qual2147 },
            { 2200, Qual2200 },
            { 2311, Qual2311 },
            { 2312, Qual2312 },
            { 2313, Qual2313 },
            { 2314, Qual2314 },
            { 2315, Qual2315 },
            { 3008, Qual3008 },
            { 3011, Qual3011 },
            { 4002, Qual4002 },
            { 5000, Qual1050 }
        };

    // 행 단위 슬롯 인덱스
    private static int[,] MATRIX_ROW_INDEX = new int[3, 3]{
            {0, 1, 2},
            {3, 4, 5},
            {6, 7, 8}
    };

    // 열 단위 슬롯 인덱스
    private static int[,] MATRIX_COLUMN_INDEX = new int[3, 3]{
            {0, 3, 6},
            {1, 4, 7},
            {2, 5, 8}
    };

    // 십자 모양 슬롯
    private static bool[] CROSS_PATTERN_MASK = new bool[]{ false, true, false, true, true, true, false, true, false };

    /// <summary>
    /// Scratch list for ClearNonHittable, which collects keys first and removes them afterwards
    /// because a Dictionary cannot be modified while it is being enumerated; it is static, shared
    /// by all calls, and emptied at the start and end of each call.
    /// </summary>
    private static List<long> summon_targets_list = new List<long>();

    /// <summary>
    /// 타게팅 id에 해당하는 Squad의 type 정보를 가져온다.
    /// </summary>
    /// <param name="targeting_id"></param>
    /// <returns></returns>
    public static TARGET_SQUAD GetTargetingType( int targeting_id )
    {
        // Indexer lookup, so an id without an entry throws KeyNotFoundException instead of
        // returning a default side.
        return targeting_id_to_squad[ targeting_id ];
    }

    /// <summary>
    /// Slot one column to the left in the same row, or -1 when index is outside 0..8 or already in
    /// column 0.
    /// </summary>
    private static int GetLeftIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        // Subtracting 1 can wrap into the previous row, which the row check then rejects: for
        // index 3, next is 2, and 3 / 3 = 1 differs from 2 / 3 = 0, so the result stays -1; for
        // index 0, next is -1 and fails the lower bound.
        int next = index - 1;

        if( next <= max_index && next > -1 && index / 3 == next / 3 )
        {
            result = next;
        }

        return result;
    }

    /// <summary>
    /// Slot one column to the right in the same row, or -1 at column 2 or for an out-of-range
    /// index.
    /// </summary>
    private static int GetRightIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = index + 1;

        // Same row test as GetLeftIndex: index 2 gives next 3, which is in row 1, so -1; index 8
        // gives 9, which fails the upper bound.
        if( next <= max_index && next > -1 && index / 3 == next / 3 )
        {
            result = next;
        }

        return result;
    }

    /// <summary>
    /// Slot one row up in the same column, or -1 from row 0 or for an out-of-range index.
    /// </summary>
    private static int GetUpIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = index - 3;

        // Moving by 3 never changes the column, so only the bounds are checked: index 1 gives -2
        // and returns -1, index 4 gives 1.
        if( next <= max_index && next > -1 )
        {
            result = next;
        }

        return result;
    }

    /// <summary>
    /// Slot one row down in the same column, or -1 from row 2 or for an out-of-range index.
    /// </summary>
    private static int GetDownIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = index + 3;

        // Index 6 gives 9, which is past the last slot, so -1; index 4 gives 7.
        if( next <= max_index && next > -1 )
        {
            result = next;
        }

        return result;
    }

    /// <summary>
    /// Diagonal neighbour built as left then up, so the result is -1 if either step leaves the
    /// grid: 4 gives 3 and then 0, while 1 gives 0 and then -1.
    /// </summary>
    private static int GetLeftUpIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = GetLeftIndex( index );

        if( next != -1 )
        {
            next = GetUpIndex( next );

            if( next != -1 )
            {
                result = next;
            }
        }

        return result;
    }

    /// <summary>
    /// Diagonal neighbour built as left then down: 4 gives 3 and then 6, while 6 gives -1 because
    /// its down step would reach 9.
    /// </summary>
    private static int GetLeftDownIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = GetLeftIndex( index );

        if( next != -1 )
        {
            next = GetDownIndex( next );

            if( next != -1 )
            {
                result = next;
            }
        }

        return result;
    }

    /// <summary>
    /// Diagonal neighbour built as right then up: 4 gives 5 and then 2, while 2 gives -1 at the
    /// right edge.
    /// </summary>
    private static int GetRightUpIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = GetRightIndex( index );

        if( next != -1 )
        {
            next = GetUpIndex( next );

            if( next != -1 )
            {
                result = next;
            }
        }

        return result;
    }

    /// <summary>
    /// Diagonal neighbour built as right then down: 4 gives 5 and then 8, while 7 gives 8 and then
    /// -1.
    /// </summary>
    private static int GetRightDownIndex( int index )
    {
        int max_index = 8;
        int result = -1;

        if( index > max_index || index < 0 )
        {
            return result;
        }

        int next = GetRightIndex( index );

        if( next != -1 )
        {
            next = GetDownIndex( next );

            if( next != -1 )
            {
                result = next;
            }
        }

        return result;
    }

    /// <summary>
    /// Per-instance summon bookkeeping: unsummon_index is a queue of squad indices waiting to be
    /// summoned, read from the front by GetNextSummonSquadIndex. summon_buff_marks collects squads
    /// marked during a turn, and ProcessByTurnSummonBuff moves at most one of them into the queue
    /// per call and then clears the marks.
    /// </summary>
    public class SummonSys
    {
        /// <summary>
        /// Waiting queue; SetUnsummonSquadIndex keeps it free of duplicates, and index 0 is the
        /// next squad returned.
        /// </summary>
        private List<int> unsummon_index = new List<int>();
        /// <summary>
        /// Squad indices marked since the last ClearSummonBuffMark; ProcessByTurnSummonBuff picks
        /// from it.
        /// </summary>
        private List<int> summon_buff_marks = new List<int>();

        public SummonSys()
        { }

        ~SummonSys()
        { }

        /// <summary>
        /// 소환대기 리스트에 추가한다.
        /// </summary>
        /// <param name="squad_index"></param>
        public void SetUnsummonSquadIndex( int squad_index )
        {
            // A squad already waiting is left where it is, so this method never queues the same
            // index twice.
            for( int i = 0; i < unsummon_index.Count; i++ )
            {
                if( unsummon_index[i] == squad_index )
                {
                    return;
                }
            }

            // 매턴 행동을 시작할때 무작위로 소환순서 지정.
            if( UnityEngine.Random.Range( 0, 2 ) == 0 )
            {
                // The int overload of Random.Range excludes its maximum, so the roll is 0 or 1
                // with equal chance: on 0 the squad goes to the back of the queue, otherwise to
                // the front, where GetNextSummonSquadIndex returns it first.
                unsummon_index.Add( squad_index );
            }
            else
            {
                unsummon_index.Insert( 0, squad_index );
            }
        }

        /// <summary>
        /// 소환대기 리스트의 첫번째 squad_index를 가져온다.
        /// </summary>
        /// <returns></returns>
        public int GetNextSummonSquadIndex()
        {
            // -1 is the empty-queue sentinel, so callers must test for it before using the result
            // as a squad index.
            if( unsummon_index.Count <= 0 )
            {
                return -1;
            }

            // Reads and then removes the front entry, so each queued index is handed out exactly
            // once.
            int squad_index = unsummon_index[0];

            // 소환리스트서 제거..
            unsummon_index.RemoveAt( 0 );
            return squad_index;
        }

        /// <summary>
        /// Linear membership test over the waiting queue, used by SetSummonBuffMark.
        /// </summary>
        private bool FindSquadInSummonWaitList( int nSquadIndex )
        {
            for( int i = 0; i < unsummon_index.Count; i++ )
            {
                if( unsummon_index[i] == nSquadIndex )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 소환 대기 리스트에 담겨있는 횟수.
        /// </summary>
        public int GetUnsummonSquadCount()
        {
            return unsummon_index.Count;
        }

        /// <summary>
        /// 남아있는 소환 리스트를 초기화.
        /// </summary>
        public void ClearUnsummonIndexList()
        {
            unsummon_index.Clear();
        }

        public void ClearSummonBuffMark()
        {
            summon_buff_marks.Clear();
        }

        /// <summary>
        /// 소환술에 디버프를 받았는지 마크를 설정(한턴에 한번만 받도록)
        /// </summary>
        /// <param name="squad_index"></param>
        public void SetSummonBuffMark( int squad_index )
        {
            // A squad that is already waiting in the summon queue is not marked again.
            if( FindSquadInSummonWaitList( squad_index ) == true )
            {
                return;
            }

            summon_buff_marks.Add( squad_index );
        }

        /// <summary>
        /// 소환력 데미지를 입히는 디버프에 한턴에 한번만 노출되도록 제어.
        /// </summary>
        /// <returns></returns>
        public bool ProcessByTurnSummonBuff()
        {
            // With no marks nothing changes and false is returned; otherwise one mark is chosen
            // uniformly, because Range(0, Count) covers every position.
            if( summon_buff_marks.Count <= 0 )
            {
                return false;
            }

            int squad_index = UnityEngine.Random.Range( 0, summon_buff_marks.Count );

            // Queuing goes through SetUnsummonSquadIndex, so a squad already waiting stays in
            // place and a new one lands at the front or back at random; all marks are then
            // dropped, so the unpicked squads get no entry from this call.
            SetUnsummonSquadIndex( summon_buff_marks[ squad_index ] );
            ClearSummonBuffMark();

            return true;
        }
    }

    /// <summary>
    /// Decides whether a chained side hit happens. It returns false when bts is not targeting or is
    /// passed, or when a skill with extra targets (target_count_add &gt; 0) lacks the multi-hit
    /// pattern. It also returns false when the skill has none of four patterns: single hit, multi
    /// hit, single buff, single debuff. Otherwise it rolls against a chance chosen by the first
    /// HasPattern match in that order.
    /// </summary>
    public static bool CheckCowardSkill( BattleSquadSlot attack_slot, ref BattleTargetSet bts )
    {
        if( false == bts.targeting )
        {
            return false;
        }

        if( true == bts.pass )
        {
            return false;
        }

        // The skill is looked up on the attacker's unit by the slot index stored in bts, so
        // bts.UsedActiveSkillSlotIndex must already be set when a pattern reaches this check.
        GarsaTo.ActiveSkill active_skill = attack_slot.unitInstance.GetActiveSkill( bts.UsedActiveSkillSlotIndex );

        // 대상 스킬이 타겟이 2명 이상인가????
        if( bts.target_count_add > 0 )
        {
            if( null == ActiveSkillSys.GetPatternInfo( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_MULTI_3RD ) )
            {
                return false;
            }
        }

        if( null == ActiveSkillSys.GetPatternInfo( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_SINGLE ) )
        {
            if( null == ActiveSkillSys.GetPatternInfo( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_MULTI_3RD ) )
            {
                if( null == ActiveSkillSys.GetPatternInfo( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_BUFF_SINGLE ) )
                {
                    if( null == ActiveSkillSys.GetPatternInfo( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_DEBUFF_SINGLE ) )
                    {
                        return false;
                    }
                }
            }
        }

        // Chances by first matching pattern: single hit 100, single buff 50, multi hit 35, single
        // debuff 50, and 20 when none of these HasPattern checks match.
        float percent = 0.0f;
        if( ActiveSkillSys.HasPattern( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_SINGLE ) )
            percent = 100.0f;
        else if( ActiveSkillSys.HasPattern( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_BUFF_SINGLE ) )
            percent = 50.0f;
        else if( ActiveSkillSys.HasPattern( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_MULTI_3RD ) )
            percent = 35.0f;
        else if( ActiveSkillSys.HasPattern( active_skill, SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_DEBUFF_SINGLE ) )
            percent = 50.0f;
        else
            percent = 20.0f;

        // The roll is an int in 0..99 and succeeds only when it is below percent, so 100 always
        // succeeds and 35 succeeds on rolls 0..34.
        if( UnityEngine.Random.Range( 0, 100 ) >= percent )
            return false;

        return true;
    }

    /// <summary>
    /// Chooses the targeting id for an attack. It starts from the pattern's n_Targeting and
    /// replaces it with 2200 for a single-hit attack pattern. The under-structure buff is tested
    /// last and forces 3011, so it wins over the single-hit substitution.
    /// </summary>
    private static void Default( BattleSquadSlot slot, ref BattleTargetSet bts, ActiveSkillPatternInfo active_skill )
    {
        int targeting = active_skill.n_Targeting;

        if( (int)SkillPatternInfo.ACTIVE_SKILL_PATTERN.ACTIVE_HIT_SINGLE == active_skill.n_SkillAttackPattern )
        {
            targeting = 2200;
        }

        // 방어구축시 강제 타겟 치환..
        if( true == slot.m_buff.squad_under_structure )
        {
            targeting = 3011;
        }

        // Indexer lookup, so the chosen id must be a key in targeting_id_to_pattern or this throws
        // KeyNotFoundException.
        var target = targeting_id_to_pattern[ targeting ];

        // Set before the pattern runs because CheckCowardSkill, reached from Qual2200, returns
        // false while bts.targeting is false.
        bts.targeting = true;
        target( slot, ref bts );
    }

    /// <summary>
    /// Runs the pattern's own targeting id without the single-hit or structure overrides and
    /// without setting bts.targeting.
    /// </summary>
    private static void Defence( BattleSquadSlot slot, ref BattleTargetSet bts, ActiveSkillPatternInfo active_skill )
    {
        int targeting = active_skill.n_Targeting;

        var target = targeting_id_to_pattern[ targeting ];
        target( slot, ref bts );
    }

    /// <summary>
    /// Runs the key-0 pattern, which targets the given slot alone and only if it is alive.
    /// </summary>
    public static void Aggro( BattleSquadSlot singleTarget, ref BattleTargetSet bts )
    {
        var target = targeting_id_to_pattern[ 0 ];
        target( singleTarget, ref bts );
    }

    public static void HitTarget( BattleSquadSlot target_squad_slot, ref BattleTargetSet bts, ActiveSkill active_skill, ActiveSkillPatternInfo active_skill_pattern )
    {
        // Only the target list is cleared here, unlike the FullReset in AttackTargeting, and the
        // targeting counters and perf_target data are kept.
        bts.ClearTarget();

        // The perf_target timer brackets only the Default call, so it measures the pattern lookup
        // and the targeting itself.
        Battle.Instance.perf_target.BeginTime();
        Default( target_squad_slot, ref bts, active_skill_pattern );
        Battle.Instance.perf_target.EndTime();

    }

    /// <summary>
    /// Main attack entry point. With bClearTargetData false the previous contents of bts survive
    /// and the pattern adds to them; Qual4002 depends on this, since it reads bts.FirstTarget
    /// before doing its own FullReset.
    /// </summary>
    public static void AttackTargeting( BattleSquadSlot target_squad_slot, ref BattleTargetSet bts, ActiveSkill active_skill, ActiveSkillPatternInfo active_skill_pattern, bool bClearTargetData = true )
    {
        if( true == bClearTargetData )
        {
            bts.FullReset();
        }

        // Targeting counts and perf_target are reset even when bts keeps its data, so the slots
        // reported for this attack start from empty.
        BattleTargetSquad.ClearTargetingCount();
        Battle.Instance.perf_target.Clear();

        // Stored on bts before the pattern runs so it is present while targets are chosen.
        bts.UsedActiveSkill = active_skill;

        Default( target_squad_slot, ref bts, active_skill_pattern );
    }

    public static void DefenceTargeting( BattleSquadSlot target_squad_slot, ref BattleTargetSet bts, ActiveSkill active_skill, ActiveSkillPatternInfo active_skill_pattern )
    {
        // Full reset each time, so a defensive skill never adds to targets left over from an
        // earlier action.
        bts.FullReset();
        BattleTargetSquad.ClearTargetingCount();
        Battle.Instance.perf_target.Clear();

        bts.UsedActiveSkill = active_skill;

        Defence( target_squad_slot, ref bts, active_skill_pattern );
    }

    /// <summary>
    /// Overload without a skill: after the same resets it targets only the given slot, and only if
    /// that slot is alive.
    /// </summary>
    public static void DefenceTargeting( BattleSquadSlot target_squad_slot, ref BattleTargetSet bts )
    {
        bts.FullReset();
        BattleTargetSquad.ClearTargetingCount();
        Battle.Instance.perf_target.Clear();
        
        Aggro( target_squad_slot, ref bts );
    }

    /// <summary>
    /// Makes the given slot the single target, using its fightto_index and rsc_id, without checking
    /// whether it is alive; target_count becomes 1.
    /// </summary>
    public static void FightToDeathTargeting( BattleSquadSlot fight_to_death_unit, ref BattleTargetSet bts )
    {
        bts.FullReset();
        BattleTargetSquad.ClearTargetingCount();
        Battle.Instance.perf_target.Clear();

        bts.Append( fight_to_death_unit.fightto_index, fight_to_death_unit.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
        bts.target_count = 1;
    }

    /// <summary>
    /// Drops every entry of bts.m_dicTargetSquad whose can_hit is false, in two passes, because
    /// removing keys during the foreach over the dictionary would throw.
    /// </summary>
    public static void ClearNonHittable( ref BattleTargetSet bts )
    {
        summon_targets_list.Clear();

        foreach( var target_squad in bts.m_dicTargetSquad )
        {
            if( true == target_squad.Value.can_hit )
            {
                continue;
            }

            summon_targets_list.Add( target_squad.Key );
        }

        foreach( var target_squad_id in summon_targets_list )
        {
            bts.m_dicTargetSquad.Remove( target_squad_id );
        }

        summon_targets_list.Clear();
    }

    /// <summary>
    /// Single target taken from the slot itself; when the slot is not alive nothing is appended and
    /// target_count stays as it was, which is 0 after the FullReset done by the callers shown.
    /// </summary>
    static void DefenceTarget( BattleSquadSlot target_squad_slot, ref BattleTargetSet bts )
    {
        BattleSquadSlot target_squad = target_squad_slot;

        if( true == target_squad.IsSquadSelfAlive )
        {
            bts.Append( target_squad.fightto_index, target_squad.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            bts.target_count = 1;            
        }
    }

    /// <summary>
    /// Own squad, one random slot that is not dead; Qual1012 and Qual1013 differ only in asking for
    /// 2 and 3, and TargetingRandom lowers the count when fewer candidates exist.
    /// </summary>
    private static void Qual1011( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, my_squad, ref bts, 1 );
    }

    private static void Qual1012( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, my_squad, ref bts, 2 );
    }

    private static void Qual1013( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, my_squad, ref bts, 3 );
    }

    /// <summary>
    /// Whole row of the first living slot in the caller's own squad, scanning 0..8; with nobody
    /// alive GetFirstNormalIndex returns 0, so row 0 is used. target_count is overwritten with the
    /// number added.
    /// </summary>
    private static void Qual1024( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        int firstNormalIndex = GetFirstNormalIndex( my_squad );
        int addNormalCount = 0;

        TargetingRow( my_squad, ref bts, false, firstNormalIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// Same as Qual1024 but for the last living slot, scanning 8 down to 0; for example, if slot 7
    /// is the last one alive, row 2 (slots 6, 7, 8) is targeted.
    /// </summary>
    private static void Qual1034( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        int lastNormalIndex = GetLastNormalIndex( my_squad );
        int addNormalCount = 0;

        TargetingRow( my_squad, ref bts, false, lastNormalIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// Cross-shaped slots of the own squad, filtered by ALL; TargetingCross overwrites
    /// target_count.
    /// </summary>
    private static void Qual1045( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingCross( my_squad, ref bts, UNIT_STATUE_TYPE.ALL );
    }

    /// <summary>
    /// Every not-dead slot of the own squad; TargetingAll overwrites target_count.
    /// </summary>
    private static void Qual1047( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingAll( my_squad, ref bts, UNIT_STATUE_TYPE.ALL );
    }

    // 자기 자신을 타겟으로 한다.
    private static void Qual1050( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Appended without a liveness check, and target_count is overwritten to 1; Qual1052, 1054,
        // 1056, 1210 and 1211 call this first and then read bts.FirstTarget to find the caller's
        // grid position.
        bts.Append( slot.fightto_index, slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );

        Battle.Instance.perf_target.AddTargetSlot( slot );

        bts.target_count = 1;
    }

    /// <summary>
    /// Self plus the rest of its column, with the count starting at 1 from Qual1050. For self at
    /// slot 5: column 2 holds 2, 5, 8; 5 is skipped by exclude_center so it is not added twice, and
    /// MATRIX_COLUMN_INDEX[2,1] = 5 is passed to the squad/index Append.
    /// </summary>
    private static void Qual1052( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;

        Qual1050( slot, ref bts );

        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleTargetSquad main_target = bts.FirstTarget;
        int centerIndex = my_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

        TargetingColumn( my_squad, ref bts, true, centerIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count += addNormalCount;
    }

    /// <summary>
    /// Self plus the rest of its row, the row counterpart of Qual1052. For self at slot 7, row 2
    /// holds 6, 7, 8; slots 6 and 8 can be added and the middle slot 7 is passed to the squad/index
    /// Append.
    /// </summary>
    private static void Qual1054( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;

        Qual1050( slot, ref bts );

        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleTargetSquad main_target = bts.FirstTarget;
        int centerIndex = my_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

        TargetingRow( my_squad, ref bts, true, centerIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count += addNormalCount;
    }

    /// <summary>
    /// Self and its four orthogonal neighbours in the own squad, filtered by ALL.
    /// </summary>
    private static void Qual1055( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        TargetingAround( slot, ref bts, true, UNIT_STATUE_TYPE.ALL );
    }

    /// <summary>
    /// Self plus its column and row in a plus shape. Both passes exclude the centre, so self is
    /// counted once through Qual1050, and set_center is off so the explicit Append passes the real
    /// centre. For centre 4 the column adds 1 and 7 and the row adds 3 and 5, up to 5 targets in
    /// total.
    /// </summary>
    private static void Qual1056( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;

        Qual1050( slot, ref bts );

        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleTargetSquad main_target = bts.FirstTarget;
        int centerIndex = my_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

        TargetingColumn( my_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        TargetingRow( my_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.Append( my_squad, centerIndex );
        bts.target_count += addNormalCount;
    }

    /// <summary>
    /// Own squad sorted by hp rate ascending, so the lowest rates come first; Qual1112 and Qual1113
    /// take 2 and 3.
    /// </summary>
    private static void Qual1111( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingHpOrder( my_squad, ref bts, 1, false );
    }

    private static void Qual1112( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingHpOrder( my_squad, ref bts, 2, false );
    }

    private static void Qual1113( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingHpOrder( my_squad, ref bts, 3, false );
    }

    /// <summary>
    /// One random own slot that is dying but not yet IsDead (DEAD filter).
    /// </summary>
    private static void Qual1150( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingRandom( UNIT_STATUE_TYPE.DEAD, my_squad, ref bts, 1 );
    }

    /// <summary>
    /// Self and its orthogonal neighbours, keeping only dying slots.
    /// </summary>
    private static void Qual1155( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        TargetingAround( slot, ref bts, true, UNIT_STATUE_TYPE.DEAD );
    }

    /// <summary>
    /// Plus shape around the caller's own index without a self entry first. The column pass
    /// includes the centre, while the row pass excludes it so the centre is checked once, and only
    /// dying slots are added.
    /// </summary>
    private static void Qual1156( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;
        BattleSquad my_squad = slot.GetMyBattleSquad();
        int centerIndex = slot.GetSquadIndex();

        TargetingColumn( my_squad, ref bts, false, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.DEAD );
        TargetingRow( my_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.DEAD );
        bts.Append( my_squad, centerIndex );
        bts.target_count += addNormalCount;
    }

    /// <summary>
    /// Every dying own slot; TargetingAll still passes slot 4 to the squad/index Append.
    /// </summary>
    private static void Qual1157( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();
        TargetingAll( my_squad, ref bts, UNIT_STATUE_TYPE.DEAD );
    }

    /// <summary>
    /// Returns with bts untouched when the own squad reports no died units; otherwise it picks one
    /// random slot with IsDead set (LIVE filter). Qual1161 and Qual1162 do the same for 2 and 3.
    /// </summary>
    private static void Qual1160( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();

        if( my_squad.get_DiedUnitCount() == 0 )
        {
            return;
        }

        TargetingRandom( UNIT_STATUE_TYPE.LIVE, my_squad, ref bts, 1 );
    }

    private static void Qual1161( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();

        if( my_squad.get_DiedUnitCount() == 0 )
        {
            return;
        }

        TargetingRandom( UNIT_STATUE_TYPE.LIVE, my_squad, ref bts, 2 );
    }

    private static void Qual1162( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();

        if( my_squad.get_DiedUnitCount() == 0 )
        {
            return;
        }

        TargetingRandom( UNIT_STATUE_TYPE.LIVE, my_squad, ref bts, 3 );
    }

    /// <summary>
    /// Orthogonal neighbours only (include_self false), keeping slots with IsDead set.
    /// </summary>
    private static void Qual1165( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        TargetingAround( slot, ref bts, false, UNIT_STATUE_TYPE.LIVE );
    }

    /// <summary>
    /// Every own slot with IsDead set, skipped entirely when the squad reports no died units.
    /// </summary>
    private static void Qual1167( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad my_squad = slot.GetMyBattleSquad();

        if( my_squad.get_DiedUnitCount() == 0 )
        {
            return;
        }

        TargetingAll( my_squad, ref bts, UNIT_STATUE_TYPE.LIVE );
    }

    /// <summary>
    /// Targets the linked slot with no liveness check; when there is no link nothing is appended
    /// and target_count is not changed.
    /// </summary>
    private static void Qual1170( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquadSlot target_slot = null;

        if( false == slot.is_linked || null == slot.linked_slot )
        {
            return;
        }

        target_slot = slot.linked_slot;
        bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
        Battle.Instance.perf_target.AddTargetSlot( target_slot );
        bts.target_count = 1;
    }

    /// <summary>
    /// Targets the living own slot with the most battle marks. While the tutorial UI sub-state is
    /// stacked it targets the caller instead. When no living slot has a mark, target_count becomes
    /// 0 and nothing is appended.
    /// </summary>
    private static void Qual1191( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        if( Game.IsStackedSubGameState( Game.SUB_GAME_STATE.SUBSTATE_TUTORIAL_OPEN_DISPLAY_UI ) )
        {
            bts.Append( slot.fightto_index, slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            Battle.Instance.perf_target.AddTargetSlot( slot );
            bts.target_count = 1;
            return;
        }

        BattleSquad my_squad = slot.GetMyBattleSquad();
        int mark_count = 0;
        int max_mark_count = 0;

        // The first pass finds only the highest mark count among living slots, so that the second
        // pass can collect every slot tied at that count.
        foreach( BattleSquadSlot squad_slot in my_squad.squadSlots )
        {
            if( squad_slot.IsSquadSelfAlive )
            {
                mark_count = squad_slot.GetBattleMarkCount();

                if( mark_count > 0 && mark_count > max_mark_count )
                {
                    max_mark_count = mark_count;
                }
            }
        }

        if( max_mark_count == 0 )
        {
            bts.target_count = 0;
            return;
        }

        int index = 0;
        List<int> max_mark_index_list = new List<int>();

        // Ties are broken uniformly. For example, living slots 1 and 3 with 2 marks each and slot
        // 0 with 1 give a list of [1, 3], and one of them is picked.
        foreach( BattleSquadSlot squad_slot in my_squad.squadSlots )
        {
            if( squad_slot.IsSquadSelfAlive )
            {
                mark_count = squad_slot.GetBattleMarkCount();

                if( max_mark_count == mark_count )
                {
                    max_mark_index_list.Add( index );
                }
            }

            // Incremented for every slot, alive or not, so the stored values are positions in
            // squadSlots.
            index++;
        }

        BattleSquadSlot target_slot = null;
        int n = UnityEngine.Random.Range( 0, max_mark_index_list.Count );
        target_slot = my_squad.squadSlots[ max_mark_index_list[n] ];

        if( null != target_slot )
        {
            bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            Battle.Instance.perf_target.AddTargetSlot( target_slot );
            bts.target_count = 1;
        }
    }

    // 자신과 아래쪽 첫 번째 아군.
    private static void Qual1210( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Starts with self at count 1, then adds at most one living slot below in the same column.
        // If the slot one row down is missing or dead, the slot two rows down is tried. For self
        // at 1, slot 4 is tried and then slot 7 if 4 is dead.
        Qual1050( slot, ref bts );

        BattleSquadSlot target_slot = null;
        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleTargetSquad main_target = bts.FirstTarget;
        int centerIndex = my_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );
        int index = -1;
        int addCount = 0;

        index = GetDownIndex( centerIndex );

        if( index != -1 )
        {
            target_slot = my_squad.squadSlots[index];

            if( target_slot.IsSquadSelfAlive )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                Battle.Instance.perf_target.AddTargetSlot( target_slot );
                addCount++;
            }
            else
            {
                target_slot = null;
            }
        }

        if( null == target_slot )
        {
            // When the first step already gave -1 (self in row 2), GetDownIndex(-1) also returns
            // -1, so the fallback adds nothing.
            index = GetDownIndex( index );

            if( index != -1 )
            {
                target_slot = my_squad.squadSlots[index];

                if( target_slot.IsSquadSelfAlive )
                {
                    bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                    Battle.Instance.perf_target.AddTargetSlot( target_slot );
                    addCount++;
                }
                else
                {
                    target_slot = null;
                }
            }
        }

        bts.target_count += addCount;
    }

    // 자신과 아래쪽 아군 전부.
    private static void Qual1211( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Starts with self, then adds each living slot below in the same column, up to two. Both
        // slots are reported to perf_target whether alive or not. For self at 3, slot 6 is checked
        // and the next step from 6 gives -1.
        Qual1050( slot, ref bts );

        BattleSquadSlot target_slot = null;
        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleTargetSquad main_target = bts.FirstTarget;
        int centerIndex = my_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );
        int index = -1;
        int addCount = 0;

        index = GetDownIndex( centerIndex );

        if( index != -1 )
        {
            target_slot = my_squad.squadSlots[index];

            if( target_slot.IsSquadSelfAlive )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                addCount++;
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        index = GetDownIndex( index );

        if( index != -1 )
        {
            target_slot = my_squad.squadSlots[index];

            if( target_slot.IsSquadSelfAlive )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                addCount++;
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        bts.target_count += addCount;
    }

    // 가장 가까운 열의 적 1명.
    private static void Qual2000( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Walks enemy columns in MATRIX_OFFSET_SQUAD_HORIZONTAL order for the attacker's own
        // column, and within each column goes through slots column, column + 3, column + 6. The
        // first living slot found is the only target. For an attacker at slot 5 (column 2) the
        // enemy order is 2, 5, 8, then 1, 4, 7, then 0, 3, 6.
        BattleSquadSlot target_slot = null;
        BattleSquad my_squad = slot.GetMyBattleSquad();
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int row_count = 3;
        int column_count = 3;
        int my_column = my_squad.GetIndexSquadSlot( slot.unitInstanceId ) % column_count;
        int target_count = 0;

        for( int i = 0; i < column_count; i++ )
        {
            int column = MATRIX_OFFSET_SQUAD_HORIZONTAL[my_column, i];

            for( int j = 0; j < row_count; j++ )
            {
                BattleSquadSlot candidate = enemy_squad.squadSlots[column + j * column_count];

                if( candidate.IsSquadSelfAlive )
                {
                    target_slot = candidate;
                    break;
                }
            }

            if( null != target_slot )
            {
                break;
            }
        }

        if( null != target_slot )
        {
            bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            Battle.Instance.perf_target.AddTargetSlot( target_slot );
            target_count++;
        }

        // Overwritten with 0 or 1, so a caller sees 0 when the whole enemy squad is down.
        bts.target_count = target_count;
    }

    /// <summary>
    /// Nearest enemy from Qual2000 plus the rest of that enemy's column; with no target found,
    /// nothing more is added.
    /// </summary>
    private static void Qual2002( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;

        Qual2000( slot, ref bts );

        BattleSquad enemy_squad = slot.GetEnemySquad();

        if( null != bts.FirstTarget )
        {
            BattleTargetSquad main_target = bts.FirstTarget;
            int centerIndex = enemy_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

            TargetingColumn( enemy_squad, ref bts, true, centerIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
            bts.target_count += addNormalCount;
        }
    }

    /// <summary>
    /// One random enemy that is not dead; Qual2012 and Qual2013 ask for 2 and 3.
    /// </summary>
    private static void Qual2011( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, 1 );
    }

    private static void Qual2012( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, 2 );
    }

    private static void Qual2013( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, 3 );
    }

    /// <summary>
    /// Picks one living enemy at random and then targets its whole column under the ALL filter,
    /// with the column's middle slot passed to the squad/index Append. The count covers only the
    /// column, and stays 0 when no enemy is alive.
    /// </summary>
    private static void Qual2017( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        List<BattleSquadSlot> possibleTargetRandomList = new List<BattleSquadSlot>();
        int addNormalCount = 0;
        BattleSquad enemy_squad = slot.GetEnemySquad();

        foreach( BattleSquadSlot targetSquad in enemy_squad.squadSlots )
        {
            if( targetSquad.IsSquadSelfAlive )
            {
                possibleTargetRandomList.Add( targetSquad );
            }
        }

        if( possibleTargetRandomList.Count > 0 )
        {
            int count = UnityEngine.Random.Range( 0, possibleTargetRandomList.Count );

            BattleSquadSlot screenMoveSlot = possibleTargetRandomList[count];

            if( null != screenMoveSlot )
            {
                int index = screenMoveSlot.GetSquadIndex();

                TargetingColumn( enemy_squad, ref bts, false, index, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
            }
        }

        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// Row of the first living enemy slot, scanning 0..8.
    /// </summary>
    private static void Qual2024( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int firstNormalIndex = GetFirstNormalIndex( enemy_squad );
        int addNormalCount = 0;

        TargetingRow( enemy_squad, ref bts, false, firstNormalIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// Row of the last living enemy slot, scanning 8 down to 0.
    /// </summary>
    private static void Qual2034( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int lastNormalIndex = GetLastNormalIndex( enemy_squad );
        int addNormalCount = 0;

        TargetingRow( enemy_squad, ref bts, false, lastNormalIndex, true, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// Cross-shaped enemy slots under the ALL filter.
    /// </summary>
    private static void Qual2045( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingCross( enemy_squad, ref bts, UNIT_STATUE_TYPE.ALL );
    }

    /// <summary>
    /// Nearest enemy from Qual2000 plus the other slots of its row and column, with the nearest
    /// enemy's own index passed to the squad/index Append.
    /// </summary>
    private static void Qual2046( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;

        Qual2000( slot, ref bts );

        BattleSquad enemy_squad = slot.GetEnemySquad();

        if( null != bts.FirstTarget )
        {
            BattleTargetSquad main_target = bts.FirstTarget;
            int centerIndex = enemy_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

            TargetingColumn( enemy_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
            TargetingRow( enemy_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
            bts.Append( enemy_squad, centerIndex );
            bts.target_count += addNormalCount;
        }
    }

    /// <summary>
    /// Every enemy slot that is not dead.
    /// </summary>
    private static void Qual2047( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingAll( enemy_squad, ref bts, UNIT_STATUE_TYPE.ALL );
    }

    /// <summary>
    /// The living enemy with the highest attack.
    /// </summary>
    private static void Qual2061( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingHighestAttack( enemy_squad, ref bts );
    }

    /// <summary>
    /// The living enemy with the highest defence.
    /// </summary>
    private static void Qual2081( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingHighestDefense( enemy_squad, ref bts );
    }

    /// <summary>
    /// The living enemy with the highest hp rate, sorted in descending order.
    /// </summary>
    private static void Qual2101( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingHpOrder( enemy_squad, ref bts, 1, true );
    }

    /// <summary>
    /// The living enemy with the lowest hp rate.
    /// </summary>
    private static void Qual2111( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingHpOrder( enemy_squad, ref bts, 1, false );
    }

    /// <summary>
    /// One random enemy that is a titan or is provoking.
    /// </summary>
    private static void Qual2140( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingRandom( UNIT_STATUE_TYPE.TANKER, enemy_squad, ref bts, 1 );
    }

    /// <summary>
    /// Cross-shaped enemy slots, keeping only titans or provoking units.
    /// </summary>
    private static void Qual2145( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingCross( enemy_squad, ref bts, UNIT_STATUE_TYPE.TANKER );
    }

    /// <summary>
    /// Every enemy titan or provoking unit.
    /// </summary>
    private static void Qual2147( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        TargetingAll( enemy_squad, ref bts, UNIT_STATUE_TYPE.TANKER );
    }

    // 가장 가까운 적을 치고, 좌우 인접한 적에게 추가 공격.
    private static void Qual2200( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // The main hit is Qual2000's nearest enemy. The left neighbour is preferred as the side
        // slot and the right one is used only when the left is off the grid or not alive. The side
        // slot is never added to bts itself.
        Qual2000( slot, ref bts );

        BattleSquad enemy_squad = slot.GetEnemySquad();

        if( null != bts.FirstTarget )
        {
            BattleTargetSquad main_target = bts.FirstTarget;
            int centerIndex = enemy_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );
            BattleSquadSlot side_slot = null;

            int left_index = GetLeftIndex( centerIndex );

            if( left_index != -1 )
            {
                BattleSquadSlot left_slot = enemy_squad.squadSlots[left_index];

                if( left_slot.IsSquadSelfAlive )
                {
                    side_slot = left_slot;
                }
            }

            if( null == side_slot )
            {
                int right_index = GetRightIndex( centerIndex );

                if( right_index != -1 )
                {
                    BattleSquadSlot right_slot = enemy_squad.squadSlots[right_index];

                    if( right_slot.IsSquadSelfAlive )
                    {
                        side_slot = right_slot;
                    }
                }
            }

            if( null != side_slot )
            {
                // The side hit happens only if the CheckCowardSkill roll passes; otherwise bts
                // stays exactly as Qual2000 left it.
                if( CheckCowardSkill( slot, ref bts ) )
                {
                    BattleTargetSet chain_bts = new BattleTargetSet();
                    // The chain set starts from a copy of bts and then has its targets cleared, so
                    // it carries only the side slot as its target when handed to AddChainAttack.
                    chain_bts.CopyFrom( bts );
                    chain_bts.ClearTarget();
                    chain_bts.Append( side_slot.fightto_index, side_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                    Battle.Instance.logManager.AddChainAttack( slot, chain_bts, false );
                    bts.target_count = 1;
                }
            }
        }
    }

    private static void Qual2311( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int max_count = 2;
        // The int Range excludes its upper bound, hence max_count + 1: Qual2311 rolls 1 or 2, and
        // Qual2315 rolls 1 through 6. TargetingRandom then lowers the count to the number of
        // candidates.
        int count = UnityEngine.Random.Range( 1, max_count + 1 );
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, count );
    }

    private static void Qual2312( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int max_count = 3;
        int count = UnityEngine.Random.Range( 1, max_count + 1 );
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, count );
    }

    private static void Qual2313( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int max_count = 4;
        int count = UnityEngine.Random.Range( 1, max_count + 1 );
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, count );
    }

    private static void Qual2314( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int max_count = 5;
        int count = UnityEngine.Random.Range( 1, max_count + 1 );
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, count );
    }

    private static void Qual2315( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad enemy_squad = slot.GetEnemySquad();
        int max_count = 6;
        int count = UnityEngine.Random.Range( 1, max_count + 1 );
        TargetingRandom( UNIT_STATUE_TYPE.ALL, enemy_squad, ref bts, count );
    }

    private static void Qual3008( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Every living slot of both squads except the caller.
        TargetingAllExceptSelf( slot, ref bts );
    }

    // 50% 확률로 아군 혹은 적군 중 무작위 1명.
    private static void Qual3011( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        BattleSquad squad;

        // Range(0, 100) yields 0..99, so values 0..49 (50 of 100) choose the own squad.
        if( UnityEngine.Random.Range( 0, 100 ) < 50 )
        {
            squad = slot.GetMyBattleSquad();
        }
        else
        {
            squad = slot.GetEnemySquad();
        }

        TargetingRandom( UNIT_STATUE_TYPE.ALL, squad, ref bts, 1 );
    }

    /// <summary>
    /// Works from the target already in bts: it reads FirstTarget, the slot attached to it and that
    /// slot's squad and grid index, and only then calls FullReset. The call must therefore arrive
    /// with bts still filled, for example through AttackTargeting with bClearTargetData false.
    /// </summary>
    private static void Qual4002( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        int addNormalCount = 0;
        BattleTargetSquad main_target = bts.FirstTarget;
        BattleSquadSlot target_slot = main_target.GetAttachSquadInfo();
        BattleSquad target_squad = target_slot.GetMyBattleSquad();
        int centerIndex = target_squad.GetIndexSquadSlot( main_target.m_nTargetSquadSeq );

        bts.FullReset();

        if( null != target_slot )
        {
            bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            Battle.Instance.perf_target.AddTargetSlot( target_slot );
            addNormalCount++;
        }

        // The centre is excluded because it was added just above, so the count is that slot plus
        // the other living slots of its column.
        TargetingColumn( target_squad, ref bts, true, centerIndex, false, ref addNormalCount, UNIT_STATUE_TYPE.ALL );
        bts.target_count = addNormalCount;
    }

    /// <summary>
    /// 기준 슬롯이 속한 열을 타겟팅한다.
    /// </summary>
    private static void TargetingColumn( BattleSquad squad, ref BattleTargetSet bts, bool exclude_center, int center_index, bool set_center, ref int target_normal_count, UNIT_STATUE_TYPE status )
    {
        // Adds the three slots of center_index's column, top to bottom, through AddTargetByStatus.
        // target_normal_count is added to by ref and never reset, so callers can combine this with
        // TargetingRow. Slots without usable unit data are skipped by the filter but still
        // reported to perf_target.
        int row_count = 3;
        int col = -1;
        BattleSquadSlot target_slot = null;

        col = center_index % 3;

        // C# % keeps the sign of the dividend, so a negative center_index such as -1 gives col -1
        // and the method returns without touching bts.
        if( col < 0 )
        {
            return;
        }

        int slot = 0;

        for( int i = 0; i < row_count; i++ )
        {
            slot = MATRIX_COLUMN_INDEX[col, i];

            target_slot = squad.squadSlots[slot];

            if( true == target_slot.IsUnitDataPossible )
            {
                if( true == exclude_center && slot == center_index )
                {
                    // The continue also skips the perf_target report for the excluded centre slot.
                    continue;
                }

                AddTargetByStatus( target_slot, ref bts, ref target_normal_count, status );
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        if( true == set_center )
        {
            // The middle slot of the column is passed, whatever center_index was: for column 2
            // that is MATRIX_COLUMN_INDEX[2,1] = 5.
            bts.Append( squad, MATRIX_COLUMN_INDEX[col, 1] );
        }
    }

    /// <summary>
    /// 기준 슬롯이 속한 행을 타겟팅한다.
    /// </summary>
    private static void TargetingRow( BattleSquad squad, ref BattleTargetSet bts, bool exclude_center, int center_index, bool set_center, ref int target_normal_count, UNIT_STATUE_TYPE status )
    {
        // Row counterpart of TargetingColumn: row = center_index / 3, so centre 7 selects row 2
        // (slots 6, 7, 8), with the same by-ref counting and the same exclusion rules.
        int column_count = 3;
        int row = -1;
        BattleSquadSlot target_slot = null;

        row = center_index / 3;

        if( row < 0 )
        {
            return;
        }

        int slot = 0;

        for( int i = 0; i < column_count; i++ )
        {
            slot = MATRIX_ROW_INDEX[row, i];

            target_slot = squad.squadSlots[slot];

            if( true == target_slot.IsUnitDataPossible )
            {
                if( true == exclude_center && slot == center_index )
                {
                    continue;
                }

                AddTargetByStatus( target_slot, ref bts, ref target_normal_count, status );
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        if( true == set_center )
        {
            // The middle slot of the row is passed, for example 4 for row 1.
            bts.Append( squad, MATRIX_ROW_INDEX[row, 1] );
        }
    }

    /// <summary>
    /// 자신을 제외한 아군과 적군 전체.
    /// </summary>
    private static void TargetingAllExceptSelf( BattleSquadSlot slot, ref BattleTargetSet bts )
    {
        // Slots are compared by reference against the caller, so only the caller itself is left
        // out of its own squad; all living enemies follow, and target_count is overwritten with
        // the total.
        BattleSquad squad = slot.GetMyBattleSquad();
        int target_count = 0;

        foreach( BattleSquadSlot target_slot in squad.squadSlots )
        {
            if( target_slot.IsSquadSelfAlive )
            {
                if( slot != target_slot )
                {
                    bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                    target_count++;
                }
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        squad = slot.GetEnemySquad();

        foreach( BattleSquadSlot target_slot in squad.squadSlots )
        {
            if( target_slot.IsSquadSelfAlive )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                target_count++;
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        bts.target_count = target_count;
    }

    /// <summary>
    /// Adds every own- or enemy-squad slot that has unit data and passes the status filter; slot 4,
    /// the centre of the 3x3 grid, is passed to the squad/index Append.
    /// </summary>
    private static void TargetingAll( BattleSquad squad, ref BattleTargetSet bts, UNIT_STATUE_TYPE status )
    {
        int target_count = 0;

        foreach( BattleSquadSlot target_slot in squad.squadSlots )
        {
            if( target_slot.IsUnitDataPossible )
            {
                AddTargetByStatus( target_slot, ref bts, ref target_count, status );
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        bts.Append( squad, 4 );
        bts.target_count = target_count;
    }

    /// <summary>
    /// CROSS_PATTERN_MASK is true at 1, 3, 4, 5 and 7, the plus shape around slot 4. Only those
    /// slots are filtered and reported to perf_target, and slot 4 is passed to the squad/index
    /// Append.
    /// </summary>
    private static void TargetingCross( BattleSquad squad, ref BattleTargetSet bts, UNIT_STATUE_TYPE status )
    {
        int index = 0;
        int target_count = 0;

        foreach( BattleSquadSlot target_slot in squad.squadSlots )
        {
            if( CROSS_PATTERN_MASK[index] )
            {
                if( target_slot.IsUnitDataPossible )
                {
                    AddTargetByStatus( target_slot, ref bts, ref target_count, status );
                }

                Battle.Instance.perf_target.AddTargetSlot( target_slot );
            }

            index++;
        }

        bts.Append( squad, 4 );
        bts.target_count = target_count;
    }

    /// <summary>
    /// 슬롯의 상하좌우를 타겟팅한다.
    /// </summary>
    private static void TargetingAround( BattleSquadSlot slot, ref BattleTargetSet bts, bool include_self, UNIT_STATUE_TYPE status )
    {
        // Uses the caller's own squad, checking centre (if include_self), left, down, right, up in
        // that order. target_count is added to rather than overwritten, and center_index is passed
        // to the squad/index Append even when self is excluded. For centre 0 the list is [0, 3,
        // 1], since left and up are off the grid.
        List<int> index_list = new List<int>();
        int target_count = 0;
        BattleSquadSlot target_slot;
        BattleSquad squad = slot.GetMyBattleSquad();
        int center_index = slot.GetSquadIndex();

        if( true == include_self && center_index != -1 )
        {
            index_list.Add( center_index );
        }

        int left_index = GetLeftIndex( center_index );
        if( left_index != -1 )
        {
            index_list.Add( left_index );
        }

        int down_index = GetDownIndex( center_index );
        if( down_index != -1 )
        {
            index_list.Add( down_index );
        }

        int right_index = GetRightIndex( center_index );
        if( right_index != -1 )
        {
            index_list.Add( right_index );
        }

        int up_index = GetUpIndex( center_index );
        if( up_index != -1 )
        {
            index_list.Add( up_index );
        }

        for( int i = 0; i < index_list.Count; i++ )
        {
            target_slot = squad.squadSlots[ index_list[i] ];

            if( target_slot.IsUnitDataPossible )
            {
                AddTargetByStatus( target_slot, ref bts, ref target_count, status );
            }

            Battle.Instance.perf_target.AddTargetSlot( target_slot );
        }

        bts.Append( squad, center_index );
        bts.target_count += target_count;
    }

    private static void TargetingHighestAttack( BattleSquad squad, ref BattleTargetSet bts )
    {
        BattleSquadSlot target_slot = null;
        List<BattleSquadSlot> candidate_list = new List<BattleSquadSlot>();
        int target_count = 0;

        foreach( BattleSquadSlot candidate in squad.squadSlots )
        {
            if( candidate.IsSquadSelfAlive )
            {
                candidate_list.Add( candidate );
            }
        }

        // List.Sort with CompareByAttack puts the highest attack first, so element 0 is the
        // target; when nobody is alive, target_count becomes 0.
        candidate_list.Sort( CompareByAttack );

        if( candidate_list.Count > 0 )
        {
            target_slot = candidate_list[0];

            if( null != target_slot )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                Battle.Instance.perf_target.AddTargetSlot( target_slot );
                target_count++;
            }
        }

        bts.target_count = target_count;
    }

    private static void TargetingHighestDefense( BattleSquad squad, ref BattleTargetSet bts )
    {
        BattleSquadSlot target_slot = null;
        List<BattleSquadSlot> candidate_list = new List<BattleSquadSlot>();
        int target_count = 0;

        foreach( BattleSquadSlot candidate in squad.squadSlots )
        {
            if( candidate.IsSquadSelfAlive )
            {
                candidate_list.Add( candidate );
            }
        }

        // Same as TargetingHighestAttack, using CompareByDefense.
        candidate_list.Sort( CompareByDefense );

        if( candidate_list.Count > 0 )
        {
            target_slot = candidate_list[0];

            if( null != target_slot )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                Battle.Instance.perf_target.AddTargetSlot( target_slot );
                target_count++;
            }
        }

        bts.target_count = target_count;
    }

    /// <summary>
    /// 체력 비율 순으로 정렬하여 targets_count 만큼 타겟팅한다.
    /// </summary>
    private static void TargetingHpOrder( BattleSquad squad, ref BattleTargetSet bts, int targets_count, bool sort_descending = false )
    {
        BattleSquadSlot target_slot = null;
        List<BattleSquadSlot> candidate_list = new List<BattleSquadSlot>();
        int target_count = 0;

        foreach( BattleSquadSlot candidate in squad.squadSlots )
        {
            if( candidate.IsSquadSelfAlive )
            {
                candidate_list.Add( candidate );
            }
        }

        if( sort_descending )
        {
            candidate_list.Sort( CompareByHpRateDescending );
        }
        else
        {
            candidate_list.Sort( CompareByHpRateAscending );
        }

        // Clamps the request to the number of living candidates, so asking for 3 with 2 alive
        // yields 2.
        targets_count = candidate_list.Count < targets_count ? candidate_list.Count : targets_count;

        for( int i = 0; i < targets_count; i++ )
        {
            target_slot = candidate_list[i];

            if( null != target_slot )
            {
                bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                Battle.Instance.perf_target.AddTargetSlot( target_slot );
                target_count++;
            }
        }

        candidate_list.Clear();
        bts.target_count = target_count;
    }

    /// <summary>
    /// 조건에 맞는 유닛 중 무작위로 targets_count 만큼 타겟팅한다.
    /// </summary>
    private static void TargetingRandom( UNIT_STATUE_TYPE unit_status, BattleSquad squad, ref BattleTargetSet bts, int targets_count )
    {
        List<BattleSquadSlot> possibleTargetRandomList = new List<BattleSquadSlot>();
        int target_count = 0;

        possibleTargetRandomList.Clear();

        foreach( BattleSquadSlot targetSquad in squad.squadSlots )
        {
            if( targetSquad.IsUnitDataPossible )
            {
                AddCandidateByStatus( targetSquad, ref possibleTargetRandomList, unit_status );
            }
        }

        if( possibleTargetRandomList.Count <= 0 )
        {
            return;
        }

        // Clamping keeps the loop from drawing more slots than there are candidates, so the list
        // never runs empty inside the loop.
        if( possibleTargetRandomList.Count < targets_count )
        {
            targets_count = possibleTargetRandomList.Count;
        }

        for( int i = 0; i < targets_count; i++ )
        {
            int count = possibleTargetRandomList.Count;
            int n = UnityEngine.Random.Range( 0, count );

            if( possibleTargetRandomList.Count == 0 )
            {
                throw new UnityEngine.UnityException();
            }

            BattleSquadSlot target_slot = possibleTargetRandomList[n];

            bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
            Battle.Instance.perf_target.AddTargetSlot( target_slot );
            // Removing the drawn slot prevents it from being picked twice and shrinks the range
            // for the next Random.Range.
            possibleTargetRandomList.Remove( target_slot );
            target_count++;
        }

        bts.target_count = target_count;
    }

    /// <summary>
    /// Index of the first living slot among the first nine; 0 when none is alive, which cannot be
    /// told apart from slot 0 being alive. squadSlots must have at least nine entries.
    /// </summary>
    private static int GetFirstNormalIndex( BattleSquad squad )
    {
        int index = 0;

        for( int i = 0; i < 9; i++ )
        {
            if( squad.squadSlots[i].IsSquadSelfAlive )
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Index of the last living slot, scanning from 8 downward; it also falls back to 0 when none
    /// is alive.
    /// </summary>
    private static int GetLastNormalIndex( BattleSquad squad )
    {
        int index = 0;

        for( int i = 8; i >= 0; i-- )
        {
            if( squad.squadSlots[i].IsSquadSelfAlive )
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Appends target_slot and adds 1 to target_count when it passes status; the by-ref count lets
    /// the row, column, cross and around helpers build totals across calls.
    /// </summary>
    private static void AddTargetByStatus( BattleSquadSlot target_slot, ref BattleTargetSet bts, ref int target_count, UNIT_STATUE_TYPE status )
    {
        switch( status )
        {
            case UNIT_STATUE_TYPE.ALL:
                if( false == target_slot.IsDead )
                {
                    bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                    target_count = target_count + 1;
                }
                break;

            case UNIT_STATUE_TYPE.TANKER:
                if( false == target_slot.IsDead )
                {
                    if( target_slot.m_buff.IsTitan || target_slot.IsProvoke() )
                    {
                        bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                        target_count = target_count + 1;
                    }
                }
                break;

            case UNIT_STATUE_TYPE.DEAD:
                if( false == target_slot.IsDead )
                {
                    if( target_slot.m_buff.is_dying )
                    {
                        bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                        target_count = target_count + 1;
                    }
                }
                break;

            case UNIT_STATUE_TYPE.LIVE:
                if( target_slot.IsDead )
                {
                    bts.Append( target_slot.fightto_index, target_slot.rsc_id, BattleTargetSquad.TARGET_TYPE.ENEMY );
                    target_count = target_count + 1;
                }
                break;
        }
    }

    /// <summary>
    /// Same status tests as AddTargetByStatus, but it collects candidates into a list for
    /// TargetingRandom instead of appending targets.
    /// </summary>
    private static void AddCandidateByStatus( BattleSquadSlot target_slot, ref List<BattleSquadSlot> candidate_list, UNIT_STATUE_TYPE status )
    {
        switch( status )
        {
            case UNIT_STATUE_TYPE.ALL:
                if( false == target_slot.IsDead )
                {
                    candidate_list.Add( target_slot );
                }
                break;

            case UNIT_STATUE_TYPE.TANKER:
                if( false == target_slot.IsDead )
                {
                    if( target_slot.m_buff.IsTitan || target_slot.IsProvoke() )
                    {
                        candidate_list.Add( target_slot );
                    }
                }
                break;

            case UNIT_STATUE_TYPE.DEAD:
                if( false == target_slot.IsDead )
                {
                    if( target_slot.m_buff.is_dying )
                    {
                        candidate_list.Add( target_slot );
                    }
                }
                break;

            case UNIT_STATUE_TYPE.LIVE:
                if( target_slot.IsDead )
                {
                    candidate_list.Add( target_slot );
                }
                break;
        }
    }

    // 공격력 내림차순, 같으면 슬롯 순.
    private static int CompareByAttack( BattleSquadSlot lhs, BattleSquadSlot rhs )
    {
        int result;
        int rhs_attack = rhs.unitInstance.Ability.FinalEnv.openAtk;

        // Comparing rhs to lhs reverses the order, so larger attack sorts first; the squad-index
        // tiebreak gives a fixed order, since List.Sort is not stable.
        result = rhs_attack.CompareTo( lhs.unitInstance.Ability.FinalEnv.openAtk );

        if( result == 0 )
        {
            int lhs_index = lhs.GetSquadIndex();
            result = lhs_index.CompareTo( rhs.GetSquadIndex() );
        }

        return result;
    }

    // 방어력 내림차순, 같으면 슬롯 순.
    private static int CompareByDefense( BattleSquadSlot lhs, BattleSquadSlot rhs )
    {
        int result;
        int rhs_defense = rhs.unitInstance.Ability.FinalEnv.openDef;

        // Same reversed comparison for defence, with the same squad-index tiebreak.
        result = rhs_defense.CompareTo( lhs.unitInstance.Ability.FinalEnv.openDef );

        if( result == 0 )
        {
            int lhs_index = lhs.GetSquadIndex();
            result = lhs_index.CompareTo( rhs.GetSquadIndex() );
        }

        return result;
    }

    // 체력 비율 내림차순, 같으면 체력 내림차순, 슬롯 순.
    private static int CompareByHpRateDescending( BattleSquadSlot lhs, BattleSquadSlot rhs )
    {
        int result;
        float rhs_rate = rhs.hp_rate;

        // rhs against lhs puts higher hp rates first; equal rates fall back to the raw
        // battleHealthPoint, higher first, and then to the lower squad index.
        result = rhs_rate.CompareTo( lhs.hp_rate );

        if( result == 0 )
        {
            int rhs_hp = rhs.battleHealthPoint;
            result = rhs_hp.CompareTo( lhs.battleHealthPoint );

            if( result == 0 )
            {
                int lhs_index = lhs.GetSquadIndex();
                result = lhs_index.CompareTo( rhs.GetSquadIndex() );
            }
        }

        return result;
    }

    // 체력 비율 오름차순, 같으면 체력 오름차순, 슬롯 순.
    private static int CompareByHpRateAscending( BattleSquadSlot lhs, BattleSquadSlot rhs )
    {
        int result;
        float lhs_rate = lhs.hp_rate;

        // lhs against rhs puts lower hp rates first; with equal rates, lower battleHealthPoint
        // comes first, then the lower squad index, so TargetingHpOrder gives the same order each
        // run.
        result = lhs_rate.CompareTo( rhs.hp_rate );

        if( result == 0 )
        {
            int lhs_hp = lhs.battleHealthPoint;
            result = lhs_hp.CompareTo( rhs.battleHealthPoint );

            if( result == 0 )
            {
                int lhs_index = lhs.GetSquadIndex();
                result = lhs_index.CompareTo( rhs.GetSquadIndex() );
            }
        }

        return result;
    }
}
