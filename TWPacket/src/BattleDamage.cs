/// <summary>
/// The damage record a continuous buff keeps (BuffInstance): cwk counts each time the buff deals
/// its damage, before that damage goes to the slot.
/// </summary>
public class BattleDamage
{
    public int count;

    public void cwk()
    {
        ++count;
    }
}
