/// <summary>
/// Keeps the player's tickets in three Game dictionaries keyed by instance id, one each for unit,
/// equipment and jewel tickets, with TWTicketManager's static helpers to add, look up, count and
/// remove them. Each add stamps the goods type on the instance and, once first loading is over,
/// puts it on Game.newTicketList and sets the storehouse mark. Lookups by instance id use the
/// dictionary indexer, while lookups and counts by rsc_id scan the values.
/// </summary>
public class TWEquipmentTicketInstance : TWGoodsInstance
{
}

public class TWJewelTicketInstance : TWGoodsInstance
{
}

public class TWTicketManager
{
    /// <summary>
    /// Searches unit, then equipment, then jewel tickets. The first match wins, and an id found
    /// nowhere gives TWGoodsType_Empty.
    /// </summary>
    public static GarsaTo.TWGoodsType.Type GetGoodsType(long cid)
    {
        foreach (TWUnitTicketInstance instance in Game.unitTicketInstanceDic.Values)
        {
            if (instance.id == cid)
            {
                return GarsaTo.TWGoodsType.Type.UNIT_TICKET;
            }
        }

        foreach (TWEquipmentTicketInstance instance in Game.equipmentTicketInstanceDic.Values)
        {
            if(instance.id == cid)
            {
                return GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET;
            }
        }

        foreach (TWJewelTicketInstance instance in Game.jewelTicketInstanceDic.Values)
        {
            if (instance.id == cid)
            {
                return GarsaTo.TWGoodsType.Type.JEWEL_TICKET;
            }
        }

        return GarsaTo.TWGoodsType.Type.TWGoodsType_Empty;
    }

    public static TWUnitTicketInstance GetSpecificUnitTicket(long instanceId)
    {
        // The indexer throws KeyNotFoundException for a missing id, unlike the GetFirst methods,
        // which return null.
        return Game.unitTicketInstanceDic[instanceId];
    }
    public static TWEquipmentTicketInstance GetSpecificEquipmentTicket(long instanceId)
    {
        return Game.equipmentTicketInstanceDic[instanceId];
    }
    public static TWJewelTicketInstance GetSpecificJewelTicket(long instanceId)
    {
        return Game.jewelTicketInstanceDic[instanceId];
    }

    /// <summary>
    /// Returns the first ticket with this rsc_id in dictionary enumeration order, which Dictionary
    /// does not guarantee, or null when none matches.
    /// </summary>
    public static TWUnitTicketInstance GetFirstUnitTicket(int rscId)
    {
        foreach (TWUnitTicketInstance instance in Game.unitTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                return instance;
            }
        }

        return null;
    }

    public static TWEquipmentTicketInstance GetFirstEquipmentTicket(int rscId)
    {
        foreach (TWEquipmentTicketInstance instance in Game.equipmentTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                return instance;
            }
        }

        return null;
    }

    public static TWJewelTicketInstance GetFirstJewelTicket(int rscId)
    {
        foreach (TWJewelTicketInstance instance in Game.jewelTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                return instance;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts the unit tickets with this rsc_id, giving 0 when there are none.
    /// </summary>
    public static int GetUnitTicketCount(int rscId)
    {
        int ret = 0;

        foreach (TWUnitTicketInstance instance in Game.unitTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                ret++;
            }
        }

        return ret;
    }

    public static int GetEquipmentTicketCount(int rscId)
    {
        int ret = 0;

        foreach (TWEquipmentTicketInstance instance in Game.equipmentTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                ret++;
            }
        }

        return ret;
    }

    public static int GetJewelTicketCount(int rscId)
    {
        int ret = 0;

        foreach (TWJewelTicketInstance instance in Game.jewelTicketInstanceDic.Values)
        {
            if (instance.rsc_id == rscId)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// Empties all three dictionaries. newTicketList and the storehouse mark are not touched.
    /// </summary>
    public static void ClearTicketInstance()
    {
        Game.unitTicketInstanceDic.Clear();
        Game.equipmentTicketInstanceDic.Clear();
        Game.jewelTicketInstanceDic.Clear();
    }

    public static void AddUnitTicketInstance(TWUnitTicketInstance instance)
    {
        instance.type = GarsaTo.TWGoodsType.Type.UNIT_TICKET;
        // Dictionary.Add throws ArgumentException on a duplicate id, after the type has already
        // been set.
        Game.unitTicketInstanceDic.Add(instance.id, instance);

        // Tickets loaded during first loading are not flagged as new. Later adds go on
        // newTicketList and set the storehouse mark with 1.
        if(!Game.isFirstLoading)
        {
            Game.newTicketList.Add(instance);
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.StoreHouse,1);
        }
    }

    public static void AddEquipmentTicketInstance(TWEquipmentTicketInstance instance)
    {
        instance.type = GarsaTo.TWGoodsType.Type.EQUIPMENT_TICKET;
        Game.equipmentTicketInstanceDic.Add(instance.id, instance);

        if(!Game.isFirstLoading)
        {
            Game.newTicketList.Add(instance);
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.StoreHouse,1);
        }
    }

    public static void AddJewelTicketInstance(TWJewelTicketInstance instance)
    {
        instance.type = GarsaTo.TWGoodsType.Type.JEWEL_TICKET;
        Game.jewelTicketInstanceDic.Add(instance.id, instance);

        if(!Game.isFirstLoading)
        {
            Game.newTicketList.Add(instance);
            VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.StoreHouse,1);
        }
    }

    /// <summary>
    /// Removes the id from all three dictionaries, so the caller need not know the ticket's kind.
    /// An id that is in none of them changes nothing.
    /// </summary>
    public static void RemoveTicketInstanceByInstanceId(long instanceId)
    {
        bool b = Game.unitTicketInstanceDic.Remove(instanceId);
        bool e = Game.equipmentTicketInstanceDic.Remove(instanceId);
        bool j = Game.jewelTicketInstanceDic.Remove(instanceId);
    }
}

/// <summary>
/// Has no members of its own. Its kind comes from the dictionary it is stored in and the type that
/// AddUnitTicketInstance sets.
/// </summary>
public class TWUnitTicketInstance : TWGoodsInstance
{
}
