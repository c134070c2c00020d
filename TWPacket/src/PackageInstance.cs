/*
 * Keeps one shop package the player's stat knows about: its game-data id, its sale window on the
 * server clock and the sub packages inside it, each with a buyable count and its items. Static
 * helpers scan UserStat.MyStat.packageDic to list packages by type, find the package that holds a
 * given sub package, and tell whether a ticket package is still on sale. checkCondition decides
 * whether a package may be offered. For several types it also queues a popup with
 * InterruptActionManager, whose callback opens PackageInfoPopupState and may record a value in
 * ShowOnTodayManager. The sale checks and the zeroing of buyable counts, line by line or by item
 * expiry, work on the sub package list in place.
 */
using System.Collections.Generic;
using GarsaTo;

public partial class PackageInstance
{
	/// <summary>
	/// Game-data id of the package. resource and GetPackage look the package up by this id, and it
	/// is -1 until it is set.
	/// </summary>
	public int			rsc_id;
  public long        buy_start_time;
  public long        buy_end_time;
  /// <summary>
  /// Sub packages in the order they were added. They are structs, so any change must be written
  /// back by index, as CalculateCost and DecreasePeriod do.
  /// </summary>
  private List<SubPackageInfo> sub_package_list;

  public int  selected_rsc_id = -1;
  public long update_time;

  public const int calendar_max = 5;
  public int        which_page = 0;

  /// <summary>
  /// Marks every id and time as unset with -1. IsExistTimeLimit and IsBuyPossible only act on times
  /// above 0, so a -1 time means no start and no end limit.
  /// </summary>
  public PackageInstance()
  {
    which_page = 0;
    selected_rsc_id = rsc_id = -1;
    update_time = buy_start_time = buy_end_time = -1;
    sub_package_list = new List<SubPackageInfo>();
  }

  /// <summary>
  /// Returns the packages whose game-data type equals type, in the dictionary's enumeration order.
  /// Invalid-typed packages are skipped, so asking for invalid gives an empty array. Every
  /// package's rsc_id must be in the package table, because resource.type is read without a null
  /// check.
  /// </summary>
  public static PackageInstance[] GetPackageList(Package.PackageType type)
  {
	  List<PackageInstance> ret = new List<PackageInstance>();
	  foreach(PackageInstance pack in UserStat.MyStat.packageDic.Values)
	  {
	  	switch(pack.resource.type)
		{
		  	case Package.PackageType.invalid :
			{
				break;
			}
			default:
			{
				if(pack.resource.type == type)
				{
					ret.Add(pack);
				}
				break;
			}
		}
	  }

	  return ret.ToArray();
  }

  /// <summary>
  /// Matches the id against sub package ids, not the package's own rsc_id. Returns the first
  /// package in dictionary order that holds such a sub package, or null if none does.
  /// </summary>
  public static PackageInstance Find(int id)
  {
	  foreach(PackageInstance pack in UserStat.MyStat.packageDic.Values)
	  {
		foreach(var sub in pack.sub_package_list)
		{
			if(sub.rsc_id == id)
			{
				return pack;
			}
		}
	  }
	  return null;
  }

  /// <summary>
  /// True when any Tiket-typed package has buy_end_time at or after the estimated server time. For
  /// example, end 1000 and now 1000 gives a difference of 0, which still counts.
  /// </summary>
  public static bool IsShowEnableBuyTiket{
    get {
      foreach(PackageInstance _tmp in UserStat.MyStat.packageDic.Values)
	  {
		switch(_tmp.resource.type)
		{
		  	case Package.PackageType.invalid :
			{
				break;
			}
			default:
			{
				if(_tmp.resource.type == Package.PackageType.Tiket)
				{
					if(_tmp.buy_end_time - TWNetwork.EstimatedCurrentServerTime >= 0)
					{
						return true;
					}
				}
				break;
			}
		}
      }

      return false;
    }
  }

  /// <summary>
  /// Appends without checking for a duplicate rsc_id. The lookups below return the first match.
  /// </summary>
  public void addSubpackage(SubPackageInfo sub_pack)
  {
    sub_package_list.Add(sub_pack);
  }

