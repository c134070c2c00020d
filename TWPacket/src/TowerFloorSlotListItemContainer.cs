/*
 * Shows one floor of the tower dungeon list, with the player and friend markers placed on it.
 * InitData stores the row index and Stage and returns any pooled buttons the row still holds. It
 * then runs init to cache child references and zigzag the row, and updatedata to draw the boss,
 * ready, clear, locked and reward marks from the player's current stage id. update, run after
 * updatedata, takes the player button from the object pool on the player's floor or returns it on
 * any other floor; FriendPositionCheck then puts up to two friend buttons on the floor. Taps on
 * the floor or on a friend button go to the tower popup state, which receives this row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

//=====================================
// TowerFloorSlotListItemContainer
// (에센스 던전: 층선택 아이템컨테이너)
//=====================================
sealed public class TowerFloorSlotListItemContainer : UIListItemContainer
{
    /// <summary>
    /// Row index from InitData; it sets the zigzag side, and idx minus one sets the boss and reward
    /// cadence.
    /// </summary>
    [SerializeField]
    private int idx = 0;

    private object m_data = null;

    private Transform rewardIconTrans = null;
    private Transform rootTrans = null;

    // 층 선택 표시 영역
    private GameObject objSelectFrame = null;

    // 유저/친구들 버튼 관련
    private GameObject objUserButton = null;
    private BoxCollider colUserButton = null;
    private GameObject objFriendButton01 = null;
    private GameObject objFriendButton02 = null;

    /// <summary>
    /// Width and height passed to the boss icon creator.
    /// </summary>
    Vector2 bossIconSize = new Vector2(178, 116);

    //==================================
    // Create / Delete

    public object itemData
    {
        get { return m_data; }
    }

    /// <summary>
    /// Order matters: pooled buttons are returned before init and updatedata redraw, so a reused
    /// row starts without the player and friend buttons of its earlier floor.
    /// </summary>
    public void InitData(int index, object data)
    {
        idx = index;
        m_data = data;

        ReleasePoolingObj();

        init();

        updatedata();
    }

    public void init()
    {
        rootTrans = transform;


        rewardIconTrans = rootTrans.Find("Frame/Reward/Icons");

        Transform selectFrameTrans = rootTrans.Find("Frame/SelectFrame");
        if (selectFrameTrans != null)
            objSelectFrame = selectFrameTrans.gameObject;
        else
            objSelectFrame = null;

        // 지그재그 배치 ("층설명: 이미지, 버튼" 좌우 이동)
        Vector3 vPos = rootTrans.localPosition;
        // Even rows shift 4 right and odd rows 4 left. The shift is added to the current
        // localPosition, so the row's layout position must be reset before init runs on it again.
        if (idx % 2 == 0)
            vPos.x += 4.0f;
        else
            vPos.x -= 4.0f;
        rootTrans.localPosition = vPos;
    }

    override public void OnDestroy()
    {
        m_data = null;

        base.OnDestroy();
    }

    public void updatedata()
    {
        Stage stage = m_data as Stage;

        // For idx 1, stageIDX is 0, so that row is both a boss floor (every tenth: 0, 10, 20) and
        // a reward floor (every fifth: 0, 5, 10). For idx 0, stageIDX is -1, which C# remainder
        // keeps negative, so that row is neither.
        int stageIDX = idx - 1;

        // With no data, the row keeps what its prefab shows and the floor button is not wired.
        if (m_data != null)
        {
            // 층 선택 버튼..
            rootTrans.Find("Frame/Frame01").GetComponent<UIButton>().SetInputDelegate(OnFloorButton);

            // 층 'Boss' 이미지..
            GameObject objBoss = rootTrans.Find("Boss").gameObject;
            objBoss.SetActive((stageIDX % 10) == 0);

            // 층 'Reward' 이미지 및 수량
            int bossUnitID = stage.BossUnit;
            // MineStageID is compared with each floor's stageId, and 0 counts every floor as
            // cleared. Example with MineStageID 7: stage 7 shows ready, stages below 7 show clear,
            // and stages above 7 show locked.
            rootTrans.Find("Frame/Ready").gameObject.SetActive((UserStat.MyStat.MineStageID > 0) && (UserStat.MyStat.MineStageID == stage.stageId));
            rootTrans.Find("Frame/ClearMark").gameObject.SetActive((UserStat.MyStat.MineStageID == 0) || (UserStat.MyStat.MineStageID > stage.stageId));
            rootTrans.Find("Frame/locked").gameObject.SetActive(UserStat.MyStat.MineStageID > 0 && UserStat.MyStat.MineStageID < stage.stageId);
            // 층: UPDATE
            if (stageIDX % 5 == 0)
            {
                // A new reward icon is created under the holder on each call; its layer is copied
                // from the holder so that the same camera culling draws it.
                GameObject goGoodsIcon = TWGoodsTypeInstance.CreateGoodsIcon((TWGoodsType.Type)stage.rewardType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_XSMALL, stage.rewardID);
                goGoodsIcon.transform.parent = rewardIconTrans;
                goGoodsIcon.layer = rewardIconTrans.gameObject.layer;
                goGoodsIcon.transform.localPosition = Vector3.zero;

                SpriteText effectText = rootTrans.Find("Frame/Reward/Text").GetComponent<SpriteText>();
                effectText.Text = TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, stage.rewardAmount);
            }
            else
                rootTrans.Find("Frame/Reward").gameObject.SetActive(false);

            // 보스 아이콘
            Unit bossUnit = UnitSys.GetUnit(bossUnitID);
            // The icon is built from the boss unit's resource value as a string, at the fixed boss
            // size.
            TPOIconCreater.Create(TPOIconCreater.TPO_TYPE.HERO, rootTrans, "Frame/Boss", bossUnit.resource.ToString(), bossIconSize.x, bossIconSize.y, false);
        }
    }

    ///////////////////////////////////////////////////////////////////////////////////////////
    // 유저 and Friends 만 적용 /////  ( 개별적으로 ) 
    public void ReleasePoolingObj()
    {
        if (objUserButton != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_User_Button", objUserButton);
            objUserButton = null;
        }
        if (colUserButton != null)
        {
            colUserButton = null;
        }
        /// Friends
        if (objFriendButton01 != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_Friend_Button01", objFriendButton01);
            objFriendButton01 = null;
        }
        if (objFriendButton02 != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_Friend_Button02", objFriendButton02);
            objFriendButton02 = null;
        }
    }

    /// <summary>
    /// Collects this floor's entries in list order. It then returns the friend buttons already
    /// under the two anchors and takes fresh ones for the first two entries only: entry 0 goes
    /// left, entry 1 goes right.
    /// </summary>
    private void FriendPositionCheck(int floor)
    {
        List<UserFloorPositionData> templist = new List<UserFloorPositionData>(); ;
        foreach (UserFloorPositionData item in GeneralData.GetGeneralData().towerUserPosDataList)
        {
            if (item.floor == floor)
            {
                templist.Add(item);
            }
        }

        /// 초기화~
        Transform target = rootTrans.Find("Friend_Button01/TowerDungeon_Friend_Button01(Clone)");
        if (target != null)
            objFriendButton01 = target.gameObject;
        target = rootTrans.Find("Friend_Button02/TowerDungeon_Friend_Button02(Clone)");
        if (target != null)
            objFriendButton02 = target.gameObject;

        if (objFriendButton01 != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_Friend_Button01", objFriendButton01);
            objFriendButton01 = null;
        }
        if (objFriendButton02 != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_Friend_Button02", objFriendButton02);
            objFriendButton02 = null;
        }

        /// 부모의 위치를 기준으로 좌우 배치
        for (int i = 0; i < templist.Count; i++)
        {
            // A third or later entry on the floor gets no button.
            if (i > 1) break;
            UserFloorPositionData item = templist[i];

            if (i == 1)    // right
            {
                objFriendButton02 = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/TowerDungeon_Friend_Button02");
                objFriendButton02.transform.parent = rootTrans.Find("Friend_Button02");
                objFriendButton02.transform.localScale = Vector3.one;
                objFriendButton02.transform.localPosition = Vector3.zero;
            }
            else            // left
            {
                objFriendButton01 = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/TowerDungeon_Friend_Button01");
                objFriendButton01.transform.parent = rootTrans.Find("Friend_Button01");
                objFriendButton01.transform.localScale = Vector3.one;
                objFriendButton01.transform.localPosition = Vector3.zero;
            }

            GameObject friendButton = (i == 1) ? objFriendButton02 : objFriendButton01;

            UIButton buttonUser = friendButton.GetComponent<UIButton>();
            buttonUser.SetInputDelegate(OnNestedFriendButton);

            // 실제 친구의 프로필 이미지 주입
            Friend friend = TWSocial.Instance.GetFriend(item.userID);
            PackedSprite texPicture = friendButton.transform.Find("Photo").GetComponent<PackedSprite>();
            if (texPicture != null)
            {
                // The photo shows only for a known friend with a non-empty avatar URL, and an
                // empty URL shows the default picture. An entry that is not a friend leaves both
                // pictures as the pooled button had them.
                if (friend != null)
                {
                    if (friend.m_kSocialInfo.m_avatarURL != string.Empty)
                    {
                        friendButton.transform.Find("Photo").gameObject.SetActive(true);
                        friendButton.transform.Find("PhotoDefault").gameObject.SetActive(false);

                        TextureFileManager.LoadImage(texPicture.transform, friendButton.transform.Find("PhotoDefault"), friend.m_kSocialInfo.m_avatarURL, friend.m_kSocialInfo.m_nPlatformUid.ToString(), false, null);
                    }
                    else
                    {
                        friendButton.transform.Find("Photo").gameObject.SetActive(false);
                        friendButton.transform.Find("PhotoDefault").gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    //=======================================================
    public Stage SetSelected(bool isSelected)
    {
        // Returns null and changes nothing before init has run or when the prefab has no
        // SelectFrame; otherwise it toggles the frame and returns the bound Stage.
        if (rootTrans == null)
            return null;

        if (objSelectFrame == null)
            return null;

        objSelectFrame.SetActive(isSelected);
        return m_data as Stage;
    }

    private void OnFloorButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // The tower popup receives this row and works out the floor from it.
        TowerOfTreasureUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI) as TowerOfTreasureUIPopupState;
        if (popup != null)
        {
            popup.SelectTower(this);
        }
    }

    private void OnUnlockButton(ref POINTER_INFO ptr)
    {
    }

    private void OnNestedFriendButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        TowerOfTreasureUIPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_TOWER_OF_TREASURE_UI) as TowerOfTreasureUIPopupState;
        // The floor number comes from the popup; entries on that floor that are not known friends
        // are left out of the list passed to the friend list popup.
        int floornum = popup.CalcTowerFloor(this);

        // 친구 리스트의 추출
        List<Friend> friendslist = new List<Friend>();
        foreach (UserFloorPositionData item in GeneralData.GetGeneralData().towerUserPosDataList)
        {
            if (item.floor == floornum)
            {
                Friend friend = TWSocial.Instance.GetFriend(item.userID);
                if (friend != null)
                    friendslist.Add(friend);
            }
        }
        TowerNestedFriendListPopupState.ShowFriendListPopup(floornum, friendslist);
    }

    public GameObject GetRootObject()
    {
        if (rootTrans != null)
        {
            return rootTrans.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Fills the collider cache lazily from the user button; returns null while this row holds no
    /// user button.
    /// </summary>
    public BoxCollider GetUserButton()
    {
        if (colUserButton == null)
        {
            if (objUserButton != null)
            {
                colUserButton = objUserButton.GetComponent<BoxCollider>();
            }
        }
        return colUserButton;
    }

    /// <summary>
    /// Places the player's own button on the floor being played (and takes it back from any other
    /// floor), then the friends standing on this floor (rows run top floor first, so the floor is
    /// the stage's own index, not the row's). Runs after updatedata.
    /// </summary>
    public void update()
    {
        Stage stage = m_data as Stage;
        if (stage == null)
            return;

        // The player button is taken only while the row holds none, and it is returned when the
        // floor no longer matches, so repeated update calls do not stack buttons.
        bool isMyFloor = (UserStat.MyStat.MineStageID == stage.stageId);
        if (isMyFloor && objUserButton == null)
        {
            objUserButton = TWObjectPoolManager.GetInstance().GetPoolObject("Prefabs/TowerDungeon_User_Button");
            objUserButton.transform.parent = rootTrans.Find("User_Button");
            objUserButton.transform.localScale = Vector3.one;
            objUserButton.transform.localPosition = Vector3.zero;
            colUserButton = objUserButton.GetComponent<BoxCollider>();
        }
        else if (!isMyFloor && objUserButton != null)
        {
            TWObjectPoolManager.GetInstance().ReturnPoolObject("Prefabs/TowerDungeon_User_Button", objUserButton);
            objUserButton = null;
            colUserButton = null;
        }

        // Runs on every update, so the friend buttons are returned and taken again on each call.
        FriendPositionCheck(stage.stage_idx);
    }
}
