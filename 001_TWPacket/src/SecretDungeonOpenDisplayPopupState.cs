using UnityEngine;

public class SecretDungeonOpenDisplayPopupState : PopupState
{
	public override void InitializeBodyMethod()
    {
        active = true;
        
        UIButton btn = transform.Find("Cancel_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(cancelResult);

        btn = transform.Find("Confirm_Button").GetComponent<UIButton>();
        btn.SetInputDelegate(confirmResult);

		// When AniEvent fires routine 1, closeResult switches the intro animation, which plays
		// once, over to the looping one.
		AniEvent evt = gameObject.GetComponent<AniEvent>();
		evt.SetRoutine(closeResult, 1, null);

		Animation anim = gameObject.GetComponent<Animation>();
		anim.wrapMode = WrapMode.Once;
		anim.Play("NoticeSecret_on");
    }

    public override void UpdateTextMethod()
    {
        Util.SetLocalize(transform, "Text_Title", "SecretDungeonOpenDisplayPopupState_HasBeenOpend", new object[0]);
        Util.SetLocalize(transform, "Text_DungeonName", "SecretDungeonOpenDisplayPopupState_AskMoveToSecretDungeon", new object[0]);
		Util.SetLocalize(transform, "Confirm_Button/Text_YES",	"Common_Move", new object[0]);
		Util.SetLocalize(transform, "Cancel_Button/Text_NO",	"Common_Close", new object[0]);
    }

    public override void OnDestroyMethod()
    {
    }

	void loopNoticeImage()
	{
		Animation anim = gameObject.GetComponent<Animation>();
		anim.wrapMode = WrapMode.Loop;
		anim.Play("NoticeSecret_loop");
	}

	public void confirmResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		// The shortcut flag is set before Battle.instance.Open so it is already in place when the
		// battle screen opens.
		Game.PopSubGameState();
		//move secret dungeon
		GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
		Battle.instance.Open();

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
