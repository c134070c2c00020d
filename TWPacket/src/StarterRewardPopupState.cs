using UnityEngine;

public class StarterRewardPopupState : PopupState
{
    public static bool isStarterRewardChecked;

    // Whether the popup was opened this session, and whether it opened by itself after the
    // account was created; sign-in and logout clear both.
    public static bool isOpened;
    public static bool isPopByAccountCreate;

    /// <summary>
    /// A level-up may make starter rewards available: they are checked again.
    /// </summary>
    public static void CheckStarterReward()
    {
        isStarterRewardChecked = false;
        isEmptyStarterReward();
    }

    /// <summary>
    /// This always returns true after asking the village to check the starter-reward icon again.
    /// </summary>
    public static bool isEmptyStarterReward()
    {
        VillageNotificationMarkCenter.Instance.SetMark(VillageNotificationMarkCenter.NotificationType.StarterReward, 0);
        return true;
    }

    /// 리스트(스테이지)
    private UIScrollList UIScrollList_starterReward;
    private bool isHideTodayReward;  /// 오늘은 그만 열지 않기

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "PartySelectUI/01Top/01Title/Text", "StarterRewardPopupState_StarterRewardPakage", new object[0]);
        Util.SetLocalize(contents.transform, "PartySelectUI/03Bottom/Toggle_ListItem/Text_Option", "Common_CheckViewToday", new object[0]);
    }
    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }

    public override void __n084fed08b978af4d7d196a74()
    {

    }

    /// <summary>
    /// One list item a pack of the beginner pack table; the close button leaves.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        contents.transform.Find("PartySelectUI/Close_Button").GetComponent<UIButton>().SetInputDelegate(BackBtnPress);
        UIScrollList_starterReward = contents.transform.Find("PartySelectUI/02Middle/ScrollList").GetComponent<UIScrollList>();
        UIScrollList_starterReward.ClearList(true);
        GarsaTo.BeginnerPackProtocol table = ActiveSkillSys.GetProtocol<GarsaTo.BeginnerPackProtocol>();
        if (table == null || table._beginnerPackDict == null)
        {
            return;
        }
        GameObject prefab = (GameObject)Game.contents.Load("Prefabs/ListItems/StarterRewardListItemContainer", typeof(GameObject));
        foreach (GarsaTo.BeginnerPack pack in table._beginnerPackDict.Values)
        {
            StarterRewardListItemContainer item = UIScrollList_starterReward.CreateItem(prefab) as StarterRewardListItemContainer;
            item.Init(pack);
        }
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        UIButton CloseBtn = contents.transform.Find("PartySelectUI/Close_Button").GetComponent<UIButton>();
        // The close handler is detached and the list items cleared when the popup leaves.
        CloseBtn.RemoveInputDelegate(BackBtnPress);
        UIScrollList_starterReward.ClearList(true);
    }

    /// 뒤로가기 버튼 누르면
    private void BackBtnPress(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
		
        // The close time is stored under the StarterReward key, converted from the local server
        // time with time zone.
        UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set((int)UserDataManager.LocalKeyType.StarterReward, Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone));
        Game.PopSubGameState((Game.SUB_GAME_STATE.SUBSTATE_STARTER_PACKAGE_POPUP), false);
    }
}
