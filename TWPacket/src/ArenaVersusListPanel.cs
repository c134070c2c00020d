/*
 * Lists arena opponents from RankData.Instance as rows in the parent ArenaUIPopupState's scroll
 * list, and lets the player pick one to battle or ask for a new set. On open, the panel either
 * requests the list from the server with argument 0 when bNeedRefresh is set, or redraws what
 * RankData already holds. Both list replies mark which rankers have photos, pass their platform
 * ids to HubManager.Users and call update. update rebuilds the rows and starts UpdateThumbnail to
 * fill in the photos afterwards. Each row's action button carries its RankerInfo in Data, which
 * later steps read back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ArenaVersusListPanel : AbstractTabPanel
{
    public UIScrollList ScrollList { get { return (parentPopup as ArenaUIPopupState).BattleValueUserList; } }

    private SpriteText winBonusText7_1;
    private SpriteText winBonusText7_2;
    private SpriteText winBonusText10;
    private SpriteText winLeftText;

    private GameObject winBonusObj7;
    private GameObject winBonusObj10;

    /// <summary>
    /// Rows still waiting for photo setup. update fills this list and UpdateThumbnail empties
    /// it.
    /// </summary>
    private List<GameObject> uninitializedListItems = new List<GameObject>();

	/// <summary>
	/// Binds the bonus and remaining-win labels by fixed child paths and registers OnRefreshButton
	/// on the refresh button; destroy looks the same button up again to remove that delegate.
	/// </summary>
	public override void init (PopupState parent)
    {
		base.init(parent);
		
		winBonusText7_1 = this.transform.Find("Bar_Middle/WinBonus1/Text_WinBonus").GetComponent<SpriteText>();
		winBonusText7_2 = this.transform.Find("Bar_Middle/WinBonus1/Text_HonorBonus").GetComponent<SpriteText>();
		winBonusText10 = this.transform.Find("Bar_Middle/WinBonus2/Text_BattleBonus").GetComponent<SpriteText>();

		winBonusObj7 = this.transform.Find("Bar_Middle/WinBonus1").gameObject;
		winBonusObj10 = this.transform.Find("Bar_Middle/WinBonus2").gameObject;

		winLeftText = this.transform.Find("Bar_Middle/Text_WinLeft").GetComponent<SpriteText>();

		UIButton refreshButton = this.transform.Find("Bar_Right/00Button_Refresh").GetComponent<UIButton>();
        refreshButton.SetInputDelegate(OnRefreshButton);
	}

    public override void open()
    { 
        base.open();

        (parentPopup as ArenaUIPopupState).refreshBattleValueBar (true); 

        // The flag is cleared before sending, so reopening while the request is in flight redraws
        // current data instead of sending again; OnResponseMatchList calls update when the answer
        // arrives.
        if(bNeedRefresh)
        { 
            bNeedRefresh = false; 
            TWNetwork.RequestPacket("TWReqPVPMatchUserList", new object[] { 0 }).callback_DealWithResp = OnResponseMatchList;
        }
        else
        {
            // With no refresh pending, the rows are rebuilt from the RankData already held.
            update(); 
        }
    }

    /// <summary>
    /// Rebuilds every row from scratch: old rows are cleared through ArenaUIPopupState.ClearList,
    /// then one row per RankData.Instance.list entry is added in list order and queued for
    /// UpdateThumbnail. With an empty list no rows are added, and the thumbnail coroutine just
    /// waits one fixed update and then refreshes the camera.
    /// </summary>
    public override void update()
    {
		if ( parentPopup == null)
			return;

		if( ScrollList == null)
			return;

        ArenaUIPopupState.ClearList();
        
        // Rows from an earlier call are dropped from the queue so the thumbnail pass sees only the
        // rows built below.
        uninitializedListItems.Clear();

        RankData rankInfo = RankData.Instance;
        for (int i = 0; i < rankInfo.list.Count; ++i)
        {
            GameObject item = MakeRankerSlot(rankInfo.list[i]);
            
            uninitializedListItems.Add(item);

            ScrollList.AddItem(item);
        }

        ScrollList.UpdateCamera();

        parentPopup.SetSlotInfo();

        Coroutine coroutine = GameUI.Instance.StartCoroutine(UpdateThumbnail());
    }

    /// <summary>
    /// Sets each queued row's photo, and every visited row leaves the queue. Rankers without a
    /// photo keep the default image that MakeRankerSlot left showing. A non-empty avatar URL is
    /// loaded through TextureFileManager.LoadImage, and an empty one shows the default.
    /// </summary>
    IEnumerator UpdateThumbnail()
    {
        // Walks backwards so that removing the current row does not shift the rows still to be
        // visited.
        for (int i = uninitializedListItems.Count - 1; i >= 0; --i)
        {
            GameObject item = uninitializedListItems[i];

            PackedSprite photo = item.transform.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
            GameObject defaultphoto = item.transform.Find("01UserInfo/DefaultPhoto").gameObject;

            UIButton button = item.transform.Find("03Button").GetComponent<UIButton>();

            RankerInfo rankerInfo = button.Data as RankerInfo;

			// havePhoto is set by OnResponseMatchList or OnResponseRefresh; rows whose ranker
			// lacks it keep the default photo and leave the queue at once.
			if (rankerInfo.userInfo.havePhoto == false)
			{
				uninitializedListItems.Remove(item);
				continue;
			}

            // A non-empty URL switches to the photo object and hands both objects, the URL and the
            // platform uid as text to LoadImage.
            if (rankerInfo.friendData.m_kSocialInfo.m_avatarURL != string.Empty)
            {
                photo.gameObject.SetActive(true);
                defaultphoto.SetActive(false);

                TextureFileManager.LoadImage(photo.transform, defaultphoto.transform, rankerInfo.friendData.m_kSocialInfo.m_avatarURL, rankerInfo.friendData.m_kSocialInfo.m_nPlatformUid.ToString());
            }
            else
            {
                photo.gameObject.SetActive(false);
                defaultphoto.SetActive(true);
            }

            uninitializedListItems.Remove(item);
        }
        
        // After one fixed-update wait, rows queued in the meantime by a new update get another
        // pass; once the queue is empty, ScrollList.UpdateCamera runs a final time.
        yield return new WaitForFixedUpdate();

        if(uninitializedListItems.Count > 0)
        {
            Coroutine coroutine = GameUI.Instance.StartCoroutine(UpdateThumbnail());
        }
        else
        {
            Game.Instance.StopCoroutine(UpdateThumbnail());

            ScrollList.UpdateCamera();
        }
    }

    /// <summary>
    /// Sets each row's battle button from its ranker's arena_result_state. Rows in MyVersus,
    /// EnemyVersus or Enemy_Win are disabled whatever isEnable is, and ARENA_RESULT_NONE rows take
    /// isEnable. Rows in any other state are left as they were.
    /// </summary>
    private void SetStateAllBattleButton(bool isEnable)
    {
        for ( int i = 0 ; i < ScrollList.Count ; ++i)
        {
            UIListItemContainer item = ScrollList.GetItem(i) as UIListItemContainer;

            UIButton actionButton = item.transform.Find("03Button").GetComponent<UIButton>();
            RankerInfo rankerInfo = actionButton.Data as RankerInfo;

            SpriteText text = actionButton.transform.Find("Text").GetComponent<SpriteText>();

            switch (rankerInfo.arena_result_state)
            {
            case RankerInfo.ArenaResultState.MyVersus :
                actionButton.controlIsEnabled = false;
                    break;

                case RankerInfo.ArenaResultState.EnemyVersus :
                    actionButton.controlIsEnabled = false;
                    break;

                case RankerInfo.ArenaResultState.Enemy_Win :
                    actionButton.controlIsEnabled = false;
                    break;

                case RankerInfo.ArenaResultState.ARENA_RESULT_NONE :
                    {
                    actionButton.controlIsEnabled = isEnable;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Rows are cleared before the base hide; open or a list reply rebuilds them.
    /// </summary>
    public override void hide()
    {
		ArenaUIPopupState.ClearList();
        base.hide();
    }

	public override void destroy()
	{
        // cleanup
		UIButton refreshButton = this.transform.Find("Bar_Right/00Button_Refresh").GetComponent<UIButton>();
        refreshButton.RemoveInputDelegate(OnRefreshButton);

		base.destroy();
	}
    //--------------------------------------------------
    #region -- HandlerMethod --
    static void PriceButton()
    {
        GameUI.Instance.OpenShop_BattlePointTap_Button();
    }

    /// <summary>
    /// A tap opens the unit's info popup at the centre; an icon holding no unit does nothing.
    /// </summary>
    void OnUnitInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        UIButton button = ptr.targetObj as UIButton;

        UnitIcon unitIcon = button.GetComponent<UnitIcon>();
        
        if (unitIcon.GetUnit() != null)
            UnitInfoPopupState.ShowDisplay(unitIcon.GetUnit(), PopupState.PopupPosition.Center);
    }

    #endregion

    #region -- NetworkMessage --

    /// <summary>
    /// Handles the argument-0 request sent from open. The reply is dropped unless the arena
    /// substate is still stacked and its current tab is this panel type, so a late reply does not
    /// rebuild a list that is no longer showing.
    /// </summary>
    void OnResponseMatchList(TWNetResult result)
    {
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA) == false)
            return;
        
        ArenaUIPopupState challengeGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;

        if (challengeGSO.CurrentTabPanel == null)
            return;

        if (challengeGSO.CurrentTabPanel is ArenaVersusListPanel == false)
            return;

        // On success each ranker is marked: an image_url containing "unknown" at an index above 0
        // means no photo; anything else means a photo, and its platform uid is collected.
        if ( result.ReceivedPacketSucceeded == true)
        {
            List<long> userIds = new List<long>();

            foreach (RankerInfo info in RankData.Instance.list)
            {
                if (info.userInfo.image_url.IndexOf("unknown") > 0)
                {
                    info.userInfo.havePhoto = false;
                }
                else
                {
                    info.userInfo.havePhoto = true;
                    userIds.Add(info.friendData.m_kSocialInfo.m_nPlatformUid);
                }
            }

            // With a guest uid, the ids go to HubManager.Users with that uid and the server-given
            // device id; otherwise they go with zeros.
            if(PlayerInfo.guestUid != 0)
            {
                //set_users userId, fb id, os type
                HubManager.Users(userIds.ToArray(),PlayerInfo.guestUid,DeviceInfo.didFromServer);
            }
            else
            {
                HubManager.Users(userIds.ToArray(),0,0);
            }
            userIds.Clear();

            update();
        }
        else
        {
            // A failed request still redraws, using whatever RankData already holds.
            update();
        }
    }

    void MatchingRefreshCallBack()
    {
        // Rows are locked before the request so that none can be tapped into battle while it is
        // pending; the reply ends in update, which rebuilds them.
        SetStateAllBattleButton(false);
        
         TWNetwork.RequestPacket("TWReqPVPMatchUserList", new object[] { 1 }).callback_DealWithResp = OnResponseRefresh;
    }

    /// <summary>
    /// Handles the argument-1 reply like OnResponseMatchList, but without checking that the arena
    /// tab is still showing; success and failure both end in update.
    /// </summary>
    void OnResponseRefresh(TWNetResult result)
    {
        if (result.ReceivedPacketSucceeded == true)
        {
            List<long> userIds = new List<long>();

            foreach (RankerInfo info in RankData.Instance.list)
            {
                if (info.userInfo.image_url.IndexOf("unknown") > 0)
                {
                    info.userInfo.havePhoto = false;
                }
                else
                {
                    info.userInfo.havePhoto = true;
                    userIds.Add(info.friendData.m_kSocialInfo.m_nPlatformUid);
                }
            }
            
            if(PlayerInfo.guestUid != 0)
            {
                //set_users userId, fb id, os type
                HubManager.Users(userIds.ToArray(),PlayerInfo.guestUid,DeviceInfo.didFromServer);
            }
            else
            {
                HubManager.Users(userIds.ToArray(),0,0);
            }
            userIds.Clear();

            update();
        }
        else
        {
            update();
        }
    }

    #endregion

    /// <summary>
    /// A row's battle button: its ranker becomes the opponent of the arena's stage, and the party
    /// select opens.
    /// </summary>
    void OnBattleButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        RankerInfo ranker = (ptr.targetObj as UIButton).Data as RankerInfo;
        Battle.Instance.EnemyUserNo = ranker.friendData.id;
        Battle.Instance.pvpRevengerIndex = 0;
        // The stage is the first stage of the first dungeon in the PVP category for every ranker,
        // and the other two arguments are zero.
        Battle.stTempBattleInfo.Init(Game.dungeonSet.categoryList[(int)GarsaTo.Dungeon.DUNGEON_CATEGORY.PVP].dungeons[0].stages[0], 0L, 0);
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI);
    }

    /// <summary>
    /// Asks the server for a new list of opponents (argument 1); the rows are locked meanwhile.
    /// </summary>
    void OnRefreshButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        MatchingRefreshCallBack();
    }

    /// <summary>
    /// One opponent row: level, name and battle point, with the ranker on the action button's
    /// Data, where SetStateAllBattleButton and UpdateThumbnail read it. Both photo objects start
    /// hidden until UpdateThumbnail decides.
    /// </summary>
    private GameObject MakeRankerSlot(RankerInfo ranker)
    {
        // The prefab is loaded and instantiated anew for each row.
        Object obj = Game.contents.Load("Prefabs/ListItems/Arena_VersusListItemContainer", typeof(GameObject));
        GameObject gameObject = UnityEngine.Object.Instantiate(obj) as GameObject;

        SpriteText level = gameObject.transform.Find("01UserInfo/Text_Level").GetComponent<SpriteText>();
        UIDynamicLabel id = gameObject.transform.Find("01UserInfo/Text_ID").GetComponent<UIDynamicLabel>();
        SpriteText battlePoint = gameObject.transform.Find("01UserInfo/Text_BattlePoint").GetComponent<SpriteText>();

        level.Text = "Lv." + ranker.friendData.LEVEL.ToString();
        id.Text = ranker.friendData.nickname;
        Util.SetLocalizeText(battlePoint, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, ranker.battlePoint, 0, 0));

        gameObject.transform.Find("01UserInfo/Photo").gameObject.SetActive(false);
        gameObject.transform.Find("01UserInfo/DefaultPhoto").gameObject.SetActive(true);

        UIButton actionButton = gameObject.transform.Find("03Button").GetComponent<UIButton>();
        actionButton.Data = ranker;
        actionButton.SetInputDelegate(OnBattleButton);

        gameObject.GetComponent<UIListItemContainer>().ScanChildren();
        return gameObject;
    }
}
