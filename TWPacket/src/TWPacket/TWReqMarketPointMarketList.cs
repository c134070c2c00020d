/*
 * Rebuilds Game.pointMarketInfoList from the reply. After Free, it reads the daily, weekly and
 * monthly sections in turn, each with a refresh time, a goods list that is added as items, and a
 * bought list that sets soldOut on those items. The one-argument ewh overload adds items and the
 * two-argument one matches flags by position, so each section's goods list must be added before
 * its bought list. Afterwards the daily refresh time goes to the user's refresh manager, the point
 * store mark is set from IsNewSection, and IsSawNextGoodsList takes the value of IsAllSoldOut.
 */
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
            Game.pointMarketInfoList.Free();
            
            // Update times arrive as date-time strings and are stored as Unix times.
            Game.pointMarketInfoList.LastRefreshTimeDaily = Util.ConvertDateTimeStringToUnixTime(a.GetField("daily_goods_update_time").str);
            JSONObject daily_goods_list = a.GetField("daily_goods_list");
            // Adds this section's items now, so the bought list read next can find them by
            // position in the category.
            ewh(daily_goods_list);
            JSONObject daily_goods_bought_list = a.GetField("daily_goods_bought_list");
            ewh(daily_goods_bought_list, PointMarketUIItemList.Category.DAILY);
            
            Game.pointMarketInfoList.LastRefreshTimeWeekly = Util.ConvertDateTimeStringToUnixTime(a.GetField("weekly_goods_update_time").str);
            JSONObject weekly_goods_list = a.GetField("weekly_goods_list");
            ewh(weekly_goods_list);
            JSONObject weekly_goods_bought_list = a.GetField("weekly_goods_bought_list");
            ewh(weekly_goods_bought_list, PointMarketUIItemList.Category.WEEKLY);
            
            // The monthly section takes the same three steps as the daily and weekly ones.
            Game.pointMarketInfoList.LastRefreshTimeMonthly = Util.ConvertDateTimeStringToUnixTime(a.GetField("monthly_goods_update_time").str);
            
            JSONObject monthly_goods_list = a.GetField("monthly_goods_list");
            ewh(monthly_goods_list);
            JSONObject monthly_goods_bought_list = a.GetField("monthly_goods_bought_list");
            ewh(monthly_goods_bought_list, PointMarketUIItemList.Category.MONTHLY);

            // Only the daily time becomes the POINT_MARKET refresh time; the weekly and monthly
            // times stay only in the list.
            UserDataManager.GetCurrentUserData.RefreshManager.SetRefreshTime(RefreshTimeController.RefreshType.POINT_MARKET, Game.pointMarketInfoList.LastRefreshTimeDaily);

            // The mark value is 1 when IsNewSection is true, and 0 otherwise.
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.PointStore, (Game.pointMarketInfoList.IsNewSection() == true) ? (1) : (0));

            Game.pointMarketInfoList.IsSawNextGoodsList = Game.pointMarketInfoList.IsAllSoldOut();
        }
        /// <summary>
        /// A goods list holds one {list_index, category, goods_type, goods_sub_type, product_id,
        /// price, count, product_count, discount, new_sect} entry per item on sale; each is added to
        /// Game.pointMarketInfoList. A null list adds nothing.
        /// </summary>
        public static void ewh(JSONObject a)
        {
            if (a == null)
            {
                return;
            }

            for (int i = 0; i < a.Count; ++i)
            {
                JSONObject srcData = a[i];
                // Null entries and entries that are not JSON objects add no item, and the loop
                // moves on to the next entry.
                if (srcData == null || srcData.type != JSONObject.Type.OBJECT)
                {
                    continue;
                }

                PointMarketItem item = new PointMarketItem();
                item.ListIndex = srcData.GetField("list_index").i;
                item.CategoryIndex = srcData.GetField("category").i;
                item.Kind = (TWGoodsType.Type)srcData.GetField("goods_type").i;
                item.SubKind = (TWGoodsType.Type)srcData.GetField("goods_sub_type").i;
                item.ProductID = srcData.GetField("product_id").i;
                item.Price = srcData.GetField("price").i;
                item.Count = srcData.GetField("count").i;
                item.ProductCount = srcData.GetField("product_count").i;
                item.Discount = srcData.GetField("discount").i;
                item.IsNewSect = srcData.GetField("new_sect").b;
                // A hero on offer is named by its rsc id alone; the tile and the hero popup show it
                // at level 1.
                if (item.Kind == TWGoodsType.Type.C_UNIT)
                {
                    // The instance is made with ScriptableObject.CreateInstance and gets only
                    // rsc_id and level; every other field keeps its default.
                    item.UnitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
                    item.UnitInstance.rsc_id = item.ProductID;
                    item.UnitInstance.level = 1;
                }
                Game.pointMarketInfoList.AddItem(ref item);
            }
        }

        /// <summary>
        /// Matches the bought list to items by position: entry i sets soldOut on item i of category b.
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
                        // Each entry is a number. A value of 1 marks the item sold out and any
                        // other value clears the flag; for example, [1, 0] for DAILY sets daily
                        // item 0 sold out and daily item 1 not sold out.
                        int clear_flag = (int)srcData.n;

                        PointMarketItem item = Game.pointMarketInfoList.GetItemFromCategoryAt(i, b);

                        if (item != null)
                        {
                            if (clear_flag == 1)
                                item.soldOut = true;
                            else
                                item.soldOut = false;
                        }
                    }
                }
            }
        }
    }
}
