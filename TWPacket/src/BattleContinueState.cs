/*
 * Shows the retry prompt during a battle. The setup hook binds the cancel and confirm buttons by
 * method name through GameUI.SetMethodUIControls, to "BattleContinueCancelButton" and
 * "BattleContinueConfirmButton". The localization hook fills the title, question, cost and crystal
 * texts and the button labels.
 */
using GarsaTo;
using JsonFx.Json;
using Jurassic;
using Jurassic.Library;
using ProtoBuf;
using UnityEngine;

public class BattleContinueState : PopupState
{
    public BattleContinueState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        GameObject cancelObject = contents.transform.Find("Cancel_Button").gameObject;
        UIButton cancelButton = cancelObject.GetComponent<UIButton>();
        IUIObject cancelControl = cancelButton;
        GameUI.SetMethodUIControls(cancelControl, "BattleContinueCancelButton");
        GameObject confirmObject = contents.transform.Find("Confirm_Button").gameObject;
        UIButton confirmButton = confirmObject.GetComponent<UIButton>();
        IUIObject confirmControl = confirmButton;
        GameUI.SetMethodUIControls(confirmControl, "BattleContinueConfirmButton");
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "Text_Title", "BattleContinueState_DoingRetry", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Question", "BattleContinueState_AskRetry", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Sale", "BattleContinueState_IfRetry", new object[0]);
        Util.SetLocalize(contents.transform, "Text_Consume", "BattleContinueState_UseOne", new object[0]);
        Util.SetLocalize(contents.transform, "Text_TotalText", "BattleContinueState_HaveCrystal", new object[0]);
        // The player's crystal total is passed as the format argument and is read at the moment
        // this hook runs.
        Util.SetLocalize(contents.transform, "Text_TotalCrystal", "BattleContinueState_HaveCrystal2", new object[] { UserStat.MyStat.Crystal });
        Util.SetLocalize(contents.transform, "Text_Yes", "Common_Confirm", new object[0]);
        Util.SetLocalize(contents.transform, "Text_No", "Common_Cancel", new object[0]);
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
}
