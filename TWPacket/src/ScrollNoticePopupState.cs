/*
 * Builds an announcement popup: the init override hooks the confirm button inside the Popup867x428
 * panel, and the other override localizes its title and button label.
 */
using UnityEngine;

public class ScrollNoticePopupState : PopupState
{
    public override void __n4bf5122f344554c53bde2ebb()
    {
        active = true;

        // Notice popup with a single confirm button. Only a tap closes it, by popping the sub game
        // state.
        UIButton btn = contents.transform.Find("Popup867x428/Confirm_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(btnCloseResult);
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        // Paths are relative to contents and go through Popup867x428, so renaming that panel
        // breaks these labels and the button lookup.
        Util.SetLocalize(contents.transform, "Popup867x428/Text_Title", "NoticeSideIcon_Announcement", new object[0]);
        Util.SetLocalize(contents.transform, "Popup867x428/Confirm_Button/Text_YES", "Common_Confirm", new object[0]);
    }

    public void ClearSelectedMethod()
    {
    }

    public void SetNextStateMethodBeforeResourceLoad()
    {
    }

    public override void OnDestroyPopup()
    {
    }

    void btnCloseResult(ref POINTER_INFO ptr)
    {
        // Other pointer events return here, so the popup stays open.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        Game.PopSubGameState();
    }
}
