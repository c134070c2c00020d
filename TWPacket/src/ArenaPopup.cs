/*
 * Defines tab panels for popups and the arena defence record tab, which fetches the match log from
 * the server, sorts rankers by battle point and fills a shared scroll list with one row per
 * ranker. A panel is initialised with its parent popup or parent panel. open then shows the panel
 * and either requests the log (while bNeedRefresh is set) or rebuilds the rows from the cached
 * RankData list. The response handler marks each entry as NPC or user, asks HubManager for the
 * user profiles and rebuilds the list. Photos are filled in by a coroutine that keeps retrying
 * rows whose profile is still being requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of a tab panel that belongs either to a popup or to another tab panel; each subclass must
/// supply update, and the other members are hooks around activating and deactivating the
/// GameObject.
/// </summary>
public abstract class AbstractTabPanel : MonoBehaviour
{
    protected PopupState parentPopup = null;
    protected AbstractTabPanel parentTabPanel = null;

    /// <summary>
    /// Read by subclasses on open: ArenaDefenceLogPanel sends a new log request only while this is
    /// true and clears it at once, so later opens reuse the cached data until something sets it
    /// back to true.
    /// </summary>
    public bool bNeedRefresh = true;

    public virtual void init(PopupState parent)
    {
        // SetUIText runs before the parent is stored, so on a first init an override cannot reach
        // the popup through parentPopup or GetParentPopup.
        SetUIText();
        parentPopup = parent;
    }
    public virtual void init(AbstractTabPanel parent)
    {
        SetUIText();
        parentTabPanel = parent;
    }
    public virtual void open()
    {
        this.gameObject.SetActive(true);
    }
    public virtual void hide()
    {
        this.gameObject.SetActive(false);
    }
    public virtual void destroy()
    {
        // After destroy both links are null, so GetParentPopup returns null.
        parentPopup = null;
        parentTabPanel = null;
    }
    public abstract void update();

    /// <summary>
    /// Walks up nested panels until one holds a popup: a panel inside a panel inside popup P
    /// returns P after two calls, and a panel with neither link returns null.
    /// </summary>
    public virtual PopupState GetParentPopup()
    {
        if(parentPopup != null)
        {
            return parentPopup;
        }
        else if(parentTabPanel != null)
        {
            return parentTabPanel.GetParentPopup();
        }
        else
        {
            return null;
        }
    }

    public virtual void SetUIText() { }
}

//===========================================================================
// Defence
//===========================================================================
/// <summary>
/// 전적 패널
/// </summary>
public partial class ArenaDefenceLogPanel : AbstractTabPanel
{
    /// <summary>
    /// Requires parentPopup to be an ArenaUIPopupState; the rows live in that popup's
    /// BattleValueUserList, not in this panel.
    /// </summary>
    public UIScrollList ScrollList { get { return (parentPopup as ArenaUIPopupState).BattleValueUserList; } }

    /// <summary>
    /// Rows made by the last UpdateList whose photo is not settled yet; UpdateThumbnail removes
    /// each row once it has shown the avatar or the default picture.
    /// </summary>
    private List<GameObject> uninitializedListItems = new List<GameObject>();
    private SpriteText emptyText;

    public override void init(PopupState parent)
    {
        base.init(parent);

        // Must run before the first UpdateList, which toggles this label by whether the list is
        // empty.
        emptyText = Util.GetChild<SpriteText>(this.transform, "Empty_TEXT");
    }

    public override void open()
    {
        base.open();

        (parentPopup as ArenaUIPopupState).refreshBattleValueBar(true);

        if(bNeedRefresh == true)
        {
            // Cleared before the request goes out, so reopening the tab while the reply is pending
            // does not send a second request.
            bNeedRefresh = false;

            TWNetResult result = TWNetwork.RequestPacket("TWReqPVPMatchLogList");
            // The reply arrives later in OnRspMatchLogList, which rebuilds the rows; until then
            // they are not rebuilt here.
            result.callback_DealWithResp = OnRspMatchLogList;
        }
        else
        {
            update();
        }
    }

    public override void update()
    {
        UpdateList();
    }

    private void UpdateList()
    {
        // Checked before ScrollList, whose getter dereferences parentPopup.
        if(parentPopup == null)
            return;

        if(ScrollList == null)
        {
            return;
        }

        // The item list is static on ArenaUIPopupState, so it is emptied before the new rows are
        // added.
        ArenaUIPopupState.ClearList();

        uninitializedListItems.Clear();

        RankData rangdata = RankData.Instance;        

        // sort
        rangdata.Win_loss_stack_list.Sort(delegate(RankerInfo ranker1, RankerInfo ranker2)
        {
            // Sorts in place, highest battle point first: points 900, 1500, 1200 become 1500,
            // 1200, 900. The shared RankData list itself is reordered.
            return ranker2.battlePoint.CompareTo(ranker1.battlePoint);
        });

        for(int i = 0; i < rangdata.Win_loss_stack_list.Count; ++i)
        {
            GameObject item = MakeRankerSlot(rangdata.Win_loss_stack_list[i]);
            uninitializedListItems.Add(item);

            ScrollList.AddItem(item);
        }

        // The empty label is shown only when there are no rankers.
        if(rangdata.Win_loss_stack_list.Count > 0)
        {
            emptyText.gameObject.SetActive(false);
        }
        else
        {
            emptyText.gameObject.SetActive(true);
        }

        ScrollList.UpdateCamera();

		// 로그용 트리거
		parentPopup.AddClickTrigger();

        // async load thumbnail
        GameUI.Instance.StartCoroutine( UpdateThumbnail() );
    }

    /// <summary>
    /// Runs on GameUI, not on this panel, so deactivating the panel does not stop it; hide empties
    /// uninitializedListItems, which ends the retry chain at its next check.
    /// </summary>
    private IEnumerator UpdateThumbnail()
    {
        int count = uninitializedListItems.Count;

        // Walks backwards so removing the current row leaves the indexes of the rows still to
        // visit unchanged.
        for(int i = count - 1; i >= 0; --i)
        {
            GameObject item = uninitializedListItems[i];

            PackedSprite photo = item.transform.Find("01UserInfo/Photo").GetComponent<PackedSprite>();
            GameObject defaultTexture = item.transform.Find("01UserInfo/DefaultPhoto").gameObject;

            UIButton button = item.transform.Find("03Button").GetComponent<UIButton>();
            RankerInfo rankerInfo = button.Data as RankerInfo;

            // A row whose profile request is still in flight is skipped and stays in the list; a
            // row with an avatar URL shows the photo, and any other row keeps the default picture.
            if( rankerInfo.friendData.m_kSocialInfo.m_bProfileRequesting )
            {
                // 프로필 정보를 기다리는 중이면 다음 차례에 처리
                continue;
            }
            else if( rankerInfo.friendData.m_kSocialInfo.m_avatarURL != string.Empty )
            {
                photo.gameObject.SetActive( true );
                defaultTexture.SetActive( false );
                TextureFileManager.LoadImage( photo.transform, defaultTexture.transform, rankerInfo.friendData.m_kSocialInfo.m_avatarURL, rankerInfo.friendData.m_kSocialInfo.m_nPlatformUid.ToString(), false, null );
            }
            else
            {
                photo.gameObject.SetActive( false );
                defaultTexture.SetActive( true );
            }

            uninitializedListItems.Remove( item );
        }

        // Waits one fixed update, then starts a fresh pass while any row is still waiting, so rows
        // whose profile arrives later still get their photo.
        yield return new WaitForFixedUpdate();

        if(uninitializedListItems.Count > 0)
        {
            GameUI.Instance.StartCoroutine( UpdateThumbnail() );
        }
        else
        {
            Game.Instance.StopCoroutine( UpdateThumbnail() );
        }
    }

    public override void hide()
    {
        // Rows are removed while the panel is still active, and pending thumbnail rows are dropped
        // so the retry coroutine stops.
        ArenaUIPopupState.ClearList();
        uninitializedListItems.Clear();

        base.hide();
    }

    public override void destroy()
    {
        base.destroy();
    }

    private void OnUnitInfo(ref POINTER_INFO ptr)
	{
        // Acts only on release, and only when the pressed button's UnitIcon holds a unit.
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            UIButton btn = ptr.targetObj as UIButton;
            UnitIcon icon = btn.GetComponent<UnitIcon>();
            if(icon.GetUnit() != null)
            {
                UnitInfoPopupState.ShowDisplay(icon.GetUnit(), PopupState.PopupPosition.Center, true, null);
            }
        }
    }

    // http request
    private void OnRspMatchLogList(TWNetResult result)
    {
        // 방어 전적 UI 패널이 열려 있는 상태에서 목록이 갱신 되었을 때
		if(Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA)  == false)
			return;

        // The reply can arrive after the user has left the defence tab, so the list is rebuilt
        // only when the arena sub-state is stacked and its current tab is a defence log panel.
        ArenaUIPopupState pop = Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_ARENA ) as ArenaUIPopupState;

        if (pop.CurrentTabPanel != null)
            {
            if( pop.CurrentTabPanel is ArenaDefenceLogPanel )
            {
                if(result.ReceivedPacketSucceeded == true)
                {
                    List<long> uids = new List<long>();
                    foreach(var ranker in RankData.Instance.Win_loss_stack_list)
                    {
                        // Entries whose platform uid is above 90000000000 are marked as NPCs and
                        // left out of the profile request; every other entry is marked as a user
                        // and its uid is collected.
                        if( ranker.friendData.m_kSocialInfo.m_nPlatformUid > 90000000000L )
                        {
                            ranker.friendData.m_kSocialInfo.MarkAsNpc();
                        }
                        else
                        {
                            ranker.friendData.m_kSocialInfo.MarkAsUser();
                            uids.Add( ranker.friendData.m_kSocialInfo.m_nPlatformUid );
                        }
                    }

                    // Guests send their guest uid and the device id from the server along with the
                    // uids; other players send 0 for both.
                    if( PlayerInfo.isGuest == true )
                    {
                        HubManager.Users( uids.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
                    }
                    else
                    {
                        HubManager.Users( uids.ToArray(), 0L, 0L );
                    }
                    uids.Clear();

                    update();
                }
                else if(result.ReceivedPacketSucceeded == false)
                {
                    // A failed reply also rebuilds the list, from whatever RankData already holds.
                    update();
                }
            }
		}
	}

    /// <summary>
    /// A row of the shared arena list (ArenaUIPopupState.GetItemContainer) for ranker: level, name
    /// and battle point, the default photo until UpdateThumbnail decides, and the ranker as the
    /// button's Data, where UpdateThumbnail reads it.
    /// </summary>
    private GameObject MakeRankerSlot(RankerInfo ranker)
    {
        GameObject gameObject = ArenaUIPopupState.GetItemContainer();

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

        gameObject.GetComponent<UIListItemContainer>().ScanChildren();
        return gameObject;
    }

    //===========================================================================
    static private int SortByScore(RankerInfo ranker1, RankerInfo ranker2)
    {
        // Same descending battle point order as the sort in UpdateList.
        return ranker2.battlePoint.CompareTo(ranker1.battlePoint);
    }

    static private void OnShop(){
        GameUI.Instance.OpenShop_BattlePointTap_Button();
    }

    //===========================================================================

}
