/*
 * Queues achievement progress for the server and answers queries about the player's achievement
 * rows in Game.achievementInstanceDic. Game code reports progress through
 * ReceiveAchievementRequest, either directly or through the CheckAchieve* scans. Those scans
 * compare local state (level, collected units, equipment, cleared dungeons, points) against each
 * row. ReceiveAchievementRequest picks the matching rows and adds (rsc_id, amount) pairs to one
 * shared static list. Update adds the loop interval to a timer on each call and sends the whole
 * list as a single "TWReqAchievementAction" packet once the timer passes sendInterval with no new
 * entries, then clears the list. The remaining getters read rewardState, IsFinished and Category
 * to answer UI and flow questions.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;
using NordaZa;

public static class AchievementManager
{
	/// <summary>
	/// Quiet time needed before a batch is sent. It is compared against counting, which grows by
	/// Game.Instance.IntervalGameLoopTime per Update call.
	/// </summary>
	const float sendInterval			=	1.0f;
	/// <summary>
	/// Time accumulated since the last entry was queued. ReceiveAchievementRequest resets it to
	/// zero for every pair it adds, so a burst of reports goes out together in one packet.
	/// </summary>
	private static float counting	=	0f;
	/// <summary>
	/// Pending progress reports as (rsc_id, amount) pairs. The same rsc_id may appear several
	/// times, for example once per level from CheckAchieveBegin, and each pair is sent as it is.
	/// </summary>
	private static List<Tuple<int, int>> achievementList = new List<Tuple<int, int>>();

	/// <summary>
	/// Set while a chapter (daily) or challenge (weekly) reward-claim achievement is still open;
	/// the achievement list then shows only the first step of unfinished daily or weekly rows.
	/// </summary>
	public static bool bActiveDaily = false;
	public static bool bActiveWeek = false;

	/// <summary>
	/// Sets bActiveDaily; no method in this class sets it back to false.
	/// </summary>
	public static void auq()
	{
		bActiveDaily = true;
	}

	/// <summary>
	/// Sets bActiveWeek; no method in this class sets it back to false.
	/// </summary>
	public static void aur()
	{
		bActiveWeek = true;
	}

	public static void Update()
	{
		// Time accumulates only while something is waiting to be sent.
		if (achievementList.Count > 0)
		{
			counting	+= Game.Instance.IntervalGameLoopTime;
			if (counting > sendInterval)
			{
				// Past the interval, the batch is sent only in the play or scene-load game state.
				// In any other state the list is kept, and because counting stays above the
				// interval it goes out on the first call after the state returns to one of those
				// two.
				if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY || Game.GameState == Game.GAME_STATE.GAMESTATE_SCENE_LOAD)
                {
					TWNetResult result = TWNetwork.RequestPacket("TWReqAchievementAction", achievementList);
					// Clearing straight after the request means anything reported later starts a
					// new batch.
					achievementList.Clear();
				}
			}
		}
	}

	/// <summary>
	/// Returns the first row, in dictionary order, whose purpose matches. A non-periodic row is
	/// returned whatever its progress. A daily or weekly row qualifies only if its reward is
	/// unclaimed (rewardState 0) and it is not finished, so a finished periodic row is passed over
	/// for a later row with the same purpose. Returns null when nothing qualifies.
	/// </summary>
	public static AchievementInstance GetAchievementInstance(Achievement.PURPOSE_TYPE purpose)
	{
		foreach (AchievementInstance achievementInstance in Game.achievementInstanceDic.Values)
		{
			if (purpose == achievementInstance.Achievement.PurposeType)
			{
				if (achievementInstance.IsPeriodic)
				{
					if (achievementInstance.rewardState == 0)
					{
						if (!achievementInstance.IsFinished)
						{
							return achievementInstance;
						}
					}
				}
				else
				{
					return achievementInstance;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Counts CHECKED-category rows for this purpose whose rewardState is 1. Periodic rows add one
	/// each. The first non-periodic match ends the scan with 1, so for non-periodic rows the result
	/// is only 0 or 1. Rows in other categories are ignored.
	/// </summary>
	static public int GetNum(Achievement.PURPOSE_TYPE purpose)
	{
		int num = 0;
		foreach (AchievementInstance achievementInstance in Game.achievementInstanceDic.Values)
		{
			if (purpose.Equals(achievementInstance.Achievement.PurposeType))
			{
				switch(achievementInstance.Achievement.Category)
				{
				case Achievement.CATEGORY.CHECKED:
					if (achievementInstance.IsPeriodic)
					{
						if (achievementInstance.rewardState == 1)
						{
							++num;
						}
					}
					else if (achievementInstance.rewardState == 1)
					{
						return num = 1;
					}
					break;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the PurposeTarget of the first row with this purpose, as a string, or null when no
	/// row has it. The switch has only a default branch, so every purpose type is handled the same
	/// way.
	/// </summary>
	static public string GetPurposeTarget(Achievement.PURPOSE_TYPE purpose)
	{
		foreach (AchievementInstance achievementInstance in Game.achievementInstanceDic.Values)
		{
			if(purpose == achievementInstance.Achievement.PurposeType)
			{
				switch(achievementInstance.Achievement.PurposeType)
				{
				default:				
					return achievementInstance.Achievement.PurposeTarget.ToString();

				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Chooses which rows a progress report applies to, then queues one (rsc_id, amount) pair per
	/// chosen row. Only rows at stage 1 or lower with rewardState 0 are eligible. For example, two
	/// eligible rows with ids 10 and 11 reported with amount 3 queue (10, 3) and (11, 3).
	/// </summary>
	static public void ReceiveAchievementRequest(Achievement.PURPOSE_TYPE purpose, int amount)
	{
		List<AchievementInstance> achievementInstances = new List<AchievementInstance>();
		// First pass: every eligible non-CHECKED row with this purpose.
		foreach(AchievementInstance achievementInstance in Game.achievementInstanceDic.Values)
		{
	                switch (achievementInstance.Achievement.Category)
	                {
	                    case Achievement.CATEGORY.CHECKED:
						continue;
	                    default:
	                        if (purpose == achievementInstance.Achievement.PurposeType)
	                        {
	                            if( achievementInstance.stage <= 1 && achievementInstance.rewardState == 0 )
	                            {
									achievementInstances.Add(achievementInstance);
	                            }
	                        }
	                        break;
	                }
		}	
		// Second pass over CHECKED rows, which are added after the others. A CHECKED row for which
		// IsPeriodic holds empties the list first, so the result then holds only that row and any
		// later CHECKED rows.
		foreach(AchievementInstance achievementInstance in Game.achievementInstanceDic.Values)
		{
	                switch (achievementInstance.Achievement.Category)
	                {
						case Achievement.CATEGORY.CHECKED:
							if (purpose == achievementInstance.Achievement.PurposeType)
							{
								if( achievementInstance.stage <= 1 && achievementInstance.rewardState == 0 )
								{
									if(achievementInstance.IsPeriodic)
									{
										achievementInstances.Clear();
									}
									achievementInstances.Add(achievementInstance);
								}
							}
							break;
						default:						
							break;
	                }
		}	
		foreach (AchievementInstance achievementInstance in achievementInstances)
		{
			// Resetting the timer for each entry delays the send until reports stop arriving for
			// sendInterval.
			counting =	0f;
			achievementList.Add(new Tuple<int, int>(achievementInstance.rsc_id, amount));
		}
	}
	
	public static bool isReachLevelAchiveFinish
    {
        get
        {
            // Reads IsFinished of the REACH_LEVEL_AndComplete row chosen by
            // GetAchievementInstance's rules.
            AchievementInstance achievementInstance = GetAchievementInstance(
                     Achievement.PURPOSE_TYPE.REACH_LEVEL_AndComplete);
            return achievementInstance.IsFinished;
        }
    }
    
    public static bool isAllAchieveFinish
    {
        get
        {
            // Reads IsFinished of the COMPLETE_AllAchievements row chosen by
            // GetAchievementInstance's rules.
            AchievementInstance achievementInstance = GetAchievementInstance(
                     Achievement.PURPOSE_TYPE.COMPLETE_AllAchievements);
            return achievementInstance.IsFinished;
        }
    }

    /// <summary>
    /// Reports one unit of REACH_LEVEL_AndComplete progress unless a LEVELUP row is still
    /// unfinished and has a PurposeTarget at or below the player's level; the summary row itself is
    /// not counted. Rows whose target is above the current level do not block the report. With no
    /// LEVELUP rows at all, the report is still sent.
    /// </summary>
    public static void CheckAchieveReach()
    {
        bool isFinish = true;
        foreach (KeyValuePair<long, AchievementInstance> kvPair in Game.achievementInstanceDic)
        {
            AchievementInstance achInst = kvPair.Value;
            switch (achInst.Achievement.Category)
            {
                case Achievement.CATEGORY.LEVELUP:
                    if (achInst.Achievement.PurposeType != Achievement.PURPOSE_TYPE.REACH_LEVEL_AndComplete)
                    {
                        if (achInst.Achievement.PurposeTarget <= UserStat.MyStat.Level)
                        {
                            if (achInst.IsFinished == false)
                            {
                                isFinish = false;
                                // This break leaves only the switch. The loop keeps scanning, but
                                // isFinish stays false.
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        if (isFinish)
        {
            ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.REACH_LEVEL_AndComplete, 1);
        }
    }

    /// <summary>
    /// Same check for PRIMARY rows feeding COMPLETE_AllAchievements. Here too PurposeTarget is
    /// compared with the player's level.
    /// </summary>
    public static void CheckAchieveAll()
    {
        bool isFinish = true;
        foreach (KeyValuePair<long, AchievementInstance> kvPair in Game.achievementInstanceDic)
        {
            AchievementInstance achInst = kvPair.Value;
            switch (achInst.Achievement.Category)
            {
                case Achievement.CATEGORY.PRIMARY:
                    if (achInst.Achievement.PurposeType != Achievement.PURPOSE_TYPE.COMPLETE_AllAchievements)
                    {
                        if (achInst.Achievement.PurposeTarget <= UserStat.MyStat.Level)
                        {
                            if (achInst.IsFinished == false)
                            {
                                isFinish = false;
                                break;
                            }
                        }
                    }
                    break;
            }
        }
        if (isFinish)
        {
            ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.COMPLETE_AllAchievements, 1);
        }
    }

    /// <summary>
    /// Reports progress the rows do not yet show. For each unfinished CHECKED row with
    /// ConditionType 0, it recomputes the relevant quantity from local data and reports it through
    /// ReceiveAchievementRequest. Rows already at AmountToFinish are skipped.
    /// </summary>
    public static void CheckAchieveBegin()
    {
        foreach (KeyValuePair<long, AchievementInstance> kvPair in Game.achievementInstanceDic)
        {
            AchievementInstance achInst = kvPair.Value;
            switch (achInst.Achievement.Category)
            {
                default:
                    break;
                case GarsaTo.Achievement.CATEGORY.CHECKED:
                    if (achInst.Achievement.ConditionType != 0)
                    {
                        continue;
                    }
                    if (achInst.currentAmount >= achInst.Achievement.AmountToFinish)
                    {
                        continue;
                    }
                    switch (achInst.Achievement.PurposeType)
                    {
                        // Reports 1 if any collected unit's RscAttributeId equals the number
                        // picked below for this purpose.
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_RING:
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_CIRCLE:
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_TRIANGLE:
                            {
                                bool isFind = false;
                                int amountTarget = 0;
                                if (achInst.Achievement.PurposeType == GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_RING)
                                {
                                    amountTarget	=	4;
                                }else if (achInst.Achievement.PurposeType == GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_CIRCLE)
                                {
                                    amountTarget	=	5;
                                }else
                                {
                                    amountTarget = 6;
                                }

                                foreach (int r_id in GeneralData.GetGeneralData().CollectedRscIDs)
                                {
                                    if (UnitSys.GetUnit(r_id).RscAttributeId == amountTarget)
                                    {
                                        isFind = true;
                                        break;
                                    }
                                }
                                if (isFind)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                }
                            }
                            break;
                        // Reports 1 if any collected unit has the SORCERER purpose type.
                        case GarsaTo.Achievement.PURPOSE_TYPE.CALLED_FORMATION:
                            {
                                bool isFind = false;
                                foreach (int r_id in GeneralData.GetGeneralData().CollectedRscIDs)
                                {
                                    if (UnitSys.GetUnit(r_id).purpose_type == GarsaTo.Unit.PurposeType.SORCERER)
                                    {
                                        isFind = true;
                                        break;
                                    }
                                }
                                if (isFind)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                }
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.RECEIVE_HONORPOINT_AMOUNT:
                            // Reports only the missing difference: AchievementPoint 120 against
                            // currentAmount 100 queues amount 20.
                            if (UserStat.MyStat.AchievementPoint > achInst.currentAmount)
                            {
                                ReceiveAchievementRequest(achInst.Achievement.PurposeType, (UserStat.MyStat.AchievementPoint - achInst.currentAmount));
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.REACH_LEVEL_AMOUNT:
                            // One report of amount 1 per level above currentAmount. At level 5
                            // with currentAmount 2, the loop runs for 3, 4 and 5 and queues three
                            // pairs.
                            int current_level = achInst.currentAmount;
                            while (UserStat.MyStat.Level > current_level)
                            {
                                ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                current_level++;
                            }
                            break;
                        // Each dungeon case reports 1 when the dungeon with the fixed id in its
                        // condition is cleared.
                        case GarsaTo.Achievement.PURPOSE_TYPE.CLEAR_DUNGEON_AdvanceOne:
                            if (Game.dungeonSet.GetDungeonByID(7).IsCleared)
                            {
                                ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.CLEAR_DUNGEON_AdvanceTwo:
                            if (Game.dungeonSet.GetDungeonByID(17).IsCleared)
                            {
                                ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.CLEAR_DUNGEON_AdvanceThree:
                            if (Game.dungeonSet.GetDungeonByID(27).IsCleared)
                            {
                                ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                            }
                            break;
                        // Reports 1 if any weapon has a powerupLevel of at least 5 for the first
                        // purpose, or at least 10 for the second.
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeEquipment:
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveSixEquipment:
                            {
                                bool isFind = false;
                                int improvement_level_target = 0;
                                if (achInst.Achievement.PurposeType == GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeEquipment)
                                {
                                    improvement_level_target = 5;
                                }
                                else
                                {
                                    improvement_level_target = 10;
                                }
                                foreach (TWEquipmentInstance equip_inst in Game.equipmentInstanceDic.Values)
                                {
                                    if (equip_inst.rsc_info.type == GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON)
                                    {
                                        if (equip_inst.powerupLevel >= improvement_level_target)
                                        {
                                            isFind = true;
                                            break;
                                        }
                                    }
                                }
                                if (isFind)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                }
                            }
                            break;
                        // Same test, but against equipment of type ACCESSORY_A.
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeArmor:
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveSixArmor:
                            {
                                bool isFind = false;
                                int improvement_level_target = 0;
                                if (achInst.Achievement.PurposeType == GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeArmor)
                                {
                                    improvement_level_target = 5;
                                }
                                else
                                {
                                    improvement_level_target = 10;
                                }
                                foreach (TWEquipmentInstance equip_inst in Game.equipmentInstanceDic.Values)
                                {
                                    if (equip_inst.rsc_info.type == GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A)
                                    {
                                        if (equip_inst.powerupLevel >= improvement_level_target)
                                        {
                                            isFind = true;
                                            break;
                                        }
                                    }
                                }
                                if (isFind)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                }
                            }
                            break;
                        // Same test, but against equipment of type ACCESSORY_B.
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeAccessor:
                        case GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveSixAccessor:
                            {
                                bool isFind = false;
                                int improvement_level_target = 0;
                                if (achInst.Achievement.PurposeType == GarsaTo.Achievement.PURPOSE_TYPE.GET_LEVEL_AboveThreeAccessor)
                                {
                                    improvement_level_target = 5;
                                }
                                else
                                {
                                    improvement_level_target = 10;
                                }
                                foreach (TWEquipmentInstance equip_inst in Game.equipmentInstanceDic.Values)
                                {
                                    if (equip_inst.rsc_info.type == GarsaTo.Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B)
                                    {
                                        if (equip_inst.powerupLevel >= improvement_level_target)
                                        {
                                            isFind = true;
                                            break;
                                        }
                                    }
                                }
                                if (isFind)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, 1);
                                }
                            }
                            break;
                        // The collection cases report the gap between the collection count for an
                        // attribute and currentAmount. A count of 7 with currentAmount 4 queues 3;
                        // nothing is sent when the count is not higher.
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_TANKER:
                            {
                                int amount = GeneralData.GetGeneralData().GetCollectionCountByAttribute(GarsaTo.Unit.AttributeType.TANK);
                                if (achInst.currentAmount < amount)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, amount - achInst.currentAmount);
                                }
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ptype_AMOUNT_BY_DPS:
                            {
                                int amount = GeneralData.GetGeneralData().GetCollectionCountByAttribute(GarsaTo.Unit.AttributeType.DPS);
                                if (achInst.currentAmount < amount)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, amount - achInst.currentAmount);
                                }
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ptype_AMOUNT_BY_HEALER:
                            {
                                int amount = GeneralData.GetGeneralData().GetCollectionCountByAttribute(GarsaTo.Unit.AttributeType.HEALER);
                                if (achInst.currentAmount < amount)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, amount - achInst.currentAmount);
                                }
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ptype_AMOUNT_BY_SORCERER:
                            {
                                int amount = GeneralData.GetGeneralData().GetCollectionCountByAttribute(GarsaTo.Unit.AttributeType.SORCERER);
                                if (achInst.currentAmount < amount)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, amount - achInst.currentAmount);
                                }
                            }
                            break;
                        case GarsaTo.Achievement.PURPOSE_TYPE.COLLECT_ATTRIBUTE_AMOUNT_BY_ELF:
                            {
                                int amount = GeneralData.GetGeneralData().GetCollectionCountByAttribute(GarsaTo.Unit.AttributeType.FAIRY);
                                if (achInst.currentAmount < amount)
                                {
                                    ReceiveAchievementRequest(achInst.Achievement.PurposeType, amount - achInst.currentAmount);
                                }
                            }
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns IsFinished of the first CHECKED row with purpose BE_AllowedTo_CollectDailyReward and
    /// AmountToFinish 1, or false when no such row exists.
    /// </summary>
    static public bool isAchievementComplete
    {
        get
        {
            foreach (AchievementInstance instance in Game.achievementInstanceDic.Values)
            {
                switch(instance.Achievement.Category)
                {
                    case GarsaTo.Achievement.CATEGORY.CHECKED:
                        switch(instance.Achievement.PurposeType)
                        {
                            case GarsaTo.Achievement.PURPOSE_TYPE.BE_AllowedTo_CollectDailyReward:
                                if (instance.Achievement.AmountToFinish == 1)
                                {
									return instance.IsFinished;
                                }
                                break;
                        }
                        break;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// True whenever HonorPoint is positive. At zero or below, the result depends on whether the
    /// PointMarket tutorial is cleared.
    /// </summary>
    static public bool isReceiveAvailable
    {
        get
        {
            if( UserStat.MyStat.HonorPoint <= 0)
            {
                return TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.PointMarket);
            }
            return true;
        }
    }
}
