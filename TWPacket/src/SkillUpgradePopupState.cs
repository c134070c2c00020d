/*
 * Shows a yes/no popup about upgrading one unit's skill with another. Open fills the shared
 * sub-state object and pushes it, and __n4bf5122f344554c53bde2ebb hooks the two buttons. Yes runs
 * the stored callback and then pops the popup, while No only pops it.
 */
using UnityEngine;


public partial class SkillUpgradePopupState : PopupState
{
    private Transform trPopup = null;

	private TWUnitInstance UnitInst1;
	private TWUnitInstance UnitInst2;

    private System.Action callback = null;

    /// <summary>
    /// Asks to upgrade unit1's skill with unit2; callback runs on Yes.
    /// </summary>
    public static void Open(TWUnitInstance unit1, TWUnitInstance unit2, System.Action callback)
    {
        // GetSubGSO returns the one object kept for this sub-state, so its fields are overwritten
        // here before PushSubGameState and each opening replaces the units and callback left by
        // the previous one.
        SkillUpgradePopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_POPUP) as SkillUpgradePopupState;
        state.UnitInst1 = unit1;
        state.UnitInst2 = unit2;
        state.callback = callback;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SKILL_UPGRADE_POPUP);
    }
    public override void __n4bf5122f344554c53bde2ebb()
    {
        _isPopupSubState = true;
        // trPopup caches contents.transform, and both button lookups below are paths relative to
        // it.
        trPopup = contents.transform;

        UIButton btn = null;

        btn = trPopup.Find("Popup/BT01_Yes").GetComponent<UIButton>();
        btn.SetInputDelegate(OnClick_BtnYes);

        btn = trPopup.Find("Popup/BT01_No").GetComponent<UIButton>();
        btn.SetInputDelegate(OnClick_BtnNo);
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Popup/Text_Title", "SkillUpgradePopupState_SkillUpgrade", new object[0]);

        Util.SetLocalize(contents.transform, "Popup/BT01_No/Text_NO", "Common_Cancel", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/BT01_Yes/Text_YES", "Common_DoingPowerUp", new object[0]);
	}
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }
    public override void __n084fed08b978af4d7d196a74()
    {
    }
    public override void __ne52d9c508c502347344d8c07()
    {
        // Clears callback. OnClick_BtnYes invokes callback without a null check, so a Yes tap
        // needs the callback that Open supplied for the current opening.
        callback = null;
    }
	private void OnClick_BtnNo(ref POINTER_INFO ptr)
	{
		// Only a TAP event acts; every other pointer event reaching this delegate is ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}
	
	private void OnClick_BtnYes()
	{
        // The callback runs before PopSubGameState, so it executes while this popup is still
        // pushed.
        callback();
		Game.PopSubGameState(false);
	}

	private void OnClick_BtnYes(ref POINTER_INFO ptr)
	{
		// Same tap filter as the No button; the parameterless overload does the work.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		OnClick_BtnYes();
	}
}
