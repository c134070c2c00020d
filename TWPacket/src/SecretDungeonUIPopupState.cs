/*
 * Lets the player pick a difficulty level for a clicked secret stage and ask the server to open
 * it. Create stores the chosen UISecretStage and SecretStageInfo on the instance returned by main,
 * sets m_bSecretDungeonAreaClicked and pushes the sub-state. __n4bf5122f344554c53bde2ebb binds the
 * buttons, and UpdateText resets the selection and locks levels above PlayerInfo.stageKey. Level
 * taps go through StageChange, which swaps the on and off animations, and OK sends
 * TWReqSecretStageOpen with the chosen level. Refresh pops the popup and re-initialises the stage
 * from new info, while cancel clears the shared selection and flag.
 */
using UnityEngine;

public sealed class SecretDungeonUIPopupState : PopupState
{
    SpriteText titleText;
    SpriteText okText;

    /// <summary>
    /// Chosen level: 1 beginner, 2 intermediate, 3 advanced, 0 none; stageButton index is this
    /// value minus one.
    /// </summary>
    int selectedStage = 0;

    UISecretStage selectStage;
    SecretStageInfo selectedInfo;

    /// <summary>
    /// Beginner, intermediate and advanced buttons in that order, matching levels 1 to 3.
    /// </summary>
    UIButton[] stageButton = new UIButton[3];

