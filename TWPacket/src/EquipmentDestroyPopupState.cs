/*
 * Confirms an action that will remove items: an option change, a jewel change or a sale. OpenPopup
 * stores the callback and the type on the shared sub-state object, clears earlier icons, adds the
 * single target and pushes the popup. The setup override picks the title and warning by
 * destroyType and lays out a centered row of icons: an equipment followed by each jewel in its
 * sockets, or a lone jewel. OK pops the popup and then runs eventForOK, while cancel only pops.
 * CheckRareEquipment and HasLockedJewel let callers decide whether to ask for confirmation at all.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentDestroyPopupState : PopupState {
	public enum DestroyType {
		CHANGE_OPTION,
		CHANGE_JEWEL,
		SELL,
	}

	public System.Action eventForOK;

	/// <summary>
	/// Holds TWEquipmentInstance or TWJewelInstance objects; anything else is skipped when the
	/// icons are built.
	/// </summary>
	public List<object> targets = new List<object>();

	private SpriteText yesT, CancelT;
	private SpriteText title, warningText;
	private GameObject anchor;

	public DestroyType destroyType;

	public List<UnityEngine.GameObject> containerGoes = new List<GameObject>();

	/// <summary>
	/// W is the icon's width and height, and H is the horizontal distance between icon centers.
	/// </summary>
	private const float W = 110f;
	private const float H = 120f;

	public EquipmentDestroyPopupState() : base() {
	}

	/// <summary>
	/// Run both on open and on destroy, so icons from an earlier opening are destroyed instead of
	/// piling up under the anchor.
	/// </summary>
	public void AllClear() {
		targets.Clear();
		containerGoes.ForEach(Util.DestroyGameObject);
		containerGoes.Clear();
	}

	public override void __n4bf5122f344554c53bde2ebb() {
		IsRemainUIParts = true;
		
		UIButton button = contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>();
		button.SetInputDelegate(OnOkDelegate);
		yesT = contents.transform.Find("Popup/BT01_Yes/Text_YES").GetComponent<SpriteText>();
		
		button = contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>();
		button.SetInputDelegate(OnCancelDelegate);
		CancelT = contents.transform.Find("Popup/BT01_No/Text_NO").GetComponent<SpriteText>();

		yesT.Text = LocalizedText.GetText("Common_Yes");
		CancelT.Text = LocalizedText.GetText("Common_No");
		
		title = contents.transform.Find("Popup/Text_Title").GetComponent<SpriteText>();
		warningText = contents.transform.Find("Popup/Text_Warning").GetComponent<SpriteText>();
		
		// Each type has its own warning; SELL uses the warning about selling equipment that holds
		// jewels. Only the three listed types set any text.
		switch (destroyType) {
			case DestroyType.CHANGE_OPTION: 
				this.warningText.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Equipment_Change");
				this.title.Text = LocalizedText.GetText("Common_DoingChange");
				break;
			case DestroyType.CHANGE_JEWEL:
				this.warningText.Text = LocalizedText.GetText("UnitDestroyPopupState_WarningExp_Jewel_Change");
				this.title.Text = LocalizedText.GetText("Common_DoingChange");
				break;
			case DestroyType.SELL:
				this.warningText.Text = LocalizedText.GetText("EquipmentTreatPopupState_AlertSellEquipmentContainsJewel");
				this.title.Text = LocalizedText.GetText("Common_DoingSell");
				break;
		}
		
		this.anchor = contents.transform.Find("Popup/Anchor").gameObject;
		// Each icon is placed one step H to the right of the previous one. An equipment is
		// followed by the jewels in its filled sockets, and empty sockets add nothing.
		for (int i=0; i<targets.Count; ++i) {
			TWEquipmentInstance targetEquip = targets[i] as TWEquipmentInstance;
			if (targetEquip != null) {
				UnityEngine.GameObject go = CreateItemIcon(targetEquip);
				go.transform.parent = anchor.transform;
				go.transform.localPosition = new Vector3(containerGoes.Count * H, 0f, 0f);
				containerGoes.Add(go);
				
				for (int j=0; j<targetEquip.socketCount; ++j) {
					TWJewelInstance targetJewel = targetEquip.GetJewelInstance(j);
					if (targetJewel != null) {
						UnityEngine.GameObject jewelGo = CreateItemIcon(targetJewel);
						jewelGo.transform.parent = anchor.transform;
						jewelGo.transform.localPosition = new Vector3(containerGoes.Count * H, 0f, 0f);
						containerGoes.Add(jewelGo);						
					}
				}
			} else {
				TWJewelInstance targetJewel = targets[i] as TWJewelInstance;
				if (targetJewel != null) {
					UnityEngine.GameObject go = CreateItemIcon(targetJewel);
					go.transform.parent = anchor.transform;
					go.transform.localPosition = new Vector3(containerGoes.Count * H, 0f, 0f);
					containerGoes.Add(go);						
				}
			}
		}
		// Shifts the row left by half its span so it is centered on the anchor. Three icons at 0,
		// 120 and 240 move by 120 to -120, 0 and 120.
		for (int i=0; i<containerGoes.Count; ++i) {
			GameObject go = containerGoes[i];
			Vector3 pos = go.transform.localPosition;
			pos.x -= (containerGoes.Count-1) * H / 2f;
			go.transform.localPosition = pos;
		}
	}

	public override void __ndbc1b4c900ffe48d575b5da5() {
	}
	
	public override void __ne52d9c508c502347344d8c07() {
	}

	public override void OnDestroyPopup() {
		AllClear();
	}

	/// <summary>
	/// Returns false for anything that is not equipment, and true as soon as any socket below
	/// socketCount is LOCKED.
	/// </summary>
	public static bool HasLockedJewel( object equipObject ) {
		if (equipObject is TWEquipmentInstance) {
			TWEquipmentInstance equip = equipObject as TWEquipmentInstance;
			for (int i=0; i<equip.socketCount; ++i) {
				if (equip.GetSocketState(i) == Socket.SOCKET_STATE.LOCKED) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A rare equipment (tier 4 and up, the tiers the gacha shows as a good draw) or one with a
	/// locked jewel is confirmed in this popup before it is sold or changed.
	/// </summary>
	public static bool CheckRareEquipment( object equipObject ) {
		TWEquipmentInstance equip = equipObject as TWEquipmentInstance;
		if (equip == null) {
			return false;
		}
		// Either condition is enough: a tier 3 equipment with a locked socket returns true, and a
		// jewel or null returns false.
		return equip.Tier >= 4 || HasLockedJewel(equip);
	}

	public static void OpenPopup( object target, DestroyType destroyType, System.Action eventForOK = null ) {
		// 일단은 종류에 따라 달라지지 않고 이렇게 되므로 변경없이 묶어둔다.
		EquipmentDestroyPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DESTROY_POPUP) as EquipmentDestroyPopupState;
		state.eventForOK = eventForOK;
		state.destroyType = destroyType;
		// The popup object is reused between openings, so old targets and icons are cleared before
		// the new target is added.
		state.AllClear();
		state.targets.Add(target);
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DESTROY_POPUP);
	}
	
	/// <summary>
	/// Builds a standalone icon outside the object pool at W by W on the modeless UI layer. Objects
	/// that are not a TWElementSO reach SetItem as null.
	/// </summary>
	private UnityEngine.GameObject CreateItemIcon( object target ) {
		UnityEngine.GameObject itemObj = new UnityEngine.GameObject();
		itemObj.transform.localScale = UnityEngine.Vector3.one;
		itemObj.transform.localPosition = UnityEngine.Vector3.zero;
		
		ItemIcon icon = itemObj.AddComponent<ItemIcon>();
		icon.SetUseObjectPool(false);
		icon.SetItem(target as TWElementSO);
		icon.SetSize(W, W);
		icon.SetLayer(Game.modelessUILayer);
				
		return itemObj;
	}

	void OnCancelDelegate( ref POINTER_INFO info ) {
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		Game.PopSubGameState(false);
	}	

	public void OnOkDelegate( ref POINTER_INFO info ) {
		if (info.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return;
		}
		
		// The popup is popped before eventForOK runs, so the callback starts with the popup
		// already off the stack. Cancel never runs it.
		Game.PopSubGameState(false);
		if( eventForOK != null ) {
			eventForOK();
		}
	}
}
