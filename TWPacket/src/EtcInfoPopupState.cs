/*
 * Shows a popup with an item's icon and name, with one of three button sets, and reports clicks
 * through two callbacks the caller supplies. Each static Push method looks up the registered
 * sub-state object and calls ResetData on it. It then stores the subject, position, button type,
 * callbacks and mouse-held lock, and finally pushes the sub-state. The overridden hooks read those
 * fields: one builds and wires the UI, one localizes the labels and OnDestroyPopup removes the
 * wiring. The two click handlers run the callbacks, and only the close handler pops the state.
 */
using UnityEngine;
using System;

using GarsaTo;

public class EtcInfoPopupState : PopupState
{
    private const float WARNING_DURATION = 135.0f;

    public delegate void CloseAction();

    /// <summary>
    /// Picks the button set; note that OK selects the Summon button, while the 05Button_Ok object
    /// is shown only for NONE.
    /// </summary>
    enum Btn_Type
    {
        NONE,
        BUY,
        OK
    }



    /// <summary>
    /// Subject of the popup: each push overload sets one of these (goodsType together with
    /// goodsNumber) and relies on ResetData having cleared any left from an earlier push.
    /// </summary>
    TWElementSO commonData;
    UnitFragment unitFragment;
    BoostItem boostItem;
    TWGoodsType.Type goodsType;
    int goodsNumber;

    /// <summary>
    /// Center and Left have their own layout; any other value gets the right-hand layout.
    /// </summary>
    PopupState.PopupPosition position;

    /// <summary>
    /// True when the mouse button was already down at push time; the first TAP reaching either
    /// click handler then only clears it, so a press held while the popup opened can't also act on
    /// a button.
    /// </summary>
    bool twUpdateLock;

    Vector3 enablePopupPosition = Vector3.zero;

    Btn_Type btnType;

    UIButton question_btn_cancel;
    UIButton question_btn_yes;
    UIButton question_btn_close;
    UIButton question_btn_buy_ok;
    UIButton question_button_summon;
    SpriteText tw_needgold_value_text;
    SpriteText tw_ownedgold_value_text;
    SpriteText tw_numberbox_value_text;

    /// <summary>
    /// Either may be null; each handler checks before calling.
    /// </summary>
    CloseAction onClickCloseAction;
    CloseAction onClickOkBuyAction;

