/*
 * Keeps the client's dungeon catalogue grouped by category, together with per-stage progress
 * flags. Init builds categoryList with one DungeonCategory for each DUNGEON_CATEGORY value,
 * indexed by that value, and fills it from the DungeonProtocol table. The ID lookups, the
 * tried-list methods and CalculateDungeonOpenSatisfied all rely on that indexing, and they find
 * nothing until Init has run. Which normal stages are no longer new is persisted as an encrypted
 * JSON list of stage ids: LoadTriedList applies the saved list, and InitNoneTryList and
 * UpdateTriedList rewrite it from the current flags. The class also holds the secret-stage entries
 * that SecretStageInfo's static helpers search, and an event raised when progress changes.
 */
using System;
using System.Collections.Generic;

using GarsaTo;

/// <summary>
/// One category's dungeons plus the scroll list that shows them; both lookups are linear scans that
/// return the first match or null.
/// </summary>
public class DungeonCategory
{
    public List<Dungeon> dungeons = new List<Dungeon>();
    public UIScrollList scrollList;

    public Dungeon GetDungeonByID(int dungeonId)
    {
        foreach (Dungeon loopDungeon in dungeons)
        {
            if (loopDungeon.dungeonId == dungeonId)
                return loopDungeon;
        }

        return null;
    }

    public Stage GetStageByID(int stageId)
    {
        foreach (Dungeon loopDungeon in dungeons)
        {
            // Dungeons without stage data are skipped rather than dereferenced.
            if (loopDungeon.stages == null)
                continue;

            foreach (Stage loopStage in loopDungeon.stages)
            {
                if (loopStage.stageId == stageId)
                    return loopStage;
            }
        }

        return null;
    }
}

public partial class DungeonSet
{
    public Dungeon.DUNGEON_CATEGORY curDungeonCategory = Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_UNKNOWN;

    /// <summary>
    /// Indexed by (int)DUNGEON_CATEGORY after Init; there is an entry for every enum value even
    /// when it holds no dungeons.
    /// </summary>
    public List<DungeonCategory> categoryList = new List<DungeonCategory>();
    /// <summary>
    /// The player's own secret-stage entry; SecretStageInfo.Remove resets it with ClearAll instead
    /// of replacing it, so references to this object stay valid.
    /// </summary>
    public SecretStageInfo localInfo = new SecretStageInfo();
    /// <summary>
    /// Other players' secret-stage entries, searched by play id or user id in SecretStageInfo.
    /// </summary>
    public List<SecretStageInfo> friendList = new List<SecretStageInfo>();
    public Queue<int> friendIndexQueue = new Queue<int>();
    // 새로 열린 던전 (월드맵에서 차례로 연출)
    public Queue<int> dungeonOpenQueue = new Queue<int>();

    /// <summary>
    /// True only for a normal-category stage whose id ends in 01: 10101 % 100 is 1, so true; 10102
    /// gives 2, so false; a stage of any other category is always false.
    /// </summary>
    public bool IsTrial(Stage stage)
    {
        bool b = false;
        if (stage.category == Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_NORMAL)
        {
            if (stage.stageId % 100 == 1)
            {
                b = true;
            }
        }
        return b;
    }

    void EnableDungeon(UIListItemContainer element)
    {
        UIListButton uiBtn = (UIListButton)element.GetElement("Dunlist_on");
        uiBtn.controlIsEnabled = false;
    }

    void DisableDungeon(UIListItemContainer element)
    {
        UIListButton uiBtn = (UIListButton)element.GetElement("Dunlist_on");
        uiBtn.controlIsEnabled = true;
    }

    public int GetIndexOfDungeon(Dungeon dungeon)
    {
		// Reads the global Game.dungeonSet rather than this instance; IndexOf gives -1 when the
		// dungeon is not in its category's list, and a category value outside categoryList makes
		// the indexer throw.
		return Game.dungeonSet.categoryList[(int)dungeon.category].dungeons.IndexOf (dungeon);
    }

