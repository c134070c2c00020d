using System;
using System.Collections.Generic;
using MemoryManagement;

/// <summary>
/// One amount dealt to (or healed on) a slot, with the flags that decide how TWBattleDamage shows
/// and applies it. Taken from m_pool and handed back with ReturnToPool.
/// </summary>
public class BattleDamageInfo
{
    public static ObjectPoolWithCollectiveReset<BattleDamageInfo> m_pool = new ObjectPoolWithCollectiveReset<BattleDamageInfo>(64, Reset, null);

    public int DAMAGE;
    public bool IS_DODGE;
    public bool IS_CRITICAL;
    public bool IS_SKILL;
    public bool IS_HEAL;
    public bool IS_MAGIC;
    public bool IS_CONTINUOUS;
    public bool IS_PLUNDER;
    public bool NOT_DIE_ONCE;
    public bool IS_PLUNDER_DIRECT;

    public void SetDamage(int damage, bool isDodge = false, bool isCritical = false, bool isSkill = false, bool isHeal = false, bool isMagic = false, bool isContinuous = false, bool isPlunder = false, bool notDieOnce = false)
    {
        DAMAGE = damage;
        IS_DODGE = isDodge;
        IS_CRITICAL = isCritical;
        IS_SKILL = isSkill;
        IS_HEAL = isHeal;
        IS_MAGIC = isMagic;
        IS_CONTINUOUS = isContinuous;
        IS_PLUNDER = isPlunder;
        NOT_DIE_ONCE = notDieOnce;
        IS_PLUNDER_DIRECT = false;
    }

    /// <summary>Hands every entry of the list back to the pool and empties the list.</summary>
    public static void ReturnToPool(List<BattleDamageInfo> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            m_pool.PoolObject(list[i]);
        }
        list.Clear();
    }

    private static void Reset(BattleDamageInfo info)
    {
        info.SetDamage(0);
    }
}
