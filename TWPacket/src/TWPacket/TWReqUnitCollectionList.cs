/*
 * Requests the collection list with an empty body. Each returned collected resource id is added to
 * the shared GeneralData set, followed by each mastered one.
 */
namespace TWPacket
{
    public class TWReqUnitCollectionList : IProtocol
    {
        public JSONObject MakePacket(JSONObject json, params object[] args)
        {
            return json;
        }

        public void DealByServerRet(JSONObject json, TWNetResult result)
        {
            ResponseUnitCollectionList(json, result);
        }

        public static void ResponseUnitCollectionList(JSONObject json, TWNetResult result)
        {
            // unit_collection is read directly, while unit_master may be absent and is then
            // skipped.
            JSONObject unitCollectionArray = json.GetField("unit_collection");
            JSONObject unitMasterArray = json.GetField("unit_master");

            GeneralData data = GeneralData.GetGeneralData();

            //< 수집한 아이 설정
            for (int i = 0; i < unitCollectionArray.Count; i++)
            {
                data.CollectedRscIDs.Add((int)unitCollectionArray[i].n);
            }

            //< 마스터한 아이 설정
            if (unitMasterArray != null)
            {
                for (int i = 0; i < unitMasterArray.Count; i++)
                {
                    data.MasteredRscIDs.Add((int)unitMasterArray[i].n);
                }
            }
        }
    }
}
