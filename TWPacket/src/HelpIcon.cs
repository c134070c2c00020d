/*
 * Hooks the sibling UIButton to OnHelpButton and, when a target label is set, moves the icon just
 * right of that text; a tap plays a click sound and opens help for the chosen menu.
 */
using UnityEngine;

[ExecuteInEditMode()]
public sealed class HelpIcon : MonoBehaviour
{
    public HelpPopupState.MenuIndex menu = HelpPopupState.MenuIndex.All;

    public SpriteText target;
    public float      itemSpace;

    private UIButton _button;

    public void SetHelpIcon()
    {
        this._button = gameObject.GetComponent<UIButton>();
        this._button.SetInputDelegate(OnHelpButton);

        if (target != null)
        {
            target.Start();

            // Label's x plus its bottom-right offset, plus half the button width and the extra
            // gap.
            float             pos_x = target.transform.position.x + target.BottomRight.x + _button.width * 0.5f + itemSpace;
            transform.position = new Vector3(pos_x, transform.position.y, transform.position.z);
        }

    }

    void OnHelpButton(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;

        Game.twSound.SE_Play("UI_Button_Click", false, 1, 1);
        HelpPopupState.OpenHelpUI(menu);
    }
}
