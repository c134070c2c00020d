/*
 * Keeps the three-day beginner bonus state and shows it as a scrolling list with one item per day.
 * SetBonusState parses a server reply into the static bonusList and OPEN_TIME. If the popup is
 * already on the sub state stack, it rebuilds the popup's list right away. The popup's setup
 * method builds the list from the same static data and pops itself once OPEN_TIME has passed.
 * Teardown clears the list and, for new users, may advance the friend-summon tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

public class ThreeDaysBonusPopupState : PopupState
{
	private UIScrollList m_lstGoods;
	
	/// <summary>
	/// Unix time at which the bonus period ends, taken from finish_time. The setup method compares
	/// it with the local server time.
	/// </summary>
	public static long OPEN_TIME;
	public static int HERO_NUMBER;
	public static int HERO_REINCARNATION;
	public static int HERO_MAX_LEVEL;

	/// <summary>The three days' bonuses, as the last bonus state reply listed them.</summary>
	public static List<SupportBeginnerBonus> bonusList = new List<SupportBeginnerBonus>();

	/// <summary>
	/// Reads a bonus state reply: support_beginner_bonus lists one {bonus_index (the day), state} entry a
	/// day, and finish_time ends the three days. An open popup shows the new states.
	/// </summary>
	public static void SetBonusState(JSONObject json)
	{
		OPEN_TIME = Util.ConvertDateTimeStringToUnixTime(json.GetField("finish_time").str);
		bonusList.Clear();
		JSONObject list = json.GetField("support_beginner_bonus");
		for (int i = 0; i < list.Count; ++i)
		{
			SupportBeginnerBonus bonus = new SupportBeginnerBonus();
			bonus.bonusDay = list[i].GetField("bonus_index").i;
			bonus.state = list[i].GetField("state").i;
			bonusList.Add(bonus);
		}
		// Only a popup already on the stack is refreshed, since m_lstGoods is assigned only in the
		// setup method.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP))
		{
			(Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP) as ThreeDaysBonusPopupState).RefreshList();
		}
	}

	/// <summary>
	/// One list item a day's bonus.
	/// </summary>
	void RefreshList()
	{
		// Clearing first means a repeated reply replaces the items rather than adding to them.
		m_lstGoods.ClearList(true);
		GameObject prefab = (GameObject)Game.contents.Load("Prefabs/ListItems/ThreeDaysBonusListItemContainer", typeof(GameObject));
		foreach (SupportBeginnerBonus bonus in bonusList)
		{
			ThreeDaysBonusListItemContainer item = m_lstGoods.CreateItem(prefab) as ThreeDaysBonusListItemContainer;
			item.UpdateCon(bonus);
		}
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup/01Top/01Title/Text", "ThreeDaysBonusPopupState_TitleText", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/01Top/01Title/Text2", "ThreeDaysBonusPopupState_TitleText2", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/03Bottom/Text_Info1", "ThreeDaysBonusPopupState_InfoText1", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/03Bottom/Text_Info2", "ThreeDaysBonusPopupState_InfoText2", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/03Bottom/Text_Info3", "ThreeDaysBonusPopupState_InfoText3", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		contents.transform.Find("Popup/Close_Button").GetComponent<UIButton>().SetInputDelegate(POPUP_TouchInputControl);
		m_lstGoods = contents.transform.Find("Popup/02Middle/ScrollList").GetComponent<UIScrollList>();
		RefreshList();
		// Seconds left until the end. For example, an OPEN_TIME 3600 ahead of the local server
		// time gives 3600, and the popup stays open. A result of 0 or less means the period is
		// over, and the popup pops itself right after building its list.
		int opTime = (int)(OPEN_TIME - TWNetwork.LocalServerTimeWithTimeZone);
		if(opTime <= 0)
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP);
		}
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		UIButton btnBack = contents.transform.Find("Popup/Close_Button").GetComponent<UIButton>();
		btnBack.RemoveInputDelegate(POPUP_TouchInputControl);

		m_lstGoods.ClearList(true);

		// Only new users who have not cleared the friend-summon tutorial get the current tutorial
		// step re-read and processed here.
		if (PlayerInfo.IsNewUser)
		{
			if(TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByFriend) == false)
			{
				// 여서 튜토리얼을 완료시켜준다.
				TutorialManager.CurrentTutorialProcess.UpdateScripts();
				TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
			}
		}
	}

	private void POPUP_TouchInputControl(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_3DAYS_BONUS_POPUP);
	}
}
