/// <summary>
/// A unit's vengeance time, in seconds; UnitScrollList's VENGEANCE sort puts the longer first.
/// </summary>
public class VengeanceTime
{
	public int seconds;
}
