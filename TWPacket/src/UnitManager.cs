using System;
using System.Collections.Generic;
using NordaZa;
using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// 유닛과 관련된 데이터를 모은 스크립트
/// </summary>
public class UnitManager
{
    public static int CountTotal { get { return Game.unitInstanceDic.Count; } }
    public static bool IsEmpty() 
    {
        // True when units have reached the paid slot count; 50 slots holding 50 units gives true.
        return (UserStat.MyStat.PaidSlotCount <= CountTotal);
    }

    public static bool HasKey(long key)
    {
        return Game.unitInstanceDic.ContainsKey(key);
    }

    public static bool HasValue(TWUnitInstance value)
    {
        return Game.unitInstanceDic.ContainsValue(value);
    }

    public static bool HasUnitLog (long unitID)
    {
        return Game.unitLogDic.ContainsKey(unitID);
    }

    // 유닛이 바르샵인지 마샵 주인공인지 확인
	public static bool IsMyWarShopUnit(long key)
	{
		// userInfo_UID is the id SetEmperor stores, so this is true only for that unit.
		return PlayerInfo.userInfo_UID == key;
	}

    // 상점 유물을 구매하기 시트로 들어온 i키가 유물인지 아닌지 따로 아래 즐겨찾기 쓸 때 분리해야 함
    public static bool TreasureMarked (long key) {
        // Unknown keys read as unmarked.
        if ( HasKey (key) == false ) return false;
        return GetUnit (key).is_locked;
    }
	//---------------------------------------------------

    public static TWUnitInstance GetUnit(long key)
    {
        //= 처리 =
        if (HasKey(key) == false)
        {
            return null;
        }

        return Game.unitInstanceDic[key];
    }

    public static TWUnitInstance GetMissARampUnit( BattleSquad squad, int nRsc_ID )
    {
        // Only PURPOSE_GACHA resource ids are searched; anything else returns null.
        GarsaTo.Unit rsc = UnitSys.GetUnit( nRsc_ID );
        if ( rsc.purpose_type != GarsaTo.Unit.PurposeType.PURPOSE_GACHA )
        {
            // 존재할 수 없는 UnitID
            return null;
        }
        foreach ( TWUnitInstance unit in Game.unitInstanceDic.Values )
        {
            if ( unit.rsc_id != nRsc_ID )
                continue;
            bool bInSquad = false;
            // Checks squad slots 0 to 8; empty slots are skipped.
            for ( int i = 0; i < 9; ++i )
            {
                BattleSquadSlot squadSlot = squad.GetBattleSquadSlotSearchIndex( i );
                if ( squadSlot != null && unit.id == squadSlot.unitInstanceId )
                {
                    bInSquad = true;
                    break;
                }
            }

            // Returns the first matching unit, in dictionary order, that no slot uses, or null if
            // all are placed.
            if ( bInSquad == false )
            {
                return unit;
            }
        }

        return null;
    }

    /// <summary>
    /// 유닛 장비 ID 소속 유닛 찾기
    /// </summary>
    public static TWUnitInstance GetUnit( TWEquipmentInstance equip )
    {
        if ( equip == null ) return null;
        // Returns the first unit whose equipment includes equip.id.
        foreach ( TWUnitInstance unit in Game.unitInstanceDic.Values )
        {
            if ( unit.GetWornEquipment( equip.id ) != null )
                return unit;
        }
        return null;
    }

	public static TWUnitInstance GetMyWarShopUnit()
    {
        if (HasKey(PlayerInfo.userInfo_UID) == false)
        {
            return null;
        }

        return GetUnit(PlayerInfo.userInfo_UID);
    }

	public static TWUnitInstance GetEmperor()
    {
        TWUnitInstance emperor;

        // Returns the first unit, in dictionary order, whose id differs from userInfo_UID, or null
        // if there is none.
        foreach (var kv in Game.unitInstanceDic)
        {
            emperor = kv.Value;
			// 반 샵 유닛이면
			if (emperor.id != PlayerInfo.userInfo_UID)
            {
                //----------------------
                return emperor;
                //----------------------
            }
        }

        return null;
    }

    public static void SetEmperor(long unitID)
    {
        // An unchanged id sends no request.
        if (PlayerInfo.userInfo_UID == unitID)
        {
            return;
        }

        // The local value is set before the request, without waiting for its result.
        PlayerInfo.userInfo_UID = unitID;

        TWNetResult _packet = TWNetwork.RequestPacket("TWReqUnitBossSetting", new object[] { unitID });
    }

