using UnityEngine;

/// <summary>
/// Purchase confirmation with a single close button. It plays the popup sound each time it
/// initializes.
/// </summary>
public class ShopBuyPopupState : PopupState
{
	private Transform 	mRoot;

	private bool		mNeedToMail		= false;
	private Vector2		mHeroFrameWH	= new Vector2(170.0f, 170.0f);
	
	public override void InitializeBodyMethod()
	{
		active		= true;
		mRoot		= transform;

       	BTButton _btn = mRoot.Find("Popup/Button").GetComponent<BTButton>();
		_btn.SetInputDelegate(btnCloseResult);

		Game.twSound.SE_Play("General_PopUp_Good", false);
	}

    public override void UpdateTextMethod()
    {
		Util.SetLocalize(transform, "Popup/ButtonText_YES", "Common_Confirm", new object[0]);
		Util.SetLocalize(transform, "Popup/Title_Image/Text", "ShopBuyPopupState_PurchaseShop", new object[0]);
		Util.SetLocalize(transform, "Popup/Text_NoticeForUse", "ShopBuyPopupState_NoticeForUseShopItem", new object[0]);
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
	
	private void btnCloseResult(ref POINTER_INFO ptr) //닫기
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		
		Game.PopSubGameState();

		// The mail notice opens after this popup is popped, and only when mNeedToMail is set.
		if (mNeedToMail)
			GameUI.OpenMessagePopupWithTextID("Common_Notice", "ShopBuyPopupState_ThrowMailBox");
	}
}
