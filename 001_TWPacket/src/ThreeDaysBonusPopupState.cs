using UnityEngine;
using WebNet;
using GarsaTo;
using WtRSCProtocol;

public class ThreeDaysBonusPopupState : PopupState
{
	private UIScrollList m_lstGoods;
	
	public static long OPEN_TIME;
	public static int HERO_NUMBER;
	public static int HERO_REINCARNATION;
	public static int HERO_MAX_LEVEL;

	public override void OnSetPopupMessage()
	{
		Util.DynamicTextTable(m_objBasePopup.transform, "Popup/01Top/01Title/Text", "ThreeDaysBonusPopupState_TitleText");
		Util.DynamicTextTable(m_objBasePopup.transform, "Popup/01Top/01Title/Text2", "ThreeDaysBonusPopupState_TitleText2");
		Util.DynamicTextTable(m_objBasePopup.transform, "Popup/03Bottom/Text_Info1", "ThreeDaysBonusPopupState_InfoText1");
		Util.DynamicTextTable(m_objBasePopup.transform, "Popup/03Bottom/Text_Info2", "ThreeDaysBonusPopupState_InfoText2");
		Util.DynamicTextTable(m_objBasePopup.transform, "Popup/03Bottom/Text_Info3", "ThreeDaysBonusPopupState_InfoText3");
	}

	public override void OnUpdate()
	{
	}

	public override void OnPushPopupState()
	{
		// This is the time left until OPEN_TIME, in the same units as LocalServerTimeWithTimeZone.
		// For example, 1000 − 1000 = 0, so the popup pops itself as soon as it is pushed.
		int opTime = (int)(OPEN_TIME - TWNetwork.LocalServerTimeWithTimeZone);
		if(opTime <= 0)
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.ThreeDaysBonusPopup);
		}
	}

	public override void OnPopPopupState()
	{
		UIButton btnBack = m_objBasePopup.transform.Find("Popup/Close_Button").GetComponent<UIButton>();
		btnBack.RemoveInputDelegate(POPUP_TouchInputControl);

		m_lstGoods.ClearList(true);

		// This completes whichever tutorial process is current, not a step looked up by
		// SummonHeroByFriend.
		if (PlayerInfo.IsLeadFindMe)
		{
			if(TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.SummonHeroByFriend) == false)
			{
				// 여서 튜토리얼을 완료시켜준다.
				TutorialManager.CurrentTutorialProcess.SetTutorialCompleted();
				TutorialManager.CurrentTutorialProcess.OnUpdate(-1);
			}
		}
	}

	private void POPUP_TouchInputControl(ref POINTER_INFO rPointerData)
	{
		if (rPointerData.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		Game.PopSubGameState(Game.SUB_GAME_STATE.ThreeDaysBonusPopup);
	}
}