    /// <summary>
    /// Scans every category; break leaves only the inner loop, so if two categories held the same
    /// id the dungeon in the later category would be returned.
    /// </summary>
    public Dungeon GetDungeonByID(int dungeonId)
    {
        Dungeon findDungeon = null;

        foreach (DungeonCategory subCollection in categoryList)
        {
            foreach (Dungeon loopDungeon in subCollection.dungeons)
            {
                if (loopDungeon.dungeonId == dungeonId)
                {
                    findDungeon = loopDungeon;
                    break;
                }
            }
        }

        return findDungeon;
    }

    /// <summary>
    /// Asks each category in index order and returns the first stage found, or null when none has
    /// the id.
    /// </summary>
    public Stage GetStageByID(int stageId)
    {
        foreach (DungeonCategory dc in categoryList)
        {
            Stage stage = dc.GetStageByID(stageId);

            if (stage != null)
                return stage;
        }

        return null;
    }

    public void LoadTriedList()
    {
        // Stays false when there is no saved entry, when decryption yields null, or when the JSON
        // lacks the list; in each of those cases the current flags are written out instead.
        bool loaded = false;

        if (FileUtil.IsPrefs(Strings.GameCachePath.TEST_CYCLE) == true)
        {
            string triedList = FileUtil.LoadPrefs(Strings.GameCachePath.TEST_CYCLE, "");
            byte[] bytes = Security.Decrypt(triedList, "USERDATA_CODE_KEY_PLACEHOLDER", "USERDATA_CODE_IV_PLACEHOLDER");

            if (bytes != null)
            {
                string prefString = System.Text.Encoding.UTF8.GetString(bytes);

                JSONObject mrms = JSONObjectPool.Get(prefString);
                
                if (mrms.HasField("tried normal dungeon") == true)
                {
                    JSONObject array = mrms.GetField("tried normal dungeon");
                    if(array != null)
                    {
                        // Set as soon as the list field exists, so an empty saved list still
                        // counts as loaded and no rewrite follows.
                        loaded = true;
                        for(int i = 0; i < array.Count; ++i)
                        {
                            JSONObject jsonStageId = array[i];
                            // Null entries are skipped, and an id with no matching normal stage is
                            // ignored.
                            if(jsonStageId.type != JSONObject.Type.NULL)
                            {
                                int nStageId = (int)jsonStageId.i;
                                Stage stage = GetStageByID(Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_NORMAL, nStageId);
                                if(stage != null)
                                {
                                    stage.NewStage = false;
                                }
                            }
                        }
                    }
                }

                // Released only on this path, the one where the pooled object was taken.
                JSONObjectPool.Release(mrms);
            }
        }

        if(loaded == false)
        {
            InitNoneTryList();
        }
    }

    public void UpdateTriedList(Stage stage)
    {
        // The flag is cleared first so the rewrite below includes this stage; the whole list is
        // regenerated from every normal stage of the global Game.dungeonSet rather than appended
        // to.
        stage.NewStage = false;

        Game.dungeonSet.InitNoneTryList();
    }

    public Stage GetStageByID(Dungeon.DUNGEON_CATEGORY category, int stageId)
    {
        // An out-of-range category, such as any category before Init has filled the list, gives
        // null instead of throwing.
        int index = (int)category;
        if (index < 0 || index >= categoryList.Count)
            return null;

        return categoryList[index].GetStageByID(stageId);
    }

    /// <summary>
    /// Stores the normal-dungeon stages already tried (NewStage cleared), encrypted, under the key
    /// LoadTriedList reads.
    /// </summary>
    public void InitNoneTryList()
    {
        JSONObject triedIds = JSONObjectPool.Get();
        int index = (int)Dungeon.DUNGEON_CATEGORY.DUNGEON_CATEGORY_NORMAL;
        // Without a normal category the saved list is empty, which LoadTriedList later accepts as
        // loaded.
        if (index < categoryList.Count)
        {
            foreach (Dungeon loopDungeon in categoryList[index].dungeons)
            {
                if (loopDungeon.stages == null)
                    continue;

                foreach (Stage loopStage in loopDungeon.stages)
                {
                    // A stage counts as tried exactly when NewStage is false.
                    if (loopStage.NewStage == false)
                        triedIds.Add(loopStage.stageId);
                }
            }
        }

        JSONObject mrms = JSONObjectPool.Get();
        mrms.AddField("tried normal dungeon", triedIds);
        byte[] bytes = Security.Encrypt(System.Text.Encoding.UTF8.GetBytes(mrms.ToString()), "USERDATA_CODE_KEY_PLACEHOLDER", "USERDATA_CODE_IV_PLACEHOLDER");
        JSONObjectPool.Release(mrms);

        // Nothing is written if encryption returns null, so any earlier saved value stays in
        // place.
        if (bytes != null)
        {
            UnityEngine.PlayerPrefs.SetString(Strings.GameCachePath.TEST_CYCLE, Convert.ToBase64String(bytes));
        }
    }

