/*
 * Secret-dungeon category on the world map: it opens only once SecretDungeonInfo reports the
 * secret stage open, and otherwise a toast gives the tutorial start level. Opening starts the
 * secret category's map effect through the world-map popup state, while closing and the open
 * effect call that state's normal-category methods.
 */
using UnityEngine;
using GalvaZa.Bridge;

public sealed class UISecretDungeon : UIDungeon
{
	protected override void OpenUI()
	{
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.StartMapEffectOfSecretDungeonCategory(this);
	}

	/// <summary>
	/// When locked, a toast names the level at which the secret dungeon tutorial starts, and false
	/// is returned so the category does not open.
	/// </summary>
	protected override bool CheckOpenable()
	{
		if (this.IsLocked())
		{
			GameUI.ToastPopupMessege(LocalizedText.GetText("Common_LockContensByLevel", new object[]
			{
				TutorialManager.GetStartLevel(TutorialManager.TutorialType.SecretDungeon)
			}), 0);
			return false;
		}
		return true;
	}

	protected override void CloseUI()
	{
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.CloseMapScrollListOfNormalDungeonCategory();
	}

	protected override bool IsLocked()
	{
		// CheckOpenable reads this, so the locked toast shows exactly when SecretStageIsOpen
		// returns false.
		return !SecretDungeonInfo.SecretStageIsOpen();
	}

	protected override void OpenEffect()
	{
		SetNameText();
		WorldMapUIPopupState worldMapUIPopupState = (WorldMapUIPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		worldMapUIPopupState.OpenMapEffectOfNormalDungeonCategory(this);
	}

	protected override void CloseEffect(bool bImmediately)
	{
		UnsetNameText(bImmediately);
	}

	protected override void ResumeNameText()
	{
		// The name-text coroutine runs on this component, so it stops if this GameObject is
		// deactivated or destroyed.
		Coroutine coroutine = base.StartCoroutine(this.ContinueNameText());
	}
}
