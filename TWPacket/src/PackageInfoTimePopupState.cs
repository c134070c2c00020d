/*
 * Adds to the package popup a check that hides limitTime once the open package's buy_end_time has
 * passed. It runs on each __n084fed08b978af4d7d196a74 call while the text is active, and from a
 * value-changed delegate on button that the teardown removes.
 */
using UnityEngine;

using GarsaTo;

public partial class PackageInfoTimePopupState : PackageInfoPopupState
{
    SpriteText limitTime;
    UIStateToggleBtn button;

    bool bPause_Packet;

    public PackageInfoTimePopupState()
    {

    }

    public override void __n084fed08b978af4d7d196a74()
    {
        if (limitTime != null)
        {
            if (limitTime.gameObject.activeSelf)
            {
                OnTimeStateCheck();  
            }
        }
    }

    protected override void __nf299791cddd3d6664f667084()
    {
        base.__nf299791cddd3d6664f667084();
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        base.__ne52d9c508c502347344d8c07();

        if (button != null)
        {
            button.RemoveValueChangedDelegate(OnTimeStateCheck);
        }

        button = null;
    }

    /// <summary>
    /// Hides the time-left text once the open package can no longer be bought.
    /// </summary>
    void OnTimeStateCheck()
    {
        PackageInstance inst = PackageMgr.Inst().GetPackageForce(s_openPackageId);
        // A negative difference means the end time lies behind the estimated server time; a
        // missing package leaves the text shown.
        if (inst != null && inst.buy_end_time - TWNetwork.EstimatedCurrentServerTime < 0)
        {
            limitTime.gameObject.SetActive(false);
        }
    }

    void OnTimeStateCheck(IUIObject obj)
    {
        OnTimeStateCheck();
    }
}
