/*
 * Reads the list of fixed events from the server into the user's event dictionary, then checks
 * whether any booster event is running now. Each entry of fixed_event_state_info is parsed by the
 * one-argument overload, which keys the dictionary by event type, so a newer entry replaces an
 * older one of the same type. After the whole list is stored, the parameterless overload scans the
 * dictionary. If an exp or gold booster window includes the estimated server time, it requests the
 * booster state, and the reply sets the achievement notification mark.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqFixedEventStateInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            return jsonData;
        }
		
        public void DealByServerRet(JSONObject jsonData, TWNetResult result)
        {
            OnRecvPacket(jsonData, result);
        }

        public static void OnRecvPacket(JSONObject jsonData, TWNetResult result)
        {
            // local.
            JSONObject jsonFixedEventStateList = jsonData["fixed_event_state_info"];

            // Null items and JSON null entries are skipped, so one bad entry does not stop the
            // rest.
            for (int i = 0; i < jsonFixedEventStateList.Count; i++)
            {
                if (jsonFixedEventStateList[i] == null) continue;
                if ((int)jsonFixedEventStateList[i].type == (int)JSONObject.Type.NULL) continue;

                // output.
                OnRecvPacket(jsonFixedEventStateList[i]);
            }

            // network.
            OnRecvPacket();
        }

        public static void OnRecvPacket(JSONObject jsonData)
        {
            // An entry missing any of the five fields returns before the dictionary is touched, so
            // the stored event of that type stays.
            EventInstance fixedInstance = new EventInstance();
            if (jsonData.HasField("event_type") == false) return;
            if (jsonData.HasField("date_start") == false) return;
            if (jsonData.HasField("date_end") == false) return;
            if (jsonData.HasField("free") == false) return;
            if (jsonData.HasField("target") == false) return;

            fixedInstance.eventType = (EventInstance.EventType)(int)jsonData["event_type"].n;
            // When this lookup finds an event of the same type, its entry is removed, which frees
            // the key for the Add below.
            if (EventInstance.GetFixedEventByEventType(fixedInstance.eventType) != null)
            {
                UserStat.MyStat.eventDic.Remove((int)fixedInstance.eventType);
            }

            fixedInstance.dateStart = Util.ConvertDateTimeStringToUnixTime(jsonData["date_start"].str);
            fixedInstance.dateEnd = Util.ConvertDateTimeStringToUnixTime(jsonData["date_end"].str);
            
            // Only 1 means free; any other number gives false.
            fixedInstance.isFree = jsonData["free"].n == (long)1;
            fixedInstance.targetNumber = (int) jsonData["target"].n;

            UserStat.MyStat.eventDic.Add((int)fixedInstance.eventType, fixedInstance);
        }

        public static void OnRecvPacket()
        {
            bool isRequestBoosterState = false;

            // A single matching event is enough to set the flag; the loop keeps going but the
            // result is the same.
            foreach (EventInstance fixedEvent in UserStat.MyStat.eventDic.Values)
            {
                if (fixedEvent.eventType != EventInstance.EventType.BOOSTER_2_EXP && fixedEvent.eventType != EventInstance.EventType.BOOSTER_2_GOLD) continue;
                // The window is closed at both ends: an event that starts or ends exactly at the
                // estimated server time still counts.
                if (fixedEvent.dateStart > TWNetwork.EstimatedCurrentServerTime) continue;
                if (fixedEvent.dateEnd < TWNetwork.EstimatedCurrentServerTime) continue;

                isRequestBoosterState = true;
            }

            if (isRequestBoosterState == true)
            {
                // The callback is set on the request object, so the marks are updated only after
                // the booster state reply has arrived.
                TWNetwork.RequestPacket("TWReqBoosterState").callback_DealWithResp = (TWNetResult result) =>
                {
                    UserStat userStat = UserStat.MyStat;

                    // gold checked.
                    if (userStat.BoosterGoldFinishTime - TWNetwork.EstimatedCurrentServerTime > 0)
                    {
                        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, 1);
                    }
                    else
                    {
                        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, 0);
                    }

                    // experience checked.
                    if (userStat.BoosterExperienceFinishTime - TWNetwork.EstimatedCurrentServerTime > 0)
                    {
                        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, 1);
                    }
                    else
                    {
                        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Achievement, 0);
                    }
                };
            }
        }
    }
}
