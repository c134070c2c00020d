/*
 * The arena node on the world map, built on UIDungeon's hooks. It counts as locked until ArenaInfo
 * reports that PvP is open, refuses to open with a toast while locked, and otherwise pushes the
 * arena sub state.
 */
using UnityEngine;

/// <summary>
/// The arena (PvP) entry on the world map. Selecting it opens the arena popup.
/// </summary>
public sealed class UIArenaDungeon : UIDungeon
{
	protected override void OpenUI()
	{
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA);
	}

	protected override bool CheckOpenable()
	{
		if (IsLocked())
		{
			// The toast inserts the level at which the Arena tutorial starts into the lock
			// message.
			GameUI.ToastPopupMessege(LocalizedText.GetText("Common_LockContensByLevel", TutorialManager.GetStartLevel(TutorialManager.TutorialType.Arena)), 0);
			return false;
		}
		return true;
	}

	protected override void CloseUI()
	{
	}

	protected override bool IsLocked()
	{
		return !ArenaInfo.IsOpenPVP();
	}

	protected override void OpenEffect()
	{
		SetNameText();
	}

	protected override void CloseEffect(bool bImmediately)
	{
		UnsetNameText(bImmediately);
	}

	protected override void ResumeNameText()
	{
		Coroutine a = StartCoroutine("ContinueNameText");
	}
}
