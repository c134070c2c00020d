/*
 * Confirmation popup for putting a jewel into a socket. Go stores the jewel and the confirm
 * action, and setup shows the jewel beside a placeholder icon and wires up the two buttons. Cancel
 * pops the state without running the action, while confirm runs it once, drops it and pops.
 * Teardown finds the same nodes again to release the icons and detach the button delegates.
 */
using UnityEngine;

public class MagicSocketPopupState : PopupState
{
	private System.Action okDelegate = null;
	private TWJewelInstance socketJewel;
	
	public static void Go(TWJewelInstance socketItem, System.Action okHandler)
	{		
		MagicSocketPopupState magicSocket = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_MAGIC_SOCKET_UI) as MagicSocketPopupState;
		magicSocket.okDelegate = okHandler;
		magicSocket.socketJewel= socketItem;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_MAGIC_SOCKET_UI);
		
		return ;
	}
	
	public override void __n4bf5122f344554c53bde2ebb ()
	{		
		stateShutterBlack = true;
		ItemIcon socketItem = contents.transform.Find("Popup867x378/JewelIcon/jewel").GetComponent<ItemIcon>();
		socketItem.SetItem(socketJewel);
		socketItem.SetSize(120, 120);
		
		// The placeholder is a fresh instance with id 0 and rsc_id set to the jewel data id times
		// 100, so 7 becomes 700. Its level mark is hidden.
		TWJewelInstance emptyJewel = ScriptableObject.CreateInstance<TWJewelInstance>();
		
		emptyJewel.id = 0;
		emptyJewel.rsc_id = socketJewel.jewel_data.id*100;
		
		ItemIcon emptySocketItem = contents.transform.Find("Popup867x378/JewelIcon/empty").GetComponent<ItemIcon>();
		emptySocketItem.SetItem(emptyJewel);
		emptySocketItem.MarkJewelLv(false);
		emptySocketItem.SetSize(160, 160);
		
		UIButton btn = contents.transform.Find("Popup867x378/BT01_No").GetComponent<UIButton>();
		btn.SetInputDelegate(MagicSocketCancel);
		
		btn = contents.transform.Find("Popup867x378/BT01_Yes").GetComponent<UIButton>();
		btn.SetInputDelegate(MagicSocketOk);
		
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
		
		return ;
	}
	
	public override void __n9d1e0e2d9459d06523ad13e2 ()
	{		
		Util.SetLocalize(contents.transform, "Popup867x378/BT01_No/Text_NO",
			"Common_Cancel", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/BT01_Yes/Text_YES",
			"Common_Confirm", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title",
			"Common_EquipJewel", new object[0]);
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Product",
			"MagicSocketPopupState_GuideMagicSocket", new object[0]);
	}
	
	public override void __nbeead77994cf573341ec17b5 ()
	{		
		GameUI.SetActiveGUI_ON_PLAY_STATE(false);
		GameUI.SetVisibleInfoUI(true, true);
	}
	
	public override void __ndbc1b4c900ffe48d575b5da5 ()
	{
	
	}
	
	public override void __n2b4c342f5433ebe591a1da77 ()
	{
	
	}
	
	public override void __ne52d9c508c502347344d8c07 ()
	{		
		// Setup keeps no references, so teardown looks the nodes up again by the same paths.
		ItemIcon socketItem = contents.transform.Find("Popup867x378/JewelIcon/jewel").GetComponent<ItemIcon>();
		socketItem.Clear();
		socketItem.ReleaseObject();
		
		ItemIcon emptySocketItem = contents.transform.Find("Popup867x378/JewelIcon/empty").GetComponent<ItemIcon>();
		emptySocketItem.Clear();
		emptySocketItem.ReleaseObject();
		
		UIButton btn = contents.transform.Find("Popup867x378/BT01_No").GetComponent<UIButton>();
		btn.RemoveInputDelegate(MagicSocketCancel);
        
		btn = contents.transform.Find("Popup867x378/BT01_Yes").GetComponent<UIButton>();
		btn.RemoveInputDelegate(MagicSocketOk);
	}
	
	private void MagicSocketCancel(ref POINTER_INFO ptr)
	{		
		if (ptr.evt!= POINTER_INFO.INPUT_EVENT.TAP)
			return ;
		
		Game.PopSubGameState(false);
	}
	
	private void MagicSocketOk(ref POINTER_INFO ptr)
	{		
		if (ptr.evt!= POINTER_INFO.INPUT_EVENT.TAP)
			return ;
		
		// okDelegate is invoked without a null check and cleared before the pop.
		okDelegate();
		okDelegate = null;
		
		Game.PopSubGameState(false);
	}
}
