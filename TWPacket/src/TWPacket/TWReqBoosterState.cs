/*
 * Applies the server's booster list to UserStat.MyStat and then refreshes the village booster
 * marks. ewf walks the booster_state array. For each entry that has a booster_type, it stores
 * booster_size as the ratio and booster_finish_time, converted to Unix time, in either the
 * experience fields or the gold fields, chosen by the type. Types other than EXPERIENCE_RAISE_15_
 * and GOLD_RAISE_15_ are ignored, and booster_remain_time is never read. SetMarks compares the
 * stored finish times with TWNetwork.EstimatedCurrentServerTime, so it has to run after those
 * fields are written.
 */
using UnityEngine;
using GarsaTo;


/// <summary>
/// 17. 부스터 상태 전체 갱신 요청(A1017)
/// 
/// 
/// 요청 메시지
/// {
///   nativeSessionKey : "key1234"
/// }
/// 
/// 응답 메시지
/// {
///   user_id	: 300001,
///   booster_state	: [{
///                      booster_type	                    : 51,
///                     	booster_size	                    : 150,                (% 단위)  
///                      booster_finish_time              : "2013-10-31 10:00:00 "
///                      booster_remain_time              : 43200               (초 단위, 12시간)
///                    }, TWGoodsType.Type.EXPERIENCE_RAISE_15_ = 51, TWGoodsType.Type.GOLD_RAISE_15_ = 52
///                    {
///                      booster_type	                    : 52,
///                      booster_size	                    : 150,
///                       booster_finish_time              : "2013-10-31 10:00:00 "
///                       booster_remain_time              : 43200
///                    }]
/// }
/// </summary>
namespace TWPacket
{
    public class TWReqBoosterState : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            ewf(result, response);
        }

        /// <summary>
        /// A booster that is absent from the reply keeps its previous ratio and finish time,
        /// because the fields are only written for entries present in the array.
        /// </summary>
        public static void ewf(JSONObject result, TWNetResult response)
        {
            JSONObject boosterStatusJSON;
            boosterStatusJSON = result.GetField("booster_state");
            UserStat stat;
            stat = UserStat.MyStat;

            for (int i = 0; i < boosterStatusJSON.Count; i = i + 1)
            {
                JSONObject boosterStatJSON;
                boosterStatJSON = boosterStatusJSON[i];

                if (boosterStatJSON != null)
                {
                    if (boosterStatJSON.type != JSONObject.Type.NULL)
                    {
                        if (boosterStatJSON.HasField("booster_type") == true)
                        {
                            // The number is truncated to int before the enum cast. For example, 51
                            // selects the experience case and 52 selects the gold case, as the
                            // header lists.
                            switch ((TWGoodsType.Type)(int)boosterStatJSON.GetField("booster_type").n)
                            {
                                case TWGoodsType.Type.EXPERIENCE_RAISE_15_:
                                    // booster_size is a percentage, so a reply value of 150 is
                                    // stored as 150, not as 1.5.
                                    stat.BoosterExperienceRatio = (int)boosterStatJSON.GetField("booster_size").n;
                                    stat.BoosterExperienceFinishTime = Util.ConvertDateTimeStringToUnixTime(boosterStatJSON.GetField("booster_finish_time").str);
                                    break;
                                case TWGoodsType.Type.GOLD_RAISE_15_:
                                    stat.BoosterGoldRatio = (int)boosterStatJSON.GetField("booster_size").n;
                                    stat.BoosterGoldFinishTime = Util.ConvertDateTimeStringToUnixTime(boosterStatJSON.GetField("booster_finish_time").str);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // Runs after the loop, so the marks reflect the finish times that were just written.
            SetMarks();
        }

        /// <summary>
        /// The village's booster icons show while their booster runs (the finish time still ahead).
        /// </summary>
        public static void SetMarks()
        {
            UserStat stat = UserStat.MyStat;
            // The comparison is strict. A finish time of 1000 against an estimated server time of
            // 1000 gives 0, while a finish time of 1001 gives 1.
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.GoldBooster, stat.BoosterGoldFinishTime > TWNetwork.EstimatedCurrentServerTime ? 1 : 0);
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.ExpBooster, stat.BoosterExperienceFinishTime > TWNetwork.EstimatedCurrentServerTime ? 1 : 0);
        }
    }
}
