/*
 * Shows a popup with the reason and remaining time of an account block. The only exits it offers
 * are logging out or opening a one-on-one inquiry. ShowLoginPopup waits in a coroutine until the
 * logout sequence is over, then pushes the block-info substate. One override clears network work
 * and hooks both buttons, and another removes those hooks. Labels come from the first entry of
 * PlayerInfo.BlockAccountInfoList.
 */
using System;
using System.Collections;
using UnityEngine;

public class BlockAccountInfoPopupState : PopupState
{
	private const int HIVE_POST_BLACKLIST_ADD_ERROR = 100;
	
	public BlockAccountInfoPopupState() {}
	
	public static void ShowLoginPopup()
	{
		// The method is static, so Game.instance hosts the coroutine.
		Game.instance.StartCoroutine(ShowLoginPopupCo());
	}
	
	private static IEnumerator ShowLoginPopupCo()
	{
		// This polls once per frame, so the substate is pushed only after the game state has left
		// GAMESTATE_LOGOUT_SEQ.
		while (Game.GameState == Game.GAME_STATE.GAMESTATE_LOGOUT_SEQ)
			yield return new WaitForEndOfFrame();
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BLOCK_ACCOUNT_INFO);
	}
	
	public override void __n4bf5122f344554c53bde2ebb()
	{
		hasEntered = true;
		
		// Pending queued packets are dropped and TWNetwork's running coroutines are stopped while
		// this popup is shown.
		TWNetwork.PacketQueue.Clear();
		TWNetwork.Instance.StopAllCoroutines();
		
		// confirm button
		UIButton btnConfirm = contents.transform.Find("Popup/Confirm_Button").GetComponent<UIButton>();
		btnConfirm.SetInputDelegate(OnInputConfirm);
		
		// 1:1 문의하기 버튼
		UIButton btn1On1 = contents.transform.Find("Popup/OneOnOne_Button").GetComponent<UIButton>();
		btn1On1.SetInputDelegate(OnInput1On1);
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		SpriteText labelTitle = contents.transform.Find("Popup/Text_Title").GetComponent<SpriteText>();
		labelTitle.Text = TitleText.GetText("BlockAccountInfoPopupState_popupTitle");
		SpriteText label1 = contents.transform.Find("Popup/Label_BlockReason").GetComponent<SpriteText>();
		label1.Text = TitleText.GetText("BlockAccountInfoPopupState_labelBlockReason");
		SpriteText label2 = contents.transform.Find("Popup/Label_BlockTime").GetComponent<SpriteText>();
		label2.Text = TitleText.GetText("BlockAccountInfoPopupState_labelBlockTime");
		
		SpriteText confirmBtnText = contents.transform.Find("Popup/Confirm_Button/Text_YES").GetComponent<SpriteText>();
		confirmBtnText.Text = TitleText.GetText("txt_confirm");
		SpriteText cancelBtnText = contents.transform.Find("Popup/OneOnOne_Button/Text_NO").GetComponent<SpriteText>();
		cancelBtnText.Text = TitleText.GetText("OptionInfoPopupState_CS");
		
		// With no block entry, only the fixed captions are set, and the ID, reason and time labels
		// keep whatever text they had.
		if (0 == PlayerInfo.BlockAccountInfoList.Count)
			return;
		
		BlockAccountInfo blockAccount = PlayerInfo.BlockAccountInfoList[0];
		
		SpriteText labelHiveID = contents.transform.Find("Popup/Text_HiveID").GetComponent<SpriteText>();
		labelHiveID.Text = PlayerInfo.current.hiveID;
		
		SpriteText labelReason = contents.transform.Find("Popup/Text_BlockReason").GetComponent<SpriteText>();
		labelReason.Text = blockAccount.GetBlockReasonString();
		
		SpriteText labelTime = contents.transform.Find("Popup/Text_BlockTime").GetComponent<SpriteText>();
		// Remaining time is the end time minus the estimated server time. For example, an end of
		// 1000 and a now of 400 gives 600, which Util.GetTimeString formats. A negative value
		// clears the label, and 8640000 or more shows the persistent-block text.
		long blockTime = blockAccount.BlockEndTime - TWNetwork.EstimatedCurrentServerTime;
		if (blockTime < 0)
		{
			labelTime.Text = string.Empty;
		}
		else if (blockTime >= 8640000L)
		{
			labelTime.Text = TitleText.GetText("BlockAccountInfoPopupState_persistentBlock");
		}
		else
		{
			labelTime.Text = Util.GetTimeString(blockTime, true);
		}
	}
	
	/// <summary>
	/// This refreshes only the time label, using the same three-way rule, so repeated calls track
	/// the estimated server time.
	/// </summary>
	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (0 == PlayerInfo.BlockAccountInfoList.Count)
			return;

		BlockAccountInfo blockAccount = PlayerInfo.BlockAccountInfoList[0];
		
		SpriteText labelTime = contents.transform.Find("Popup/Text_BlockTime").GetComponent<SpriteText>();
		long blockTime = blockAccount.BlockEndTime - TWNetwork.EstimatedCurrentServerTime;
		if (blockTime < 0)
		{
			labelTime.Text = string.Empty;
		}
		else if (blockTime >= 8640000L)
		{
			labelTime.Text = TitleText.GetText("BlockAccountInfoPopupState_persistentBlock");
		}
		else
		{
			labelTime.Text = Util.GetTimeString(blockTime, true);
		}
	}
	
	public override void __ne52d9c508c502347344d8c07()
	{
		// These are the delegates added in __n4bf5122f344554c53bde2ebb; removing them detaches the
		// handlers from the buttons.
		UIButton btnConfirm = contents.transform.Find("Popup/Confirm_Button").GetComponent<UIButton>();
		btnConfirm.RemoveInputDelegate(OnInputConfirm);

		UIButton btn1On1 = contents.transform.Find("Popup/OneOnOne_Button").GetComponent<UIButton>();
		btn1On1.RemoveInputDelegate(OnInput1On1);
	}

	void OnInputConfirm(ref POINTER_INFO ptr)
	{
		// Only a tap acts; other pointer events are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// The substate is popped before the logout sequence starts.
		Game.PopSubGameState(false);
		Game.LogoutSeq(false, true);
	}
	
	void OnInput1On1(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// Unlike confirm, this handler neither pops the substate nor logs out.
		HubManager.OneOnOneInquiry();
	}
}
