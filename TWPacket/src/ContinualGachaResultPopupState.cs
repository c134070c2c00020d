/*
 * Shows the results of a multi-summon as rows of icons. SetContinualResult copies the results into
 * the popup instance registered for the gacha popup sub state and then pushes that state, so the
 * copy is in place before the popup is shown. The build method clears the icon list and adds each
 * result in order. The OK button, or closing the popup another way, empties the shop manager
 * before popping the state, and OnDestroyPopup clears both the copy and the icons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ContinualGachaResultPopupState : PopupState
{
    UIScrollList _iconList;
    List<TWElementSO> _continualResultList = new List<TWElementSO>();

    public override void __n4bf5122f344554c53bde2ebb()
	{
        base.__n4bf5122f344554c53bde2ebb();

        _iconList = contents.transform.Find("IconList").GetComponent<UIScrollList>();
        _iconList.ClearList( true );

        foreach ( TWElementSO item in _continualResultList )
        {
            _ResultSetting( item );
        }

        UIButton okButton = contents.transform.Find("Button_OK").GetComponent<UIButton>();
        okButton.SetInputDelegate( ClickClose );
	}

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize( contents.transform, "01Title/Text_Title", "Common_SummonResult" , new object[0]);
        Util.SetLocalize( contents.transform, "Button_Text_OK", "Common_Confirm" , new object[0]);
    }

    /// <summary>
    /// Rows hold at most 5 results: a row is created when the list is empty or its last row already
    /// has 5, e.g. 12 results give rows of 5, 5 and 2.
    /// </summary>
    public void _ResultSetting( TWElementSO sCheeze )
    {
        UnityEngine.Object result = Game.contents.Load("Prefabs/ListItems/GachaResultListItemContainer", typeof(GameObject));
        
        if ( _iconList.Count == 0 )
        {

            GameObject item = (GameObject)GameObject.Instantiate( result );
            _iconList.AddItem( item );
        }
        
        GachaResultListItemContainer rc = _iconList.GetItem( _iconList.Count- 1).gameObject.GetComponent<GachaResultListItemContainer>();
        
        if ( rc.ItemCount == 5 )
        {
            GameObject item = (GameObject)GameObject.Instantiate( result );
            _iconList.AddItem( item );
            
            rc = _iconList.GetItem( _iconList.Count- 1).gameObject.GetComponent<GachaResultListItemContainer>();
        }

        rc.Add( sCheeze );
    }

    public void ClickClose( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP ) return;
        
        Game.shopManager.Empty();
        Game.PopSubGameState( false );
    }

    public override void OnClosePopupState()
    {
        // A tap event is built so the close path passes ClickClose's tap check.
        POINTER_INFO ptr = Util.GetPointerInfo( POINTER_INFO.INPUT_EVENT.TAP);
        ClickClose( ref ptr );
    }
    
    public static void SetContinualResult( List<TWElementSO> sCheezeList )
    {
        ContinualGachaResultPopupState sub=  Game.GetSubGSO( Game.SUB_GAME_STATE.SUBSTATE_11_GACHA_POPUP ) as ContinualGachaResultPopupState;
        sub._continualResultList.Clear();
        foreach ( TWElementSO item in sCheezeList )
        {
            sub._continualResultList.Add( item );
        }

        Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_11_GACHA_POPUP );
    }
    
    public override void OnDestroyPopup() 
    {
        base.OnDestroyPopup();

        _continualResultList.Clear();
        _iconList.ClearList( true );
    }
}
