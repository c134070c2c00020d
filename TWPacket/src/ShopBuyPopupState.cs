/*
 * Shows the result of a shop purchase with a single confirm button, and plays the
 * General_PopUp_Good sound on opening. Closing pops the sub-state and, when mNeedToMail is set,
 * follows up with a notice about the mailbox.
 */
using UnityEngine;

public class ShopBuyPopupState : PopupState
{
	private Transform 	mRoot;

	private bool		mNeedToMail		= false;
	private Vector2		mHeroFrameWH	= new Vector2(170.0f, 170.0f);
	
	public override void __n4bf5122f344554c53bde2ebb()
	{
		active		= true;
		mRoot		= contents.transform;

       	UIButton _btn = mRoot.Find("Popup/Button").GetComponent<UIButton>();
		// This single button is the popup's only way to close.
		_btn.SetInputDelegate(btnCloseResult);

		Game.twSound.SE_Play("General_PopUp_Good", false);
	}

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
		Util.SetLocalize(contents.transform, "Popup/ButtonText_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Title_Image/Text", "ShopBuyPopupState_PurchaseShop", new object[0]);
		Util.SetLocalize(contents.transform, "Popup/Text_NoticeForUse", "ShopBuyPopupState_NoticeForUseShopItem", new object[0]);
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
	
	private void btnCloseResult(ref POINTER_INFO ptr) //닫기
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		Game.PopSubGameState();

		// The mailbox notice opens only after this popup has been popped.
		if (mNeedToMail)
			GameUI.OpenMessagePopupWithTextID("Common_Notice", "ShopBuyPopupState_ThrowMailBox");
	}
}
