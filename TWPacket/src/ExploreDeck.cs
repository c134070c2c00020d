using System;
using System.Collections.Generic;

/// <summary>
/// One exploration and the units set on it: three positions, each asking for a unit class and a
/// minimum level. A unit id of 0 marks an empty position.
/// </summary>
public class ExploreDeck
{
	public const int POSITION_COUNT = 3;

	public int exploreRscId;
	// The exploration's game-data row, with its state and finish time as the server last gave them.
	public GarsaTo.Explore explore;
	public long[] unitIds = new long[POSITION_COUNT];
	public int[] classPositionIds = new int[POSITION_COUNT];
	public int[] classPositionLevels = new int[POSITION_COUNT];

	// 서버에 저장되지 않은 변경이 있음
	public bool isChanged;

	public ExploreDeck(int rscId)
	{
		exploreRscId = rscId;
	}

	public TWUnitInstance GetExploreUnit(int index)
	{
		if (index < 0 || index >= POSITION_COUNT || unitIds[index] == 0)
			return null;
		return UnitManager.GetUnit(unitIds[index]);
	}

	public int GetExploreClassPositionId(int index)
	{
		return classPositionIds[index];
	}

	public int GetExplorClassPositionLevel(int index)
	{
		return classPositionLevels[index];
	}

	public void SetExploreUnitId(int index, long unitId)
	{
		if (index < 0 || index >= POSITION_COUNT)
			return;
		unitIds[index] = unitId;
		isChanged = true;
	}

	public bool HasUnit(long unitId)
	{
		return Array.IndexOf(unitIds, unitId) >= 0;
	}

	public bool IsEmpty()
	{
		foreach (long unitId in unitIds)
		{
			if (unitId != 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Takes the unit off every position it holds.
	/// </summary>
	public void RemoveSupportUnit(long unitId)
	{
		for (int i = 0; i < POSITION_COUNT; i++)
		{
			if (unitIds[i] == unitId)
			{
				unitIds[i] = 0;
				isChanged = true;
			}
		}
	}

	/// <summary>
	/// Empties the positions before the server's list of explore units is read.
	/// </summary>
	public void ClearUnits()
	{
		for (int i = 0; i < POSITION_COUNT; i++)
			unitIds[i] = 0;
	}

	/// <summary>
	/// The server saved this deck.
	/// </summary>
	public void MarkSaved()
	{
		isChanged = false;
	}

	/// <summary>
	/// The deck as the explore setting request sends it.
	/// </summary>
	public JSONObject ToJSON()
	{
		JSONObject json = JSONObjectPool.Get();
		json.AddField("explore_rsc_id", exploreRscId);
		JSONObject units = JSONObjectPool.Get();
		for (int i = 0; i < POSITION_COUNT; i++)
			units.Add(unitIds[i]);
		json.AddField("unit_id_list", units);
		return json;
	}
}
