/*
 * Declares a popup state derived from PopupState that adds no members of its own.
 */
using UnityEngine;

public class CheatPVEUIPopupState : PopupState {

}
