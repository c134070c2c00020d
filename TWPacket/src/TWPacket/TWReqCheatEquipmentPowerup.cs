/*
 * MakePacket sends an equipment id and a tutorial flag, and DealByServerRet applies the server's
 * reply. The cached equipment is snapshotted, then re-parsed from the reply. The before and after
 * pair drives the power-up popup coroutine. On success, achievements and a chat notice are queued
 * five seconds later. LevelUpNotifier holds the updated equipment so that the delayed chat notice
 * can send it.
 */
using System;
using TWPacket;
using UnityEngine;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheatEquipmentPowerup : IProtocol
	{
		private sealed class LevelUpNotifier
		{
			internal TWEquipmentInstance equipment;

			internal void Notify()
			{
				TWChatUI component = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
				if (component != null)
				{
					component.SendNotify(this.equipment, TWChatUI.GotType.ENHANCE);
				}
			}
		}

		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			// args[0] must be a boxed long; a boxed int would throw InvalidCastException on
			// unboxing.
			joOut.AddField("equipment_id", (long)args[0]);
			joOut.AddField("is_tutorial", TutorialManager.IsTutorialPlaying ? 1 : 0);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
			// Only a success value of 1 counts as a successful power-up; any other value takes the
			// failure path.
			int success = (int)joIn.GetField("success").n;
			TWEquipmentInstance previousEquipment = ScriptableObject.CreateInstance<TWEquipmentInstance>();
			TWReqCheatEquipmentPowerup.LevelUpNotifier notifier = new TWReqCheatEquipmentPowerup.LevelUpNotifier();
			notifier.equipment = null;
			JSONObject equipmentJson = joIn.GetField("equipment");
			long equipmentId = equipmentJson.GetField("equipment_id").n;
			// If the id is not cached, notifier.equipment stays null going into the snapshot and
			// the parse.
			if (Game.equipmentInstanceDic.ContainsKey(equipmentId))
			{
				notifier.equipment = Game.equipmentInstanceDic[equipmentId];
			}
			// The snapshot must be taken first because notifier.equipment is passed by ref to
			// ParseEquipment next; previousEquipment is the old state that the popup compares
			// against.
			previousEquipment.DeepCopy(notifier.equipment);
			CommonPacket.ParseEquipment(equipmentJson, ref notifier.equipment, Game.jewelInstanceDic);
			if (previousEquipment.isSynthLevel)
			{
				notifier.equipment.DeepCopy(previousEquipment._originEquipment);
			}
			UserStat.MyStat.SetStatByJSON(joIn.GetField("user_goods_state"));
			EquipPowerupDisplayPopupState equipPowerupDisplayPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIP_POWERUP_DISPLAY_UI) as EquipPowerupDisplayPopupState;
			GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
			// The popup starts on every reply, and success == 1 selects which result it shows; it
			// runs on the GameUI component found by name.
			gameUI.StartCoroutine(equipPowerupDisplayPopupState.Powerup(notifier.equipment, previousEquipment, success == 1));
			if (success == 1)
			{
				// Only weapons and the two accessory types map to +5 and +10 achievements, and
				// only at exactly those levels. For example, a weapon at powerupLevel 10 queues
				// WEAPON_PLUS_10 five seconds later, while level 11 queues nothing here.
				switch (notifier.equipment.rsc_info.type)
				{
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_WEAPON:
					if (notifier.equipment.powerupLevel == 5)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.WEAPON_PLUS_5, 1);
						}, 5f);
					}
					else if (notifier.equipment.powerupLevel == 10)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.WEAPON_PLUS_10, 1);
						}, 5f);
					}
					break;
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_A:
					if (notifier.equipment.powerupLevel == 5)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.ARMOR_PLUS_5, 1);
						}, 5f);
					}
					else if (notifier.equipment.powerupLevel == 10)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.ARMOR_PLUS_10, 1);
						}, 5f);
					}
					break;
				case Equipment.EQUIPMENT_TYPE.EQUIPMENT_TYPE_ACCESSORY_B:
					if (notifier.equipment.powerupLevel == 5)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.ACCESSORIES_PLUS_5, 1);
						}, 5f);
					}
					else if (notifier.equipment.powerupLevel == 10)
					{
						GameUI.Instance.DelayedAction(delegate
						{
							AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.ACCESSORIES_PLUS_10, 1);
						}, 5f);
					}
					break;
				}
				// Example: rank 6 at level 10 queues the chat notice, but rank 5 at level 12 does
				// not.
				if (notifier.equipment.rsc_info.rank >= 6 && notifier.equipment.powerupLevel >= 10)
				{
					// Notify reads notifier.equipment when it fires five seconds later, so it
					// sends whatever that field holds at that time.
					GameUI.Instance.DelayedAction(new Action(notifier.Notify), 5f);
				}
			}
			// Queued on every reply, whether success or failure, so each attempt counts toward the
			// power-up count achievement.
			GameUI.Instance.DelayedAction(delegate
			{
				AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.EQUIPMENT_POWERUP_COUNT, 1);
			}, 5f);
		}
	}
}
