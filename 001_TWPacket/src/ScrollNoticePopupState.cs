using UnityEngine;

public class ScrollNoticePopupState : PopupState
{
    public override void InitializeBodyMethod()
    {
        active = true;

        // Notice popup with a single confirm button. Only a tap closes it, by popping the sub game
        // state.
        UIButton btn = transform.Find("Popup867x428/Confirm_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(btnCloseResult);
    }

    public override void UpdateTextMethod()
    {
        Util.SetLocalize(transform, "Popup867x428/Text_Title", "NoticeSideIcon_Announcement", new object[0]);
        Util.SetLocalize(transform, "Popup867x428/Confirm_Button/Text_YES", "Common_Confirm", new object[0]);
    }

    public override void ClearSelectedMethod()
    {
    }

    public override void SetNextStateMethodBeforeResourceLoad()
    {
    }

    public override void OnDestroyMethod()
    {
    }

    void btnCloseResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        Game.PopSubGameState();
    }
}
