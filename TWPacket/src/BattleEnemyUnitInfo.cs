using System;

/// <summary>
/// One enemy unit of a wave as the battle-start answer lists it ("unit_info_list"): where it stands,
/// its size, its bonus drop, and the unit instance built for it.
/// </summary>
public class BattleEnemyUnitInfo
{
    public enum Bonus_Type
    {
        NONE = 0,
    }

    public long id;
    public int size;
    // 1-based position in the squad (1 to BattleSquad.MAX_UNIT_COUNT).
    public int pos;
    public int bonus_num;
    public Bonus_Type bonus_type;
    public int contributionPoint;
    public TWUnitInstance unitInstance;

    private BattleEnemy m_wave;

    public void SetWave(BattleEnemy wave)
    {
        m_wave = wave;
    }

    public void Clear()
    {
        id = 0;
        size = 0;
        pos = 0;
        bonus_num = 0;
        bonus_type = Bonus_Type.NONE;
        contributionPoint = 0;
        unitInstance = null;
        m_wave = null;
    }
}
