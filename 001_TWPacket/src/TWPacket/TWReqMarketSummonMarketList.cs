using UnityEngine;

using JsonFx.Json;
using WtRSCProtocol;
using GarsaTo;

namespace TWPacket
{
    public partial class TWReqMarketSummonMarketList : IProtocol
    {
        #region Constructor

        public TWReqMarketSummonMarketList() { }

        #endregion

        public JSONObject __n4bf5122f344554c53bde2ebb(JSONObject a, params object[] b)
        {
            return a;
        }

        public void __ndbc1b4c900ffe48d575b5da5(JSONObject a, TWNetResult b)
        {
            ewi(a, b);
        }

        public static void ewi(JSONObject a, TWNetResult b)
        {
            // grx and gry wrap the parse of unit_info_list, so keep the parse between them.
            Game.storeHouseInfoList.grx();

            JSONObject unit_infoList = a.mpl("unit_info_list");
            ewi(unit_infoList);
            Game.storeHouseInfoList.gry();
        }
    }
}
