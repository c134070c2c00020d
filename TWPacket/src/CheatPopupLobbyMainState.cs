/*
 * Builds the lobby cheat popup by cloning one Prefabs/Cheat/Btn button per CheatLobbyMain value
 * into the LobbyMain container. The setup override wires cancel to Game.PopSubGameState and hides
 * every container under Popup/CheatObj. In the play state only, it places the clones in an
 * eight-column grid, retitles the popup, then activates the container and gives each collected
 * button its caption and tap handler. Start2 is a separate coroutine that does nothing but wait in
 * one-second steps.
 */
using UnityEngine;
using System.Collections;

public class CheatPopupLobbyMainState : PopupState 
{
	#region Enum
	enum CheatLobbyMain
	{
		PVE,
		PVP,
		BattleLog,
		OpenAwaken,
		NoticeTest,
		BossRaidDay,
		Review,
		RSCTest,
		OpenAdvance,
		PlayerSetting,
		UnitEffect,
		ScreenClear,
		BackWardVer,
		GameCenterReset,
		Debug,
		Clear_Today,
		sub_One_Mintue,
		sub_One_Hour,
		sub_One_Day,
		plus_One_Mintue,
		plus_One_Hour,
		plus_One_Day,
		Timevioew,
		TimeInit,
		MAX,
	};
	#endregion
	
	/// <summary>
	/// The 24 captions match the 24 enum values before MAX and fill exactly three rows of eight.
	/// </summary>
	string[] m_lobbyMainArray = new string[24]	{ "PVE", "PVP", "Battle Log", "Open Awaken", "Notice Test", "BossRaid Day", "Review", "RSCTest", "Open Advance", "PlayerSetting", "Unit Effect", "Screen Clear", "Backward Ver","GameCenter Reset","Debug","Clear Today", "- 1min", "- 1hour", "- 1day", "+ 1min", "+ 1hour", "+ 1day","Time View","Time Init" };
	
	UIButton[] m_LobbyMain;
	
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
		
		if( Game.GameState == Game.GAME_STATE.GAMESTATE_PLAY){
			
			// Same object as LobbyMain, found again by the same path.
			GameObject LobbyMainObj = myPopupTransform.Find ("Popup/CheatObj/LobbyMain").gameObject;
			float[] buttonXpos = {-640, -457, -274, -91, 93, 276, 459, 640};
			SpriteText Name = myPopupTransform.Find ("Popup/00Title_Name").GetComponent<SpriteText> ();
			Name.Text = "Cheat - LobbyMain";
			
			int button = 0;
			for (int j = 0; j < 4; j++)								
			{
				for (int i = 0; i < 8; i++)
				{
					// With MAX = 24, rows 0 to 2 fill completely. On row 3 the counter is already
					// 24, so the inner loop breaks at once and nothing is placed.
					if((int)CheatLobbyMain.MAX <= button)
					{						
						break;
					}
					
					Object obj = Game.contents.Load("Prefabs/Cheat/Btn", typeof(GameObject) );
					GameObject SelectBtn = GameObject.Instantiate(obj) as GameObject;
					
					SelectBtn.transform.parent = LobbyMainObj.transform;
					// The x position comes from the column and the y position steps down by 105
					// per row, so rows sit at 102, -3 and -108.
					SelectBtn.transform.localPosition = new Vector3(buttonXpos[i], -1f*j*(135f-30.0f)+102, -5f);
					SelectBtn.name = button + "Btn";
					
					button++;
				}
			}
			
			LobbyMain.SetActive(true);
			// Activating first matters because GetComponentsInChildren skips inactive objects by
			// default; the loop then needs at least 24 active UIButtons under the container.
			m_LobbyMain = LobbyMain.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < (int)CheatLobbyMain.MAX; i++)
			{
				UIButton tempbutton = m_LobbyMain[i]; // Get array button.
				tempbutton.SetInputDelegate (LobbyMainMenuButtonDelegate);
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
		// Ignores non-tap pointer events so one tap pops the state once.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}

	void LobbyMainMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}

	/// <summary>
	/// This is an endless iterator that yields a one-second wait on every pass and never finishes.
	/// It runs only once something starts it as a coroutine, and it stops only when that coroutine
	/// is stopped or its host is destroyed.
	/// </summary>
	public IEnumerator Start2()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
		}
	}

}
