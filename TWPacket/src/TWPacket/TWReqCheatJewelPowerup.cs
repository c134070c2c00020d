/*
 * Builds a jewel powerup request from a base jewel id and a list of material jewel ids, then
 * applies the server reply to local state. The reply handler updates the user's goods, removes
 * each listed material from the jewel dictionary, and plays the powerup effect with the returned
 * level and skill. It then schedules an achievement check on the base jewel, which the nested
 * class carries into the delayed call.
 */
using System;
using System.Collections.Generic;
using TWPacket;
using UnityEngine;
using GarsaTo;

namespace TWPacket
{
	public class TWReqCheatJewelPowerup : IProtocol
	{
		private sealed class JewelAchievementCheck
		{
			/// <summary>
			/// Holds a reference to the live instance in the dictionary, so Check sees any level
			/// change made after it was set.
			/// </summary>
			internal TWJewelInstance jewel;

			internal void Check()
			{
				// Only levels of exactly 3 and 7 count, and only for these three colours.
				switch (this.jewel.color)
				{
				case Jewel.JEWEL_COLOR.JEWEL_JJANG:
					if (this.jewel.powerupLevel == 3)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_JJANG_LV3, 1);
					}
					else if (this.jewel.powerupLevel == 7)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_JJANG_LV7, 1);
					}
					break;
				case Jewel.JEWEL_COLOR.JEWEL_RED:
					if (this.jewel.powerupLevel == 3)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_RED_LV3, 1);
					}
					else if (this.jewel.powerupLevel == 7)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_RED_LV7, 1);
					}
					break;
				case Jewel.JEWEL_COLOR.JEWEL_BLUE:
					if (this.jewel.powerupLevel == 3)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_BLUE_LV3, 1);
					}
					else if (this.jewel.powerupLevel == 7)
					{
						AchievementManager.ReceiveAchievementRequest(Achievement.PURPOSE_TYPE.JEWEL_BLUE_LV7, 1);
					}
					break;
				}
			}
		}

		public JSONObject MakePacket(JSONObject joOut, params object[] args)
		{
			// args[0] is the base jewel id and args[1] the list of material jewel ids.
			List<long> list = (List<long>)args[1];
			joOut.AddField("jewel_id_base", (long)args[0]);
			// The array comes from the pool, and an empty material list still sends an empty
			// array.
			JSONObject materialArray = JSONObjectPool.Get(JSONObject.Type.ARRAY);
			using (List<long>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					long current = enumerator.Current;
					materialArray.Add(current);
				}
			}
			joOut.AddField("jewel_id_material", materialArray);
			return joOut;
		}

		public void DealByServerRet(JSONObject joIn, TWNetResult result)
		{
			UserStat.MyStat.SetStatByJSON(joIn.GetField("user_goods_state"));
			// The reply must list at least one material, because its first entry is indexed
			// directly below.
			JSONObject field = joIn.GetField("jewel_id_material");
			// Must be read before the loop below removes that material from the dictionary.
			int rsc_id = Game.jewelInstanceDic[field[0].n].rsc_id;
			int i = 0;
			while (i < field.Count)
			{
				// Removing an id that is not in the dictionary does nothing, so repeated or
				// unknown ids pass quietly.
				Game.jewelInstanceDic.Remove(field[i].n);
				i++;
			}
			JewelManagementPopupState jewelManagementPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI) as JewelManagementPopupState;
			jewelManagementPopupState.OnPlayPowerUpEffect((int)joIn.GetField("jewel_powerup_level").n, (int)joIn.GetField("jewel_powerup_skill").n);
			long baseJewelId = joIn.GetField("jewel_id_base").n;
			TWReqCheatJewelPowerup.JewelAchievementCheck achievementCheck = new TWReqCheatJewelPowerup.JewelAchievementCheck();
			// The base jewel must still be in the dictionary, or the indexer throws before the
			// check is scheduled.
			achievementCheck.jewel = Game.jewelInstanceDic[baseJewelId];
			// Runs 3 seconds later and reads the jewel's level at that moment, not at parse time.
			GameUI.Instance.DelayedAction(new Action(achievementCheck.Check), 3f);
		}
	}
}
