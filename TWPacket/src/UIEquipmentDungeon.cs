/*
 * World map button for the equipment farming dungeon. It stays locked until EquipmentDungeonInfo
 * reports it released, and it shows the EFarmingP count on its title. On selection it pushes the
 * equipment list sub-state and opens its popup only after the TWReqFarmingEquipmentState request
 * succeeds.
 */
using UnityEngine;
using GarsaTo;

public sealed class UIEquipmentDungeon : UIDungeon
{
	public UIEquipmentDungeon()
	{
	}
	
	protected override void OpenUI()
	{
		Battle.PlayBGM( BattleInfo.WORLDMAP2 );

		// Fetched before the push and captured by the callback, which opens it once the response
		// arrives.
		EquipmentDungeonPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI) as EquipmentDungeonPopupState;

		// Pushed before the request returns, so a failed response pops it again.
		Game.PushSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI);
		TWNetwork.RequestPacket("TWReqFarmingEquipmentState").callback_DealWithResp = delegate ( TWNetResult result )
		{
			if(result.ReceivedPacketSucceeded)
			{
				state.Open();
			}
			else
			{
				Game.PopSubGameState(Game.SUB_GAME_STATE.SUBSTATE_EQUIPMENT_DUNGEON_LIST_UI);
			}
		};
	}
	
	public override void Init( Dungeon dungeon )
	{
		base.Init ( dungeon );
		UpdateEquipDungeonKey();
	}
	
	public	void	UpdateEquipDungeonKey()
	{
		Transform key = Util.GetChild<Transform>( transform, "Title/Title/EnergyGroup" );
		if( key != null )
		{
			int	energy = 0;
			energy = UserStat.MyStat.EFarmingP;

			// Shown only when unlocked and above zero; a count of 3 reads x3.
			if( IsLocked() == false && energy > 0 )
			{
				key.gameObject.SetActive(true);
				Util.SetLocalize(key, "Text", "x"+energy.ToString());
			}
			else
			{
				key.gameObject.SetActive(false);
			}	
		}	
	}
	
	protected override void	CloseUI()
	{
	}

	protected override bool	CheckOpenable()
	{
		if( IsLocked() == true )
		{
			// The toast names the start level of this dungeon's tutorial.
			GameUI.ToastPopupMessege( LocalizedText.GetText("Common_LockContensByLevel",TutorialManager.GetStartLevel(TutorialManager.TutorialType.EquipmentDungeon)) , 0 );
			return false;
		}
		return true;
	}

	protected override bool	IsLocked()
	{
		return !EquipmentDungeonInfo.IsReleased();
	}	
	
	// ダンジョンが選択された時の演出
	protected override void	OpenEffect()
	{
		SetNameText();
		{
			WorldMapUIPopupState state = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_WORLDMAP_UI) as WorldMapUIPopupState;
			state.PopupPartyParts(this as UIDungeon);
		}
	}

	protected override void CloseEffect( bool bImmediately )
	{
		UnsetNameText(bImmediately);
	}

	protected override void ResumeNameText()
	{
		// Starts the base's ContinueNameText by name so the title loop resumes once the name text
		// is enabled.
		Coroutine a = StartCoroutine( "ContinueNameText" );
	}
}
