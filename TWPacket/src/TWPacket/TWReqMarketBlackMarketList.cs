/*
 * Loads the black market list. Header values and goods entries go into Game.balckMarketInfoList,
 * the refresh time goes to the refresh manager, and the DarkStore mark shows whether a refresh is
 * due. MakePacket sends refresh_type from args[0], or 0 when no argument is given. ewg(result)
 * clears the list, stores the header values, fills the list through ewg(goodsList), and applies
 * user_goods_state last. ewg(goodsList) builds one BlackMarketItem per entry that has a goods_id
 * and parses goods_detail, according to goods_type, into the matching field.
 */
using UnityEngine;
using GarsaTo;


/// <summary>
/// 33. 암시장 리스트 요청(A1033)
/// 
/// 요청메시지
/// {
///   nativeSessionKey	: "key1234",	
///   refresh_type       : 1     → SINGLE   = 1, GEM_CASH = 2, FREE = 3, GIFTBOX= 4
/// }
/// 
/// 응답메시지
/// {
///    user_id      :	300001,
///    market_level : 1,
///    refresh_count : 2,
///    refresh_time	: "2013-10-31 10:00:00",	
///    goods_count :	3,
///                   옵션 중첩 삭제
/// }
/// </summary>
namespace TWPacket
{
    public class TWReqMarketBlackMarketList : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            // A null args array, an empty one, or a null first element all fall back to 0. A
            // non-null first element must be a boxed int.
            if (args != null && args.Length > 0 && args[0] != null)
            {
                param.SetField("refresh_type", (int)args[0]);
            }
            else
            {
                param.SetField("refresh_type", 0);
            }

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            ewg(result, response);
        }


        public static void ewg(JSONObject result, TWNetResult response)
        {
            int heroLevel;
            // market_level is stored below as the list's familiarity.
            heroLevel = (int)result.GetField("market_level").n;
            int refreshCount;
            refreshCount = (int)result.GetField("refresh_count").n;
            long refreshTime;
            // The refresh_time text is converted to Unix time so it can be compared with
            // TWNetwork.EstimatedCurrentServerTime.
            refreshTime = Util.ConvertDateTimeStringToUnixTime(result.GetField("refresh_time").str);
            int goodsCount;
            goodsCount = (int)result.GetField("goods_count").n;

            // The refresh manager receives the same time that is stored as nextRefreshTime below.
            UserDataManager.GetCurrentUserData.RefreshManager.SetRefreshTime(RefreshTimeController.RefreshType.BLACKMARKET, refreshTime);
            long tResult;
            // A negative value means the refresh time has passed. For example, a refresh time of
            // 1000 and a server time of 1200 give -200, so the mark may be set. Exactly 0 counts
            // as not yet due and clears the mark.
            tResult = refreshTime - TWNetwork.EstimatedCurrentServerTime;
            if (tResult < 0)
            {
                // Below the black market tutorial's start level, the mark is left as it was rather
                // than set to 0.
                if (UserStat.MyStat.Level >= TutorialManager.GetStartLevel(TutorialManager.TutorialType.BlackMarket))
                {
                    VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.DarkStore, 1);
                }
            }
            else
            {
                VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.DarkStore, 0);
            }

            // Clear runs before the new header values are stored, and the ref
            // Add then receives each goods entry.
            Game.balckMarketInfoList.Clear();

            Game.balckMarketInfoList.familiarity = heroLevel;
            Game.balckMarketInfoList.paidRefreshCount = refreshCount;
            Game.balckMarketInfoList.nextRefreshTime = refreshTime;
            Game.balckMarketInfoList.goodsCount = goodsCount;

            JSONObject goodsList;
            goodsList = result.GetField("goods_list");

            ewg(goodsList);

            // Currency is applied after the list, whether or not goods_list was present.
            UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));
        }


        public static void ewg(JSONObject goodsListJo)
        {
            // A missing goods_list leaves the just-cleared list empty, while the header values
            // stay set.
            if (goodsListJo == null) return;

            for (int i = 0; i < goodsListJo.Count; i = i + 1)
            {
                JSONObject temp;
                temp = goodsListJo[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    // Entries without a goods_id are skipped and never reach the list.
                    if (temp.HasField("goods_id") == true)
                    {
                        BlackMarketItem goods;
                        goods = new BlackMarketItem();

                        // Clear runs before any field is assigned.
                        goods.Clear();

                        goods.goodsId = (int)temp.GetField("goods_id").n;
                        goods.displayGold = (int)temp.GetField("goods_price").n;
                        goods.goodsType = (TWGoodsType.Type)(int)temp.GetField("goods_type").n;
                        // Only 1 marks the item as bought; 0 or any other value means not bought.
                        goods.isBought = (int)temp.GetField("goods_bought").n == 1 ? true : false;

                        JSONObject detatilJo;
                        detatilJo = temp.GetField("goods_detail");
                        // A goods type outside these six leaves every detail field unset, but the
                        // item is still added.
                        if (goods.goodsType == TWGoodsType.Type.UNIT)
                        {
                            TWUnitInstance unitInstance = null;
                            CommonPacket.ParseUnit(detatilJo, ref unitInstance, Game.equipmentInstanceDic);
                            goods.unit = unitInstance;
                        }
                        else if (goods.goodsType == TWGoodsType.Type.EQUIPMENT)
                        {
                            TWEquipmentInstance equipmentInstance = null;
                            CommonPacket.ParseEquipment(detatilJo, ref equipmentInstance, null);
                            goods.equipment = equipmentInstance;
                        }
                        else if (goods.goodsType == TWGoodsType.Type.JEWEL)
                        {
                            TWJewelInstance jewelInstance = null;
                            CommonPacket.ParseJewel(detatilJo, ref jewelInstance);
                            goods.jewel = jewelInstance;
                        }
                        else if (goods.goodsType == TWGoodsType.Type.UNIT_TICKET)
                        {
                            TWUnitTicketInstance instance = null;
                            CommonPacket.ParseUnitTicket(detatilJo, ref instance);
                            goods.unitTicket = instance;
                        }
                        else if (goods.goodsType == TWGoodsType.Type.EQUIPMENT_TICKET)
                        {
                            TWEquipmentTicketInstance instance = null;
                            CommonPacket.ParseEquipmentTicket(detatilJo, ref instance);
                            goods.equipmentTicket = instance;
                        }
                        else if (goods.goodsType == TWGoodsType.Type.JEWEL_TICKET)
                        {
                            TWJewelTicketInstance instance = null;
                            CommonPacket.ParseJewelTicket(detatilJo, ref instance);
                            goods.jewelTicket = instance;
                        }

                        Game.balckMarketInfoList.Add(ref goods);
                    }
                }
            }
        }
    }
}
