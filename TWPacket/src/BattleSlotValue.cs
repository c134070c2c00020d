using System;

/// <summary>
/// One number of a battle squad slot (HP, max HP, SP), read and written through the slot's field.
/// </summary>
public class BattleSlotValue
{
    private readonly Func<int> m_getter;
    private readonly Action<int> m_setter;

    public BattleSlotValue(Func<int> getter, Action<int> setter)
    {
        m_getter = getter;
        m_setter = setter;
    }

    public int Get()
    {
        return m_getter();
    }

    public void Set(int value)
    {
        m_setter(value);
    }
}
