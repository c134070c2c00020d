/*
 * Shows a jewel's detail popup and runs caller-supplied callbacks when it closes. Open stores the
 * jewel, position and callbacks on the state object from Game.GetSubGSO before pushing it, so they
 * are in place before the state's own setup runs. OnDestroyPopup detaches the with-equip handler
 * from Ok, Cancel and the background button and the without-equip handler from Buy.
 */
using UnityEngine;

public class JewelInfoPopupState : PopupState
{
	public delegate void CloseAction();

	private const float m_fScreenSpacePopupX = 135f;

	private TWJewelInstance m_PopupEquipment;

	/// <summary>
	/// Stored by Open; both overloads overwrite it on each call.
	/// </summary>
	private PopupState.PopupPosition m_Position = PopupState.PopupPosition.MouseClickPoint;

	private bool m_bIsNotDeckEquip;

	private UIButton m_btnEquip;

	private UIButton m_btnSale;

	private UIButton m_btnUnEquip;

	private Vector3 m_vScreenPoint = Vector3.zero;

	private CloseAction m_OnCloseWithEquipAction;

	private CloseAction m_OnCloseWithoutEquipAction;

	public static void Open(TWJewelInstance equip, PopupState.PopupPosition pos = PopupState.PopupPosition.MouseClickPoint, CloseAction InOnCloseWithEquipAction = null, CloseAction InOnCloseWithoutEquipAction = null)
	{
		JewelInfoPopupState jewelInfoPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI) as JewelInfoPopupState;
		jewelInfoPopupState.m_PopupEquipment = equip;
		jewelInfoPopupState.m_Position = pos;
		jewelInfoPopupState.m_OnCloseWithEquipAction = InOnCloseWithEquipAction;
		jewelInfoPopupState.m_OnCloseWithoutEquipAction = InOnCloseWithoutEquipAction;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI);
	}

	/// <summary>
	/// A three-argument call binds to this overload rather than the defaulted one, and it clears
	/// the without-equip callback left by an earlier Open.
	/// </summary>
	public static void Open(TWJewelInstance equip, PopupState.PopupPosition pos, CloseAction InOnCloseWithEquipAction)
	{
		JewelInfoPopupState jewelInfoPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI) as JewelInfoPopupState;
		jewelInfoPopupState.m_PopupEquipment = equip;
		jewelInfoPopupState.m_Position = pos;
		jewelInfoPopupState.m_OnCloseWithoutEquipAction = null;
		jewelInfoPopupState.m_OnCloseWithEquipAction = InOnCloseWithEquipAction;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_INFO_UI);
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		Util.SetLocalize(contents.transform, "Popup/03Button_Buy/Text", "Common_Buy", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/04Button_Cancel/Text", "Common_Close", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/05Button_Ok/Text", "Common_Confirm", new object[0]);
	}

	public override void OnDestroyPopup()
	{
		ItemIcon component = contents.transform.Find("Popup/01Icon/EquipFrame").GetComponent<ItemIcon>();
		component.Clear();
		component.ReleaseObject();
		Transform transform = contents.transform;
		UIButton component2 = transform.Find("Popup/05Button_Ok").GetComponent<UIButton>();
		component2.RemoveInputDelegate(CallBackOnCloseWithEquipAction);
		component2 = transform.Find("Popup/BACK_CLICK").GetComponent<UIButton>();
		component2.RemoveInputDelegate(CallBackOnCloseWithEquipAction);
		UIButton component3 = transform.Find("Popup/04Button_Cancel").GetComponent<UIButton>();
		component3.RemoveInputDelegate(CallBackOnCloseWithEquipAction);
		UIButton component4 = transform.Find("Popup/03Button_Buy").GetComponent<UIButton>();
		component4.RemoveInputDelegate(CallBackOnCloseWithoutEquipAction);
		EZScreenPlacement component5 = contents.GetComponent<EZScreenPlacement>();
		component5.enabled = false;
	}

	public override void __n4d7b3ef7300acf70c892d832()
	{
		// Restores the play GUI only when the jewel management UI is stacked and exactly two sub
		// states are on the stack.
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI) && Game.CountSubGameStateStack == 2)
		{
			GameUI.SetActiveGUI_ON_PLAY_STATE(true);
			GameUI.SetVisibleInfoUI(true, false);
		}
	}

	private void CallBackOnCloseWithEquipAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (m_OnCloseWithEquipAction != null)
		{
			// The callback runs before the pop, while this popup is still on the stack.
			m_OnCloseWithEquipAction();
		}
		Game.PopSubGameState(false);
	}

	private void CallBackOnCloseWithoutEquipAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		if (m_OnCloseWithoutEquipAction != null)
		{
			// Unlike the with-equip path, this one does not pop the state, so the popup stays open
			// after the callback.
			m_OnCloseWithoutEquipAction();
		}
	}
}