  /// <summary>
  /// Returns the buyable count of the first sub package with this id, or -1 when none matches. So
  /// -1 means absent, while 0 means bought up.
  /// </summary>
  public int getSubCnt(int rsc_id)
  {
    foreach (SubPackageInfo sub_pack in sub_package_list)
    { 
		if (sub_pack.rsc_id == rsc_id)
		{
			return sub_pack.buyable_cnt;
		}
    }
    return -1;
  }
  
  /// <summary>
  /// When nothing matches, returns a default struct with rsc_id 0 and a null item_list rather than
  /// null, since SubPackageInfo is a value type.
  /// </summary>
  public SubPackageInfo getSubpackage(int rsc_id)
  {
    foreach (SubPackageInfo sub_pack in sub_package_list)
    {
      if (sub_pack.rsc_id == rsc_id)
      {
        return sub_pack;
      }
    }
    return new SubPackageInfo();
  }

  /// <summary>
  /// One item of a sub package. DecreasePeriod takes the latest end_time of these items as the sub
  /// package's expiry.
  /// </summary>
  public struct SubItemInfo
  {
    public int      rsc_id;
    public int      kind;
    public int      num;
    public long   start_time;
    public long   end_time;
  }

  /// <summary>
  /// A value type: a copy read from the list has to be stored back by index for a change to stick.
  /// CalculateCost compares uiLineIndex with iMaxCount.
  /// </summary>
  public struct SubPackageInfo
  {
    public int                    rsc_id;
    public int                    buyable_cnt;
    public int                    price;
    public long                 start_time;
    public List<SubItemInfo>    item_list;
    // 패키지 안에서의 줄 번호 (package_index)
    public int                    uiLineIndex;
  }

