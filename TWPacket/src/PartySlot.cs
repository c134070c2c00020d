/// <summary>
/// A party position holding one unit uuid, where 0 is empty and a positive value is occupied.
/// getTWUnitInstanceObject looks the unit up in UnitManager, then in TWSocial, and returns null
/// when neither has it.
/// </summary>
public class PartySlot : TWElement
{
  public long uuid;

  public TWUnitInstance getTWUnitInstanceObject()
  {
      TWUnitInstance uim = null;

      if(uuid == 0)
      {
          return null;
      }
    
      uim = UnitManager.GetUnit(uuid);
      if(uim == null)
      {
        uim = TWSocial.Instance.GetUnitInstanceByID(uuid);
      }

      return uim;
  }

  public virtual bool is_exist
  {
      get {
        if( uuid > 0){
          return true;
        }
        return false;
      }
  }
}
