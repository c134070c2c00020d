/*
 * Uploads newly obtained units to the collection book and applies the server's answer. MakePacket
 * drains Game.newUnitSetForCollection into an array of resource ids, so the set is empty once the
 * packet is built. Reply ids are merged into the collected set, and unseen ones are also marked
 * new. For each of the five attributes whose collection count changed, the increase is sent to the
 * achievement manager.
 */
using System;
using System.Collections.Generic;
using GarsaTo;

namespace TWPacket
{
    public class TWReqUnitCollectionSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            JSONObject unitRscIdArray = JSONObjectPool.Get();

            // Each unit adds its own resource id, so two units of one kind add the same id twice.
            foreach (TWUnitInstance newUnit in Game.newUnitSetForCollection)
            {
                unitRscIdArray.Add(newUnit.rsc_id);
            }

            Game.newUnitSetForCollection.Clear();

            json.AddField("unit_rsc_id", unitRscIdArray);

            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            //< 서버에 저장된 도감 업데이트
            JSONObject unitRscIdArray = json.GetField("unit_rsc_id");
            GeneralData data = GeneralData.GetGeneralData();
            HashSet<int> newRscIDs = data.NewCollectedRscIDs;
            HashSet<int> collectedRscIDs = data.CollectedRscIDs;

            // Counts are taken before the merge, so the difference afterwards is exactly what this
            // reply added.
            int oldEarthAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.EARTH);
            int oldWindAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.WIND);
            int oldWaterAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.WATER);
            int oldFireAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.FIRE);
            int oldDarkAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.DARK);

            for (int i = 0; i < unitRscIdArray.Count; ++i)
            {
                int reqRscID = (int)unitRscIdArray[i].n;
                // Ids already collected are skipped and never enter the new set. A fresh id goes
                // into both sets.
                if (collectedRscIDs.Contains(reqRscID))
                    continue;

                newRscIDs.Add(reqRscID);
                bool isSuccess = collectedRscIDs.Add(reqRscID);
            }

            //< 달성 업적 처리
            int newEarthAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.EARTH);
            int newWindAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.WIND);
            int newWaterAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.WATER);
            int newFireAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.FIRE);
            int newDarkAttrCount = data.GetCollectionCountByAttribute(Unit.AttributeType.DARK);

            // Example: an earth count of 12 before and 14 after sends EARTH_BOOK with 2. An
            // unchanged count sends nothing.
            if (oldEarthAttrCount != newEarthAttrCount)
                AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.EARTH_BOOK, data.GetCollectionCountByAttribute(Unit.AttributeType.EARTH) - oldEarthAttrCount);

            if (oldWindAttrCount != newWindAttrCount)
                AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.WIND_BOOK, data.GetCollectionCountByAttribute(Unit.AttributeType.WIND) - oldWindAttrCount);

            if (oldWaterAttrCount != newWaterAttrCount)
                AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.WATER_BOOK, data.GetCollectionCountByAttribute(Unit.AttributeType.WATER) - oldWaterAttrCount);

            if (oldFireAttrCount != newFireAttrCount)
                AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.FIRE_BOOK, data.GetCollectionCountByAttribute(Unit.AttributeType.FIRE) - oldFireAttrCount);

            if (oldDarkAttrCount != newDarkAttrCount)
                AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.DARK_BOOK, data.GetCollectionCountByAttribute(Unit.AttributeType.DARK) - oldDarkAttrCount);
        }
    }
}
