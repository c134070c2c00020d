using System;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// A fixed game event the server announces (energy discounts, boosters, bonus battles), kept in
/// UserStat.MyStat.eventDic by its type. Times are server seconds.
/// </summary>
public class EventInstance
{
	public enum EventType
	{
		NONE = 0,
		BOOSTER_2_GOLD = 1,
		BOOSTER_2_EXP = 2,
		NORMAL_ENERGY_DISCOUNT = 3,
		EVENT_ENERGY_DISCOUNT = 4,
		TOWER_ENERGY_DISCOUNT = 5,
		BATTLE = 6,
		SPECIAL_BATTLE = 7,
	}

	public EventType eventType;
	public long dateStart;
	public long dateEnd;
	public bool isFree;
	// 할인 이벤트는 할인율(%)
	public int targetNumber;

	/// <summary>
	/// Reward multiplier of a booster event: the BOOSTER_2 events double the reward.
	/// </summary>
	public int reward_ratio
	{
		get
		{
			if (eventType == EventType.BOOSTER_2_GOLD || eventType == EventType.BOOSTER_2_EXP)
				return 2;
			return 1;
		}
	}

	/// <summary>
	/// True while the server clock lies inside the event window, both ends inclusive.
	/// </summary>
	public bool IsInProgress()
	{
		long now = TWNetwork.EstimatedCurrentServerTime;
		return dateStart <= now && now <= dateEnd;
	}

	public static EventInstance GetFixedEventByEventType(EventType type)
	{
		EventInstance fixedEvent;
		if (UserStat.MyStat.eventDic.TryGetValue((int)type, out fixedEvent))
			return fixedEvent;
		return null;
	}

	/// <summary>
	/// Energy after the running event of this type: free events cost nothing, discount events take
	/// targetNumber percent off. Without a running event the cost is unchanged.
	/// </summary>
	public static int CostAfterEvent(EventType type, int cost)
	{
		EventInstance fixedEvent = GetFixedEventByEventType(type);
		if (fixedEvent == null || !fixedEvent.IsInProgress())
			return cost;
		if (fixedEvent.isFree)
			return 0;
		return cost * (100 - Math.Min(100, Math.Max(0, fixedEvent.targetNumber))) / 100;
	}

	/// <summary>
	/// Energy a stage needs, found by its stage_idx among the dungeons, after the running event.
	/// </summary>
	public static long NeedEnery(EventType type, int stageIdx)
	{
		int cost = 0;
		foreach (DungeonCategory category in Game.dungeonSet.categoryList)
		{
			foreach (Dungeon dungeon in category.dungeons)
			{
				if (dungeon.stages == null)
					continue;
				foreach (Stage stage in dungeon.stages)
				{
					if (stage.stage_idx == stageIdx)
						cost = Math.Max(0, stage.adventure_point);
				}
			}
		}
		return CostAfterEvent(type, cost);
	}
}
