/*
 * Builds a cheat popup whose buttons are cloned at setup time from Prefabs/Cheat/Btn into the
 * InGame container. The setup override wires cancel to Game.PopSubGameState, hides every other
 * container under Popup/CheatObj and activates InGame. In the battle state only, it lays out one
 * button per CheatInGame value in an eight-column grid. It then retitles the popup, collects the
 * container's UIButtons and gives each a caption and the tap handler.
 */
using UnityEngine;

public class CheatPopupInGameState : PopupState
{
	#region Enum

	enum CheatInGame
	{
		AllClear,
		DamageUP,
		PlayerDieCancle,
		MonsterDieCancle,
		Critical,
		CriticalCure,
		ATK100Double,
		Speed5X,
		Speed20X,
		showAwakenAll,
		Miss100,
		Accuracy100,
		Defence0,
		StatusView,
		BuffList,
		DeBuffList,
		Speed0_5X,
		OpenAweken,
		ScreenClear,
		PvpForceStop,
		Attribute_Ignore,
		SkillCoolTime,
		MAX,
	};
	
	#endregion
	
	/// <summary>
	/// The 22 captions line up one to one with the 22 enum values before MAX; button i gets caption
	/// i.
	/// </summary>
	string[] m_inGameArray = new string[22]	{ "Wave Clear", "Damage 1", "Not Die Hero", "Not Die Enemy", "Critical", "Cure Critical","ATK 100Double", "Speed 5X", "Speed 20x", "show Awaken All", "Miss 100%","Accuracy 100%", "Defense 0%", "Status View" ,"BuffList","DeBuffList","Speed 0.5X", "Open Awaken","Screen Clear","PVPSTOP","Attribute_Ignore","SKill CoolTime" };
	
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
		// InGame is activated here regardless of GameState, so outside battle it is shown with no
		// buttons added and the title left as it was.
		InGame.SetActive (true);
		
		if(Game.GameState == Game.GAME_STATE.GAMESTATE_BATTLE)
		{			
			GameObject SkillObj = myPopupTransform.Find ("Popup/CheatObj/InGame").gameObject;
			float[] buttonXpos = {-640, -457, -274, -91, 93, 276, 459, 640};
			SpriteText Name = myPopupTransform.Find ("Popup/00Title_Name").GetComponent<SpriteText> ();
			Name.Text = "Cheat - InGame";
			
			
			int button = 0;
			for (int j = 0; j < 4; j++)								
			{
				for (int i = 0; i < 8; i++)
				{
					// With MAX = 22, rows 0 and 1 fill all eight columns, and row 2 gets six
					// buttons from x = -640 to 276 at y = -108. Row 3 breaks immediately.
					if((int)CheatInGame.MAX <= button)
					{						
						break;
					}
					
					Object obj = Game.contents.Load("Prefabs/Cheat/Btn", typeof(GameObject) );
					GameObject SelectBtn = GameObject.Instantiate(obj) as GameObject;
					
					SelectBtn.transform.parent = SkillObj.transform;
					// The y value steps 105 units per row starting at 102; the z of -5 is applied
					// to every clone.
					SelectBtn.transform.localPosition = new Vector3(buttonXpos[i], -1f*j*(135f-30.0f)+102, -5f);
					// Names run from "0Btn" to "21Btn" in creation order.
					SelectBtn.name = button + "Btn";
					
					button++;
				}
			}
			
			InGame.SetActive(true);
			// This collects every active UIButton under InGame. The loop indexes the first 22 of
			// them, so any extra buttons in the prefab that come earlier in hierarchy order would
			// shift which caption each clone gets.
			m_InGame = InGame.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < (int)CheatInGame.MAX; i++)
			{
				UIButton tempbutton = m_InGame[i]; // Get array button.
				tempbutton.SetInputDelegate (InGameMenuButtonDelegate);
				tempbutton.GetComponentInChildren<SpriteText>().Text = m_inGameArray[i];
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
		// Only a tap pops the sub game state; every other pointer event returns early.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}

	void InGameMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}

}
