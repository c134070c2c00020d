/// <summary>
/// Shortcut side icon that opens the world map focused on the secret dungeon entry. A click that
/// passes the usual guards sets isSecretDungeonShortCut, pushes the world map sub state, and
/// centers the map scroll on the secret dungeon component. When no friend list or secret stage list
/// refresh is pending, the flag is cleared at once and the dungeon is selected, unless a tutorial
/// is playing.
/// </summary>
public sealed class SecretDungeonSideIcon : UnityEngine.MonoBehaviour, ISideIcon
{
	private IconType type;
	public void UpdateState()
	{
		this.type = IconType.SecretDungeon;
		UIButton component = base.transform.Find("Button").GetComponent<UIButton>();
		component.SetInputDelegate(new EZInputDelegate(this.OnButtonClicked));
	}
	public void OnButtonClicked(ref POINTER_INFO info)
	{
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			return;
		}
		if (TutorialManager.IsTutorialPlaying)
		{
			return;
		}
		if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EVENT_DUNGEON) || Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_KINGS_AWAKEN))
		{
			return;
		}
		Game.twSound.SE_Play("UI_Button_Choose", false, 1f, 1f);
		// Set before the world map state is pushed.
		GeneralData.GetGeneralData().isSecretDungeonShortCut = true;
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI);
		UISecretDungeon component = UIDungeon.GetGameObject(GarsaTo.Dungeon.DUNGEON_CATEGORY.SecretDungeon, 0).GetComponent<UISecretDungeon>();
		if (component != null)
		{
			WorldMapUIPopupState worldMapUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
			if (worldMapUIPopupState != null)
			{
				worldMapUIPopupState.SetFocusCenterScroll(component);
			}
			if (!UserStat.MyStat.NeedRefreshFriendList && !UserStat.MyStat.NeedRefreshSecretStageList)
			{
				GeneralData.GetGeneralData().isSecretDungeonShortCut = false;
				if (!TutorialManager.IsTutorialPlaying)
				{
					worldMapUIPopupState.m_uiScretDungeon.Select();
				}
			}
		}
		// Popups close whether or not the secret dungeon component was found.
		VillageSideIconManager.Instance.CloseAllPopups();
	}
}
