/*
 * Runs a nine-slot party-editing grid. Awake wires each slot's HeroIcon button once, SetParty
 * picks which Party is edited, and UpdateParty redraws the icons from that party's slot list. A
 * tap removes a member, and a press held past 0.8 seconds makes Update open the unit info popup. A
 * drag swaps two icons between slot frames, then writes the buttons' PartySlot data back into the
 * party list in grid order. IncludeMember and ExcludeMember change slot uuids and keep the friend
 * entry in step, undoing an inclusion that CheckVaildParty rejects, and SendPartySetting sends all
 * parties to the server.
 */
using TW_SOCIAL;
using GarsaTo;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public sealed class PartyDeck : MonoBehaviour
{
    /// <summary>
    /// Set only at the end of Awake; Clear and ReleasePoolObject return early until then, because
    /// m_slotFrames is filled only in Awake.
    /// </summary>
    private bool bInitialized;
    /// <summary>
    /// Parent of the slot frames, whose children are named "1" to "9".
    /// </summary>
    private Transform m_partyDeck;

    /// <summary>
    /// Searches the scene with FindObjectOfType on every access, so it is null when no PartyDeck
    /// exists.
    /// </summary>
    public static PartyDeck Instance => (FindObjectOfType(typeof(PartyDeck)) as PartyDeck);

    /// <summary>
    /// Zero-based index into the edited party's list, so index 0 belongs to the frame named "1".
    /// Returns null when no party is set or the index is outside 0 to 8.
    /// </summary>
    public PartySlot GetPartySlotByIndex(int index)
    {
        if (m_editParty == null)
            return null;

        if (index < 0 || index >= 9)
            return null;

        return m_editParty.party_slot_list[index];
    }

    public Transform GetSlotTransformByIndex(int index)
    {
        if (m_editParty == null)
            return null;

        if (index < 0 || index >= 9)
            return null;

        // Frame names are 1-based, so index 3 finds "02PartySlot/4". This returns the frame, not
        // its HeroIcon child.
        return this.transform.Find("02PartySlot/" + (index + 1));
    }

    void Awake()
    {
        // Every frame "1" to "9" must exist here with a "HeroIcon" child holding a UIButton,
        // otherwise Find returns null and the loop throws.
        m_partyDeck = this.transform.Find("02PartySlot");

        for (int i = 0; i < 9; i++)
        {
            Transform slot = m_partyDeck.Find((i + 1).ToString());
            UIButton btn = slot.Find("HeroIcon").GetComponent<UIButton>();

            // OnPartySlot gets the tap, press, release and drag events of every slot.
            btn.SetInputDelegate(OnPartySlot);
            // The slot icons are the drop targets that OnDragAndDrop takes (the prefab's tag).
            btn.tag = Strings.Tags.TagPartySlot;

            // Frames stay fixed per index, but OnDragAndDrop reparents buttons, so the HeroIcon
            // later found under a frame can be a different button.
            m_slotFrames[i] = slot;
        }

        bInitialized = true;
    }

    /// <summary>
    /// Long-press timing: m_pressTimer adds frame time while m_bPressed is set. Past 0.8 seconds
    /// with a unit, the flag is cleared so the popup opens once per press. During a tutorial the
    /// flag is still cleared but no popup opens. With no unit the flag stays set until a release,
    /// move-off or drag clears it.
    /// </summary>
    void Update()
    {
        if (m_bPressed == false)
            return;

        m_pressTimer += Time.deltaTime;
        if (m_pressTimer > 0.8f)
        {
            if (m_pressUnit != null)
            {
                m_bPressed = false;

                if (TutorialManager.IsTutorialPlaying)
                    return;

                UnitInfoPopupState.ShowDisplay(m_pressUnit);
            }
        }
    }

    Transform[] m_slotFrames = new Transform[9];

    /// <summary>
    /// Which party type is being edited. The value -1 marks a temporary party from SetParty(Party),
    /// and UpdateParty then leaves mainPartyType alone.
    /// </summary>
    PartySet.PartyType type;

    /// <summary>
    /// Party whose party_slot_list holds the nine PartySlot objects shown; taps, drops and
    /// IncludeMember change these slots in place.
    /// </summary>
    Party m_editParty;
    /// <summary>
    /// Size passed to UnitIcon.SetSize for each filled slot.
    /// </summary>
    public Vector2 DeckSlotSize = new Vector2(150f, 150f);

    /// <summary>
    /// Set by SetDelSelectPosition and called after a tap removes a member.
    /// </summary>
    Action<PartySlot, long> m_tapDelegate;

    /// <summary>
    /// Unit whose info popup a long press opens, taken from the pressed button's slot.
    /// </summary>
    TWUnitInstance m_pressUnit;
    bool m_bPressed;
    float m_pressTimer;

    ///////////////////////////////
    public void SetParty(PartySet.PartyType t, Party newParty = null)
    {
        // Without newParty, the party is read from partyList at the enum's integer value, so
        // partyList order must match PartySet.PartyType.
        type = t;

        if (newParty != null)
            m_editParty = newParty;
        else
            m_editParty = Game.partySet.partyList[(int)type];
    }

    public void SetParty(Party tempParty)
    {
        // -1 matches no party type; UpdateParty checks for it.
        type = (PartySet.PartyType)(-1);
        m_editParty = tempParty;
    }

    /// <summary>
    /// Finds the buttons by name under m_partyDeck rather than through m_slotFrames, and turns
    /// input on or off for all nine.
    /// </summary>
    public void ControlIsEnabled(bool onoff)
    {
        for (int i = 0; i < 9; i++)
        {
            Transform slot = m_partyDeck.Find((i + 1).ToString());
            UIButton btn = slot.Find("HeroIcon").GetComponent<UIButton>();
            btn.controlIsEnabled = onoff;
        }
    }

    /// <summary>
    /// Resets each icon to empty, unblinded, without Data, not draggable and with no drop delegate.
    /// UpdateParty relies on this before filling slots again.
    /// </summary>
    public void Clear()
    {
        if (bInitialized == false)
            return;

        for (int i = 0; i < 9; i++)
        {
            UIButton btn = m_slotFrames[i].Find("HeroIcon").GetComponent<UIButton>();
            UnitIcon icon = btn.GetComponent<UnitIcon>();
            icon.SetUnit(null);
            icon.SetBlind(false);
            btn.Data = null;
            btn.IsDraggable = false;
            btn.CancelDrag();

            btn.RemoveDragDropDelegate( OnDragAndDrop );
        }
    }

    /// <summary>
    /// Hands each UnitIcon's object back through ReleaseObject; the buttons and their Data stay as
    /// they are.
    /// </summary>
    public void ReleasePoolObject()
    {
        if (bInitialized == false)
            return;

        for (int i = 0; i < 9; i++)
        {
            UIButton btn = m_slotFrames[i].Find("HeroIcon").GetComponent<UIButton>();
            UnitIcon icon = btn.GetComponent<UnitIcon>();
            icon.ReleaseObject();
        }
    }

    /// <summary>
    /// Needs m_editParty set: otherwise GetPartySlotByIndex returns null and reading slot_data.uuid
    /// throws. Every button gets its slot as Data, empty or not, so a tap on an empty slot still
    /// finds a PartySlot.
    /// </summary>
    public void UpdateParty()
    {
        UIButton[] btn = new UIButton[9];

        for (int i = 0; i < 9; i++)
        {
            btn[i] = m_slotFrames[i].Find("HeroIcon").GetComponent<UIButton>();
        }

        Clear();

        int idx = 0;

        for (; idx < 9; idx++)
        {
            UIButton b = btn[idx];

            UnitIcon unitIcon = b.GetComponent<UnitIcon>();

            PartySlot slot_data = GetPartySlotByIndex(idx);
            b.Data = slot_data;

            // Slots with uuid 0 or below keep the cleared state and stay non-draggable.
            if (slot_data.uuid > 0)
            {
                // The unit is looked up first through the slot, then through TWSocial by uuid.
                TWUnitInstance partyUnit = slot_data.getTWUnitInstanceObject();
                if (partyUnit == null)
                {
                    partyUnit = TWSocial.Instance.GetUnitInstanceByID(slot_data.uuid);
                }
                if (partyUnit == null)
                {
                    // 유닛이 없으니 비우자
                    slot_data.uuid = 0;
                    continue;
                }

                unitIcon.SetUnit(partyUnit);
                unitIcon.SetSize(DeckSlotSize.x, DeckSlotSize.y);
                // The team-buff mark shows when the unit has a guard set (see CheckTeamBuff).
                unitIcon.MarkTeamBuff(CheckTeamBuff(partyUnit));

                // Units breaking the current stage's restriction are dimmed. With no current stage
                // CheckRestriction passes, so nothing is dimmed.
                bool bResult = CheckRestriction(partyUnit);
                unitIcon.SetBlind(bResult == false);
            }
            else
            {
                continue;
            }

            // Enable Drag
            b.IsDraggable = true;
            // Only filled slots become drag sources. Empty slots can still be drop targets,
            // because Awake tags every icon.
            b.SetDragDropDelegate(OnDragAndDrop);
        }

        if( type != (PartySet.PartyType)(-1) )
            Game.partySet.mainPartyType = (PartySet.PartyType)(m_editParty.rsc_id - 1);

        RepositionFriendMark();
        UpdateIconsFullMember();
    }

    /// <summary>
    /// FriendSlotNumber is 1-based: a value of 3 marks frame index 2. No frame is marked while
    /// UseFriend is false.
    /// </summary>
    private void RepositionFriendMark()
    {
        for (int i = 0; i < 9; i++)
        {
            UnitIcon unitIcon = m_slotFrames[i].Find("HeroIcon").GetComponent<UnitIcon>();

            unitIcon.MarkFriend(m_editParty.UseFriend && i == m_editParty.FriendSlotNumber - 1);
        }
    }

    /// <summary>
    /// A party counts as full at 5 units, the same limit GetAvailableSlot uses.
    /// </summary>
    public void UpdateIconsFullMember()
    {
        if (m_editParty != null)
        {
            SetIconsFullMember(m_editParty.unit_cnt >= 5);
        }
    }

    /// <summary>
    /// All nine frames switch together: a full party shows "Full" and hides "NO_Entry", otherwise
    /// the reverse, whether or not the frame holds a unit.
    /// </summary>
    private void SetIconsFullMember(bool isFull)
    {
        if (isFull)
        {
            for (int i = 0; i < 9; i++)
            {
                SpriteRoot bgSprite = m_slotFrames[i].Find("Full").GetComponent<SpriteRoot>();
                bgSprite.Hide(false);
                SpriteRoot bgSprite2 = m_slotFrames[i].Find("NO_Entry").GetComponent<SpriteRoot>();
                bgSprite2.Hide(true);
            }
        }
        else
        {
            for (int i = 0; i < 9; i++)
            {
                SpriteRoot bgSprite = m_slotFrames[i].Find("Full").GetComponent<SpriteRoot>();
                bgSprite.Hide(true);
                SpriteRoot bgSprite2 = m_slotFrames[i].Find("NO_Entry").GetComponent<SpriteRoot>();
                bgSprite2.Hide(false);
            }
        }
    }

    /// <summary>
    /// A tap on a filled slot removes that member. PRESS starts the long-press timer. Release,
    /// release-off, move-off, or a drag that moves, cancels it.
    /// </summary>
    private void OnPartySlot(ref POINTER_INFO info)
    {
        UIButton unitButton = info.targetObj as UIButton;

        if (info.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PartySlot slot_data = unitButton.Data as PartySlot;

            if (slot_data.uuid > 0)
            {
                if (TutorialManager.IsTutorialPlaying)
                {
                    if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting)
                    {
                        // Steps 6 and 9 of the party-setting tutorial are the ones OnDragAndDrop
                        // checks, and a tap there returns before anything is removed.
                        if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 6 || TutorialManager.CurrentTutorialProcess.CurProcessNum == 9)
                        {
                            return;
                        }
                    }
                }

                // 개인 전투는 무조건 최소 1명...ㅠㅠㅠ
                if (type == PartySet.PartyType.Battle01 || type == PartySet.PartyType.Battle02 || type == PartySet.PartyType.Battle03)
                {
                    // For Battle01 to Battle03 the last remaining member cannot be removed; a
                    // toast explains instead.
                    if (m_editParty.unit_cnt == 1)
                    {
                        GameUI.ToastPopupMessegeWithTextID("Common_AlertMemberCountZero");
                        return;
                    }
                }

                // Kept before ExcludeMember zeroes the slot, so the delegate receives the id that
                // was removed.
                long unitId = slot_data.uuid;

                if (m_editParty.FriendID == slot_data.uuid)
                    m_editParty.SetFriend(0, 0, 0);

                // Only the party data changes here; the icons are redrawn by the next UpdateParty.
                ExcludeMember(slot_data);

                if (m_tapDelegate != null)
                {
                    m_tapDelegate(slot_data, unitId);
                }
            }

            // Any tap ends a pending long press, even on an empty slot.
            m_bPressed = false;
            m_pressUnit = null;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            m_bPressed = true;
            // The unit kept here is what Update opens; Update opens nothing if it is null.
            m_pressUnit = (unitButton.Data as PartySlot).getTWUnitInstanceObject();
            m_pressTimer = 0f;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
                info.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
                info.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
        {
            m_bPressed = false;
            m_pressUnit = null;
        }
        else if (info.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            // A drag event with movement cancels the pending long press.
            if (info.isMove)
            {
                m_bPressed = false;
                m_pressUnit = null;
            }
        }
    }

    /// <summary>
    /// Replaces the delegate; calling it with no argument clears it.
    /// </summary>
    public void SetDelSelectPosition(Action<PartySlot, long> callback = null)
    {
        m_tapDelegate = callback;
    }

    /// <summary>
    /// Begin and Update move the dragged button to the pointer's world position through guiCam and
    /// set local z to -30. Dropped swaps the two buttons between frames and saves the new order.
    /// </summary>
    private void OnDragAndDrop(EZDragDropParams dndParams)
    {
        if (dndParams.evt == EZDragDropEvent.Begin)
        {
            UIButton dragObject = dndParams.ptr.targetObj as UIButton;
            dragObject.transform.position = Game.guiCam.ScreenToWorldPoint(dndParams.ptr.start_pos);
            dragObject.transform.localPosition = new Vector3(dragObject.transform.localPosition.x, dragObject.transform.localPosition.y, -30);
        }
        else if (dndParams.evt == EZDragDropEvent.Update)
        {
            UIButton dragObject = dndParams.dragObj as UIButton;
            dragObject.transform.position = Game.guiCam.ScreenToWorldPoint(dndParams.ptr.current_pos);
            dragObject.transform.localPosition = new Vector3(dragObject.transform.localPosition.x, dragObject.transform.localPosition.y, -30);
        }
        else if (dndParams.evt == EZDragDropEvent.Dropped)
        {
            // A drop with no target, a target without the slot tag, or a target with no UIButton
            // returns without setting DropHandled.
            GameObject goTarget = dndParams.dragObj.DropTarget;

            if (goTarget == null)
            {
                return;
            }

            if (goTarget.tag != "tag_PartySlot")
            {
                return;
            }

            UIButton dropObject = goTarget.GetComponent<UIButton>();
            if (dropObject == null)
            {
                return;
            }

            // Frame names "1" to "9" are read as 1-based slot numbers: slot_to is the target frame
            // and partyIndex the source frame.
            int slot_to = Convert.ToInt32(((GameObject)dropObject.gameObject.transform.parent.gameObject).name);

            Game.twSound.SE_Play("UI_Character_Fall&Set", false, 1.0f, 1.0f);

            UIButton dragObject = dndParams.ptr.targetObj as UIButton;

            int partyIndex = Convert.ToInt32(((GameObject)dragObject.gameObject.transform.parent.gameObject).name);

            // 튜토리얼
            if (TutorialManager.IsTutorialPlaying)
            {
                if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting)
                {
                    // Entry 121 is the unit that step 9 requires on frame 8.
                    var npcData = Game.tutorialInstanceDic[121];

                    if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 6)
                    {
                        // Step 6 only accepts dragging the war shop unit onto frame 2 (partyIndex
                        // - 1 turns the frame number into a list index). Any other drop sends the
                        // tutorial back to step 5 and nothing is swapped.
                        if ((m_editParty.party_slot_list[partyIndex - 1].uuid != UnitManager.GetMyWarShopUnit().id) || 2 != slot_to)
                        {
                            TutorialManager.CurrentTutorialProcess.CurProcessNum = 5;
                            TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
                            return;
                        }
                    }
                    else if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 9)
                    {
                        // Step 9 only accepts entry 121's unit dropped onto frame 8; otherwise the
                        // tutorial goes back to step 8.
                        if ((m_editParty.party_slot_list[partyIndex - 1].uuid != npcData.ItemID) || 8 != slot_to)
                        {
                            TutorialManager.CurrentTutorialProcess.CurProcessNum = 8;
                            TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
                            return;
                        }
                    }
                }
            }

            Transform from_tr = dragObject.transform.parent;
            Transform to_tr = dropObject.transform.parent;

            // The two buttons trade frames and take their Data PartySlots with them. Dropping onto
            // an empty slot moves that empty button into the source frame.
            dragObject.transform.parent = to_tr;
            dropObject.transform.parent = from_tr;

            // Centres both icons and replaces the drag depth of -30 with -5.
            dragObject.transform.localPosition = new Vector3(0, 0, -5);
            dropObject.transform.localPosition = new Vector3(0, 0, -5);

            // The friend slot number follows the friend unit. With friend slot 3, a drag from 3 to
            // 7 sets it to 7, and a drag from 7 to 3 also sets it to 7, because slot 3's unit
            // moved to frame 7.
            if (slot_to == m_editParty.FriendSlotNumber || partyIndex == m_editParty.FriendSlotNumber)
            {
                m_editParty.FriendSlotNumber = (slot_to == m_editParty.FriendSlotNumber) ? partyIndex : slot_to;
            }

            // Tells the drag system the drop was handled.
            dndParams.dragObj.DropHandled = true;

            ApplyEditPartyDeck();
        }
    }

    /// <summary>
    /// Zero when no party is being edited.
    /// </summary>
    public int EditPartyMemberCount
    {
        get
        {
            return (m_editParty != null) ? m_editParty.unit_cnt : 0;
        }
    }

    /// <summary>
    /// After a swap, each frame holds a reparented button. Reading frames in order and writing each
    /// button's PartySlot to list index i makes the list match the grid. The same slot objects are
    /// moved, not copied.
    /// </summary>
    private void ApplyEditPartyDeck()
    {
        if (m_editParty == null)
            return;

        UIButton[] btn = new UIButton[9];

        for (int i = 0; i < 9; i++)
        {
            btn[i] = m_slotFrames[i].Find("HeroIcon").GetComponent<UIButton>();
        }

        if (m_editParty != null)
        {
            for (int i = 0; i < 9; i++)
            {
                UIButton b = btn[i];
                m_editParty.party_slot_list[i] = b.Data as PartySlot;
            }
        }

        // 튜토리얼
        if (TutorialManager.IsTutorialPlaying)
        {
            if (TutorialManager.CurrentTutorialProcess.CurTutorialType == TutorialManager.TutorialType.PartySetting)
            {
                TutorialInstance npc = Game.tutorialInstanceDic[121];
                TutorialInstance hero = Game.tutorialInstanceDic[111];

                if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 6)
                {
                    // Step 6 passes when list index 1 (frame 2) holds the war shop unit, and goes
                    // back to 5 otherwise. Either way CheckNowStateAndProcess re-runs the step.
                    if (m_editParty.party_slot_list[1].uuid != UnitManager.GetMyWarShopUnit().id)
                    {
                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 5;
                    }
                    else
                    {
                        TutorialManager.CurrentTutorialProcess.UpdateScripts();
                    }

                    TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
                }
                else if (TutorialManager.CurrentTutorialProcess.CurProcessNum == 9)
                {
                    // Step 9 needs the war shop unit on frame 2, entry 111's unit on frame 5 and
                    // entry 121's unit on frame 8; any mismatch goes back to step 8.
                    if (m_editParty.party_slot_list[1].uuid != UnitManager.GetMyWarShopUnit().id)
                    {
                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 8;
                    }
                    else if (m_editParty.party_slot_list[4].uuid != hero.ItemID)
                    {
                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 8;
                    }
                    else if (m_editParty.party_slot_list[7].uuid != npc.ItemID)
                    {
                        TutorialManager.CurrentTutorialProcess.CurProcessNum = 8;
                    }
                    else
                    {
                        TutorialManager.CurrentTutorialProcess.UpdateScripts();
                    }

                    TutorialManager.CurrentTutorialProcess.CheckNowStateAndProcess(-1);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first slot in list order with uuid 0, only while the party has fewer than 5
    /// units; otherwise null.
    /// </summary>
    private PartySlot GetAvailableSlot()
    {
        if (m_editParty.unit_cnt < 5)
        {
            for (int i = 0; i < 9; ++i)
            {
                if (m_editParty.party_slot_list[i].uuid == 0)
                {
                    return m_editParty.party_slot_list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// With a friend already in use, the existing friend slot is returned, so a new friend replaces
    /// the old one. Otherwise any free slot is used.
    /// </summary>
    private PartySlot GetAvailableFriendSlot()
    {
        if (m_editParty.UseFriend == false)
        {
            return GetAvailableSlot();
        }
        return m_editParty.party_slot_list[m_editParty.FriendSlotNumber - 1];
    }

    /// <summary>
    /// Own units (UnitManager.HasValue) take a free slot, and other units take the friend path. The
    /// unit is written into the slot first and then validated. If CheckVaildParty fails, the
    /// earlier uuid and friend entry are restored.
    /// </summary>
    public void IncludeMember(TWUnitInstance unit)
    {
        PartySlot slot = null;

        if (UnitManager.HasValue(unit))       // 개인 유닛만 체크
        {
            slot = GetAvailableSlot();
        }
        else
        {
            slot = GetAvailableFriendSlot();
        }

        if (slot == null)
        {
            GameUI.OpenMessagePopupWithTextID("Common_Notice", "Common_AlreadyFullParty");
            return;
        }

        // Kept for the rollback; when a friend is replaced, this is the old friend's id.
        long prevUnitId = slot.uuid;
        if (TWSocial.IsSocialUnit(slot.uuid) == true)
        {
            m_editParty.SetFriend(0, 0, 0);
        }

        slot.uuid = unit.id;
        if (TWSocial.IsSocialUnit(unit.id) == true)
        {
            // getIndex returns a 0-based index; adding 1 gives the 1-based slot number that
            // FriendSlotNumber uses.
            m_editParty.SetFriend(m_editParty.getIndex(slot) + 1, TWSocial.Instance.GetFriend(unit.id).id, unit.id);
        }

        // CheckVaildParty shows its own toast or popup on failure, so the rollback below adds no
        // message.
        if (CheckVaildParty() == false)
        {        
            if (TWSocial.IsSocialUnit(unit.id) == true)
            {
                m_editParty.SetFriend(0, 0, 0);
            }
            slot.uuid = prevUnitId;
            if (TWSocial.IsSocialUnit(prevUnitId) == true)
            {
                m_editParty.SetFriend(m_editParty.getIndex(slot) + 1, TWSocial.Instance.GetFriend(prevUnitId).id, prevUnitId);
            }
        }
    }

    /// <summary>
    /// Clears every slot that holds the unit's id.
    /// </summary>
    public void ExcludeMember(TWUnitInstance unit)
    {
        for (int i = 0; i < 9; i++)
        {
            if (m_editParty.party_slot_list[i].uuid == unit.id)
            {
                ExcludeMember(m_editParty.party_slot_list[i]);
            }
        }
    }

    /// <summary>
    /// Null or empty slots are ignored. A social unit also clears the party's friend entry before
    /// the slot is emptied.
    /// </summary>
    public void ExcludeMember(PartySlot partySlot)
    {
        if (partySlot == null)
            return;

        if (partySlot.uuid <= 0)
            return;

        if (TWSocial.IsSocialUnit(partySlot.uuid) == true)
        {
            m_editParty.SetFriend(0, 0, 0);
        }
        partySlot.uuid = 0;
    }

    /// <summary>
    /// Zero members fails, and so does one member while a friend is in use. The stage restriction
    /// is checked only in the siege battle substate; anywhere else the count checks decide alone.
    /// </summary>
    public bool CheckVaildParty()
    {
        if (m_editParty.unit_cnt <= 0)       // 파티에 포함된 유닛이 하나도 없다는데...ㅡㅡ;;;
        {
            GameUI.ToastPopupMessegeWithTextID("Common_AlertMemberCountZero", 0);
            return false;
        }

        if (m_editParty.unit_cnt == 1)       // 파티원이 1명
        {
            if (m_editParty.UseFriend == true)  // 근데... 이놈이 프렌드네? 
            {
                GameUI.ToastPopupMessegeWithTextID("PartyDeck_NeedMyHeroAtLeastOne");
                return false;
            }
        }

        if (Game.TopSubGameState != Game.SUB_GAME_STATE.SUBSTATE_SIEGE_BATTLE)
            return true;

        if (CheckRestriction() == false)
        {
            // 위반시 메시지 팝업
            string content = string.Empty;
            // Picks the text for the restriction type. Types 1 to 5 pass the type itself as the
            // star value, and 302 to 307 pass the type minus 300, so 304 gives 4. Type 100 and
            // unknown types show the no-restriction text.
            switch (Battle.Instance.CurrentStage.RestrictionType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    content = LocalizedText.GetText("Common_RestrictionStar", Battle.Instance.CurrentStage.RestrictionType);
                    break;
                case 6:
                    content = LocalizedText.GetText("Common_RestrictionType", LocalizedText.GetText("UnitSys_Defense"));
                    break;
                case 7:
                    content = LocalizedText.GetText("Common_RestrictionType", LocalizedText.GetText("UnitSys_Attack"));
                    break;
                case 8:
                    content = LocalizedText.GetText("Common_RestrictionType", LocalizedText.GetText("UnitSys_Support"));
                    break;
                case 200:
                    content = LocalizedText.GetText("Common_GuideDungeonRestrictionByEachAttribute");
                    break;
                case 302:       // 유잣 계급
                case 303:
                case 304:
                case 305:
                case 306:
                case 307:
                    content = LocalizedText.GetText("Common_DungeonRestrictionByAboveUnityQuaility", Battle.Instance.CurrentStage.RestrictionType - 300);
                    break;
                case 100: // Fall Through
                default:
                    content = LocalizedText.GetText("Common_NoRestriction");
                    break;
            }

            // 출전조건: [내용]
            GameUI.OpenMessagePopup(
                LocalizedText.GetText("Common_Notice"),
                string.Format("{0}\n\n{1} : {2}", LocalizedText.GetText("PartyDeck_ConditionLack"), LocalizedText.GetText("PartyDeck_Condition"), content));

            return false;
        }

        return true;
    }

    /// <summary>
    /// A null stage passes. Each filled slot's unit comes from unitInstanceDic, or else from the
    /// friend's boss unit. A uuid found in neither returns true at once, and later slots are not
    /// checked.
    /// </summary>
    public static bool CheckRestriction(Stage currentStage, Party currentParty)
    {
        if (currentStage == null)
            return true;

        foreach (var slot in currentParty.party_slot_list)
        {
            if (slot.uuid == 0)
                continue;


            TWUnitInstance unit = null;
            if (Game.unitInstanceDic.TryGetValue(slot.uuid, out unit) == false)
            {
                if (TWSocial.Instance.GetFriend(slot.uuid) != null)
                {
                    unit = TWSocial.Instance.GetFriend(slot.uuid).GetBossUnit();
                }
                else
                {
                    return true;
                }
            }

            if (CheckRestriction(currentStage, currentParty, unit) == false)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Same loop as the static version, but it uses the current battle stage and m_editParty.
    /// </summary>
    private bool CheckRestriction()
    {
        if (Battle.Instance.CurrentStage == null)
            return true;

        foreach (var slot in m_editParty.party_slot_list)
        {
            if (slot.uuid == 0)
                continue;

            TWUnitInstance unit = null;
            if (Game.unitInstanceDic.TryGetValue(slot.uuid, out unit) == false)
            {
                if (TWSocial.Instance.GetFriend(slot.uuid) != null)
                {
                    unit = TWSocial.Instance.GetFriend(slot.uuid).GetBossUnit();
                }
                else
                {
                    return true;
                }
            }

            // 불가능한 경우 바로 리턴
            if (CheckRestriction(unit) == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Types 1 to 5 allow rarity up to the type, so type 3 rejects rarity 4. Types 6, 7 and 8
    /// reject defend, striker and support classes. Type 200 forbids two members of the same Tribe.
    /// Types 302 to 307 need rarity of at least the type minus 300, so 305 needs 5 or more. Any
    /// other type passes.
    /// </summary>
    public static bool CheckRestriction(Stage currentStage, Party currentParty, TWUnitInstance unit)
    {
        // 유효성 체크는 패스
        if (currentStage == null)
            return true;

        switch (currentStage.RestrictionType)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                if (unit.rsc_master.rarity > currentStage.RestrictionType)
                    return false;
                break;
            case 6:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_DEFEND)
                    return false;
                break;
            case 7:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_STRIKER)
                    return false;
                break;
            case 8:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_SUPPORT)
                    return false;
                break;
            case 200:
                {
                    // Counts the other members per Tribe; Tribe values 1 to 5 map to indexes 0 to
                    // 4.
                    int[] intTribeCount = new int[5];
                    for (int i = 0; i < 5; i++)
                        intTribeCount[i] = 0;

                    foreach (var slot in currentParty.party_slot_list)
                    {
                        // 같은 유닛일 경우는 체크하지 않는다
                        if (slot.uuid == unit.id)
                            continue;

                        TWUnitInstance addUnit = null;
                        if (Game.unitInstanceDic.TryGetValue(slot.uuid, out addUnit))
                        {
                            intTribeCount[addUnit.rsc_master.Tribe - 1]++;
                        }
                        else
                        {
                            if (TWSocial.Instance.GetFriend(slot.uuid) != null)
                            {
                                intTribeCount[TWSocial.Instance.GetFriend(slot.uuid).GetBossUnit().rsc_master.Tribe - 1]++;
                            }
                        }
                    }

                    // The unit fails if any other member already has its Tribe.
                    for (int i = 0; i < 5; i++)
                    {
                        // 편성중인 파티목록에 유닛과 같은 클래스가 있음, 그런상황에서 추가하려는 유닛의 클래스가 같으면 편성 안됨
                        if (intTribeCount[i] >= 1)
                        {
                            if (unit.rsc_master.Tribe - 1 == i)
                            {
                                return false;
                            }
                        }
                    }
                }
                break;
            case 302:
            case 303:
            case 304:
            case 305:
            case 306:
            case 307:
                if (unit.rsc_master.rarity < currentStage.RestrictionType - 300)
                    return false;
                break;
        }
        return true;
    }
    /// <summary>
    /// Same rules as the static three-argument version, but with the current battle stage and
    /// m_editParty.
    /// </summary>
    private bool CheckRestriction(TWUnitInstance unit)
    {
        // 유효성 체크는 패스
        if (Battle.Instance.CurrentStage == null)
            return true;

        switch (Battle.Instance.CurrentStage.RestrictionType)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                if (unit.rsc_master.rarity > Battle.Instance.CurrentStage.RestrictionType)
                    return false;
                break;
            case 6:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_DEFEND)
                    return false;
                break;
            case 7:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_STRIKER)
                    return false;
                break;
            case 8:
                if (unit.rsc_master.class_type == GarsaTo.Unit.ClassType.CT_SUPPORT)
                    return false;
                break;
            case 200:
                {
                    int[] intTribeCount = new int[5];
                    for (int i = 0; i < 5; i++)
                        intTribeCount[i] = 0;

                    foreach (var slot in m_editParty.party_slot_list)
                    {
                        // 같은 유닛일 경우는 체크하지 않는다
                        if (slot.uuid == unit.id)
                            continue;

                        TWUnitInstance addUnit = null;
                        if (Game.unitInstanceDic.TryGetValue(slot.uuid, out addUnit))
                        {
                            intTribeCount[addUnit.rsc_master.Tribe - 1]++;
                        }
                        else
                        {
                            if (TWSocial.Instance.GetFriend(slot.uuid) != null)
                            {
                                intTribeCount[TWSocial.Instance.GetFriend(slot.uuid).GetBossUnit().rsc_master.Tribe - 1]++;
                            }
                        }
                    }

                    for (int i = 0; i < 5; i++)
                    {
                        // 편성중인 파티목록에 유닛과 같은 클래스가 있음, 그런상황에서 추가하려는 유닛의 클래스가 같으면 편성 안됨
                        if (intTribeCount[i] >= 1)
                        {
                            if (unit.rsc_master.Tribe - 1 == i)
                            {
                                return false;
                            }
                        }
                    }
                }
                break;
            case 302:
            case 303:
            case 304:
            case 305:
            case 306:
            case 307:
                if (unit.rsc_master.rarity < Battle.Instance.CurrentStage.RestrictionType - 300)
                    return false;
                break;
        }
        return true;
    }

    // 가드체크?
    public bool CheckTeamBuff(TWUnitInstance unit)
    {
        // True exactly when GuardSetID returns a non-null value; UpdateParty uses it for the
        // team-buff mark.
        bool bHasTeamBuff = false;
        if (unit.GuardSetID() != null)
        {
            bHasTeamBuff = true;
        }
        return bHasTeamBuff;
    }

    /// <summary>
    /// Refreshes the edited party's passive skills, then sends the whole partyList. An empty list
    /// calls onResponse at once without a request. In party-exp mode with an empty main party it
    /// returns without sending or calling back. When the main party is present, the game is in play
    /// and the user is logged in, unitEntry runs before the request.
    /// </summary>
    public void SendPartySetting(Action onResponse = null)
    {
        if( m_editParty != null )
        {
            m_editParty.UpdatePassiveSkill();
        }
        
        bool includeControllerUnit = false;
        List<Party> party_list = Game.partySet.partyList;
        foreach (Party party in party_list)
        {
            // rsc_id (the party id) is 1-based, so rsc_id - 1 compares against the enum values.
            int party_type = party.rsc_id - 1;

            //케릭터가 들어있는 파티를 저장해야 할 경우
            if (party_type == (int)PartySet.PartyType.Main)
            {
                includeControllerUnit = true;
                break;
            }
        }

        if (party_list.Count == 0)
        {
            if (onResponse != null)
            {
                onResponse.Invoke();
            }
            return;
        }

        // partyList is indexed by the Main enum value, as in SetParty.
        Party hero_party = Game.partySet.partyList[(int)PartySet.PartyType.Main];
        if (PlayerInfo.ms_bPartyExp == true)
        {
            if (hero_party.unit_cnt == 0)
            {
                return;
            }
        }

        if (includeControllerUnit && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY && TWSocial.ms_bLogin)
        {
            Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
        }

        // onResponse runs whenever the response is handled, whatever the result.
        TWNetwork.RequestPacket("TWReqPartyListSetting", party_list).callback_DealWithResp =
            delegate(TWNetResult result)
            {
                if (onResponse != null)
                {
                    onResponse.Invoke();
                }
            };

    }

    /// <summary>
    /// Same steps as SendPartySetting, but without the party-exp and login checks and without a
    /// callback. It waits one frame end at a time until the request finishes and does not read the
    /// result.
    /// </summary>
    public IEnumerator SendPartySettingCoroutine()
    {
        if (m_editParty != null)
        {
            m_editParty.UpdatePassiveSkill();
        }

        bool includeControllerUnit = false;
        List<Party> party_list = Game.partySet.partyList;
        foreach (Party party in party_list)
        {
            int party_type = party.rsc_id - 1;

            //케릭터가 들어있는 파티를 저장해야 할 경우
            if (party_type == (int)PartySet.PartyType.Main)
            {
                includeControllerUnit = true;
                break;
            }
        }

        if (party_list.Count == 0)
        {            
            yield break;
        }

        if (includeControllerUnit && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY)
        {
            Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
        }

        TWNetResult response = TWNetwork.RequestPacket("TWReqPartyListSetting", party_list);

        while (response.process_finished == false)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
