/*
 * Plays the equipment gacha reveal and then offers OK or one more draw. The setup override starts
 * EquipGacha_on in the UP state. A press and release while UP, or the animation event, calls
 * OnCallBack, which steps the state forward. On reaching DOWN, OnCallBack fills in the result
 * through AnimationManager and plays a good or bad reveal by tier. The caller must set equipment,
 * type, schemeIdx and availableTouch before the reveal, since they are read then.
 */
using UnityEngine;

public partial class EquipGachaDisplayPopupState : PopupState
{
    private enum ANIMATION_STATE
    {
        UP,
        DOWN,
        END
    }

    public enum EquipGachaType
    {
        EQUIP_TICKET,
        HARD_MODE_COMPLETE
    }

    // Animation
    UnityEngine.Animation anim;

    public TWEquipmentInstance equipment;
    bool touch;

    public bool availableTouch = true;  // 외부에서 수정

    public EquipGachaType type;
    public int schemeIdx;

    /// <summary>
    /// Starts at UP; each OnCallBack call moves it forward one value.
    /// </summary>
    private ANIMATION_STATE animationState = ANIMATION_STATE.UP;

    // Popup Base

    public override void __n4bf5122f344554c53bde2ebb()
    {
        showBelowAllPopups = true; // 모든 팝업보다 아래에 출력 (튜토리얼 제외)
        touch = false;
        animationState = ANIMATION_STATE.UP;

        Transform ui = base.contents.transform.Find("EquipGachaDisplay");
        AniEvent aEvent = ui.GetComponent<AniEvent>();
        aEvent.SetRoutine(OnAniEventCallBack);

        anim = ui.gameObject.animation;
        anim.Stop();
        anim.wrapMode = WrapMode.Once;
        anim.Play("EquipGacha_on");
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(base.contents.transform, "EquipGachaDisplay/01Text_EquipCacha/Text", "EquipGachaDisplayPopupState_Equipment", new object[0]);
        Util.SetLocalize(base.contents.transform, "EquipGachaDisplay/08Button_OK/Text_OK", "Common_Confirm", new object[0]);
        Util.SetLocalize(base.contents.transform, "EquipGachaDisplay/09Button_OneMore/Text_OneMore", "Common_OneMoreTime", new object[0]);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
        // A press is recorded only while UP, and the release then triggers the reveal. A press
        // that began before the popup opened never sets touch, so its release is ignored.
        if (touch == false && animationState == ANIMATION_STATE.UP)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touch = true;
            }
        }

        if (touch == true && animationState == ANIMATION_STATE.UP)
        {
            if(Input.GetMouseButtonUp(0) == true)
            {
                this.OnCallBack();
            }
        }
    }

    public override void OnClosePopupState()
    {
    }

    public override void OnDestroyPopup()
    {
        // Releases the item icon before equipment is dropped.
        ItemIcon icon = contents.transform.Find("EquipGachaDisplay/05Equip/Equip").GetComponent<ItemIcon>();
        icon.ReleaseObject();

        anim.Stop();
        anim = null;
        equipment = null;
    }

    private void OnCloseButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.PopSubGameState(false);
    }

    private void OnConfirmButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // availableTouch, also applied to the one-more control in AnimationManager, blocks a new
        // draw here as well.
        if (availableTouch == false)
            return;

        Game.PopSubGameState(false);
        GameUI gameUI = GameObject.Find("GameUI").GetComponent<GameUI>();
        // Closes first, then reopens a draw: EQUIP_TICKET goes through EquipGachaButton, and
        // HARD_MODE_COMPLETE goes through EquipTicketButton with schemeIdx.
        if(type == EquipGachaType.EQUIP_TICKET)
            gameUI.EquipGachaButton();
        else
            gameUI.EquipTicketButton(schemeIdx);
    }

    public void OnCallBack()
    {
        // Because of the pre-increment, only the call that moves UP to DOWN plays the result;
        // later calls only advance the state.
        if (++animationState == ANIMATION_STATE.DOWN)
        {
            anim.Stop();
            AnimationManager();
            // Below tier 4 the bad reveal plays, and from tier 4 up the good one: tier 3 gives
            // EquipGacha_Bad and tier 5 gives EquipGacha_Good.
            if(equipment.Tier < 4)
                anim.Play("EquipGacha_Bad");
            else
                anim.Play("EquipGacha_Good");
        }
    }

    /// <summary>
    /// Sets up the result before it plays: the equipment's icon and name, and the two buttons (OK
    /// closes, one more draws again while availableTouch allows it).
    /// </summary>
    private void AnimationManager()
    {
        Util.SetLocalizeText(contents.transform.Find("EquipGachaDisplay/07EquipName/Text").GetComponent<SpriteText>(), equipment.displayName);

        ItemIcon icon = contents.transform.Find("EquipGachaDisplay/05Equip/Equip").GetComponent<ItemIcon>();
        icon.SetItem(equipment);
        icon.SetSize(150f, 150f);

        contents.transform.Find("EquipGachaDisplay/08Button_OK/ClassUp_Button").GetComponent<UIButton>().SetInputDelegate(OnCloseButton);
        UIButton oneMore = contents.transform.Find("EquipGachaDisplay/09Button_OneMore/ClassUp_Button").GetComponent<UIButton>();
        oneMore.SetInputDelegate(OnConfirmButton);
        oneMore.controlIsEnabled = availableTouch;
    }

    /// <summary>
    /// Animation event handler registered in setup; it advances the same state a tap does.
    /// </summary>
    private void OnAniEventCallBack()
    {
        OnCallBack();
    }
}
