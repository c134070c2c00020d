using System.Collections.Generic;
using UnityEngine;

public class WarningPopupState : PopupState
{
	/// <summary>
	/// Each of these four values equals a literal threshold in CheckingWarning: plus level 4 and 5
	/// for rarity, GradeN 5, and powerupLevel 6.
	/// </summary>
	public const int BONUS_RARE_SALE_WARNING = 4;

	public const int BONUS_EXCELLENT_SALE_WARNING = 5;

	public const int UPGRADE_WARNING = 5;

	public const int ENCHANT_WARNING = 6;

	public const int FIRST_WARNING = 1;

	public const int SECOND_WARNING = 2;

	private SpriteText m_yesButtonText;

	private SpriteText m_noButtonText;

	private SpriteText m_warningText;

	public System.Action Result;

	/// <summary>
	/// Passed to CheckingWarning as a_checkingRare, so when false the unit rarity checks are
	/// skipped.
	/// </summary>
	public bool IsEnchantInclude;

	/// <summary>
	/// Holds objects of any type, but only TWUnitInstance, TWEquipmentInstance and TWJewelInstance
	/// can raise a warning.
	/// </summary>
	public List<object> m_listTargetItem = new List<object>();

	public List<WarningType> m_listWarningType = new List<WarningType>();

	/// <summary>
	/// Upgrade, Enchant and Attached are added for gear worn by a unit, while the Equipment
	/// variants are added for standalone equipment.
	/// </summary>
	public enum WarningType
	{
		None = 0,
		BonusRareSale = 1,
		BonusExcellentSale = 2,
		Upgrade = 3,
		Enchant = 4,
		Attached = 5,
		EquipmentUpgrade = 6,
		EquipmentEnchant = 7,
		EquipmentAttached = 8,
		Grade = 9
	}

	public void WarningLabelClear()
	{
		m_listTargetItem.Clear();
		m_listWarningType.Clear();
	}

	/// <summary>
	/// m_warningText is fetched before WarningParsing runs, so its fallback lookup is not needed on
	/// this path.
	/// </summary>
	public override void __n4bf5122f344554c53bde2ebb()
	{
		m_initialized = true;
		UIButton component = contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>();
		component.SetInputDelegate(OnYesButton);
		m_yesButtonText = contents.transform.Find("Popup/BT01_Yes/Text_YES").GetComponent<SpriteText>();
		component = contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>();
		component.SetInputDelegate(OnNoButton);
		m_noButtonText = contents.transform.Find("Popup/BT01_No/Text_NO").GetComponent<SpriteText>();
		m_yesButtonText.Text = LocalizedText.GetText("Common_Confirm");
		m_noButtonText.Text = LocalizedText.GetText("Common_No");
		GameObject gameObject = contents.transform.Find("Popup/Warning_Disuse").gameObject;
		gameObject.SetActive(true);
		m_warningText = contents.transform.Find("Popup/Warning_Disuse/Text_Warning").GetComponent<SpriteText>();
		WarningParsing();
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Transform transform = contents.transform;
		Util.SetLocalize(transform, "Popup/Text_Title", "Common_Warning", new object[0]);
		Util.SetLocalize(transform, "Popup/Warning_Disuse/Text_Warning", "WarningPopupState_WarningOfItemSale", new object[0]);
		Util.SetLocalize(transform, "Popup/Warning_Evolution/Text_Evolution_Warning", "WarningPopupState_WarningOfItemSale", new object[0]);
	}

	public void Start()
	{
	}

	public void OnPush(object a_param)
	{
	}

	public override void __ne52d9c508c502347344d8c07()
	{
	}

	/// <summary>
	/// A null list turns this into a no-op, which is what lets the static checks run without
	/// collecting anything, and Contains keeps each type listed once.
	/// </summary>
	private static void CheckingListWarningType(List<WarningType> a_listWarningType, WarningType a_warningType)
	{
		if (a_listWarningType == null)
		{
			return;
		}
		if (!a_listWarningType.Contains(a_warningType))
		{
			a_listWarningType.Add(a_warningType);
		}
	}

