#define DLC_CHECK

using System;
using System.Collections.Generic;

using UnityEngine;
using GarsaTo;

public class SkillPowerupTapPanel : AbstractTabPanel
{
    #region Fields
    private TWUnitInstance m_targetUnit;
    private TWUnitInstance m_materialUnit;
    private UnitIcon targetUnitIcon;
    private UnitIcon materialUnitIcon;
    private UIButton targetButton;
    private UIButton materialButton;
    private UIButton powerupButton;
    private CurrencyText currencyText;
    private GameObject targetButtonEFObj;
    private GameObject materialButtonEFObj;
    private NordaZa.Tuple<UIButton, GameObject, GameObject> prevButton;
    private NordaZa.Tuple<UIButton, GameObject, GameObject> afterButton;
    private SkillIcon prevIcon;
    private SkillIcon nextIcon;
    private SpriteText txtblankSkill;
    private GameObject skillInfoObj;
    private SpriteText txtSkillName;
    private TextListItemContainer skillDescriptText;
    private UIScrollList skillDescriptList;
    private SpriteText txtSkillCooltime;
    private Transform rangeIconTrans;
    private GameObject skillRangeIcon;
    private SkillPowerupStatus status;
    private List<NordaZa.Tuple<ItemIcon, ItemIcon>> jewelItemIcons = new List<NordaZa.Tuple<ItemIcon, ItemIcon>>();
    private int selectedskill_id = 1;
    #endregion

    #region Properties

    private UnitScrollList UnitList
    {
        get
        {
            HeroPowerupTabPanel powerupPanel = parentTabPanel as HeroPowerupTabPanel;
            return powerupPanel.UnitList;
        }
    }
    #endregion

    #region Methods
    public override void init(AbstractTabPanel parent)
    {
        base.init(parent);

        targetUnitIcon = transform.Find("01Target/Target_Button/Target_Hero").GetComponent<UnitIcon>();
        targetUnitIcon.SetUseObjectPool(false);
        materialUnitIcon = transform.Find("01Target/Material_Button/Material_Hero").GetComponent<UnitIcon>();
        materialUnitIcon.SetUseObjectPool(false);
        currencyText = transform.Find("03Powerup/Powerup_Button/CurrencyText").GetComponent<CurrencyText>();
        targetButtonEFObj = transform.Find("01Target/Target_Button/Light").gameObject;
        materialButtonEFObj = transform.Find("01Target/Material_Button/Light").gameObject;

        targetButton = transform.Find("01Target/Target_Button").GetComponent<UIButton>();
        targetButton.SetInputDelegate(OnTargetButton);
        materialButton = transform.Find("01Target/Material_Button").GetComponent<UIButton>();
        materialButton.SetInputDelegate(OnMaterialButton);
        powerupButton = transform.Find("03Powerup/Powerup_Button").GetComponent<UIButton>();
        powerupButton.SetInputDelegate(OnPowerupButton);
    }

