/*
 * Data holder for one arena ranker: standing, grade, latest match and defence results, profile and
 * leader units. The nested enums fix the numeric values for grades and result states. The
 * constructor leaves every number and enum at zero and creates the friend, profile and leader unit
 * objects, so none of those references starts out null.
 */
using UnityEngine;

public class RankerInfo
    {
    

        public int rankerLevel;
        public int battlePoint;
        public int rank;
        public Friend friendData;
        public int current_room_level;

        /// <summary>
        /// Values run from 0 (copper/bronze) to 16 (platinum 4), four steps per metal after the
        /// first, in declaration order.
        /// </summary>
        public enum ArenaGrade
        {
            ARENA_GRADE_COPPER_BRONZE = 0,
            ARENA_GRADE_BRONZE_1,
            ARENA_GRADE_BRONZE_2,
            ARENA_GRADE_BRONZE_3,
            ARENA_GRADE_BRONZE_4,
            ARENA_GRADE_SILVER_1,
            ARENA_GRADE_SILVER_2,
            ARENA_GRADE_SILVER_3,
            ARENA_GRADE_SILVER_4,
            ARENA_GRADE_GOLD_1,
            ARENA_GRADE_GOLD_2,
            ARENA_GRADE_GOLD_3,
            ARENA_GRADE_GOLD_4,
            ARENA_GRADE_PLATINUM_1,
            ARENA_GRADE_PLATINUM_2,
            ARENA_GRADE_PLATINUM_3,


            ARENA_GRADE_PLATINUM_4,
        }

        /// <summary>
        /// Values 0 to 5 are settled outcomes of a match; 6 to 8 are match list states rather than
        /// outcomes.
        /// </summary>
        public enum ArenaResultState
        {
            ARENA_RESULT_NONE = 0,
            ARENA_RESULT_WIN = 1,
            ARENA_RESULT_LOSE = 2,
            ARENA_RESULT_DRAW = 3,
            ARENA_RESULT_GIVE_UP = 4,
            ARENA_RESULT_DEFENCE_CANCELED = 5,
            // 대전 목록의 상태: 내가 도전 중, 상대가 도전 중, 상대가 이김
            MyVersus = 6,
            EnemyVersus = 7,
            Enemy_Win = 8,
        }

        /// <summary>
        /// Result from the defending side; 0 means there is no defence result yet.
        /// </summary>
        public enum ArenaDefenceResultState
        {
            ARENA_DEFENCE_DEFENCE_NONE = 0,
            ARENA_DEFENCE_WIN = 1,
            ARENA_DEFENCE_LOSE = 2,
            ARENA_DEFENCE_DRAW = 3,
        }

        public ArenaGrade current_grade;
        public ArenaResultState arena_result_state;
        public ArenaDefenceResultState arena_defence_result_state;

        /// <summary>
        /// Stays 0 until a caller sets it.
        /// </summary>
        public long rankedTime;
        // 대전 기록의 순번 (log_index)
        public int logIndex;

        /// <summary>
        /// The ranker's profile: photo address, whether a photo is shown, and the continent the
        /// ranker plays from.
        /// </summary>
        public class RankerUserInfo
        {
            public string image_url = string.Empty;
            public bool havePhoto;
            /// <summary>
            /// Created with the profile, so continent is never null on a new instance.
            /// </summary>
            public ContinentInfo continent = new ContinentInfo();
        }

        /// <summary>
        /// Holds only the GPS UID, which is 0 until set.
        /// </summary>
        public class ContinentInfo
        {
            public long gpsUID;
        }

        /// <summary>
        /// Created here with image_url empty and havePhoto false.
        /// </summary>
        public RankerUserInfo userInfo = new RankerUserInfo();
        public System.Collections.Generic.List<TWUnitInstance> leaderUnitList;


        /// <summary>
        /// rank and logIndex are not assigned here and keep their default of 0, so a new instance
        /// reads as copper/bronze with no result and no defence result.
        /// </summary>
        public RankerInfo()
        {
            rankerLevel = 0;
            battlePoint = 0;
            friendData = new Friend();
            current_room_level = 0;
            rankedTime = 0;

            current_grade = ArenaGrade.ARENA_GRADE_COPPER_BRONZE;
            arena_result_state = ArenaResultState.ARENA_RESULT_NONE;
            arena_defence_result_state = ArenaDefenceResultState.ARENA_DEFENCE_DEFENCE_NONE;

            leaderUnitList = new System.Collections.Generic.List<TWUnitInstance>();
        }


        public void FromJson(JSONObject json_info)
        {

        }

        
    }
