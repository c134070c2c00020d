/*
 * Party placement tab: taps in the parent's shared unit list add heroes to, or remove them from,
 * the main party shown in partyDeck. Each change redraws the deck and reinstalls the list's
 * default tap and filter delegates. The party is backed up on init and on open, and hide closes
 * the hero pub's activation UI, sending the party only when TWSocial.isTesting is set.
 */
using UnityEngine;

public class PartyPositionTabPanel : AbstractTabPanel
{
    /// <summary>
    /// The hero added last; it drives the select mark in the filter and is cleared when a hero is
    /// removed.
    /// </summary>
    TWUnitInstance m_selectedUnit;

    public PartyDeck partyDeck;

	public UnitScrollList UnitList
	{
		get
		{
			return (parentTabPanel as TeamManageTabPanel).UnitList;
		}
	}

	public override void init(AbstractTabPanel parent)
	{
		base.init(parent);
		
		Game.partySet.backupInitialParty ();
		partyDeck = transform.Find("PartyDeck").GetComponent<PartyDeck>();
	}
	
	public override void open()
	{
		base.open();
		
		GameUI.Instance.StopExploreFX();
        Game.partySet.backupInitialParty();

		partyDeck.SetParty(PartySet.PartyType.Main, null);
		update();
	}

    /// <summary>
    /// 유닛 리스트의 필터를 초기화한다.
    /// </summary>
    public void ClearFilter()
    {
        if (UnitList == null)
            return;

		// Clears the select mark on the icons before the default delegates are put back.
		UnitList.CallIconFilterDelegate (delegate(UnitIcon icon) {
			icon.MarkSelect(false);
		});

		UnitList.SetIconTapDelegate(PartyDefaultTapDelegate);
		UnitList.ResetIconFilterDelegate(PartyDefaultFilterUnitList);
    }

    public override void update()
    {
        partyDeck.UpdateParty();

        // Removing a hero from a deck slot redraws this tab through this same update.
        partyDeck.SetDelSelectPosition(delegate (PartySlot slot, long unit_id) {
            update();
        });

        // NOTE : 이 유닛 리스트를 이 시점에 QueuedAction에서 사용중이라면 초기화 되지 않음 (유닛 리스트의 SlotArray + 필터 에러 발생의 원인으로 판단됨)
        ClearFilter();
    }
    
    public override void hide()
    {
		var subGso = Game.GetSubGSO (Game.SUB_GAME_STATE.SUBSTATE_HERO_PUB_UI) as HeroPubUIPopupState;
		subGso.CloseHeroPubActivateUI ();

        if (TWSocial.isTesting)
        {
            partyDeck.SendPartySetting(null);
        }

        base.hide();
    }

    public override void destroy()
    {
		m_selectedUnit = null;
        partyDeck.Clear();
        partyDeck.ReleasePoolObject();
        partyDeck = null;

        base.destroy();
    }


    #region IconFilterTapDelegate, IconFilterDelegate

    /// <summary>
    /// Order matters: taps are ignored at party-setting tutorial steps 6 and 9, a hero already in
    /// the main party is removed, a second copy of a placed hero (same rsc_id, other id) is
    /// refused, and exploring or special-type heroes are refused before the hero is added.
    /// </summary>
    void PartyDefaultTapDelegate(UnitIcon icon)
    {
        // NOTE: 튜토리얼
        if (TutorialManager.IsTutorialPlaying)
        {
            if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting)
            {
                if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 6 || 
                    TutorialManager.CurrentTutorialProcess.CurProcessNum == 9)
                {
                    return;
                }
            }
        }
        if (icon == null)
        {
            return;
        }

        TWUnitInstance unit = icon.GetUnit ();

		// NOTE: 이미 편성된 유닛이라면
		if( Game.partySet.mainParty.isHave(unit.id) )
		{
			partyDeck.ExcludeMember( unit );
			m_selectedUnit = null; // 편성 해제는 ClearFilter()가 되지 않기 때문
			update();
			return;
		}

        // Scans all 9 deck slots and skips the empty ones.
        for (int n = 0; n < 9; ++n)
        {
            var slotBlock = partyDeck.GetPartySlotByIndex(n);

            var slotUnit = slotBlock.getTWUnitInstanceObject();
            if (slotUnit == null)
                continue;

            // NOTE: 편성된 동종 기사
            if (slotUnit.rsc_id == unit.rsc_id && slotUnit.id != unit.id)
            {
				GameUI.ToastPopupMessegeWithTextID ("Common_GuideHeroOverlap");
                return;
            }
        }

        if (unit.IsExploring())
        {
			GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero");
            return;
        }
			
        if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.TRANSCENDENCE)
        {
			GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType");
            return;
        }
        else if (unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.SKILLPIECE_REGIST)
        {
			GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType");
            return;
        }

        if (unit.IsExploring())
        {
            Game.exploreSet.RemoveUserBattleTeamState(unit.id, () => { update(); });
        }

		m_selectedUnit = unit;
		partyDeck.IncludeMember(unit);

		Game.twSound.SE_Play( "UI_Button_Click" , false);

		if (Game.newUnitSet.Contains(unit)) {
			Game.newUnitSet.Remove(unit);
		}

		update();
    }

    /// <summary>
    /// Heroes already in the main party, new heroes and the two special types are blinded;
    /// exploring heroes are only marked, and the lock mark shows only on icons that are not
    /// blinded.
    /// </summary>
    public void PartyDefaultFilterUnitList(UnitIcon icon)
    {
        if (icon.GetUnit() == null)
            return;

        TWUnitInstance unit = icon.GetUnit ();

        bool usingDeck 			= Game.partySet.mainParty.isHave(unit.id);
        bool exploring 			= unit.IsExploring();
        bool newHero 			= unit.IsNewHero();
		bool blind 				= usingDeck || newHero ||
            unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.TRANSCENDENCE ||
            unit.rsc_master.purpose_type == GarsaTo.Unit.PurposeType.SKILLPIECE_REGIST;
				
        icon.MarkUsing (usingDeck, exploring, newHero);
        icon.SetBlind (blind);
        icon.MarkSelect(m_selectedUnit == unit);
        icon.MarkLock(!blind && UnitManager.TreasureMarked(icon.GetUnit().id));
        icon.MarkRepresent(UnitManager.IsLeaderUnit(icon.GetUnit().id));
        icon.MarkNew((usingDeck || exploring || newHero) ? false : Game.newUnitSet.Contains(icon.GetUnit()));
    }
    #endregion
}
