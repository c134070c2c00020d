/*
 * Builds a cheat popup from UIButtons that already exist in the popup prefab; it creates no
 * buttons of its own. The setup override first wires the cancel button to Game.PopSubGameState. It
 * then hides every container under Popup/CheatObj. In the battle state it shows the Battle
 * container and labels its buttons; in the play state it shows the LobbyMain container, retitles
 * the popup and labels those buttons. In any other state every container stays hidden. All button
 * taps go to handlers that filter for taps only.
 */
using UnityEngine;

public class CheatPopupHeroExploreState : PopupState
{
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

	/// <summary>
	/// MAX is 6 here, so the play-state loop labels only six buttons and reads only the first six
	/// entries of m_lobbyMainArray.
	/// </summary>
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
	/// Each label array is read by index inside a setup loop, so entry i becomes the caption of the
	/// i-th UIButton found in the shown container.
	/// </summary>
	string[] m_villageArray = new string[8]	{ "Wave Clear", "Damage 1", "Not Die Hero", "Not Die Enemy", "Critical", "ATK 100Double", "Speed 20x", "show Awaken All" };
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
		// Every Find below is a path relative to contents; if a path is missing, Find returns null
		// and the following .gameObject access throws, ending setup.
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
		
		// Every container is hidden first so that only the one chosen for the current GameState is
		// visible afterwards.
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
			// GetComponentsInChildren skips inactive objects by default, so the container is
			// activated first; the fixed loop of 8 then needs at least eight active UIButtons
			// under Battle or it throws IndexOutOfRangeException.
			m_Battle = Battle.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < 8; i++)
			{
				UIButton tempbutton = m_Battle[i]; // Get array button.
				tempbutton.SetInputDelegate (BattleMenuButtonDelegate);
				// Battle buttons take their captions from m_villageArray, so button 0 reads "Wave
				// Clear" and button 7 reads "show Awaken All".
				tempbutton.GetComponentInChildren<SpriteText>().Text = m_villageArray[i];
			}
		}
		else if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY){
			LobbyMain.SetActive(true);
			m_LobbyMain = LobbyMain.GetComponentsInChildren<UIButton> ();
			SpriteText Name = myPopupTransform.Find ("Popup/00Title_Name").GetComponent<SpriteText> ();
			Name.Text = "Cheat - LobbyMain";
			for (int i = 0; i < (int)CheatLobbyMain.MAX; i++)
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
		// Other pointer events return early, so only a completed tap pops the state.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}

	void VillageMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}

	void BattleMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}


}
