/*
 * Builds a cheat popup whose play-state view is the Collection panel. On entry it wires cancel,
 * hides all fifteen panels under Popup/CheatObj, and then activates one of them by Game.GameState.
 * Battle state shows the Battle panel with eight labelled buttons routed to OnTapBattle. Play
 * state shows the Collection panel, sets the title to "Cheat - Collection", labels six buttons
 * from uiTextAll, and routes them to OnTapCollection. Any other state leaves every panel hidden,
 * and a tap on cancel pops the sub game state.
 */
using UnityEngine;
using System.Security.Cryptography;
using JsonFx.Json;

public class CheatPopupCollectionState : PopupState
{
	/// <summary>
	/// Battle panel labels; button i gets uiTextBattle[i], following the eight named CheatBattle
	/// values.
	/// </summary>
	string[] uiTextBattle = new string[8] {"Wave Clear","Damage 1","Not Die Hero","Not Die Enemy","Critical","ATK 100Double","Speed 20x","show Awaken All"};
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
		BATTLE_COLLECTION,
	}
	UIButton[] uiBattle;
	/// <summary>
	/// Forty entries: the eight village labels, followed by four repeats of "cheat1" to "cheat8".
	/// </summary>
	string[] uiTextVillage = new string[40]{"PVE",  "PVP", "Battle Log","Open Awaken","Notice Test","BossRaid Day","Review","RSCTest",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8"};
	/// <summary>
	/// VILLAGE_COLLECTION is 8, the count of named village entries before it.
	/// </summary>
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
		VILLAGE_COLLECTION,
	}
	UIButton[] uiVillage;
	/// <summary>
	/// LOBBY_COLLECTION is 6; OnEnterPopupState uses it as the bound for the Collection panel loop.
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
	UIButton[] uiCollection;
	/// <summary>
	/// Eight generic labels, "cheat1" to "cheat8".
	/// </summary>
	string[] uiTextCustom = new string[8]{"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8"};
	/// <summary>
	/// This is the source of the Collection panel labels: eight village labels, then four runs of
	/// "cheat1" to "cheat8", for 40 in total.
	/// </summary>
	string[] uiTextAll = new string[40]{"PVE",  "PVP", "Battle Log","Open Awaken","Notice Test","BossRaid Day","Review","RSCTest",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8",
		"cheat1","cheat2","cheat3","cheat4","cheat5","cheat6","cheat7","cheat8"};
	/// <summary>
	/// It has forty-one members. The first 38 are grouped as cheat, village, battle, lobby and
	/// achievements entries, and the last three markers take the values 38, 39 and 40.
	/// </summary>
	enum CheatCollection
	{
		COLLECTION_CHEAT1,
		COLLECTION_CHEAT2,
		COLLECTION_CHEAT3,
		COLLECTION_CHEAT4,
		COLLECTION_CHEAT5,
		COLLECTION_CHEAT6,
		COLLECTION_CHEAT7,
		COLLECTION_CHEAT8,
		COLLECTION_VILLAGE_PVE,
		COLLECTION_VILLAGE_PVP,
		COLLECTION_VILLAGE_BATTLELOG,
		COLLECTION_VILLAGE_AWAKEN,
		COLLECTION_VILLAGE_NOTICETEST,
		COLLECTION_VILLAGE_BOSSRAID,
		COLLECTION_VILLAGE_REVIEW,
		COLLECTION_VILLAGE_RSCTEST,
		COLLECTION_BATTLE_WAVECLEAR,
		COLLECTION_BATTLE_DAMAGE,
		COLLECTION_BATTLE_NOT_HERO_DIE,
		COLLECTION_BATTLE_NOT_MONSTER_DIE,
		COLLECTION_BATTLE_CRITICAL,
		COLLECTION_BATTLE_ATKDouble ,
		COLLECTION_BATTLE_SPEED100,
		COLLECTION_BATTLE_SHOW_AWAKEN,
		COLLECTION_LOBBY_CHEAT1,
		COLLECTION_LOBBY_CHEAT2,
		COLLECTION_LOBBY_CHEAT3,
		COLLECTION_LOBBY_CHEAT4,
		COLLECTION_LOBBY_CHEAT5,
		COLLECTION_LOBBY_CHEAT6,
		COLLECTION_ACHIEVEMENTS_CHEAT1,
		COLLECTION_ACHIEVEMENTS_CHEAT2,
		COLLECTION_ACHIEVEMENTS_CHEAT3,
		COLLECTION_ACHIEVEMENTS_CHEAT4,
		COLLECTION_ACHIEVEMENTS_CHEAT5,
		COLLECTION_ACHIEVEMENTS_CHEAT6,
		COLLECTION_ACHIEVEMENTS_CHEAT7,
		COLLECTION_ACHIEVEMENTS_CHEAT8,
		COLLECTION_VILLAGE_COLLECTION,
		COLLECTION_BATTLE_COLLECTION,
		COLLECTION_LOBBY_COLLECTION,

	}
	
	public override void OnEnterPopupState()
	{
		// Flags the popup as a sub state; OnTapClose exits it with Game.PopSubGameState(false).
		_isPopupSubState = true;
		UIButton btn_exit = contents.transform.Find ("Popup/01Button_Cancel").GetComponent<UIButton>();
		btn_exit.SetInputDelegate(OnTapClose);
		
		// All fifteen paths must resolve under contents, including Collection; otherwise
		// .gameObject throws on the null result.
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
		GameObject obj14 = contents.transform.Find ("Popup/CheatObj/Collection").gameObject;
		
		// Every panel is hidden up front, so only the one chosen below can end up visible.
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
		obj14.SetActive (false);
		
		
		if (Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE) {
			obj0.SetActive (true);
			// The panel is activated first because GetComponentsInChildren skips inactive buttons
			// by default; eight buttons are needed for the loop.
			uiBattle = obj0.GetComponentsInChildren<UIButton> ();
			for(int i = 0 ; i < (int)CheatBattle.BATTLE_COLLECTION ; i++) {
				UIButton btn = uiBattle[i];
				btn.SetInputDelegate(OnTapBattle);
				// For example, index 5 maps to "ATK 100Double" and index 7 maps to "show Awaken
				// All".
				btn.GetComponentInChildren<SpriteText>().Text = uiTextBattle[i];
			} 
		}
		else if (Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY) {
			// In play state the Collection panel is the one shown, and the title is changed to
			// name it.
			obj14.SetActive (true);
			// The lookup runs after activation, since inactive buttons would not be returned.
			uiCollection = obj14.GetComponentsInChildren<UIButton> ();
			SpriteText title = contents.transform.Find ("Popup/00Title_Name").GetComponent<SpriteText> () ;
			title.Text = "Cheat - Collection";
			// The bound is LOBBY_COLLECTION = 6, so buttons 0 to 5 get uiTextAll[0] to
			// uiTextAll[5], "PVE" through "BossRaid Day". The panel therefore needs at least six
			// active buttons.
			for(int i = 0 ; i < (int)CheatLobbyMain.LOBBY_COLLECTION ; i++) {
				UIButton btn = uiCollection[i];
				btn.SetInputDelegate(OnTapCollection);
				btn.GetComponentInChildren<SpriteText>().Text = uiTextAll[i];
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
		// Only a tap closes the popup; any other pointer event returns without action.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		Game.PopSubGameState (false);
	}
	void OnTapBattle(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
	}
	void OnTapCollection(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
	}
}
