/*
 * Asks for a Yes/No confirmation before a unit is used up by selling, power-up, transcendence,
 * mixing or advancement. ShowPopup resets the shared sub-state object, stores the type, the gold
 * value, one unit and an end action, and pushes the state. The setup method then picks the title,
 * warning and cost label by type. It builds one icon for the unit and one for each of its awakened
 * units, and centres the row under an anchor. Yes checks gold for every type except Sell, then
 * pops and calls the end action. No only pops, and the removal method clears both lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JsonFx.Json;
using UnityEngine;

public class UnitDestroyPopupState : PopupState
{
	/// <summary>
	/// The setup method gives Mix and MixSuccession the same three texts. Sell is the only type
	/// that Yes lets through without a gold check.
	/// </summary>
	public enum DestroyType
	{
		Sell,
		PowerUp,
		Transcent,
		Mix,
		MixSuccession,
		Advance
	}

	/// <summary>
	/// Holds the objects given to ShowPopup. The setup method handles only the TWUnitInstance
	/// entries among them.
	/// </summary>
	public List<object> m_destroyParamList = new List<object>();

	/// <summary>
	/// Holds the icon GameObjects in left-to-right order. The count of this list at the time an
	/// icon is added decides that icon's slot.
	/// </summary>
	public List<GameObject> m_destroyObjectList = new List<GameObject>();

	/// <summary>
	/// Icons are 110 square and placed every 120 units, which leaves a gap of 10 between
	/// neighbours.
	/// </summary>
	private const float m_fObjectWidth = 110f;

	private const float m_fObjectInterval = 120f;

	/// <summary>
	/// Called only when Yes passes the gold check, and only after the pop. No never calls it.
	/// </summary>
	public Action m_endAction;

	private SpriteText m_textYes;

	private SpriteText m_textNo;

	private SpriteText m_textServerResultWarning;

	private SpriteText m_textServerResultTitle;

	private SpriteText m_textServerResultAssetText;

	private SpriteText m_textServerResultAssetValue;

	private GameObject m_anchor;

	public UnitDestroyPopupState.DestroyType m_type;

	/// <summary>
	/// Shown as a plain number next to the cost label. For Sell it is the sale amount, and for
	/// every other type it is the gold that Yes compares with the player's gold.
	/// </summary>
	public int m_value;

	/// <summary>
	/// Returns true when any of the three awakened-unit slots is set. For example, a unit with only
	/// awakeUnit3 still returns true, and false comes back only when all three are null.
	/// </summary>
	public static bool NeedsConfirm(object o)
	{
		TWUnitInstance tWUnitInstance = o as TWUnitInstance;
		if (tWUnitInstance.awakeUnit1 == null && tWUnitInstance.awakeUnit2 == null)
		{
			if (tWUnitInstance.awakeUnit3 == null)
			{
				return false;
			}
		}
		return true;
	}

	public void m_ClearDestroyList()
	{
		this.m_destroyParamList.Clear();
		this.m_destroyObjectList.Clear();
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		this.m_bAttatch = true;
		UIButton component = this.contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.ServerwResulYesButtonDelegate));
		this.m_textYes = this.contents.transform.Find("Popup/BT01_Yes/Text_YES").GetComponent<SpriteText>();
		component = this.contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.ServerResultNoButtonDelegate));
		this.m_textNo = this.contents.transform.Find("Popup/BT01_No/Text_NO").GetComponent<SpriteText>();
		this.m_textYes.Text = LocalizedText.GetText("Common_Yes", new object[0]);
		this.m_textNo.Text = LocalizedText.GetText("Common_No", new object[0]);
		this.m_textServerResultTitle = this.contents.transform.Find("Popup/Text_Title").GetComponent<SpriteText>();
		this.m_textServerResultWarning = this.contents.transform.Find("Popup/Text_Warning").GetComponent<SpriteText>();
		this.m_textServerResultAssetText = this.contents.transform.Find("Popup/Asset/Text_Sale").GetComponent<SpriteText>();
		this.m_textServerResultAssetValue = this.contents.transform.Find("Popup/Asset/Text_Money").GetComponent<SpriteText>();
		switch (this.m_type)
		{
		case UnitDestroyPopupState.DestroyType.Sell:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Sell", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("Common_DoingSell", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_CostOfSell", new object[0]);
			break;
		case UnitDestroyPopupState.DestroyType.PowerUp:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_PowerUp", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("Common_DoingPowerUp", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_UseMoney", new object[0]);
			break;
		case UnitDestroyPopupState.DestroyType.Mix:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Evolution", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("UnitDestroyPopupState_DoingMix", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_UseMoney", new object[0]);
			break;
		case UnitDestroyPopupState.DestroyType.MixSuccession:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Evolution", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("UnitDestroyPopupState_DoingMix", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_UseMoney", new object[0]);
			break;
		case UnitDestroyPopupState.DestroyType.Transcent:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Transend", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("Common_DoTranscend", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_UseMoney", new object[0]);
			break;
		case UnitDestroyPopupState.DestroyType.Advance:
			this.m_textServerResultWarning.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Advance", new object[0]);
			this.m_textServerResultTitle.Text = LocalizedText.GetText("UnitDestroyPopupState_DoingAdvance", new object[0]);
			this.m_textServerResultAssetText.Text = LocalizedText.GetText("Common_UseMoney", new object[0]);
			break;
		}
		this.m_textServerResultAssetValue.Text = this.m_value.ToString();
		this.m_anchor = this.contents.transform.Find("Popup/Anchor").gameObject;
		// Each unit is followed by its present awakened units in slot order. For example, a unit
		// with awakeUnit1 and awakeUnit3 gives three icons: the unit, then slot 1, then slot 3.
		for (int i = 0; i < this.m_destroyParamList.Count; i++)
		{
			TWUnitInstance tWUnitInstance = this.m_destroyParamList[i] as TWUnitInstance;
			if (tWUnitInstance != null)
			{
				GameObject gameObject = this.WrapObject(tWUnitInstance);
				gameObject.transform.parent = this.m_anchor.transform;
				// The slot index is the list count before the Add, so the icons land at x = 0,
				// 120, 240 and so on.
				gameObject.transform.localPosition = new Vector3(((float)this.m_destroyObjectList.Count) * m_fObjectInterval, 0f, 0f);
				this.m_destroyObjectList.Add(gameObject);
				if (tWUnitInstance.awakeUnit1 != null)
				{
					GameObject gameObject2 = this.WrapObject(tWUnitInstance.awakeUnit1);
					gameObject2.transform.parent = this.m_anchor.transform;
					gameObject2.transform.localPosition = new Vector3(((float)this.m_destroyObjectList.Count) * m_fObjectInterval, 0f, 0f);
					this.m_destroyObjectList.Add(gameObject2);
				}
				if (tWUnitInstance.awakeUnit2 != null)
				{
					GameObject gameObject3 = this.WrapObject(tWUnitInstance.awakeUnit2);
					gameObject3.transform.parent = this.m_anchor.transform;
					gameObject3.transform.localPosition = new Vector3(((float)this.m_destroyObjectList.Count) * m_fObjectInterval, 0f, 0f);
					this.m_destroyObjectList.Add(gameObject3);
				}
				if (tWUnitInstance.awakeUnit3 != null)
				{
					GameObject gameObject4 = this.WrapObject(tWUnitInstance.awakeUnit3);
					gameObject4.transform.parent = this.m_anchor.transform;
					gameObject4.transform.localPosition = new Vector3(((float)this.m_destroyObjectList.Count) * m_fObjectInterval, 0f, 0f);
					this.m_destroyObjectList.Add(gameObject4);
				}
			}
		}
		// Shifts every icon left by half the row's span so the row is centred on the anchor. With
		// 3 icons the shift is (3-1)*120/2 = 120, which moves 0, 120, 240 to -120, 0, 120. A
		// single icon shifts by 0.
		int count = this.m_destroyObjectList.Count;
		for (int j = 0; j < count; j++)
		{
			GameObject gameObject5 = this.m_destroyObjectList[j];
			Vector3 localPosition = gameObject5.transform.localPosition;
			localPosition.x -= (float)(count - 1) * m_fObjectInterval / 2f;
			gameObject5.transform.localPosition = localPosition;
		}
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
	}

	public override void __n084fed08b978af4d7d196a74()
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
		// Empties both lists so the next showing starts with no icons. ShowPopup also clears them
		// before adding its parameter.
		this.m_ClearDestroyList();
	}

	/// <summary>
	/// Exactly one parameter goes into the list. The fields must be set before the push, because
	/// the setup method reads them.
	/// </summary>
	public static void ShowPopup(object param, UnitDestroyPopupState.DestroyType type, int value, Action endAction = null)
	{
		UnitDestroyPopupState subGSO = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP) as UnitDestroyPopupState;
		subGSO.m_endAction = endAction;
		subGSO.m_type = type;
		subGSO.m_value = value;
		subGSO.m_ClearDestroyList();
		subGSO.m_destroyParamList.Add(param);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_UNIT_DESTROY_POPUP);
	}

	/// <summary>
	/// Makes an icon holder at scale one and origin. A TWUnitInstance gets a UnitIcon, and anything
	/// else gets an ItemIcon fed through a TWElementSO cast. Both icons skip the object pool, are
	/// sized 110 by 110 and are put on the modeless UI layer.
	/// </summary>
	private GameObject WrapObject(object param)
	{
		GameObject gameObject = new GameObject();
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		TWUnitInstance tWUnitInstance = param as TWUnitInstance;
		if (tWUnitInstance != null)
		{
			UnitIcon unitIcon = gameObject.AddComponent<UnitIcon>();
			unitIcon.SetUseObjectPool(false);
			unitIcon.SetUnit(tWUnitInstance);
			unitIcon.SetSize(m_fObjectWidth, m_fObjectWidth);
			unitIcon.SetLayer(Game.modelessUILayer);
			return gameObject;
		}
		ItemIcon itemIcon = gameObject.AddComponent<ItemIcon>();
		itemIcon.SetUseObjectPool(false);
		itemIcon.SetItem(param as TWElementSO);
		itemIcon.SetSize(m_fObjectWidth, m_fObjectWidth);
		itemIcon.SetLayer(Game.modelessUILayer);
		return gameObject;
	}

	private void ServerResultNoButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		// Closes without calling m_endAction, so choosing No consumes nothing.
		Game.PopSubGameState(false);
	}

	public void ServerwResulYesButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		switch (this.m_type)
		{
		case UnitDestroyPopupState.DestroyType.Sell:
			break;
		case UnitDestroyPopupState.DestroyType.PowerUp:
		case UnitDestroyPopupState.DestroyType.Transcent:
		case UnitDestroyPopupState.DestroyType.Mix:
		case UnitDestroyPopupState.DestroyType.MixSuccession:
		case UnitDestroyPopupState.DestroyType.Advance:
			// An equal amount passes. For example, with 800 gold and a value of 800 the popup
			// closes and the action runs, but with 500 gold the need-gold prompt appears instead.
			if (UserStat.MyStat.Gold < this.m_value)
			{
				// Returns before the pop, so the confirmation stays open under the prompt, which
				// appears 0.2 s later.
				GameUI.Instance.DelayedAction(new Action(UnitDestroyPopupState.ShowNeedGoldPopup), 0.2f);
				return;
			}
			break;
		}
		// The popup is popped before the end action runs.
		Game.PopSubGameState(false);
		if (this.m_endAction != null)
		{
			this.m_endAction();
		}
	}

	private static void ShowNeedGoldPopup()
	{
		string title = "Common_Notice";
		string bodyId = "Common_GuideNeedGold";
		string left = "Common_No";
		string right = "Common_Yes";
		// Opens a two-button notice asking to go and get gold. OpenGoldShop is the one action
		// passed in, and null is passed for the other.
		GameUI.OpenMessageTwoButtonPopupWithTextID(title, bodyId, left, right, new Action(UnitDestroyPopupState.OpenGoldShop), null);
	}

	private static void OpenGoldShop()
	{
		GameUI.Instance.OpenShop_GoldTap_Button();
	}
}
