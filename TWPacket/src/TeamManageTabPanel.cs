/*
 * Hosts the team-management tab by driving a PartyPositionTabPanel on the "02Right_Party" child,
 * forwarding open, update, hide and destroy to it. The unit list and selected unit come from the
 * parent popup. Opening the tab also tells that popup to switch its party tab panel.
 */
#define DLC_CHECK

using UnityEngine;

/// <summary>
/// 내팀관리의 기능을 수행합니다.
/// </summary>
public class TeamManageTabPanel : AbstractTabPanel
{
    public PartyPositionTabPanel partyPanel;

    #region Properties
    public UnitScrollList UnitList
    {
        get
        {
            // The parent popup must be a HeroPubUIPopupState: otherwise the cast gives null and
            // reading the list throws.
            HeroPubUIPopupState heroPanel = parentPopup as HeroPubUIPopupState;
            return heroPanel.heroScrollList;
        }
    }

    public TWUnitInstance SelectedUnit
    {
        get
        {
            HeroPubUIPopupState heroPanel = parentPopup as HeroPubUIPopupState;
            return heroPanel.forceUnitInstance;
        }
    }
    #endregion

    #region Methods

    public override void init(PopupState parent)
    {
        base.init(parent);

        // Reuses the panel component if the object already has one and adds it otherwise, so a
        // single PartyPositionTabPanel is initialised with this tab as its parent.
        if (transform.Find("02Right_Party").GetComponent<PartyPositionTabPanel>() == null)
        {
            partyPanel = transform.Find("02Right_Party").gameObject.AddComponent<PartyPositionTabPanel>();
        }
        else
        {
            partyPanel = transform.Find("02Right_Party").GetComponent<PartyPositionTabPanel>();
        }
        
        partyPanel.init(this);
    }

    public override void SetUIText()
    {
        Util.SetLocalize(transform, "02Right_Party/PartyDeck/01Title_Party/Party_Text_Frame/Party_Text_PART", "TeamManageTabPanel_LeaderHeros", new object[0]);
    }

    public override void open()
    {
        base.open();

        partyPanel.open();
        Util.SetLocalize(transform, "02Right_Party/01PartyPage/Center/Text", "TeamManageTabPanel_Formation", new object[0]);
        (parentPopup as HeroPubUIPopupState).ChangePartyTabPanel(0, 1);
    }

    public override void update()
    {
        partyPanel.update();
    }

    public override void hide()
    {
        // The child panel is hidden before the base hide, and destroy follows the same child-first
        // order.
        partyPanel.hide();

        base.hide();
    }

    public override void destroy()
    {
        partyPanel.destroy();

        base.destroy();
    }
    #endregion
}
