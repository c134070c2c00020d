using UnityEngine;

using JsonFx.Json;
using GarsaTo;

namespace TWPacket
{
    public partial class TWReqMarketPointMarketList : IProtocol
    {
        #region Constructor

        public TWReqMarketPointMarketList() { }

        #endregion

        public JSONObject MakePacket(JSONObject a, params object[] b)
        {
            return a;
        }

        public void DealByServerRet(JSONObject a, TWNetResult b)
        {
            ewh(a, b);
        }

        public static void ewh(JSONObject a, TWNetResult b)
        {
            // Every field below is filled from this one reply. Each of the three periods stores
            // its update time, then its goods list, then the flags from its bought list.
            Game.pointMarketInfoList.fbq();
            
            Game.pointMarketInfoList.qij = Util.ConvertDateTimeStringToUnixTime(a.GetField("daily_goods_update_time").str);
            JSONObject daily_goods_list = a.GetField("daily_goods_list");
            ewh(daily_goods_list);
            JSONObject daily_goods_bought_list = a.GetField("daily_goods_bought_list");
            ewh(daily_goods_bought_list, PointMarketUIItemList.Category.DAILY);
            
            Game.pointMarketInfoList.qik = Util.ConvertDateTimeStringToUnixTime(a.GetField("weekly_goods_update_time").str);
            JSONObject weekly_goods_list = a.GetField("weekly_goods_list");
            ewh(weekly_goods_list);
            JSONObject weekly_goods_bought_list = a.GetField("weekly_goods_bought_list");
            ewh(weekly_goods_bought_list, PointMarketUIItemList.Category.WEEKLY);
            
            Game.pointMarketInfoList.qil = Util.ConvertDateTimeStringToUnixTime(a.GetField("monthly_goods_update_time").str);
            
            JSONObject monthly_goods_list = a.GetField("monthly_goods_list");
            ewh(monthly_goods_list);
            JSONObject monthly_goods_bought_list = a.GetField("monthly_goods_bought_list");
            ewh(monthly_goods_bought_list, PointMarketUIItemList.Category.MONTHLY);

            // Only the daily update time is passed to the refresh timer. The weekly and monthly
            // times are stored but not scheduled here.
            UserDataManager.GetCurrentUserData.RefreshManager.SetRefreshTime(RefreshTimeController.RefreshType.POINT_MARKET, Game.pointMarketInfoList.qij);

            VillageNotificationMarkCenter.qju.fmi(VillageNotificationMarkCenter.NotificationType.SHOP, (Game.pointMarketInfoList.qim == true) ? (1) : (0));

            Game.pointMarketInfoList.qin = Game.pointMarketInfoList.rkg();
        }
        /// <summary>
        /// Matches the bought list to items by position: entry i sets qix on item i of category b.
        /// A null list is ignored, and null entries or indices with no item are skipped.
        /// </summary>
        public static void ewh(JSONObject a, PointMarketUIItemList.Category b)
        {
            if (a == null) { }
            else
            {
                for (int i = 0; i < a.Count; ++i)
                {
                    JSONObject srcData = a[i];

                    if (srcData != null)
                    {
                        int clear_flag = (int)srcData.n;

                        PointMarketItem item = Game.pointMarketInfoList.fbq(i, b);

                        if (item != null)
                        {
                            // Only a flag of exactly 1 sets qix. Any other number clears it.
                            if (clear_flag == 1)
                                item.qix = true;
                            else
                                item.qix = false;
                        }
                    }
                }
            }
        }
    }
}
