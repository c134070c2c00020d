/*
 * Handles the server's reply to claiming mail. It snapshots eleven of the user's currency values,
 * applies the new goods state, and turns each value into the amount gained. A msgid of 0 in the
 * reply means several messages were claimed at once: the mail list is requested again and a totals
 * popup may open. Otherwise the claimed message is found in Game.postList. One notice is shown per
 * reward, a booster refresh is requested when the reply carries booster state, and the message is
 * removed from the list and the popup.
 */
using System;
using System.Collections.Generic;

using GarsaTo;
using Type = GarsaTo.TWGoodsType.Type;

namespace TWPacket
{
	public class TWReqMessageReceive : IProtocol
	{
		public TWReqMessageReceive()
		{
		}

		//
		// send
		//
		public JSONObject MakePacket(JSONObject parameter, params object[] param)
		{
			// param[0] must be a boxed long message id.
			parameter.AddField("msgid", (long)param[0]);
			return parameter;
		}

		//
		// receive
		//
		public void DealByServerRet(JSONObject result, TWNetResult wr)
		{
			long iMsgUID = result.GetField("msgid").n;
			// The old values must be read before SetStatByJSON overwrites them.
			int iGold = UserStat.MyStat.Gold;
			int iCrystal = UserStat.MyStat.Crystal;
			int iDiamond = UserStat.MyStat.Diamond;
			int iEnergy = UserStat.MyStat.Energy;
			int iHeart = UserStat.MyStat.FriendshipPoint;
			int iBP = UserStat.MyStat.BP;
			int iHonorPoint = UserStat.MyStat.HonorPoint;
			int iGacha_Vip = UserStat.MyStat.Gacha_Vip;
			int iGacha_Premium = UserStat.MyStat.Gacha_Premium;
			int iJFarmingP = UserStat.MyStat.JFarmingP;
			int iEFarmingP = UserStat.MyStat.EFarmingP;

			UserStat.MyStat.SetStatByJSON(result.GetField("user_goods_state"));

			// Each value becomes new minus old: gold going from 1000 to 1500 gives iGold = 500.
			iGold = UserStat.MyStat.Gold - iGold;
			iCrystal = UserStat.MyStat.Crystal - iCrystal;
			iDiamond = UserStat.MyStat.Diamond - iDiamond;
			iEnergy = UserStat.MyStat.Energy - iEnergy;
			iHeart = UserStat.MyStat.FriendshipPoint - iHeart;
			iBP = UserStat.MyStat.BP - iBP;
			iHonorPoint = UserStat.MyStat.HonorPoint - iHonorPoint;
			iGacha_Vip = UserStat.MyStat.Gacha_Vip - iGacha_Vip;
			iGacha_Premium = UserStat.MyStat.Gacha_Premium - iGacha_Premium;
			iJFarmingP = UserStat.MyStat.JFarmingP - iJFarmingP;
			iEFarmingP = UserStat.MyStat.EFarmingP - iEFarmingP;

			// The post popup is used without a null check on this path.
			PostPopupState postPopupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POST_POPUP) as PostPopupState);
			// The reply ends the claim that PostPopupState waits on, so the next mail can be taken.
			postPopupState.SetPacketWait();

