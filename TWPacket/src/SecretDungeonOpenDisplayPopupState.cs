/*
 * Announces that a secret dungeon has opened and offers to move there. __n4bf5122f344554c53bde2ebb
 * binds the two buttons, plays the NoticeSecret_on clip once and registers closeResult on the
 * AniEvent. When that routine fires, loopNoticeImage switches to the looping NoticeSecret_loop
 * clip. Confirm pops the popup, sets the shortcut flag in GeneralData and opens Battle; cancel
 * only pops.
 */
using UnityEngine;

public class SecretDungeonOpenDisplayPopupState : PopupState
{
	public override void __n4bf5122f344554c53bde2ebb()
    {
        active = true;
        
        UIButton btn = contents.transform.Find("Cancel_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(cancelResult);

        btn = contents.transform.Find("Confirm_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(confirmResult);

		AniEvent evt = contents.GetComponent<AniEvent>();
		evt.SetRoutine(closeResult, 1, null);

		Animation anim = contents.GetComponent<Animation>();
		anim.wrapMode = WrapMode.Once;
		anim.Play("NoticeSecret_on");
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Text_Title", "SecretDungeonOpenDisplayPopupState_HasBeenOpend", new object[0]);
        Util.SetLocalize(contents.transform, "Text_DungeonName", "SecretDungeonOpenDisplayPopupState_AskMoveToSecretDungeon", new object[0]);
		Util.SetLocalize(contents.transform, "Confirm_Button/Text_YES",	"Common_Move", new object[0]);
		Util.SetLocalize(contents.transform, "Cancel_Button/Text_NO",	"Common_Close", new object[0]);
    }

    public override void OnDestroyPopup()
    {
    }

	void loopNoticeImage()
	{
		Animation anim = contents.GetComponent<Animation>();
		// Loop wrap mode keeps this clip repeating after the one-shot opening clip.
		anim.wrapMode = WrapMode.Loop;
		anim.Play("NoticeSecret_loop");
	}

	public void confirmResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// The popup is popped before the shortcut flag is set and Battle.Instance.Open runs.
		Game.PopSubGameState();
		//move secret dungeon
		GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
		Battle.Instance.Open();

    }
    
    void cancelResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        Game.PopSubGameState();
    }

	void closeResult()
	{
		loopNoticeImage();
	}

}