    /// <summary>
    /// Instance registered for SUBSTATE_SECRET_DUNGEON_UI; the static members read and write the
    /// selection through it.
    /// </summary>
    public static SecretDungeonUIPopupState main
    {
        get
        {
            return Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI) as SecretDungeonUIPopupState;
        }
    }
    public static GameObject GetRoot() { return main.UiPopup; }
	/// <summary>
	/// True while this sub-state is anywhere on the sub-state stack, not only on top.
	/// </summary>
	public static bool isShow { get { return Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI); } }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        titleText = contents.transform.Find("01Text/Text_Title").GetComponent<SpriteText>();

        okText = contents.transform.Find("07Button_Ok/Text").GetComponent<SpriteText>();

        stageButton[0] = contents.transform.Find("02Button_Level/BT_Beginner").GetComponent<UIButton>();
        stageButton[0].SetInputDelegate(OnBeginer);
        stageButton[1] = contents.transform.Find("02Button_Level/BT_Intermediate").GetComponent<UIButton>();
        stageButton[1].SetInputDelegate(OnBeginer);
        stageButton[2] = contents.transform.Find("02Button_Level/BT_Advanced").GetComponent<UIButton>();
        stageButton[2].SetInputDelegate(OnBeginer);

        UIButton btn = contents.transform.Find("06Button_Cancel").GetComponent<UIButton>();
        btn.SetInputDelegate(btnCancelResult);
        
        btn = contents.transform.Find("07Button_Ok").GetComponent<UIButton>();
        btn.SetInputDelegate(btnOkResult);

        // Runs after the buttons are stored, since UpdateText toggles their Lock children.
        SecretDungeonUIPopupState.main.UpdateText();
    }

	public override void OnDestroyPopup()
	{
		for(int i = 0; i < 3; i++)
		{
			stageButton[i].RemoveInputDelegate(OnBeginer);
		}

		UIButton btn = contents.transform.Find("06Button_Cancel").GetComponent<UIButton>();
		btn.RemoveInputDelegate(btnCancelResult);

		btn = contents.transform.Find("07Button_Ok").GetComponent<UIButton>();
		btn.RemoveInputDelegate(btnOkResult);
	}

    /// <summary>
    /// Stores the selection on main before pushing the sub-state; GetClickedFriendID and
    /// SecretDungeonNumber read it back from there.
    /// </summary>
    static public void Create(UISecretStage _selectStage, SecretStageInfo selectedInfo)
    {
		main.selectStage = _selectStage;
		main.selectedInfo = selectedInfo;
		m_bSecretDungeonAreaClicked = true;

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI);
    }

    void UpdateText()
    {
		Util.SetLocalize(contents.transform, "00Title_Name", "Common_SecretDungeon", new object[0]);
        Util.SetLocalize(contents.transform, "05Reward/Text_Info", "Common_RewardToPostBoxWhenSharelsEnd", new object[0]);
        Util.SetLocalize(contents.transform, "06Button_Cancel/Text", "txt_close", new object[0]);

        Util.SetLocalize(contents.transform, "02Button_Level/BT_Beginner/Text_Level", "Common_Beginner", new object[0]);
        Util.SetLocalize(contents.transform, "02Button_Level/BT_Intermediate/Text_Level", "Common_Intermediate", new object[0]);
        Util.SetLocalize(contents.transform, "02Button_Level/BT_Advanced/Text_Level", "Common_Advanced", new object[0]);

        Util.SetLocalize(titleText, "Common_SecretDungeonLevel");
        Util.SetLocalize(okText, "Common_EnterDungeon");
        Util.SetLocalize(contents.transform, "06Button_Cancel/Text", "Common_Close", new object[0]);

		// Each opening starts with no level chosen, so OK shows a toast until a level is tapped.
		selectedStage = 0;

		for(int i = 0; i < 3; i++)
		{
            // A button is locked when its level exceeds stageKey; with stageKey 1, beginner (1 > 1
            // false) is open while intermediate (2 > 1) and advanced are locked.
            stageButton[i].transform.Find("Lock").gameObject.SetActive(i+1 > PlayerInfo.stageKey);
		}
    }

    public static void CloseByCode()
    {
        // A synthetic TAP event passes the tap check in btnCancelResult, so closing from code runs
        // the same cleanup as the button.
        POINTER_INFO ptr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);

        main.btnCancelResult(ref ptr);
    }
    /// <summary>
    /// True from the click on a stage of the list until the popup is cancelled; the list marks the
    /// clicked stage meanwhile.
    /// </summary>
    public static bool m_bSecretDungeonAreaClicked = false;

    /// <summary>
    /// Owner of the clicked stage, or -1 when none is chosen.
    /// </summary>
    public static long GetClickedFriendID()
    {
        if (main == null || main.selectedInfo == null) return -1;

        return main.selectedInfo.userID;
    }

    /// <summary>
    /// Id of the selected stage info, or -1 under the same conditions as GetClickedFriendID.
    /// </summary>
    public static long SecretDungeonNumber()
    {
        if (main == null || main.selectedInfo == null) return -1;

        return main.selectedInfo.id;
    }

    public void SendSecretDungeonRequest()
    {
        if (selectedStage == 0)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_SelectDungeonLevela");
            return;
        }

        // The chosen level, 1 to 3, is the whole request body; this method does not read the
        // returned result.
        TWNetResult result = TWNetwork.RequestPacket("TWReqSecretStageOpen", selectedStage);
    }

    public static void Refresh(SecretStageInfo info)
    {
        // The popup is removed before the stage is re-initialised from the new info.
        Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SECRET_DUNGEON_UI, true);
        main.selectStage.Init(info.GetStageType(), info);

        // A closeTime already before the estimated server time marks the dungeon as expired: a
        // toast is shown and the stage is not selected.
        if (info.closeTime - TWNetwork.EstimatedCurrentServerTime < 0)
        {
            GameUI.ToastPopupMessegeWithTextID("Common_ExpiredSecretDungeon");
            return;
        }

        main.selectStage.Select();
    }

    void btnCancelResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        
        // Clears the shared selection so the ID getters return -1 again.
        main.selectedInfo = null;
        m_bSecretDungeonAreaClicked = false;
        WorldMapUIPopupState worldmap = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
        
        // The list redraws its selected marks now that m_bSecretDungeonAreaClicked is false.
        UISecretStageList dungeonList = UIDungeon.StageList as UISecretStageList;
        dungeonList.SetSelectedMarkForSecretStage();
        
        Game.PopSubGameState();
    }

    void btnOkResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        SendSecretDungeonRequest();
    }

	public void OnBeginer(ref POINTER_INFO ptr) 
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        UIButton button = ptr.targetObj as UIButton;
        // All three buttons share this handler and are told apart by object name; any name other
        // than the first two means level 3.
        if( button.name.Equals("BT_Beginner")) this.StageChange(1);
        else if( button.name.Equals("BT_Intermediate")) this.StageChange(2);
        else this.StageChange(3);

    }

    private void StageChange(int i)
    {
        // Tapping the level already chosen changes nothing and replays no animation.
        if (selectedStage == i) return;

        // A visible Lock child blocks the choice; levels 2 and 3 name the level to clear first,
        // level 1 shows no toast.
        if (stageButton[i - 1].transform.Find("Lock").gameObject.activeSelf == true)
        {
            if (i == 2) GameUI.ToastPopupMessegeWithTextID("Common_HaveToBeginnerStageClear");
            else if (i == 3) GameUI.ToastPopupMessegeWithTextID("Common_HaveToIntermediateStageClear");
            return;
        }

        // The previously chosen button plays its Off clip, e.g. going from 1 to 2 plays
        // SD_Beginner_Off, then SD_Intermediate_On below.
        if (selectedStage > 0)
        {
            Animation anim = stageButton[selectedStage - 1].transform.Find("Object").animation;
            anim.wrapMode = WrapMode.Once;

            switch (selectedStage)
            {
                case 1: anim.Play("SD_Beginner_Off"); break;
                case 2: anim.Play("SD_Intermediate_Off"); break;
                case 3: anim.Play("SD_Advanced_Off"); break;
            }
        }

        Animation anim2 = stageButton[i - 1].transform.Find("Object").animation;
        anim2.wrapMode = WrapMode.Once;

        switch (i)
        {
            case 1: anim2.Play("SD_Beginner_On"); break;
            case 2: anim2.Play("SD_Intermediate_On");   break;
            case 3: anim2.Play("SD_Advanced_On");   break;
        }

        // Stored only after the animations, so the earlier Off clip is picked from the old value.
        selectedStage = i;
    }
}