	/// <summary>
	/// Returns true if any rule matches, and false for null or other object types. For example, a
	/// unit with plus level index 5 passes both rarity tests, so it adds BonusRareSale and
	/// BonusExcellentSale.
	/// </summary>
	private static bool CheckingWarning(List<WarningType> a_listWarningType, object a_obj, bool a_checkingRare)
	{
		bool result = false;
		if (a_obj as TWUnitInstance != null)
		{
			TWUnitInstance tWUnitInstance = a_obj as TWUnitInstance;
			if (a_checkingRare && tWUnitInstance.GetRarity().GetPlusLevelIndex() >= 4)
			{
				CheckingListWarningType(a_listWarningType, WarningType.BonusRareSale);
				result = true;
			}
			if (a_checkingRare && tWUnitInstance.GetRarity().GetPlusLevelIndex() >= 5)
			{
				CheckingListWarningType(a_listWarningType, WarningType.BonusExcellentSale);
				result = true;
			}
			// The same three tests repeat for equipment, accessoryA and accessoryB, and they share
			// one set of types, so two upgraded slots still add Upgrade only once.
			if (tWUnitInstance.equipment != null)
			{
				if (tWUnitInstance.equipment.GradeN >= 5)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Upgrade);
					result = true;
				}
				if (tWUnitInstance.equipment.powerupLevel >= 6)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Enchant);
					result = true;
				}
				if (tWUnitInstance.equipment.IsHaveSocket())
				{
					// Empty sockets are skipped, and the first jewel with Grade 1 or higher adds
					// Attached and ends the scan for this slot only.
					for (int i = 0; i < tWUnitInstance.equipment.socketCount; i++)
					{
						TWJewelInstance tWJewelInstance = tWUnitInstance.equipment.GetJewelInstance(i);
						if (tWJewelInstance == null)
						{
							continue;
						}
						if (tWJewelInstance.Grade >= 1)
						{
							CheckingListWarningType(a_listWarningType, WarningType.Attached);
							result = true;
							break;
						}
					}
				}
			}
			if (tWUnitInstance.accessoryA != null)
			{
				if (tWUnitInstance.accessoryA.GradeN >= 5)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Upgrade);
					result = true;
				}
				if (tWUnitInstance.accessoryA.powerupLevel >= 6)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Enchant);
					result = true;
				}
				if (tWUnitInstance.accessoryA.IsHaveSocket())
				{
					for (int j = 0; j < tWUnitInstance.accessoryA.socketCount; j++)
					{
						TWJewelInstance tWJewelInstance2 = tWUnitInstance.accessoryA.GetJewelInstance(j);
						if (tWJewelInstance2 == null)
						{
							continue;
						}
						if (tWJewelInstance2.Grade >= 1)
						{
							CheckingListWarningType(a_listWarningType, WarningType.Attached);
							result = true;
							break;
						}
					}
				}
			}
			if (tWUnitInstance.accessoryB != null)
			{
				if (tWUnitInstance.accessoryB.GradeN >= 5)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Upgrade);
					result = true;
				}
				if (tWUnitInstance.accessoryB.powerupLevel >= 6)
				{
					CheckingListWarningType(a_listWarningType, WarningType.Enchant);
					result = true;
				}
				if (tWUnitInstance.accessoryB.IsHaveSocket())
				{
					for (int k = 0; k < tWUnitInstance.accessoryB.socketCount; k++)
					{
						TWJewelInstance tWJewelInstance3 = tWUnitInstance.accessoryB.GetJewelInstance(k);
						if (tWJewelInstance3 == null)
						{
							continue;
						}
						if (tWJewelInstance3.Grade >= 1)
						{
							CheckingListWarningType(a_listWarningType, WarningType.Attached);
							result = true;
							break;
						}
					}
				}
			}
		}
		else if (a_obj as TWEquipmentInstance != null)
		{
			TWEquipmentInstance tWEquipmentInstance = a_obj as TWEquipmentInstance;
			if (tWEquipmentInstance.GradeN >= 5)
			{
				CheckingListWarningType(a_listWarningType, WarningType.EquipmentUpgrade);
				result = true;
			}
			if (tWEquipmentInstance.powerupLevel >= 6)
			{
				CheckingListWarningType(a_listWarningType, WarningType.EquipmentEnchant);
				result = true;
			}
			if (tWEquipmentInstance.IsHaveSocket())
			{
				for (int l = 0; l < tWEquipmentInstance.socketCount; l++)
				{
					TWJewelInstance tWJewelInstance4 = tWEquipmentInstance.GetJewelInstance(l);
					if (tWJewelInstance4 == null)
					{
						continue;
					}
					if (tWJewelInstance4.Grade >= 1)
					{
						CheckingListWarningType(a_listWarningType, WarningType.EquipmentAttached);
						result = true;
						break;
					}
				}
			}
		}
		else if (a_obj as TWJewelInstance != null)
		{
			TWJewelInstance tWJewelInstance5 = a_obj as TWJewelInstance;
			// A standalone jewel needs Grade 2 or higher, while a socketed jewel counts from Grade
			// 1.
			if (tWJewelInstance5.Grade >= 2)
			{
				CheckingListWarningType(a_listWarningType, WarningType.Grade);
				result = true;
			}
		}
		return result;
	}

	private void WarningParsing()
	{
		// With no targets it returns before clearing, so the previous types and text stay in
		// place.
		if (m_listTargetItem.Count <= 0)
		{
			return;
		}
		m_listWarningType.Clear();
		for (int i = 0; i < m_listTargetItem.Count; i++)
		{
			object obj = m_listTargetItem[i];
			if (obj != null)
			{
				CheckingWarning(m_listWarningType, obj, IsEnchantInclude);
			}
		}
		if (m_warningText == null)
		{
			m_warningText = contents.transform.Find("Popup/Warning_Disuse/Text_Warning").GetComponent<SpriteText>();
		}
		// The text uses one key no matter which warning types were collected.
		m_warningText.Text = LocalizedText.GetText("WarningPopupState_Warning");
	}

	public static void Set(object a_item, bool isEnchantInclude, System.Action Action = null)
	{
		WarningPopupState warningPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WARNING_POPUP) as WarningPopupState;
		warningPopupState.Result = Action;
		// Clearing and then adding one item means each call checks only the item passed in, and
		// Result is replaced even when Action is null.
		warningPopupState.WarningLabelClear();
		warningPopupState.m_listTargetItem.Add(a_item);
		warningPopupState.IsEnchantInclude = isEnchantInclude;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WARNING_POPUP);
	}

	public static bool IsWarningCheck(object a_item)
	{
		// Rarity is included, so a unit with high plus level but no notable gear still returns
		// true.
		return CheckingWarning(null, a_item, true);
	}

	public static bool CanSale(object a_item)
	{
		// Passes false for the rarity checks, so it returns true only for the gear, socket and
		// jewel-grade conditions.
		return CheckingWarning(null, a_item, false);
	}

	private void OnNoButton(ref POINTER_INFO ptr)
	{
		// Only TAP events act, and other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Game.PopSubGameState(false);
		}
	}

	private void OnYesButton(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The popup is popped before Result runs, so the callback executes after this
			// sub-state has been removed.
			Game.PopSubGameState(false);
			if (Result != null)
			{
				Result();
			}
		}
	}
}