    public static void BlockSellTreasure (long unitID, bool block) {
        
        if (HasKey(unitID) == false)
        {
            return;
        }

        TWUnitInstance miss = GetUnit(unitID);

        // The flag is set locally first, then sent as 1 or 0.
        miss.is_locked = block;

        string packet_str = "TWReqUnitMissLockSetting";
        
        TWNetResult _packet = TWNetwork.RequestPacket(packet_str, new object[] { unitID, block ? 1 : 0 });
    }
    public static void AddUnitInstance(TWUnitInstance obj)
    {
        // A duplicate id is ignored and the first instance kept; Dictionary.Add would throw
        // otherwise.
        if (HasKey(obj.id))
        {
            return;
        }

        Game.unitInstanceDic.Add(obj.id, obj);
    }

    public static long FindLastUnitInstanceKey()
    {
        // Returns 0 for an empty registry or when no id is above 0.
        long lastUnitID = 0;
        foreach (var kv in Game.unitInstanceDic)
        {
            if (kv.Value.id > lastUnitID)
            {
                TWUnitInstance twUnit = kv.Value;
                lastUnitID = twUnit.id;
            }
        }

        return lastUnitID;
    }

    public static void RemoveUnitInstance(long key, bool DestroyObject = false)
    {
        //= 처리 =
        if (HasKey(key) == false)
        {
            return;
        }

        if (DestroyObject)
        {
            // DestroyImmediate runs before removal, while GetUnit can still find the unit.
            UnityEngine.Object.DestroyImmediate(GetUnit(key));
        }

        // The log entry stays; only its equipment info is cleared, by a coroutine over later
        // frames. RemoveUnitLog deletes the entry.
        bool ret = Game.unitInstanceDic.Remove(key);
        
        //---------------------------------
        RemoveUnitArmedInfoForUnitLog(key);
        //---------------------------------
    }

    public static void ClearCache(bool DestroyObject = false)
    {
        foreach (TWUnitInstance val in Game.unitInstanceDic.Values)
        {
            if (DestroyObject)
            {
                UnityEngine.Object.DestroyImmediate(val);
            }
        }
        // Both dictionaries are emptied, the logs included.
        Game.unitInstanceDic.Clear();
		Game.unitLogDic.Clear();
    }

    public static void ClearMissARampUnits()
    {
        // Keys are gathered and removed after the loop, because removing from a Dictionary while
        // enumerating it throws InvalidOperationException.
        List<long> mini_unit_keys = new List<long>();
        foreach ( TWUnitInstance val in Game.unitInstanceDic.Values )
        {
            // The id is read before DestroyImmediate.
            long unit_key = val.id;
            if ( val.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.PURPOSE_GACHA )
            {
                // 가챠 생성용 미니어처, 가챠 끝나면 파괴
                UnityEngine.Object.DestroyImmediate( val );
                mini_unit_keys.Add( unit_key );
            }
        }
        foreach ( long unit_key in mini_unit_keys )
        {
            Game.unitInstanceDic.Remove( unit_key );
        }
    }

    public static void ClearTutorialUnits()
    {
        // Tutorial units are only removed from the registry, not destroyed, with the same deferred
        // removal as above.
        List<long> tut_unit_keys = new List<long>();
        GeneralData genD = GeneralData.GetGeneralData();
        foreach ( TWUnitInstance val in Game.unitInstanceDic.Values )
        {
            if ( val.rsc_id == genD.tutorial_unit_fire )
            {
                // 튜토리얼 유닛 제거 - 불
                tut_unit_keys.Add( val.id );
            }
            else if ( val.rsc_id == genD.tutorial_unit_water )
            {
                // 튜토리얼 유닛 제거 - 물
                tut_unit_keys.Add( val.id );
            }
            else if ( val.rsc_id == genD.tutorial_unit_wood )
            {
                // 튜토리얼 유닛 제거 - 나무
                tut_unit_keys.Add( val.id );
            }
            else if ( val.rsc_id == genD.tutorial_unit_dark )
            {
                // 튜토리얼 유닛 제거 - 흑
                tut_unit_keys.Add( val.id );
            }
            else if ( val.rsc_id == genD.tutorial_unit_light )
            {
                // 튜토리얼 유닛 제거 - 암
                tut_unit_keys.Add( val.id );
            }
        }
        foreach ( long key in tut_unit_keys )
        {
            Game.unitInstanceDic.Remove( key );
        }
    }

