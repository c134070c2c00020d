/*
 * Edits three arena defence decks that share one pool of units. init finds the deck views, builds
 * the unit scroll list and binds the sort, tab and slot buttons. open backs up the party set and
 * binds each deck to party types 7 to 9 before the first update. Taps on unit icons go through
 * PartyDefaultTapDelegate, which checks the unit, adds it to or removes it from the current deck,
 * and makes the same change in the other two decks. UpdatePopup then redraws the shown deck and
 * reruns the icon filter. SendPartySetting uploads the party list and runs its callback when the
 * reply arrives.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class ArenaDefencePartyPanel : AbstractTabPanel
{
 /// <summary>
 /// The value is the index into partyDecks and, offset by 7, into Game.partySet.partyList; for
 /// example Deck2 is index 1 and party list entry 8.
 /// </summary>
 public enum DefenceDeckType
 {
	Deck1,
	Deck2,
	Deck3,
	Deck4
 }

 /// <summary>
 /// The tap handler refuses units whose purposeType equals either of these values, and the filter
 /// blinds them.
 /// </summary>
 private const GarsaTo.Unit.PurposeType TranscendPurpose = (GarsaTo.Unit.PurposeType)10;
 private const GarsaTo.Unit.PurposeType SkillPowerUpPurpose = (GarsaTo.Unit.PurposeType)11;

 /// <summary>
 /// Index of the deck tab that is shown and edited; OnDeckTabButton sets it.
 /// </summary>
 private ArenaDefencePartyPanel.DefenceDeckType currentType;
 /// <summary>
 /// Three deck views, created in init, bound to parties in open and nulled in destroy.
 /// </summary>
 private PartyDeck[] partyDecks;
 private UnitScrollList m_unitScrollList;
 /// <summary>
 /// Unit most recently added by a tap. The filter marks its icon as selected, and a removal resets
 /// it to null.
 /// </summary>
 private TWUnitInstance m_unit;
 /// <summary>
 /// Flipped by every accepted sort tap: true after the tap that expands the sort buttons, false
 /// after the tap that picks a sort type.
 /// </summary>
 private bool m_isExpanded;
 private Transform m_slotSortTrans;
 private SpriteText heroCountText;

 /// <summary>
 /// Reads the member count of the first deck view only, whatever tab is shown.
 /// </summary>
 public int EditPartyMemberCount
 {
  get
  {
   return this.partyDecks[0].EditPartyMemberCount;
  }
 }

 public override void init(PopupState parent)
 {
  base.init(parent);
  // Deck views are found under PartyDeck1 to PartyDeck3. Only the first starts active, matching
  // currentType Deck1.
  this.partyDecks = new PartyDeck[3];
  int i = 0;
  while (i < 3)
  {
   this.partyDecks[i] = this.transform.Find(Util.Concat(new object[]
   {
    "02Right/02Right_Party/PartyDeck",
    i + 1
   })).GetComponent<PartyDeck>();
   this.partyDecks[i].gameObject.SetActive(i == 0);
   i++;
  }
  this.currentType = ArenaDefencePartyPanel.DefenceDeckType.Deck1;
  this.m_isExpanded = false;
  // The scroll list is created in code and parented under the left panel, then given 560 units of
  // vertical view and placed at a fixed local position.
  this.m_unitScrollList = UnitScrollList.Create(null, null);
  this.m_unitScrollList.transform.parent = this.transform.Find("01Left");
  this.m_unitScrollList.gameObject.layer = LayerMask.NameToLayer(WTLayerMaskDef.UI.Default);
  this.m_unitScrollList.SetViewableAreaVertical(560f);
  this.m_unitScrollList.transform.localPosition = new Vector3(-365f, -78f, -1f);
  this.m_unitScrollList.EnabledLongPress = true;
  UIButton button = this.transform.Find("01Left/01Slot_Number/Frame").GetComponent<UIButton>();
  button.SetInputDelegate(new EZInputDelegate(this.OnAddSlotButton));
  // Seven sort buttons named 01 to 07 share one handler, which parses the button name back to its
  // number.
  for (int j = 1; j <= 7; j++)
  {
   button = this.transform.Find(Util.Concat(new object[]
   {
    "01Left/02Sort/0",
    j
   })).GetComponent<UIButton>();
   button.SetInputDelegate(new EZInputDelegate(this.OnSortButton));
  }
  this.m_slotSortTrans = this.transform.Find("01Left/02Sort");
  // Three tab radio buttons named 01 to 03 get the localized labels ArenaDefencePartyPanel_Tab_1
  // to _3 and share one handler.
  for (int j = 1; j <= 3; j++)
  {
   UIRadioBtn radioButton = this.transform.Find(Util.Concat(new object[]
   {
    "03SubTab/0",
    j
   })).GetComponent<UIRadioBtn>();
   Util.SetLocalize(this.transform, Util.Concat(new object[]
   {
    "03SubTab/0",
    j.ToString(),
    "/Text"
   }), Util.Concat(new object[]
   {
    "ArenaDefencePartyPanel_Tab_",
    j.ToString()
   }), new object[0]);
   radioButton.SetInputDelegate(new EZInputDelegate(this.OnDeckTabButton));
  }
  this.heroCountText = this.transform.Find("01Left/01Slot_Number/Text").GetComponent<SpriteText>();
  // Shows the select mark of the stored sort type from the start.
  this.UpdateSortButton();
 }

 public override void open()
 {
  base.open();
  // The party set is backed up before the decks are bound, so its state at opening is saved before
  // any edit made here.
  Game.partySet.backupInitialParty();
  int i = 0;
  while (i < 3)
  {
   this.partyDecks[i].SetParty((PartySet.PartyType)(7 + i), null);
   i++;
  }
  (this.parentPopup as ArenaUIPopupState).refreshBattleValueBar(false);
  this.update();
 }

 public override void update()
 {
  this.UpdateList();
  this.UpdatePopup();
 }

 public override void hide()
 {
  base.hide();
 }

 public void SendPartySetting(System.Action callback)
 {
  // list is the party set's own list, not a copy, so the removals below also change
  // Game.partySet.partyList.
  List<Party> list = Game.partySet.partyList;
  // With no parties, the callback runs at once and no request is sent.
  if (list.Count == 0)
  {
   callback();
   return;
  }
  // Walks backward so that removing an entry does not shift items not yet visited. Only a party
  // whose rsc_id is 8 is dropped, and only when it holds no units: rsc_id 8 with unit_cnt 0 is
  // removed, while rsc_id 8 with unit_cnt 2 is kept.
  for (int i = list.Count - 1; i >= 0; i--)
  {
   Party party = list[i];
   if (party.rsc_id - 1 == 7)
   {
    if (party.unit_cnt == 0)
    {
     list.Remove(party);
    }
   }
  }
  TWNetwork.RequestPacket("TWReqPartyListSetting", new object[]
  {
   list
  }).callback_DealWithResp = delegate(TWNetResult result)
  {
   if (result.ReceivedPacketSucceeded)
   {
    GameUI.ToastPopupMessegeWithTextID("ArenaDefencePartyPanel_SaveArenaDefenceDeck", 0);
   }
   callback();
  };
 }

 public override void destroy()
 {
  // Deck views are cleared, returned to their pool and nulled, so the panel cannot be updated
  // after this.
  for (int i = 0; i < 3; i++)
  {
   this.partyDecks[i].Clear();
   this.partyDecks[i].ReleasePoolObject();
   this.partyDecks[i] = null;
  }
  // Removes the tap and filter delegates that ClearFilter installs, before the scroll list is
  // ended and destroyed.
  this.m_unitScrollList.RemoveIconTapDelegate(new Action<UnitIcon>(this.PartyDefaultTapDelegate));
  this.m_unitScrollList.RemoveIconFilterDelegate(new Action<UnitIcon>(this.PartyDefaultFilterUnitList));
  this.m_unitScrollList.End();
  UnityEngine.Object.Destroy(this.m_unitScrollList.gameObject);
  this.m_unitScrollList = null;
  this.m_unit = null;
  UIButton button = this.transform.Find("01Left/01Slot_Number/Frame").GetComponent<UIButton>();
  button.RemoveInputDelegate(new EZInputDelegate(this.OnAddSlotButton));
  for (int i = 1; i <= 7; i++)
  {
   button = this.transform.Find(Util.Concat(new object[]
   {
    "01Left/02Sort/0",
    i.ToString()
   })).GetComponent<UIButton>();
   button.RemoveInputDelegate(new EZInputDelegate(this.OnSortButton));
  }
  for (int j = 1; j <= 3; j++)
  {
   UIRadioBtn radioButton = this.transform.Find(Util.Concat(new object[]
   {
    "03SubTab/0",
    j
   })).GetComponent<UIRadioBtn>();
   radioButton.RemoveInputDelegate(new EZInputDelegate(this.OnDeckTabButton));
  }
  base.destroy();
 }

 public void UpdateList()
 {
  // Rebuilds the scroll list from every unit in Game.unitInstanceDic on each call instead of
  // updating icons in place.
  this.m_unitScrollList.Clear(false);
  List<TWUnitInstance> list = new List<TWUnitInstance>();
  using (Dictionary<long, TWUnitInstance>.Enumerator enumerator = Game.unitInstanceDic.GetEnumerator())
  {
   while (enumerator.MoveNext())
   {
    KeyValuePair<long, TWUnitInstance> current = enumerator.Current;
    list.Add(current.Value);
   }
  }
  // Shows the number of held units against the number of paid slots.
  Util.SetLocalize(this.heroCountText, "Common_HoldingHeroCount2", new object[]
  {
   UnitManager.CountTotal,
   UserStat.MyStat.PaidSlotCount
  });
  this.m_unitScrollList.EnabledAddSlot = true;
  // Capacity is raised to the paid slot count only when the unit count does not exceed it, so the
  // assignment never goes below Count; for example 40 units and 50 slots give a capacity of 50.
  // With more units than slots, the list keeps its size and the scroll list is trimmed after the
  // list is set.
  if (list.Count <= UserStat.MyStat.PaidSlotCount)
  {
   list.Capacity = UserStat.MyStat.PaidSlotCount;
   UnitScrollList.SortUnitListByExporing(list);
   this.m_unitScrollList.SetUnitList(list);
  }
  else
  {
   UnitScrollList.SortUnitListByExporing(list);
   this.m_unitScrollList.SetUnitList(list);
   this.m_unitScrollList.TrimExcess();
  }
 }

 private void UpdatePopup()
 {
  // Redraws only the shown deck and rebinds its slot tap to PartyDeckTapDelegate. ClearFilter then
  // reruns the icon filter so the blind and use marks match the new membership.
  this.partyDecks[(int)this.currentType].UpdateParty();
  this.partyDecks[(int)this.currentType].SetDelSelectPosition(new Action<PartySlot, long>(this.PartyDeckTapDelegate));
  this.ClearFilter();
 }

 public void ClearFilter()
 {
  // Clears the select mark on every icon, then installs the default tap and filter delegates.
  this.m_unitScrollList.CallIconFilterDelegate(delegate(UnitIcon icon)
  {
   icon.MarkSelect(false);
  });
  this.m_unitScrollList.SetIconTapDelegate(new Action<UnitIcon>(this.PartyDefaultTapDelegate));
  this.m_unitScrollList.ResetIconFilterDelegate(new Action<UnitIcon>(this.PartyDefaultFilterUnitList));
 }

 private void PartyDeckTapDelegate(PartySlot slot, long unit_id)
 {
  // A unit tapped out of the shown deck is also excluded from the other two decks, which keeps
  // membership the same across all three.
  for (int i = 0; i < 3; i++)
  {
   if (i != (int)this.currentType)
   {
    this.partyDecks[i].ExcludeMember(UnitManager.GetUnit(unit_id));
   }
  }
  this.UpdatePopup();
 }

 private void PartyDefaultTapDelegate(UnitIcon icon)
 {
  if (icon == null)
  {
   return;
  }
  Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
  TWUnitInstance unit = icon.GetUnit();
  // Membership is checked in partyList at 7 plus the current index, the entry that open bound to
  // the shown deck.
  if (Game.partySet.partyList[7 + (int)this.currentType].isHave(unit.id))
  {
   // Removal is refused when it would leave the deck empty; a deck with one member keeps it and
   // shows the alert.
   if (this.partyDecks[(int)this.currentType].EditPartyMemberCount == 1)
   {
    GameUI.ToastPopupMessegeWithTextID("Common_AlertMemberCountZero", 0);
    return;
   }
   this.partyDecks[(int)this.currentType].ExcludeMember(unit);
   for (int i = 0; i < 3; i++)
   {
    if (i != (int)this.currentType)
    {
     this.partyDecks[i].ExcludeMember(unit);
    }
   }
   this.m_unit = null;
   this.UpdatePopup();
   return;
  }
  // Scans all nine slots of the shown deck. A different unit instance with the same rsc_id already
  // placed there blocks the add.
  for (int j = 0; j < 9; j++)
  {
   PartySlot partySlotByIndex = this.partyDecks[(int)this.currentType].GetPartySlotByIndex(j);
   TWUnitInstance twUnitInstance = partySlotByIndex.getTWUnitInstanceObject();
   if (!(twUnitInstance == null))
   {
    if (UnitManager.HasValue(twUnitInstance))
    {
     if (UnitManager.HasValue(unit))
     {
      if (twUnitInstance.rsc_id == unit.rsc_id && twUnitInstance.id != unit.id)
      {
       GameUI.ToastPopupMessegeWithTextID("Common_GuideHeroOverlap", 0);
       return;
      }
     }
    }
   }
  }
  // Exploring units and units of either material purpose are refused with a toast before any deck
  // changes.
  if (unit.IsExploring())
  {
   GameUI.ToastPopupMessegeWithTextID("Common_NotUseExploreHero", 0);
   return;
  }
  if (unit.purposeType == TranscendPurpose)
  {
   GameUI.ToastPopupMessegeWithTextID("Common_GuideTranscendType", 0);
   return;
  }
  if (unit.purposeType == SkillPowerUpPurpose)
  {
   GameUI.ToastPopupMessegeWithTextID("Common_GuideSkillpowerupType", 0);
   return;
  }
  if (unit.IsExploring())
  {
   Game.exploreSet.RemoveUserBattleTeamState(unit.id, delegate
   {
    this.UpdateList();
    this.ClearFilter();
   });
  }
  // The unit is added to the current deck first and then to the other two, so all decks hold the
  // same members; m_unit makes its icon selected after the redraw.
  this.m_unit = unit;
  this.partyDecks[(int)this.currentType].IncludeMember(unit);
  for (int k = 0; k < 3; k++)
  {
   if (k != (int)this.currentType)
   {
    this.partyDecks[k].IncludeMember(unit);
   }
  }
  this.UpdatePopup();
 }

 public void PartyDefaultFilterUnitList(UnitIcon icon)
 {
  if (icon.GetUnit() == null)
  {
   return;
  }
  TWUnitInstance unit = icon.GetUnit();
  // Membership is read for the shown deck only.
  bool isInParty = Game.partySet.partyList[7 + (int)this.currentType].isHave(unit.id);
  bool isExploring = unit.IsExploring();
  bool isExploreLocked = unit.IsExploring();
  bool isChemicalUnit = unit.IsArenaDefenceUnit();
  bool isMaterialPurpose = unit.purposeType == TranscendPurpose || unit.purposeType == SkillPowerUpPurpose;
  // An icon is blinded when its unit is in the current party, exploring or of a material purpose.
  // The use mark separately reports membership, exploring and IsArenaDefenceUnit.
  bool isBlind = isInParty || isExploreLocked || isMaterialPurpose;
  icon.MarkUsing(isInParty, isExploring, isChemicalUnit);
  icon.SetBlind(isBlind);
  // Only the unit last added by a tap is marked as selected; leader units get the represent mark.
  icon.MarkSelect(this.m_unit == unit);
  icon.MarkRepresent(UnitManager.IsLeaderUnit(icon.GetUnit().id));
 }

 private void OnDeckTabButton(ref POINTER_INFO ptr)
 {
  if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
  {
   return;
  }
  // Tab names are parsed to 1-based numbers. For example a tab named 02 gives 2 - 1 = 1, which is
  // Deck2, and only partyDecks[1] stays active.
  this.currentType = (ArenaDefencePartyPanel.DefenceDeckType)(int.Parse((ptr.targetObj as UIRadioBtn).name) - 1);
  for (int i = 0; i < 3; i++)
  {
   this.partyDecks[i].gameObject.SetActive(i == (int)this.currentType);
  }
  this.UpdatePopup();
 }

 private void OnAddSlotButton(ref POINTER_INFO ptr)
 {
  if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
  {
   return;
  }
  // Once paid slots reach max_hero_total_slot from the general data, the expansion popup is not
  // opened.
  if (UserStat.MyStat.PaidSlotCount >= GeneralData.GetGeneralData().max_hero_total_slot)
  {
   GameUI.ToastPopupMessegeWithTextID("Common_SlotIsMax", 0);
   return;
  }
  SlotExpandPopupState.OpenState(SlotExpandPopupState.ExpandType.UNIT, null);
 }

 private void OnSortButton(ref POINTER_INFO ptr)
 {
  if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
  {
   return;
  }
  Animation animation = this.m_slotSortTrans.GetComponent<Animation>();
  // Taps made while the sort animation plays are ignored, so the expand state and the animation
  // stay in step.
  if (animation.isPlaying)
  {
   return;
  }
  animation.clip.wrapMode = WrapMode.Once;
  // Button names parse to sort numbers; for example 03 gives 3.
  int sortTypeValue = int.Parse((ptr.targetObj as UIButton).name);
  // The first tap only expands the sort buttons and ignores which button was hit. The next tap
  // stores that button's number as the sort type, resorts the list and moves the select mark.
  this.m_isExpanded = !this.m_isExpanded;
  if (this.m_isExpanded)
  {
   animation.Play("SortButtonAni_On");
  }
  else
  {
   UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList = sortTypeValue;
   this.m_unitScrollList.SortUnitByExporing();
   this.UpdateSortButton();
  }
 }

 /// <summary>
 /// Marks the sort button of the stored sort type; the other six lose their mark.
 /// </summary>
 private void UpdateSortButton()
 {
  int sortTypeValue = UserDataManager.GetCurrentUserData.SortTypeOnSummonsUnitList;
  for (int j = 1; j <= 7; j++)
  {
   Transform selectMark = this.transform.Find(Util.Concat(new object[]
   {
    "01Left/02Sort/0",
    j,
    "/Select"
   }));
   if (selectMark != null)
   {
    selectMark.gameObject.SetActive(j == sortTypeValue);
   }
  }
 }
}
