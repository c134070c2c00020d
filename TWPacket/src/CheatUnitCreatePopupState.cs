/*
 * Defines a popup state that adds nothing beyond a base-calling constructor.
 */
using UnityEngine;

public class	CheatUnitCreatePopupState : PopupState
{
	// behaviour
	public CheatUnitCreatePopupState()
		: base()
	{

	}
}
