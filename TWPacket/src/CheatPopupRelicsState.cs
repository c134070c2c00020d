/*
 * Configures a cheat popup from UIButtons already present in the prefab. The setup override wires
 * cancel to Game.PopSubGameState and hides every container under Popup/CheatObj. In the battle
 * state it shows the Battle container and captions eight of its buttons from m_inGameArray, wiring
 * them to InGameMenuButtonDelegate. In the play state it shows the Village container and captions
 * eight buttons from m_battleArray, wiring them to VillageMenuButtonDelegate. Each handler returns
 * early on anything but a tap.
 */
using UnityEngine;

public class CheatPopupRelicsState : PopupState {
	
	#region Enum

	
	enum CheatVillage
	{
		AllClear,
		DamageUP,
		PlayerDieCancle,
		MonsterDieCancle,
		Critical,
		ATK100Double,
		Speed20,
		showAwakenAll,
		MAX,
	};
	
	enum CheatBattle
	{
		PVE,
		PVP,
		BattleLog,
		OpenAwaken,
		NoticeTest,
		BossRaidDay,
		Review,
		RSCTest,
		MAX,
	};
	
	enum CheatLobbyMain
	{
		cheat1,
		cheat2,
		cheat3,
		cheat4,
		cheat5,
		cheat6,
		MAX,
	};
	#endregion
	
	/// <summary>
	/// These are the captions for the battle-state buttons, read by index 0 to 7, so the array must
	/// hold at least eight entries.
	/// </summary>
	string[] m_inGameArray = new string[8]	{ "Wave Clear", "Damage 1", "Not Die Hero", "Not Die Enemy", "Critical", "ATK 100Double", "Speed 20x", "show Awaken All" };
	/// <summary>
	/// These are the captions for the play-state Village buttons, also read by index 0 to 7.
	/// </summary>
	string[] m_battleArray = new string[8]	{ "PVE", "PVP", "Battle Log", "Open Awaken", "Notice Test", "BossRaid Day", "Review", "RSCTest" };
	string[] m_lobbyMainArray = new string[8]{ "cheat1", "cheat2", "cheat3", "cheat4", "cheat5", "cheat6", "cheat7", "cheat8" };
	
	UIButton[] m_Village;
	UIButton[] m_Battle;
	UIButton[] m_StageSelect;
	UIButton[] m_WorldMap;
	UIButton[] m_Relics;
	UIButton[] m_Explore;
	UIButton[] m_Boss;
	UIButton[] m_Summon;
	UIButton[] m_BlackMarket;
	UIButton[] m_LobbyMain;
	UIButton[] m_HeroManage;
	UIButton[] m_Achievements;
	UIButton[] m_SecretDungeon;
	UIButton[] m_InGame;
	
	public override void __n4bf5122f344554c53bde2ebb()
	{
		// Call parent class's method
		base.__n4bf5122f344554c53bde2ebb();
		Transform myPopupTransform = contents.transform;
		
		UIButton Cancel = myPopupTransform.Find ("Popup/01Button_Cancel").GetComponent<UIButton>();
		Cancel.SetInputDelegate (BackButtonDelegate);
		GameObject Battle = myPopupTransform.Find ("Popup/CheatObj/Battle").gameObject;
		GameObject Village = myPopupTransform.Find ("Popup/CheatObj/Village").gameObject;
		GameObject LobbyMain = myPopupTransform.Find ("Popup/CheatObj/LobbyMain").gameObject;
		GameObject BlackMarket = myPopupTransform.Find ("Popup/CheatObj/BlackMarket").gameObject;
		GameObject Relics = myPopupTransform.Find ("Popup/CheatObj/Relics").gameObject;
		GameObject Explore = myPopupTransform.Find ("Popup/CheatObj/HeroExplore").gameObject;
		GameObject Boss = myPopupTransform.Find ("Popup/CheatObj/Boss").gameObject;
		GameObject Summon = myPopupTransform.Find ("Popup/CheatObj/Summon").gameObject;
		GameObject Store = myPopupTransform.Find ("Popup/CheatObj/Store").gameObject;
		GameObject HeroManage = myPopupTransform.Find ("Popup/CheatObj/HeroManage").gameObject;
		GameObject Achieve = myPopupTransform.Find ("Popup/CheatObj/Achievements").gameObject;
		GameObject WorldMap = myPopupTransform.Find ("Popup/CheatObj/WorldMap").gameObject;
		GameObject SecretDungeon = myPopupTransform.Find ("Popup/CheatObj/SecretDungeon").gameObject;
		GameObject InGame = myPopupTransform.Find ("Popup/CheatObj/InGame").gameObject;
		
		// Everything is hidden first so that only the container chosen below is visible.
		Battle.SetActive (false);
		Village.SetActive (false);
		LobbyMain.SetActive (false);
		BlackMarket.SetActive (false);
		Relics.SetActive (false);
		Explore.SetActive (false);
		Boss.SetActive (false);
		Summon.SetActive (false);
		Store.SetActive (false);
		HeroManage.SetActive (false);
		Achieve.SetActive (false);
		WorldMap.SetActive (false);
		SecretDungeon.SetActive (false);
		InGame.SetActive (false);
		
		if(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
		{
			Battle.SetActive(true);
			// Battle is activated before collecting because inactive children are skipped by
			// default; it must hold at least eight active UIButtons or the loop throws
			// IndexOutOfRangeException.
			m_Battle = Battle.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < 8; i++)
			{
				UIButton tempbutton = m_Battle[i]; // Get array button.
				tempbutton.SetInputDelegate (InGameMenuButtonDelegate);
				tempbutton.GetComponentInChildren<SpriteText>().Text = m_inGameArray[i];
				

			}
		}
		else if(Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY){
			
			Village.SetActive(true);
			// Same pattern for the Village container: activate, collect, then caption eight
			// buttons, so button 0 reads "PVE" and button 7 reads "RSCTest".
			m_Village = Village.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < 8; i++)
			{
				UIButton button = m_Village[i]; // Get array button.
				button.SetInputDelegate (VillageMenuButtonDelegate);
				button.GetComponentInChildren<SpriteText>().Text = m_battleArray[i];
			}
			
		}
		else if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY){
			LobbyMain.SetActive(true);
			m_LobbyMain = LobbyMain.GetComponentsInChildren<UIButton> ();
			SpriteText Name = myPopupTransform.Find ("Popup/00Title_Name").GetComponent<SpriteText> ();
			Name.Text = "Cheat - LobbyMain";
			for (int i = 0; i < 6; i++)
			{
				UIButton tempbutton = m_LobbyMain[i]; // Get array button.
				tempbutton.SetInputDelegate (VillageMenuButtonDelegate);
				tempbutton.GetComponentInChildren<SpriteText>().Text = m_lobbyMainArray[i];
			}
		}
		

	}
	
	public void Show()
	{
		
	}
	
	public void Show(PopupState previous)
	{
		
	}
	
	public void Hide()
	{
		
	}
	
	void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		// Only a tap pops the sub game state; press, release and other events return early.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}
	
	void VillageMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		// Each menu handler returns early for every event except a tap.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}
	
	void InGameMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}
	

}
