/*
 * Drives a help popup sub-state that reads the shared help text table, turns its keys into a tree
 * of categories, menus and pages, and shows either a category list or a page viewer for one menu.
 * OpenHelpUI stores the requested MenuIndex and pushes the sub-state;
 * `__n4bf5122f344554c53bde2ebb` then loads the table, parses it once into helpDic and picks the
 * view: All opens the category list, and other values open the viewer. In the viewer, scl_Menu
 * holds the category's menus, scl_Page holds one prefab per page and scl_PageCnt holds numbered
 * radio buttons, all kept in step through currentMenuIndex and currentPageIndex. Items taken out
 * of the lists go back into pool transforms and are reused by name. Table keys and MenuIndex names
 * share the Category_Menu form, which is how buttons, list items and the enum map to each other.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text;


public partial class HelpPopupState : PopupState {
    /// <summary>
    /// Each named value spells a Category_Menu key of the help table; splitting its name on '_'
    /// gives the category and menu the viewer shows. Values from BattleRule_AttackGauge on count up
    /// from 0, so Hero_PowerUp is 3.
    /// </summary>
    public enum MenuIndex : int
    {
        /// <summary>
        /// Passed to OpenHelpUI it closes the popup instead of opening it; GetLodItemIndex also
        /// returns it for a key that matches no member.
        /// </summary>
        None = -9999,

        /// <summary>
        /// Opens the category list rather than one menu's pages; it is also the starting value of
        /// currentMenuIndex.
        /// </summary>
        All = -1,

        BattleRule_AttackGauge = 0,
        BattleRule_Target,
        BattleRule_Status,

        Hero_PowerUp,
        Hero_Evolve,
        Hero_Trance,
        Hero_Master,

        Skill_Info,
        Skill_Trait,
        Skill_Awaken,

        Jewel_Info,
        Jewel_PowerUp,
        Jewel_Option,

        Equip_Info,
        Equip_PowerUp,
        Equip_Socket,
        Equip_SocketInfo,

        Dungeon_Info,
        Dungeon_Secret,

        TreasureTower_Info,

        AcientDungeon_Info,

        JewelDungeon_Info,

        Arena_Info,
        Arena_DefHistory,
        Arena_DefSetting,

        BossRaid_Info,
        BossRaid_Reward,

        SkillEffect_ContinuousDmg,
        SkillEffect_Inability,
    }

    /// <summary>
    /// One page of a menu, built from the keys that share a scroll key. The string fields hold
    /// table keys, not text, and are resolved through GetText when the page prefab is filled.
    /// </summary>
    public class Page
    {
        /// <summary>
        /// Key whose type part is "t"; keys typed "b" and "c" fill contents_1 and contents_2 below.
        /// </summary>
        public string contents = string.Empty;

        public string contents_1 = string.Empty;

        public string contents_2 = string.Empty;

        /// <summary>
        /// Scroll key such as A.Hero_PowerUp; it identifies the page within its menu and is also
        /// the prefab name loaded under Prefabs/Help/.
        /// </summary>
        public string imgIndex = string.Empty;

        /// <summary>
        /// Keys typed "l", in the order the table lists them.
        /// </summary>
        public List<string> text_scrollList = new List<string>();

        private readonly char key_separator = '_';


        public Page(string _imgIndex)
        {
            imgIndex = _imgIndex;
        }
    }

    /// <summary>
    /// One menu of a category. key is the Category_Menu string, and pages keep the order in which
    /// each scroll key first appears in the table.
    /// </summary>
    private sealed class Menu
    {
        public string key = string.Empty;

        public List<Page> pages = new List<Page>();


        public Menu(string _key)
        {
            key = _key;
            pages = new List<Page>();
        }
    }

    /// <summary>
    /// Viewer widgets, looked up again on each OpenSubHelpUI; they stay null until the viewer has
    /// been opened, which is why ClosePopup checks each one.
    /// </summary>
    UIButton btn_Close = null;
    SpriteText t_Title = null;
    UIScrollList scl_Menu = null;

    UIButton btn_Left = null;
    UIButton btn_Right = null;
    UIScrollList scl_Page = null;
    UIScrollList scl_PageCnt = null;

    /// <summary>
    /// Parents for list items and page prefabs taken out of the lists, so GetButtonInstance and
    /// GetPageInstance can reuse them by name.
    /// </summary>
    UnityEngine.Transform helpListItem_Pool = null;
    UnityEngine.Transform pageImgPool = null;

    /// <summary>
    /// Roots of the two views; the open methods keep one active and the other hidden.
    /// </summary>
    UnityEngine.Transform helpUI = null;
    UnityEngine.Transform helpListUI = null;

    /// <summary>
    /// Filled by OpenHelpList, except btn_Back, which OpenSubHelpUI looks up.
    /// </summary>
    UIButton btn_Back = null;
    SpriteText t_ListTitle = null;
    UIScrollList scl_List = null;
    UIButton btn_CloseList = null;


    /// <summary>
    /// Paths below contents.transform, plus two list item names that GetButtonInstance looks for in
    /// the item pool.
    /// </summary>
    readonly string key_BtnClose = "Popup_HelpUI/00_Button_Close";
    readonly string key_BtnBack = "Popup_HelpUI/00_Button_Back";
    readonly string key_title = "Popup_HelpUI/01_Sprtie_Title_Frame/Text_Title";
    readonly string key_menu = "Popup_HelpUI/02_Sprite_Menu_Frame/ScrollList_Menu";
    readonly string key_menu_ListItem = "Help_MenuListItemContainer";
    readonly string key_page = "Popup_HelpUI/03_PageInfo_Frame/ScrollList_Page";
    readonly string key_BtnLeft = "Popup_HelpUI/03_PageInfo_Frame/Button_Left";
    readonly string key_BtnRight = "Popup_HelpUI/03_PageInfo_Frame/Button_Right";
    readonly string key_PageCnt = "Popup_HelpUI/03_PageInfo_Frame/ScrollList_PageCnt";
    readonly string key_PageCnt_ListItem = "Help_PageCntListItemContainer";
    readonly string key_helpListItem_Pool = "Popup_HelpUI/ListItem_Pool";
    readonly string key_helpPageImg_Pool = "Popup_HelpUI/PageImg_Pool";

    readonly string key_helpUI = "Popup_HelpUI";
    readonly string key_helpListUI = "Popup_HelpList";
    readonly string key_ListTitle = "Popup_HelpList/01_Sprtie_Title_Frame/Text_Title";
    readonly string key_category = "Popup_HelpList/02_Scroll_Category";
    readonly string key_BtnCloseList = "Popup_HelpList/00_Button_Close";

    /// <summary>
    /// Table key kept out of the parse; its text is the category list title.
    /// </summary>
    readonly string par_XML_List = "Help_List";

    /// <summary>
    /// Seconds for the menu list to scroll across its whole range; SetSelect scales it by the
    /// distance moved.
    /// </summary>
    readonly float moveTime_scl_List = 0.2f;
    /// <summary>
    /// Used as the duration of scl_Page.ScrollToItem whenever the shown page changes.
    /// </summary>
    readonly float moveTime_scl_PageCnt = 0.4f;
    /// <summary>
    /// Splits table keys and MenuIndex names into parts.
    /// </summary>
    readonly char key_separator = '_';
    /// <summary>
    /// Splits the prefix from the category in the first part of a page text key.
    /// </summary>
    readonly char par_separator = '.';

    /// <summary>
    /// Menu the popup opens on or shows; All means the category list.
    /// </summary>
    MenuIndex currentMenuIndex = MenuIndex.All;
    /// <summary>
    /// Zero-based index into scl_Page; SetCntScrollList and OpenSubHelpList reset it to 0 whenever
    /// the pages are rebuilt.
    /// </summary>
    int currentPageIndex = 0;

    /// <summary>
    /// Set when the popup opened on the category list, so the viewer's close button goes back to
    /// the list instead of closing.
    /// </summary>
    bool isShowingHelpList = false;

    /// <summary>
    /// Category key to its menus, filled once per instance by ParseXML.
    /// </summary>
    private Dictionary<string, List<Menu>> helpDic = new Dictionary<string, List<Menu>>();
    private string loadedTableKey = string.Empty;
    /// <summary>
    /// Shared by every instance and loaded by whichever one opens first.
    /// </summary>
    static TextTable loadedTable = null;
    static public string GetText(string key)
    {
        if (loadedTable == null)
        {
            return string.Empty;
        }

        return loadedTable.GetTextOrEmptyText(key);
    }

    /// <summary>
    /// Reused by GetMenuKey and GetScrollKey, each of which clears it first by setting Length to 0.
    /// </summary>
    private StringBuilder strBuilder = new StringBuilder();

    /// <summary>
    /// Key kind, chosen by the number of '_' separators in a table key: none is a category, one a
    /// menu, two or three a page text key.
    /// </summary>
    private enum HelpText : int
    {
        KEY_MENU_INDEX = 0,
        KEY_PAGE_POS,
        KEY_SCROLL_TYPE,
        KEY_SCROLLTEXT_TYPE,
    }

    /// <summary>
    /// The menu a table key names, as the int the list buttons carry in Data (keys are MenuIndex names);
    /// None for a key that names no menu.
    /// </summary>
    static public int GetLodItemIndex(string key)
    {
        foreach (MenuIndex menu in System.Enum.GetValues(typeof(MenuIndex)))
        {
            if (menu.ToString().Equals(key))
            {
                return (int)menu;
            }
        }
        return (int)MenuIndex.None;
    }

    /// <summary>
    /// Does nothing if Game has no help sub-state. The menu is stored before the push because the
    /// opening code reads currentMenuIndex to choose the view.
    /// </summary>
    static public void OpenHelpUI(MenuIndex _menu)
    {
        HelpPopupState st = null;
        st = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_HELP_POPUP) as HelpPopupState;
        if( null == st )
        {
            return;
        }

        if (_menu == MenuIndex.None)
        {
            st.ClosePopup();
            return;
        }

        st.currentMenuIndex = _menu;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_HELP_POPUP);
    }

    /// <summary>
    /// Builds the popup from currentMenuIndex; OpenSubHelpUI(ref) and the viewer's close button
    /// call it again to switch views.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        base.__n4bf5122f344554c53bde2ebb();

        // The table must be loaded before ParseXML reads its key list.
        LoadTable();
        ParseXML();

        m_isOpened = true;
        // Both roots are needed before either view opens, since each view hides the other.
        helpUI = contents.transform.Find(key_helpUI);
        helpListUI = contents.transform.Find(key_helpListUI);

        if (currentMenuIndex == MenuIndex.None)
        {
            ClosePopup();
        }
        else
        {
            if (currentMenuIndex == MenuIndex.All)
            {
                isShowingHelpList = true;
                OpenHelpList();
            }
            else
            {
                OpenSubHelpUI();
            }

            // Redraws whichever lists the branch above filled.
            RefreshPopup();
        }
    }

    /// <summary>
    /// Pops the sub-state, then unhooks the button handlers that OpenSubHelpUI and OpenHelpList
    /// set.
    /// </summary>
    private void ClosePopup()
    {
        Game.PopSubGameState(false);

        if (btn_Close != null)
        {
            btn_Close.RemoveInputDelegate(ClosePopup);
        }
        
        if (btn_Left != null)
        {
            btn_Left.RemoveInputDelegate(MoveToLeft);
        }

        if (btn_Right != null)
        {
            btn_Right.RemoveInputDelegate(MoveToLeft);
        }

        if (btn_CloseList != null)
        {
            btn_CloseList.RemoveInputDelegate(CloseList);
        }

        if (btn_Back != null)
        {
            btn_Back.RemoveInputDelegate(OpenHelpList);
        }

        // Empties the category list so the next OpenHelpList builds it again instead of only
        // clearing its selection.
        if (scl_List != null)
        {
            for (int i = scl_List.Count - 1; i >= 0; i--)
            {
                scl_List.RemoveItem(i, true);
            }
        }
    }

    /// <summary>
    /// Loads only when the shared table is missing; once it exists, the current language is not
    /// checked again here.
    /// </summary>
    private void LoadTable()
    {
        if (loadedTable == null)
        {
            LoadTextData(LocalizedText.GetLanguage());
        }
    }

    /// <summary>
    /// Skips the load when this instance already loaded the same key. The shared table object is
    /// created once and reloaded in place for a new key.
    /// </summary>
    public void LoadTextData(string tableKey)
    {
        if (loadedTableKey.Equals(tableKey))
        {
            return;
        }

        loadedTableKey = tableKey;

        if (loadedTable == null)
        {
            loadedTable = new TextTable();
        }

        loadedTable.Load("Texts/help_str", loadedTableKey, true);
    }

    /// <summary>
    /// Runs once per instance: if helpDic already has categories the table is not parsed again,
    /// even after a reload. Help_List is skipped because it titles the list and is no category.
    /// </summary>
    private void ParseXML()
    {
        if (helpDic.Count > 0)
        {
            return;
        }

        string[] keys = loadedTable.GetKEYList();
        for (int i = 0; i < keys.Length; ++i)
        {
            if (keys[i].Equals(par_XML_List))
            {
                continue;
            }
            ParseText(keys[i]);
        }
    }
    
    /// <summary>
    /// Example: Hero has no separator and makes a category, Hero_PowerUp has one and makes a menu,
    /// A.Hero_PowerUp_t has two and fills a page. A key with more than three separators casts to no
    /// named HelpText and is ignored.
    /// </summary>
    private void ParseText(string key)
    {
        string[] keyParse = key.Split(key_separator);

        int menuCount = keyParse.Length;
        if (menuCount <= 0)
        {
            return;
        }
        menuCount -= 1;

        HelpText keyType = (HelpText)menuCount;

        switch (keyType)
        {
            case HelpText.KEY_MENU_INDEX:
                this.ParseMenuText(keyParse);
                break;

            case HelpText.KEY_PAGE_POS:
                this.ParsePageText(keyParse);
                break;

            case HelpText.KEY_SCROLL_TYPE:
            case HelpText.KEY_SCROLLTEXT_TYPE:
                this.ParseScrollText(keyParse, key);
                break;
        }
    }

    /// <summary>
    /// The first part of a split key is its category.
    /// </summary>
    private string GetCategoryKey(string[] str)
    {
        if (str.Length <= 0)
        {
            return string.Empty;
        }

        return str[0];
    }

    /// <summary>
    /// False for an empty first part, which ParseMenuText then refuses to add.
    /// </summary>
    private bool HasCategory(string[] str)
    {
        string categoryKey = this.GetCategoryKey(str);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return false;
        }

        return helpDic.ContainsKey(categoryKey);
    }

    /// <summary>
    /// Adds an empty menu list for a new category; a repeated category key is ignored.
    /// </summary>
    private void ParseMenuText(string[] str)
    {
        if (this.HasCategory(str))
        {
            return;
        }

        string categoryKey = this.GetCategoryKey(str);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return;
        }

        helpDic.Add(categoryKey, new List<Menu>());
    }

    /// <summary>
    /// Null when the category was never parsed.
    /// </summary>
    private List<Menu> GetCategoryMenu(string key)
    {
        if (helpDic.ContainsKey(key))
        {
            return helpDic[key];
        }

        return null;
    }

    /// <summary>
    /// Joins the first two parts with '_', so ["Hero","PowerUp","t"] gives Hero_PowerUp, the form
    /// of a Menu key and of a MenuIndex name.
    /// </summary>
    private string GetMenuKey(string[] str)
    {
        if (str.Length < 1)
        {
            return string.Empty;
        }

        string categoryKey = this.GetCategoryKey(str);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return string.Empty;
        }

        this.strBuilder.Length = 0;

        this.strBuilder
            .Append(categoryKey)
            .Append(key_separator)
            .Append(str[1]);

        return this.strBuilder.ToString();
    }

    /// <summary>
    /// Not only a query: a missing category is created first, so a menu key that comes before its
    /// category key still gets a place.
    /// </summary>
    private bool HasMenu(string[] str)
    {
        if (HasCategory(str) == false)
        {
            this.ParseMenuText(str);
        }

        string categoryKey = this.GetCategoryKey(str);
        string menuKey = this.GetMenuKey(str);
        Menu menu = this.GetMenu(categoryKey, menuKey);

        if (menu != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear search by key; null if the category, the menu key or a match is missing.
    /// </summary>
    private Menu GetMenu(string categoryKey, string menuKey)
    {
        if (string.IsNullOrEmpty(categoryKey))
        {
            return null;
        }

        List<Menu> menus = this.GetCategoryMenu(categoryKey);
        if (menus == null)
        {
            return null;
        }

        if (string.IsNullOrEmpty(menuKey))
        {
            return null;
        }

        for (int i = 0; i < menus.Count; ++i)
        {
            if (menus[i].key.Equals(menuKey))
            {
                return menus[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds a Menu to its category once; HasMenu has already created the category if needed.
    /// </summary>
    private void ParsePageText(string[] str)
    {
        if (HasMenu(str))
        {
            return;
        }

        string menuKey = this.GetMenuKey(str);
        if (string.IsNullOrEmpty(menuKey))
        {
            return;
        }

        string categoryKey = this.GetCategoryKey(str);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return;
        }

        List<Menu> menus = this.GetCategoryMenu(categoryKey);
        if (menus != null)
        {
            Menu menu = new Menu(menuKey);
            menus.Add(menu);
        }
    }

    /// <summary>
    /// Joins the first two parts of the unmodified key, keeping the prefix:
    /// ["A.Hero","PowerUp","t"] gives A.Hero_PowerUp. Fewer than two parts give empty.
    /// </summary>
    private string GetScrollKey(string[] str)
    {
        if (str.Length < 2)
        {
            return string.Empty;
        }

        this.strBuilder.Length = 0;

        const int keyNumber = 2;
        for (int i = 0; i < keyNumber; ++i)
        {
            this.strBuilder.Append(str[i]);
            if (i < keyNumber - 1)
            {
                this.strBuilder.Append(key_separator);   
            }
        }

        return this.strBuilder.ToString();
    }

    /// <summary>
    /// str is the key with its prefix removed and strOrigin the original. The menu is created first
    /// if missing, then its pages are searched for the scroll key.
    /// </summary>
    private bool HasScroll(string[] str, string[] strOrigin)
    {
        if (this.HasMenu(str) == false)
        {
            this.ParsePageText(str);
        }

        string scrollKey = this.GetScrollKey(strOrigin);
        string categoryKey = this.GetCategoryKey(str);
        string menuKey = this.GetMenuKey(str);

        if (string.IsNullOrEmpty(menuKey) || string.IsNullOrEmpty(categoryKey) || string.IsNullOrEmpty(scrollKey))
        {
            return false;
        }

        Menu menu = this.GetMenu(categoryKey, menuKey);
        if (menu == null)
        {
            return false;
        }

        for (int i = 0; i < menu.pages.Count; ++i)
        {
            if (menu.pages[i].imgIndex.Equals(scrollKey))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Third part, the type letter that ParseScrollText switches on.
    /// </summary>
    private string GetScrollType(string[] str)
    {
        int keyLength = str.Length;
        if (keyLength < 2) // scroll Key는 2번째에 있기에 크기가 2보다 작으면 에러
        {
            return string.Empty;
        }

        return str[2];
    }

    /// <summary>
    /// Finds a page by scroll key inside one menu; null if either is missing.
    /// </summary>
    private Page GetPage(string categoryKey, string menuKey, string pageKey)
    {
        Menu menu = this.GetMenu(categoryKey, menuKey);
        if (menu == null)
        {
            return null;
        }

        for (int i = 0; i < menu.pages.Count; ++i)
        {
            if (menu.pages[i].imgIndex.Equals(pageKey))
            {
                return menu.pages[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Trace for A.Hero_PowerUp_t: the copy keeps A.Hero for the scroll key A.Hero_PowerUp, while
    /// str[0] becomes Hero so category Hero and menu Hero_PowerUp are found. A page with that
    /// scroll key is made once, then the full key goes into the slot its type letter picks.
    /// </summary>
    private void ParseScrollText(string[] str, string key)
    {
        // The copy is needed because str[0] is overwritten below.
        string[] strarr = new string[str.Length];
        str.CopyTo(strarr, 0);

        string[] strNum = str[0].Split(par_separator);
        // A first part without '.' has no prefix and is not treated as a page text key.
        if (strNum.Length < 2)
        {
            return;
        }
        str[0] = strNum[1];

        string scrollKey = this.GetScrollKey(strarr);
        if (string.IsNullOrEmpty(scrollKey))
        {
            return;
        }

        string categoryKey = this.GetCategoryKey(str);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return;
        }

        string menuKey = this.GetMenuKey(str);
        if (string.IsNullOrEmpty(menuKey))
        {
            return;
        }

        if (this.HasScroll(str, strarr) == false)
        {
            Menu menu = this.GetMenu(categoryKey, menuKey);
            if (menu == null)
            {
                return;
            }

            Page page = new Page(scrollKey);
            menu.pages.Add(page);
        }

        // With four parts, such as A.Hero_PowerUp_l_2, the type is still the third part; the
        // fourth does not change where the key goes.
        string type = this.GetScrollType(str);
        if (string.IsNullOrEmpty(type))
        {
            return;
        }

        Page add_page = this.GetPage(categoryKey, menuKey, scrollKey);
        if (add_page == null)
        {
            return;
        }

        // An unknown letter leaves the page in place but stores nothing; a later t, b or c key for
        // the same page replaces the earlier one.
        switch (type)
        {
            case "t":
                {
                    add_page.contents = key;
                }
                break;
            case "b":
                {
                    add_page.contents_1 = key;
                }
                break;
            case "c":
                {
                    add_page.contents_2 = key;
                }
                break;
            case "l":
                {
                    add_page.text_scrollList.Add(key);
                }
                break;
        }
    }


    /// <summary>
    /// Reuses or attaches a HelpIcon on the child at root and sets its menu; when target names a
    /// child, its SpriteText is linked with an item space of 10 before the icon's SetHelpIcon runs.
    /// Nothing happens if root is not found.
    /// </summary>
    static public void SetHelpIcon(Transform parent, string root, MenuIndex data, string target = null)
    {
        Transform helpIconTransform = Util.GetChild<Transform>(parent, root);
        if (helpIconTransform != null)
        {
            HelpIcon hi = helpIconTransform.GetComponent<HelpIcon>();
            if (hi == null)
            {
                hi = helpIconTransform.gameObject.AddComponent<HelpIcon>();
            }
            hi.menu = data;
            if (!string.IsNullOrEmpty(target))
            {
                Transform textTransform = Util.GetChild<Transform>(parent, target);
                if (textTransform != null)
                {
                    hi.target = textTransform.GetComponent<SpriteText>();
                    hi.itemSpace = 10;
                }
            }

            hi.SetHelpIcon();
        }
    }

    /// <summary>
    /// Shows the page viewer, hides the list, looks up its widgets and hooks their handlers, then
    /// fills it for currentMenuIndex.
    /// </summary>
    private void OpenSubHelpUI()
    {
        helpUI.gameObject.SetActive(true);
        helpListUI.gameObject.SetActive(false);

        btn_Close = contents.transform.Find(key_BtnClose).GetComponent<UIButton>();
        t_Title = contents.transform.Find(key_title).GetComponent<SpriteText>();
        scl_Menu = contents.transform.Find(key_menu).GetComponent<UIScrollList>();
        btn_Left = contents.transform.Find(key_BtnLeft).GetComponent<UIButton>();
        btn_Right = contents.transform.Find(key_BtnRight).GetComponent<UIButton>();
        scl_Page = contents.transform.Find(key_page).GetComponent<UIScrollList>();
        scl_PageCnt = contents.transform.Find(key_PageCnt).GetComponent<UIScrollList>();
        helpListItem_Pool = contents.transform.Find(key_helpListItem_Pool);
        pageImgPool = contents.transform.Find(key_helpPageImg_Pool);
        btn_Back = contents.transform.Find(key_BtnBack).GetComponent<UIButton>();

        this.pageImgPool.transform.localPosition = new Vector3(10000, 0, 0);

        btn_Close.SetInputDelegate(ClosePopup);
        btn_Left.SetInputDelegate(MoveToLeft);
        btn_Right.SetInputDelegate(MoveToRight);
        btn_Back.SetInputDelegate(OpenHelpList);

        OpenSubHelpList();
    }

    /// <summary>
    /// Tap on the viewer's close button. After the popup opened on the list, it re-runs the opening
    /// code with All to show the list again; otherwise it closes the popup.
    /// </summary>
    private void ClosePopup(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if (isShowingHelpList)
        {
            currentMenuIndex = MenuIndex.All;
            __n4bf5122f344554c53bde2ebb();
        }
        else
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// Does nothing on the first page. The index changes first because every following step reads
    /// it.
    /// </summary>
    private void MoveToLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if ((currentPageIndex - 1) < 0)
        {
            return;
        }

        currentPageIndex -= 1;
        SetContentsScroll();
        SetCurrentHelpText();
        CheckButtons();
        UpdateCntScroll();
        scl_Page.ScrollToItem(this.currentPageIndex, this.moveTime_scl_PageCnt);
    }

    /// <summary>
    /// Stops at the last page: with 3 pages, index 2 + 1 = 3 is not below scl_Page.Count, so
    /// nothing moves.
    /// </summary>
    private void MoveToRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        if ((currentPageIndex + 1) >= (scl_Page.Count))
        {
            return;
        }

        currentPageIndex += 1;
        SetContentsScroll();
        SetCurrentHelpText();
        CheckButtons();
        UpdateCntScroll();
        scl_Page.ScrollToItem(this.currentPageIndex, this.moveTime_scl_PageCnt);
    }

    /// <summary>
    /// With 0 or 1 page both arrows hide; otherwise the left arrow hides on the first page and the
    /// right arrow on the last. Example: 3 pages at index 1 shows both.
    /// </summary>
    private void CheckButtons()
    {
        if (scl_Page.Count <= 1)
        {
            this.btn_Left.gameObject.SetActive(false);
            this.btn_Right.gameObject.SetActive(false);

            return;
        }

        if (this.currentPageIndex == 0 )
        {
            this.btn_Left.gameObject.SetActive(false);
            this.btn_Right.gameObject.SetActive(true);
        }
        else
        {
            if ((currentPageIndex + 1) >= scl_Page.Count)
            {
                this.btn_Left.gameObject.SetActive(true);
                this.btn_Right.gameObject.SetActive(false);    
            }
            else
            {
                this.btn_Left.gameObject.SetActive(true);
                this.btn_Right.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Turns on only the radio button at currentPageIndex; the loop does not turn the others off.
    /// </summary>
    private void UpdateCntScroll()
    {
        for (int i = 0; i < this.scl_PageCnt.Count; ++i)
        {
            if ( i == this.currentPageIndex )
            {
                var item = (RadioBtnListItemContainer)this.scl_PageCnt.GetItem(i);
                if (item != null)
                {
                    if (item.GetRadioBtn() != null)
                    {
                        item.GetRadioBtn().Value = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the popup when currentMenuIndex names no parsed category or menu, so an enum value
    /// without matching table keys cannot open the viewer. The title is the text of the category
    /// key, Hero for Hero_PowerUp.
    /// </summary>
    private void OpenSubHelpList()
    {
        List<Menu> menuList = this.GetCurrentMenuList();
        Menu currentMenu = this.GetCurrentMenu();

        if (menuList == null || currentMenu == null)
        {
            ClosePopup();
            return;
        }

        this.currentPageIndex = 0;

        string[] strParse = currentMenuIndex.ToString().Split(key_separator);
        t_Title.Text = loadedTable.GetTextOrEmptyText(this.GetCategoryKey(strParse));

        // Pages must be added before SetCntScrollList, which sizes the number buttons from
        // scl_Page.Count.
        SetLeftScrollList(menuList);
        SetSubScrollList(currentMenu);

        SetCntScrollList();
        SetCurrentHelpText();
        CheckButtons();
    }

    /// <summary>
    /// Category part of currentMenuIndex's name, then its menu list from helpDic.
    /// </summary>
    private List<Menu> GetCurrentMenuList()
    {
        string[] strParse = currentMenuIndex.ToString().Split(key_separator);

        string categoryKey = this.GetCategoryKey(strParse);
        if (string.IsNullOrEmpty(categoryKey))
        {
            return null;
        }

        return this.GetCategoryMenu(categoryKey);
    }

    /// <summary>
    /// Category and Category_Menu from currentMenuIndex's name, looked up in helpDic.
    /// </summary>
    private Menu GetCurrentMenu()
    {
        string[] strParse = currentMenuIndex.ToString().Split(key_separator);

        string categoryKey = this.GetCategoryKey(strParse);
        string menuKey = this.GetMenuKey(strParse);
        if (string.IsNullOrEmpty(categoryKey) || string.IsNullOrEmpty(menuKey))
        {
            return null;
        }

        return this.GetMenu(categoryKey, menuKey);
    }

    /// <summary>
    /// Takes a pooled item with this name from helpListItem_Pool if there is one, else instantiates
    /// the prefab at path; the copy is renamed so the pool lookup finds it later.
    /// </summary>
    private GameObject GetButtonInstance(string name, string path)
    {
        Transform prefabTransform = helpListItem_Pool.Find(name);
        if (prefabTransform == null)
        {
            prefabTransform = (UnityEngine.Object.Instantiate(Game.contents.Load(path, typeof(Transform))) as Transform);
        }
        prefabTransform.name = name;

        return prefabTransform.gameObject;
    }

    /// <summary>
    /// Redraws the lists that are built, after their items were changed.
    /// </summary>
    private void RefreshPopup()
    {
        foreach (UIScrollList scl in new UIScrollList[] { scl_Menu, scl_Page, scl_PageCnt, scl_List })
        {
            if (scl != null)
            {
                scl.UpdateCamera();
            }
        }
    }

    /// <summary>
    /// Empties the list without destroying its items: each goes back to helpListItem_Pool, inactive
    /// and at local zero, for GetButtonInstance to reuse, and the list is laid out again.
    /// </summary>
    private void ScrollToZeroPos(ref UIScrollList scl)
    {
        for (int i = scl.Count - 1; i >= 0; --i)
        {
            GameObject target = scl.GetItem(i).gameObject;
            scl.RemoveItem(scl.GetItem(i), false);
            target.transform.parent = helpListItem_Pool.transform;
            target.transform.localPosition = Vector3.zero;
            target.gameObject.SetActive(false);
        }
        scl.RepositionItems();
    }

    /// <summary>
    /// Rebuilds the menu list for one category. Each button carries the MenuIndex of its key as
    /// data, which SetSubScrollList(ref) reads on tap, and starts selected when its key equals
    /// currentMenuIndex's name.
    /// </summary>
    private void SetLeftScrollList(List<Menu> menuList)
    {
        ScrollToZeroPos(ref this.scl_Menu);

        GameObject objMsg = null;
        for (int i = 0; i < menuList.Count; i++)
        {
            objMsg = GetButtonInstance(key_menu_ListItem, "Prefabs/ListItems/Help_MenuListItemContainer");
            if (objMsg == null)
            {
                continue;
            }

            RadioBtnListItemContainer item = objMsg.GetComponent<RadioBtnListItemContainer>();
            if (item == null)
            {
                continue;
            }

            bool isSelected = false;
            string key = menuList[i].key;

            if (this.currentMenuIndex.ToString().Equals(key))
            {
                isSelected = true;
            }
            
            item.Init(loadedTable.GetTextOrEmptyText(key), isSelected, SetSubScrollList, this.contents, HelpPopupState.GetLodItemIndex(key));
            scl_Menu.AddItem(item);
        }

        // Scrolls the list so the selected menu comes into view.
        SetSelect();
    }

    /// <summary>
    /// Scroll position runs from 0 to 1: the first menu goes to 0, the last to 1, others to index /
    /// Count. A menu not found keeps index 0.
    /// </summary>
    private void SetSelect()
    {
        if (scl_Menu == null)
        {
            return;
        }

        string[] strParse = currentMenuIndex.ToString().Split(key_separator);

        string categoryKey = this.GetCategoryKey(strParse);
        string menuKey = this.GetMenuKey(strParse);
        if (string.IsNullOrEmpty(categoryKey) || string.IsNullOrEmpty(menuKey))
        {
            return;
        }

        List<Menu> menuList = this.GetCategoryMenu(categoryKey);
        int nextIndex = 0;
        for (int i = 0; i < menuList.Count; ++i)
        {
            if (menuList[i].key.Equals(menuKey) == true)
            {
                nextIndex = i;
                break;
            }
        }

        float nextPos = 0;
        if (nextIndex <= 0)
        {
            nextPos = 0;
        }
        else if (nextIndex >= menuList.Count - 1)
        {
            nextPos = 1;
        }
        else
        {
            // Example: 4 menus with the target at index 2 give 1 / 4 × 2 = 0.5.
            nextPos = (1f /scl_Menu.Count) * nextIndex;
        }

        // Time scales with distance: from position 0 to 0.5 it is 0.2 × 0.5 = 0.1 seconds.
        float absTime = Mathf.Abs(scl_Menu.ScrollPosition - nextPos);
        scl_Menu.ScrollListTo(nextPos, moveTime_scl_List * absTime, EZAnimation.EASING_TYPE.Linear);
    }

    /// <summary>
    /// Tap on a menu button; tapping the menu already shown does nothing. Pages are built before
    /// the count buttons, which read their number.
    /// </summary>
    private void SetSubScrollList(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);

        var btn = ptr.targetObj as UIRadioBtn;
        if (this.currentMenuIndex.Equals((MenuIndex)(int)btn.Data) == true)
        {
            return;
        }

        currentMenuIndex = (MenuIndex)(int)btn.Data;

        Menu currentMenu = this.GetCurrentMenu();
        SetSubScrollList(currentMenu);
        SetCntScrollList();
        CheckButtons();
        SetSelect();
        SetCurrentHelpText();
        RefreshPopup();
    }

    /// <summary>
    /// Reuses a pooled page prefab of this name, else loads Prefabs/Help/ plus the name, so
    /// A.Hero_PowerUp loads Prefabs/Help/A.Hero_PowerUp.
    /// </summary>
    private GameObject GetPageInstance(string name)
    {
        Transform pageTransform = pageImgPool.Find(name);
        if (pageTransform == null)
        {
            UnityEngine.Object obj = Game.contents.Load("Prefabs/Help/" + name, typeof(GameObject));
            GameObject tf = UnityEngine.Object.Instantiate(obj) as GameObject;
            tf.name = name;
            pageTransform = tf.transform;
        }

        return pageTransform.gameObject;
    }

    /// <summary>
    /// Returns the current pages to the pool and fills scl_Page with one prefab per page, in menu
    /// order. Text keys become text here; a prefab without HelpPageListItemContainer is activated
    /// but not added to the list.
    /// </summary>
    private void SetSubScrollList(Menu currentMenu)
    {
        PageInit();
        
        GameObject objMsg = null;

        for (int i = 0; i < currentMenu.pages.Count; i++)
        {
            objMsg = GetPageInstance(currentMenu.pages[i].imgIndex);
            if (objMsg == null)
            {
                continue;
            }
            objMsg.gameObject.SetActive(true);

            HelpPageListItemContainer item = objMsg.GetComponent<HelpPageListItemContainer>();
            if (item != null)
            {
                item.Init(GetText(currentMenu.pages[i].contents), GetText(currentMenu.pages[i].contents_1),
                    GetText(currentMenu.pages[i].contents_2), currentMenu.pages[i].text_scrollList);

                item.SetParentScrolling(this.scl_Page);
                scl_Page.AddItem(item);
            }
        }

        scl_Page.ScrollListTo(0);
        RefreshPopup();
    }

    /// <summary>
    /// Like ScrollToZeroPos for pages, but returns them to pageImgPool so GetPageInstance finds
    /// them by name.
    /// </summary>
    private void PageInit()
    {
        for (int i = scl_Page.Count - 1; i >= 0; --i)
        {
            GameObject target = scl_Page.GetItem(i).gameObject;
            if (target == null)
            {
                continue;
            }

            scl_Page.RemoveItem(scl_Page.GetItem(i), false);
            target.transform.parent = pageImgPool.transform;
            target.transform.localPosition = Vector3.zero;
            target.gameObject.SetActive(false);
        }

        scl_Page.RepositionItems();
    }

    /// <summary>
    /// Rebuilds the numbered page buttons and resets to the first page. With one page or none the
    /// list is hidden and left empty.
    /// </summary>
    private void SetCntScrollList()
    {
        GameObject objMsg = null;
        float sizeX = 0;

        this.currentPageIndex = 0;
        this.ScrollToZeroPos(ref this.scl_PageCnt);
        if (this.scl_Page.Count <= 1)
        {
            this.scl_PageCnt.gameObject.SetActive(false);
            return;
        }

        this.scl_PageCnt.gameObject.SetActive(true);
        for (int i = 0; i < scl_Page.Count; i++)
        {
            objMsg = GetButtonInstance(key_PageCnt_ListItem, "Prefabs/ListItems/Help_PageCntListItemContainer");

            if (objMsg == null)
            {
                // A missing prefab or component stops the build, leaving fewer buttons than pages.
                return;
            }

            RadioBtnListItemContainer item = objMsg.GetComponent<RadioBtnListItemContainer>();

            if (item == null)
            {
                return;
            }

            // The viewable width is set once to fit every button: with an item 30 wide and spacing
            // 5, 4 pages give 35 × 4 = 140.
            if (i == 0)
            {
                sizeX = item.itemSize.x + this.scl_PageCnt.itemSpacing;
                this.scl_PageCnt.viewableArea = new Vector2(sizeX * this.scl_Page.Count, this.scl_PageCnt.viewableArea.y);
            }

            // Labels count from 1, while the data is the zero-based page index that
            // SetCurrentPageImage reads.
            item.Init((i + 1).ToString(), false, SetCurrentPageImage, this.scl_PageCnt.gameObject, i);
            this.scl_PageCnt.AddItem(item);
        }

        UpdateCntScroll();
    }

    /// <summary>
    /// Resets the text scroll of the page being shown.
    /// </summary>
    private void SetCurrentHelpText()
    {
        var item = this.scl_Page.GetItem(this.currentPageIndex) as HelpPageListItemContainer;
        if (item != null)
        {
            item.TextScrollInit();
        }
    }

    /// <summary>
    /// Enables content scrolling on the shown page and disables it on all others.
    /// </summary>
    private void SetContentsScroll()
    {
        for (int i = 0; i < this.scl_Page.Count; ++i)
        {
            var item = this.scl_Page.GetItem(i) as HelpPageListItemContainer;
            if (i == this.currentPageIndex)
            {
                item.SetContentsScroll(true);
            }
            else
            {
                item.SetContentsScroll(false);
            }
        }
    }

    /// <summary>
    /// Tap on a number button; its data is the page index, and tapping the current page does
    /// nothing.
    /// </summary>
    private void SetCurrentPageImage(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);

        var btn = ptr.targetObj as UIRadioBtn;
        if (this.currentPageIndex.Equals((int)btn.Data) == true)
        {
            return;
        }

        this.currentPageIndex = (int)btn.Data;
        this.SetCurrentHelpText();
        this.CheckButtons();
        this.UpdateCntScroll();
        this.SetContentsScroll();
        this.scl_Page.ScrollToItem(this.currentPageIndex, this.moveTime_scl_PageCnt);
    }

    /// <summary>
    /// Back button in the viewer: switches to the category list.
    /// </summary>
    private void OpenHelpList(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.twSound.SE_Play("UI_Button_Click", false, 1f, 1f);
        currentMenuIndex = MenuIndex.All;
        OpenHelpList();
    }

    /// <summary>
    /// The list is built only once; while it still has items, opening it only clears their
    /// selection. ClosePopup empties it, so the next opening builds it again from helpDic.
    /// </summary>
    private void OpenHelpList()
    {
        helpUI.gameObject.SetActive(false);
        helpListUI.gameObject.SetActive(true);

        t_ListTitle = contents.transform.Find(key_ListTitle).GetComponent<SpriteText>();
        t_ListTitle.Text = loadedTable.GetTextOrEmptyText(par_XML_List);
        btn_CloseList = contents.transform.Find(key_BtnCloseList).GetComponent<UIButton>();
        btn_CloseList.SetInputDelegate(CloseList);
        scl_List = contents.transform.Find(key_category).GetComponent<UIScrollList>();

        if (scl_List.Count > 0)
        {
            for (int i = 0; i < scl_List.Count; ++i)
            {
                var item = (UIListItem)this.scl_List.GetItem(i);
                if (item != null)
                {
                    item.selected = false;
                }
            }

            return;
        }

        var dicEnumerator = helpDic.GetEnumerator();
        while (dicEnumerator.MoveNext() == true)
        {
            GameObject content = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/Help_CategoryListItem", typeof(GameObject)));
            if (content != null)
            {
                UIListItem listItem = content.GetComponent<UIListItem>();
                if (listItem != null)
                {
                    listItem.Text = loadedTable.GetTextOrEmptyText(dicEnumerator.Current.Key);
                    // The category item carries the MenuIndex of its first parsed menu, so tapping
                    // a category opens it on that menu.
                    listItem.Data = HelpPopupState.GetLodItemIndex(dicEnumerator.Current.Value[0].key);

                    listItem.SetInputDelegate(OpenSubHelpUI);
                    scl_List.AddItem(listItem);
                }
            }
        }

        RefreshPopup();
    }

    /// <summary>
    /// Tap on a category: sets the menu and re-runs the opening code to show the viewer for it.
    /// isShowingHelpList is left as it was, so the viewer's close button returns here.
    /// </summary>
    private void OpenSubHelpUI(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        var btn = ptr.targetObj as UIListItem;
        if (btn != null)
        {
            currentMenuIndex = (MenuIndex)(int)btn.Data;
            __n4bf5122f344554c53bde2ebb();
        }
    }

    /// <summary>
    /// List close button: leaves list mode, so a later opening on one menu closes directly.
    /// </summary>
    private void CloseList(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        isShowingHelpList = false;
        ClosePopup();
    }

    // The back key closes the help, list or page, back to the screen under it, and leaves the list mode as the
    // list's close button does.
    public override void OnClosePopupState()
    {
        isShowingHelpList = false;
        Game.PopSubGameState(false);
    }
}
