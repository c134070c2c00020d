/*
 * Shows one artifact's details and upgrade controls for the type and refresh callback stored by
 * Show, which writes them onto the shared sub-state instance before pushing it. The setup hook
 * wires the close button. Unless the type is 0, it then caches the text fields, groups the objects
 * shown while an upgrade is possible and those shown at max level, activates the artifact's icon,
 * binds the upgrade button and calls gxq to fill everything in. gxq is also handed to the upgrade
 * confirmation popup so this panel can be redrawn after a level-up. Closing invokes the stored
 * callback before popping the state.
 */
using GarsaTo;
using JsonFx.Json;
using Jurassic;
using Jurassic.Library;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArtifactInfoPopupState : PopupState
{
    private Artifact.ArtifactType artifactType;
    private SpriteText titleText;
    private SpriteText nowText;
    private SpriteText afterText;
    private SpriteText costText;
    private SpriteText maxLevelText;
    private UIButton upgradeButton;
    private ArtifactPopupState.Reflash refreshCallback;
    /// <summary>
    /// Objects visible only while the artifact can still be upgraded; maxLevelObjects holds those
    /// visible at max level. Both lists are filled in setup and emptied in teardown.
    /// </summary>
    private List<GameObject> upgradeObjects;
    private List<GameObject> maxLevelObjects;
    /// <summary>
    /// Icon activated for the last shown artifact, kept so that a different artifact's icon can be
    /// hidden when the popup is reused.
    /// </summary>
    private GameObject shownIcon;

    public ArtifactInfoPopupState() : base()
    {
        this.upgradeObjects = new List<GameObject>();
        this.maxLevelObjects = new List<GameObject>();
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        isEnableMask = true;
        UIButton closeButton = contents.transform.Find("Close_Button").GetComponent<UIButton>();
        closeButton.SetInputDelegate(new EZInputDelegate(this.OnCloseButton));
        // With type 0 the close button still works, but no fields are cached and gxq returns at
        // once, so the panel keeps its prefab contents.
        if (artifactType == 0)
        {
            return;
        }
        titleText = contents.transform.Find("01Title/Text_Title").GetComponent<SpriteText>();
        nowText = contents.transform.Find("03UpgradeInfo/Text_Now").GetComponent<SpriteText>();
        afterText = contents.transform.Find("03UpgradeInfo/Text_After").GetComponent<SpriteText>();
        maxLevelText = contents.transform.Find("03UpgradeInfo/Text_MaxLevel").GetComponent<SpriteText>();
        costText = contents.transform.Find("04Button/Button_Upgrade/Currency/Text_Num").GetComponent<SpriteText>();
        // Clearing first keeps the lists from gaining duplicates if setup runs again without
        // teardown.
        upgradeObjects.Clear();
        upgradeObjects.Add(nowText.gameObject);
        upgradeObjects.Add(afterText.gameObject);
        upgradeObjects.Add(contents.transform.Find("03UpgradeInfo/Icon_Arrow").gameObject);
        upgradeObjects.Add(costText.gameObject);
        upgradeObjects.Add(contents.transform.Find("04Button/Button_Upgrade/Text_Upg").gameObject);
        upgradeObjects.Add(contents.transform.Find("04Button/Button_Upgrade/Currency/00Honor_Icon").gameObject);
        maxLevelObjects.Clear();
        maxLevelObjects.Add(maxLevelText.gameObject);
        maxLevelObjects.Add(contents.transform.Find("04Button/Button_Upgrade/Text_Max").gameObject);
        // Icons are children named by the numeric type value, so type 3 resolves to
        // "02Icon/Icon/3".
        GameObject icon = contents.transform.Find(Util.Concat(new object[] { "02Icon/Icon/", ((int)artifactType).ToString() })).gameObject;
        // The earlier icon is hidden only when it differs, since the same icon is reactivated
        // right after.
        if (shownIcon != null && shownIcon != icon)
        {
            shownIcon.SetActive(false);
        }
        shownIcon = icon;
        icon.SetActive(true);
        SpriteText infoText = contents.transform.Find("02Icon/Text_Info").GetComponent<SpriteText>();
        infoText.Text = Game.artifact.ava(artifactType);
        upgradeButton = contents.transform.Find("04Button/Button_Upgrade").GetComponent<UIButton>();
        upgradeButton.SetInputDelegate(new EZInputDelegate(this.OnUpgradeButton));
        this.gxq();
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "04Button/Button_Upgrade/Text_Upg", "Common_Upgrade", new object[0]);
    }

    public override void __ndbc1b4c900ffe48d575b5da5()
    {
    }

    public override void __n084fed08b978af4d7d196a74()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        upgradeObjects.Clear();
        maxLevelObjects.Clear();
    }

    public void gxq()
    {
        if (artifactType == 0)
        {
            return;
        }
        int level = Game.artifact.GetArtifact(artifactType);
        int cost = Game.artifact.rbr(artifactType);
        // Below level 10, the current and next-level effect texts and the cost elements are shown.
        // At 10 or above, the max-level text replaces them: level 10 yields the Common_Current
        // text, " Lv.10 ", that level's effect text and "(MAX)" on a new line.
        if (level < 10)
        {
            for (int i = 0; i < maxLevelObjects.Count; i++)
            {
                maxLevelObjects[i].SetActive(false);
            }
            for (int i = 0; i < upgradeObjects.Count; i++)
            {
                upgradeObjects[i].SetActive(true);
            }
            titleText.Text = Game.artifact.auz(artifactType);
            nowText.Text = Game.artifact.auz(artifactType, level);
            afterText.Text = Game.artifact.auz(artifactType, level + 1);
        }
        else
        {
            for (int i = 0; i < maxLevelObjects.Count; i++)
            {
                maxLevelObjects[i].SetActive(true);
            }
            for (int i = 0; i < upgradeObjects.Count; i++)
            {
                upgradeObjects[i].SetActive(false);
            }
            maxLevelText.Text = Util.Concat(new object[] { LocalizedText.GetText("Common_Current", new object[0]), " Lv.", level.ToString(), " ", Game.artifact.auz(artifactType, level), "\n(MAX)" });
        }
        // The cost is written in both layouts. Its colour is white when HonorPoint covers it and a
        // muted tint otherwise, so a cost of 500 against 300 honor points is tinted.
        costText.Text = TWGoodsTypeInstance.GetTextItemAmount(0, cost, 0, 0);
        if (UserStat.MyStat.HonorPoint >= cost)
        {
            costText.Color = Color.white;
        }
        else
        {
            costText.Color = new Color(0.784f, 0.717f, 0.65f, 1f);
        }
        // Only a level of exactly 10 disables the upgrade button.
        if (level == 10)
        {
            upgradeButton.controlIsEnabled = false;
        }
        else
        {
            upgradeButton.controlIsEnabled = true;
        }
    }

    public static void Show(Artifact.ArtifactType a, ArtifactPopupState.Reflash b)
    {
        ArtifactInfoPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_INFO_POPUP) as ArtifactInfoPopupState;
        state.artifactType = a;
        state.refreshCallback = b;
        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARTIFACT_INFO_POPUP);
    }

    private void OnCloseButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        // Invoked before the pop, so whoever supplied the callback can refresh before this popup
        // goes away.
        refreshCallback.Invoke();
        Game.PopSubGameState(false);
    }

    private void OnUpgradeButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        int cost = Game.artifact.rbr(artifactType);
        // The shortfall is checked before the confirmation opens. With a cost of 500 and 300 honor
        // points, the notice reports 200.
        if (cost > UserStat.MyStat.HonorPoint)
        {
            String message = String.Format(LocalizedText.GetText("Common_NeedHonorPoint", new object[0]), new object[] { cost - UserStat.MyStat.HonorPoint });
            GameUI.OpenMessagePopup(LocalizedText.GetText("Common_Notice", new object[0]), message, null);
            return;
        }
        // Passing gxq lets the confirmation popup redraw this panel after a successful level-up.
        ArtifactUpgradePopupState.gyc(artifactType, new ArtifactInfoPopupState.Reflash(this.gxq));
    }

    public delegate void Reflash();
}