  /// <summary>
  /// Below level 5, only Tiket packages pass. On first loading, the perpetuity and specific-level
  /// types queue their popup unless ShowOnTodayManager already holds a value for this id that
  /// equals the current GetDayRemain; a stored 0 counts as nothing recorded. Calendar queues only
  /// while no ticket is on sale and nothing is recorded. Returns false for invalid types and for
  /// records that block the popup, and true otherwise, including when no popup was queued because
  /// this is not the first loading.
  /// </summary>
  public bool  checkCondition()
  {
    // This level gate runs before the switch, so a low-level player's non-ticket package never
    // reaches it.
    if (UserStat.MyStat.Level < 5)
    {
      if (resource.type != Package.PackageType.Tiket)
        return false;
    }
    switch (resource.type)
    {
      case Package.PackageType.invalid:
        {
          return false;
        }

      case Package.PackageType.perpetuity_no_buy:
      case Package.PackageType.perpetuity:
        {
          if (Game.isFirstLoading)
          {
            // For example, a stored 3 with GetDayRemain now 3 skips the popup, while a stored 3
            // with GetDayRemain now 2 queues it again.
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              // showPackage writes no record, so this check passes again on the next first
              // loading.
              InterruptActionManager.Add(InterruptActionManager.ShowType.Default, resource.resource_id, showPackage, rsc_id);
            }
            else
            {
              return false;
            }
          }
        }
        break;

      case Package.PackageType.specificlevel2to5:
        {
          if (Game.isFirstLoading)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              // onCloseDefault stores the current GetDayRemain value before opening the popup, so
              // the popup is skipped while that value stays the same.
              InterruptActionManager.Add(InterruptActionManager.ShowType.AfterQuest, resource.resource_id, onCloseDefault, rsc_id);
            }
            else
            {
              return false;
            }
          }

        }
        break;
      case Package.PackageType.specificlevel5to20:
        {
          if (Game.isFirstLoading)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              // Queued under CharacterSelect. Its callback records the day value the same way
              // onCloseDefault does.
              InterruptActionManager.Add(InterruptActionManager.ShowType.CharacterSelect, resource.resource_id, onCloseCharacterSelect, rsc_id);
            }
            else
            {
              return false;
            }
          }

        }
        break;
      case Package.PackageType.specificlevel10:
        {
          if (Game.isFirstLoading)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              // onClose writes no record, so this popup can return on each first loading.
              InterruptActionManager.Add(InterruptActionManager.ShowType.AfterTambourine, resource.resource_id, onClose, rsc_id);
            }
            else
            {
              return false;
            }
          }

        }
        break;
      case Package.PackageType.specificlevel3to15:
        {
          if (Game.isFirstLoading)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              // onCloseLevel3to15 and onCloseLevel30to50, below, also write no record.
              InterruptActionManager.Add(InterruptActionManager.ShowType.WorldMapDialog, resource.resource_id, onCloseLevel3to15, rsc_id);
            }
            else
            {
              return false;
            }
          }
        }
        break;
      case Package.PackageType.specificlevel30to50:
        {
          if (Game.isFirstLoading)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0 ||
              Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone) != UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id))
            {
              InterruptActionManager.Add(InterruptActionManager.ShowType.WorldMapDialog, resource.resource_id, onCloseLevel30to50, rsc_id);
            }
            else
            {
              return false;
            }
          }
        }
        break;
      case Package.PackageType.Calendar:
        {
          // The Calendar branch does not look at Game.isFirstLoading. Its record is tested only
          // for 0, and onCloseAlert stores 1, so once the popup is closed it is not queued again
          // while that 1 stays.
          if (!IsShowEnableBuyTiket)
          {
            if (UserDataManager.GetCurrentUserData.ShowOnTodayManager.Get(rsc_id) == 0)
            {
              InterruptActionManager.Add(InterruptActionManager.ShowType.DontCare, resource.resource_id, onCloseAlert, rsc_id);
            }
            else
            {
              return false;
            }
          }
        }
        break;
    }
    return true;
  }

  /// <summary>
  /// The static callbacks only open the popup. _param must unbox to int, or the cast throws.
  /// </summary>
  static void showPackage(object _param)
  {
    PackageInfoPopupState.Open((int)_param);
  }

  /// <summary>
  /// This is an instance method because it needs this package's rsc_id for the record.
  /// </summary>
  void onCloseDefault(object _param)
  {
    UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(rsc_id, Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone));
    PackageInfoPopupState.Open((int)_param);
  }

  void onCloseCharacterSelect(object _param)
  {
    UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(rsc_id, Util.GetDayRemain(TWNetwork.LocalServerTimeWithTimeZone));
    PackageInfoPopupState.Open((int)_param);
  }

  static void onClose(object _param)
  {
    PackageInfoPopupState.Open((int)_param);
  }

  static void onCloseLevel3to15(object _param)
  {
    PackageInfoPopupState.Open((int)_param);
  }

  static void onCloseLevel30to50(object _param)
  {
    PackageInfoPopupState.Open((int)_param);
  }

  void onCloseAlert(object _param)
  {
    // 1 marks the calendar popup as shown. checkCondition's Calendar branch only tests the record
    // for 0.
    UserDataManager.GetCurrentUserData.ShowOnTodayManager.Set(rsc_id, 1);
    PackageInfoPopupState.Open((int)_param);
  }

  /// <summary>
  /// The package is sold only until its end time.
  /// </summary>
  public bool IsExistTimeLimit()
  {
    // A value of 0 or the constructor's -1 means no end limit.
    return buy_end_time > 0;
  }

  /// <summary>
  /// Inside its sale window on the server clock, with a sub package still to buy.
  /// </summary>
  public bool IsBuyPossible()
  {
    // For example, with start 100 and end 200: now 99 fails; 150 passes if some sub package still
    // has a count above 0; 200 fails, because the end is exclusive.
    long now = TWNetwork.EstimatedCurrentServerTime;
    if (buy_start_time > 0 && now < buy_start_time)
      return false;
    if (IsExistTimeLimit() && now >= buy_end_time)
      return false;
    // With an empty sub package list, IsBuyDoneThriftyPackage returns true, so a package without
    // sub packages is not buyable.
    return !IsBuyDoneThriftyPackage();
  }

  /// <summary>
  /// Every sub package is bought up.
  /// </summary>
  public bool IsBuyDoneThriftyPackage()
  {
    foreach (SubPackageInfo sub_pack in sub_package_list)
    {
      if (sub_pack.buyable_cnt > 0)
        return false;
    }
    return true;
  }

  // time_update: 갱신 대기 시간
  public int  load_wait;
  // bought_item_count: 구매한 아이템 수
  public int  iMaxCount;

  /// <summary>
  /// The package of the game data this instance stands for (by rsc_id), or null.
  /// </summary>
  public Package resource
  {
    // Scans the package table on every read, so keep the result when it is needed more than once.
    get { return GetPackage(rsc_id); }
  }

  /// <summary>
  /// The package of the game data with this id, or null.
  /// </summary>
  public static Package GetPackage(int id)
  {
    // A linear scan that returns the first Package with a matching resource_id. Returns null when
    // the protocol or its list is not loaded.
    ShopPackageProtocol table = ActiveSkillSys.GetProtocol<ShopPackageProtocol>();
    if (table != null && table._PackageList != null)
    {
      foreach (Package package in table._PackageList)
      {
        if (package.resource_id == id)
          return package;
      }
    }
    return null;
  }

  /// <summary>
  /// The package item of the game data of this package kind, or null for plain goods.
  /// </summary>
  public static PackageItem GetPackageItem(int kind)
  {
    // Returns the first item in table order with this kind, or null when nothing matches or the
    // table is not loaded.
    ShopPackageDetailProtocol table = ActiveSkillSys.GetProtocol<ShopPackageDetailProtocol>();
    if (table != null && table._PackageItemList != null)
    {
      foreach (PackageItem item in table._PackageItemList)
      {
        if (item.kind == kind)
          return item;
      }
    }
    return null;
  }

  /// <summary>
  /// The package items of the game data that belong to this package: those whose sub package
  /// (__n084fed08b978af4d7d196a74) is one of its sub packages.
  /// </summary>
  public List<PackageItem> packageItemList
  {
    get
    {
      // Keeps table order. The inner break adds each item once, even if several sub packages share
      // its id.
      List<PackageItem> items = new List<PackageItem>();
      ShopPackageDetailProtocol table = ActiveSkillSys.GetProtocol<ShopPackageDetailProtocol>();
      if (table != null && table._PackageItemList != null)
      {
        foreach (PackageItem item in table._PackageItemList)
        {
          foreach (SubPackageInfo sub_pack in sub_package_list)
          {
            if (sub_pack.rsc_id == item.__n084fed08b978af4d7d196a74)
            {
              items.Add(item);
              break;
            }
          }
        }
      }
      return items;
    }
  }

  /// <summary>
  /// A thrifty package is bought line by line: the lines before bought_item_count are bought up.
  /// </summary>
  public void CalculateCost()
  {
    for (int i = 0; i < sub_package_list.Count; ++i)
    {
      SubPackageInfo sub_pack = sub_package_list[i];
      if (sub_pack.uiLineIndex < iMaxCount)
      {
        sub_pack.buyable_cnt = 0;
        // The write-back is needed because sub_pack is a copy of the struct.
        sub_package_list[i] = sub_pack;
      }
    }
  }

  /// <summary>
  /// One period of a share package has passed: a sub package whose goods' retention has run out
  /// on the server clock can no longer be taken (as CommonPacket.SetPackageInfo decides it).
  /// </summary>
  public void DecreasePeriod()
  {
    // A sub package's expiry is its latest item end_time, and sub packages without items are left
    // alone. For example, items ending at 500 and 800 with now 900 zero the count; with now 700
    // the count is kept.
    long now = TWNetwork.EstimatedCurrentServerTime;
    for (int i = 0; i < sub_package_list.Count; ++i)
    {
      SubPackageInfo sub_pack = sub_package_list[i];
      if (sub_pack.item_list == null || sub_pack.item_list.Count == 0)
        continue;
      long end_time = 0;
      foreach (SubItemInfo item in sub_pack.item_list)
      {
        if (item.end_time > end_time)
          end_time = item.end_time;
      }
      if (end_time < now)
      {
        sub_pack.buyable_cnt = 0;
        sub_package_list[i] = sub_pack;
      }
    }
  }
}