    public static void PushEtcInfoPopupState(
        TWElementSO _commonData,
        PopupPosition _position = PopupPosition.Center,
        CloseAction _onCloseAction = null,
        CloseAction _onOkBuyAction = null
    )
    {
        // The state object is looked up rather than constructed, so ResetData runs first in case
        // it still holds a subject from an earlier push.
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        state.commonData = _commonData;
        state.position = _position;
        state.btnType = Btn_Type.NONE;
        // Sampled at push time, e.g. a push made while the left button is down stores true and the
        // first tap on the popup is ignored.
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        // Pushed only after every field is set, so the hooks read this push's values.
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    public static void PushEtcInfoPopupState_OpenBuyPopup(
       TWElementSO _commonData,
       PopupPosition _position = PopupPosition.Center,
       CloseAction _onCloseAction = null,
       CloseAction _onOkBuyAction = null
   )
    {
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        state.commonData = _commonData;
        state.position = _position;
        state.btnType = Btn_Type.BUY;
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    public static void PushEtcInfoPopupState_OpenBuyPopup(
        UnitFragment _unitFragment,
        PopupPosition _position = PopupPosition.Center,
        CloseAction _onCloseAction = null,
        CloseAction _onOkBuyAction = null
    )
    {
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        // commonData stays null after ResetData here, so the title is shown empty.
        state.unitFragment = _unitFragment;
        state.position = _position;
        state.btnType = Btn_Type.BUY;
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    public static void PushEtcInfoPopupState_OpenBuyPopup(
        BoostItem _boostItem,
        PopupPosition _position = PopupPosition.Center,
        CloseAction _onCloseAction = null,
        CloseAction _onOkBuyAction = null
    )
    {
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        state.boostItem = _boostItem;
        state.position = _position;
        state.btnType = Btn_Type.BUY;
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    public static void PushEtcInfoPopupState_OpenBuyPopup(
        TWGoodsType.Type _goodsType,
        int _goodsNumber,
        PopupPosition _position = PopupPosition.Center,
        CloseAction _onCloseAction = null,
        CloseAction _onOkBuyAction = null
    )
    {
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        state.goodsType = _goodsType;
        state.goodsNumber = _goodsNumber;
        state.position = _position;
        state.btnType = Btn_Type.BUY;
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    public static void PushEtcInfoPopupState_OpenSummonPopup(
        TWElementSO _commonData,
        PopupPosition _position = PopupPosition.Center,
        CloseAction _onCloseAction = null,
        CloseAction _onOkBuyAction = null
    )
    {
        EtcInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI) as EtcInfoPopupState;
        state.ResetData();

        state.commonData = _commonData;
        state.position = _position;
        state.btnType = Btn_Type.OK;
        state.twUpdateLock = Input.GetMouseButton(0);
        state.onClickCloseAction = _onCloseAction;
        state.onClickOkBuyAction = _onOkBuyAction;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ETC_INFO_UI);
    }

    /// <summary>
    /// Clears only the subject fields; position, btnType, callbacks and twUpdateLock are left alone
    /// because every push overload assigns them itself.
    /// </summary>
    public void ResetData()
    {
        commonData = null;
        unitFragment = null;
        boostItem = null;
        goodsType = default(TWGoodsType.Type);
        goodsNumber = 0;
    }


    /// <summary>
    /// Fills the popup with the subject of the last push (the icon and name of commonData; a
    /// fragment, boost item or goods kind has no icon here) and shows the buttons of its type: OK
    /// alone for NONE, Buy and Close for BUY, Summon and Close for OK. OK, Close and the backdrop
    /// run the close action and pop; Buy and Summon run the OK/buy action, as OnDestroyPopup's
    /// removals pair them. It is placed as EquipmentInfoPopupState places itself, and runs again
    /// when the popup comes back to the top.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        Transform popupUI = contents.transform;
        EZScreenPlacement ezScreenPlacement = contents.GetComponent<EZScreenPlacement>();
        if (position == PopupPosition.Center)
        {
            ezScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER;
            popupUI.Find("Popup").localPosition = Vector3.zero;
        }
        else if (position == PopupPosition.Left)
        {
            ezScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT;
            // Anchored to the left screen edge and moved 550 units right of it; the right case
            // mirrors this with -550 from the right edge.
            popupUI.Find("Popup").localPosition = new Vector3(550.0f, 0.0f, 0.0f);
        }
        else
        {
            ezScreenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT;
            popupUI.Find("Popup").localPosition = new Vector3(-550.0f, 0.0f, 0.0f);
        }
        // OnDestroyPopup switches placement off, so each show re-enables it after setting the
        // alignment.
        ezScreenPlacement.enabled = true;

        ItemIcon itemIcon = popupUI.Find("Popup/01Icon/EquipFrame").GetComponent<ItemIcon>();
        itemIcon.SetItem(commonData);
        // SetItem above is still called when commonData is null; only the title text guards
        // against it.
        popupUI.Find("Popup/00Title_Name").GetComponent<SpriteText>().Text = (commonData != null) ? commonData.displayName : string.Empty;

        question_btn_yes = popupUI.Find("Popup/05Button_Ok").GetComponent<UIButton>();
        question_btn_close = popupUI.Find("Popup/BACK_CLICK").GetComponent<UIButton>();
        // Field names don't follow the object paths: question_btn_buy_ok holds 04Button_Cancel
        // (Close) and question_btn_cancel holds 03Button_Buy; the wiring below goes by these
        // fields.
        question_btn_buy_ok = popupUI.Find("Popup/04Button_Cancel").GetComponent<UIButton>();
        question_btn_cancel = popupUI.Find("Popup/03Button_Buy").GetComponent<UIButton>();
        question_button_summon = popupUI.Find("Popup/07Button_Summon").GetComponent<UIButton>();
        // BACK_CLICK is never toggled below, so it stays active for every button type.
        question_btn_yes.SetInputDelegate(ClickCloseAction);
        question_btn_close.SetInputDelegate(ClickCloseAction);
        question_btn_buy_ok.SetInputDelegate(ClickCloseAction);
        question_btn_cancel.SetInputDelegate(ClickOkBuyAction);
        question_button_summon.SetInputDelegate(ClickOkBuyAction);

        // Trace for BUY: 05Button_Ok off, 04Button_Cancel on, 03Button_Buy on, 07Button_Summon
        // off.
        question_btn_yes.gameObject.SetActive(btnType == Btn_Type.NONE);
        question_btn_buy_ok.gameObject.SetActive(btnType != Btn_Type.NONE);
        question_btn_cancel.gameObject.SetActive(btnType == Btn_Type.BUY);
        question_button_summon.gameObject.SetActive(btnType == Btn_Type.OK);
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        // Each label is set from a localization key with no format arguments, one for each of the
        // four buttons the show hook toggles.
        Util.SetLocalize(contents.transform, "Popup/03Button_Buy/Text", "Common_Buy", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/04Button_Cancel/Text", "Common_Close", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/05Button_Ok/Text", "Common_Confirm", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/07Button_Summon/Text", "Common_Summon", new object[0]);
    }

    public override void OnDestroyPopup()
    {
        // Relies on the show hook having run: the button fields used below are assigned only
        // there.
        ItemIcon itemIcon = contents.transform.Find("Popup/01Icon/EquipFrame").GetComponent<ItemIcon>();
        itemIcon.Clear();
        itemIcon.ReleaseObject();

        // Each removal matches one SetInputDelegate call in the show hook, so both handlers are
        // unhooked from these buttons when the popup closes.
        question_btn_close.RemoveInputDelegate(ClickCloseAction);
        question_btn_buy_ok.RemoveInputDelegate(ClickCloseAction);
        question_btn_yes.RemoveInputDelegate(ClickCloseAction);

        question_btn_cancel.RemoveInputDelegate(ClickOkBuyAction);
        question_button_summon.RemoveInputDelegate(ClickOkBuyAction);

        EZScreenPlacement ezScreenPlacement = contents.GetComponent<EZScreenPlacement>();
        ezScreenPlacement.enabled = false;

    }

    public override void __ne52d9c508c502347344d8c07()
    {
        // Play-state GUI and info UI come back on only when the shop sub-state is on the stack and
        // the stack holds exactly two entries; at any other depth nothing changes.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SHOP_UI) == true)
        {
            if (Game.CountSubGameStateStack == 2)
            {
                GameUI.SetActiveGUI_ON_PLAY_STATE(true);
                GameUI.SetVisibleInfoUI(true, false);
            }
        }
    }

    private void ClickCloseAction(ref POINTER_INFO ptrInfo)
    {
        // Any pointer event other than TAP is ignored.
        if (ptrInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // The lock is spent on the first tap, so after a held-button push a second tap is needed
        // to close.
        if (twUpdateLock == true)
        {
            twUpdateLock = false;
            return;
        }

        if (onClickCloseAction != null)
        {
            // The callback runs before the pop.
            onClickCloseAction();
        }
        Game.PopSubGameState(false);
    }

    private void ClickOkBuyAction(ref POINTER_INFO ptrInfo)
    {
        if (ptrInfo.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (twUpdateLock == true)
        {
            twUpdateLock = false;
            return;
        }

        // Unlike ClickCloseAction this does not pop, so what happens to the popup after Buy or
        // Summon is left to the callback.
        if (onClickOkBuyAction != null)
        {
            onClickOkBuyAction();
        }
    }
}
