using UnityEngine;

/// <summary>
/// Shown when the player's arena rank has risen (Popup_ArenaClassUP). A tap closes it.
/// </summary>
public class ArenaClassUPPopupState : PopupState
{
	private int rankIdx;

	/// <summary>
	/// The new rank is stored before the push so the popup shows it when it starts.
	/// </summary>
	public static void OpenByRank(int rankIdx)
	{
		ArenaClassUPPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_ARENA_CLASSUP_INFO_UI) as ArenaClassUPPopupState;
		state.rankIdx = rankIdx;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_CLASSUP_INFO_UI);
	}

	public override void __n4bf5122f344554c53bde2ebb()
	{
		isEnableMask = true;
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Rank", "ArenaClassUPPopupState_Rank" + rankIdx, new object[0]);
	}

	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup867x378/Text_Title", "ArenaClassUPPopupState_ClassUp", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ARENA_CLASSUP_INFO_UI && Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_CLASSUP_INFO_UI, false);
		}
	}
}
