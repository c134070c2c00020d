/*
 * Drives the black market popup: it wires the goods list and reset button, shows a localized
 * speech bubble chosen by MarketState, plays the merchant and bubble animations, and keeps the
 * list in step with the server. InitPopupState stores the speech type on the registered sub-state
 * object before pushing it, and the setup method reads that value when it fills the bubble.
 * SetBlackMarketTimer must supply the timer before setup, because NewStartTimer uses it without a
 * null check. A paid reset and a timer refresh send the same list request, with 1 or 0 as its
 * argument, and requestedRefreshPacket stops MarketRefresh_Logic from sending again while a
 * request is pending.
 */
using System;
using UnityEngine;

public class BlackMarketPopupState : PopupState
{
	/// <summary>
	/// Each value selects one localized speech key in GetSpeakScriptByState, made of the class
	/// name, an underscore and the value's name.
	/// </summary>
	public enum MarketState
	{
		SpeakNew,
		SpeakNormal,
		FriendShipUp,
		FriendShipDown,
		SpeakRare,
		SpeakSoldOut
	}

	private BlackMarketUIItemList mBlackMarketItemList;

	private BlackMarketTimer mBlackMarketTimer;

	private SpriteText mHighTimeText;

	/// <summary>
	/// Set when a list request is sent and cleared when its response arrives, whether it succeeded
	/// or not, or when the timer is restarted or stopped; while it is true, MarketRefresh_Logic
	/// sends nothing.
	/// </summary>
	private bool requestedRefreshPacket;

	/// <summary>
	/// Here it holds the BACK_BLACK child of the modeless popup root, which is shown while the
	/// market is open and hidden at teardown.
	/// </summary>
	private Transform SPECIAL_SKILL_INFO_WND;

	private MarketState currMarketState;

	private SpriteText mMarketSpeakText;

	private Animation mMarketAnim;

	private Animation mSpeakBoxAnim;

	/// <summary>
	/// Created on first use in OnReset_Down and reused after that, so every not-enough-gems prompt
	/// receives the same delegate.
	/// </summary>
	private static Action onConfirm_GoMagicShop;
	public BlackMarketPopupState()
		: base()
	{
	}

