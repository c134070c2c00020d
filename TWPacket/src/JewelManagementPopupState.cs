/*
 * Runs the jewel power-up popup. Go picks the target jewel, and up to MAX_FEED_SLOT_COUNT other
 * unmounted jewels are then moved from a scrolling list into feed slots. The power-up button sends
 * the target id and the feed ids to the server. feedList is the shared state: the list tap handler
 * and the slot buttons add or remove entries, and after every change UpdateAccordingFeedList
 * redraws the slots, cost, option preview and button state from it. sendJewelPowerUp locks the
 * controls while the request is pending, and OnPlayPowerUpEffect plays the success effect, applies
 * the new level and unlocks them two seconds into its animation routine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarsaTo;

public partial class JewelManagementPopupState : PopupState
{
	/// <summary>
	/// This is both the number of feed slots and the exact number of fed jewels a power-up needs.
	/// The slot arrays below are sized from it when the instance is created.
	/// </summary>
	public static int MAX_FEED_SLOT_COUNT = 3;
	
	/// <summary>
	/// These are the toggle state names of the power-up button; OnClickPowerUp compares StateName
	/// against the active one.
	/// </summary>
	private readonly string STR_UIBTN_ACTIVE = "Active";
	private readonly string STR_UIBTN_DEACTIVE = "Deactive";
	
	/// <summary>
	/// Sort order applied to the material list each time SetMaterialList rebuilds it.
	/// </summary>
	private ItemScrollList.ITEM_SORT_TYPE curForegroundSortType = ItemScrollList.ITEM_SORT_TYPE.ALL_ID;
	
	/// <summary>
	/// Jewels chosen as feed, in slot order. The tap handler toggles membership, so the list holds
	/// at most MAX_FEED_SLOT_COUNT entries and no duplicates, and the ids are sent in this order.
	/// </summary>
	private List<TWJewelInstance> feedList = new List<TWJewelInstance>();
	
	private UIButton[] feedSlotBtns = new UIButton[MAX_FEED_SLOT_COUNT];
	private ItemIcon[] feedItemIcons = new ItemIcon[MAX_FEED_SLOT_COUNT];
	private Animation[] feedAnimations = new Animation[MAX_FEED_SLOT_COUNT];
	private ItemScrollList foregroundItemScrollList;
	private ItemIcon bgTargetItemIcon;
	private Animation animationMagic;
	private GameObject bgMaxUpgradeEffect;
	private UIStateToggleBtn uiStateBtnPowerUp;
	private UIButton uiBtnCancel;
	private CurrencyText powerUpCost;
	/// <summary>
	/// Jewel being powered up. Teardown clears it, so delayed callbacks check it for null before
	/// use.
	/// </summary>
	private TWJewelInstance curTargetJewel;
	private GameObject expectInfoParent;
	private GameObject completedPowerUpText;
	private GameObject arrowIcon;	
	private GameObject emptyMaterial;
	private GameObject maxLevelNormalParent;
	private GameObject maxLevelLegendParent;
	private SpriteText upgradedOptionText;
	private SpriteText expectOptionText;
	private SpriteText markOptionLevelNow;
	private SpriteText markOptionLevelExpect;
	private SpriteText markOptionText;
	private UIScrollList markOptionList;
	private SpriteText markOptionListText;
	
	public static void Go(TWJewelInstance powerUpTarget)
	{
		var jewelManagement = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI) as JewelManagementPopupState;
		// This is assigned before the push because setup and refresh read it, and
		// UpdateAccordingFeedList dereferences it without a null check.
		jewelManagement.curTargetJewel= powerUpTarget;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_JEWEL_MANAGEMENT_UI);
	}
	
	public override void __n4bf5122f344554c53bde2ebb ()
	{
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);

#region # Feed Slot List
		// Slot nodes are named 1 to MAX_FEED_SLOT_COUNT, hence i+1. Tapping a slot's button
		// removes the jewel in that slot.
		for (int i=0; i<MAX_FEED_SLOT_COUNT; ++i)
		{
			feedItemIcons[i] = contents.transform.Find("JewelUI/01Left/02Material/"+(i+1).ToString()).GetComponent<ItemIcon>();
			feedSlotBtns[i] = feedItemIcons[i].GetComponent<UIButton>();
			feedSlotBtns[i].SetInputDelegate(RemoveFromFeedList);
			feedAnimations[i] = feedItemIcons[i].GetComponent<Animation>();
		}
#endregion

#region # Target Slot Item
		bgTargetItemIcon = contents.transform.Find("JewelUI/01Left/03Target/Center").GetComponent<ItemIcon>();	
		bgMaxUpgradeEffect = contents.transform.Find("JewelUI/01Left/03Target/Jewel_MaxUpgrade_Effect").gameObject;
		animationMagic = contents.transform.Find("JewelUI/01Left/01Magic").gameObject.animation;
		
		uiStateBtnPowerUp = contents.transform.Find("JewelUI/02Right_Jewel/03PowerUp_Button").GetComponent<UIStateToggleBtn>();
		uiStateBtnPowerUp.SetInputDelegate(OnClickPowerUp);	
		
		uiBtnCancel = contents.transform.Find("JewelUI/02Right_Jewel/02Cancel_Button").GetComponent<UIButton>();
		uiBtnCancel.SetInputDelegate(PopState);	
		
		powerUpCost = contents.transform.Find("JewelUI/02Right_Jewel/03PowerUp_Button/CurrencyText").GetComponent<CurrencyText>();
		
		expectInfoParent = contents.transform.Find("JewelUI/ExpectInfo").gameObject;
		completedPowerUpText = expectInfoParent.transform.Find("03Text_cannot_powerup").gameObject;
		upgradedOptionText = expectInfoParent.transform.Find("02Text_now_option").GetComponent<SpriteText>();
		expectOptionText = expectInfoParent.transform.Find("03Text_after_option").GetComponent<SpriteText>();
		arrowIcon = expectInfoParent.transform.Find("ArrowIcon").gameObject;
		emptyMaterial = contents.transform.Find("JewelUI/02Right_Jewel/01JewelInfoBox/02Text_Empty").gameObject;
		maxLevelNormalParent = contents.transform.Find("JewelUI/02Right_Jewel/01JewelInfoBox/Normal_MaxLevel").gameObject;
		markOptionLevelNow = maxLevelNormalParent.transform.Find("ExpectInfo/02Text_now_option").GetComponent<SpriteText>();
		maxLevelLegendParent = contents.transform.Find("JewelUI/02Right_Jewel/01JewelInfoBox/Legend_MaxLevel").gameObject;
		markOptionLevelExpect = maxLevelLegendParent.transform.Find("ExpectInfo/02Text_now_option").GetComponent<SpriteText>();
		markOptionText = maxLevelLegendParent.transform.Find("ExpectInfo2/03Text_Legend_option").GetComponent<SpriteText>();
		markOptionListText = Util.GetChild<SpriteText>(maxLevelLegendParent.transform, "jewelry_Info/BT_Frame/text_Legend/TextListItemContainer/Text");
		markOptionList = Util.GetChild<UIScrollList>(maxLevelLegendParent.transform, "jewelry_Info/BT_Frame/text_Legend");
#endregion
		
		// The material list is created at runtime and parented under ItemList; SetMaterialList
		// attaches its tap and filter delegates later.
		foregroundItemScrollList = ItemScrollList.Create(null, null);
		foregroundItemScrollList.transform.parent = contents.transform.Find("JewelUI/02Right_Jewel/01JewelInfoBox/ItemList");
		foregroundItemScrollList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
		foregroundItemScrollList.transform.localPosition = new Vector3(0, 0, -11);
		foregroundItemScrollList.SetViewableAreaVertical(400);
		foregroundItemScrollList.bItemClip = true;

		
		// 포그라운드 리스트가 갱신되면서, 피드슬롯 처리도 덩달아서 수행해준다.
		OnClickPopState();
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		// Fills the static labels from localization keys, none of which take arguments.
		Util.SetLocalize(contents.transform, "JewelUI/00BG/00Title/01Text",
			"Common_JewelPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "JewelUI/02Right_Jewel/01JewelInfoBox/Normal_MaxLevel/03Text_FullUpgraded",
			"JewelManagementPopupState_CannotPowerUpJewel", new object[0]);
		Util.SetLocalize(contents.transform, "JewelUI/02Right_Jewel/01JewelInfoBox/02Text_Empty",
			"Common_EmptyMaterialForPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "JewelUI/02Right_Jewel/01JewelInfoBox/Legend_MaxLevel/01Text_FullUpgraded",
			"JewelManagementPopupState_CannotPowerUpJewel", new object[0]);
		Util.SetLocalize(contents.transform, "JewelUI/02Right_Jewel/03PowerUp_Button/Text",
			"Common_JewelPowerUp", new object[0]);
		Util.SetLocalize(contents.transform, "JewelUI/ExpectInfo/03Text_cannot_powerup",
			"Common_CompletedPowerUp", new object[0]);
	}
	
	public override void __nbeead77994cf573341ec17b5 ()
	{
		// Repeats the HUD settings made in setup: the play-state GUI is hidden and the info UI
		// shown.
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{
	}
	
	public override void __n2b4c342f5433ebe591a1da77 ()
	{
	}
	
	public override void __ne52d9c508c502347344d8c07 ()
	{
		// Drops the target and the selection, releases the slot and target icons, and detaches
		// every delegate added in setup and SetMaterialList before destroying the list object.
		// Nulling upgradedOptionText here makes a later UpdateAccordingFeedList from a pending
		// delayed action return early.
		curTargetJewel= null;
		feedList.Clear();

		for (int i=0; i<MAX_FEED_SLOT_COUNT; ++i)
		{
			feedItemIcons[i].Clear();
			feedItemIcons[i].ReleaseObject();
			feedSlotBtns[i].RemoveInputDelegate(RemoveFromFeedList);
			feedAnimations[i] = null;
		}
			
		bgTargetItemIcon.Clear();
		bgTargetItemIcon.ReleaseObject();
		bgTargetItemIcon = null;
		animationMagic = null;
		
		uiStateBtnPowerUp.RemoveInputDelegate(OnClickPowerUp);
		uiStateBtnPowerUp = null;
		uiBtnCancel.RemoveInputDelegate(PopState);
		uiBtnCancel = null;
		powerUpCost = null;

		foregroundItemScrollList.RemoveIconTapDelegate(OnClickFeedSlotIcon_Remove);
		foregroundItemScrollList.RemoveIconFilterDelegate(Convert2FilterImg);
		foregroundItemScrollList.End();
		GameObject.DestroyImmediate(foregroundItemScrollList.gameObject);
		foregroundItemScrollList = null;
		upgradedOptionText = null;
		expectOptionText = null;
	}
	
	private void OnClickFeedSlotIcon_Remove(ItemIcon targetIcon)
	{
		if (targetIcon == null)
			return;
		
		TWJewelInstance targetJewel = targetIcon.GetItem() as TWJewelInstance;
		// A tapped jewel also loses its new mark, both on the icon and in the global new-item
		// list.
		if (Game.newItemList.Contains(targetJewel))
		{
			targetIcon .MarkNew(false);
			Game.newItemList.Remove(targetJewel);
		}
			
		// A tap toggles the jewel: one already fed is taken back, and a new one is added only
		// while fewer than MAX_FEED_SLOT_COUNT are fed. With 3 fed, tapping a fourth shows a toast
		// and leaves the list unchanged.
		if (feedList.Contains(targetJewel))
		{
			feedList.Remove(targetJewel);
		}
		else if(feedList.Count >= MAX_FEED_SLOT_COUNT)
		{
			GameUI.ToastPopupMessegeWithTextID("JewelManagementPopupState_DoNotNeedToMaterial");
		}
		else
		{
			feedList.Add(targetJewel);
		}
		
		UpdateAccordingFeedList();
	}
	
	private void Convert2FilterImg(ItemIcon iconToConvert)
	{
		if (iconToConvert.GetItem() == null)
			return;
		
		TWJewelInstance jewel_toConvert = (iconToConvert.GetItem() as TWJewelInstance);
		
		// Blinds the icons that could not be added. With all slots full, only the fed jewels stay
		// unblinded, so they can still be taken back.
		if (feedList.Count >= MAX_FEED_SLOT_COUNT && feedList.Contains(jewel_toConvert) == false)
		{
			iconToConvert.SetBlind(true);
		}
		else
		{
			iconToConvert.SetBlind(false);
		}
		
		// New and selected marks are recomputed on every filter pass, so they follow feedList
		// after each refresh.
		iconToConvert.MarkNew(Game.newItemList.Contains(jewel_toConvert));
		iconToConvert.MarkSelect(feedList.Contains(jewel_toConvert));	
	}
		
	private void PopState(ref POINTER_INFO ptr)
	{
		if (ptr.evt!= POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// Cancel first calls the hero pub state's return handler with null, then clears it.
		var heroManage = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
		heroManage.returnHandler(null);
		heroManage.returnHandler = null;
		
		// If the target is mounted on an equipped unit and isPowerupLvMax() is false, the
		// equipment sub-tab refreshes its awaken skill display before the pop.
		if (curTargetJewel != null)
		{
			if (curTargetJewel.isPowerupLvMax() == false)
			{
				if (curTargetJewel.equipmentInstance != null)
				{
					if (curTargetJewel.equipmentInstance.IsMounted == true)
					{
						if(curTargetJewel.equipmentInstance.unitInstance!= null)
						{
							// 메뉴에서 포그라운드로 갈수있으므로, 한타입 상위 UI를 체크해줌
							var currHeroManage = heroManage.currentTabPanel as HeroManageTabPanel;
							if (currHeroManage != null)
							{
								var isEquipMgr = currHeroManage.CurrentSubTabPanel as EquipmentTabPanel;
								if (isEquipMgr != null)
								{
									isEquipMgr.RefreshChangedAwakenSkill();
								}
							}
						}
					}
				}
			}
		}
		
		Game.PopSubGameState(false);
	}
	
	private void RemoveFromFeedList(ref POINTER_INFO ptr)
	{
		if (ptr.evt!= POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		// Each slot button carries its jewel in Data, set by UpdateAccordingFeedList. Empty slots
		// hold null, so tapping them does nothing.
		UIButton tappedFeedSlotUI = ptr.targetObj as UIButton;
		if (tappedFeedSlotUI.Data == null)
		{
			return;
		}
		
		TWJewelInstance tappedFeedSlot = tappedFeedSlotUI.Data as TWJewelInstance;		
		if (feedList.Contains(tappedFeedSlot) == false)
		{
			return;
		}
		
		feedList.Remove(tappedFeedSlot);
		UpdateAccordingFeedList();
	}
	
	private void OnClickPowerUp(ref POINTER_INFO ptr)
	{
		if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;
		
		// Any tap switches the button to the inactive state 0.05 seconds later. The short-on-gold
		// branch below switches it back after 0.1 seconds, so that later action wins.
		GameUI.Instance.DelayedAction(delegate{
			if ( uiStateBtnPowerUp.StateName == STR_UIBTN_ACTIVE )
				uiStateBtnPowerUp.SetToggleState(STR_UIBTN_DEACTIVE);
			}, 0.05f);
		
		// Power-up goes ahead only when isPowerupLvMax() returns true, the same test
		// UpdateAccordingFeedList uses to show the option preview.
		if (curTargetJewel.isPowerupLvMax() == false)
		{
			GameUI.ToastPopupMessegeWithTextID("JewelManagementPopupState_CannotPowerUpJewel");
			return;
		}
		
		// With too few jewels fed, the toast gives the target's level, its shape and the number
		// still missing; for example, 1 fed gives 3 - 1 = 2.
		if (feedList.Count < MAX_FEED_SLOT_COUNT)
		{
			GameUI.ToastPopupMessege(LocalizedText.GetText("JewelManagementPopupState_NoEnoughJewelForPowerUp",
				curTargetJewel.powerupLevel, GetJewelShapeNameForMessage(curTargetJewel.shape),
				MAX_FEED_SLOT_COUNT-feedList.Count));
			return;
		}
		
		int powerUpCost = curTargetJewel.mn_Upgrade_Price;
		
		// When gold falls short, a two-button notice offers the gold shop and no request is sent.
		if (UserStat.MyStat.Gold < powerUpCost)
		{
			GameUI.OpenMessageTwoButtonPopupWithTextID("Common_Notice", "Common_GuideNeedGold",
				"Common_No", "Common_Yes", ()=>{
					GameUI.Instance.OpenShop_GoldTap_Button();
				}, null);
			
			GameUI.Instance.DelayedAction(delegate
			{
				uiStateBtnPowerUp.SetToggleState(STR_UIBTN_ACTIVE);
			},0.1f);
			
			return;
		}
		
		// The request runs on the Game instance's coroutine runner, not on this state.
		Game.Instance.StartCoroutine(sendJewelPowerUp());
	}
	
	private string GetJewelShapeNameForMessage(Jewel.JEWEL_SHAPE shapeType)
	{
		// An unlisted shape yields an empty string, so the toast still shows, just without a shape
		// name.
		switch(shapeType)
		{
			case Jewel.JEWEL_SHAPE.JEWEL_SHAPE_CIRCLE:
				return LocalizedText.GetText("JewelManagementPopupState_CircleJewel");
			case Jewel.JEWEL_SHAPE.JEWEL_SHAPE_HEART:
				return LocalizedText.GetText("JewelManagementPopupState_HearJewel");
			case Jewel.JEWEL_SHAPE.JEWEL_SHAPE_MARQUISE:
				return LocalizedText.GetText("JewelManagementPopupState_MarquiseJewel");
			case Jewel.JEWEL_SHAPE.JEWEL_SHAPE_SQUARE:
				return LocalizedText.GetText("JewelManagementPopupState_SquareJewel");
			case Jewel.JEWEL_SHAPE.JEWEL_SHAPE_TRIANGLE:
				return LocalizedText.GetText("JewelManagementPopupState_TriangleJewel");
			default:
				return string.Empty;
		}
	}

	public IEnumerator sendJewelPowerUp()
	{
		// The shop button, power-up and cancel stay locked until the request ends. On success they
		// stay locked until OnPlayPowerUpEffect's delayed step unlocks them, which also keeps
		// OnClosePopupState from closing the popup meanwhile.
		GameUI.TopShopButtonLock = true;
		uiStateBtnPowerUp.controlIsEnabled = false;
		uiBtnCancel.controlIsEnabled = false;
		var feedList_id = new List<long>();

		foreach(var feed in feedList)
		{
			feedList_id.Add(feed.id);
		}

		var ret = TWNetwork.RequestPacket("TWReqJewelPowerup" , curTargetJewel.id, feedList_id);

		// Polls once per frame until the network layer marks the request finished.
		while (ret.process_finished == false)
		{
			yield return null;
		}

		// On failure only the locks are undone; feedList and the target stay as they were.
		if (ret.ReceivedPacketSucceeded == false)
		{
			// do roll back things
			GameUI.TopShopButtonLock = false;
			uiStateBtnPowerUp.controlIsEnabled = true;
			uiBtnCancel.controlIsEnabled = true;
		}
	}	

	public void OnPlayPowerUpEffect(int lv, int sideEffectRes)
	{
		// The effect prefab is chosen by the target's color, written into the path as an integer.
		// It is parented under the magic animation, slightly in front of it.
		GameObject bgEnchantEffect = UnityEngine.Object.Instantiate(
				(GameObject)Game.contents.Load(string.Format("Prefabs/UIEffect/Popup_jewelUI_enchant_{0}", (int)curTargetJewel.color),
				typeof(GameObject)));
		bgEnchantEffect.transform.parent = animationMagic.transform;
		bgEnchantEffect.transform.localPosition = new Vector3(0, 0, -1);
		ParticleSystem bgParticle = bgEnchantEffect.particleSystem;
		// Toggles the particle effect: a playing one is stopped and cleared, and an idle one
		// starts.
		if ( bgParticle.isPlaying == true )
		{
			bgParticle.Stop();
			bgParticle.Clear();
		}
		else
		{
			bgParticle.Play();
		}
		var aniEvent = animationMagic.GetComponent<AniEvent>();
		// The routine handed to AniEvent applies the new level and side-effect result first, then
		// plays the option text animations, the second one 0.2 seconds after the first.
		aniEvent.SetRoutine(()=>
		{
			curTargetJewel.powerupLevel = lv;
			curTargetJewel.mnSideEffectRes = sideEffectRes;

			if (curTargetJewel.isPowerupLvMax() == false)
			{
				if (curTargetJewel.equipmentInstance != null)
				{
					if (curTargetJewel.equipmentInstance.IsMounted == true)
					{
						if(curTargetJewel.equipmentInstance.unitInstance!= null)
						{
							// Under the same mount conditions and isPowerupLvMax() test as
							// PopState, the unit reloads its big portrait.
							curTargetJewel.equipmentInstance.unitInstance.LoadBigPortrait();
						}	
					}
				}
			}
			
			upgradedOptionText.animation.wrapMode = WrapMode.Once;
			expectOptionText.animation.wrapMode = WrapMode.Once;
			bool result = upgradedOptionText.animation.Play("Artifact_Upgrade");		
			
			GameUI.Instance.DelayedAction(()=>
			{
				if ( expectOptionText != null )
				{
					bool optionResult = expectOptionText.animation.Play("Artifact_Upgrade");
				}
			}, 0.2f);
			
			// Empties the feed and rebuilds the material list from Game.jewelInstanceDic, with the
			// slots redrawn.
			feedList.Clear();
			OnClickPopState();
			// Two seconds later the effect object is destroyed and the controls unlocked. The null
			// checks cover a popup torn down in between, since teardown nulls these fields and
			// UpdateAccordingFeedList then returns early.
			GameUI.Instance.DelayedAction(()=>
			{
				if(bgParticle != null)
				{
					bgParticle.Stop();
					bgParticle.Clear();
				}
				GameObject.Destroy(bgEnchantEffect);
				UpdateAccordingFeedList();
				GameUI.TopShopButtonLock = false;
				if ( uiStateBtnPowerUp != null )
					uiStateBtnPowerUp.controlIsEnabled = true;
				if ( uiBtnCancel != null )
					uiBtnCancel.controlIsEnabled = true;
				if ( curTargetJewel != null )
				{
					// If isPowerupLvMax() is false after the update, the target icon animation and
					// the max-upgrade effect play.
					if ( curTargetJewel.isPowerupLvMax() == false )
					{
						bool iconResult = bgTargetItemIcon.animation.Play();
						bgMaxUpgradeEffect.SetActive(true);
					}
				}
				if (curTargetJewel != null)
				{
					// A multiple-enchant result is announced through the chat UI.
					if(curTargetJewel.IsMultipleEnchant())
					{
						TWChatUI chatUI = GameUI.uiCommonUI.transform.Find("Messenger/ChattingUI").GetComponent<TWChatUI>();
						if (chatUI != null)
						{
							chatUI.SendNotify(curTargetJewel, TWChatUI.GotType.SUCCESS_MULTIPLE_ENCHANT);
						}
					}	
				}
			}, 2f);
		}, 1);
		if (animationMagic != null)
			animationMagic.Play("JewelPowerUP_Success");
		
		Game.twSound.SE_Play("request02", false);
	}
	
	public override void OnClosePopupState()
	{
		// Closing from outside acts like a cancel tap, but is ignored while the cancel button is
		// disabled during a request or the success effect.
		if (uiBtnCancel.controlIsEnabled)
		{
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			PopState(ref ptr);
		}
	}
	
	/// <summary>
	/// Order matters: the selection is emptied before the list is rebuilt and redrawn, so filtering
	/// and slot drawing see no stale feed.
	/// </summary>
	public void OnClickPopState()
	{
		// Reset GUI
		OnRemoveTargetItem();
		SetMaterialList();
		UpdateAccordingFeedList();
	}

	/// <summary>
	/// Lists the jewels that can be fed to the target, every unsocketed jewel but the target itself;
	/// a tap feeds one or takes it back.
	/// </summary>
	private void SetMaterialList()
	{
		List<TWElementSO> materials = new List<TWElementSO>();
		foreach (TWJewelInstance jewel in Game.jewelInstanceDic.Values)
		{
			if (jewel != curTargetJewel && !jewel.IsMounted)
				materials.Add(jewel);
		}
		// The empty-material text shows only when no candidate jewel exists.
		emptyMaterial.SetActive(materials.Count == 0);
		foregroundItemScrollList.Clear(false);
		ItemScrollList.SortItemList(materials, curForegroundSortType);
		foregroundItemScrollList.SetItemList(materials);
		foregroundItemScrollList.SetIconTapDelegate(OnClickFeedSlotIcon_Remove);
		foregroundItemScrollList.SetIconFilterDelegate(Convert2FilterImg);
	}
	
	/// <summary>
	/// Empties the feed slots: the jewels fed to the target are gone after a powerup.
	/// </summary>
	private void OnRemoveTargetItem()
	{
		feedList.Clear();
	}

	private void UpdateAccordingFeedList()
	{
		// Returns early after teardown, which nulls this text, so delayed callbacks cannot touch
		// released UI.
		if (upgradedOptionText == null)
			return;
		
		// When isPowerupLvMax() is true, the option preview is shown and a cost is charged. When
		// it is false, the completed text shows instead.
		bool powerUpable = curTargetJewel.isPowerupLvMax();
		
		upgradedOptionText.gameObject.SetActive(powerUpable);
		expectOptionText.gameObject.SetActive(powerUpable);
		arrowIcon.SetActive(powerUpable);
		completedPowerUpText.SetActive(!powerUpable);

		if ( powerUpable == true )
		{
			// This scratch instance copies the target's rsc_id with powerupLevel one higher, and
			// is read only for its option value to preview the next level.
			TWJewelInstance tempJewel = ScriptableObject.CreateInstance<TWJewelInstance>();
			
			tempJewel.id = 0;
			tempJewel.rsc_id = curTargetJewel.rsc_id;
			tempJewel.powerupLevel = curTargetJewel.powerupLevel + 1;
			
			string option = string.Empty;
			if ( curTargetJewel.color != Jewel.JEWEL_COLOR.JEWEL_NONE )
			{
				// Rate options get a percent sign, so a value of 5 reads "option +5%", while other
				// options read "option +5". Nothing is written for JEWEL_NONE.
				if (EquipmentOption.IsRate(curTargetJewel.option.function))
				{
					option =LocalizedText.GetText(EquipmentOption.GetUiText(curTargetJewel.option.function));
					upgradedOptionText.Text = string.Format("{0} +{1}%", option, curTargetJewel.option.value);
					expectOptionText.Text = string.Format("+{0}%", tempJewel.option.value);
				}
				else
				{
					option =LocalizedText.GetText(EquipmentOption.GetUiText(curTargetJewel.option.function));
					upgradedOptionText.Text = string.Format("{0} +{1}", option, curTargetJewel.option.value);
					expectOptionText.Text = string.Format("+{0}", tempJewel.option.value);
				}
			}			
		}
		
		// The cost shown is the target's upgrade price when it can power up, and 0 otherwise.
		int currentTicketNum = 0;
		if ( curTargetJewel != null )
		{
			if ( curTargetJewel.isPowerupLvMax() == true )
				currentTicketNum = curTargetJewel.mn_Upgrade_Price;
		}
		
		for ( int i = 0; i < MAX_FEED_SLOT_COUNT; i++ )
		{
			feedItemIcons[i].Clear();
			var itemOfslot = feedSlotBtns[i].transform.Find("Text")
				.GetComponent<SpriteText>();
			
			// Slot i shows feedList[i], and slots past the end of the list stay empty. Empty slots
			// prompt for a material only while the magic animation is idle and isPowerupLvMax() is
			// true.
			if (i < feedList.Count)
			{
				feedItemIcons[i].SetItem(feedList[i]);
				feedSlotBtns[i].Data = feedList[i];
				itemOfslot.Text = string.Empty;
			}else
			{
				feedItemIcons[i].SetItem(null);
				feedSlotBtns[i].Data = null;
				if ( animationMagic.isPlaying == true || curTargetJewel.isPowerupLvMax() == false )
					itemOfslot.Text = string.Empty;
				else
					itemOfslot.Text = LocalizedText.GetText("Common_ChoiceMaterial");
			}
			
			feedItemIcons[i].SetSize(110, 110);
		}
		
		bgTargetItemIcon.Clear();
		bgTargetItemIcon.SetItem(curTargetJewel);
		bgTargetItemIcon.SetSize(120, 120);
		
		powerUpCost.SetCost(TWGoodsType.Type.GOLD, currentTicketNum, 28, string.Empty);
		// The button becomes active only when every slot is fed.
		uiStateBtnPowerUp.SetToggleState(( feedList.Count >= MAX_FEED_SLOT_COUNT ) ? STR_UIBTN_ACTIVE : STR_UIBTN_DEACTIVE);
		
		// Reruns the list filter so the blind, new and select marks match the updated feedList.
		foregroundItemScrollList.ResetIconFilterDelegate(Convert2FilterImg);
	}
}
