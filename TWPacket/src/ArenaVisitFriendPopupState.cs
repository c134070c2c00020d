using UnityEngine;

public class ArenaVisitFriendPopupState : PopupState
{
    private RankerInfo visitFriendRankerInfo;
    private PackedSprite photo;

    /// <summary>
    /// Needs SetFriendData(RankerInfo) to have run first, since visitFriendRankerInfo is read here
    /// without a null check.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        _show = true;

        GameUI.SetActiveGUI_ON_PLAY_STATE( false );
        GameUI.SetVisibleInfoUI( true, true );

        UIDynamicLabel label = Util.GetChild< UIDynamicLabel >( this.contents.transform, "Popup867x378/Text_Question" );
        label.Text = LocalizedText.GetText( "ArenaVisitFriendPopupState_ConfirmVisit", visitFriendRankerInfo.friendData.nickname );

        UIDynamicLabel id_text = Util.GetChild< UIDynamicLabel >( this.contents.transform, "Popup867x378/UserInfo/Text_ID" );
        id_text.Text = visitFriendRankerInfo.friendData.nickname;

        photo = contents.transform.Find( "Popup867x378/UserInfo/Photo" ).GetComponent< PackedSprite >();

        UIButton confirm_button = contents.transform.Find( "Popup867x378/Confirm_Button" ).GetComponent< UIButton >();
        confirm_button.SetInputDelegate( Visit_Friend );

        UIButton cancel_button = contents.transform.Find( "Popup867x378/Cancel_Button" ).GetComponent< UIButton >();
        cancel_button.SetInputDelegate( Exit );

        // This overload only loads the friend's photo. It must come after photo is found above.
        Visit_Friend();

        // Starts the popup animation half a second after opening.
        GameUI.Instance.DelayedAction( () => { Quit_Popup(); }, 0.5f );
    }

    public override void __n9d1e0e2d9459d06523ad13e2()
    {
        Util.SetLocalize(this.contents.transform, "Popup867x378/Text_Title", "ArenaVisitFriendPopupState_VisitVillage", new object[0]);
        Util.SetLocalize(this.contents.transform, "Popup867x378/Cancel_Button/Text_NO", "Common_No", new object[0]);
        Util.SetLocalize(this.contents.transform, "Popup867x378/Confirm_Button/Text_YES", "Common_Yes", new object[0]);
    }

    /// <summary>
    /// Reapplies the same GUI settings that Enter applied.
    /// </summary>
    public override void __nbeead77994cf573341ec17b5()
    {
        GameUI.SetActiveGUI_ON_PLAY_STATE( false );
        GameUI.SetVisibleInfoUI( true, true );
    }

    public override void __n2b4c342f5433ebe591a1da77()
    {
    }

    public override void __ne52d9c508c502347344d8c07()
    {
        UIButton confirm_button = contents.transform.Find( "Popup867x378/Confirm_Button" ).GetComponent< UIButton >();
        confirm_button.RemoveInputDelegate( Visit_Friend );

        UIButton cancel_button = contents.transform.Find( "Popup867x378/Cancel_Button" ).GetComponent< UIButton >();
        cancel_button.RemoveInputDelegate( Exit );
    }

    /// <summary>
    /// Stores the ranker on the shared popup instance before pushing it, so Enter sees the data.
    /// </summary>
    public static void SetFriendData(RankerInfo rankerInfo)
    {  
        Game.twSound.Play( "UI_Button_Click" );

        ArenaVisitFriendPopupState visitFriendPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA_VISIT_FRIEND) as ArenaVisitFriendPopupState;
        visitFriendPopupState.visitFriendRankerInfo = rankerInfo;

        Game.PushSubGameState( Game.SUB_GAME_STATE.SUBSTATE_ARENA_VISIT_FRIEND );
    }
    private void Visit_Friend()
    {
        // An empty picture path leaves the photo unloaded.
        if ( visitFriendRankerInfo.friendData.m_kSocialInfo.m_avatarURL == string.Empty )                                              return;

        if ( photo != null )
        {
            TextureFileManager.LoadImage( photo.transform, photo.transform, visitFriendRankerInfo.friendData.m_kSocialInfo.m_avatarURL, visitFriendRankerInfo.friendData.m_kSocialInfo.m_nPlatformUid.ToString() );
        }
    }

    private void Visit_Friend( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )                                                                                  return;

        // A tap on the player's own entry sends no visit request.
        if ( visitFriendRankerInfo.friendData.id == UserStat.MyStat.Userid )                                                    return;
        TWNetResult netRes = TWNetwork.RequestPacket( "TWReqFriendVisit", visitFriendRankerInfo.friendData.id  );

        Game.twSound.Play( "UI_Button_Choose" );
    }

    /// <summary>
    /// Applies the visited friend's level and friend experience, shows their info, selects the
    /// arena party and clears every sub-state, which also closes this popup.
    /// </summary>
    public void SetFriendData( int userLevel )
    {
        TWSocial.setShowFriendsVillageState = false;

        GameUI.SetActiveToggleVisitFriendMenu();

        visitFriendRankerInfo.friendData.m_nLevel = userLevel;
        visitFriendRankerInfo.friendData.exp = Util.GetFriendsExp(userLevel);

        GameUI.SetFriendUserInfoUI( visitFriendRankerInfo.friendData );

        Game.partySet.SetAttackPartySet( PartySet.PartyType.ARENA );
        Game.ClearSubGameState( false );
    }

    /// <summary>
    /// Pops the popup before playing the click sound.
    /// </summary>
    private void Exit( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )                                                                          return;

        Game.PopSubGameState( false );
        Game.twSound.Play( "UI_Button_Click" );
    }

    private void Quit_Popup()
    {
        contents.transform.Find( "Popup867x378" ).animation.Play( "Popup_Notice_TwoButton" );
    }
}
