/*
 * Shows the arena ranking as rows in the parent popup's BattleValueUserList, switching between the
 * world list and the friend list held by RankData. When bNeedRefresh is set, open requests the top
 * ranking and, on success, the friend ranking. The friend reply marks each ranker as an NPC or a
 * user, passes the user uids to HubManager.Users and redraws; without the flag, open redraws from
 * the data already held. Each redraw builds one row per ranker and starts a coroutine that fills
 * in profile photos. A visit tap stores the ranker and sends a visit request, and OnVisitCallback
 * later uses that stored ranker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaRankingPanel : AbstractTabPanel
{
    /// <summary>
    /// Selects which RankData list the panel shows; the ranking button toggles it.
    /// </summary>
    private enum RankingType
    {
        Top,
        Friend
    }

    /// <summary>
    /// Rows whose profile photo or default photo has not been shown yet. UpdateThumbnail removes
    /// each row once it has been handled.
    /// </summary>
    private List<GameObject> uninitializedListItems = new List<GameObject>();
    private ArenaRankingPanel.RankingType rank_type;
    private SpriteText rankingTypeText;
    /// <summary>
    /// Set on a visit tap and read by OnVisitCallback, so that callback needs a visit tap first.
    /// </summary>
    private RankerInfo selectedRanker;

    /// <summary>
    /// Taken from the parent popup, which must be an ArenaUIPopupState. When it is null, UpdateList
    /// and hide return early.
    /// </summary>
    public UIScrollList ScrollList
    {
        get
        {
            return (this.parentPopup as ArenaUIPopupState).BattleValueUserList;
        }
    }

    public override void init(PopupState parent)
    {
        base.init(parent);
        this.rank_type = ArenaRankingPanel.RankingType.Top;
        // The panel starts on the top ranking on every init.
        this.rankingTypeText = this.transform.Find("Bar_Right/01Text").GetComponent<SpriteText>();
        UIButton button = this.transform.Find("Bar_Right/00Button_Rank").GetComponent<UIButton>();
        button.SetInputDelegate(new EZInputDelegate(this.OnRankingTypeButton));
    }

    public override void open()
    {
        base.open();
        (this.parentPopup as ArenaUIPopupState).refreshBattleValueBar(true);
        // The refresh flag is cleared before the requests go out. The redraw then comes from the
        // response handlers instead of from here.
        if (this.bNeedRefresh)
        {
            this.bNeedRefresh = false;
            this.RefreshRankState();
        }
        else
        {
            this.update();
        }
    }

    private void RefreshRankState()
    {
        // First link of the chain: the handler for the top ranking requests the friend ranking.
        TWNetwork.RequestPacket("TWReqPVPRankStateTop").callback_DealWithResp = new TWNetResult.SuccessCallbackMethod(this.OnRankStateTopResult);
    }

    public override void update()
    {
        this.UpdateRankingText();
        this.UpdateList();
    }

    private void UpdateRankingText()
    {
        switch (this.rank_type)
        {
            case ArenaRankingPanel.RankingType.Top:
                Util.SetLocalize(this.rankingTypeText, "Common_TopRanking", new object[0]);
                break;
            case ArenaRankingPanel.RankingType.Friend:
                Util.SetLocalize(this.rankingTypeText, "Common_FriendRanking", new object[0]);
                break;
        }
    }

    private void UpdateList()
    {
        if (this.ScrollList == null)
        {
            return;
        }
        // Old rows and their pending thumbnails are dropped before the rows are rebuilt.
        this.ScrollList.ClearList(true);
        this.uninitializedListItems.Clear();
        RankData rankData = RankData.Instance;
        List<RankerInfo> list;
        if (this.rank_type == ArenaRankingPanel.RankingType.Top)
        {
            list = rankData.WorldRankList;
        }
        else
        {
            list = rankData.FriendRankList;
        }
        List<RankerInfo> rankers = list;
        RankerInfo myInfo = rankData.MyRankInfo;
        // When the player's own entry is missing, it is added to RankData's friend list itself, so
        // it stays there for later redraws.
        if (rankers == rankData.FriendRankList)
        {
            if (!rankers.Contains(myInfo))
            {
                rankers.Add(myInfo);
            }
        }
        // Sorts in place on RankData's list by battlePoint, highest first; for example 1200 comes
        // before 900. Each row shows the ranker's own rank field, not its position after this
        // sort.
        rankers.Sort((RankerInfo ranker1, RankerInfo ranker2) => ranker2.battlePoint.CompareTo(ranker1.battlePoint));
        for (int i = 0; i < rankers.Count; i++)
        {
            GameObject item = this.MakeRankerSlot(rankers[i]);
            this.uninitializedListItems.Add(item);
            this.ScrollList.AddItem(item);
        }
        // After all rows are added, the camera is updated and the thumbnail coroutine is started
        // on GameUI.Instance rather than on this panel.
        this.ScrollList.UpdateCamera();
        this.parentPopup.isa();
        GameUI.Instance.StartCoroutine(this.UpdateThumbnail());
    }

    private IEnumerator UpdateThumbnail()
    {
        // Walks backward so that Remove on a handled row does not shift rows not yet visited.
        for (int i = this.uninitializedListItems.Count - 1; i >= 0; i--)
        {
            GameObject item = this.uninitializedListItems[i];
            PackedSprite profile = item.transform.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
            GameObject default_profile = item.transform.Find("01UserInfo/DefaultPhoto").gameObject;
            // The ranker is read back from the visit button's Data, which MakeRankerSlot sets.
            RankerInfo ranker = item.transform.Find("04Button").GetComponent<UIButton>().Data as RankerInfo;
            // Rows whose profile is still requested stay queued. While any row remains, another pass starts after
            // the next fixed update.
            if (ranker.friendData.m_kSocialInfo.m_bProfileRequesting)
            {
                continue;
            }
            // A non-empty avatar URL shows the photo, with the platform uid passed as text. An empty one shows the
            // default photo.
            if (ranker.friendData.m_kSocialInfo.m_avatarURL != string.Empty)
            {
                profile.gameObject.SetActive(true);
                default_profile.SetActive(false);
                TextureFileManager.LoadImage(profile.transform, default_profile.transform, ranker.friendData.m_kSocialInfo.m_avatarURL, ranker.friendData.m_kSocialInfo.m_nPlatformUid.ToString(), false, null);
            }
            else
            {
                profile.gameObject.SetActive(false);
                default_profile.SetActive(true);
            }
            this.uninitializedListItems.Remove(item);
        }
        yield return new WaitForFixedUpdate();
        if (this.uninitializedListItems.Count > 0)
        {
            GameUI.Instance.StartCoroutine(this.UpdateThumbnail());
        }
        else
        {
            Game.Instance.StopCoroutine(this.UpdateThumbnail());
        }
    }

    public override void hide()
    {
        if (this.ScrollList == null)
        {
            return;
        }
        // Rows and pending thumbnails are cleared before the base hide.
        this.ScrollList.ClearList(true);
        this.uninitializedListItems.Clear();
        base.hide();
    }

    public override void destroy()
    {
        UIButton button = this.transform.Find("Bar_Right/00Button_Rank").GetComponent<UIButton>();
        button.SetInputDelegate(new EZInputDelegate(this.OnRankingTypeButton));
        base.destroy();
    }

    private GameObject MakeRankerSlot(RankerInfo ranker)
    {
        // Each row is a new instance of the list item prefab loaded through Game.contents.
        Object obj = Game.contents.Load("Prefabs/ListItems/Arena_RankListItemContainer", typeof(GameObject));
        GameObject gameObject = UnityEngine.Object.Instantiate(obj) as GameObject;
        Transform top = gameObject.transform.Find("02Top3");
        Transform rank = gameObject.transform.Find("03Rank");
        SpriteText rankNumber = rank.Find("Text_Rank").GetComponent<SpriteText>();
        SpriteText level = gameObject.transform.Find("01UserInfo/Text_Level").GetComponent<SpriteText>();
        UIDynamicLabel id = gameObject.transform.Find("01UserInfo/Text_ID").GetComponent<UIDynamicLabel>();
        SpriteText battlePoint = gameObject.transform.Find("01UserInfo/Text_BattlePoint").GetComponent<SpriteText>();
        UIButton visitButton = gameObject.transform.Find("04Button").GetComponent<UIButton>();
        Util.SetLocalize(gameObject.transform, "04Button/Text", "Common_Visit", new object[0]);
        // The ranker is kept on the visit button so that OnVisitButton and UpdateThumbnail can
        // read it back.
        visitButton.Data = ranker;
        visitButton.SetInputDelegate(new EZInputDelegate(this.OnVisitButton));
        // The player's own row cannot be visited.
        if (ranker.friendData.id == UserStat.MyStat.Userid)
        {
            visitButton.controlIsEnabled = false;
        }
        // Ranks below 4 show a NO badge instead of a number. For example rank 2 hides the number
        // block and activates NO2, while rank 7 hides the badge block and shows the text 7.
        if (ranker.rank < 4)
        {
            rank.gameObject.SetActive(false);
            top.Find("NO" + ranker.rank.ToString()).gameObject.SetActive(true);
        }
        else
        {
            top.gameObject.SetActive(false);
            rankNumber.Text = ranker.rank.ToString();
        }
        level.Text = "Lv." + ranker.friendData.LEVEL.ToString();
        id.Text = ranker.friendData.nickname;
        // Battle points are formatted with the NUMBER amount display.
        Util.SetLocalizeText(battlePoint, TWGoodsTypeInstance.GetTextItemAmount(TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, ranker.battlePoint, 0, 0));
        // ScanChildren runs last, after every child of the row has been configured.
        gameObject.GetComponent<UIListItemContainer>().ScanChildren();
        return gameObject;
    }

    private void OnRankingTypeButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Each tap flips between Top and Friend and redraws from the data already held, without a
        // new request.
        this.rank_type = ((this.rank_type != ArenaRankingPanel.RankingType.Top)
            ? ArenaRankingPanel.RankingType.Top
            : ArenaRankingPanel.RankingType.Friend);
        this.update();
    }

    public void OnVisitButton(ref POINTER_INFO info)
    {
        if (info.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIButton button = info.targetObj as UIButton;
        // selectedRanker is stored before the request so that OnVisitCallback can use it.
        this.selectedRanker = (button.Data as RankerInfo);
        TWNetResult result = TWNetwork.RequestPacket("TWReqFriendVisit", new object[]
        {
            this.selectedRanker.friendData.id
        });
    }

    public void OnVisitCallback(int exp)
    {
        // Resets TWSocial.gok and the visit menu toggle before the friend's data is shown.
        TWSocial.gok = false;
        GameUI.SetActiveToggleVisitFriendMenu();
        // exp and m_nLevel are both set from exp before ffv is passed to SetFriendUserInfoUI.
        this.selectedRanker.friendData.exp = exp;
        this.selectedRanker.friendData.m_nLevel = Util.GetLevelFromExperience(exp);
        GameUI.SetFriendUserInfoUI(this.selectedRanker.friendData);
        // Enters the friend's units as the FRIEND party, then clears the sub game state.
        Game.partySet.unitEntry(PartySet.PARTY_TYPE.FRIEND, false);
        Game.ClearSubGameState(false);
    }

    private void OnRankStateTopResult(TWNetResult result)
    {
        // A failed top request skips the friend request and redraws with the data RankData already
        // holds.
        if (result.ReceivedPacketSucceeded)
        {
            TWNetwork.RequestPacket("TWReqPVPRankStateFriend").callback_DealWithResp = new TWNetResult.SuccessCallbackMethod(this.OnRankStateFriendResult);
        }
        else
        {
            this.update();
        }
    }

    private void OnRankStateFriendResult(TWNetResult result1)
    {
        // The response is applied only while the arena sub state is stacked and its current tab is
        // a ranking panel. Otherwise the handler returns without redrawing.
        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
        {
            ArenaUIPopupState arenaUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA) as ArenaUIPopupState;
            if (arenaUIPopupState.CurrentTabPanel != null)
            {
                if (arenaUIPopupState.CurrentTabPanel is ArenaRankingPanel)
                {
                    if (result1.ReceivedPacketSucceeded)
                    {
                        // Collects the platform uids of user rankers from both lists for a single
                        // HubManager.Users call.
                        List<long> list = new List<long>();
                        using (List<RankerInfo>.Enumerator enumerator = RankData.Instance.WorldRankList.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                RankerInfo current = enumerator.Current;
                                // A platform uid above 90000000000 is an NPC (MarkAsNpc). Any other gets MarkAsUser and is
                                // collected for HubManager.Users. A ranker in both lists is
                                // collected twice.
                                if (current.friendData.m_kSocialInfo.m_nPlatformUid > 90000000000L)
                                {
                                    current.friendData.m_kSocialInfo.MarkAsNpc();
                                }
                                else
                                {
                                    current.friendData.m_kSocialInfo.MarkAsUser();
                                    list.Add(current.friendData.m_kSocialInfo.m_nPlatformUid);
                                }
                            }
                        }
                        using (List<RankerInfo>.Enumerator enumerator2 = RankData.Instance.FriendRankList.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                RankerInfo current2 = enumerator2.Current;
                                if (current2.friendData.m_kSocialInfo.m_nPlatformUid > 90000000000L)
                                {
                                    current2.friendData.m_kSocialInfo.MarkAsNpc();
                                }
                                else
                                {
                                    current2.friendData.m_kSocialInfo.MarkAsUser();
                                    list.Add(current2.friendData.m_kSocialInfo.m_nPlatformUid);
                                }
                            }
                        }
                        // gqq decides whether gqr and DeviceInfo.didFromServer are passed or replaced by
                        // zeros.
                        if (PlayerInfo.isGuest)
                        {
                            HubManager.Users(list.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
                        }
                        else
                        {
                            HubManager.Users(list.ToArray(), 0L, 0L);
                        }
                        // The uid list is cleared after the call, and the panel redraws with the
                        // updated rankers.
                        list.Clear();
                        this.update();
                    }
                    else
                    {
                        // A failed friend request still redraws.
                        this.update();
                    }
                }
            }
        }
    }
}
