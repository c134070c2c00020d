/*
 * Shows an arena rank reward taken from a server JSON reply. ShowRankingRewardPopup reads the
 * first entry of the first reward list it finds, stores its type, id and count on the shared popup
 * instance, adds any granted ticket, unit, equipment or jewel to the game's collections, and then
 * pushes the sub-state. __ndbc1b4c900ffe48d575b5da5 advances the treasure-box animation on mouse
 * release. In MOVE_TREASURE_BOX it plays the open and get clips and then a loop, moving to
 * SHOW_STONE, and a release in SHOW_STONE closes the popup.
 */
using UnityEngine;
using GarsaTo;

public class RankRandomRewardPopupState : PopupState {
	enum AnimationState
	{
		NONE,
		MOVE_TREASURE_BOX,
		JELL_TREASURE_BOX,
		SHOW_STONE,
	}
	
	enum PopupType
	{
		NORMAL,
		REPLACE_COMMON_CONSUME_ITEM,
	}
	
	const int REPLACE_COMMON_CONSUME_ITEM_ID = 4003;
	
	RankerInfo.ArenaGrade grade;
	UnityEngine.Transform Popup;
	TWGoodsType.Type reward_type;
	/// <summary>
	/// Stays 0 for currency rewards, which have no item id.
	/// </summary>
	int reward_item_id = 0;
	/// <summary>
	/// 1 for single items and tickets; for currencies it holds the amount from the list.
	/// </summary>
	int reward_rsc_count = 0;
	
	AnimationState state;
	PopupType popupType;

	public RankRandomRewardPopupState() : base() {
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{
		Util.SetLocalize(contents.transform, "RewardFrame/TEXT_TouchScreen", "BattleResult_TouchTreasureBox", new object[0]);
		Util.SetLocalize(contents.transform, "RewardFrame/Button/Button_OK/ButtonText_OK", "Common_Confirm", new object[0]);
	}
	
	public override void __n4d7b3ef7300acf70c892d832 ()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		// Only a release counts; in states other than the two cases below it does nothing.
		if(UnityEngine.Input.GetMouseButtonUp(0)) {
			var anim = contents.transform.Find("RewardFrame").animation;
			
			switch(state)
			{
			case AnimationState.MOVE_TREASURE_BOX:
				// The state changes before the clips start, so releases while they play match no
				// case and are ignored.
				state = AnimationState.JELL_TREASURE_BOX;
				
				anim.Stop();
				anim.wrapMode = WrapMode.Once;
				
				// The open clip plays at once, and the get clip is queued to start when it
				// finishes.
				var state1 = anim.PlayQueued("ArenaReward_Result_Open", QueueMode.PlayNow);
				var state2 = anim.PlayQueued("ArenaReward_Result_Get", QueueMode.CompleteOthers);
				// The condition delegate is true once anim has stopped playing, which with
				// WrapMode.Once is after both queued clips.
				GameUI.Instance.ConditionDelayedAction(delegate() {
					anim.Stop();
					anim.wrapMode = WrapMode.Loop;
					var stateLoop = anim.Play("ArenaReward_Result_GetLoop");
					// SHOW_STONE is set only here, so the popup can be closed only after the loop
					// has started.
					state = AnimationState.SHOW_STONE;
				}, delegate() {
					return !anim.isPlaying;
				});
			break;
			case AnimationState.SHOW_STONE:
				Game.PopSubGameState(false);
			break;
			}
		}
	}
	
	public override void __ne52d9c508c502347344d8c07()
	{ }
	
	public override void OnDestroyPopup ()
	{
	}
	
	public static void ShowRankingRewardPopup(RankerInfo.ArenaGrade _grade, JSONObject __json, int _popupType)
	{
		// The instance is shared between showings, so each branch sets all three reward fields. If
		// the JSON has none of the fields below, the values from the previous call remain.
		var popup = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_OPEN_UI) as RankRandomRewardPopupState;
		
		popup.popupType = (PopupType)_popupType;
		popup.grade = _grade;
		
