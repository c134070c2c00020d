/*
 * Renders one beginner reward pack row and claims it from the server. Init stores the pack and
 * derives a RewardState from the pack's server progress, the user's level and a local got flag. It
 * then turns frames, particle effects, labels and the level text on or off by that state, and
 * shows the icon and title for the pack's goods type. A tap in the claim state finds the pack's
 * key in the protocol's dictionary and sends the claim. The response sets the got flag and reruns
 * Init to redraw the row; on success it also opens the reward popup with the goods received.
 */
using UnityEngine;
using System;
using GarsaTo;

public partial class StarterRewardListItemContainer : UIListItemContainer
{
	/// <summary>
	/// SetState yields only NEXT_LOCK, NEXT_GET or ALREADY_GET.
	/// </summary>
	enum RewardState
	{
		NEXT_REWARD = 0,	// 보상이 더 남았다.
		NEXT_LOCK,			// 레벨 제한에 걸림
		NEXT_GET,			// 획득 가능
		ALREADY_GET,		// 이미 받았음.
	}

	RewardState m_state;
	
	private BeginnerPack targetPack;

	public void init()
	{

	}

    override public void OnDestroy()
    {
        targetPack = null;
        base.OnDestroy();
    }

	/// <summary>
	/// Can run more than once on the same row, since the claim callback calls it again, so every
	/// state branch sets each of the seven elements explicitly.
	/// </summary>
	public void Init(BeginnerPack pack)
	{
		targetPack = pack;
		
		SetState();
		
		GameObject Button = transform.Find("Button").gameObject;
		GameObject Get = transform.Find("Get").gameObject;
		
		SpriteText Text_LevelLimit = transform.Find("Button/Text/Text_LevelLimit").GetComponent<SpriteText>();
		
		SpriteText Text_info = transform.Find("Button/Text/Text_info").GetComponent<SpriteText>();
		Util.SetLocalize(Text_info, "Common_GetReward");
		
		GameObject Frame_Black = transform.Find("Button/Frame_Black").gameObject;
		
		GameObject center_loop = transform.Find("ParticleEffect/particle_center_loop").gameObject;
		GameObject center_flare_NextReward = transform.Find("ParticleEffect/particle_center_flare_NextReward").gameObject;
		
		
		UIButton	Btn_Buy = transform.Find("Button/FrameButton_normal").GetComponent<UIButton>();
		Btn_Buy.SetInputDelegate(OnBuy);
		
		switch( m_state )
		{
			case RewardState.NEXT_REWARD:	// 다음 보상
				Get.SetActive(false);
				Button.SetActive( true );
				Frame_Black.SetActive(true);
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(false);
				Text_LevelLimit.gameObject.SetActive(true);
				// Concat receives one string that is already joined; for example, level 10 gives
				// "Lv.10".
				Text_LevelLimit.Text = Util.Concat("Lv." + pack.level);
				Text_info.gameObject.SetActive(false);
				
				break;
			case RewardState.NEXT_LOCK:	// 레벨 제한
				Get.SetActive(false);
				Button.SetActive( true );
				Frame_Black.SetActive(true);
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(true);
				Text_LevelLimit.gameObject.SetActive(true);
				Text_LevelLimit.Text = Util.Concat("Lv." + pack.level);
				Text_info.gameObject.SetActive(false);
				break;
			case RewardState.NEXT_GET:	// 획득가능
				Get.SetActive(false);
				Button.SetActive( true );
				Frame_Black.SetActive(false);
				center_loop.SetActive(true);
				center_flare_NextReward.SetActive(false);
				Text_LevelLimit.gameObject.SetActive(false);
				Text_info.gameObject.SetActive(true);
				break;
			case RewardState.ALREADY_GET:	// 이미 받음
				Button.SetActive( false );
				Frame_Black.SetActive(true);
				Get.SetActive(true);
				center_loop.SetActive(false);
				center_flare_NextReward.SetActive(false);
				Text_LevelLimit.gameObject.SetActive(false);
				Text_info.gameObject.SetActive(true);
				break;
		}

        SpriteText Text_title = transform.Find("Text_title").GetComponent<SpriteText>();
        // Goods types other than these four show no icon and leave the title text as it is.
        switch ((TWGoodsType.Type)pack.type)
        {
            case TWGoodsType.Type.JEWEL:
                transform.Find("Icon/1_Image").gameObject.SetActive(true);
                Text_title.Text = LocalizedText.GetText("Common_StarterRewardBegnner1");
                break;
            case TWGoodsType.Type.SILVER:
                transform.Find("Icon/2_Image").gameObject.SetActive(true);
                Text_title.Text = LocalizedText.GetText("Common_StarterRewardBegnner2");
                break;
            case TWGoodsType.Type.GOLD:
                transform.Find("Icon/3_Image").gameObject.SetActive(true);
                Text_title.Text = LocalizedText.GetText("Common_StarterRewardBegnner3");
                break;
            case TWGoodsType.Type.DIA:
                transform.Find("Icon/4_Image").gameObject.SetActive(true);
                Text_title.Text = LocalizedText.GetText("Common_StarterRewardBegnner4");
                break;
        }
    }

