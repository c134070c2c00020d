/*
 * Confirms a hero power-up before it is paid for. ShowPopup pushes the power-up sub-state, stores
 * the source and target units and the callback, prints the cost and places an icon of the target
 * unit inside the hero frame. A tap on YES runs the callback and pops the state, unless
 * UnitDestroyPopupState asks for a second confirmation, in which case the parameterless
 * DecideYesNo runs it later. A tap on NO only pops the state. ShowPopup relies on itemImage, which
 * only __n4bf5122f344554c53bde2ebb assigns.
 */
using UnityEngine;
using System;


public class PowerUpPopupState : PopupState
{
	Transform popup;

	SpriteRoot itemImage;
	UnitIcon unit;

	System.Action callback;
	TWUnitInstance unitInstance;
	TWUnitInstance targetUnitInstance;

	int cost;

	public override void __n4bf5122f344554c53bde2ebb ()
	{
		this.isLoadedAllContents = true;
		
		popup = contents.transform;	

		// The frame the unit icon is parented to and scaled against in ShowPopup.
		itemImage = popup.Find("HeroFrame/HeroFrame01").GetComponent<SpriteRoot>();
		
		UIButton yesButton = null;
		yesButton = popup.Find("BT02_YES").GetComponent<UIButton>();
		yesButton.SetInputDelegate(DecideYesNo);

		// The same local is reused for the NO button, which gets its own handler.
		yesButton = popup.Find("BT01_NO").GetComponent<UIButton>();
		yesButton.SetInputDelegate(DecideYesNo2);		
	}

	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{
		Util.SetLocalize(contents.transform, "01Title/Text_Title", "Common_HeroPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "InfoText/Text_Sale", "PowerUpPopupState_CostOfPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "InfoText/Text_Really", "PowerUpPopupState_AskHeroPowerUpConfirm", new object[0]);
		Util.SetLocalize(contents.transform, "Text_YES", "Common_DoingPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "Text_NO", "Common_Cancel", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{
	}

	public override void __ne52d9c508c502347344d8c07 ()
	{
	}

	public override void OnDestroyPopup ()
	{
		if(unit != null)
		{
			unit.ReleaseObject();
			GameObject.DestroyImmediate(unit.gameObject);
		}
		unit = null;
		itemImage = null;
		callback = null;
	}

	public void ShowPopup(TWUnitInstance _unitInstnace, TWUnitInstance _targetUnitInstance, int _cost, System.Action _callback)
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_POWERUP_POPUP);

		unitInstance = _unitInstnace;
		targetUnitInstance = _targetUnitInstance;
		
		callback = _callback;

		Util.SetLocalize(contents.transform, "InfoText/Text_Money", _cost.ToString());

		// The icon is created once and reused on later showings through SetUnit; OnDestroyPopup
		// releases and destroys it.
		if(unit == null)
		{
			unit = UnitIcon.Create(_targetUnitInstance);
		}
		else
		{
			unit.SetUnit(_targetUnitInstance);
		}
		
		SpriteRoot GradeSpriteRoot = unit.UnitSprite.GetComponent<SpriteRoot>();
		unit.transform.parent = itemImage.transform;
		unit.transform.localPosition = new Vector3(0f, 0f, -1f);
		// Scales the icon so its sprite fills the frame: a 120x120 frame over a 60x80 sprite gives
		// a scale of (2, 1.5, 1).
		unit.transform.localScale = new Vector3(itemImage.width / GradeSpriteRoot.width, itemImage.height /
		                                        GradeSpriteRoot.height, 1f); 
	}

	public void DecideYesNo(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)	return;

		// When the unit carries awaken units, the unit-destroy popup is shown with the parameterless
		// DecideYesNo passed as its continuation, so the callback is not run here.
		if (UnitDestroyPopupState.NeedsConfirm(targetUnitInstance) == false)
		{
			callback();		
			// The callback runs before the state is popped.
			Game.PopSubGameState(false);
		}
		else
		{
			// The cost shown by the destroy popup is computed from unitInstance's rsc_id and
			// level, not taken from the cost given to ShowPopup.
			UnitDestroyPopupState.ShowPopup(targetUnitInstance, UnitDestroyPopupState.DestroyType.PowerUp, GeneralData.GetUnitPowerupCost(unitInstance.rsc_id, unitInstance.level), DecideYesNo);
		}
	}

	void DecideYesNo2(ref POINTER_INFO ptr)
	{
		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)		return;
		
		Game.PopSubGameState(false);
	}

	/// <summary>
	/// Continuation passed to the destroy popup; it does what the YES tap does when no confirmation
	/// is needed.
	/// </summary>
	void DecideYesNo()
	{
		callback();
		Game.PopSubGameState(false);
	}
}