	/// <summary>
	/// Writes into the registered sub-state object rather than a new instance, so the chosen type
	/// is already stored when setup builds the bubble text.
	/// </summary>
	public static void InitPopupState(MarketState first_call_script_type)
	{
		(Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI) as BlackMarketPopupState).currMarketState = first_call_script_type;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BLACK_MARKET_UI);
	}

	/// <summary>
	/// The type is stored even before the bubble text has been found; in that case only the field
	/// changes, and setup later reads the stored value.
	/// </summary>
	public void SetSpeakType(MarketState newState)
	{
		this.currMarketState = newState;
		if (this.mMarketSpeakText == null)
		{
			return;
		}
		Util.SetLocalize(this.mMarketSpeakText, this.GetSpeakScriptByState(), new object[0]);
	}

	/// <summary>
	/// Enables both placements, hooks up the close and reset buttons, shows the reset cost from
	/// general data, fills the goods list, starts the countdown on the time label and sets the
	/// speech text.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		this.isCustomIndexingPanel = true;
		this.contents.transform.FindChild("BlackMarketListPlacement").gameObject.SetActive(true);
		this.contents.transform.FindChild("BubblePlacement").gameObject.SetActive(true);
		UIButton component = this.contents.transform.FindChild("BlackMarketListPlacement/GoodsList/00CloseButton").gameObject.GetComponent<UIButton>();
		GameUI.SetMethodUIControls(component, "CloseBlackMarketButton");
		Util.SetLocalize(this.contents.transform, "BlackMarketListPlacement/GoodsList/01Frame/02ResetFrame/Button/GemStone/GemStone_NumberText", TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, GeneralData.GetGeneralData().blackMarketInfo.reset_cost_amount, 0, 0));
		Util.SetLocalize(this.contents.transform, "BlackMarketListPlacement/GoodsList/01Frame/02ResetFrame/Button/Text_Reset", "Common_Refresh", new object[0]);
		UIButton uIButton = null;
		uIButton = this.contents.transform.FindChild("BlackMarketListPlacement/GoodsList/01Frame/02ResetFrame/Button").GetComponent<UIButton>();
		uIButton.SetInputDelegate(new EZInputDelegate(this.OnReset_Down));
		this.mBlackMarketItemList = this.contents.transform.FindChild("BlackMarketListPlacement/GoodsList/02GoodsList").GetComponent<BlackMarketUIItemList>();
		// The list receives its back reference to this popup before it is filled.
		this.mBlackMarketItemList.BASE_POPUP = this;
		this.SetCommonItems();
		this.mBlackMarketItemList.InitPopupList();
		this.mHighTimeText = this.contents.transform.FindChild("BlackMarketListPlacement/GoodsList/01Frame/02ResetFrame/Text_Time").GetComponent<SpriteText>();
		// Depends on mBlackMarketTimer having been set by SetBlackMarketTimer; it also clears
		// requestedRefreshPacket.
		this.NewStartTimer();
		this.SPECIAL_SKILL_INFO_WND = GameUI.uiModelessPopupUIs.transform.FindChild("BACK_BLACK");
		this.SPECIAL_SKILL_INFO_WND.gameObject.SetActive(true);
		this.mMarketSpeakText = this.contents.transform.FindChild("BubblePlacement/BubbleTalk/Text").GetComponent<SpriteText>();
		Util.SetLocalize(this.mMarketSpeakText, this.GetSpeakScriptByState(), new object[0]);
		this.mSpeakBoxAnim = this.contents.transform.FindChild("BubblePlacement/BubbleTalk").animation;
		this.mMarketAnim = this.contents.transform.FindChild("BubblePlacement/BlackMarket_Npc").animation;
		// Until the black market tutorial is cleared, the entry animation is not started here.
		if (!TutorialManager.IsTutorialCleared(TutorialManager.TutorialType.BlackMarket))
		{
			return;
		}
		// checkRepeat is false, so the entry clips play even if the NPC clip already names an open
		// clip.
		this.ActiveAnimation(true, false);
	}

	/// <summary>
	/// Only the fixed title and time-label texts are set here; the speech text depends on
	/// currMarketState and is set elsewhere.
	/// </summary>
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(this.contents.transform, "BlackMarketListPlacement/GoodsList/01Frame/00Title/Text", "BlackMarketPopupState_Title", new object[0]);
		Util.SetLocalize(this.contents.transform, "BlackMarketListPlacement/GoodsList/01Frame/02ResetFrame/Text_Title", "BlackMarketPopupState_TimeText", new object[0]);
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(true);
		GameUI.SetVisibleInfoUI(true, false);
		this.SPECIAL_SKILL_INFO_WND.gameObject.SetActive(true);
	}

	/// <summary>
	/// Guarded because the list is only assigned during setup.
	/// </summary>
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (this.mBlackMarketItemList != null)
		{
			this.mBlackMarketItemList.SetKeyTouchProcess();
		}
	}

	/// <summary>
	/// MarketRefresh_Logic sends at most one refresh while a request is pending.
	/// </summary>
	public override void __n084fed08b978af4d7d196a74()
	{
		this.MarketRefresh_Logic();
	}

	/// <summary>
	/// Stopping the timer also clears the pending-request flag; the list placement is hidden, but
	/// the bubble placement is left as it is.
	/// </summary>
	public override void __ne52d9c508c502347344d8c07()
	{
		this.StopTimer();
		this.mBlackMarketItemList.UnsetItemList();
		this.SPECIAL_SKILL_INFO_WND.gameObject.SetActive(false);
		this.contents.transform.FindChild("BlackMarketListPlacement").gameObject.SetActive(false);
	}

	/// <summary>
	/// Any value outside the six enum members yields an empty string.
	/// </summary>
	private string GetSpeakScriptByState()
	{
		string result;
		switch (this.currMarketState)
		{
		case MarketState.SpeakNew:
			result = "BlackMarketPopupState_SpeakNew";
			break;
		case MarketState.SpeakNormal:
			result = "BlackMarketPopupState_SpeakNormal";
			break;
		case MarketState.FriendShipUp:
			result = "BlackMarketPopupState_FriendShipUp";
			break;
		case MarketState.FriendShipDown:
			result = "BlackMarketPopupState_FriendShipDown";
			break;
		case MarketState.SpeakRare:
			result = "BlackMarketPopupState_SpeakRare";
			break;
		case MarketState.SpeakSoldOut:
			result = "BlackMarketPopupState_SpeakSoldOut";
			break;
		default:
			result = string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// Takes the timer component from paramObj and hides its two placements; setup later re-enables
	/// placements with the same names under contents.
	/// </summary>
	public void SetBlackMarketTimer(Transform paramObj)
	{
		this.mBlackMarketTimer = paramObj.gameObject.GetComponent<BlackMarketTimer>();
		paramObj.FindChild("BlackMarketListPlacement").gameObject.SetActive(false);
		paramObj.FindChild("BubblePlacement").gameObject.SetActive(false);
	}

	private void GotoShop_MagicStoneTap(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		this.mBlackMarketItemList.UnsetItemList();
		GameUI.Instance.CloseBlackMarketButton();
	}

	/// <summary>
	/// Acts on taps only. With a reset cost of 50 and 30 crystals, the two-button notice opens and
	/// the delegate passed to it opens the magic stone shop; with exactly 50 or more crystals, the
	/// refresh request popup shows the cost and its callback sends the list request.
	/// </summary>
	private void OnReset_Down(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		int reset_cost_amount = GeneralData.GetGeneralData().blackMarketInfo.reset_cost_amount;
		if (UserStat.MyStat.Crystal < reset_cost_amount)
		{
			string in_textId_t = "Common_Notice";
			string in_textId_m = "Common_GuideNeedGemStone";
			string in_in_textId_f = "Common_No";
			string in_in_textId_c = "Common_Yes";
			if (BlackMarketPopupState.onConfirm_GoMagicShop == null)
			{
				BlackMarketPopupState.onConfirm_GoMagicShop = new Action(BlackMarketPopupState.OpenMagicStoneShop);
			}
			GameUI.OpenMessageTwoButtonPopupWithTextID(in_textId_t, in_textId_m, in_in_textId_f, in_in_textId_c, BlackMarketPopupState.onConfirm_GoMagicShop, null);
		}
		else
		{
			RefreshRequestPopupState.ShowRefreshRequestPopup(GarsaTo.TWGoodsType.Type.MAGIC_STONE, reset_cost_amount, delegate
			{
				this.SendStartMarket();
			});
		}
	}

	/// <summary>
	/// Runs at setup and again after each successful list response to rebuild the rows from
	/// contents.
	/// </summary>
	public void SetCommonItems()
	{
		this.mBlackMarketItemList.SetItemList(this.contents.transform);
	}

	/// <summary>
	/// Sends the list request with 1 and routes the response to OnResult_StartMarket; the flag set
	/// afterwards blocks timer refreshes until that response arrives.
	/// </summary>
	public void SendStartMarket()
	{
		TWNetResult.SuccessCallbackMethod successDel = new TWNetResult.SuccessCallbackMethod(this.OnResult_StartMarket);
		TWNetwork.RequestPacket("TWReqMarketBlackMarketList", new object[]
		{
			1
		}).callback_DealWithResp = successDel;
		this.requestedRefreshPacket = true;
	}

	/// <summary>
	/// Sends the same request with 0, and its handler reports no achievement progress.
	/// </summary>
	public void SEND_GAME_is_RefreshMarket()
	{
		TWNetResult.SuccessCallbackMethod successDel = new TWNetResult.SuccessCallbackMethod(this.OnResult_RefreshMarket);
		TWNetwork.RequestPacket("TWReqMarketBlackMarketList", new object[]
		{
			0
		}).callback_DealWithResp = successDel;
		this.requestedRefreshPacket = true;
	}

	/// <summary>
	/// Binds the countdown to mHighTimeText and restarts it; clearing the flag lets
	/// MarketRefresh_Logic send again.
	/// </summary>
	public void NewStartTimer()
	{
		this.mBlackMarketTimer.SetShow(true, this.mHighTimeText);
		this.mBlackMarketTimer.StartRemainTimer();
		this.requestedRefreshPacket = false;
	}

	/// <summary>
	/// Hides the countdown and clears the flag, so a response that is still outstanding no longer
	/// blocks a later refresh.
	/// </summary>
	public void StopTimer()
	{
		this.mBlackMarketTimer.SetShow(false, null);
		this.requestedRefreshPacket = false;
	}

	public BlackMarketTimer GetTimer()
	{
		if (this.mBlackMarketTimer == null)
		{
			this.NewStartTimer();
		}
		return this.mBlackMarketTimer;
	}

	/// <summary>
	/// A refresh is sent only when a timer exists, no request is pending and the timer's
	/// CheckRefresh returns true.
	/// </summary>
	public void MarketRefresh_Logic()
	{
		if (this.mBlackMarketTimer == null)
		{
			return;
		}
		if (!this.requestedRefreshPacket)
		{
			if (this.mBlackMarketTimer.CheckRefresh())
			{
				this.SEND_GAME_is_RefreshMarket();
			}
		}
	}

	/// <summary>
	/// Does nothing unless both Animation components were found. Opening sets the default clips and
	/// queues the NPC entry clip followed by its idle clip; closing plays the off clip.
	/// </summary>
	public void ActiveAnimation(bool bOpen, bool checkRepeat = true)
	{
		if (this.mMarketAnim == null)
		{
			return;
		}
		if (this.mSpeakBoxAnim == null)
		{
			return;
		}
		if (bOpen)
		{
			if (checkRepeat)
			{
				// After an open call the NPC default clip stays BlackMarketNpc, so with
				// checkRepeat a repeated open returns here; the idle clip name is checked as well.
				if (this.mMarketAnim.clip.name == "BlackMarketNpc" || this.mMarketAnim.clip.name == "BlackMarketNpc_Idle_default")
				{
					return;
				}
			}
			this.mMarketAnim.clip = this.mMarketAnim.GetClip("BlackMarketNpc");
			this.mSpeakBoxAnim.clip = this.mSpeakBoxAnim.GetClip("BubbleTalk");
			AnimationState animationState = this.mMarketAnim.PlayQueued("BlackMarketNpc");
			AnimationState animationState2 = this.mMarketAnim.PlayQueued("BlackMarketNpc_Idle_default");
		}
		else
		{
			if (checkRepeat)
			{
				if (this.mMarketAnim.clip.name == "BlackMarketNpc_Off")
				{
					return;
				}
			}
			this.mMarketAnim.clip = this.mMarketAnim.GetClip("BlackMarketNpc_Off");
			this.mSpeakBoxAnim.clip = this.mSpeakBoxAnim.GetClip("BubbleTalk_Off");
			bool flag = this.mMarketAnim.Play("BlackMarketNpc_Off");
		}
		// Plays the bubble's default clip, which was set above to BubbleTalk or BubbleTalk_Off.
		bool flag2 = this.mSpeakBoxAnim.Play();
	}

	private static void OpenMagicStoneShop()
	{
		GameUI.Instance.OpenShop_MagicStoneTap_Button();
	}

	/// <summary>
	/// On success it reports one black market achievement step, rebuilds the list, restarts the
	/// countdown and switches the bubble to SpeakNew; the flag is cleared on failure too, so a
	/// failed request does not block later refreshes.
	/// </summary>
	private void OnResult_StartMarket(TWNetResult result)
	{
		if (result.ReceivedPacketSucceeded)
		{
			AchievementManager.ReceiveAchievementRequest(GarsaTo.Achievement.PURPOSE_TYPE.BLACKMARKET, 1);
			this.mBlackMarketItemList.Refresh();
			this.mBlackMarketItemList.SetItemList(this.contents.transform);
			if (this.mBlackMarketTimer != null)
			{
				this.mBlackMarketTimer.StartRemainTimer();
			}
			this.SetSpeakType(MarketState.SpeakNew);
		}
		this.requestedRefreshPacket = false;
	}

	/// <summary>
	/// Does the same as OnResult_StartMarket on success, without the achievement report.
	/// </summary>
	private void OnResult_RefreshMarket(TWNetResult result)
	{
		if (result.ReceivedPacketSucceeded)
		{
			this.mBlackMarketItemList.Refresh();
			this.mBlackMarketItemList.SetItemList(this.contents.transform);
			if (this.mBlackMarketTimer != null)
			{
				this.mBlackMarketTimer.StartRemainTimer();
			}
			this.SetSpeakType(MarketState.SpeakNew);
		}
		this.requestedRefreshPacket = false;
	}
}