    /// <summary>
    /// The awakening is confirmed in the skill upgrade popup, whose Yes sends it.
    /// </summary>
    void OnPowerupButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.twSound.SE_Play("UI_Button_Choose", false);
        SkillUpgradePopupState.Open(m_targetUnit, m_materialUnit, External_TO_SkillPowerupTapPanel_RequestSkillPowerup);
    }

    public override void SetUIText()
    {
        Util.SetLocalize(transform, "00Title/01Text", "SkillPowerupTapPanel_SkillPowerUp", new object[0]);
        Util.SetLocalize(transform, "00Title/02CanPowerup/Text", "Common_CanPowerUp", new object[0]);
        Util.SetLocalize(transform, "01Target/Material_Button/Text", "Common_SelectMaterial", new object[0]);
        Util.SetLocalize(transform, "01Target/Target_Button/Text", "Common_SelectTarget", new object[0]);
        Util.SetLocalize(transform, "03Powerup/Powerup_Button/Text", "Common_Advance", new object[0]);
        Util.SetLocalize(transform, "02Info/01Text_Empty", "SkillPowerupTapPanel_NeedHero", new object[0]);
    }

    public override void open()
    {
        base.open();

        status = SkillPowerupStatus.INIT;
        selectedskill_id = 1;
        update();
    }

    public override void hide()
    {
        ToInitState();

        base.hide();
    }

    void ToInitState()
    {
        m_targetUnit = null;
        m_materialUnit = null;
        status = SkillPowerupStatus.INIT;
        update();
    }

    void OnTargetButton(ref POINTER_INFO ptr)
    {
        // 클릭 이벤트가 아닐 경우 무시
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // 현재 상태가 유닛 선택 대기 상태가 아니면 아무 짓도 하지 않는다.
        if (status == SkillPowerupStatus.INIT)
            return;

        ToInitState();
    }

    void OnMaterialButton(ref POINTER_INFO ptr)
    {
        // 클릭 이벤트가 아닐 경우 무시
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        // 이미 재료 선택 대기 중이면 아무일도 하지 않는다.
        if (status == SkillPowerupStatus.SELECT_MATERIAL)
            return;

        m_materialUnit = null;
        status = SkillPowerupStatus.SELECT_MATERIAL;
        Game.twSound.SE_Play("UI_Button_Click", false);

        update();
    }

    void OnExecutePowerup()
    {
        // #. 출전 중인 파티에서 재료 유닛을 제외한다.
        if (m_materialUnit.IsExistInParty() == true)
        {
            Game.partySet.backupInitialParty();       // 파티의 모든 정보가 정상과 다를 수 있기 때문에 리프레시 해준다.
            long removedUnitID = m_materialUnit.id;

            // 제외한다.
            Game.partySet.removeTargetUuid(removedUnitID);

            #region 1팀을 삭제했다면 다음부터 1팀이 보이도록 기본 설정해둔다.
            // #.1 1팀의 리스트를 최신화 수정한 리스트가 넘어오기 때문에, 현재 어떤 파티가 1팀인지 모른다.
            // #.2 리스트 중의 어떤 것이 1팀인지 확인해야 한다.
            bool foundMyTeam = false;

            List<Party> content = Game.partySet.partyList;
            foreach (Party eachParty in content)
            {
                if (eachParty.rsc_id - 1 == 0)
                {
                    foundMyTeam = true;
                    break;
                }
            }

            // #.3 만약 지워진 것이 1팀이고, 지금 파티 화면이라면 기본 파티를 다시 보여준다.
            if (foundMyTeam == true && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
                Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);

            #endregion

            // ------------------------------------ 서버에 수정된 리스트를 전송한다. ------------------------------------ 
            TWNetResult result = TWNetwork.RequestPacket("TWReqPartyListSetting", new object[] { content });
            result.callback_DealWithResp = (TWNetResult inResult) =>
            {
                OnExecutePowerup();
            };
            return;
        }


        HeroPubUIPopupState heroPopupState = (Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState);
        heroPopupState.returnHandler = OnPowerupResponse;

        TWNetResult res = TWNetwork.RequestPacket("TWReqUnitAwaken", new object[] { m_targetUnit.id, m_materialUnit.id });

        status = SkillPowerupStatus.DONE;
        update();

        // UI 막기
        PopupState currRoot = GetParentPopup();
        if (currRoot != null)
        {
            HeroPubUIPopupState heroRootPopupState = currRoot as HeroPubUIPopupState;
            if (heroRootPopupState != null)
                heroRootPopupState.SetPowerupUIBlock();
        }
    }

    private static void External_TO_SkillPowerupTapPanel_DownMaterial()
    {
        string titleKey = "Common_Notice";
        string descKey = "Common_GuideNeedGold";
        string cancelKey = "Common_No";
        string okKey = "Common_Yes";
        GameUI.OpenMessageTwoButtonPopupWithTextID(titleKey, descKey, cancelKey, okKey, delegate { GameUI.Instance.OpenShop_GoldTap_Button(); }, null);
    }

    void External_TO_SkillPowerupTapPanel_RequestSkillPowerup()
    {
        OnExecutePowerup();
    }

    public void OnPowerupResponse(object param)
    {
        m_targetUnit = null;
        m_materialUnit = null;
        status = SkillPowerupStatus.INIT;
        update();

        // UI 풀기; the material leaves the list when the hero pub comes back to the top.
        HeroPubUIPopupState heroRootPopupState = GetParentPopup() as HeroPubUIPopupState;
        heroRootPopupState.dirtyMark();
        if (heroRootPopupState.GetLockInput())
            heroRootPopupState.SetPowerupUIBlock();

        Game.twSound.SE_Play("request05", false);
    }

    public void OnPrevSkillButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        selectedskill_id = 0;
        update();
    }

    public void OnAfterSkillButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        selectedskill_id = 1;
        update();
    }

    private TWJewelInstance GetJewelByShapeFromConditionJewelList(List<TWJewelInstance> jewelList, Jewel.JEWEL_SHAPE shape)
    {
        for (int index = jewelList.Count - 1; index >= 0; index--)
        {
            TWJewelInstance item = jewelList[index];

            if (item.shape == shape)
            {
                jewelList.Remove(item);
                return item;
            }
        }

        return null;
    }

    void SetSKillInfoText(string comment)
    {
        skillDescriptList.ClearList(true);

        if (String.Empty == comment)
            return;

        GameObject go = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));

        // 설명 글 list item 설정
        if(go != null)
        {
            skillDescriptText = go.GetComponent<TextListItemContainer>();
            skillDescriptText.Init(comment, (int)skillDescriptList.viewableArea.x, 33);
            skillDescriptList.AddItem(go);

            skillDescriptText.ScanChildren();
            skillDescriptText.UpdateCamera();
            skillDescriptList.UpdateCamera();
        }
    }

    public void SetPowerupUnit(TWUnitInstance unit)
    {
        if (unit == null)
            return;

        // 리스트 터치가 들어오는 순간, 강화도에 대한 모든 현재 연출과 파티전송, 조각 선택 가능성을 막는다.
        UnitIcon changedIcon = UnitList.FindUnitIconByUnitID(unit.id);
        var block = changedIcon.blockComponent;
        if (block != null && block.activeSelf == true)
        {
            GameUI.ToastPopupMessege(LocalizedText.GetText("Common_Flash_IsChangeCooltime", new object[] { }));    // 조각 변경하는 동안 불가
            return;
        }

        POINTER_INFO dummyPtr = Util.GetPointerInfo(POINTER_INFO.INPUT_EVENT.TAP, null);

        // 타겟 유닛을 클릭한 경우
        if (m_targetUnit == unit)
        {
            OnTargetButton(ref dummyPtr);
            return;
        }
        // 재료 유닛을 클릭한 경우
        else if (m_materialUnit == unit)
        {
            OnMaterialButton(ref dummyPtr);
            return;
        }

        switch (status)
        {
            case SkillPowerupStatus.INIT:    // 대상 지정 상태
                {
                    if (unit.IsEnableAwaken() == false)
                    {
                        if (unit.IsNoviceGradeUnit() == true)
                        {
                            GameUI.ToastPopupMessegeWithTextID("SkillPowerupTapPanel_GuideSkillPowerUpCondition2");  // 강화 불가 조건 2
                        }
                        else if (unit.purposeType == Unit.PurposeType.PURPOSE_TRANSCEND)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.purposeType == Unit.PurposeType.PURPOSE_SKILLPOWERUP)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
                        }    
                        else if (unit.GetFusionIncrement() == null)
                        {
                            GameUI.ToastPopupMessegeWithTextID("SkillPowerupTapPanel_GuideSkillPowerUpCondition3"); // 강화 불가 조건 3
                        }
                        else
                        {
                            GameUI.ToastPopupMessegeWithTextID("SkillPowerupTapPanel_GuideSkillPowerUpCondition"); // 강화 불가 조건
                        }

                        return;
                    }

                    m_targetUnit = unit;
                    status = SkillPowerupStatus.SELECT_MATERIAL;
                    Game.twSound.SE_Play("UI_Button_Click", false);

                    break;
                }
            case SkillPowerupStatus.WAITING_RESPONSE:       // 응답대기 상태
            case SkillPowerupStatus.SELECT_MATERIAL:        // 재료 지정 상태
                {
                    if (m_targetUnit.CanAwaken(unit) == false)
                    {
                        if (unit.purposeType == Unit.PurposeType.PURPOSE_TRANSCEND)
                        {
                            GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
                        }
                        else if (unit.purposeType == Unit.PurposeType.PURPOSE_FUSION)
                        {
                            GameUI.ToastPopupMessegeWithTextID("SkillPowerupTapPanel_GuideSkillPowerUpMaterialCondition2");
                        }
                        else
                        {
                            GameUI.ToastPopupMessegeWithTextID("SkillPowerupTapPanel_GuideSkillPowerUpMaterialCondition");
                        }

                        return;
                    }
#if DLC_CHECK
                    else if (UnitManager.TreasureMarked(unit.id) == true)
                    {
                        GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLockUnit_Advance", new object[] { }));    // 잠금 설정된 유닛은 강화 불가
                        return;
                    }
#endif
                    else if (UnitManager.IsLeaderUnit(unit.id) == true)
                    {
                        GameUI.ToastPopupMessege(LocalizedText.GetText("Common_IsLeaderExclude_Advance", new object[] { }));    // 대표 유닛 제외 설정된 유닛은 강화 불가
                        return;
                    }
                    else if (Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseArenaDefenceHero");  // 아레나 방어 유닛은 재료로 사용할 수 없다.
                        return;
                    }
                    else if (unit.IsExploring() == true)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
                        return;
                    }

                    m_materialUnit = unit;
                    status = SkillPowerupStatus.WAITING_RESPONSE;
                    Game.twSound.SE_Play("UI_Button_Click", false);

                    break;
                }
            case SkillPowerupStatus.DONE:
                break;
        }

        update();
    }

    public void FilterPowerupUnitList(UnitIcon icon)
    {
        if (icon.GetUnit() == null)
            return;

        TWUnitInstance unit = icon.GetUnit();

        icon.MarkSelect(false);
        icon.MarkTarget(m_targetUnit == unit == true);
        icon.MarkMaterial(m_materialUnit == unit == true);
        icon.MarkLock(UnitManager.TreasureMarked(unit.id) == true);
        icon.MarkUsing(unit.IsExistInParty(), unit.IsExploring(), unit.IsArenaDefenceUnit());
        icon.MarkRepresent(UnitManager.IsLeaderUnit(unit.id) == true);

        switch (status)
        {
            case SkillPowerupStatus.INIT:
                icon.SetBlind(!unit.IsEnableAwaken());
                break;

            case SkillPowerupStatus.SELECT_MATERIAL:
            case SkillPowerupStatus.WAITING_RESPONSE:

				bool usingLock = (m_targetUnit.CanAwaken(unit) == true) ? (UnitManager.TreasureMarked(unit.id) == true) : false;
                bool usingRepresent = (m_targetUnit.CanAwaken(unit) == true) ? UnitManager.IsLeaderUnit(unit.id) : false;
                bool arenaUnit = (m_targetUnit.CanAwaken(unit) == true) ? Game.partySet.isContainParty(PartySet.PartyType.ARENA_DEFENCE, unit.id) : false;
                bool exploreUnit = (m_targetUnit.CanAwaken(unit) == true) ? unit.IsExploring() : false;

                icon.SetBlind(m_targetUnit.CanAwaken(unit) == false || usingLock || usingRepresent || arenaUnit || exploreUnit);

                break;

            case SkillPowerupStatus.DONE:
                icon.SetBlind(false);
                break;
        }
    }

    void OnSelectUnitIcon(UnitIcon icon)
    {
        SetPowerupUnit(icon.GetUnit());
    }
    #endregion

    private enum SkillPowerupStatus
    {
        INIT = 0,
        SELECT_MATERIAL = 1,
        WAITING_RESPONSE = 2,
        DONE = 3,
    }

    /// <summary>
    /// Shows the chosen target and material; the powerup button works only once both are chosen.
    /// </summary>
    public override void update()
    {
        targetUnitIcon.Clear();
        materialUnitIcon.Clear();
        if (m_targetUnit != null)
            targetUnitIcon.SetUnit(m_targetUnit);
        if (m_materialUnit != null)
            materialUnitIcon.SetUnit(m_materialUnit);
        powerupButton.controlIsEnabled = (m_targetUnit != null && m_materialUnit != null);

        // The unit list is shared with the other tabs, so this tab's tap and filter delegates are set again.
        UnitList.SetIconTapDelegate(OnSelectUnitIcon);
        UnitList.ResetIconFilterDelegate(FilterPowerupUnitList);
    }
}