    /// <summary>
    /// Builds one category a DUNGEON_CATEGORY value (categoryList is indexed by it) and sorts the
    /// dungeons of the game data into them.
    /// </summary>
    public void Init()
    {
        // Clearing first makes a repeat call rebuild the lists instead of duplicating them.
        categoryList.Clear();
        // The cast indexing needs the enum values to run from 0 to count-1 so each value gets its
        // own slot; a dungeon whose category falls outside that range is dropped below.
        int categoryCount = Enum.GetValues(typeof(Dungeon.DUNGEON_CATEGORY)).Length;
        for (int i = 0; i < categoryCount; i++)
        {
            categoryList.Add(new DungeonCategory());
        }

        DungeonProtocol table = ActiveSkillSys.GetProtocol<DungeonProtocol>();
        if (table != null && table.Dungeons != null)
        {
            // Dungeons keep the order in which the table's dictionary enumerates them, and that is
            // the order GetIndexOfDungeon reports.
            foreach (Dungeon dungeon in table.Dungeons.Values)
            {
                int index = (int)dungeon.category;
                if (index >= 0 && index < categoryList.Count)
                {
                    categoryList[index].dungeons.Add(dungeon);
                }
            }
        }
    }

    /// <summary>
    /// A dungeon is open once one of its stages is. A normal act whose act before it is cleared opens its first
    /// stage, and hard act 1 opens with normal act 7, hell act 1 with hard act 7 (as the server opens them, and as
    /// the map unlocks the hard and hell menus), so an act cleared in this launch opens the next one.
    /// </summary>
    public void CalculateDungeonOpenSatisfied()
    {
        foreach (DungeonCategory category in categoryList)
        {
            foreach (Dungeon dungeon in category.dungeons)
            {
                if (dungeon.stages == null)
                    continue;

                // Only normal dungeons get a predecessor. An id ending in 1 looks back four ids
                // and needs that dungeon opened (21 checks 17); any other id looks back one and
                // needs it cleared (23 checks 22). A predecessor id with no dungeon leaves the
                // first stage as it was.
                Dungeon before = dungeon.category == Dungeon.DUNGEON_CATEGORY.NORMAL ? GetDungeonByID(dungeon.dungeonId % 10 == 1 ? dungeon.dungeonId - 4 : dungeon.dungeonId - 1) : null;
                // Because opened is read from a dungeon handled earlier in this same pass, the
                // processing order matters; this method sets opened but never clears it.
                if (before != null && (dungeon.dungeonId % 10 == 1 ? before.opened : before.IsCleared) && dungeon.stages.Count > 0)
                    dungeon.stages[0].Opened = true;

                // Any opened stage, including one opened just above, marks the whole dungeon
                // opened.
                foreach (Stage stage in dungeon.stages)
                {
                    if (stage.Opened)
                    {
                        dungeon.opened = true;
                        break;
                    }
                }
            }
        }
    }

    // 던전 진행 정보가 바뀐 것을 알릴 곳 (TimeChanger)
    public event Action onTargetChanged;

    /// <summary>
    /// Tells every registered listener that the dungeon progress changed.
    /// </summary>
    public void BroadCastTargetChanged()
    {
        // Handlers run synchronously in subscription order; the null check covers the case where
        // nobody has subscribed.
        if (onTargetChanged != null)
        {
            onTargetChanged();
        }
    }
}
