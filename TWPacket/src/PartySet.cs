/*
 * Holds the player's 11 parties in partyList, plus a parallel snapshot that backupInitialParty
 * fills and comparePartyList checks against to find edited parties. The PartyType enum maps
 * content and battle slots onto partyList indices, and mainPartyType picks which party mainParty
 * returns. unitEntry and unitEntryAuto place party units as walking actors under a UnitsLayer
 * GameObject, choosing a coordinate table by unit count from 1 to 5. The delete methods destroy
 * those actors. entryParty remembers what was last placed, so an unchanged main party is not
 * rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// データ用
/// </summary>
public class PartySet
{
	/// <summary>
	/// partyList indices 0 to 10 match PartyType Main through PartySet10, the assist party. Their
	/// rsc_id runs from 1 to 11.
	/// </summary>
	public const int	LAYERED_PARTY_CNT = 11;

	/// <summary>
	/// The values are partyList indices, and aliases share them. For example, ARENA_DEFENCE and
	/// Battle01 are both 7 and so name the same Party.
	/// </summary>
	public enum PartyType
	{
		Last = -1,							//	最後のパーティを取得したかったら
		Main,
		PartyA,
		PartyB,
		PartyC,
		PartyD,
		PartyE,
		PartyF,
		PartyG,
		PartyH,
		PartyI,
		PartySet10,

		// 컨텐츠별 파티: 서버의 partyid - 1 슬롯
		NORMAL			= Main,
		TOWER			= PartyA,
		ARENA			= PartyB,
		EVENT			= PartyC,
		WORLD_BOSS		= PartyD,
		EQUIP_DUNGEON	= PartyE,
		JEWEL_DUNGEON	= PartyF,
		ARENA_DEFENCE	= PartyG,
		COLOSSEUM		= PartyH,
		// 개인 전투 파티 (partyList[7], [8], [9])
		Battle01		= PartyG,
		Battle02		= PartyH,
		Battle03		= PartyI,
		// 지원 파티 (친구의 전투를 돕는 유닛)
		PartySet_Type_Assist	= PartySet10,
	};

	/// <summary>
	/// getParty maps only MAIN and FRIEND; MY_PARTY_STORY gives null.
	/// </summary>
	public enum PARTY_TYPE
	{
		MAIN,													//	メイン
		FRIEND,												//	フレンド
		MY_PARTY_STORY,										//	ストーリー
	}

	//　編成時の画面に出るユニットの位置
	public Vector3[]	positions;
	
	/// <summary>
	/// Each row is an x, y pair for one unit in placement order. The tables below have 5, 4, 3, 2
	/// and 1 rows, matching the unit count each one serves.
	/// </summary>
	public float[,]	defenderMainPositions = new float[,]{
		{0,-280},{-270,-210},{-130,-70},{130,-70},{270,-210}
	};
	
	public float[,]	defenderOtherPositions = new float[,]{
		{0,-280},{-240,-210},{0,-70},{240,-210}
	};
	
	public float[,]	defenderOtherPositions3 = new float[,]{
		{-240,-210},{0,-70},{240,-210}
	};
	
	public float[,]	defenderOtherPositions2 = new float[,]{
		{-240,-210},{240,-210}
	};
	
	public float[,]	defenderOtherPositions1 = new float[,]{
		{0,-125}
	};
	
	public PartyType	mainPartyType = PartyType.Main;

	/// <summary>
	/// Separate Party objects filled through setParty, so edits to partyList leave this snapshot
	/// unchanged.
	/// </summary>
	private List<Party>	partyListCopy = new List<Party>(LAYERED_PARTY_CNT);
	/// <summary>
	/// A copy of the main party as unitEntry last placed it.
	/// </summary>
	private Party	entryParty = new Party();
	public List<Party>	partyList = new List<Party>(LAYERED_PARTY_CNT);
	
	/// <summary>
	/// 
	///　パーティー数はメインパーティを含む
	/// </summary>
	public PartySet()
	{

		// Index i gets rsc_id i+1 in both lists. Every party gets its 9 empty slots up front, so
		// setParty and the comparisons can index them.
		entryParty	.createEmptyPartySlotList();

		for (int i=0; i<LAYERED_PARTY_CNT; i++)
		{
			Party party = new Party();
			Party copyParty = new Party();
			
			party.rsc_id = copyParty.rsc_id = i+1;
			
			party.createEmptyPartySlotList();
			copyParty.createEmptyPartySlotList();

			partyList.Add(party);
			partyListCopy.Add(copyParty);
		}
	}
	
	public void	backupInitialParty()
	{
		// Works on Game.partySet, not on this instance. Copies each party's rsc_id, loc, family
		// uuids and slot values into the snapshot.
		for(int i=0 ; i<Game.partySet.partyList.Count ; i++)
		{
			Game.partySet.partyListInitialised[i].setParty(Game.partySet.partyList[i]);
		}
	}
	
	public List<Party> comparePartyList()
	{
		// Returns the live Party objects, not copies, whose rsc_id or slot uuids differ from the
		// snapshot. Call backupInitialParty first; otherwise the snapshot still holds the
		// constructor's empty parties.
		List<Party>	changedParties = new List<Party>();
		for (int i=0; i<Game.partySet.partyList.Count; i++)
		{
			if(Game.partySet.partyListInitialised[i].isUnchangedParty(Game.partySet.partyList[i]) == false)
			{
				changedParties.Add(Game.partySet.partyList[i]);
			}
		}
		return changedParties;
	}
	
	
	/// <summary>
	/// パーティーリストを全部消す
	/// </summary>
	public void	partyListClearAll()
	{
		// Each party is reset through Party.clear, and the slot objects are kept.
		for (int i=0; i<LAYERED_PARTY_CNT; i++)
		{
			Party party = partyList[i];
			party.clear();
		}
	}

	public bool	isMapEntry
	{
		get
		{
			// True only when social unit data exists and UnitsLayer has at least one child.
			if(TWSocial.unitInstanceDic.Count == 0)
			{
				return false;
			}
				
			GameObject	unitLayer = GameObject.Find ("UnitsLayer");
			if(unitLayer == null || unitLayer.transform.childCount == 0)
			{
				return false;
			}
			return true;
		}
	}

	public Party mainParty
	{
		get
		{
 			// mainPartyType must lie between 0 and 10; Last (-1) would fall outside partyList.
 			return partyList[(int)mainPartyType];
		}
	}

	public List<Party> partyListInitialised
	{
		get
		{
			return partyListCopy;
		}
	}

	public Party	friendParty
	{
		get
		{
			// This is the main party of TWSocial's party set, so clearing it, as unitEntry does,
			// edits that shared object.
			Party party = TWSocial.partySet.mainParty;			
			return party;
			

		}
	}
	
	/// <summary>
	/// A uuid of 0 matches any empty slot; see Party.isHave.
	/// </summary>
	public bool isContainParty(long partyUuid)
	{
		foreach(Party party in partyList)
		{
			if(party == null) continue;
			if(party.isHave(partyUuid) == true)
			{
				return true;
			}
		}
		return false;
	}

	public bool isContainParty( PartySet.PartyType	partyType,  long partyUuid)
	{
		// partyType must lie between 0 and 10, as for mainParty.
		return partyList[(int)partyType].isHave(partyUuid);
	}


	private Party	getParty( PartySet.PARTY_TYPE	party_type)
	{
		Party party = null;
		switch(party_type)
		{
			case PartySet.PARTY_TYPE.MAIN:												//	メイン
			{
				party = partyList[0];
				break;
			}
			case PartySet.PARTY_TYPE.FRIEND:												//	フレンド
			{
				party = friendParty;
				break;
			}
		}

		return party;
	}						

	public void	unitEntryAuto()
	{
		// Moves the actors already present instead of creating new ones. With 0 actors or more
		// than 5, nothing moves. Each actor needs a CharTransition child.
		GameObject	unitLayer = GameObject.Find ("UnitsLayer");

		if (unitLayer != null)
		{
			UnitActor[]	actors = unitLayer.GetComponentsInChildren<UnitActor>();

			float[,] positionsParam = null;
			switch(actors.Length)
			{
				case 1:	positionsParam = defenderOtherPositions1; break;
				case 2:	positionsParam = defenderOtherPositions2; break;
				case 3:	positionsParam = defenderOtherPositions3; break;
				case 4:	positionsParam = defenderOtherPositions; break;
				case 5:	positionsParam = defenderMainPositions; break;
				default:
					{
						return;
					}
			}
			int	count = 0;

			foreach(UnitActor unit in actors)
			{
				CharTransition trans = unit.gameObject.GetComponentInChildren<CharTransition>();
				trans.CancelHeroMove();
				Vector3	position = new Vector2(positionsParam [count, 0], positionsParam[count, 1]);
				trans.SetForcedCharWalkAction(position, 1f);
				count ++;
			}
		}
	}
	
	/// <summary>
	/// パーティを配置する
	/// </summary>
	/// <param name="party_type"></param>
	/// <param name="isForce"></param>
	public void	unitEntry(PartySet.PARTY_TYPE	party_type, bool	isForce = false)
	{
        // For FRIEND, the party comes from friendParty and its units from
        // TWSocial.unitInstanceDic. The unitInstanceDic of the other types comes from Game.
        Party party = getParty(party_type);
        Dictionary<long, TWUnitInstance> uh = TWSocial.unitInstanceDic;
		GameObject	unitLayer = GameObject.Find ("UnitsLayer");
		
		if (unitLayer == null)
		{
			unitLayer = new GameObject("UnitsLayer");
			unitLayer.transform.localPosition = new Vector3(0, 0, -500);
		}
		if (party_type != PartySet.PARTY_TYPE.FRIEND)
		{
			uh = Game.unitInstanceDic;
			// A non-empty friend party is cleared, and placement goes on without the skip check or
			// an update of entryParty.
			if (friendParty.unit_cnt > 0)
			{
				friendParty.clear();
			}
			else
			{
				UnitActor[]	actors = unitLayer.GetComponentsInChildren<UnitActor>();
				if(!isForce)
				{
					// Rebuilding is skipped when the main party holds the same units as the last
					// placed party and the actor count equals its unit count. isForce bypasses
					// this check.
					if (entryParty.isSameParty(mainParty) && actors.Length > 0)
					{
						if (actors.Length == mainParty.unit_cnt)
						{
							return;
						}
					}
				}
				
				entryParty.setParty(mainParty);
			}
		}
		int	count = 0;
		// Existing actors are destroyed before the count check, so a party with 0 units or more
		// than 5 leaves the layer empty.
		unitEntryMapDelete();
		float[,] positionsParam = null;
		switch(party.unit_cnt)
		{
			case 1:	positionsParam = defenderOtherPositions1; break;
			case 2:	positionsParam = defenderOtherPositions2; break;
			case 3:	positionsParam = defenderOtherPositions3; break;
			case 4:	positionsParam = defenderOtherPositions; break;
			case 5:	positionsParam = defenderMainPositions; break;
			default:
				{
					return;
				}
		}

		if (unitLayer != null)
		{
			CharTransition.walkingCharCnt = 0;
			foreach (PartySlot party_slot in party.party_slot_list)
			{
				if(party_slot.uuid >0)
				{
					// Slots whose unit is not in the chosen dictionary are skipped without using a
					// position row.
					if(!uh.ContainsKey(party_slot.uuid)){
						continue;
					}
					TWUnitInstance uim = uh[party_slot.uuid];

					UnitActor unit = uim.MakeUnitActor(TPOCharAnimation.FLIP_TYPE.HORIZONTAL);
					// A walker of the village: its layer, collider, walk and the UI over its head (FsUI).
					unit.MakeSettingType(UnitActor.SETTING_TYPE.VILLAGE_PARTY_MEMBER);
					TPOCharAnimation	taro = unit.gameObject.GetComponentInChildren<TPOCharAnimation>();
					taro.AniState = TPOCharAnimation.CHAR_ANI_STATE.WALK;
		
					// The GameObject is named by the unit's uuid.
					unit.gameObject.name = party_slot.uuid.ToString();
					unit.gameObject.transform.parent = unitLayer.transform;
					unit.gameObject.transform.localPosition = Vector3.zero;
					CharTransition trans = unit.gameObject.GetComponentInChildren<CharTransition>();

					// count advances only for placed units, so rows fill in order. For example, 3
					// units take (-240,-210), (0,-70) and (240,-210).
					trans.SetPosition(positionsParam [count, 0], positionsParam[count, 1]);
					count ++;
				}
			}
		}
	}

	/// <summary>
	/// マップに配置されているエンティティを削除
	/// </summary>
	public void	unitEntryMapDelete()
	{
		GameObject unitLayer = GameObject.Find("UnitsLayer");

		if (unitLayer != null)
		{
			// Each actor's FsUI object is destroyed along with it, so FsUI must be set.
			UnitActor[]	actors = unitLayer.GetComponentsInChildren<UnitActor>();

			foreach(UnitActor ac in actors)
			{
				GameObject k = ac.gameObject;
				Object.Destroy(ac.FsUI.gameObject);
				Object.Destroy(k);
			}
		}
	}

	public void	unitEntryStoryDelete()
	{
		GameObject unitLayer = GameObject.Find("UnitsLayer");

		if (unitLayer != null)
		{
			UnitActor[]	actors = unitLayer.GetComponentsInChildren<UnitActor>();

			foreach(UnitActor ac in actors)
			{
				// ストーリーでユニットが登場したとき、主人公、幼女は追加されているのではずす
				if(!ac.base_unit.isMyUnitNotPlayer() && !ac.base_unit.isMyYourChild())
				{
					// Every other actor stays on the layer.
					continue;
				}

				Object.Destroy(ac.FsUI.gameObject);
				Object.Destroy(ac.gameObject);
			}
		}
	}

	public void	partySetForDesided(PartySet.PartyType partyType, long partyUuid)
	{
		// The unit is removed from this one party only, and only if it is there.
		if(!isContainParty(partyType, partyUuid))
		{
			return;
		}
		partyList[(int)partyType].removeUuid(partyUuid);
	}
	
	
	public void	partySetClear()
	{
		// Resets loc and the family uuids of every party. Unlike partyListClearAll, this keeps
		// slot uuids, apart from the leader slot of a family party.
		for (int i=0; i<LAYERED_PARTY_CNT; i++)
		{
			Party party = partyList[i];
			party.setPartyBaseInfo();
		}
	}

	public void removeTargetUuid(long uuid)
	{
		// Clears the first matching slot in each of the 11 parties.
		for (int i=0; i<LAYERED_PARTY_CNT; i++)
		{
			Party party = partyList[i];
			party.removeUuid(uuid);
		}
	}

	/// <summary>
	/// The main party takes this type; with send set, the party list is sent to the server.
	/// </summary>
	public void SetCurrentPartyType(PARTY_TYPE type, bool send)
	{
		// Only the main party is sent, wrapped in a one-element list.
		mainParty.PARTY_TYPE = type;
		if (send)
		{
			List<Party> parties = new List<Party>();
			parties.Add(mainParty);
			TWNetwork.RequestPacket("TWReqPartyListSetting", parties);
		}
	}

	/// <summary>
	/// The party of this type becomes the one the player attacks with.
	/// </summary>
	public void SetAttackPartySet(PartyType type)
	{
		mainPartyType = type;
	}

	/// <summary>
	/// Every unit of the player comes back to its normal state.
	/// </summary>
	public void RecoveryAllUnit()
	{
		foreach (TWUnitInstance unit in Game.unitInstanceDic.Values)
		{
			unit.element_state = GarsaTo.Unit.UnitState.NORMAL;
		}
	}

	// 편성 화면에서 정렬해 둔 파티 목록
	public List<Party> tempSortedPartyList = new List<Party>();

	public void ResetTempSortedPartyList()
	{
		// Empties the list in place, so other holders of the same list see it emptied too.
		tempSortedPartyList.Clear();
	}

}
