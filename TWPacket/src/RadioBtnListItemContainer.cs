/*
 * Wraps one radio button in a list row. Init finds the button under BtnRadio on the first call,
 * sets its text and value, stores obj as Data and joins parent's group when these are given. A
 * null delegate leaves the button disabled, so it shows its state but takes no input.
 */
using UnityEngine;

public class RadioBtnListItemContainer : UIListItemContainer
{
    readonly string _radioBtnPath = "BtnRadio";
    UIRadioBtn _radioBtn;

    public void Init(string text, bool active, EZInputDelegate del = null, GameObject parent = null, object obj = null)
    {
        if (_radioBtn == null)
        {
            _radioBtn = (UIRadioBtn)GetElement(_radioBtnPath);
        }

        _radioBtn.Text = text;
        _radioBtn.Value = active;
        // A null obj keeps whatever Data an earlier Init stored.
        if (obj != null)
            _radioBtn.Data = obj;

        if (del != null)
        {
            _radioBtn.SetInputDelegate(del);
            _radioBtn.controlIsEnabled = true;
        }
        else
        {
            _radioBtn.controlIsEnabled = false;
        }
        
        if ( parent != null )
        {
            _radioBtn.SetGroup(parent);
        }
    }

    public UIRadioBtn GetRadioBtn()
    {
        return _radioBtn;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _radioBtn = null;
    }
}
