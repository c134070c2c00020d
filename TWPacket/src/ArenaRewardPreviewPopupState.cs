using UnityEngine;

/// <summary>
/// Preview of the arena rewards (Popup_ArenaRewardPreview), opened from the arena's reward-preview button. A tap
/// closes it.
/// </summary>
public class ArenaRewardPreviewPopupState : PopupState
{
	public override void __n9d1e0e2d9459d06523ad13e2()
	{
		Util.SetLocalize(contents.transform, "Popup/Text_Title", "ArenaRewardPreviewPopupState_Title", new object[0]);
	}

	public override void __ndbc1b4c900ffe48d575b5da5()
	{
		if (Game.TopSubGameState == Game.SUB_GAME_STATE.SUBSTATE_ARENA_REWARD_PREVIEW_UI && Input.GetMouseButtonUp(0))
		{
			Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA_REWARD_PREVIEW_UI, false);
		}
	}
}
