/*
 * A party is a list of slots, each holding a unit uuid where 0 means empty. It also has a leader
 * position loc, which is 1-based into the slots, and two uuids for a family setup.
 * setPartyBaseInfo, setFamilyPartyUuid and clearPartySlotUuidOfLocationZero keep the slot at loc
 * in step with unicorn_horn_rabit_uuid. Comparison helpers tell whether two parties hold the same
 * units or differ in rsc_id or slot uuids. Other lookups run battle data over the occupied slots,
 * and a friend's unit is tracked apart from the slots by its slot number.
 */
using System.Collections.Generic;

public class Party : TWElement
{
    /// <summary>
    /// Filled once by createEmptyPartySlotList with MAX_SAVE_PARTY_SLOT_CNT slots. Other methods
    /// index into it and expect that size.
    /// </summary>
    public List<PartySlot>  party_slot_list = new List<PartySlot>();
    public long paladin_uuid;
    public long unicorn_horn_rabit_uuid;
    public int  loc;

    public const int PARTY_SLOT_CNT = 5;
    public const int MAX_SAVE_PARTY_SLOT_CNT = 9;
    /// <summary>
    /// Does nothing if any slot exists, so a second call keeps 9 slots rather than adding 9 more.
    /// </summary>
    public void createEmptyPartySlotList()
    {
        if (party_slot_list.Count == 0)
        for (int i = 0; i < MAX_SAVE_PARTY_SLOT_CNT; i++)
        {
            PartySlot party_slot = new PartySlot();
            party_slot_list.Add(party_slot);
        }
    }

    /// <summary>
    /// With its defaults, setPartyBaseInfo first empties the leader slot if this was a family
    /// party, then sets loc and both uuids to 0. After that, every slot's uuid and rsc_id are
    /// zeroed, while the slot objects themselves stay.
    /// </summary>
    public void clear()
    {
        setPartyBaseInfo();
        foreach (PartySlot party_slot in party_slot_list)
        {
            party_slot.uuid = 0;
            party_slot.rsc_id = 0;
        };
    }

    /// <summary>
    /// Copies values into this party's own slot objects, so later edits to party do not reach this
    /// one. This list must have at least as many slots as party's.
    /// </summary>
    public void setParty(Party party)
    {
        paladin_uuid = party.paladin_uuid;
        unicorn_horn_rabit_uuid = party.unicorn_horn_rabit_uuid;
        loc = party.loc;
        rsc_id = party.rsc_id;
        for (int i = 0; i < party.party_slot_list.Count; i++)
        {
            var tmp = party_slot_list[i];

            PartySlot save = party.party_slot_list[i];
            tmp.uuid = save.uuid;
            tmp.rsc_id = save.rsc_id;
        }
    }

    /// <summary>
    /// 変更がないかどうか
    /// </summary>
    public bool isUnchangedParty(Party _party)
    {
        if (isChangeParty(_party))
        {
            return false;
        }
        return true;
    }

  /// <summary>
  /// 20150318 変更点差分抽出
  /// </summary>
  /// <returns></returns>
    private bool isChangeParty(Party _party)
    {
      // パーティ基本情報 + スロットの
      if(isChangePartyBase(_party))
      {
        return true;
      }

      // スロットのUUIDが異なるかどうか
      for (int i = 0; i < party_slot_list.Count; i++)
      {
          var tmp = party_slot_list[i];

          if(tmp.uuid != _party.party_slot_list[i].uuid)
          {
            return true;
          }
      }
      return false;

    }

    private bool isChangePartyBase(Party _party)
    {
        if(this.rsc_id != _party.rsc_id)
        {
          return true;
        }
        return false;
    }

