/*
 * Confirms the sale of one unit. SetTargetUnitInfo fills the popup with the unit's name, sale cost
 * and icon. The sale button sends the sale through SaleToServer, but first asks
 * UnitDestroyPopupState for an extra confirmation when that class says one is needed. SaleToServer
 * first clears an exploring or party membership with its own server request, then calls itself
 * again from the reply, so TWReqUnitSale goes out only once neither check matches. OnDestroyPopup
 * removes the delegates bound in __n4bf5122f344554c53bde2ebb, releases the icon and hides the
 * popup and its BACK_BLACK backdrop.
 */
using UnityEngine;
using System.Collections.Generic;

public class SalePopupState : PopupState
{
    /// <summary>
    /// Icon component taken from HeroFrame/SaleFrame_1 in SetTargetUnitInfo; OnDestroyPopup clears
    /// and releases it only if it was set.
    /// </summary>
    UnitIcon icon = null;
    /// <summary>
    /// Unit being sold; null until SetTargetUnitInfo runs and again after OnDestroyPopup, and
    /// btnSaleResult ignores taps while it is null.
    /// </summary>
    TWUnitInstance target = null;
	/// <summary>
	/// Caller's callback, run only from the reply to TWReqUnitSale.
	/// </summary>
	System.Action	onSale	= null;
    public override void __n4bf5122f344554c53bde2ebb()
    {
        active = true;

        UIButton btn = contents.transform.Find("BT01_NO").gameObject.GetComponent<UIButton>();
        btn.SetInputDelegate(this.btnNoSaleResult);

        btn = contents.transform.Find("BT02_Sale").gameObject.GetComponent<UIButton>();
        btn.SetInputDelegate(this.btnSaleResult);
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Text_NO",    "Common_Cancel", new object[0]);
        Util.SetLocalize(contents.transform, "Text_YES",	"Common_DoingSell", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Title", "SalePopupState_SellHero", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Sale",  "Common_CostOfSell", new object[0]);
    }

    public void ClearSelectedMethod()
    {
    }

    public void SetNextStateMethodBeforeResourceLoad()
    {
    }

    public override void OnDestroyPopup()
    {
        if (icon != null)
        {
            icon.Clear();
            icon.ReleaseObject();
        }

        target = null;

        Transform obj = contents.transform;
        Transform backPanel = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK");
        obj.gameObject.SetActive(false);
        backPanel.gameObject.SetActive(false);

		UIButton btn = contents.transform.Find("BT01_NO").gameObject.GetComponent<UIButton>();
		btn.RemoveInputDelegate(this.btnNoSaleResult);

		btn = contents.transform.Find("BT02_Sale").gameObject.GetComponent<UIButton>();
		btn.RemoveInputDelegate(this.btnSaleResult);
    }

    public void SetTargetUnitInfo(TWUnitInstance target, System.Action onSale = null)
    {
        Transform mRoot = contents.transform;
        Transform backPanel = GameUI.uiModelessPopupUIs.transform.Find("BACK_BLACK");

        // The unit's master name is passed as the format argument of the confirmation text.
        Util.SetLocalize(mRoot, "Text_Name", "SalePopupState_AskSellConfirm", new object[] { target.rsc_master.name });
        mRoot.gameObject.SetActive(true);
        backPanel.gameObject.SetActive(true);

        this.onSale = onSale;

        this.target = target;

        Util.SetLocalize(mRoot, "Text_Money", target.cost.ToString());

        icon = mRoot.Find("HeroFrame/SaleFrame_1").GetComponent<UnitIcon>();
		icon.SetUnit(target);
        icon.SetSize(160, 160);
        // The icon's layer follows the current game state, so the popup draws on the battle UI
        // layer during battle.
        icon.SetLayer(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE ? Game.battleUILayer : Game.modelessLayer);
    }

    /// <summary>
    /// Static, and keyed by id rather than by the instance, so the recursive calls from server
    /// replies don't depend on the popup still being open.
    /// </summary>
    static void SaleToServer(long unitId, System.Action onSale)
    {
        List<long> ids = new List<long>();
        ids.Add(unitId);

		TWUnitInstance unit = UnitManager.GetUnit(unitId);
        // A unit that UnitManager no longer knows ends the sale silently, and onSale is not
        // called.
        if (unit == null) return;

		if(unit.IsExploring())
		{
            // The unit is first removed from its exploring team; the reply re-enters here so the
            // party and sale checks run on the updated state.
            Game.exploreSet.RemoveUserBattleTeamState(unit.id, () =>
            {
                SaleToServer(unitId, onSale);
            });
		}
		else if(unit.IsExistInParty())
		{ 
	        // The current parties are backed up before the unit's id is removed from every party.
	        Game.partySet.backupInitialParty();
	        Game.partySet.removeTargetUuid(unit.id);
	        
			bool aParty = false;
			
	        List<Party> parties = Game.partySet.partyList;
	        // Looks for a party whose rsc_id is 1; finding one allows the main-party refresh
	        // below.
	        foreach(Party party in parties)
	        {
	            if(party.rsc_id - 1 == 0)
				{
					aParty = true; 
					break;
				}
	        }

	    if ( aParty && Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY )
	    {
	        Game.partySet.unitEntry(PartySet.PARTY_TYPE.MAIN, false);
	    }

	        // The whole edited party list is sent; on reply the sale is retried, reaching
	        // TWReqUnitSale once the unit is no longer in a party.
	        TWNetwork.RequestPacket("TWReqPartyListSetting", parties).callback_DealWithResp = (result) =>
	        {
	            SaleToServer(unitId, onSale);
	        };
	    } else {
	    // The list holds only this unit's id.
	    TWNetwork.RequestPacket("TWReqUnitSale", ids).callback_DealWithResp = (result) =>
	    {
	        if(onSale != null) onSale();
	    };
    }
}

void btnSaleResult(ref POINTER_INFO ptr)
{
    if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
    if (target == null) return;

    // Without extra confirmation the sale starts and the popup closes at once, without waiting for
    // the server.
    if (UnitDestroyPopupState.NeedsConfirm(target) == false)
		{
			SaleToServer(target.id, this.onSale);
        Game.PopSubGameState();
    }
    else
    {
            // The destroy popup calls syncPopupClose once the player confirms, which performs the
            // same sale and close as the branch above.
            UnitDestroyPopupState.ShowPopup(target, UnitDestroyPopupState.DestroyType.Sell, target.cost, new System.Action(syncPopupClose));
        }
    }

    void btnNoSaleResult(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
        Game.PopSubGameState();
    }
    
    /// <summary>
    /// Reads target at confirmation time, so it relies on OnDestroyPopup not having cleared it yet.
    /// </summary>
    void syncPopupClose()
    {
        SaleToServer(target.id, this.onSale);
        Game.PopSubGameState();
    }
}
