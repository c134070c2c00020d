using GarsaTo;

/// <summary>
/// The race of a unit, taken from the attribute of its game data.
/// </summary>
public class UnitRace
{
	public enum RACE_TYPE
	{
		NONE,
		LIGHT,
		DARKNESS,
		BOTH,
	}

	private RACE_TYPE raceType;

	public UnitRace(Unit unit)
	{
		raceType = RACE_TYPE.NONE;
		if (unit != null && unit.type == Unit.AttributeType.DARK)
			raceType = RACE_TYPE.DARKNESS;
	}

	public RACE_TYPE GetRaceType()
	{
		return raceType;
	}
}
