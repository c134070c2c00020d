/*
 * Asks the player to confirm a hero transcend. Open writes both heroes and the action onto the
 * registered transcend substate object, not onto the instance it is called on, and then pushes
 * that state. The popup start shows hero1's icon and its max level now and raised by 2, and wires
 * yes and no. Yes runs the action, possibly after a destroy confirmation; no only closes.
 */
using System;

public class TranscendPopupState : PopupState
{
	private TWUnitInstance hero1;

	private TWUnitInstance hero2;

	private UnitIcon unitIcon1;

	private Action action_;

	public override void __n4bf5122f344554c53bde2ebb()
	{
		actionPerFrame = true;
		unitIcon1 = contents.transform.Find("Popup867x428/HeroFrame/HeroFrame01").GetComponent<UnitIcon>();
		unitIcon1.SetUnit(hero1);
		unitIcon1.SetSize(158f, 158f);
		Util.SetLocalize(contents.transform, "Popup867x428/InfoText/Level_Now", $"Max Lv {hero1.unit_max_lv}");
		// With max level 60 the two texts read Max Lv 60 and Max Lv 62.
		Util.SetLocalize(contents.transform, "Popup867x428/InfoText/Level_Next", $"Max Lv {hero1.unit_max_lv + 2}");
		UIButton uIButton = null;
		uIButton = contents.transform.Find("Popup867x428/BT02_YES").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnYes);
		uIButton = contents.transform.Find("Popup867x428/BT01_NO").GetComponent<UIButton>();
		uIButton.SetInputDelegate(OnCancel);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x428/BT02_YES/Text_YES", "Common_DoTranscend", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/BT01_NO/Text_NO", "Common_Cancel", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/01Title/Text_Title", "Common_HeroTranscend", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x428/InfoText/Text_Info", "TranscendPopupState_TranscendDetail", new object[0]);
	}

	public override void OnDestroyPopup()
	{
		UIButton uIButton = null;
		uIButton = contents.transform.Find("Popup867x428/BT02_YES").GetComponent<UIButton>();
		uIButton.RemoveInputDelegate(OnYes);
		uIButton = contents.transform.Find("Popup867x428/BT01_NO").GetComponent<UIButton>();
		uIButton.RemoveInputDelegate(OnCancel);
		unitIcon1.Clear();
		unitIcon1.ReleaseObject();
		// Clearing the action means a reopened popup needs Open to supply a new one.
		action_ = null;
	}

	public void Open(TWUnitInstance hero1, TWUnitInstance hero2, Action action_)
	{
		// The fields are set on the object Game returns for the substate, so they are in place
		// before the push starts the popup.
		TranscendPopupState transcendPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TRANSCEND_POPUP) as TranscendPopupState;
		transcendPopupState.hero1 = hero1;
		transcendPopupState.hero2 = hero2;
		transcendPopupState.action_ = action_;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_TRANSCEND_POPUP);
	}

	/// <summary>
	/// When hero2 needs a destroy confirmation, the action waits for that popup, which calls back
	/// the parameterless OnYes; the cost comes from hero1's break count. In both paths the action runs
	/// before this popup is popped.
	/// </summary>
	private void OnYes(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (!UnitDestroyPopupState.NeedsConfirm(hero2))
			{
				action_();
				Game.PopSubGameState();
				return;
			}
			UnitDestroyPopupState.ShowPopup(hero2, UnitDestroyPopupState.DestroyType.Transcent, GeneralData.GetUnitBreakoutCost(hero1.breakout_cnt), OnYes);
		}
	}

	private void OnCancel(ref POINTER_INFO ptr)
	{
		// Closes without running the action.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Game.PopSubGameState();
		}
	}

	private void OnYes()
	{
		action_();
		Game.PopSubGameState();
	}
}