	/// <summary>
	/// Assigned from each claim response; while it is true, SetState keeps ALREADY_GET even if the
	/// server state does not yet read 2.
	/// </summary>
	private bool isGot;	// 이 화면에서 받기에 성공했다.

	/// <summary>
	/// A pack taken here or claimed before (the server's progress) is ALREADY_GET; otherwise the
	/// user's level decides between NEXT_GET and NEXT_LOCK.
	/// </summary>
	void SetState()
	{
		// The level check uses >=, so a pack for level 10 becomes claimable at level 10 itself.
		if( isGot || TWPacket.TWReqSupportBeginnerPackState.StateOf( targetPack ) == 2 )
			m_state = RewardState.ALREADY_GET;
		else if( UserStat.MyStat.Level >= targetPack.level )
			m_state = RewardState.NEXT_GET;
		else
			m_state = RewardState.NEXT_LOCK;
	}

	/// <summary>
	/// Only NEXT_GET sends the claim, keyed by the pack's id in the beginner pack table.
	/// </summary>
	private void OnBuy(ref POINTER_INFO info)
	{
		// A tap in any other state, locked included, does nothing and gives no feedback.
		if( info.evt != POINTER_INFO.INPUT_EVENT.TAP || m_state != RewardState.NEXT_GET )
			return;

		// The pack is matched by reference, not by value; if no entry holds this exact object, no
		// request is sent.
		foreach( var kv in ActiveSkillSys.GetProtocol<BeginnerPackProtocol>()._beginnerPackDict )
		{
			if( kv.Value != targetPack )
				continue;
			TWNetResult ret = TWNetwork.RequestPacket("TWReqSupportBeginnerPackAction", kv.Key);
			// Init redraws the row even on failure: with isGot false, the row returns to NEXT_GET
			// or NEXT_LOCK unless the server state already reads 2.
			ret.callback_DealWithResp = delegate(TWNetResult _packet) {
				isGot = _packet.ReceivedPacketSucceeded;
				OnBuyItemCallBack(_packet);
				if( isGot )
					OpenGetPopup( _packet.respPacket.GetField("retdata") );
			};
			return;
		}
	}

	/// <summary>
	/// A claimed pack shows what it gave in the reward popup.
	/// </summary>
	void OpenGetPopup( JSONObject retdata )
	{
		// The reward list is parsed from goods_take_info inside retdata into the popup's own goods
		// list, and the pack is set, before the sub-state is pushed.
		StarterRewardGetPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_GET_POPUP) as StarterRewardGetPopupState;
		popup.starterReward = targetPack;
		CommonPacket.ParseRewardList( popup.goodsTypeInstanceList, retdata.GetField("goods_take_info") );
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_GET_POPUP);
	}

    /// <summary>
    /// Redraws the row from the same pack so that the new isGot value takes effect.
    /// </summary>
    void OnBuyItemCallBack(TWNetResult result)
    {
        Init(targetPack);
    }
}
