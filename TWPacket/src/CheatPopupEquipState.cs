/*
 * Declares a popup state class derived from PopupState that adds no members.
 */
using UnityEngine;
using System.Security.Cryptography;
using JsonFx.Json;

public class CheatPopupEquipState : PopupState {
	
}
