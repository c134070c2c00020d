/*
 * Drives one exploration row in the explore list popup. SetExplore finds the row's parts once and
 * binds an Explore; UpdateData and UpdateState then show one block per state (locked, hero
 * selection or normal, exploring, rewarded), and Update counts down the remaining time every
 * frame, turning a finished exploration to CLEARED. Start, stop and reward send requests through
 * TWNetwork and redraw when they return. Selecting a STAGE1 or PROGRESS row spreads or collapses
 * it and asks the list to refresh through refreshCallback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using GarsaTo;

public partial class ExploreListItemContainer : UIListItemContainer 
{
	// UI components
	Transform transNormal;	
    Transform transSelectHero;
	Transform transExploring;
	Transform transLocked;
	Transform transRewarded;
	Transform transReward;
	Transform transSpreadFrame; 
	
	Transform[] transStageImages;
	
	SpriteText txtRemainTime;
	GameObject txtStartObj;
	GameObject txtDisableStartObj;
	GameObject txtStopObj;
	
	UIButton btnFrame;
	UIButton btnStart;
	
	GameObject rewardItemObject;
	
	bool bSelect;
	int prevExploreValue;
	
	// Explore Target Item
	Explore targetExplore;
	
	public delegate void Refresh();
	ExploreListPopupState.ExploreCallback refreshCallback;
	
	ExploreListPopupState.ExploreCallback unsetCallback;
	
	ExploreListPopupState.SetListItemCallback setCallback;

	/// <summary>
	/// Three slots per row; ReleasePoolObject walks exactly these three.
	/// </summary>
	UnitIcon[] unitIcon = new UnitIcon[3]; 
	UnitIcon[] unitthumnailIcon = new UnitIcon[3];
	GameObject[] unitAttribute = new GameObject[3];	
	
	UIButton[] unitButton = new UIButton[3];
	UIButton[] rewardButton = new UIButton[3];
	
	// cache
	Explore.State prevState;

	/// <summary>
	/// A row with no exploration bound counts as LOCKED.
	/// </summary>
	public Explore.State CurrState
	{
		get
		{
			if(targetExplore == null) return Explore.State.LOCKED;
			return targetExplore.state;
		}
	}
	
	public void Refresh_Item()
	{
		UpdateData();		
	}
	

	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void OnUnlockButton(ref POINTER_INFO info)
	{
	}
	
	/// <summary>
	/// Waits a frame at a time until the start request finishes, then redraws from the updated
	/// exploration.
	/// </summary>
	public IEnumerator StartExplore()
	{
		TWNetResult ret = TWNetwork.RequestPacket("TWReqExploreStart",targetExplore.exploreId);
		while (!ret.process_finished) yield return null;
		UpdateData();
	}
	
	private void StartLoadingExplore()
	{
		// The coroutine is run on Game.Instance rather than on this row.
		Coroutine cor = Game.Instance.StartCoroutine( StartExplore() );
	}
	
	public IEnumerator StopExplore()
	{
		TWNetResult ret = TWNetwork.RequestPacket("TWReqExploreStop",targetExplore.exploreId);
		while (!ret.process_finished) yield return null;
		UpdateData();
	}
	
	
	
	/// <summary>
	/// Stopping is only offered while exploring, and only after the player confirms in the
	/// two-button popup.
	/// </summary>
	public void OnClick_Stop(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		if(targetExplore.state != Explore.State.PROGRESS) return;
		
		GameUI.OpenMessageTwoButtonPopupWithTextID(
			"Common_Notice",
			"ExploreListItemContainer_ExploreCancel",
			"Common_No",
			"Common_Yes",
			()=>{
				Coroutine cor = Game.Instance.StartCoroutine( StopExplore() );
			}, null);
	}
	
	
	public void OnClick_ExpBtn(ref POINTER_INFO ptr)
	{
			
	}
	
	public void OnClick_RewardBtn(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		// The pressed button's Data must hold an ExploreRewardItem; types other than the three
		// tickets open nothing.
		ExploreRewardItem rewItem = (ExploreRewardItem) ptr.targetObj.Data;
		
		switch(rewItem.type)
		{
		case TWGoodsType.Type.UNIT_TICKET :
			// Each ticket case builds a new instance with the reward's resource ID so the info
			// popup can show that ticket.
			TWUnitTicketInstance unitTicket = ScriptableObject.CreateInstance<TWUnitTicketInstance>();
			unitTicket.rsc_id =  rewItem.rscId;					
			EtcInfoPopupState.PushEtcInfoPopupState(unitTicket);
			break;
		case TWGoodsType.Type.EQUIPMENT_TICKET :
			TWEquipmentTicketInstance equipTicket = ScriptableObject.CreateInstance<TWEquipmentTicketInstance>();
			equipTicket.rsc_id = rewItem.rscId;
			EtcInfoPopupState.PushEtcInfoPopupState(equipTicket);
			break;
		case TWGoodsType.Type.JEWEL_TICKET :
			TWJewelTicketInstance jewelTicket = ScriptableObject.CreateInstance<TWJewelTicketInstance>();
			jewelTicket.rsc_id = rewItem.rscId;
			EtcInfoPopupState.PushEtcInfoPopupState(jewelTicket);
			break;
		}
		
	}
	
	/// <summary>
	/// Redraws the countdown every frame once an exploration is bound.
	/// </summary>
	public void Update()
	{
		if(targetExplore == null) return;
		
		UpdateTime();
	}
	
	public void UpdateData(Explore exploreItem = null)
	{
		// The argument only decides whether to go on; every step below reads targetExplore.
		if(exploreItem == null)
			exploreItem = targetExplore;
		
		if(exploreItem == null) return;
			
		UpdateState();
		
		UpdateTime();
		
		ScanChildren();
		
		UpdateCamera();
	}
	
	public void UpdateTime()
	{
		if(targetExplore == null) return;
		
		int remainTime = 0;
		
		if(targetExplore.state == Explore.State.PROGRESS)
		{
			// Remaining seconds are the finish time minus the estimated server time, for example
			// 5000 - 4400 = 600, ten minutes.
			remainTime = 
				targetExplore.finishTime - (int)TWNetwork.EstimatedCurrentServerTime;
			
			// When time is up the row collapses and the state is set to CLEARED locally, so the
			// reward block shows without a server round trip.
			if(remainTime <= 0)
			{
				SetSelected(false);
				targetExplore.state = Explore.State.CLEARED;
				UpdateState();
			}			
			
			int min = TimeDealer.HMSToM(remainTime);
			int sec = TimeDealer.HMSToS(remainTime);
			int hour = TimeDealer.HMSToH(remainTime);
			
			txtRemainTime.Text = 
				LocalizedText.GetText("ExploreListItemContainer_RemainTime",
				                  hour, min, sec);
		}
	}
	
	public Explore GetTargetExplore()
	{
		return targetExplore;
	}
	
	/// <summary>
	/// The state is redrawn on every call; size and layout only change when the selection flips on
	/// a STAGE1 or PROGRESS row.
	/// </summary>
	public void SetSelected(bool onoff)
	{
		bool bPrevSelect = bSelect;
		
		bSelect = onoff;
		
		UpdateState();
		
		// if current state is stage 1. collapse/spread
		if(CurrState == Explore.State.STAGE1 || 
			CurrState == Explore.State.PROGRESS)
		{
			if(bSelect!=bPrevSelect)
			{
                if (bSelect)
                {
                    // Spread: the row is 230 high, the spread frame is at full scale and Pivot
                    // moves up 41.
                    itemSize = new Vector2(661, 230);
					transSpreadFrame.localScale = new Vector3(1,1,1);
					transform.Find("Pivot").localPosition = new Vector3(0,41,0);
				}
                else
                {
                    // Collapsed: the row is 148 high and the spread frame's Y scale is 0, which
                    // hides it.
                    itemSize = new Vector2(661, 148);
					transSpreadFrame.localScale = new Vector3(1,0,1);
					transform.Find("Pivot").localPosition = new Vector3(0,0,0);
				}
				
				// The list is told to refresh because the row's item size has changed.
				refreshCallback();
			}
		}
	}
	
	public bool GetSelected()
	{
		return bSelect;
	}
	
	#region Scanning Frame
	
	private void UpdateFrame(float value)
	{
		btnFrame.Color = new Color(value, value, value);
	}
	
	/// <summary>
	/// 1 shows the on frame, 2 shows the off frame, and 0, 3 or any other value hide both.
	/// </summary>
	private void UpdateImageFrame(int type)
	{
		GameObject frameOn = transform.Find("Pivot/ImageFrame/Frame_on").gameObject;
		GameObject frameOff = transform.Find("Pivot/ImageFrame/Frame_off").gameObject;
		
		frameOn.SetActive(false);
		frameOff.SetActive(false);
			
		switch(type)
		{
		case 0:
			break;
		case 1:
			frameOn.SetActive(true);
			break;
		case 2:
			frameOff.SetActive(true);
			break;
		case 3:
			break;
		}
	}
	
	#endregion

	#region Scanning Child Components
	
	
	 
	
	/// <summary>
	/// Locked rows state the required stamina and are drawn at half brightness with the off frame.
	/// </summary>
	private void UpdateState_Locked()
	{
		transLocked.gameObject.SetActive(true);
		
		SpriteText text = transLocked.Find("Text_Locked").GetComponent<SpriteText>();
		
		text.Text = LocalizedText.GetText("ExploreListItemContainer_ExploreLocked", 
			targetExplore.requireStaminaPoint);
		
		UpdateFrame(0.5f);
		UpdateStageImage(true, 0.5f);
		UpdateImageFrame(2);
	}
	
	#endregion
	
	
    /// <summary>
    /// Each icon slot that is set is handed back through ReleaseObject; empty slots are skipped.
    /// </summary>
    public void ReleasePoolObject()
    {
        for (int i = 0; i < 3; i++)
        {
            if (unitIcon[i] != null)
            {
                unitIcon[i].ReleaseObject();
            }

            if (unitthumnailIcon[i] != null)
            {
                unitthumnailIcon[i].ReleaseObject();
            }
        }
    }
	
	#region UI Delegates
	
	private static void OnBuyEnergyButton()
	{
		GameUI.Instance.OpenShop_EnergyTap_Button();
	}
	
	private void OnStartButton()
	{
		StartLoadingExplore();
	}
	
	private void OnStopButton()
	{
		Coroutine cor = Game.Instance.StartCoroutine( StopExplore() );
	}
	
	/// <summary>
	/// The static tab fields are set before the push, so they are already in place when the hero
	/// pub state is entered; OnTransferHero does the same with other tabs.
	/// </summary>
	private static void OnSupportHero()
	{
		HeroPubUIPopupState.defaultTabIdx = 2;
		HeroPubUIPopupState.selectedTabNum = 3; 
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}
	
	private static void OnTransferHero()
	{
		HeroPubUIPopupState.defaultTabIdx = 3;
		HeroPubUIPopupState.selectedTabNum = 1; 
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI);
	}
	
	/// <summary>
	/// On success the state is redrawn, the list refreshed and a sound played; on failure nothing
	/// changes.
	/// </summary>
	private void OnReceiveExploreReward(TWNetResult result)
	{
			if(result.ReceivedPacketSucceeded)
			{
				UpdateState();
				
				// refresh cell UI first
				if(refreshCallback != null)
				{
					refreshCallback();
				}
				
				Game.twSound.SE_Play("request07", false, 1f, 1f);
	        }
	}
	#endregion

	/// <summary>
	/// Starts the explore from the hero-selection step. It acts on the press, which is also what
	/// the explore tutorial sends.
	/// </summary>
	public void OnClick_Start(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS) return;
		if(targetExplore == null || targetExplore.state != Explore.State.STAGE1) return;
		
		// The heroes set on the deck are saved before the start that sends them off.
		Game.exploreSet.SaveExploreDeck(StartLoadingExplore);
	}

	/// <summary>
	/// Collects the reward of an exploration that is back; the heroes it raised are then shown.
	/// </summary>
	public void OnClick_Reward(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		if(targetExplore == null || targetExplore.state != Explore.State.CLEARED) return;
		
		// The exploration is held in a local so the callback acts on the one that was requested,
		// even if the row is later bound to another.
		Explore explore = targetExplore;
		TWNetwork.RequestPacket("TWReqExploreReward", explore.exploreId).callback_DealWithResp = delegate(TWNetResult result)
		{
			OnReceiveExploreReward(result);
			if(result.ReceivedPacketSucceeded)
				ExploreExpPopupState.PopState(explore);
		};
	}

	/// <summary>
	/// Shows an exploration in this row: finds the row's parts under Pivot once (each state's
	/// block, the remaining time, the frame, start, stop and reward buttons), wires the buttons,
	/// and keeps the list's refresh and select handlers.
	/// </summary>
	public void SetExplore(Explore explore, ExploreListPopupState.ExploreCallback refresh, EZInputDelegate select)
	{
		targetExplore = explore;
		refreshCallback = refresh;
		// The lookups and button wiring happen only on the first call; later calls just swap the
		// exploration and refresh handler, and the select handler stays the first one given.
		if(transNormal == null)
		{
			Transform pivot = transform.Find("Pivot");
			transNormal = pivot.Find("Normal");
			transSelectHero = pivot.Find("SelectHero");
			transExploring = pivot.Find("Exploring");
			transLocked = pivot.Find("Locked");
			transRewarded = pivot.Find("Rewarded");
			transSpreadFrame = pivot.Find("SpreadFrame");
			txtRemainTime = transExploring.Find("Text_RemainTime").GetComponent<SpriteText>();
			btnFrame = pivot.Find("1").GetComponent<UIButton>();
			btnFrame.SetInputDelegate(select);
			btnStart = transSelectHero.Find("Start_Btn").GetComponent<UIButton>();
			btnStart.SetInputDelegate(OnClick_Start);
			transExploring.Find("Stop_Btn").GetComponent<UIButton>().SetInputDelegate(OnClick_Stop);
			transRewarded.Find("Reward_Btn").GetComponent<UIButton>().SetInputDelegate(OnClick_Reward);
		}
		UpdateData();
	}
	
	/// <summary>
	/// Shows the block for the current state and hides the others. A STAGE1 row shows the hero
	/// selection while it is spread and the normal block while it is collapsed.
	/// </summary>
	private void UpdateState()
	{
		// All five blocks are hidden first so that exactly the current state's block is left
		// showing.
		transNormal.gameObject.SetActive(false);
		transSelectHero.gameObject.SetActive(false);
		transExploring.gameObject.SetActive(false);
		transLocked.gameObject.SetActive(false);
		transRewarded.gameObject.SetActive(false);
		
		switch(CurrState)
		{
		case Explore.State.LOCKED:
			UpdateState_Locked();
			break;
		case Explore.State.PROGRESS:
			transExploring.gameObject.SetActive(true);
			UpdateFrame(1f);
			UpdateStageImage(false, 1f);
			UpdateImageFrame(1);
			break;
		case Explore.State.CLEARED:
			transRewarded.gameObject.SetActive(true);
			UpdateFrame(1f);
			UpdateStageImage(false, 1f);
			UpdateImageFrame(1);
			break;
		case Explore.State.STAGE1:
			if(bSelect)
				transSelectHero.gameObject.SetActive(true);
			else
				transNormal.gameObject.SetActive(true);
			UpdateFrame(1f);
			UpdateStageImage(false, 1f);
			UpdateImageFrame(bSelect ? 1 : 0);
			break;
		}
		
		// The state just drawn is cached in prevState.
		prevState = CurrState;
	}
	
	/// <summary>
	/// Greys the stage images to the given brightness when dim is set, and restores them otherwise.
	/// </summary>
	private void UpdateStageImage(bool dim, float value)
	{
		// With no stage images found there is nothing to tint.
		if(transStageImages == null) return;
		
		// dim with 0.5 gives a mid grey; otherwise white restores the sprite's own colors.
		Color color = dim ? new Color(value, value, value) : Color.white;
		foreach(Transform image in transStageImages)
		{
			if(image == null) continue;
			
			SpriteRoot sprite = image.GetComponent<SpriteRoot>();
			if(sprite != null)
				sprite.SetColor(color);
		}
	}
}
