/*
 * Declares a popup state that adds no members to PopupState.
 */
using UnityEngine;

public class CheatPopupJewelState : PopupState
{
}
