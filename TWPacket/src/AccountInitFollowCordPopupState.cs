using UnityEngine;
using System;

public class AccountInitFollowCordPopupState : PopupState
{
    private UITextField _field;

    /// <summary>
    /// Focus, commit and the input button all route to Insert_CordNumber overloads. Cancel pops
    /// this popup.
    /// </summary>
    public override void __n4bf5122f344554c53bde2ebb()
    {
        _show = true;

        _field = contents.transform.Find( "01Input_Cord/Text_Field" ).GetComponent< UITextField >();
        _field.type = TouchScreenKeyboardType.NamePhonePad;
        _field.SetFocusDelegate( Insert_CordNumber );
        _field.SetCommitDelegate( Insert_CordNumber );

        UIButton button = contents.transform.Find( "01Input_Cord/Button/Button_Input" ).GetComponent< UIButton >();
        button.SetInputDelegate( Insert_CordNumber );

        button = contents.transform.Find( "01Input_Cord/Button/Button_Cancel" ).GetComponent< UIButton >();
        button.SetInputDelegate( Exit );
    }

    /// <summary>
    /// Undoes what Enter set. _field is nulled, so this must only run after Enter.
    /// </summary>
    public override void __ne52d9c508c502347344d8c07()
    {
        _field.RemoveFocusDelegate( Insert_CordNumber );
        _field.RemoveCommitDelegate( Insert_CordNumber );
        _field = null;

        UIButton button = contents.transform.Find( "01Input_Cord/Button/Button_Input" ).GetComponent< UIButton >();
        button.RemoveInputDelegate( Insert_CordNumber );

        button = contents.transform.Find( "01Input_Cord/Button/Button_Cancel" ).GetComponent< UIButton >();
        button.RemoveInputDelegate( Exit );
    }

    /// <summary>
    /// Clears whatever text the field holds.
    /// </summary>
    private void Insert_CordNumber()
    {
        int position = 0;
        string _trimed = _field.SetInputText(string.Empty, ref position );
    }

    /// <summary>
    /// Turns the IME on while the field has focus and back to Auto otherwise, then clears the
    /// field.
    /// </summary>
    private void Insert_CordNumber( UITextField field )
    {
        Input.imeCompositionMode = field.GotFocus() ? IMECompositionMode.On : IMECompositionMode.Auto;
        Insert_CordNumber();
    }

    /// <summary>
    /// Empty input does nothing. Otherwise the entry must equal the displayed code exactly (ordinal
    /// and case-sensitive) before the reset request is sent.
    /// </summary>
    private void Insert_CordNumber( IKeyFocusable keybd )
    {
        if ( keybd.Content.Length == 0 )                                                            return;

		string cardNumText = contents.transform.Find( "01Input_Cord/Text_Cord" ).GetComponent< SpriteText >().Text;
		string inputCardNum = keybd.Content.ToString();
        if ( cardNumText.Equals( inputCardNum ) )
        {
            TWNetResult result = TWNetwork.RequestPacket( "TWReqInitializeUser" );
        }
        else
        {
            GameUI.ToastPopupMessegeWithTextID( "txt_initInputWasNotCorrect" );
        }
    }

    /// <summary>
    /// Sends the field's current content through the same check as a keyboard commit.
    /// </summary>
    private void Insert_CordNumber( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )                                              return;

        Insert_CordNumber( (IKeyFocusable)_field );
    }

    private void Exit( ref POINTER_INFO ptr )
    {
        if ( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )                                              return;

        Game.PopSubGameState( false );
    }
}
