/*
 * Shows a popup that lists toggleable entries under a master all-on/all-off toggle, and reports
 * each entry change to a callback the caller supplies. OpenPopup stores the caller's data and
 * callbacks on the sub-state object and pushes that state. Init_Ui then builds one list item per
 * entry, switches on the entries found in m_onList and localizes the texts. The master toggle and
 * the items keep each other in step: changing the master sets every item, while clicking an item
 * re-derives the master state, and m_bToggleUpdate tells the two paths apart. OK and Cancel only
 * run the caller's callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionListAllOnOffPopupState : PopupState
{
	public delegate void OnSelect(object data, bool value);
	
	/// <summary>
	/// Toggle state numbers of the master toggle: state 0 means every entry is on, state 1 means
	/// every entry is off.
	/// </summary>
	private enum TOGGLE_STATE
	{
		OPTION_INPUT_TOGGLE_ALLON = 0,
		OPTION_INPUT_TOGGLE_ALLOFF,
	}
	
	private const string OPTION_INPUTPOPUPSTATE_TITLE_TEXT = "04TitleFrame/Text_Title";
	private const string OPTION_INPUTPOPUPSTATE_TOGGLE_ALLON_OFF = "SubTitle_Background/Toggle_AllOnOff";
	private const string OPTION_INPUTPOPUPSTATE_BLOCKTITLE = "SubTitle_Background/Text_Toggle";
	private const string OPTION_INPUTPOPUPSTATE_SCROLLLIST = "ScrollList";
	private const string OPTION_INPUTPOPUPSTATE_BUTTON_OK = "Button/Button_Input";
	private const string OPTION_INPUTPOPUPSTATE_BUTTON_CANCEL = "Button/Button_Cancel";
	private const string OPTION_INPUTPOPUPSTATE_TOGGLEITEM = "Option_ToggleListAllOnOffitem";
	private const string COMMON_CONFIRM = "Common_Confirm";
	private const string COMMON_CANCEL = "Common_Cancel";
	private const string OPTION_ALL_ON_OFFPOPUPSTATE_TEXT_TOGGLE = "OptionListAllOnOffPopupState_AllOnOff";
	
	private SpriteText m_TitleText = null;
	private UIStateToggleBtn m_ToggleObj = null;
	private SpriteText m_TTileText = null;
	private UIScrollList scrollList= null;
	private UIButton m_OKButton = null;
	private UIButton m_CancelButton = null;
	
	public string m_titleKey = string.Empty;
	public List<object> list = null;
	public int m_gridCountForLine;
	/// <summary>
	/// Data values whose items start switched on; each is matched against item data with Equals.
	/// </summary>
	public object[] m_onList;
	public bool m_bAllOnOffValue = false;
	
	public OnSelect OnDataChanged = null;
	public Action OnClickInput = null;
	public Action OnClickCancel = null;

	private bool m_bToggleUpdate = false; // 전체 Update로 호출시에만 Any UI 값을 변경한다. 
	
	/// <summary>
	/// Returns without doing anything when the sub-state object is not an
	/// OptionListAllOnOffPopupState. All values are assigned before the state is pushed, and
	/// Init_Ui reads them.
	/// </summary>
	public static void OpenPopup(string title, List<object> allList, int gridCountForLine, object[] onList, bool bAllOnOffValue, OnSelect onSelect, Action onClickInput = null, Action onClickCancel = null)
	{
		OptionListAllOnOffPopupState popup = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ALL_ON_OFF_UI) as OptionListAllOnOffPopupState;
		
		if(null == popup)
		{
			return;
		}
		
		popup.m_titleKey = title;
		popup.list = allList;
		popup.m_gridCountForLine = gridCountForLine;
		popup.m_onList = onList;
		popup.m_bAllOnOffValue = bAllOnOffValue;
		popup.OnDataChanged = onSelect;
		popup.OnClickInput = onClickInput;
		popup.OnClickCancel = onClickCancel;
		
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_OPTION_ALL_ON_OFF_UI);
		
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
		m_TitleText = Util.GetChild<SpriteText>(contents.transform, OPTION_INPUTPOPUPSTATE_TITLE_TEXT);
		m_ToggleObj = Util.GetChild<UIStateToggleBtn>(contents.transform, OPTION_INPUTPOPUPSTATE_TOGGLE_ALLON_OFF);
		m_TTileText = Util.GetChild<SpriteText>(contents.transform, OPTION_INPUTPOPUPSTATE_BLOCKTITLE);
		scrollList = Util.GetChild<UIScrollList>(contents.transform, OPTION_INPUTPOPUPSTATE_SCROLLLIST);
		m_OKButton = Util.GetChild<UIButton>(contents.transform, OPTION_INPUTPOPUPSTATE_BUTTON_OK);
		m_CancelButton = Util.GetChild<UIButton>(contents.transform, OPTION_INPUTPOPUPSTATE_BUTTON_CANCEL);
		
		// The master toggle gets its state before the value-changed delegate is registered, so
		// setting the initial state cannot reach OnChangeToggleAllOnOffValue.
		SetToggle();
		m_ToggleObj.SetValueChangedDelegate(OnChangeToggleAllOnOffValue);
		
		// SetList creates every item switched off, and the loop after it switches on only those
		// whose data equals an entry of m_onList, so the list has to exist first.
		SetList();
		int i = 0;
		
		for(i = 0; i < m_onList.Length; ++i)
		{
			SetToggleValue(m_onList[i]);
		}
		
		ViewTextRefresh();
		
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
	/// Can be called again to re-localize: besides the four labels, it asks every list item to
	/// update its text.
	/// </summary>
	public void ViewTextRefresh()
	{
		if(null != m_TitleText)
		{
			m_TitleText.Text = LocalizedText.GetText(m_titleKey);
		}
		
		if(null != m_TTileText)
		{
			m_TTileText.Text = LocalizedText.GetText("OptionListAllOnOffPopupState_AllOnOff");
		}
		
		if(null != m_OKButton)
		{
			m_OKButton.Text = LocalizedText.GetText("Common_Confirm");
		}
		
		if(null != m_CancelButton)
		{
			m_CancelButton.Text = LocalizedText.GetText("Common_Cancel");
		}
		
		UpdateList();
	}
	
	private void SetToggle()
	{
		if(m_bAllOnOffValue)
		{
			m_ToggleObj.SetToggleState((int)TOGGLE_STATE.OPTION_INPUT_TOGGLE_ALLON);
		}
		else
		{
			m_ToggleObj.SetToggleState((int)TOGGLE_STATE.OPTION_INPUT_TOGGLE_ALLOFF);
		}
	}
	
	/// <summary>
	/// Loads the prefab from Prefabs/ListItems/ through ContentsManager and returns a new instance
	/// of it.
	/// </summary>
	private GameObject CreateItemPrefab(string strPrefabs)
	{
		GameObject tempObj = null;
		string strPath = "Prefabs/ListItems/" + strPrefabs;
		UnityEngine.Object obj = ContentsManager.Instance.Load(strPath, typeof(GameObject));
		tempObj = GameObject.Instantiate(obj) as UnityEngine.GameObject;
		return tempObj;
	}
	
	/// <summary>
	/// Each entry gets an item with the text key "OptionInfoPopupState_" followed by the entry's
	/// ToString, an initial value of off, and the entry itself as its data. For example, entry 5
	/// gives the key OptionInfoPopupState_5. Instances without Option_ToggleListItem are skipped.
	/// </summary>
	private void SetList()
	{
		for(int i = 0; i < list.Count; ++i)
		{
			GameObject _item = CreateItemPrefab(OPTION_INPUTPOPUPSTATE_TOGGLEITEM);
			Option_ToggleListItem item = _item.GetComponent<Option_ToggleListItem>();
			
			if(null != item)
			{
				item.SetUI(false, "OptionInfoPopupState_" + list[i].ToString());
				item.SetInputDelegate(OnClickItem);
				item.AddData(list[i]);

				scrollList.AddItem(item);
			}
		}

		// Repositions once after all items are added, then scrolls back to the top.
		scrollList.RepositionItems();

		StartListCellMoving();
	}
	
	/// <summary>
	/// Starts the list at its first cell.
	/// </summary>
	private void StartListCellMoving()
	{
		scrollList.ScrollListTo(0f);
	}

	private void UpdateList()
	{
		if(null == scrollList)
		{
			return;
		}
		
		
		for(int i = 0; i < scrollList.Count; ++i)
		{
			Option_ToggleListItem obj = scrollList.GetItem(i).transform.gameObject.GetComponent<Option_ToggleListItem>();
			obj.UpdateText();
		}
	}
	
	/// <summary>
	/// Only switches matching items on and never switches any off, so calling it for several values
	/// leaves all of them on.
	/// </summary>
	private void SetToggleValue(object _data)
	{
		if(null == scrollList)
		{
			return;
		}
		
		for(int i = 0; i < scrollList.Count; ++i)
		{
			Option_ToggleListItem obj = scrollList.GetItem(i).transform.gameObject.GetComponent<Option_ToggleListItem>();
			
			if(true == obj.GetData().Equals(_data))
			{
				obj.UpdateValue(true);
			}
		}
	}
	
	/// <summary>
	/// Sets every item to the same value; called when the user changes the master toggle.
	/// </summary>
	private void SetAllToggleValue(bool bValue)
	{
		for(int i = 0; i < scrollList.Count; ++i)
		{
			Option_ToggleListItem obj = scrollList.GetItem(i).transform.gameObject.GetComponent<Option_ToggleListItem>();
			obj.UpdateValue(bValue);
		}
	}
	
	/// <summary>
	/// Reads the new master state from StateNum: 0 means all on, and any other number means all
	/// off.
	/// </summary>
	private void OnChangeToggleAllOnOffValue(IUIObject obj)
	{
		var toggleButton = obj as UIStateToggleBtn;
		
		if(null == toggleButton)
		{
			return;
		}
		
		if(toggleButton.StateNum == (int)TOGGLE_STATE.OPTION_INPUT_TOGGLE_ALLON)
		{
			m_bAllOnOffValue = true;
		}
		else
		{
			m_bAllOnOffValue = false;
		}
		
		// 전체 Update에 의한 것
		if(false == m_bToggleUpdate)
		{
			// A change the user made on the master toggle is applied to every item.
			SetAllToggleValue(m_bAllOnOffValue);
		}
		else
		{
			// A change caused by OnClickItem's SetToggle only consumes the flag, leaving the items
			// as the user set them.
			m_bToggleUpdate = false;
		}
	}
	
	// 하나라도 Off 되어있으면 Toggle Update 한다. 
	private bool IsAllToggleOn()
	{
		// Stops at the first item whose value is off; an empty list counts as all on.
		for(int i = 0; i < scrollList.Count; ++i)
		{
			Option_ToggleListItem obj = scrollList.GetItem(i).transform.gameObject.GetComponent<Option_ToggleListItem>();
			
			if(false == obj.GetValue())
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Keeps the master toggle consistent with the items. For example, with three entries of which
	/// two are on and the master off, once all three report on, IsAllToggleOn is true and the
	/// master goes to all on. If any one then reports off, the master goes back to all off.
	/// </summary>
	private void OnClickItem(IUIObject obj)
	{
		var toggleButton = obj as UIStateToggleBtn;
		
		if(null == toggleButton)
		{
			return;
		}
		
		object data = toggleButton.Data;

		if(true == IsAllToggleOn())
		{
			if(false == m_bAllOnOffValue)
			{
				m_bAllOnOffValue = true;
				// The flag is set before SetToggle so that, if the state change reaches
				// OnChangeToggleAllOnOffValue, that handler does not overwrite every item with the
				// new master value.
				m_bToggleUpdate = true;
				SetToggle();
			}
		}
		else
		{
			if(true == m_bAllOnOffValue)
			{
				m_bAllOnOffValue = false;
				m_bToggleUpdate = true;
				SetToggle();
			}
		}
		
		if(null != OnDataChanged)
		{
			// Reports the clicked item's data, with true when its toggle is in state 0 and false
			// otherwise.
			OnDataChanged(data, (toggleButton.StateNum == 0) && true);
		}
	}
	
	/// <summary>
	/// Reacts only to TAP events; it plays the click sound, runs OnClickInput and leaves closing
	/// the popup to the caller.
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
	/// Unregisters every delegate this popup set, clears the scroll list with ClearList(true) and
	/// drops the caller's callbacks.
	/// </summary>
	public override void OnDestroyPopup()
	{
		base.OnDestroyPopup();
		m_TitleText = null;
		m_OKButton.RemoveInputDelegate(OnInput_OK);
		m_OKButton = null;
		m_CancelButton.RemoveInputDelegate(OnInput_Cancel);
		m_CancelButton = null;
		scrollList.ClearList(true);
		scrollList = null;
		m_ToggleObj.RemoveValueChangedDelegate(OnChangeToggleAllOnOffValue);
		m_ToggleObj = null;
		OnDataChanged = null;
		OnClickInput = null;
		OnClickCancel = null;
	}
}