    /// <summary>
    /// Order does not matter here. It counts this party's non-zero uuids that party also holds and
    /// compares the total with unit_cnt. For example, if both parties hold units 7 and 9 in any
    /// slots, the count is 2 and unit_cnt is 2, so the result is true.
    /// </summary>
    public bool isSameParty(Party party)
    {
        if (party.unit_cnt != unit_cnt)
        {
            return false;
        }
        int cnt = 0;
        foreach (PartySlot party_slot in party_slot_list)
        {
            if (party_slot.uuid != 0)
            {
                if (party.isHave(party_slot.uuid))
                {
                    cnt++;
                }
            }
        }
        if (cnt == unit_cnt)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ユニットを保持しているかチェック
    /// </summary>
    public bool isHave(long uuid)
    {
        var have = false;
        foreach (PartySlot party_slot in party_slot_list)
        {
            if (party_slot.uuid == uuid)
            {
                have = true;
                break;
            }
        }
        return have;
    }
    public bool isFamilyParty
    {
        get
        {
            // All three values must be positive. A loc without both uuids is not a family party.
            if (loc > 0 && unicorn_horn_rabit_uuid > 0 && paladin_uuid > 0)
            {
                return true;
            }
            return false;
        }
    }
    public int unit_cnt
    {
        get
        {
            // Counts slots whose is_exist is true, which for a plain PartySlot means uuid above 0.
            int cnt = 0;
            foreach (PartySlot party_slot in party_slot_list)
            {
                if (party_slot.is_exist)
                {
                    cnt++;
                }
            }
            return cnt;
        }
    }

    /// <summary>
    /// Adds only positive getSkillLvOffset values; for example, offsets 2, 0 and -1 give 2. Every
    /// occupied uuid must resolve in Battle.GetUnitInstance.
    /// </summary>
    public int skill_unit_cnt
    {
        get
        {
            int cnt = 0;
            foreach (PartySlot party_slot in party_slot_list)
            {
                if (party_slot.is_exist)
                {
                    if (Battle.GetUnitInstance(party_slot.uuid).getSkillLvOffset() > 0)
                    {
                        cnt += Battle.GetUnitInstance(party_slot.uuid).getSkillLvOffset();
                    }
                }
            }
            return cnt;
        }
    }

    /// <summary>
    /// Empties the slot at loc, then writes _family_uuid into that slot and into
    /// unicorn_horn_rabit_uuid. loc must lie between 1 and the slot count, because
    /// getTankLeaderSlot returns null otherwise.
    /// </summary>
    public void setFamilyPartyUuid(long _family_uuid)
    {
        PartySlot partySlot = getTankLeaderSlot();
        if (loc != 0)
        {
            partySlot.uuid = 0;
        }
        partySlot = getTankLeaderSlot();

        partySlot.uuid = _family_uuid;
        unicorn_horn_rabit_uuid = _family_uuid;
    }

    /// <summary>
    /// パーティのベース情報をセットする
    /// </summary>
    public void setPartyBaseInfo(int loc = 0,  long paladinUuid = 0,  long unicornHornUuid = 0)
    {
        if ( loc < 0)
        {
            return;
        }

        if (paladinUuid < 0 || unicornHornUuid < 0)
        {
            return;
        }

        // This runs while this.loc still holds the old value, so getTankLeaderSlot empties the old
        // leader slot before loc moves or becomes 0.
        if (loc == 0 || loc != this.loc) 
        {
            clearPartySlotUuidOfLocationZero();
        }

        this.paladin_uuid = paladinUuid;
        this.unicorn_horn_rabit_uuid = unicornHornUuid;
        this.loc = loc;

        if (this.loc > 0)
        {
            setFamilyPartyUuid(unicornHornUuid);
        }
    }

    /// <summary>
    /// Empties the slot at the current loc, but only when loc and both family uuids are set.
    /// </summary>
    public void clearPartySlotUuidOfLocationZero()
    {
        if (!isFamilyParty )
        {
            return;
        }

        PartySlot partySlot = getTankLeaderSlot();
        partySlot.uuid = 0;
    }

    /// <summary>
    ///  パーティからUser中心固定でユーザをはずす
    /// </summary>
    public void removeMyUnit()
    {
        removeUuid(me.uuid);
    }
    
    /// <summary>
    /// パーティからUuidで指定したユーザを外す
    /// </summary>
    /// <param name="uuid"></param>
    public void removeUuid(long uuid)
    {
        foreach( var partySlot in party_slot_list)
        {
            if (partySlot.uuid == uuid)
            {
                partySlot.uuid = 0; break;
            }
        }
    }
    /// <summary>
    /// Returns a 0-based index, so the matching loc is this value plus 1. Returns -1 when the slot
    /// is not in the list.
    /// </summary>
    public int getIndex(PartySlot partySlot) {
        return party_slot_list.IndexOf(partySlot);
    }
    /// <summary>
    /// 後ろから空きスロットを探す
    /// </summary>
    private PartySlot freeSlot()
    {
        PartySlot free = null;
        for (var i = 8; i >= 0; i --)
        {
            var partySlot = party_slot_list[i];
            if (!partySlot.is_exist)
            {
                free = partySlot;
                break;
            }
        }

        return free;
    }

    /// <summary>
    /// loc is 1-based, so loc 1 is index 0. A loc of 0 or one past the list gives null.
    /// </summary>
    private PartySlot getTankLeaderSlot()
    {
        if (loc < 1 || loc > party_slot_list.Count) return null;
        return party_slot_list[loc-1];
    }

    /// <summary>
    /// スキル特性技が条件に含まれているかのチェック
    /// </summary>
    public bool hasSkillPatternType(SkillPatternInfo.ACTIVE_SKILL_PATTERN skillPatternType)
    {
        // Returns true at the first occupied slot whose unit has the pattern. Every occupied uuid
        // must resolve in Battle.GetUnitInstance.
        foreach (PartySlot party_slot in party_slot_list)
        {
            if (party_slot.is_exist)
            {
                if (Battle.GetUnitInstance(party_slot.uuid).HasActiveSkill(skillPatternType))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// スキル特性技の情報を取得する
    /// </summary>
    public GarsaTo.ActiveSkillPatternInfo getActiveSkillPatternInfo(SkillPatternInfo.ACTIVE_SKILL_PATTERN skillPatternType)
    {
        // Returns the info from the first occupied slot, in slot order, whose unit yields a
        // non-null result.
        foreach (PartySlot party_slot in party_slot_list)
        {
            if (party_slot.is_exist)
            {
                GarsaTo.ActiveSkillPatternInfo info = Battle.GetUnitInstance(party_slot.uuid).PatternActiveSkill(skillPatternType);
                if (info != null)
                {
                    return info;
                }
            }
        }
        return null;
    }

    // 친구 유닛: 파티 슬롯 번호(1부터, 0이면 없음), 그 유닛의 id, 친구의 유저 id
    public int  FriendSlotNumber;
    public long FriendID;
    public long FriendUserID;

    public bool UseFriend
    {
        get { return FriendSlotNumber > 0; }
    }

    /// <summary>
    /// Puts a friend's unit at a slot (1-based); SetFriend(0, 0, 0) takes it out.
    /// </summary>
    public void SetFriend(int slotNumber, long friendUserId, long unitId)
    {
        // No range check is made, so the slot number is stored as given.
        FriendSlotNumber = slotNumber;
        FriendUserID = friendUserId;
        FriendID = unitId;
    }

    // UI가 파티에 붙여 두는 값 (목록을 받을 때 0)
    public int customDataForUI;

    /// <summary>
    /// The unit in the leader slot (loc), or 0 when there is none.
    /// </summary>
    public long leaderUnitInstanceId
    {
        get
        {
            PartySlot leaderSlot = getTankLeaderSlot();
            return (leaderSlot != null) ? leaderSlot.uuid : 0;
        }
    }

    // 파티의 종류 (스토리 파티 등)
    public PartySet.PARTY_TYPE PARTY_TYPE;

    /// <summary>
    /// Supporting units: the friend's unit when one is placed.
    /// </summary>
    public int m_NumSupport
    {
        get { return UseFriend ? 1 : 0; }
    }

    /// <summary>
    /// The passive skills come from each unit's abilities, which are taken again from its
    /// equipment and skills.
    /// </summary>
    public void UpdatePassiveSkill()
    {
        // Slots whose uuid UnitManager does not know are skipped.
        foreach (PartySlot party_slot in party_slot_list)
        {
            if (party_slot.is_exist)
            {
                TWUnitInstance unit = UnitManager.GetUnit(party_slot.uuid);
                if (unit != null)
                {
                    unit.RefreshElementOptions();
                }
            }
        }
    }

    /// <summary>
    /// The slot of the player's own unit (the user at the party's centre); an empty slot when the
    /// party does not hold it.
    /// </summary>
    public PartySlot me
    {
        get
        {
            // Compares slot uuids with PlayerInfo.userInfo_UID. The empty slot returned when
            // nothing matches is not in party_slot_list, so writing to it changes no party.
            foreach (PartySlot party_slot in party_slot_list)
            {
                if (party_slot.uuid == PlayerInfo.userInfo_UID)
                {
                    return party_slot;
                }
            }
            return new PartySlot();
        }
    }
}
