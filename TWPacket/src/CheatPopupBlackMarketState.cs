/*
 * Builds a cheat popup that is set up when the state is entered. It wires the cancel button to
 * close, hides the fourteen panels under Popup/CheatObj, and then reveals one panel picked by
 * Game.GameState. Battle state shows the Battle panel with eight buttons labelled from
 * uiTextBattle and routed to OnTapBattle. Play state shows the Village panel with eight buttons
 * labelled from uiTextVillage and routed to OnTapVillage. Other states leave all panels hidden.
 * Tapping cancel pops the sub game state.
 */
using UnityEngine;
using System.Security.Cryptography;
using JsonFx.Json;

public class CheatPopupBlackMarketState : PopupState
{
	/// <summary>
	/// The button text for index i of the Battle panel is uiTextBattle[i], following CheatBattle
	/// order.
	/// </summary>
	string[] uiTextBattle = new string[8] {"Wave Clear","Damage 1","Not Die Hero","Not Die Enemy","Critical","ATK 100Double","Speed 20x","show Awaken All"};
	/// <summary>
	/// The last real entry, BATTLE_SHOW_AWAKEN, has value 7, so a loop to BATTLE_SHOW_AWAKEN + 1
	/// covers the eight labels.
	/// </summary>
	enum CheatBattle
	{
		BATTLE_WAVECLEAR,
		BATTLE_DAMAGE,
		BATTLE_NOT_HERO_DIE,
		BATTLE_NOT_MONSTER_DIE,
		BATTLE_CRITICAL,
		BATTLE_ATKDouble ,
		BATTLE_SPEED100,
		BATTLE_SHOW_AWAKEN,
		BATTLE_COLLECTION
	}
	UIButton[] uiBattle;
	/// <summary>
	/// The Village labels run in CheatVillage order; VILLAGE_RSCTEST is 7, the last index of this
	/// eight-entry array.
	/// </summary>
	string[] uiTextVillage = new string[8]{"PVE",  "PVP", "Battle Log","Open Awaken","Notice Test","BossRaid Day","Review","RSCTest"};
	enum CheatVillage
	{
		VILLAGE_PVE,
		VILLAGE_PVP,
		VILLAGE_BATTLELOG,
		VILLAGE_AWAKEN,
		VILLAGE_NOTICETEST,
		VILLAGE_BOSSRAID,
		VILLAGE_REVIEW,
		VILLAGE_RSCTEST,
		VILLAGE_COLLECTION
	}
	UIButton[] uiVillage;
	string[] uiTextLobbyMain = new string[8] {"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8"};
	/// <summary>
	/// LOBBY_CHEAT6 is 5, so LOBBY_CHEAT6 + 1 bounds a loop at six of the eight lobby labels.
	/// </summary>
	enum CheatLobbyMain
	{
		LOBBY_CHEAT1,
		LOBBY_CHEAT2,
		LOBBY_CHEAT3,
		LOBBY_CHEAT4,
		LOBBY_CHEAT5,
		LOBBY_CHEAT6,
		LOBBY_COLLECTION,
	}
	UIButton[] uiLobbyMain;
	UIButton[] uiBlackMarket;
	UIButton[] uiRelics;
	UIButton[] uiHeroExplore;
	UIButton[] uiBoss;
	UIButton[] uiSummon;
	UIButton[] uiStore;
	UIButton[] uiHeroManage;
	UIButton[] uiAchievements;
	UIButton[] uiWorldMap;
	UIButton[] uiSecretDungeon;
	UIButton[] uiInGame;

	
	public override void OnEnterPopupState()
	{
		// Marks the popup as a sub state; the cancel handler closes it with
		// Game.PopSubGameState(false).
		_isPopupSubState = true;
		UIButton btn_exit = contents.transform.Find ("Popup/01Button_Cancel").GetComponent<UIButton>();
		btn_exit.SetInputDelegate(OnTapClose);
		
		// Each of these Find paths has to exist, or reading .gameObject from the null result
		// throws before any setup finishes.
		GameObject obj0 = contents.transform.Find ("Popup/CheatObj/Battle").gameObject;
		GameObject obj1 = contents.transform.Find ("Popup/CheatObj/Village").gameObject;
		GameObject obj2 = contents.transform.Find ("Popup/CheatObj/LobbyMain").gameObject;
		GameObject obj3 = contents.transform.Find ("Popup/CheatObj/BlackMarket").gameObject;
		GameObject obj4 = contents.transform.Find ("Popup/CheatObj/Relics").gameObject;
		GameObject obj5 = contents.transform.Find ("Popup/CheatObj/HeroExplore").gameObject;
		GameObject obj6 = contents.transform.Find ("Popup/CheatObj/Boss").gameObject;
		GameObject obj7 = contents.transform.Find ("Popup/CheatObj/Summon").gameObject;
		GameObject obj8 = contents.transform.Find ("Popup/CheatObj/Store").gameObject;
		GameObject obj9 = contents.transform.Find ("Popup/CheatObj/HeroManage").gameObject;
		GameObject obj10 = contents.transform.Find ("Popup/CheatObj/Achievements").gameObject;
		GameObject obj11 = contents.transform.Find ("Popup/CheatObj/WorldMap").gameObject;
		GameObject obj12 = contents.transform.Find ("Popup/CheatObj/SecretDungeon").gameObject;
		GameObject obj13 = contents.transform.Find ("Popup/CheatObj/InGame").gameObject;
		
		// All panels start hidden, so after the branch below at most one remains shown.
		obj0.SetActive (false);
		obj1.SetActive (false);
		obj2.SetActive (false);
		obj3.SetActive (false);
		obj4.SetActive (false);
		obj5.SetActive (false);
		obj6.SetActive (false);
		obj7.SetActive (false);
		obj8.SetActive (false);
		obj9.SetActive (false);
		obj10.SetActive (false);
		obj11.SetActive (false);
		obj12.SetActive (false);
		obj13.SetActive (false);
		
		
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE) {
			obj0.SetActive (true);
			// The panel is activated before the lookup because GetComponentsInChildren skips
			// inactive children by default; at least eight buttons must come back.
			uiBattle = obj0.GetComponentsInChildren<UIButton> ();
			// The bound is 7 + 1 = 8, so buttons 0 to 7 get "Wave Clear" through "show Awaken
			// All".
			for(int i = 0 ; i < (int)CheatBattle.BATTLE_SHOW_AWAKEN + 1 ; i++) {
				UIButton btn = uiBattle[i];
				btn.SetInputDelegate(OnTapBattle);
				btn.GetComponentInChildren<SpriteText>().Text = uiTextBattle[i];
			} 
		} else if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY) {
			obj1.SetActive (true);
			uiVillage = obj1.GetComponentsInChildren<UIButton> ();
			// The bound is VILLAGE_RSCTEST + 1 = 8, so buttons 0 to 7 show "PVE" through "RSCTest"
			// and call OnTapVillage.
			for(int i = 0 ; i < (int)CheatVillage.VILLAGE_RSCTEST + 1 ; i++) {
				UIButton btn = uiVillage[i];
				btn.SetInputDelegate(OnTapVillage);
				btn.GetComponentInChildren<SpriteText>().Text = uiTextVillage[i];
			} 
		} else if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY) {
			obj2.SetActive (true);
			uiLobbyMain = obj2.GetComponentsInChildren<UIButton> ();
			SpriteText title = contents.transform.Find ("Popup/00Title_Name").GetComponent<SpriteText> () ;
			title.Text = "Cheat - LobbyMain";
			for(int i = 0 ; i < (int)CheatLobbyMain.LOBBY_CHEAT6 + 1 ; i++) {
				UIButton btn = uiLobbyMain[i];
				btn.SetInputDelegate(OnTapVillage);
				btn.GetComponentInChildren<SpriteText>().Text = uiTextLobbyMain[i];
			} 
		}
	}
	
	public override void OnExitPopupState()
	{
	}
	
	public override void OnUpdatePopupState()
	{
	}
	
	public override void OnLatePopupState()
	{
	}
	
	void OnTapClose(ref POINTER_INFO ptr)
	{
		// The popup closes only on a tap; other pointer events reaching the cancel button are
		// dropped here.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		Game.PopSubGameState (false);
	}
	void OnTapVillage(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		switch (Game.GameState) {
		case Game.GAME_STATE.GAMESTATE_PLAY:
			
			break;
		default:
			break;
		}
	}
	void OnTapBattle(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
	}
}