    // 도감 마스터한 유닛 목록에 추가
    public static void UpdateMasteredUnits()
    {
        foreach ( TWUnitInstance val in Game.unitInstanceDic.Values )
        {
            if ( val.powerup_lv >= val.unit_max_powerup_lv )
            {
                GeneralData.GetGeneralData().MasteredRscIDs.Add( val.rsc_id );
            }
        }
    }
    

    // 도감 등록한 유닛 중 최초 획득 목록에 유닛 종류를 확인하여 등록하거나 이미 최초 획득 목록에 있는 유닛인지 확인
    public static bool CheckFirstCollectionMarked (int rescUnitID) {
        return GeneralData.GetGeneralData().NewCollectedRscIDs.Contains (rescUnitID);
    }
    // 도감 유닛 아이콘을 클릭한 경우 최초 획득 목록에서 해당 유닛을 제외시킴
    public static void RemoveNewFirstCollection (int rescUnitID) {
        if (GeneralData.GetGeneralData().NewCollectedRscIDs.Contains (rescUnitID)) {
            bool remove_succeed = GeneralData.GetGeneralData().NewCollectedRscIDs.Remove (rescUnitID);
        }
    }

    // 유닛 로그 데이터를 추가
    public static void AddUnitLog(TWUnitInstance obj)
    {
        // One log per unit id; later calls keep the first snapshot.
        if (HasUnitLog(obj.id))
        {
            return;
        }

        UnitLog unitLog = new UnitLog();
        unitLog.SetData( obj );
        Game.unitLogDic.Add(obj.id, unitLog);
    }

    //로그 데이터를 추가할 때 캐릭터가 가지고있는 무장정보를 바탕으로 유닛로그의 무장정보를 업데이트해준다.
    public static void AddUnitArmedInfoForUnitLog(TWUnitInstance unitInstance)
    {
        if (HasUnitLog(unitInstance.id) == false)
        {
            return;
        }
        UnitLog curUnitLog = Game.unitLogDic[unitInstance.id];
        // Runs as a coroutine on Game.Instance, so the log is not yet updated when this returns.
        Game.Instance.StartCoroutine( curUnitLog.CheckResetEquipLog() );
        return;
    }

    //로그 데이터를 제거할 때 해당 유닛로그의 무장정보를 제거해준다.
    public static void RemoveUnitArmedInfoForUnitLog(long unitID)
    {
        if (HasUnitLog(unitID) == false)
        {
            return;
        }
        UnitLog curUnitLog = Game.unitLogDic[unitID];
        Game.Instance.StartCoroutine( curUnitLog.CheckResetTeamLog() );
    }

    //로그 데이터를 제거한다
    public static void RemoveUnitLog(long unitID)
    {
        if (HasUnitLog(unitID) == false)
        {
            return;
        }

        bool ret = Game.unitLogDic.Remove(unitID);
    }

    /// <summary>
    /// The unit is the account's representative unit (the boss unit set with SetEmperor).
    /// </summary>
    public static bool IsLeaderUnit(long unitID)
    {
        return unitID != 0 && PlayerInfo.userInfo_UID == unitID;
    }

    /// <summary>
    /// The owned units fill every unit slot the account has.
    /// </summary>
    public static bool IsInventoryFull()
    {
        return CountTotal >= UserStat.MyStat.PaidSlotCount;
    }

    /// <summary>
    /// A unit about to join the registry takes its ability values from its equipment and skills.
    /// </summary>
    public static void SetContentsAbilityValue(TWUnitInstance unit)
    {
        unit.RefreshElementOptions();
    }

    /// <summary>
    /// Takes the representative mark off the unit, if it bears it.
    /// </summary>
    public static void RemoveRepresentUnit(long unitID)
    {
        if (IsLeaderUnit(unitID))
        {
            SetEmperor(0);
        }
    }

    /// <summary>
    /// Records a unit the player was given in the unit log.
    /// </summary>
    public static void AddUnitInfo(long unitID)
    {
        TWUnitInstance unit = GetUnit(unitID);
        if (unit != null)
        {
            AddUnitLog(unit);
        }
    }
}
