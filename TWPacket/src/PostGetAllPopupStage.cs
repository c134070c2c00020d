/*
 * Shows up to fourteen goods totals as a centred row of icons that pop in one after another; an OK
 * tap closes the popup. OnEnterPopupState turns each positive total into a GotPostItem wrapper
 * through AddItemIcon, then positions and animates the row. OnExitPopupState resets the totals,
 * destroys the wrappers and hides the contents.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// The caller fills the totals before the popup is entered. Totals of zero or less get no icon, and
/// every total is zeroed on exit.
/// </summary>
public class PostGetAllPopupStage : PopupState
{
    /// <summary>
    /// 받아올 재화.
    /// </summary>
    public int totalCash;

    public int totalGold;

    public int totalHeart;

    public int totalHonor;

    public int totalTitan;

    public int totalTonic;

    public int totalUltimatePortion;

    public int totalWorldEnergy;

    public int totalScroll;

    public int totalCrystal;

    public int totalDiamond;

    public int totalBattlePoint;

    public int totalJFarmingP;

    public int totalEFarmingP;

    /// <summary>
    /// Only AddItemIcon adds to this list, during entry, and exit empties it. Between the two, it
    /// holds exactly the wrappers on screen.
    /// </summary>
    private List<GameObject> icons = new List<GameObject>();

    public override void OnEnterPopupState()
    {
        isEnableMask = true;

        // The order of these calls is the left-to-right order of the icons.
        AddItemIcon(TWGoodsType.Type.GOLD, totalGold);
        AddItemIcon(TWGoodsType.Type.CASH, totalCash);
        AddItemIcon(TWGoodsType.Type.ULTIMATE_PORTION, totalUltimatePortion);
        AddItemIcon(TWGoodsType.Type.HEART, totalHeart);
        AddItemIcon(TWGoodsType.Type.TITAN, totalTitan);
        AddItemIcon(TWGoodsType.Type.TONIC, totalTonic);
        AddItemIcon(TWGoodsType.Type.HONOR, totalHonor);
        AddItemIcon(TWGoodsType.Type.WORLD_ENERGY, totalWorldEnergy);
        AddItemIcon(TWGoodsType.Type.SCROLL, totalScroll);
        AddItemIcon(TWGoodsType.Type.CRYSTAL, totalCrystal);
        AddItemIcon(TWGoodsType.Type.DIA, totalDiamond);
        AddItemIcon(TWGoodsType.Type.BATTLE_POINT, totalBattlePoint);
        AddItemIcon(TWGoodsType.Type.J_FARMING_POINT, totalJFarmingP);
        AddItemIcon(TWGoodsType.Type.E_FARMING_POINT, totalEFarmingP);

        // The distance between icon centres, in the local units of the popup's Frame.
        float itemInterval = 180.0f;
        // Centres the row on x = 0. For example, with 3 icons: 90 - 180*3*0.5 = -180, so they sit
        // at -180, 0 and 180.
        float startX = itemInterval * 0.5f - itemInterval * icons.Count * 0.5f;
        for (int i = 0; i < icons.Count; ++i)
        {
            // 아이콘마다 등장 지연 시간을 준다.
            float z = i / 3f;
            GameObject icon = icons[i];
            Vector3 p = icon.transform.localPosition;
            // Only x changes here. y and z stay at the zero that AddItemIcon set.
            p.x = startX + itemInterval * i;
            icon.transform.localPosition = p;

            // ScaleFrom grows the icon from zero scale to its current scale over 0.5 seconds.
            // easeoutback makes it overshoot slightly before it settles.
            Hashtable item = iTween.Hash("scale", Vector3.zero, "time", 0.5f, "delay", z, "easetype", "easeoutback");
            iTween.ScaleFrom(icon, item);
        }

        // 등록
        UIButton okBtn = contents.transform.Find("Button_OK").GetComponent<UIButton>();
        okBtn.SetInputDelegate(OnPostGoodsPopupGetOKClick);
    }

    public override void SetLocalizingStaticLabels()
    {
        Util.SetLocalize(contents.transform, "01Title/Text_Title", "Common_Notice", new object[0]);
        Util.SetLocalize(contents.transform, "InfoText/Text_Really", "PostGetAllPopupStage_ReceiveAllMsg", new object[0]);
        Util.SetLocalize(contents.transform, "Button_Text_OK", "Common_Confirm", new object[0]);
    }

    /// <summary>
    /// No per-frame work is needed, because iTween drives the entry animations, not this state.
    /// </summary>
    public override void OnUpdatePopupState()
    {      
    }

    public override void OnLatePopupState()
    {       
    }

    public override void OnExitPopupState()
    {
        totalTitan = 0;
        totalGold = 0;
        totalTonic = 0;

        totalHeart = 0;
        totalCash = 0;

        totalUltimatePortion = 0;
        totalHonor = 0;
        totalWorldEnergy = 0;
        totalScroll = 0;
        totalCrystal = 0;
        totalDiamond = 0;
        totalBattlePoint = 0;
        totalJFarmingP = 0;
        totalEFarmingP = 0;

        // The icons are destroyed and the list cleared so the next opening starts with an empty
        // row.
        foreach (GameObject icon in icons)
        {
            UnityEngine.Object.Destroy(icon);
        }

        icons.Clear();

        // Hides the popup root without destroying it, so it can be shown again on the next
        // opening.
        contents.SetActive(false);
    }

    private void AddItemIcon(TWGoodsType.Type goodsType, int count)
    {
        // A total of zero or less returns before anything is created. If all fourteen totals are
        // like that, the row is empty and the positioning loop does nothing.
        if (count <= 0)
        {
            return;
        }

        GameObject itemObj = TWGoodsTypeInstance.CreateGoodsIcon(goodsType, TWGoodsTypeInstance.ITEM_UISIZE_TYPE.ITEM_SIZE_SMALL);
        // The wrapper prefab is loaded and instantiated on every call, giving one copy per icon.
        GameObject asset = (GameObject)Game.contents.Load("Prefabs/GotPostItem", typeof(GameObject));
        GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;
        // The wrapper is parented to the popup's Frame at the origin. OnEnterPopupState then sets
        // its x.
        obj.transform.parent = contents.transform.Find("Frame");
        obj.transform.localPosition = Vector3.zero;

        itemObj.transform.parent = obj.transform.Find("Frame");
        // The goods icon sits inside the wrapper's own Frame, offset to z = -1 from that Frame's
        // origin.
        itemObj.transform.localPosition = new Vector3(0, 0, -1.0f);

        // The first SpriteText in the wrapper becomes the count label. It shows the plain decimal
        // number without grouping, so 1500 appears as "1500".
        SpriteText spriteLabel = obj.GetComponentInChildren<SpriteText>();
        spriteLabel.Text = count.ToString();

        icons.Add(obj);
    }

    private void OnPostGoodsPopupGetOKClick(ref POINTER_INFO ptr)
    {
        // Only a tap closes the popup. Other pointer events are ignored.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }

        Game.PopSubGameState(immediately: false);
    }
}
