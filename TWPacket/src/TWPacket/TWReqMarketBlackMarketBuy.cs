/*
 * Buys one black market item and adds the result to the player's collections. MakePacket sends
 * goods_id and select_index. The reply's user_goods_state is applied to UserStat.MyStat first.
 * Then goods_type selects the CommonPacket parser for goods_detail and the Game dictionary that
 * receives the instance, keyed by its id. Units go through Game.AddUnitInstance, equipment and
 * jewels are also queued in Game.newItemList, and tickets are queued in Game.newTicketList. Only
 * units, equipment and jewels raise an achievement request, each with a count of 1.
 */
using UnityEngine;
using GarsaTo;


/// <summary>
/// 34. 암시장 구매요청(A1045)
/// 
/// 
/// 요청메시지
/// {
///   nativeSessionKey	: "key1234",
///   goods_id   : 10001001,
///   select_index : 1
/// }
/// 
/// 
/// 응답메시지
/// {
///   user_id   : 300001,
///   result    : 0,
///   goods_type : 31,
///   goods_detail : {user_id : 300001,
///                   unit_instance_id : 37831025,
///                   unit_id          : 2001,
///                   equipment_id     : 35450001,
///                   jewel_id_head    : 35880001,
///                   jewel_id_body    : 35880001,
///                   jewel_id_leg     : 35880001,
///                   unit_plus_hp     : 0,
///                   unit_plus_atk    : 0,
///                   unit_plus_def    : 0,
///                   unit_plus_move   : 0,
///                   unit_plus_family : 0,
///                   exp              : 0,
///                   level            : 1,
///                   unit_skill_state : 0,
///                   lock_state       : 0,
///                   unit_get_route   : 4,
///                   hp               : 2313,
///                   atk              : 136,
///                   def              : 27,
///                   family           : 28,
///                   move             : 5,
///                   hp_max           : 2313,
///                   atk_max          : 419,
///                   def_max          : 117,
///                   family_max       : 28,
///                   move_max         : 5,
///                   exp_max          : 168835,
///                   hp_min           : 1523,
///                   atk_min          : 136,
///                   def_min          : 27,
///                   family_min       : 28,
///                   move_min         : 5,
///                   exp_min          : 0,
///                   booster_expe_interval_sec : 100200,
///                   booster_expe_interval_ratio :150,
///                   booster_expe_finish_time : "2013-10-31 10:00:00"
///                  }
///  user_goods_state: {
///                     goods_gold: 999970, // 골드   현재 소지금
///                     goods_free_crystal: 500, // 무료 크리스탈
///                     goods_cash_crystal: 259999899 // 유료 크리스탈
///                   }
/// }
/// </summary>
namespace TWPacket
{
    public class TWReqMarketBlackMarketBuy : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            // The casts unbox, so each argument must be a boxed int. A boxed long throws
            // InvalidCastException, and null throws NullReferenceException.
            param.SetField("goods_id", (int)args[0]);
            param.SetField("select_index", (int)args[1]);
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        { 
            TWGoodsType.Type type;
            // The number is truncated to int and then cast to the enum. A value that matches none
            // of the six branches below adds nothing.
            type = (TWGoodsType.Type)(int)result.GetField("goods_type").n;

            JSONObject detailJsonObject;
            detailJsonObject = result.GetField("goods_detail");

            // Applied before the detail checks, so gold and crystals update even when goods_detail
            // is missing or JSON null.
            UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));

            if (detailJsonObject != null)
            {
                // A detail that is present but JSON null is treated the same as a missing one.
                if (detailJsonObject.type != JSONObject.Type.NULL)
                {
                    if (type == TWGoodsType.Type.UNIT)
                    {
                        TWUnitInstance newInstance = null;
                        // newInstance starts null and is filled through ref; the unit parse also
                        // receives Game.equipmentInstanceDic.
                        CommonPacket.ParseUnit(detailJsonObject, ref newInstance, Game.equipmentInstanceDic);
                        Game.AddUnitInstance(newInstance, false);
                        // The collection setting request is sent only if
                        // Game.newUnitSetForCollection holds at least one entry once the unit has
                        // been added.
                        if (Game.newUnitSetForCollection.Count > 0)
                        {
                            TWNetResult result2 = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
                        }

                        // The achievement is reported after the unit is added and after any
                        // collection request is sent.
                        AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.SINGLE_GET_MONSTER, 1);
                    }
                    else if (type == TWGoodsType.Type.EQUIPMENT)
                    {
                        TWEquipmentInstance equipment = null;
                        // Unlike the unit parse, the equipment parse receives null in place of an
                        // instance dictionary.
                        CommonPacket.ParseEquipment(detailJsonObject, ref equipment, null);

                        // The Contains check only stops the same instance from being queued twice
                        // in newItemList.
                        if (Game.newItemList.Contains(equipment) == false)
                        {
                            Game.newItemList.Add(equipment);
                        }

                        Game.equipmentInstanceDic.Add(equipment.id, equipment);

                        AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.SINGLE_GET_WEAPON, 1);
                    }
                    else if (type == TWGoodsType.Type.JEWEL)
                    {
                        TWJewelInstance instance = null;
                        CommonPacket.ParseJewel(detailJsonObject, ref instance);

                        if (Game.newItemList.Contains(instance) == false)
                        {
                            Game.newItemList.Add(instance);
                        }

                        // Jewels share Game.newItemList with equipment but are stored in
                        // Game.jewelInstanceDic.
                        Game.jewelInstanceDic.Add(instance.id, instance);

                        AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.SINGLE_GET_JEWEL, 1);
                    }
                    else if (type == TWGoodsType.Type.UNIT_TICKET)
                    {
                        // The ticket branches raise no achievement request. Each ticket type goes
                        // to newTicketList and to its own dictionary.
                        TWUnitTicketInstance instance = null;
                        CommonPacket.ParseUnitTicket(detailJsonObject, ref instance);

                        if (Game.newTicketList.Contains(instance) == false)
                        {
                            Game.newTicketList.Add(instance);
                        }

                        Game.unitTicketInstanceDic.Add(instance.id, instance);
                    }
                    else if (type == TWGoodsType.Type.EQUIPMENT_TICKET)
                    {
                        TWEquipmentTicketInstance instance = null;
                        CommonPacket.ParseEquipmentTicket(detailJsonObject, ref instance);

                        if (Game.newTicketList.Contains(instance) == false)
                        {
                            Game.newTicketList.Add(instance);
                        }

                        // Equipment tickets go to Game.equipmentTicketInstanceDic, keyed by the
                        // ticket's id.
                        Game.equipmentTicketInstanceDic.Add(instance.id, instance);
                    }
                    else if (type == TWGoodsType.Type.JEWEL_TICKET)
                    {
                        TWJewelTicketInstance instance = null;
                        CommonPacket.ParseJewelTicket(detailJsonObject, ref instance);

                        if (Game.newTicketList.Contains(instance) == false)
                        {
                            Game.newTicketList.Add(instance);
                        }

                        Game.jewelTicketInstanceDic.Add(instance.id, instance);
                    }
                }
            }
        }
    }
}
