/*
 * Holds one bought batch of shop goods and reveals it one item per DequeueAndBill call. Enqueue
 * clears any old batch, keeps only the unit and equipment goods in their given order, and records
 * the shop and its goods type. Each DequeueAndBill takes the next item, adds it to the display
 * list, opens the matching class-up or equipment gacha display, reports achievements by shop type,
 * and for high-grade units posts a chat notice. NumOfRestItem and InitItemCount let callers follow
 * progress through the batch, and forceResetCondItemCheck reports when a batch of several items
 * has been fully revealed.
 */
using System.Collections.Generic;
using GarsaTo;

public class ShopManager
{
    /// <summary>
    /// Goods still to be revealed, oldest first.
    /// </summary>
    public Queue<TWGoodsTypeInstance> m_list;
    /// <summary>
    /// Items already revealed, in reveal order; Empty clears it.
    /// </summary>
    public List<TWElementSO> m_ItemDisplayList;
    /// <summary>
    /// Goods type of the shop the batch came from, not of each item; it decides the popup icon and
    /// the achievements.
    /// </summary>
    GarsaTo.TWGoodsType.Type m_goodsType;
    public Shop m_ShopInstance;
    /// <summary>
    /// Size of the batch at Enqueue time. Unlike m_list, it does not shrink as items are dequeued.
    /// </summary>
    int itemCount;

    public ShopManager()
    {
        m_list = new Queue<TWGoodsTypeInstance>();
        m_ItemDisplayList = new List<TWElementSO>();
        m_ShopInstance = null;
        itemCount = 0;

        Empty();
    }

    public void Empty()
    {
        m_list.Clear();
        m_ItemDisplayList.Clear();

        // m_goodsType is not reset here and keeps the last shop's value until the next Enqueue.
        m_ShopInstance = null;
        itemCount = 0;
    }

    /// <summary>
    /// Replaces any previous batch. Only UNIT and EQUIPMENT goods are queued, and other goods types
    /// are dropped. m_goodsType is the shop's own goods type, which later picks the popup icon and
    /// achievement.
    /// </summary>
    public void Enqueue(List<TWGoodsTypeInstance> _inList, GarsaTo.Shop _shopInstance)
    {
        Empty();
        m_goodsType = (TWGoodsType.Type)_shopInstance.goodsType_Type;
        m_ShopInstance = _shopInstance;

        foreach (TWGoodsTypeInstance item in _inList)
        {
            if (item.type == TWGoodsType.Type.UNIT)
                m_list.Enqueue(item);
            else if (item.type == TWGoodsType.Type.EQUIPMENT)
                m_list.Enqueue(item);
        }

        // Counts only the queued unit and equipment goods. For example, 3 units and 2 other goods
        // give 3.
        itemCount = m_list.Count;
    }

    public int NumOfRestItem
    {
        get { return m_list.Count; }
    }

    public int InitItemCount
    {
        get { return itemCount; }
    }

    /// <summary>
    /// True only for a batch of two or more once all of it is dequeued. For example, 3 queued with
    /// 0 left gives true, while 1 queued with 0 left gives false.
    /// </summary>
    public bool forceResetCondItemCheck()
    {
        if(InitItemCount > 1)
        {
            if(NumOfRestItem == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when m_ItemDisplayList holds more items than the batch queued, that is something given
    /// beyond the bought items. Only queued items are added to it here, so this is false unless
    /// another caller adds to the list.
    /// </summary>
    public bool IsContainGift()
    {
        return m_ItemDisplayList.Count > itemCount;
    }

    public void DequeueAndBill()
    {
        // With an empty queue, nothing is revealed, no popup opens and no achievement is sent.
        if (NumOfRestItem == 0)
            return;

        TWGoodsTypeInstance goodsInstance = m_list.Dequeue();

        switch (goodsInstance.type)
        {
            
            case GarsaTo.TWGoodsType.Type.UNIT:
                // The goods type is taken to match the payload, so a UNIT entry's gi is cast
                // straight to a unit instance.
                TWUnitInstance unit = (TWUnitInstance)goodsInstance.gi;

                m_ItemDisplayList.Add(unit);

                // From a unit shop, the unit is shown with IconType.Unit and counts once toward
                // the class-up achievement. From any other shop type, it is shown as a gacha
                // result.
                if(m_goodsType == GarsaTo.TWGoodsType.Type.UNIT)
                {
                    //display unit with CU
                    ClassUpUIPopupState.OpenClassUpPopupUI(unit, IconType.Unit, m_ShopInstance);
                    AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.ACHIEVEMENT_UNIT_CLASS_UP, 1);
                    
                }
                else
                {
                    ClassUpUIPopupState.OpenClassUpPopupUI(unit, IconType.Gacha, m_ShopInstance);
                    // Only these two gacha shop types count toward the spin flame gacha
                    // achievement.
                    if (m_goodsType == GarsaTo.TWGoodsType.Type.OFFICIAL_CHARACTER_GACHA_2 || m_goodsType == GarsaTo.TWGoodsType.Type.UNIT_GASHA_3_RANDOM)
                    {
                        AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.ACHIEVEMENT_SPIN_FLAME_GACHA, 1);
                    }
                }

                //Unit Announce
                if (unit.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.PURPOSE_COEXIST_IMAGES && unit.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.PURPOSE_COEXIST_THREAD_GUARD)
                {
                    // 4성 unit
                    if ((unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.PURPOSE_PC && unit.grade >= 4) || unit.grade >= 5)
                    {
                        // The chat notice is sent only for units that are not one of the two
                        // coexist purpose types, and only when the unit is a PC of grade 4 or more
                        // or any unit of grade 5 or more. For example, a grade 4 non-PC unit is
                        // not announced.
                        var m_ChattingUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
                        // If the chat component is not found, the notice is skipped and the reveal
                        // still completes.
                        if (m_ChattingUI != null)
                            m_ChattingUI.SendNotify(unit, TWChatUI.GotType.Gacha);
                    }
                }
                break;

            case GarsaTo.TWGoodsType.Type.EQUIPMENT:
                TWEquipmentInstance item = (TWEquipmentInstance)goodsInstance.gi;

                // The equipment is checked for a got mark before it is added to the display list.
                GotEquipmentMarkCenter.CheckAndMark(item);
                

                
                m_ItemDisplayList.Add(item);

                // The display sub-state is pushed before its state object is fetched, and that
                // object is then given the equipment to show.
                Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_GACHA_DISPLAY_UI);

                EquipGachaDisplayPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_GACHA_DISPLAY_UI) as EquipGachaDisplayPopupState;
                state.equipment = item;

                // Only the weapon random gacha shop counts toward the serial gacha achievement.
                if (m_goodsType == GarsaTo.TWGoodsType.Type.WEAPON_GASHA_3_RANDOM)
                {
                    AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.ACHIEVEMENT_SPIN_SERIAL_GACHA, 1);
                }
                break;
        }
    }

    
}
