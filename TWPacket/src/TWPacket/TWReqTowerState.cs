/*
 * Applies the tower state: the player's stage id and floor, the next reset time, and a new list of
 * friends' floor positions. The friend list is cleared before ApplyStateListData refills it, so no
 * old positions remain. If the first-floor open flag is false and the reset is more than 7200 away
 * from the estimated server time, the TOWER_END local push is removed and registered again.
 */
using UnityEngine;
using Jurassic;

namespace TWPacket
{
    public class TWReqTowerState : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            //No params
            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            UserStat.MyStat.MineStageID = (int) jsonData["stage_id"].n;
            UserStat.MyStat.MineFloor = (int) jsonData["floor"].n;

            GeneralData gd1 = GeneralData.GetGeneralData();
            // The reset time comes as a date-time string and is stored as Unix time, the same form
            // the push check below compares.
            gd1.towerResetTime = Util.ConvertDateTimeStringToUnixTime(jsonData["next_update_time"].str);

            gd1.towerUserPosDataList.Clear();

            JSONObject tower = jsonData["friend_tower_state"];
            
            ApplyStateListData(tower);


            //========================
            // 타워 로컬노티 
            //========================
            if (UserDataManager.GetCurrentUserData.firstFloorData.isFirstOpen == false)
            {
                GeneralData gd = GeneralData.GetGeneralData();

                // The limit is 2*60*60 = 7200; a reset exactly 7200 away does not register the
                // push.
                if ((gd.towerResetTime - TWNetwork.EstimatedCurrentServerTime) > 2 * 60 * 60)
                {
                    // Removing first keeps repeated tower state replies from leaving more than one
                    // TOWER_END push.
                    PushManager.UnRegisterLocalPush(PushManager.PUSH_TYPE.TOWER_END);
                    PushManager.RegisterLocalPush(PushManager.PUSH_TYPE.TOWER_END, 0);
                }
            }
        }

        private void ApplyStateListData(JSONObject jo)
        {
            if (jo == null) return;

            for (int i = 0; i < jo.Count; ++i)
            {
                JSONObject jsonState = jo[i];
                if (jsonState == null) continue;

                // An entry with no fields is skipped before any of its fields are read.
                if (jsonState.Count == 0) continue;


                UserFloorPositionData uwd = new UserFloorPositionData();


                // A JSON null user id becomes 0, and the check below drops it, so only entries
                // with a real friend id reach the list.
                if ((int)jsonState["friend_user_id"].type == (int)JSONObject.Type.NULL)
                {
                    uwd.userID = 0;
                }
                else
                {
                    uwd.userID = jsonState["friend_user_id"].n;
                }

                uwd.floor = (int)jsonState["floor"].n;

                if (uwd.userID != 0)
                {
                GeneralData.GetGeneralData().towerUserPosDataList.Add(uwd);
                }

            }

         
        }
    }
}
