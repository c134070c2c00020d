/*
 * Shows the starter rewards just received. The caller fills the public goodsTypeInstanceList and
 * starterReward before the sub-state runs. __n4bf5122f344554c53bde2ebb sets an info line chosen by
 * the pack's goods type and builds one icon per reward under "Icon", spread in a row centred on
 * zero. __ne52d9c508c502347344d8c07 empties the reward list so the next opening starts fresh. OK
 * pops the popup and, for one pack type on an account that has not reviewed, schedules an
 * app-review prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GarsaTo;

public class StarterRewardGetPopupState : PopupState
{
	public List<TWGoodsTypeInstance> goodsTypeInstanceList = new List<TWGoodsTypeInstance>();  /// 아이템 리스트
	
	public BeginnerPack	starterReward;
	private GameObject IconRoot;
	
	public override void __n4bf5122f344554c53bde2ebb()
	{
		_isPopupSubState = true;

		UIButton OkButton = contents.transform.Find("Button_OK").GetComponent<UIButton>();
        OkButton.SetInputDelegate (OnOkButtonTouch);

		// Without starterReward, and for any goods type not listed, the info text keeps whatever
		// the prefab holds.
		if( starterReward != null )
		{

			SpriteText text = contents.transform.Find("InfoText/Text_Asset").GetComponent<SpriteText>();
			switch((GarsaTo.TWGoodsType.Type)starterReward.goodsType)
			{
			case GarsaTo.TWGoodsType.Type.TABLE_STARTAK_GET_GOLD:
				text.Text = LocalizedText.GetText("Common_StarterRewardBegnner1"); 
				break;
			case GarsaTo.TWGoodsType.Type.BEGINNER_METAL:
				text.Text = LocalizedText.GetText("Common_StarterRewardBegnner2"); 
				break;
			case GarsaTo.TWGoodsType.Type.TABLE_STARTAK_GET_MINERAL:
				text.Text = LocalizedText.GetText("Common_StarterRewardBegnner3");
				break;
			case GarsaTo.TWGoodsType.Type.TABLE_STARTAK_GET_CRISTAL:
				text.Text = LocalizedText.GetText("Common_StarterRewardBegnner4"); 
				break;
			}
		}

		IconRoot = contents.transform.Find("Icon").gameObject;

		// Each reward gets a child object named by its index; a type none of the cases handle
		// still gets an empty positioned object.
		for (var i = 0; i < goodsTypeInstanceList.Count; i++)
		{
			var go = new GameObject();
			go.transform.parent = IconRoot.transform;
			go.name = i.ToString();
			
			switch (goodsTypeInstanceList [i].type) {
			case GarsaTo.TWGoodsType.Type.BEGINNER_GOLD:
			case GarsaTo.TWGoodsType.Type.BEGINNER_METAL:
			case GarsaTo.TWGoodsType.Type.BEGINNER_MINERAL:
			{
				var icon = go.AddComponent<AssetIcon>();
				// Asset rewards are shown by type and amount, while item, lifestone and unit
				// rewards use the gi instance. Units need gi to be a TWUnitInstance for the cast.
				icon.SetItem(goodsTypeInstanceList [i].type, goodsTypeInstanceList [i].reward_amount);
				break;
			}
			case GarsaTo.TWGoodsType.Type.BEGINNER_ITEM:
			case GarsaTo.TWGoodsType.Type.BEGINNER_LIFESTONE:
			{
				var icon = go.AddComponent<ItemIcon>();
				icon.SetUseObjectPool(false);
				icon.SetItem(goodsTypeInstanceList [i].gi);
				break;
			}
				case GarsaTo.TWGoodsType.Type.BEGINNER_UNIT:
				{
					var icon = go.AddComponent<UnitIcon>();
					icon.SetUseObjectPool(false);
					icon.SetUnit((TWUnitInstance)goodsTypeInstanceList [i].gi);
					break;
				}
			}
			
			// (Count - 1) * 170 / 2 is integer arithmetic, but (Count - 1) * 170 is always even,
			// so it is exact. For 3 rewards the offsets are 170 apart: -170, 0, 170. For 2 rewards
			// they are -85 and 85.
			go.transform.localPosition = new Vector3(i * 170 - (goodsTypeInstanceList.Count -1) * 170 / 2, 0, -50);
		}
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "01Title/Text_Title", "Common_RewardCheck", new object[0]);
		Util.SetLocalize(contents.transform, "InfoText/Text_Really", "StarterRewardGetPopupState_Geted", new object[0]);
		Util.SetLocalize(contents.transform, "Button_Text_OK", "Common_Confirm", new object[0]);
	}
    public override void __ndbc1b4c900ffe48d575b5da5()
    {

    }

    public override void __n084fed08b978af4d7d196a74()
    {

    }

    public override void __ne52d9c508c502347344d8c07()
    {
        // Clearing here keeps rewards from a previous opening out of the next one.
        goodsTypeInstanceList.Clear();
    }
	
	/// OK 버튼 누르면
	private void OnOkButtonTouch(ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		Game.PopSubGameState(false);

		// The prompt is offered only while AppStoreReView is 0 and for this one goods type.
		// It is skipped when starterReward is null.
		if( UserStat.MyStat.AppStoreReView == 0  && starterReward != null && starterReward.goodsType == (int)GarsaTo.TWGoodsType.Type.TABLE_STARTAK_GET_GOLD)
		{
			// The prompt is opened 0.5 seconds after the pop through
			// GameUI.Instance.DelayedAction.
			GameUI.Instance.DelayedAction( AppStoreReview, 0.5f );
		}

        // isEmptyStarterReward sets the village StarterReward mark to 0.
        var b = StarterRewardPopupState.isEmptyStarterReward();

	}
	
	// 앱 리뷰 메시지.
	private static void AppStoreReview()
	{
		string key1 = "Common_Notice";
		string key2 = "Common_AppstoreReview";
		string key3 = "Common_No";
		string key4 = "Common_Yes";
		// UrlOpen is passed as the callback of the two-button notice.
		GameUI.OpenMessageTwoButtonPopupWithTextID( key1, key2, key3, key4, UrlOpen, null);
	}
	
	private static void UrlOpen()
	{
		// The review page is opened first, and then the TWReqWriteAppstoreReview request is sent.
		Application.OpenURL(TWNetwork.AppStoreReviewURL);
		
		TWNetResult res = TWNetwork.RequestPacket("TWReqWriteAppstoreReview");
	}
}