			// A msgid of 0 takes the claim-all path.
			if (iMsgUID == 0)
			{
				TWNetResult trs = TWNetwork.RequestPacket(typeof(TWReqMessageList).Name);

				// Only these seven gains decide whether the totals popup opens. A gold gain of 300
				// opens it, while a reply that only raises JFarmingP does not.
				if (iGold + iCrystal + iHeart + iEnergy + iHonorPoint + iBP + iDiamond > 0)
				{
					PostGetAllPopupStage getAllPopupStage = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POST_GET_ALL_POPUP) as PostGetAllPopupStage);
					getAllPopupStage.totalGold = iGold;
					getAllPopupStage.totalCrystal = iCrystal;
					getAllPopupStage.totalDiamond = iDiamond;
					getAllPopupStage.totalHeart = iHeart;
					getAllPopupStage.totalWorldEnergy = iEnergy;
					getAllPopupStage.totalBattlePoint = iBP;
					getAllPopupStage.totalHonor = iHonorPoint;
					getAllPopupStage.totalJFarmingP = iJFarmingP;
					getAllPopupStage.totalEFarmingP = iEFarmingP;

					Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POST_GET_ALL_POPUP);
				}
			}
			else
			{
				PostMessage msg = null;
				// A linear search by id; the first match wins.
				for (int i = 0; i < Game.postList.Count; i++)
				{
					if (Game.postList[i].id == iMsgUID)
					{
						msg = Game.postList[i];
						break;
					}
				}

				// When the message is not in the list, the method returns here, so neither the
				// booster refresh nor the badge update runs.
				if (msg == null)
					return;
				JSONObject jGoodsInfos = result.GetField("goods_info");

				List<TWGoodsTypeInstance> goodsInfos = new List<TWGoodsTypeInstance>();
				// Fills goodsInfos with one entry per reward in goods_info.
				CommonPacket.ParseRewardList(goodsInfos, jGoodsInfos);
				for (int i = 0; i < goodsInfos.Count; ++i)
				{
					TWGoodsTypeInstance ins = goodsInfos[i];
					// Currency notices show the gain computed from the stats, not a per-reward
					// amount. JUMPSTART_FARMING_POINT uses the reward's own amount, and summon
					// tickets use the message's item amount.
					switch (ins.type)
					{
						case Type.ENERGY_POINT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_Energy"), iEnergy));
							break;
						case Type.CRYSTAL:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_Crystal"), iCrystal));
							break;
						case Type.DIAMOND:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_Diamond"), iDiamond));
							break;
						case Type.HEART_POINT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_Heart"), iHeart));
							break;
						// Gold uses its own text key, with only the amount and no currency name.
						case Type.GOLD:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireGold", iGold));
							break;
						case Type.BPPOINT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_BattlePoint"), iBP));
							break;
						case Type.HONOR_POINT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_HonorPoint"), iHonorPoint));
							break;
						case Type.VOUCHER_GACHAVIP:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_VipGachaTicket"), iGacha_Vip));
							break;
						case Type.VOUCHER_GACHAPREMIUM:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("Common_PremiumGachaTicket"), iGacha_Premium));
							break;
						case Type.JUMPSTART_FARMING_POINT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireMessage", LocalizedText.GetText("TWReqMessageReceive_UnitFragment"), ins.reward_amount));
							break;
						case Type.VOUCHER_FREE_SUMMON_TICKET_SHOPITEM:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireTicket", LocalizedText.GetText("Common_SummonTicketEquipment"), msg.m_itemAmount));
							break;
						case Type.VOUCHER_FREE_SUMMON_TICKET_SHOPBADGE:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireTicket", LocalizedText.GetText("Common_SummonTicketJewel"), msg.m_itemAmount));
							break;
						case Type.VOUCHER_FREE_SUMMON_TICKET_UNIT:
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireTicket", LocalizedText.GetText("Common_SummonTicketUnit"), msg.m_itemAmount));
							break;
						// For both unit types, ins.gi is used as a TWUnitInstance.
						case Type.UNIT:
						case Type.UNIT_MONSTER:
							TWUnitInstance unit_ins = ins.gi as TWUnitInstance;

							// The check sub-state is pushed before it is fetched, so that
							// GetSubGSO returns the popup for SetGetHero.
							Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POST_CHECK);
							PostHeroCheckPopup popup = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_POST_CHECK) as PostHeroCheckPopup);
							popup.SetGetHero(unit_ins);

							if (unit_ins.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.SPECIAL_RITUAL)
							{
								if (unit_ins.rsc_master.purpose_type != GarsaTo.Unit.PurposeType.SECRET_DUNGEON_REWARD)
								{
									// Chat announces a grade-3-or-higher unit from gacha, or any
									// grade-4-or-higher unit. The two enclosing checks exclude
									// SPECIAL_RITUAL and SECRET_DUNGEON_REWARD units.
									if (((unit_ins.grade >= (int)TWUnitInstance.GradeType.GRADE_3 && unit_ins.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.GACHA) || unit_ins.grade >= (int)TWUnitInstance.GradeType.GRADE_4))
									{
										TWChatUI ChatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
										if (ChatUI != null)
										{
											ChatUI.SendNotify(unit_ins, TWChatUI.GotType.BIRTH);
										}
									}
								}
							}


							//unit result
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireItem", unit_ins.rsc_master.name));
							break;
						// For these types, ins.gi is used as a jewel instance to show its display
						// name.
						case Type.ITEMBOX:
						case Type.VOUCHER_UNIT_SUMMON_SHOPITEM:
							TWJewelInstance jewelInstance = ins.gi as TWJewelInstance;
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireItem", jewelInstance.displayName));
							break;
						// For these types, ins.gi is used as an equipment instance to show its
						// display name.
						case Type.UNIT_MEDAL:
						case Type.VOUCHER_UNIT_SUMMON_SHOPBADGE:
							TWEquipmentInstance ins_equip = ins.gi as TWEquipmentInstance;
							GameUI.ToastPopupMessege(LocalizedText.GetText("TWReqMessageReceive_AcquireItem", ins_equip.displayName));
							break;
					}
				}
				// booster_state must be present, because Count is read without a check. Only a
				// non-empty state triggers the booster request.
				if (result.GetField("booster_state").Count > 0)
				{
					TWNetResult res = TWNetwork.RequestPacket(typeof(TWReqBoosterState).Name);
					res.callback_DealWithResp = delegate (TWNetResult trs)
					{
						UserStat st = UserStat.MyStat;
						// A marker is set to 1 while its finish time is still after the estimated
						// server time, and to 0 otherwise.
						if (st.BoosterGoldFinishTime - TWNetwork.EstimatedCurrentServerTime > 0)
						{
							VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.GoldBooster, 1);
						}
						else
						{
							VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.GoldBooster, 0);
						}

						if (st.BoosterExperienceFinishTime - TWNetwork.EstimatedCurrentServerTime > 0)
						{
							VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.ExpBooster, 1);
						}
						else
						{
							VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.ExpBooster, 0);
						}
					};
				}

				if (msg != null)
				{
					// The message is removed from the popup and from Game.postList, and the mail
					// list is rebuilt from what remains.
					postPopupState.DeleteMessage(msg.id);
					Game.postList.Remove(msg);
					postPopupState.BuildMailList(Game.postList);
				}
				// The badge shows how many posts are left after the removal.
				VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.Post, Game.postList.Count);
			}
		}
	}

}
