/*
 * Shows a single-choice popup whose entries are laid out in lines of m_gridCountForLine cells, and
 * reports the chosen entry to a callback the caller supplies. OpenPopup stores the caller's data,
 * layout sizes and callbacks on the sub-state object and pushes that state. Init_Ui then creates
 * one line container per line and one cell per entry, with text and texture keys supplied by the
 * caller's lookup callbacks. GridLlist keeps the created lines, and UpdateList, SetToggleValue and
 * OnDestroyPopup all walk it. Selecting a cell switches it on and every other cell off, and
 * closing the popup runs the cancel callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionListPopupState : PopupState
{
	public delegate void OnSelect(object data);
	public delegate string OnGetListText(object textKey);
	
	private const string OPTION_INPUTPOPUPSTATE_TITLE_TEXT = "04TitleFrame/Text_Title";
	private const string OPTION_INPUTPOPUPSTATE_BLOCKTITLE = "SubTitle_Background/Text_SubTitle";
	private const string OPTION_INPUTPOPUPSTATE_SCROLLLIST = "ScrollList";
	private const string OPTION_INPUTPOPUPSTATE_BUTTON_OK = "Button/Button_Input";
	private const string OPTION_INPUTPOPUPSTATE_BUTTON_CANCEL = "Button/Button_Cancel";
	private const string OPTION_INPUTPOPUPSTATE_TOGGLEITEM = "Option_ToggleListItemContainer";
	private const string OPTION_INPUTPOPUPSTATE_TOGGLEITEM_CELL = "Option_ToggleListitem";
	private const string COMMON_CONFIRM = "Common_Confirm";
	private const string COMMON_CANCEL = "Common_Cancel";

	private UIDynamicLabel m_TitleText = null;
	private UIDynamicLabel m_BlockTitleText = null;
	private UIDynamicLabel m_OKText = null;
	private UIDynamicLabel m_CancelText = null;
	private UnityEngine.Transform m_Parent = null;
	private UIButton m_OKButton = null;
	private UIButton m_CancelButton = null;
	/// <summary>
	/// Holds the line containers built by SetList, in line order; it is cleared at the start of
	/// every SetList.
	/// </summary>
	private List<TWGrid_Option> GridLlist = new List<TWGrid_Option>();
	
	public string m_titleKey = string.Empty;
	public string m_BlockTitleKey = string.Empty;
	public List<object> list = null;
	public int m_gridCountForLine;
	/// <summary>
	/// Data value of the entry that starts selected, matched against item data with Equals.
	/// </summary>
	public object m_onSelect;
	public OnSelect OnDataChanged = null;
	public Action OnClickInput = null;
	public Action OnClickCancel = null;
	public OnGetListText OnGetListTextForText = null;
	public OnGetListText OnGetListTextForTexture = null;
	/// <summary>
	/// Item sizes given to every line's TWGrid_Option, followed by the local position each line is
	/// placed at.
	/// </summary>
	public int itemWidthSize = 0;
	public int itemHeightSize = 0;
	public UnityEngine.Vector3 initPos = UnityEngine.Vector3.zero;
	
	/// <summary>
	/// Returns without doing anything when the sub-state object is not an OptionListPopupState. All
	/// values are assigned before the state is pushed, and Init_Ui reads them.
	/// </summary>
	public static void OpenPopup(string title, string blockTitle, List<object> allList, int gridCountForLine, object onSelect, OnSelect onSelectDelegate, Action inputDelegate, Action cancelDelegate, OnGetListText onGetListForText, OnGetListText onGetListForTexture, int _itemWidthSize, int _itemHeightSize, UnityEngine.Vector3 _initPos)
	{
		OptionListPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI) as OptionListPopupState;
		
		if(null == popup)
		{
			return;
		}
		
		popup.m_titleKey = title;
		popup.m_BlockTitleKey = blockTitle;
		popup.list = allList;
		popup.m_gridCountForLine = gridCountForLine;
		popup.m_onSelect = onSelect;
		popup.OnDataChanged = (OnSelect)onSelectDelegate;
		popup.OnClickInput = inputDelegate;
		popup.OnClickCancel = cancelDelegate;
		popup.OnGetListTextForText = onGetListForText;
		popup.itemWidthSize = _itemWidthSize;
		popup.itemHeightSize = _itemHeightSize;
		popup.initPos = _initPos;
		popup.OnGetListTextForTexture = (OnGetListText)onGetListForTexture;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_LIST_UI);
		
		Game.twSound.SE_Play("UI_Button_Choose", false, 1.0f,1.0f);
	}
	
	/// <summary>
	/// Runs the base version, marks the popup as fixed through FixPopupState and then builds the
	/// UI.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		base.__n4bf5122f344554c53bde2ebb();
		FixPopupState = true;
		Init_Ui();
	}
	
	private void Init_Ui()
	{
		m_TitleText = Util.GetChild<UIDynamicLabel>(contents.transform, OPTION_INPUTPOPUPSTATE_TITLE_TEXT);
		m_BlockTitleText = Util.GetChild<UIDynamicLabel>(contents.transform, OPTION_INPUTPOPUPSTATE_BLOCKTITLE);
		m_Parent = Util.GetChild<UnityEngine.Transform>(contents.transform, OPTION_INPUTPOPUPSTATE_SCROLLLIST);
		m_OKButton = Util.GetChild<UIButton>(contents.transform, OPTION_INPUTPOPUPSTATE_BUTTON_OK);
		m_CancelButton = Util.GetChild<UIButton>(contents.transform, OPTION_INPUTPOPUPSTATE_BUTTON_CANCEL);
		// SetList has to run first, because ViewTextRefresh updates item texts and SetToggleValue
		// selects m_onSelect by walking GridLlist, which SetList fills.
		SetList();
		ViewTextRefresh();
		SetToggleValue(m_onSelect);
		
		if(null != m_OKButton)
		{
			m_OKButton.SetInputDelegate(OnInput_OK);
		}
		
		if(null != m_CancelButton)
		{
			m_CancelButton.SetInputDelegate(OnInput_Cancel);
		}
	}

	/// <summary>
	/// The block title keeps its prefab text when m_BlockTitleKey is null or empty. The button
	/// captions sit on separate labels that are found by path on each call, and only when the
	/// matching button exists.
	/// </summary>
	public void ViewTextRefresh()
	{
		if(null != m_TitleText)
		{
			m_TitleText.Text = LocalizedText.GetText(m_titleKey);
		}
		
		if(null != m_BlockTitleText)
		{
			if(false == string.IsNullOrEmpty(m_BlockTitleKey))
			{
				m_BlockTitleText.Text = LocalizedText.GetText(m_BlockTitleKey);
			}
		}
		
		if(null != m_OKButton)
		{
			m_OKText = Util.GetChild<UIDynamicLabel>(this.contents.transform, "Button/ButtonText_YES");
			
			m_OKText.Text = LocalizedText.GetText(COMMON_CONFIRM);
		}
		
		if(null != m_CancelButton)
		{
			m_CancelText = Util.GetChild<UIDynamicLabel>(this.contents.transform, "Button/ButtonText_Cancel");
			
			m_CancelText.Text = LocalizedText.GetText(COMMON_CANCEL);
		}
		
		UpdateList();
	}
	
	/// <summary>
	/// Loads the prefab from Prefabs/ListItems/ through ContentsManager, instantiates it and
	/// renames the instance to the prefab name, so the name carries no suffix Unity adds to clones.
	/// </summary>
	private GameObject CreateItemPrefab(string strPrefabs)
	{
		GameObject tempObj = null;
		string strPath = "Prefabs/ListItems/" + strPrefabs;
		UnityEngine.Object obj = ContentsManager.Instance.Load(strPath, typeof(GameObject));
		tempObj = UnityEngine.Object.Instantiate(obj) as UnityEngine.GameObject;
		
		tempObj.name = strPrefabs;
		
		return tempObj;
	}
	
	private void SetList()
	{

		GridLlist.Clear();
		
		// The line count is the entry count divided by the cells per line, rounded up. For
		// example, 7 entries with 3 per line give 7 / 3 = 2 full lines, plus 1 because 7 % 3 is 1,
		// so 3 lines. m_gridCountForLine must be above zero because the division throws otherwise,
		// and an empty list gives no lines.
		var totalListCount = this.list.Count / this.m_gridCountForLine;

		var newLineCount = this.list.Count % this.m_gridCountForLine != 0 ? 1 : 0; 
		
		var totalLine = totalListCount + newLineCount;

		int listCounter = 0;
		for (int lineCount=0; lineCount<totalLine; ++lineCount)
		{
			UnityEngine.GameObject tempObj = CreateItemPrefab(OPTION_INPUTPOPUPSTATE_TOGGLEITEM);
			
			if(null == tempObj)
			{
				continue;
			}
			
			// Each line is parented under the scroll list transform, then sized and placed at
			// initPos before Init receives the cell count.
			tempObj.transform.parent = m_Parent;
			tempObj.transform.localPosition = UnityEngine.Vector3.zero;
			var itemList = tempObj.GetComponent<TWGrid_Option>();
			
			itemList.itemWidthSize = itemWidthSize;
			itemList.itemHeightSize = itemHeightSize;
			
			itemList.transform.localPosition = initPos;
			
			itemList.Init(m_gridCountForLine);
			if(null == itemList)
			{
				continue;
			}
			
			for (int i = 0; i < m_gridCountForLine; i++)
			{
				var _item = CreateItemPrefab(OPTION_INPUTPOPUPSTATE_TOGGLEITEM_CELL);
				var item = _item.GetComponent<Option_ToggleListItemNormal>();
				if(null == item)
				{
					continue;
				}
				
				var _textKey = string.Empty;
				
				var _textureKey = string.Empty; // Normal Mode에서는 필요 없지만, 나중에 Texture로 필요할 수도 있으므로..add
				
				// The caller's callbacks turn each entry into a text key and a texture key; either
				// key stays empty when its callback is null.
				if(null != OnGetListTextForText)
				{
					_textKey = OnGetListTextForText(this.list[listCounter]);
				}
				
				if(null != OnGetListTextForTexture)
				{
					_textureKey = OnGetListTextForTexture(this.list[listCounter]);
				}
				
				item.SetUIText(false, _textKey, _textureKey);

				item.SetInputDelegate(OnClickItem);
				item.AddData(this.list[listCounter]);
				// Adds the item as cell i of line lineCount; the grid also receives the cells per
				// line and the total line count.
				itemList.AddItem(item, i, lineCount, m_gridCountForLine, totalLine);

				listCounter++;				
				// Stops filling once every entry is placed, so the last line can hold fewer cells.
				// With 7 entries and 3 per line, the third line gets a single cell.
				if (listCounter >= this.list.Count)
					break;
			}
			
			GridLlist.Add(itemList);
		}
		
		StartListCellMoving();
	}
	
	/// <summary>
	/// Starts the list of lines at its first line.
	/// </summary>
	private void StartListCellMoving()
	{
		UIScrollList scroll = m_Parent.GetComponent<UIScrollList>();
		if (scroll != null)
		{
			scroll.ScrollListTo(0f);
		}
	}

	private void UpdateList()
	{
		for(int i = 0 ; i < GridLlist.Count; ++ i)
		{
			TWGrid_Option tempObj = GridLlist[i];
			for (int j = 0; j < tempObj.itemList.Count; j++)
			{
				Option_ToggleListItemNormal obj = tempObj.GetItem(j);
				obj.UpdateText();
			}
		}
	}
	
	/// <summary>
	/// Gives single-choice behaviour: the cell whose data equals _data is switched on and every
	/// other cell off. With no match, all cells end up off.
	/// </summary>
	private void SetToggleValue(object _data)
	{
		for(int i = 0 ; i < GridLlist.Count ; ++ i)
		{
			TWGrid_Option tempObj = GridLlist[i];
			for (int j = 0; j < tempObj.itemList.Count; j++)
			{
				Option_ToggleListItemNormal obj = tempObj.GetItem(j);
				if(true == obj.GetData().Equals(_data))
				{
					obj.UpdateValue(true);
				}
				else
				{
					obj.UpdateValue(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the click sound before the type check, then selects the clicked cell's data and
	/// reports it to OnDataChanged.
	/// </summary>
	private void OnClickItem(IUIObject obj)
	{
		Game.twSound.SE_Play("UI_Button_Click", false, 1.0f,1.0f);
		
		UIStateToggleBtn toggleButton = obj as UIStateToggleBtn;
		
		if(null == toggleButton)
		{
			return;
		}
		
		object data = toggleButton.Data;
		SetToggleValue(data);
		
		if(null != OnDataChanged)
		{
			OnDataChanged(data);
		}
	}
	
	/// <summary>
	/// Reacts only to TAP events; it plays the click sound, runs OnClickInput and leaves closing to
	/// the caller.
	/// </summary>
	private void OnInput_OK(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
			
		Game.twSound.SE_Play("UI_Button_Click", false, 1.0f,1.0f);

		if(null != OnClickInput)
		{
			OnClickInput();
		}
	}
	
	private void OnInput_Cancel(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
			
		Game.twSound.SE_Play("UI_Button_Click", false, 1.0f,1.0f);

		if(null != OnClickCancel)
		{
			OnClickCancel();
		}
	}
	
	/// <summary>
	/// Pops the sub-state, passing false to PopSubGameState.
	/// </summary>
	public void OnCancelPopupState()
	{
		Game.PopSubGameState(false);
	}
	
	/// <summary>
	/// Closing the popup through this path runs the cancel callback before the base close logic.
	/// </summary>
	public override void OnClosePopupState()
	{
		if(null != OnClickCancel)
		{
			OnClickCancel();
		}
		
		base.OnClosePopupState();
	}
	
	/// <summary>
	/// Unregisters the button delegates and calls Destory on each line's TWGrid_Option before
	/// destroying that component. It then empties GridLlist and drops the caller's callbacks.
	/// </summary>
	public override void OnDestroyPopup()
	{
		base.OnDestroyPopup();
		m_TitleText = null;
		m_BlockTitleText = null;
		m_OKButton.RemoveInputDelegate(OnInput_OK);
		m_OKButton = null;	
		m_CancelButton.RemoveInputDelegate(OnInput_Cancel);
		m_CancelButton = null;
		
		for(int i = 0 ; i < GridLlist.Count ; ++ i)
		{
			GridLlist[i].Destory();
			UnityEngine.Object.Destroy(GridLlist[i]);
		}
		
		GridLlist.Clear();
		OnGetListTextForText = null;
		OnDataChanged = null;
		OnClickInput = null;
		OnClickCancel = null;
	}
}
