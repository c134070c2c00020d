/*
 * Asks the player to confirm an artifact upgrade for the type and refresh callback stored by gyc,
 * which writes them onto the shared sub-state instance before pushing it. The setup hook shows the
 * artifact name with the next level, the player's honor points and the cost, and binds the cancel
 * and confirm buttons. Confirming rechecks the cost, sends a level-up request whose response
 * handler is OnLevelupResult, and pops the popup without waiting for the reply. On a successful
 * reply, the stored callback runs and the level-up announcement is pushed.
 */
using GarsaTo;
using System;
using UnityEngine;

public class ArtifactUpgradePopupState : PopupState
{
    private Artifact.ArtifactType artifactType;
    private ArtifactInfoPopupState.Reflash refreshCallback;

    public ArtifactUpgradePopupState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        isEnableMask = true;
        if (artifactType == 0)
        {
            return;
        }
        int level = Game.artifact.GetArtifact(artifactType);
        int cost = Game.artifact.rbr(artifactType);
        SpriteText productText = contents.transform.Find("Popup/Text_Product").GetComponent<SpriteText>();
        // The product line names the level being bought, so an artifact at level 4 reads as level
        // 5.
        productText.Text = LocalizedText.GetText("ArtifactUpgradePopupState_ArtifactUpgrade", new object[] { Game.artifact.auz(artifactType), level + 1 });
        SpriteText totalText = contents.transform.Find("Popup/Total_Point/Text_Buy").GetComponent<SpriteText>();
        totalText.Text = TWGoodsTypeInstance.GetTextItemAmount(0, UserStat.MyStat.HonorPoint, 0, 0);
        SpriteText priceText = contents.transform.Find("Popup/Price_Point/Text_Buy").GetComponent<SpriteText>();
        priceText.Text = TWGoodsTypeInstance.GetTextItemAmount(0, cost, 0, 0);
        UIButton noButton = contents.transform.Find("Popup/BT01_No").GetComponent<UIButton>();
        noButton.SetInputDelegate(new EZInputDelegate(this.OnCancelButton));
        UIButton yesButton = contents.transform.Find("Popup/BT01_Yes").GetComponent<UIButton>();
        yesButton.SetInputDelegate(new EZInputDelegate(OnConfirmButton));
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Popup/BT01_No/Text_NO", "Common_Cancel", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/BT01_Yes/Text_YES", "Common_Upgrade", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/Total_Point/Text_Sale", "Common_HavePoint", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/Price_Point/Text_Sale", "Common_PurchasingCost", new object[0]);
        Util.SetLocalize(contents.transform, "Popup/Text_Title", "Common_Upgrade", new object[0]);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
    }

    public static void gyc(Artifact.ArtifactType a, ArtifactInfoPopupState.Reflash b)
    {
        ArtifactUpgradePopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_UPGRADE_POPUP) as ArtifactUpgradePopupState;
        state.artifactType = a;
        state.refreshCallback = b;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_UPGRADE_POPUP);
    }

    private void OnCancelButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        Game.PopSubGameState(false);
    }

    private void OnConfirmButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Type 0 sends nothing and leaves the popup open.
        if (artifactType == 0)
        {
            return;
        }
        TWNetResult.SuccessCallbackMethod callback = new TWNetResult.SuccessCallbackMethod(this.OnLevelupResult);
        int cost = Game.artifact.rbr(artifactType);
        // The cost is checked again on confirm. A shortfall, such as a cost of 500 with 300
        // points, shows a notice of 200 and keeps the popup open.
        if (cost > UserStat.MyStat.HonorPoint)
        {
            String message = String.Format(LocalizedText.GetText("ArtifactUpgradePopupState_NeedHornorPoint", new object[0]), new object[] { cost - UserStat.MyStat.HonorPoint });
            GameUI.OpenMessagePopup(LocalizedText.GetText("Common_Notice", new object[0]), message, null);
            return;
        }
        // The handler is attached to the request object returned by RequestPacket. The pop follows
        // at once and does not wait for the response.
        TWNetwork.RequestPacket("TWReqArtifactLevelup", new object[] { (int)artifactType }).callback_DealWithResp = callback;
        Game.PopSubGameState(false);
    }

    private void OnLevelupResult(TWNetResult result)
    {
        // A failed reply does nothing here: there is no refresh and no announcement.
        if (result.ReceivedPacketSucceeded)
        {
            refreshCallback.Invoke();
            // The level reached is then announced.
            ArtifactLevelUpPopupState.gxt(artifactType);
        }
    }
}
