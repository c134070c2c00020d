/*
 * Turns server reply JSON into the client's game objects and stores them in shared static state
 * such as Game, TWSocial, Battle and UserStat. List parsers walk an array, skip or reject bad
 * entries, and hand each entry to a per-item parser (ParseUnit, ParseEquipment, ParseJewel, the
 * ticket parsers) that fills a new or passed-in instance. Order matters: jewels must be in a
 * dictionary before equipment sockets refer to them, and equipment must be in a dictionary before
 * a unit mounts it, which ParseWaveList keeps for each wave. Battle drops and rewards register new
 * items in Game and also record them in a BattleResult or reward list for display. Several unit
 * paths send a TWReqUnitCollectionSetting request when Game.newUnitSetForCollection is not empty.
 */
using GarsaTo;
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class CommonPacket
{
	public CommonPacket()
	{
	}
	
	/// <summary>
	/// Reads an array of unit entries into units. In normal mode an entry whose unit_id UnitManager
	/// already knows updates that unit in place, and an unknown one is created and added to Game.
	/// With ab_Social each parsed unit is added to TWSocial.unitInstanceDic, and its equipment is
	/// looked up in TWSocial.equipmentInstanceDic instead of Game's.
	/// </summary>
	public static void ParseUnitList(JSONObject ai_UnitList, bool ab_Social = false)
	{
		if (ai_UnitList == null)
			return;
		for (int i = 0; i < ai_UnitList.Count; ++i) {
			JSONObject ui_UnitInfo = ai_UnitList[i];
			// Null and NULL-typed entries are skipped, as are entries without unit_id just below.
			if (ui_UnitInfo == null || ui_UnitInfo.type == JSONObject.Type.NULL)
				continue;
			if (ui_UnitInfo["unit_id"] != null) {
				long v_unit_id = ui_UnitInfo["unit_id"].i;
				TWUnitInstance unitInstance = UnitManager.GetUnit(v_unit_id);
				// Computed before ParseUnit, because ParseUnit replaces a null reference with a
				// fresh instance and the null test would no longer tell a new unit from a known
				// one.
				bool ab_notInGame = (ab_Social == false) && (unitInstance == null);
				// Equipment the unit mounts must already be in the chosen dictionary, because
				// ParseUnit looks mounted ids up with the dictionary indexer, which throws for a
				// missing key.
				ParseUnit(ui_UnitInfo, ref unitInstance, ab_Social ? TWSocial.equipmentInstanceDic : Game.equipmentInstanceDic);
				if (ab_Social) {
					// Dictionary.Add throws if the id is already present, so a social list must
					// not hold a unit id twice or be parsed twice without clearing
					// TWSocial.unitInstanceDic.
					TWSocial.unitInstanceDic.Add(unitInstance.id, unitInstance);
				} else if (ab_notInGame) {
					// The second AddUnitInstance argument is false while the game is in
					// GAMESTATE_PLAY and true in any other state.
					if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY) {
						Game.AddUnitInstance(unitInstance, false);
					} else {
						Game.AddUnitInstance(unitInstance, true);
					}
				}
				
			}
		}
		
		// Checked once after the whole list, so one collection request covers every unit in it.
		if(Game.newUnitSetForCollection.Count > 0)
		{
			TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
		}
	}
	
	/// <summary>
	/// Reads an array of jewel entries into adict_jewelList. A null entry or one without jewel_id
	/// throws, while an entry of JSON type NULL is skipped. If an id is already in the dictionary
	/// the newly parsed jewel is dropped and the held one kept, so ids [7, 7] leave one entry
	/// holding the first jewel.
	/// </summary>
	public static void ParseJewelList(JSONObject ai_jewelList, Dictionary<long, TWJewelInstance> adict_jewelList)
	{
		if (ai_jewelList != null) {
			for (int i = 0; i < ai_jewelList.Count; ++i) {
				JSONObject ui_EquipmentInfo = ai_jewelList[i];
				if (ui_EquipmentInfo != null) {
					if (ui_EquipmentInfo.type != JSONObject.Type.NULL) {
						if (ui_EquipmentInfo.HasField("jewel_id")) {
								TWJewelInstance jewelInstance = null;
								// A fresh instance is made for each entry, because the reference
								// starts null, so nothing already in the dictionary is changed in
								// place.
								ParseJewel(ui_EquipmentInfo, ref jewelInstance);
								if (adict_jewelList.ContainsKey(jewelInstance.id) == true)
									continue;
								adict_jewelList.Add(jewelInstance.id, jewelInstance);
						}
						else {
							throw new Exception();
						}
					}
				}
				else {
					throw new Exception();
				}
				
			}
		}
	}
	
	/// <summary>
	/// Same checks and duplicate rule as ParseJewelList, for equipment keyed by equipment_id.
	/// Sockets resolve through ai_JewelInstanceDic, so the jewel list of the same data has to be
	/// parsed into it first.
	/// </summary>
	public static void ParseEquipmentList(JSONObject ai_equipmentList, Dictionary<long, TWEquipmentInstance> adict_equipmentList, Dictionary<long, TWJewelInstance> ai_JewelInstanceDic)
	{
		if (ai_equipmentList != null) {
			for (int i = 0; i < ai_equipmentList.Count; ++i) {
				JSONObject ui_EquipmentInfo = ai_equipmentList[i];
				if (ui_EquipmentInfo != null) {
					if (ui_EquipmentInfo.type != JSONObject.Type.NULL) {
						if (ui_EquipmentInfo.HasField("equipment_id")) {
							TWEquipmentInstance equipmentInstance = null;
							ParseEquipment(ui_EquipmentInfo, ref equipmentInstance, ai_JewelInstanceDic);
							if (adict_equipmentList.ContainsKey(equipmentInstance.id) == true)
								continue;
							adict_equipmentList.Add(equipmentInstance.id, equipmentInstance);
						} else {
							throw new Exception();
						}
					}
				} else {
					throw new Exception();
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces Battle.ArtifactInstanceDic with artifact_id to artifact_level pairs. The clear runs
	/// only when the list is non-null, so a null list keeps the previous artifacts. A null entry
	/// throws, a NULL-typed one is skipped, and a repeated artifact_id throws from Dictionary.Add.
	/// </summary>
	public static void ParseArtifactList(JSONObject ai_artifactList)
	{
		if (ai_artifactList != null) {
			Battle.ArtifactInstanceDic.Clear ();
			for (int i = 0; i < ai_artifactList.Count; ++i) {
				JSONObject ui_artifactInfo = ai_artifactList[i];
				if (ui_artifactInfo != null) {
					if (ui_artifactInfo.type != JSONObject.Type.NULL) {
						// The numeric id is cast straight to Artifact.ArtifactType, with no range
						// check.
						Artifact.ArtifactType ti_artifact_id = (Artifact.ArtifactType)ui_artifactInfo["artifact_id"].i;
						int v_level = (int)ui_artifactInfo["artifact_level"].i;
						Battle.ArtifactInstanceDic.Add(ti_artifact_id, v_level);
					}
				} else {
					throw new Exception();
				}
			}
		}
	}
	
	/// <summary>
	/// Fills a party set position by position. Entry i updates party i of Game.partySet, or of
	/// TWSocial.partySet with ab_Social. When the set has fewer parties, a new one with an empty
	/// slot list is appended. Entries that are null, NULL-typed or lack partyid are skipped and
	/// leave their party untouched.
	/// </summary>
	public static void ParsePartyList(JSONObject ai_partyList, bool ab_Social = false)
	{
		if (ai_partyList != null) {
			for (int i = 0; i < ai_partyList.Count; ++i)
			{
				JSONObject ui_PartyInfo = ai_partyList [i];
				if ((ui_PartyInfo != null) && (ui_PartyInfo.type != JSONObject.Type.NULL))
				{
					if (ui_PartyInfo ["partyid"] != null) {
						Party party = null;
						if (ab_Social == true)
						{
							if (i < TWSocial.partySet.partyList.Count)
								party = TWSocial.partySet.partyList [i];
							else
							{
								party = new Party();
								// The slot list has to exist before ParsePartyMember writes slots
								// into it by index.
								party.createEmptyPartySlotList();
								TWSocial.partySet.partyList.Add (party);
							}
						}
						else
						{
							if (i < Game.partySet.partyList.Count)
								party = Game.partySet.partyList[i];
							else {
								party = new Party();
								party.createEmptyPartySlotList();
								Game.partySet.partyList.Add(party);
							}
						}
						
						// partyid is stored as rsc_id; the party's place in the set comes from its
						// position in the array, not from this id.
						party.rsc_id = (int)ui_PartyInfo["partyid"].i;
						JSONObject member = ui_PartyInfo["member"];
						ParsePartyMember(member, party);
						party.customDataForUI = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes one slot per member entry: entry i becomes a new PartySlot at index i, whose uuid is
	/// the entry's integer value. NULL entries leave the slot at that index as it was, so a member
	/// list [11, null, 13] replaces slots 0 and 2 only. The party's slot list must hold at least as
	/// many items as the member array, since it is written by index and never grown.
	/// </summary>
	public static void ParsePartyMember(JSONObject ai_UnitIdGroup, Party aParty)
	{
		if (ai_UnitIdGroup != null) {
			for (int i = 0; i < ai_UnitIdGroup.Count; ++i) {
				JSONObject jsonPartySlot = ai_UnitIdGroup[i];
				
				if (jsonPartySlot.type != JSONObject.Type.NULL) {
					PartySlot aPartySlot = new PartySlot();
					
					aPartySlot.uuid = jsonPartySlot.i;
					
					aParty.party_slot_list [i] = aPartySlot;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills a unit from one unit entry, creating a ScriptableObject instance when the reference is
	/// null, so a caller that passes an existing unit gets it updated in place. The base fields
	/// from unit_id through working_state are read without a HasField check, while awaken and
	/// quality_now are optional. The three mount blocks look equipment up in
	/// adict_equipmentInstanceDic and mount it on the unit.
	/// </summary>
	public static void ParseUnit(JSONObject ai_UnitInfo, ref TWUnitInstance atxu_UnitInstance, Dictionary<long, TWEquipmentInstance> adict_equipmentInstanceDic)
	{
		if (atxu_UnitInstance == null) {
			atxu_UnitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();		
		}

		atxu_UnitInstance.id = ai_UnitInfo ["unit_id"].i;
		atxu_UnitInstance.rsc_id = (int)ai_UnitInfo ["unit_rsc_id"].i;
		atxu_UnitInstance.unit_exp = ai_UnitInfo ["exp"].i;
		atxu_UnitInstance.level = (int)ai_UnitInfo ["level_now"].i;
		atxu_UnitInstance.unit_max_lv = ai_UnitInfo ["level_max"].i;
		atxu_UnitInstance.powerup_bonus_rate = ai_UnitInfo ["powerup_bonus_rate"].i;
		atxu_UnitInstance.powerup_lv = ai_UnitInfo ["powerup_lv"].i;
		atxu_UnitInstance.breakout_cnt = ai_UnitInfo ["breakout_cnt"].i;
		// missing_lock, like awaken below, is a flag where only the value 1 means true; any other
		// number gives false.
		atxu_UnitInstance.is_locked = ai_UnitInfo ["missing_lock"].i == 1;
		atxu_UnitInstance.element_state = (Unit.UnitState)ai_UnitInfo ["working_state"].i;
		// When awaken is absent, is_awaken keeps whatever value the instance already held.
		if(ai_UnitInfo.HasField("awaken"))
			atxu_UnitInstance.is_awaken = ai_UnitInfo ["awaken"].i == 1;
		
		if (ai_UnitInfo.HasField ("quality_now") == true) {
			atxu_UnitInstance.quality_now_preinit = ai_UnitInfo ["quality_now"].i;
			// If the instance reports a unit_max_quality of zero or less, the server's quality is
			// discarded and _QUALITY_NORMAL is used. The same value is used when quality_now is
			// absent.
			if (atxu_UnitInstance.unit_max_quality <= 0) {
				atxu_UnitInstance.quality_now_preinit = atxu_UnitInstance._QUALITY_NORMAL;				
			}
		} else {
			atxu_UnitInstance.quality_now_preinit = atxu_UnitInstance._QUALITY_NORMAL;
		}
		
		JSONObject jsonUnitInstance = ai_UnitInfo;
		
		// All three mount slots work the same way. A non-zero *_mount_state means the matching
		// *_equipment_id is looked up, stored on the unit and told to Mount it. A zero or missing
		// state leaves the slot as it was, so a reused unit keeps the gear already in that slot.
		if (jsonUnitInstance.HasField("atk_mount_state") == true) {
			if ((int)jsonUnitInstance ["atk_mount_state"].i != 0) {
				// The dictionary indexer throws KeyNotFoundException when the equipment id is not
				// held.
				atxu_UnitInstance.equipment = adict_equipmentInstanceDic [jsonUnitInstance ["atk_equipment_id"].i];
				atxu_UnitInstance.equipment.Mount (atxu_UnitInstance);
			}
		}
		
		if (jsonUnitInstance.HasField("def_mount_state") == true) {
			if ((int)jsonUnitInstance ["def_mount_state"].i != 0) {
				atxu_UnitInstance.accessoryA = adict_equipmentInstanceDic [jsonUnitInstance ["def_equipment_id"].i];
				atxu_UnitInstance.accessoryA.Mount (atxu_UnitInstance);
			}
		}
		
		if (jsonUnitInstance.HasField("acc_mount_state") == true) {
			if ((int)jsonUnitInstance ["acc_mount_state"].i != 0) {
				atxu_UnitInstance.accessoryB = adict_equipmentInstanceDic [jsonUnitInstance ["acc_equipment_id"].i];
				atxu_UnitInstance.accessoryB.Mount (atxu_UnitInstance);
			}
		}
	}
	
	/// <summary>
	/// Fills a jewel from one entry, creating it when the reference is null. Unlike ParseEquipment,
	/// an existing instance is overwritten field by field with no Recycle step. jewel_extend_skill
	/// is optional and falls back to 0.
	/// </summary>
	public static void ParseJewel(JSONObject ai_equipmentInfo, ref TWJewelInstance atxj_jewelInstance)
	{
		int aiJewel_rsc_id = (int)ai_equipmentInfo ["jewel_rsc_id"].i;

		if (atxj_jewelInstance == null) {
			atxj_jewelInstance = ScriptableObject.CreateInstance<TWJewelInstance>();		
		}
		atxj_jewelInstance.rsc_id = aiJewel_rsc_id;
		atxj_jewelInstance.powerupLevel = ai_equipmentInfo ["jewel_powerup_level"].i;
		atxj_jewelInstance.id = ai_equipmentInfo ["jewel_id"].i;
		
		if(ai_equipmentInfo.HasField("jewel_extend_skill"))
		{
			atxj_jewelInstance.extend_skill_template_id = (int)ai_equipmentInfo["jewel_extend_skill"].i;
		}
		else
		{
			atxj_jewelInstance.extend_skill_template_id = 0;
		}
		
		// Runs only after every field taken from the entry is set.
		atxj_jewelInstance.CreateItemStatus();
	}
	
	/// <summary>
	/// Fills an equipment from one entry. A passed-in instance is Recycle()d first. Then rsc_id, id
	/// and powerupLevel are set before CreateEquipmentOption, after which options are added to
	/// optionList: the base option first, then option1 and option2 when present. Sockets come last
	/// and resolve their jewel ids through adict_jewelInstanceDic, which is null unless the caller
	/// gives one.
	/// </summary>
	public static void ParseEquipment(JSONObject ai_equipmentInfo, ref TWEquipmentInstance atxe_equipmentInstance, Dictionary<long, TWJewelInstance> adict_jewelInstanceDic = null)
	{
		int aiEquipment_rsc_id = (int)ai_equipmentInfo ["equipment_rsc_id"].i;

		if (atxe_equipmentInstance == null) {
			atxe_equipmentInstance = ScriptableObject.CreateInstance<TWEquipmentInstance>();		
		}
		else
		{
			atxe_equipmentInstance.Recycle();
		}
		atxe_equipmentInstance.rsc_id = aiEquipment_rsc_id;
		atxe_equipmentInstance.id = ai_equipmentInfo ["equipment_id"].i;

		atxe_equipmentInstance.powerupLevel = ai_equipmentInfo ["equipment_powerup_level"].i;
		atxe_equipmentInstance.CreateEquipmentOption();

		// base is required. Its type is cast to OPTION_FUNCTION_TYPE and its capacity becomes the
		// value.
		JSONObject jsonBaseOption = ai_equipmentInfo ["base"];
		EquipmentOption uo_baseOption = new EquipmentOption ();
		uo_baseOption.function = (EquipmentOption.OPTION_FUNCTION_TYPE)jsonBaseOption ["type"].i;
		uo_baseOption.value = jsonBaseOption ["capacity"].i;
		atxe_equipmentInstance.optionList.Add(uo_baseOption);
		
		// The extra options are keyed "option1" and "option2"; a missing key or a NULL value adds
		// nothing.
		for(int i = 1; i <= 2; i++)
		{
			JSONObject jsonNOption = ai_equipmentInfo["option" + i.ToString()];
			if(jsonNOption != null)
			{
				if(jsonNOption.type != JSONObject.Type.NULL)
				{
					// An extra option is taken only when the first value in its object, by
					// position, is above zero. For example, an option2 whose first value is 0 adds
					// nothing, leaving the base option and option1.
					if ((int)jsonNOption [0].i > 0) {
						EquipmentOption un_option = new EquipmentOption ();
						un_option.function = (EquipmentOption.OPTION_FUNCTION_TYPE)jsonNOption ["type"].i;
						un_option.value = jsonNOption ["capacity"].i;
						atxe_equipmentInstance.optionList.Add (un_option);
					}
				}
			}
		}
		
		// Sockets are read from socket1 up to socketN, where N is equipment_socket_count. A count
		// of 0 adds none, and every key in that range must exist.
		int v_socketCount = (int)ai_equipmentInfo ["equipment_socket_count"].i;
		for (int j = 1; j <= v_socketCount; ++j) {
			JSONObject socketInfo = ai_equipmentInfo ["socket" + j.ToString()];
			// mount_state and jewel_shape are cast to their enums, and the jewel id is passed as
			// is, together with the dictionary, for AddSocket to resolve.
			atxe_equipmentInstance.AddSocket((Socket.SOCKET_STATE)socketInfo ["mount_state"].i, (Jewel.JEWEL_SHAPE)socketInfo ["jewel_shape"].i, socketInfo ["jewel_id"].i, adict_jewelInstanceDic);
		}
	}
	
	/// <summary>
	/// Fills a unit ticket's id and rsc_id from ticket_id and ticket_rsc_id, creating the instance
	/// when the reference is null. A null entry returns at once and leaves the reference unchanged,
	/// so a null reference stays null. The equipment and jewel ticket parsers below follow the same
	/// steps.
	/// </summary>
	public static void ParseUnitTicket(JSONObject ai_ticketObject, ref TWUnitTicketInstance atxtt_unitTicket)
	{
		if(ai_ticketObject == null)
		{
			return;			
		}
		
		if (atxtt_unitTicket == null) {
			atxtt_unitTicket = ScriptableObject.CreateInstance<TWUnitTicketInstance>();		
		}	
		
		atxtt_unitTicket.id = (int)ai_ticketObject ["ticket_id"].i;
		atxtt_unitTicket.rsc_id = (int)ai_ticketObject ["ticket_rsc_id"].i;			
	}
	
	public static void ParseEquipmentTicket(JSONObject ai_ticketObject, ref TWEquipmentTicketInstance atxtt_equipmentTicket)
	{
		if(ai_ticketObject == null)
		{
			return;			
		}
		
		if (atxtt_equipmentTicket == null) {
			atxtt_equipmentTicket = ScriptableObject.CreateInstance<TWEquipmentTicketInstance>();		
		}	
		
		atxtt_equipmentTicket.id = (int)ai_ticketObject ["ticket_id"].i;
		atxtt_equipmentTicket.rsc_id = (int)ai_ticketObject ["ticket_rsc_id"].i;					
	}
	
	public static void ParseJewelTicket(JSONObject ai_ticketObject, ref TWJewelTicketInstance atxtt_jewelTicket)
	{
		if(ai_ticketObject == null)
		{
			return;			
		}
		
		if (atxtt_jewelTicket == null) {
			atxtt_jewelTicket = ScriptableObject.CreateInstance<TWJewelTicketInstance>();		
		}	
		
		atxtt_jewelTicket.id = (int)ai_ticketObject ["ticket_id"].i;
		atxtt_jewelTicket.rsc_id = (int)ai_ticketObject ["ticket_rsc_id"].i;			
	}
	
	/// <summary>
	/// Deletes each listed equipment id from Game.equipmentInstanceDic. Entries that are null,
	/// NULL-typed, or zero or below are skipped, and an id that is not held is ignored. Each id is
	/// narrowed to int before the lookup.
	/// </summary>
	public static void RemoveEquipmentList(JSONObject removeList)
	{
		if(removeList == null)
		{
			return;			
		}
		for(int i = 0; i < removeList.Count; ++i)
		{
			JSONObject equipmentIdJson = removeList[i];
			if(equipmentIdJson == null)
			{
				continue;
			}
			if(equipmentIdJson.type == JSONObject.Type.NULL)
			{
				continue;
			}
			int equipmentId = (int)equipmentIdJson.i;
			if(equipmentId <= 0)
			{			
				continue;			
			}
			bool removeResult = Game.equipmentInstanceDic.Remove(equipmentId);
		}
	}
	
	/// <summary>
	/// Same steps as RemoveEquipmentList, applied to Game.jewelInstanceDic.
	/// </summary>
	public static void RemoveJewelList(JSONObject removeList)
	{
		if(removeList == null)
		{
			return;			
		}
		for(int i = 0; i < removeList.Count; ++i)
		{
			JSONObject jewelIdJson = removeList[i];
			if(jewelIdJson == null)
			{
				continue;
			}
			if(jewelIdJson.type == JSONObject.Type.NULL)
			{
				continue;
			}
			int jewelId = (int)jewelIdJson.i;
			if(jewelId <= 0)
			{			
				continue;			
			}
			bool removeResult = Game.jewelInstanceDic.Remove(jewelId);
		}
	}
	
	/// <summary>
	/// Copies one ranking row into an existing RankerInfo, whose friendData and
	/// friendData.m_kSocialInfo must already exist. The level is not sent; it is worked out from
	/// experience by Util.GetLevelFromExperience.
	/// </summary>
	public static void ParseRankerInfo(JSONObject ai_RankerInfo, RankerInfo ainr_RankInfo)
	{
		if (ai_RankerInfo == null)
			return;

		ainr_RankInfo.rank = (int)ai_RankerInfo ["rank"].i;
		ainr_RankInfo.friendData.id = ai_RankerInfo ["user_id"].i;
		// The group number is cast to RankerInfo.ArenaGrade.
		ainr_RankInfo.current_grade = (RankerInfo.ArenaGrade)ai_RankerInfo ["group"].i;
		ainr_RankInfo.battlePoint = ai_RankerInfo ["score"].i;
		ainr_RankInfo.friendData.nickname = ai_RankerInfo ["nickname"].str;
		ainr_RankInfo.friendData.m_kSocialInfo.m_nPlatformUid = ai_RankerInfo["platform_uid"].i;
		ainr_RankInfo.friendData.m_nLevel = Util.GetLevelFromExperience(ai_RankerInfo["experience"].i);
	}
	
	/// <summary>
	/// Appends a lightweight unit for each entry to leaderUnitList, with only rsc_id and
	/// quality_now_preinit set and no id, level or equipment. The list is not cleared here, so a
	/// second call adds to the units from the first.
	/// </summary>
	public static void ParseRankerUnitList(JSONObject jsonUnitList, RankerInfo ainr_RankInfo)
	{
		if (jsonUnitList == null)
			return;

		for(int i = 0; i < jsonUnitList.Count; ++i)
		{
			JSONObject jsonUnitInfo = jsonUnitList[i];
			if (jsonUnitInfo == null)
				continue;
			
			TWUnitInstance unitInstance = ScriptableObject.CreateInstance<TWUnitInstance>();
			
			unitInstance.rsc_id = (int)jsonUnitInfo["unit_rsc_id"].i;
			unitInstance.quality_now_preinit = jsonUnitInfo["unit_quality"].i;
			
			ainr_RankInfo.leaderUnitList.Add(unitInstance);
		}
	}
	
	/// <summary>
	/// Fills the preallocated aBattleEnemyList slots from the wave array.
	/// BattleEnemy.manager_clearList runs before the null check, so even a null wave list leaves
	/// the enemy manager cleared. At most Math.Min(array length, wave count) entries are looked at.
	/// </summary>
	public static void ParseWaveList(JSONObject ai_waveList, ref BattleEnemy[] aBattleEnemyList)
	{
		BattleEnemy.manager_clearList();

		if (ai_waveList == null)
			return;

		int v_index = 0;
		for(int i = 0, v_count = Math.Min(aBattleEnemyList.Length, ai_waveList.Count); i < v_count; ++i)
		{
			JSONObject jws_waveInfo = ai_waveList[i];
			if (jws_waveInfo == null)
				continue;
			if (jws_waveInfo.type == JSONObject.Type.NULL)
				continue;
			if (jws_waveInfo.HasField("wave_id") == false)
				continue;

			// v_index advances only for an accepted wave, so skipped entries use no slot: waves
			// [null, A, B] fill slots 0 and 1 and leave slot 2 untouched.
			BattleEnemy bs_waveInfo = aBattleEnemyList [v_index];
			v_index++;

			bs_waveInfo.wave_id = (int)jws_waveInfo ["wave_id"].i;
			bs_waveInfo.inventory_clear ();
			// The Battle jewel and equipment dictionaries are shared across waves and emptied for
			// each wave, so only the current wave's items are visible while it is parsed.
			Battle.JewelInstanceDic.Clear ();
			Battle.EquipmentInstanceDic.Clear ();
			JSONObject jsonJewelList = jws_waveInfo ["jewel_list"];
			// The order is required: jewels first, then equipment whose sockets need them, then
			// unit states whose mounts need the equipment, then unit info, which reads the unit
			// states.
			ParseJewelList(jsonJewelList, Battle.JewelInstanceDic);
			
			JSONObject jsonEquipmentList = jws_waveInfo ["equipment_list"];
			ParseEquipmentList(jsonEquipmentList, Battle.EquipmentInstanceDic, Battle.JewelInstanceDic);

			JSONObject jsonBaseObjectList = jws_waveInfo ["unit_state_list"];
			ParseUnitStateList(jsonBaseObjectList,bs_waveInfo);

			JSONObject jsonUnitInfoList = jws_waveInfo ["unit_info_list"];
			ParseUnitInfoList(jsonUnitInfoList,bs_waveInfo);
		}		
	}

	/// <summary>
	/// One explore state entry names an exploration by explore_rsc_id; its deck is made in
	/// Game.exploreSet when the set has none yet, so its units can be read into it. The deck takes
	/// the exploration's game-data row with the entry's state and finish time (unix time), and the
	/// class and level each of its positions asks for.
	/// </summary>
	public static void est(JSONObject ai_exploreState)
	{
		// Anything but a JSON object, or an object without explore_rsc_id, is ignored.
		if (ai_exploreState == null || ai_exploreState.type != JSONObject.Type.OBJECT)
			return;
		if (ai_exploreState.HasField("explore_rsc_id") == false)
			return;

		int rscId = ai_exploreState["explore_rsc_id"].i;
		if (Game.exploreSet.ExploreDeckLists.ContainsKey(rscId) == false)
		{
			Game.exploreSet.ExploreDeckLists.Add(rscId, new ExploreDeck(rscId));
		}
		ExploreDeck deck = Game.exploreSet.ExploreDeckLists[rscId];
		ExploreProtocol table = ActiveSkillSys.GetProtocol<ExploreProtocol>();
		// The game-data row is looked up only when the deck has no explore yet. A bare Explore
		// carrying just the id is used when the protocol or its row is missing. Later calls keep
		// that object and only update it.
		if (deck.explore == null)
			deck.explore = table != null && table.__n4bf5122f344554c53bde2ebb.ContainsKey(rscId) ? table.__n4bf5122f344554c53bde2ebb[rscId] : new Explore { exploreId = rscId };
		// state and finish_time are overwritten on every call.
		deck.explore.state = (Explore.State)ai_exploreState["state"].i;
		deck.explore.finishTime = ai_exploreState["finish_time"].i;
		JSONObject positions = ai_exploreState["position_list"];
		// Positions beyond ExploreDeck.POSITION_COUNT are ignored, and a shorter list leaves the
		// higher positions with their earlier values.
		for (int i = 0; positions != null && i < positions.Count && i < ExploreDeck.POSITION_COUNT; i++)
		{
			deck.classPositionIds[i] = positions[i]["class_type"].i;
			deck.classPositionLevels[i] = positions[i]["level"].i;
		}
	}

	/// <summary>The enemy units of the wave being read, by unit id, from its unit_state_list.</summary>
	private static Dictionary<long, TWUnitInstance> waveUnitStates = new Dictionary<long, TWUnitInstance>();

	/// <summary>
	/// unit_state_list holds each enemy unit of the wave as a unit entry (as ParseUnit reads it);
	/// they are kept by unit id until unit_info_list places them.
	/// </summary>
	private static void ParseUnitStateList(JSONObject ai_unitStateList, BattleEnemy abs_waveInfo)
	{
		// Cleared first, so ParseUnitInfoList cannot match units left over from the previous wave.
		waveUnitStates.Clear();
		if (ai_unitStateList == null)
			return;

		for(int i = 0; i < ai_unitStateList.Count; ++i)
		{
			JSONObject jws_UnitState = ai_unitStateList[i];
			if (jws_UnitState == null || jws_UnitState.type == JSONObject.Type.NULL)
				continue;
			if (jws_UnitState.HasField("unit_id") == false)
				continue;

			// A new unit is made for each entry, and it mounts from Battle.EquipmentInstanceDic,
			// which ParseWaveList fills for this wave just before.
			TWUnitInstance unitInstance = null;
			ParseUnit(jws_UnitState, ref unitInstance, Battle.EquipmentInstanceDic);
			// The indexer assignment means a repeated unit_id replaces the earlier unit instead of
			// throwing.
			waveUnitStates[jws_UnitState["unit_id"].i] = unitInstance;
		}
	}

	/// <summary>
	/// Turns each unit_info_list entry into a BattleEnemyUnitInfo taken from the wave's pool. Each
	/// entry is linked to the wave and to its unit from waveUnitStates, then added to the wave.
	/// This relies on ParseUnitStateList having run for the same wave.
	/// </summary>
	private static void ParseUnitInfoList(JSONObject ai_unitInfoList, BattleEnemy abs_waveInfo)
	{
		if (ai_unitInfoList == null)
			return;
			
		for(int i = 0; i < ai_unitInfoList.Count; ++i)
		{
			JSONObject jws_UnitInfo = ai_unitInfoList[i];
			if (jws_UnitInfo == null || jws_UnitInfo.type == JSONObject.Type.NULL)
				continue;
			if (jws_UnitInfo.HasField("unit_id") == false)
				continue;
			// Entries whose unit_id is 0 are skipped as well.
			if (jws_UnitInfo["unit_id"].i == 0)
				continue;
				
			BattleEnemyUnitInfo sgsp_BaseInfo = abs_waveInfo.manager_getInstance();
			sgsp_BaseInfo.SetWave(abs_waveInfo);
			sgsp_BaseInfo.id = jws_UnitInfo["unit_id"].i;
			// TryGetValue sets unitInstance to null when the id was not in unit_state_list, so
			// such an enemy has placement data but no unit.
			waveUnitStates.TryGetValue(sgsp_BaseInfo.id, out sgsp_BaseInfo.unitInstance);
			sgsp_BaseInfo.size = (int)jws_UnitInfo["size"].i;
			sgsp_BaseInfo.pos = (int)jws_UnitInfo["pos"].i;
			sgsp_BaseInfo.bonus_num = (int)jws_UnitInfo["bonus_num"].i;
			// bonus_type is cast through int into the enum.
			sgsp_BaseInfo.bonus_type = (BattleEnemyUnitInfo.Bonus_Type)(int)jws_UnitInfo["bonus_type"].i;
			if(Battle.Instance.CurrentDungeon!=null)
			if (Battle.Instance.CurrentDungeon.category==Dungeon.DUNGEON_CATEGORY.ENEMY_CAMP_BASE_DUG)
			{
				// In ENEMY_CAMP_BASE_DUG dungeons the id is negated, so 1234 becomes -1234. This
				// happens after the unit lookup, so the match against unit_state_list still uses
				// the positive id.
				sgsp_BaseInfo.id *= -1;
			}
			abs_waveInfo.AddUnitInfo(sgsp_BaseInfo);			
		}	
	}
	
	/// <summary>
	/// Reads the summary gains of a battle result into ab_BattleResult, then the drops through
	/// ParseBattleDrop.
	/// </summary>
	public static void ParseBattleResult(JSONObject ai_batteleResultData, BattleResult ab_BattleResult)
	{
		// Cleared even when the data is null, so a null result leaves no reward behind.
		ab_BattleResult._battleResultReward.ResetReward ();
		if (ai_batteleResultData == null)
			return;
			
		// Each gain is overwritten only when its field is present. Otherwise the value already in
		// _battleResultReward is kept.
		if (ai_batteleResultData.HasField("unit_exp") == true) {
			ab_BattleResult._battleResultReward._expReward = ai_batteleResultData["unit_exp"].i;
		}
		
		if (ai_batteleResultData.HasField("user_gold") == true) {
			ab_BattleResult._battleResultReward._goldReward = ai_batteleResultData["user_gold"].i;
		}
		
		if (ai_batteleResultData.HasField("crystal_win_first") == true) {
			ab_BattleResult._battleResultReward.gainCrystalMainFirstClear = ai_batteleResultData["crystal_win_first"].i;
		}
		
		if (ai_batteleResultData.HasField("crystal_perfect") == true) {
			ab_BattleResult._battleResultReward.gainCrystalPerfectBonus = ai_batteleResultData["crystal_perfect"].i;
		}
		
		// Called after the summary fields, so its closing gold and crystal items see the values
		// just read.
		ParseBattleDrop(ai_batteleResultData, ab_BattleResult);			
	}
	
	/// <summary>
	/// battle_reward of a battle start reply: the drops the server has decided for this battle go
	/// into Battle.Instance.battleResult, emptied first, as the per-item drops of a battle result do.
	/// </summary>
	public static void ParseBattleInfo(JSONObject ai_battleRewardData)
	{
		Battle.Instance.battleResult._battleResultReward.ResetReward();
		if (ai_battleRewardData == null)
			return;

		// These are the same drop readers, in the same order, as in ParseBattleDrop, but no
		// summary items are added after them.
		ParseDropUnit(ai_battleRewardData["unit"]);
		ParseDropEquipment(ai_battleRewardData["equipment"]);
		ParseDropJewel(ai_battleRewardData["jewel"]);
		ParseDropFragment(ai_battleRewardData["fragment"]);
		ParseDropGold(ai_battleRewardData["drop_gold"]);
		ParseDropActionPoint(ai_battleRewardData["drop_action_point"]);
		ParseDropBattlePoint(ai_battleRewardData["drop_battle_point"]);
		ParseDropFriendPoint(ai_battleRewardData["drop_friend_point"]);
		ParseDropCrystal(ai_battleRewardData["drop_crystal"]);
		ParseDropTicket(ai_battleRewardData["ticket"]);
	}

	public static void ParseBattleDrop(JSONObject ai_batteleResultData, BattleResult ab_BattleResult)
	{
		if (ai_batteleResultData == null)
			return;
			
		// The per-item drops below always go into Battle.Instance.battleResult, whatever result
		// object was passed in. Only the summary drops at the end use ab_BattleResult.
		JSONObject jsonUnitListData = ai_batteleResultData["unit"];
		// Units are read before equipment, so any equipment a dropped unit mounts must already be
		// in Game.equipmentInstanceDic.
		ParseDropUnit(jsonUnitListData);		
		
		JSONObject jsonEquipmentListData = ai_batteleResultData["equipment"];
		ParseDropEquipment(jsonEquipmentListData);		
		
		JSONObject jsonJewelListData = ai_batteleResultData["jewel"];
		ParseDropJewel(jsonJewelListData);		
		
		JSONObject jsonFragmentListData = ai_batteleResultData ["fragment"];
		ParseDropFragment(jsonFragmentListData);		
		
		JSONObject jsonGoldListData = ai_batteleResultData ["drop_gold"];
		ParseDropGold(jsonGoldListData);		
		
		JSONObject jsonActionPointListData = ai_batteleResultData ["drop_action_point"];
		ParseDropActionPoint(jsonActionPointListData);		
		
		JSONObject jsonBattlePointListData = ai_batteleResultData ["drop_battle_point"];
		ParseDropBattlePoint(jsonBattlePointListData);		
		
		JSONObject jsonFriendPointListData = ai_batteleResultData ["drop_friend_point"];
		ParseDropFriendPoint(jsonFriendPointListData);
		
		JSONObject jsonDiamondPointListData = ai_batteleResultData ["drop_crystal"];
		ParseDropCrystal(jsonDiamondPointListData);

		JSONObject jsonTicketPointListData = ai_batteleResultData ["ticket"];
		ParseDropTicket(jsonTicketPointListData);

		if (ab_BattleResult._battleResultReward._goldReward > 0) {
			// AddItem takes (id, value, type, count). For item drops the value is the rsc_id. For
			// currencies it is the amount, with count 1. Example: 500 gold becomes AddItem(0, 500,
			// GOLD, 1).
			ab_BattleResult._battleResultReward.AddItem (0, ab_BattleResult._battleResultReward._goldReward, BattleLoot.DROP_TYPE.DT_COIN, 1);
		}
		if (ab_BattleResult._battleResultReward.gainCrystalMainFirstClear > 0) {
			ab_BattleResult._battleResultReward.AddItem (0, ab_BattleResult._battleResultReward.gainCrystalMainFirstClear, BattleLoot.DROP_TYPE.CRYSTAL, 1);
		}		
		// gainActionPointMain is not set by the parsing here; whatever value the reward already
		// holds is used.
		if (ab_BattleResult._battleResultReward.gainActionPointMain > 0) {
			ab_BattleResult._battleResultReward.AddItem (0, ab_BattleResult._battleResultReward.gainActionPointMain, BattleLoot.DROP_TYPE.ACTION_POINT, 1);
		}
	}
	
	/// <summary>
	/// Each dropped unit is parsed as a new instance, added to Game, and recorded as a DT_CHARACTER
	/// item with unit_id as id and unit_rsc_id as value. Entries that are null, NULL-typed or lack
	/// unit_id are skipped.
	/// </summary>
	private static void ParseDropUnit(JSONObject ai_unitListData)
	{
		if (ai_unitListData == null)
			return;
		for(int i = 0; i < ai_unitListData.Count; ++i)
		{
			JSONObject jsonUnitData = ai_unitListData[i];
			if (jsonUnitData == null)
				continue;
			if (jsonUnitData.type == JSONObject.Type.NULL)
				continue;
			if (jsonUnitData.HasField("unit_id") == false)
				continue;

			TWUnitInstance unitInstance = null;
			ParseUnit(jsonUnitData, ref unitInstance, Game.equipmentInstanceDic);
			// Unlike ParseUnitList, UnitManager is not checked first, so the unit is always added
			// as a new one.
			Game.AddUnitInstance(unitInstance, false);
			Battle.Instance.battleResult._battleResultReward.AddItem(jsonUnitData["unit_id"].i, jsonUnitData["unit_rsc_id"].i, BattleLoot.DROP_TYPE.DT_CHARACTER, 1);
		}
	}
	
	/// <summary>
	/// Stricter than the unit reader: a null entry or one without equipment_id throws, while a
	/// NULL-typed entry is skipped. Each equipment is registered in newItemList and
	/// Game.equipmentInstanceDic, then recorded as DT_EQUIPMENT.
	/// </summary>
	private static void ParseDropEquipment(JSONObject ai_equipmentListData)
	{
		if (ai_equipmentListData == null)
			return;
		for(int i = 0; i < ai_equipmentListData.Count; ++i)
		{
			JSONObject jsonEquipmentData = ai_equipmentListData[i];
			if(jsonEquipmentData == null)
			{
				throw new Exception();
			}
			if(jsonEquipmentData.type == JSONObject.Type.NULL)
			{
				continue;
			}
			if (jsonEquipmentData.HasField("equipment_id") == false)
			{
				throw new Exception();
			}
			TWEquipmentInstance newEquipment = null;
			ParseEquipment(jsonEquipmentData, ref newEquipment, Game.jewelInstanceDic);
			
			// Contains keeps each item in newItemList at most once.
			if(false == Game.newItemList.Contains(newEquipment))
			{
				Game.newItemList.Add(newEquipment);
			}
			
			// Dictionary.Add throws if this equipment id is already held.
			Game.equipmentInstanceDic.Add(newEquipment.id, newEquipment);
			Battle.Instance.battleResult._battleResultReward.AddItem(jsonEquipmentData["equipment_id"].i, jsonEquipmentData["equipment_rsc_id"].i, BattleLoot.DROP_TYPE.DT_EQUIPMENT, 1);
		}
	}
	
	/// <summary>
	/// Same checks and bookkeeping as ParseDropEquipment, for jewels. Each jewel is registered in
	/// newItemList and Game.jewelInstanceDic, then recorded as DT_JEWEL with jewel_id and
	/// jewel_rsc_id.
	/// </summary>
	private static void ParseDropJewel(JSONObject ai_listData)
	{
		if (ai_listData == null)
			return;
			
		for(int i = 0; i < ai_listData.Count; ++i)
		{
			JSONObject jsonInfoData = ai_listData[i];
			if(jsonInfoData == null)
			{
				throw new Exception();
			}
			if(jsonInfoData.type == JSONObject.Type.NULL)
			{
				continue;
			}
			if (jsonInfoData.HasField("jewel_id") == false)
			{
				throw new Exception();
			}
			TWJewelInstance newItem = null;
			ParseJewel(jsonInfoData, ref newItem);
			
			if(false == Game.newItemList.Contains(newItem))
			{
				Game.newItemList.Add(newItem);
			}
			
			Game.jewelInstanceDic.Add(newItem.id, newItem);
			
			Battle.Instance.battleResult._battleResultReward.AddItem(jsonInfoData["jewel_id"].i, jsonInfoData["jewel_rsc_id"].i, BattleLoot.DROP_TYPE.DT_JEWEL, 1);
		}
	}
	
	/// <summary>
	/// Fragments create no object. Each entry adds fragment_count to the held count for its
	/// fragment_rsc_id in UserStat. For example, 3 held and 2 received sets the count to 5, and the
	/// reward item gets the rsc id as value and 2 as count.
	/// </summary>
	private static void ParseDropFragment(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject infoJson = ai_DataList[i];
			if(infoJson == null)
			{
				throw new Exception();
			}
			if(infoJson.type == JSONObject.Type.NULL)
			{
				continue;
			}
			if (infoJson.HasField("fragment_rsc_id") == false)
			{
				throw new Exception();	
			}
			int newItem_rscId = (int)infoJson ["fragment_rsc_id"].i;
			int hasFragment = UserStat.MyStat.GetFragment(TWGoodsType.Type.Fragment, newItem_rscId);
			int receiveFragmentNumber = (int)infoJson ["fragment_count"].i;
			UserStat.MyStat.SetFragment(TWGoodsType.Type.Fragment, newItem_rscId, hasFragment + receiveFragmentNumber);

			Battle.Instance.battleResult._battleResultReward.AddItem(0L, newItem_rscId, BattleLoot.DROP_TYPE.FRAGMENT, receiveFragmentNumber);
		}
	}
	
	/// <summary>
	/// Every ticket gets a reward item. An owned instance is created and given to TWTicketManager
	/// only when the entry has ticket_id, with -1 marking it absent. A ticket_type other than the
	/// three ticket types throws.
	/// </summary>
	private static void ParseDropTicket(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject infoJson = ai_DataList[i];
			if(infoJson == null)
			{
				throw new Exception();
			}
			if(infoJson.type == JSONObject.Type.NULL)
			{
				continue;
			}
			if (infoJson.HasField("ticket_rsc_id") == false)
			{
				throw new Exception();
			}

			int newItem_rscId = (int)infoJson ["ticket_rsc_id"].i;
			long ticket_id = -1; 
			if (infoJson.HasField("ticket_id") == true)
				ticket_id = infoJson ["ticket_id"].i;

			TWGoodsType.Type ticket_type = (TWGoodsType.Type)(int)infoJson ["ticket_type"].i;
			switch (ticket_type) {
			case TWGoodsType.Type.UNIT_TICKET:				
				Battle.Instance.battleResult._battleResultReward.AddItem(0L, newItem_rscId, BattleLoot.DROP_TYPE.UNIT_TICKET, 1);
				if (ticket_id != -1) {
					TWUnitTicketInstance unitTicket = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam (ticket_type, infoJson);
					TWTicketManager.AddUnitTicketInstance (unitTicket);
				}
				break;
			case TWGoodsType.Type.EQUIPMENT_TICKET:				
				Battle.Instance.battleResult._battleResultReward.AddItem(0L, newItem_rscId, BattleLoot.DROP_TYPE.EQUIPMENT_TICKET, 1);
				if (ticket_id != -1) {
					TWEquipmentTicketInstance equipmentTicket = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam (ticket_type, infoJson);
					TWTicketManager.AddEquipmentTicketInstance (equipmentTicket);
				}
				break;

			case TWGoodsType.Type.JEWEL_TICKET:				
				Battle.Instance.battleResult._battleResultReward.AddItem(0L, newItem_rscId, BattleLoot.DROP_TYPE.JEWEL_TICKET, 1);
				if (ticket_id != -1) {
					TWJewelTicketInstance jewelTicket = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam (ticket_type, infoJson);
					TWTicketManager.AddJewelTicketInstance (jewelTicket);
				}
				break;

			default:
				throw new Exception();
			}
		}
	}
	
	/// <summary>
	/// Currency drop reader: each entry's qty becomes one item of its type, with qty as value and
	/// count 1. Entries that are null, NULL-typed or lack qty are skipped, unlike the item drop
	/// readers, which throw. The battle point, friend point, crystal and gold readers below differ
	/// only in their DROP_TYPE.
	/// </summary>
	private static void ParseDropActionPoint(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject jsonInfoData = ai_DataList[i];
			if (jsonInfoData == null)
				continue;
			if (jsonInfoData.type == JSONObject.Type.NULL)
				continue;
			if (jsonInfoData.HasField("qty") == false)
				continue;
			
			int v_qty = (int)jsonInfoData["qty"].i;
			
			Battle.Instance.battleResult._battleResultReward.AddItem(0L, v_qty, BattleLoot.DROP_TYPE.ACTION_POINT, 1);
		}
	}
	
	private static void ParseDropBattlePoint(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject jsonInfoData = ai_DataList[i];
			if (jsonInfoData == null)
				continue;
			if (jsonInfoData.type == JSONObject.Type.NULL)
				continue;
			if (jsonInfoData.HasField("qty") == false)
				continue;
			
			int v_qty = (int)jsonInfoData["qty"].i;
			
			Battle.Instance.battleResult._battleResultReward.AddItem(0L, v_qty, BattleLoot.DROP_TYPE.BATTLE_POINT, 1);
		}
	}
	
	private static void ParseDropFriendPoint(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject jsonInfoData = ai_DataList[i];
			if (jsonInfoData == null)
				continue;
			if (jsonInfoData.type == JSONObject.Type.NULL)
				continue;
			if (jsonInfoData.HasField("qty") == false)
				continue;
			
			int v_qty = (int)jsonInfoData["qty"].i;
			
			Battle.Instance.battleResult._battleResultReward.AddItem(0L, v_qty, BattleLoot.DROP_TYPE.FRIEND_POINT, 1);
		}
	}
	
	private static void ParseDropCrystal(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject jsonInfoData = ai_DataList[i];
			if (jsonInfoData == null)
				continue;
			if (jsonInfoData.type == JSONObject.Type.NULL)
				continue;
			if (jsonInfoData.HasField("qty") == false)
				continue;
			
			int v_qty = (int)jsonInfoData["qty"].i;
			
			Battle.Instance.battleResult._battleResultReward.AddItem(0L, v_qty, BattleLoot.DROP_TYPE.CRYSTAL, 1);
		}
	}
	
	private static void ParseDropGold(JSONObject ai_DataList)
	{
		if (ai_DataList == null)
			return;
		for(int i = 0; i < ai_DataList.Count; ++i)
		{
			JSONObject jsonInfoData = ai_DataList[i];
			if (jsonInfoData == null)
				continue;
			if (jsonInfoData.type == JSONObject.Type.NULL)
				continue;
			if (jsonInfoData.HasField("qty") == false)
				continue;
			
			int v_qty = (int)jsonInfoData["qty"].i;
			
			Battle.Instance.battleResult._battleResultReward.AddItem(0L, v_qty, BattleLoot.DROP_TYPE.DT_COIN, 1);
		}
	}

	/// <summary>
	/// Describes one reward in atxgt_item, which the caller must supply, and registers what it
	/// grants in Game or TWTicketManager. The field checks run one after another, and each matching
	/// block overwrites the type and id. So when an entry holds several kinds the last match wins:
	/// an entry with equipment_id and reward_gold ends as GOLD with id 0.
	/// </summary>
	public static void ParseReward(JSONObject ai_rewardList, ref TWGoodsTypeInstance atxgt_item)
	{
		if (ai_rewardList == null)
			return;

		// For a nested reward_ticket, id is first the ticket_rsc_id, then replaced by ticket_id,
		// or by -1 when that is absent. For example, ticket_rsc_id 20 with ticket_id 900 ends with
		// id 900 and a reward_amount of 1.
		if (ai_rewardList.HasField ("reward_ticket") == true) {
			JSONObject reward_ticket = ai_rewardList.GetField ("reward_ticket");
			atxgt_item.type = (TWGoodsType.Type)(int)reward_ticket.GetField ("ticket_type").i;
			atxgt_item.id = reward_ticket.GetField ("ticket_rsc_id").i;
			atxgt_item.reward_amount = 1;
			if(reward_ticket.HasField("ticket_id") == true)
				atxgt_item.id = reward_ticket.GetField ("ticket_id").i;
			else
				atxgt_item.id = -1;

			// Only the three ticket types create and register an instance; any other type only
			// sets the fields above.
			switch (atxgt_item.type)
			{
			case TWGoodsType.Type.UNIT_TICKET:
				TWUnitTicketInstance unitTicket = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, reward_ticket);
                TWTicketManager.AddUnitTicketInstance (unitTicket);
				break;
			case TWGoodsType.Type.EQUIPMENT_TICKET:
				TWEquipmentTicketInstance equipmentTicket = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, reward_ticket);
                TWTicketManager.AddEquipmentTicketInstance (equipmentTicket);
				break;
			case TWGoodsType.Type.JEWEL_TICKET:
				TWJewelTicketInstance jewelTicket = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, reward_ticket);
                TWTicketManager.AddJewelTicketInstance (jewelTicket);
				break;
			}
		}

		// The same ticket fields may also sit at the top level of the entry, and that form is read
		// only when ticket_id is present.
		if (ai_rewardList.HasField ("ticket_id") == true) {
			atxgt_item.type = (TWGoodsType.Type)(int)ai_rewardList.GetField ("ticket_type").i;
			atxgt_item.id = ai_rewardList.GetField ("ticket_rsc_id").i;
			atxgt_item.reward_amount = 1;
			if (ai_rewardList.HasField ("ticket_id") == true)
				atxgt_item.id = ai_rewardList.GetField ("ticket_id").i;
			else
				atxgt_item.id = -1;

			switch (atxgt_item.type)
			{
			case TWGoodsType.Type.UNIT_TICKET:
				TWUnitTicketInstance unitTicket = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, ai_rewardList);
                TWTicketManager.AddUnitTicketInstance (unitTicket);
				break;
			case TWGoodsType.Type.EQUIPMENT_TICKET:
				TWEquipmentTicketInstance equipmentTicket = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, ai_rewardList);
                TWTicketManager.AddEquipmentTicketInstance (equipmentTicket);
				break;
			case TWGoodsType.Type.JEWEL_TICKET:
				TWJewelTicketInstance jewelTicket = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(atxgt_item.type, ai_rewardList);
                TWTicketManager.AddJewelTicketInstance (jewelTicket);
				break;
			}
		}

		if(ai_rewardList.HasField("equipment_id"))
		{
			TWEquipmentInstance equipInstance = null;
			ParseEquipment(ai_rewardList, ref equipInstance, Game.jewelInstanceDic);
			if(Game.equipmentInstanceDic.ContainsKey(equipInstance.id))
				return;
			
			if(false == Game.newItemList.Contains(equipInstance))
			{
				Game.newItemList.Add(equipInstance);
			}
			
			Game.equipmentInstanceDic.Add(equipInstance.id, equipInstance);
			atxgt_item.type = TWGoodsType.Type.EQUIPMENT;
			atxgt_item.id = (int)ai_rewardList["equipment_id"].i;
			// The reported id ends as the equipment's rsc_id, not its equipment_id: equipment_id
			// 5001 with rsc_id 120 reports 120. The unit and jewel blocks do the same.
			atxgt_item.id = equipInstance.rsc_id;
		}

		if(ai_rewardList.HasField("unit_id"))
		{
			long v_unit_id = ai_rewardList["unit_id"].i;
			// As in ParseUnitList, a known unit is updated in place, and only an unknown one is
			// added to Game.
			TWUnitInstance unitInstance = UnitManager.GetUnit(v_unit_id);
			bool isNewUnit = (unitInstance == null);
			ParseUnit(ai_rewardList, ref unitInstance, Game.equipmentInstanceDic);
			if(isNewUnit)
				Game.AddUnitInstance(unitInstance, false);
			
			atxgt_item.type = TWGoodsType.Type.UNIT;
			atxgt_item.id = (int)ai_rewardList["unit_id"].i;
			atxgt_item.id = unitInstance.rsc_id;


			if(Game.newUnitSetForCollection.Count > 0)
			{
				TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
			}
		}
		if(ai_rewardList.HasField("jewel_id"))
		{
			TWJewelInstance newJewelInstance = null;
			ParseJewel (ai_rewardList, ref newJewelInstance);
			if(Game.jewelInstanceDic.ContainsKey(newJewelInstance.id))
				return;
			
			if(false == Game.newItemList.Contains(newJewelInstance))
			{
				Game.newItemList.Add(newJewelInstance);
			}
			
			Game.jewelInstanceDic.Add(newJewelInstance.id, newJewelInstance);
			atxgt_item.type = TWGoodsType.Type.JEWEL;
			atxgt_item.id = (int)ai_rewardList["jewel_id"].i;
			atxgt_item.id = newJewelInstance.rsc_id;
		}
		if(ai_rewardList.HasField("reward_gold"))
		{
			// Each currency block sets id 0 and puts the amount in reward_amount.
			atxgt_item.type = TWGoodsType.Type.GOLD;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_gold"].i;
		}
		if(ai_rewardList.HasField("reward_crystal"))
		{
			atxgt_item.type = TWGoodsType.Type.CRYSTAL;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_crystal"].i;
		}
		if(ai_rewardList.HasField("reward_action_point"))
		{
			atxgt_item.type = TWGoodsType.Type.ACTION_POINT;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_action_point"].i;
		}
		if(ai_rewardList.HasField("reward_battle_point"))
		{
			atxgt_item.type = TWGoodsType.Type.BATTLE_POINT;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_battle_point"].i;
		}
		if(ai_rewardList.HasField("reward_friend_point"))
		{
			atxgt_item.type = TWGoodsType.Type.FRIEND_POINT;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_friend_point"].i;
		}
		if(ai_rewardList.HasField("reward_honors_point"))
		{
			atxgt_item.type = TWGoodsType.Type.HONORS_POINT;
			atxgt_item.id = 0;
			atxgt_item.reward_amount = ai_rewardList["reward_honors_point"].i;
		}
	}
	
	/// <summary>
	/// Appends one TWGoodsTypeInstance for each granted thing to ai_rewardItemList, reading one
	/// list field at a time in a fixed order: tickets, equipment, units, jewels, then currencies,
	/// fragments and gacha items. Unlike ParseReward, several kinds in one reply each give their
	/// own entries. For equipment, units and jewels, the parsed object is kept in gi and id is set
	/// to its rsc_id.
	/// </summary>
	public static void ParseRewardList(List<TWGoodsTypeInstance> ai_rewardItemList, JSONObject ai_rewardList)
	{
		if (ai_rewardList == null)
			return;

		if (ai_rewardList.HasField ("ticket_list") == true) {
			JSONObject ticket_list = ai_rewardList.GetField ("ticket_list");
			for(int i=0; i<ticket_list.Count; ++i)
			{
				JSONObject ticket = ticket_list[i];
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				// Ticket entries are appended whatever their type; only the three ticket types
				// also create and register an instance.
				newInstance.type = (TWGoodsType.Type)(int)ticket.GetField ("ticket_type").i;
				newInstance.id = ticket.GetField ("ticket_rsc_id").i;
				newInstance.reward_amount = 1;
				if(ticket.HasField("ticket_id") == true)
					newInstance.id = ticket.GetField ("ticket_id").i;
				else
					newInstance.id = -1;

				switch (newInstance.type)
				{
				case TWGoodsType.Type.UNIT_TICKET:
					TWUnitTicketInstance unitTicket = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(newInstance.type, ticket);
                    TWTicketManager.AddUnitTicketInstance (unitTicket);
					break;
				case TWGoodsType.Type.EQUIPMENT_TICKET:
					TWEquipmentTicketInstance equipmentTicket = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(newInstance.type, ticket);
                    TWTicketManager.AddEquipmentTicketInstance (equipmentTicket);
					break;
				case TWGoodsType.Type.JEWEL_TICKET:
					TWJewelTicketInstance jewelTicket = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(newInstance.type, ticket);
                    TWTicketManager.AddJewelTicketInstance (jewelTicket);
					break;
				}

				ai_rewardItemList.Add (newInstance);
			}
		}

		if (ai_rewardList.HasField ("equipment_list") == true) {
			JSONObject equipment_list = ai_rewardList.GetField ("equipment_list");
			for(int i=0; i<equipment_list.Count; ++i)
			{
				JSONObject equipment = equipment_list[i];
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				TWEquipmentInstance equipInstance = null;
				ParseEquipment(equipment, ref equipInstance, Game.jewelInstanceDic);
				if(Game.equipmentInstanceDic.ContainsKey(equipInstance.id))
					return;
				
				if(false == Game.newItemList.Contains(equipInstance))
				{
					Game.newItemList.Add(equipInstance);
				}
				
				Game.equipmentInstanceDic.Add(equipInstance.id, equipInstance);
				newInstance.type = TWGoodsType.Type.EQUIPMENT;
				newInstance.id = (int)equipment["equipment_id"].i;
				newInstance.id = equipInstance.rsc_id;

				// gi carries the actual equipment instance alongside the type and rsc_id.
				newInstance.gi = equipInstance;

				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("unit_list") == true) {
			JSONObject unit_list = ai_rewardList.GetField ("unit_list");
			for(int i=0; i<unit_list.Count; ++i)
			{
				JSONObject unit = unit_list[i];
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				long v_unit_id = unit ["unit_id"].i;
				TWUnitInstance unitInstance = UnitManager.GetUnit(v_unit_id);
				bool isNewUnit = (unitInstance == null);
				// A known unit is updated in place, and only an unknown one is added to Game.
				ParseUnit(unit, ref unitInstance, Game.equipmentInstanceDic);
				if(isNewUnit)
					Game.AddUnitInstance(unitInstance, false);

				
				newInstance.type = TWGoodsType.Type.UNIT;
				newInstance.id = (int)unit_list[i]["unit_id"].i;
				newInstance.id = unitInstance.rsc_id;

				newInstance.gi = unitInstance;

				ai_rewardItemList.Add (newInstance);
			}

			// One collection request is sent after the whole unit list.
			if(Game.newUnitSetForCollection.Count > 0)
			{
				TWNetResult result = TWNetwork.RequestPacket("TWReqUnitCollectionSetting");
			}
		}
		if (ai_rewardList.HasField ("jewel_list") == true) {
			JSONObject jewel_list = ai_rewardList.GetField ("jewel_list");
			for(int i=0; i<jewel_list.Count; ++i)
			{
				JSONObject jewel = jewel_list[i];
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				TWJewelInstance newJewelInstance = null;
				ParseJewel (jewel, ref newJewelInstance);
				if(Game.jewelInstanceDic.ContainsKey(newJewelInstance.id))
					return;
				
				if(false == Game.newItemList.Contains(newJewelInstance))
				{
					Game.newItemList.Add(newJewelInstance);
				}
				
				Game.jewelInstanceDic.Add(newJewelInstance.id, newJewelInstance);
				newInstance.type = TWGoodsType.Type.JEWEL;
				newInstance.id = (int)jewel_list[i]["jewel_id"].i;
				newInstance.id = newJewelInstance.rsc_id;
				
				newInstance.gi = newJewelInstance;

				ai_rewardItemList.Add (newInstance);
			}
		}
		// Currency lists hold plain numbers. Each number becomes its own entry with id 0 and the
		// number as reward_amount, so [100, 50] gives two GOLD entries.
		if (ai_rewardList.HasField ("gold_list") == true) {
			JSONObject gold_list = ai_rewardList.GetField ("gold_list");
			for(int i=0; i<gold_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.GOLD;
				newInstance.id = 0;
				newInstance.reward_amount = gold_list[i].i;

				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("crystal_list") == true) {
			JSONObject crystal_list = ai_rewardList.GetField ("crystal_list");
			for(int i=0; i<crystal_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.CRYSTAL;
				newInstance.id = 0;
				newInstance.reward_amount = crystal_list[i].i;
			
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("action_point_list") == true) {
			JSONObject action_point_list = ai_rewardList.GetField ("action_point_list");
			for(int i=0; i<action_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.ACTION_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = action_point_list[i].i;
			
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("battle_point_list") == true) {
			JSONObject battle_point_list = ai_rewardList.GetField ("battle_point_list");
			for(int i=0; i<battle_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.BATTLE_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = battle_point_list[i].i;

				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("friend_point_list") == true) {
			JSONObject friend_point_list = ai_rewardList.GetField ("friend_point_list");
			for(int i=0; i<friend_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.FRIEND_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = friend_point_list[i].i;
			
				ai_rewardItemList.Add (newInstance);
			}
		}
		// diamond_list maps to DIAMOND, separate from CRYSTAL, which comes from crystal_list.
		if (ai_rewardList.HasField ("diamond_list") == true) {
			JSONObject crystal_list = ai_rewardList.GetField ("diamond_list");
			for(int i=0; i<crystal_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();

				newInstance.type = TWGoodsType.Type.DIAMOND;
				newInstance.id = 0;
				newInstance.reward_amount = crystal_list[i].i;
			
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("honors_point_list") == true) {
			JSONObject honors_point_list = ai_rewardList.GetField ("honors_point_list");
			for(int i=0; i<honors_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				
				newInstance.type = TWGoodsType.Type.HONORS_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = honors_point_list[i].i;
				
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("efarming_point_list") == true) {
			JSONObject efarming_point_list = ai_rewardList.GetField ("efarming_point_list");
			for(int i=0; i<efarming_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				
				newInstance.type = TWGoodsType.Type.E_FARMING_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = efarming_point_list[i].i;
				
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("jfarming_point_list") == true) {
			JSONObject jfarming_point_list = ai_rewardList.GetField ("jfarming_point_list");
			for(int i=0; i<jfarming_point_list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				
				newInstance.type = TWGoodsType.Type.J_FARMING_POINT;
				newInstance.id = 0;
				newInstance.reward_amount = jfarming_point_list[i].i;
				
				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("fragment_list") == true) {
			JSONObject list = ai_rewardList.GetField ("fragment_list");
			for(int i=0; i<list.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				// fragment_type sets the goods type, and fragment_count is added to the held count
				// in UserStat: 4 held and 6 received sets 10.
				newInstance.type = (TWGoodsType.Type)(int)list[i].GetField ("fragment_type").i;
				newInstance.id = 0;
				newInstance.id = list[i].GetField ("fragment_rsc_id").i;
				newInstance.reward_amount = list[i].GetField ("fragment_count").i;
				
				UserStat.MyStat.SetFragment(newInstance.type, newInstance.id, UserStat.MyStat.GetFragment(newInstance.type, newInstance.id) + newInstance.reward_amount);
				
				ai_rewardItemList.Add (newInstance);
			}
		}

		// booster_list and message_list each send a TWReqMessageList request, so a reply holding
		// both sends two. Their contents are not read here.
		if (ai_rewardList.HasField ("booster_list") == true) {
			TWNetResult result = TWNetwork.RequestPacket ("TWReqMessageList");
		}

		if (ai_rewardList.HasField ("message_list") == true) {
			TWNetResult messageResult = TWNetwork.RequestPacket ("TWReqMessageList");
		}
		// Counts in gacha_premium_list become SUMMONSTONE entries, and counts in gacha_vip_list
		// become MYSTIC_EYES entries.
		if (ai_rewardList.HasField ("gacha_premium_list") == true) {
			JSONObject gachaPremiumList = ai_rewardList.GetField ("gacha_premium_list");
			for(int i=0; i<gachaPremiumList.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				
				newInstance.type = TWGoodsType.Type.SUMMONSTONE;
				newInstance.id = 0;
				newInstance.reward_amount = gachaPremiumList[i].i;

				ai_rewardItemList.Add (newInstance);
			}
		}
		if (ai_rewardList.HasField ("gacha_vip_list") == true) {
			JSONObject gachaVipList = ai_rewardList.GetField ("gacha_vip_list");
			for(int i=0; i<gachaVipList.Count; ++i)
			{
				TWGoodsTypeInstance newInstance = new TWGoodsTypeInstance ();
				
				newInstance.type = TWGoodsType.Type.MYSTIC_EYES;
				newInstance.id = 0;
				newInstance.reward_amount = gachaVipList[i].i;
				
				ai_rewardItemList.Add (newInstance);
			}
		}
	}	
	
	/// <summary>
	/// Builds a PackageInstance from one package entry and stores it in UserStat.MyStat.packageDic
	/// under its package_id, replacing any earlier entry, then returns that id. Optional fields
	/// keep their defaults when absent, and time strings go through
	/// Util.ConvertDateTimeStringToUnixTime.
	/// </summary>
	public static int SetPackageInfo(JSONObject jPackageInfo)
	{
		PackageInstance package = new PackageInstance();

		package.rsc_id = jPackageInfo["package_id"].i;

		// Removed first, so the Add at the end does not throw for an id that is already known.
		if(UserStat.MyStat.packageDic.ContainsKey(package.rsc_id) == true)
			UserStat.MyStat.packageDic.Remove(package.rsc_id);

		if(jPackageInfo.HasField("time_open") == true)
			package.buy_start_time = Util.ConvertDateTimeStringToUnixTime(jPackageInfo["time_open"].str);
		
		if(jPackageInfo.HasField("time_close") == true)
			package.buy_end_time = Util.ConvertDateTimeStringToUnixTime(jPackageInfo["time_close"].str);
		
		if(jPackageInfo.HasField("update_time") == true)
			package.update_time = Util.ConvertDateTimeStringToUnixTime(jPackageInfo["update_time"].str);
		
		if(jPackageInfo.HasField("time_update") == true)
			package.load_wait = (int)jPackageInfo["time_update"].i;
		
		if(jPackageInfo.HasField("bought_item_count") == true)
			package.iMaxCount = (int)jPackageInfo["bought_item_count"].i;

		// bought_item_list is required, because its Count is used directly.
		JSONObject jsonSubPackageList = jPackageInfo["bought_item_list"];

		for(int index = 0; index < jsonSubPackageList.Count; index++)
		{
			JSONObject jsonSubPackageInfo = jsonSubPackageList[index];

			if(jsonSubPackageInfo == null) continue;
			if(jsonSubPackageInfo.type == JSONObject.Type.NULL) continue;

			PackageInstance.SubPackageInfo subPackageInfo = new PackageInstance.SubPackageInfo();

			if(jsonSubPackageInfo.HasField("currency_id") == true)
				subPackageInfo.rsc_id = jsonSubPackageInfo["currency_id"].i;

			if(jsonSubPackageInfo.HasField("count") == true)
				subPackageInfo.buyable_cnt = jsonSubPackageInfo["count"].i;

			if(jsonSubPackageInfo.HasField("package_index") == true)
				subPackageInfo.uiLineIndex = jsonSubPackageInfo["package_index"].i;

			if(jsonSubPackageInfo.HasField("update_time") == true)
				subPackageInfo.start_time = Util.ConvertDateTimeStringToUnixTime(jsonSubPackageInfo["update_time"].str);

			if(subPackageInfo.item_list == null)
				subPackageInfo.item_list = new List<PackageInstance.SubItemInfo>();

			subPackageInfo.item_list.Clear();

			if(jsonSubPackageInfo.HasField("currency_goods_list") == true)
			{
				JSONObject jsonSubItemList = jsonSubPackageInfo["currency_goods_list"];

				// iEndTime tracks the latest retention_time_finish among this sub-package's items,
				// starting from 0.
				int iEndTime = 0;

				for(int jndex = 0; jndex < jsonSubItemList.Count; jndex++)
				{
					JSONObject jsonSubItemInfo = jsonSubItemList[jndex];

					if(jsonSubItemInfo == null) continue;
					if(jsonSubItemInfo.type == JSONObject.Type.NULL) continue;

					PackageInstance.SubItemInfo subItemInfo = new PackageInstance.SubItemInfo();

					if(jsonSubItemInfo.HasField("currency_id") == true)
						subItemInfo.rsc_id = jsonSubItemInfo["currency_id"].i;

					if(jsonSubItemInfo.HasField("currency_index") == true)
						subItemInfo.kind = jsonSubItemInfo["currency_index"].i;
					
					if(jsonSubItemInfo.HasField("count") == true)
						subItemInfo.num = jsonSubItemInfo["count"].i;
				
					if(jsonSubItemInfo.HasField("retention_time_finish") == true)
					{
						subItemInfo.end_time = Util.ConvertDateTimeStringToUnixTime(jsonSubItemInfo["retention_time_finish"].str);
						// end_time is narrowed to int for this comparison.
						iEndTime = Mathf.Max(iEndTime, (int)subItemInfo.end_time);
					}

					if(jsonSubItemInfo.HasField("retention_time_update") == true)
						subItemInfo.start_time = Util.ConvertDateTimeStringToUnixTime(jsonSubItemInfo["retention_time_update"].str);

					subPackageInfo.item_list.Add(subItemInfo);
				}

				// When currency_goods_list is present, this replaces the buyable_cnt read from
				// count: 1 if the latest end time has not passed the server time, else 0. For
				// example, end times 1000 and 1500 with server time 1200 give 1, and server time
				// 1600 gives 0. With no retention_time_finish at all, iEndTime stays 0, giving 0
				// for any positive server time.
				subPackageInfo.buyable_cnt = (iEndTime < TWNetwork.EstimatedCurrentServerTime) ? 0 : 1;
			}

			package.addSubpackage(subPackageInfo);
		}

		// Added only after every sub-package is attached, under the id removed above.
		UserStat.MyStat.packageDic.Add(package.rsc_id, package);

		return package.rsc_id;
	}
}