		// Fields are checked in this order and the first match wins; only element [0] of its list
		// is read.
		if(__json.HasField("ticket_list"))
		{
			// JSON numbers are floats, so they are cast to int; the ticket type goes through int
			// to the enum.
			popup.reward_type = (TWGoodsType.Type)(int)(__json["ticket_list"][0]["ticket_type"].n);
			popup.reward_item_id = (int)(__json["ticket_list"][0]["ticket_rsc_id"].n);
			popup.reward_rsc_count = 1;
			
			// Ticket types other than these three are recorded for display but not added to
			// TWTicketManager.
			switch(popup.reward_type)
			{
			case TWGoodsType.Type.UNIT_TICKET:
				TWUnitTicketInstance unitTicketInstance = (TWUnitTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(popup.reward_type, __json["ticket_list"][0]);
				TWTicketManager.AddUnitTicketInstance(unitTicketInstance);
			break;
			case TWGoodsType.Type.EQUIPMENT_TICKET:
				TWEquipmentTicketInstance equipmentTicketInstance = (TWEquipmentTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(popup.reward_type, __json["ticket_list"][0]);
				TWTicketManager.AddEquipmentTicketInstance(equipmentTicketInstance);
			break;
			case TWGoodsType.Type.JEWEL_TICKET:
				TWJewelTicketInstance jewelTicketInstance = (TWJewelTicketInstance)TWGoodsTypeInstance.CreateElementSOFromTypeJSONParam(popup.reward_type, __json["ticket_list"][0]);
				TWTicketManager.AddJewelTicketInstance(jewelTicketInstance);
			break;
			}
		}
		else if(__json.HasField("crystal_list"))
		{
			// The JSON keys differ from the enum names: crystal_list maps to CASH and diamond_list
			// to KEY.
			popup.reward_type = TWGoodsType.Type.CASH;
			popup.reward_item_id = 0;
			popup.reward_rsc_count = (int)__json["crystal_list"][0].n;
		}
		else if(__json.HasField("gold_list"))
		{
			popup.reward_type = TWGoodsType.Type.GOLD;
			popup.reward_item_id = 0;
			popup.reward_rsc_count = (int)__json["gold_list"][0].n;
		}
		else if(__json.HasField("diamond_list"))
		{
			popup.reward_type = TWGoodsType.Type.KEY;
			popup.reward_item_id = 0;
			popup.reward_rsc_count = (int)__json["diamond_list"][0].n;
		}
		else if(__json.HasField("honors_point_list"))
		{
			popup.reward_type = TWGoodsType.Type.HONORS_POINT;
			popup.reward_item_id = 0;
			// Honors points are read from a nested field, while the other currency lists hold the
			// amount directly.
			popup.reward_rsc_count = (int)__json["honors_point_list"][0]["reward_honors_point"].n;
		}
		else if(__json.HasField("unit_list"))
		{
			popup.reward_type = TWGoodsType.Type.UNIT;
			popup.reward_item_id = (int)__json["unit_list"][0]["unit_rsc_id"].n;
			popup.reward_rsc_count = 1;
			
			TWUnitInstance unitInstance = null;
			// ParseUnit gets the list element, while ParseEquipment and ParseJewel below get the
			// whole JSON.
			CommonPacket.ParseUnit(__json["unit_list"][0], ref unitInstance, Game.equipmentInstanceDic);
			Game.AddUnitInstance(unitInstance, false);
		}
		else if(__json.HasField("equipment_list"))
		{
			popup.reward_type = TWGoodsType.Type.EQUIP;
			popup.reward_item_id = (int)__json["equipment_list"][0]["equipment_rsc_id"].n;
			popup.reward_rsc_count = 1;
			
			TWEquipmentInstance equipmentInstance = null;
			CommonPacket.ParseEquipment(__json, ref equipmentInstance);
			Game.newItemList.Add(equipmentInstance);
			// Dictionary.Add throws an ArgumentException if the id is already a key.
			Game.equipmentInstanceDic.Add(equipmentInstance.id, equipmentInstance);
		}
		else if(__json.HasField("jewel_list"))
		{
			popup.reward_type = TWGoodsType.Type.JEWEL;
			popup.reward_item_id = (int)__json["jewel_list"][0]["jewel_rsc_id"].n;
			popup.reward_rsc_count = 1;
			
			TWJewelInstance jewelInstance = null;
			CommonPacket.ParseJewel(__json, ref jewelInstance);
			Game.newItemList.Add(jewelInstance);
			Game.jewelInstanceDic.Add(jewelInstance.id, jewelInstance);
		}

		// The push comes last, so every field is set before the state is entered.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_RANK_REWARD_OPEN_UI);
	}
}
