/*
 * Builds the artifact list screen. The setup hook wires the close button, shows the current honor
 * points, fills a scroll list with one item per artifact type from 1 to 14, and adds one localized
 * tip text item to a second list. Each list item gets gxz as its callback; gxz rewrites the honor
 * point text and updates every item again. While the state is active the honor point UI is kept
 * visible, and teardown hides it and clears the tip list. The close button hands control to
 * GameUI.Instance.CloseArtifactButton instead of popping the state itself.
 */
using GarsaTo;
using JsonFx.Json;
using Jurassic;
using Jurassic.Library;
using ProtoBuf;
using System;
using UnityEngine;

public class ArtifactPopupState : PopupState
{
    private SpriteText honorPointText;
    private UIScrollList artifactList;
    private UIScrollList tipList;
    private TextListItemContainer tipItem;

    public ArtifactPopupState() : base()
    {
    }

    public override void __n4bf5122f344554c53bde2ebb()
    {
        UIButton closeButton = contents.transform.Find("ArtifactUI/Close Button").GetComponent<UIButton>();
        closeButton.SetInputDelegate(new EZInputDelegate(this.OnCloseButton));
        honorPointText = contents.transform.Find("ArtifactUI/03TitleBox/00PointBox/HonorPoint/02Text_Number").GetComponent<SpriteText>();
        honorPointText.Text = TWGoodsTypeInstance.GetTextItemAmount(0, UserStat.MyStat.HonorPoint, 0, 0);
        artifactList = contents.transform.Find("ArtifactUI/ArtifactItemList").GetComponent<UIScrollList>();
        // Clearing the list first lets setup rebuild it from scratch each time the screen opens.
        artifactList.ClearList(true);
        UnityEngine.Object itemPrefab = Game.contents.Load("Prefabs/ListItems/ArtifactListItemContainer", typeof(GameObject));
        // Items are added in type order, so the item for type t sits at list index t - 1, which
        // gxz relies on.
        for (Artifact.ArtifactType type = (Artifact.ArtifactType)1; (int)type <= 14; type++)
        {
            GameObject itemObject = (GameObject)UnityEngine.Object.Instantiate(itemPrefab);
            itemObject.transform.parent = artifactList.transform;
            itemObject.transform.localPosition = new Vector3(0f, 200f, 0f);
            // Each item's GameObject is named after its enum value's name.
            itemObject.name = type.ToString();
            itemObject.SetActive(true);
            ArtifactListItemContainer item = itemObject.GetComponent<ArtifactListItemContainer>();
            item.callback = new ArtifactPopupState.Reflash(this.gxz);
            item.init();
            item.update(type);
            artifactList.AddItem(item);
        }
        tipList = contents.transform.Find("ArtifactUI/05InfoBox/01All/Info_TEXT").GetComponent<UIScrollList>();
        tipList.ClearList(true);
        GameObject tipObject = (GameObject)UnityEngine.Object.Instantiate(Game.contents.Load("Prefabs/ListItems/TextListItemContainer", typeof(GameObject)));
        // The tip item is created and added only when instantiation yields an object. Its width
        // follows the list's viewable width.
        if (tipObject != null)
        {
            tipItem = tipObject.GetComponent<TextListItemContainer>();
            tipItem.Init(LocalizedText.GetText("ArtifactPopupState_TipArtifact", new object[0]), (int)tipList.viewableArea.x, 32f);
            tipList.AddItem(tipObject);
            tipItem.ScanChildren();
            tipItem.UpdateCamera();
            tipList.UpdateCamera();
        }
        // When the tip text fits without scrolling, its y position is reset to 0 so it sits at the
        // list's origin.
        if (!tipList.IsListScroll())
        {
            if (tipItem != null)
            {
                tipItem.transform.localPosition = new Vector3(tipItem.transform.localPosition.x, 0f, tipItem.transform.localPosition.z);
            }
        }
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);
        GameUI.SetVisibleHonorPointUI(true);
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(contents.transform, "ArtifactUI/01Title/01Title/Text", "Common_Artifact", new object[0]);
        Util.SetLocalize(contents.transform, "ArtifactUI/03TitleBox/00PointBox/01Text_Title", "Common_HonorPoint", new object[0]);
    }

    /// <summary>
    /// Repeats the HUD settings from setup, including the honor point UI.
    /// </summary>
    public override void __n4d7b3ef7300acf70c892d832()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE(false);
        GameUI.SetVisibleInfoUI(true, true);
        GameUI.SetVisibleHonorPointUI(true);
    }

    public void gxz()
    {
        // Called back by list items. HonorPoint is reread here so the text shows its current
        // value.
        honorPointText.Text = TWGoodsTypeInstance.GetTextItemAmount(0, UserStat.MyStat.HonorPoint, 0, 0);
        for (Artifact.ArtifactType type = (Artifact.ArtifactType)1; (int)type <= 14; type++)
        {
            // Indexing by type - 1 matches the order used in setup, so this must only run after
            // setup has filled all 14 items.
            UIListItemContainer item = artifactList.GetItem((int)type - 1) as UIListItemContainer;
            (item as ArtifactListItemContainer).update(0);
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
        GameUI.SetVisibleHonorPointUI(false);
        tipList.ClearList(true);
        tipList = null;
    }

    private void OnCloseButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        GameUI.Instance.CloseArtifactButton();
    }

    public delegate void Reflash();
}
