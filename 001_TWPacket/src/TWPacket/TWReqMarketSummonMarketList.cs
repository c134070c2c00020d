using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public partial class TWReqMarketSummonMarketList : IProtocol
    {
        #region Constructor

        public TWReqMarketSummonMarketList() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            ewi(a, b);
        }

        public static void ewi(JSONObject a, TWNetResult b)
        {
            // grx and gry wrap the parse of unit_info_list, so keep the parse between them.
            Game.storeHouseInfoList.grx();

            JSONObject unit_infoList = a.GetField("unit_info_list");
            ewi(unit_infoList);
            Game.storeHouseInfoList.gry();
        }
    }
}
