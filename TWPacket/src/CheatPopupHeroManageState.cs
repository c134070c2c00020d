/*
 * Builds a cheat popup whose buttons are created at setup time from the Prefabs/Cheat/Btn prefab.
 * The setup override wires cancel to Game.PopSubGameState and hides every container under
 * Popup/CheatObj. Only in the play state does it lay out one cloned button per CheatHeroManage
 * value in a grid under the HeroManage container. It then activates that container, collects its
 * UIButtons and gives each a caption and the tap handler. Outside the play state every container
 * stays hidden.
 */
using UnityEngine;

public class CheatPopupHeroManageState : PopupState
{
	#region Enum
	enum CheatHeroManage
	{
		AllOpen,
		UnitLv,
		UnitExp,
		UnitPowerup,
		UnitBreakOut,
		EquipmentCreate,
		EquipmentPowerUP,
		JewelCreate,
		JewelPowerUP,
		MAX,
	};
	#endregion

	/// <summary>
	/// The nine labels match the nine enum values before MAX one to one; adding a value means
	/// adding a label at the same index.
	/// </summary>
	string[] m_heroManageArray = new string[9] { "All Open", "UnitLv", "UnitExp", "UnitPowerUp", "UnitBreakOut", "EquipmentCreate", "EquipmentPowerUp", "JewelCreate", "JewelPowerUP" };
	
	UIButton[] m_HeroManage;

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
			// This is the same object as HeroManage above, found again by the same path.
			GameObject HeroObj = myPopupTransform.Find ("Popup/CheatObj/HeroManage").gameObject;
			// Column x offsets for an eight-wide grid; index i of the inner loop picks the column.
			float[] buttonXpos = {-640, -457, -274, -91, 93, 276, 459, 640};
			SpriteText Name = myPopupTransform.Find ("Popup/00Title_Name").GetComponent<SpriteText> ();
			Name.Text = "Cheat - HeroManage";
			
			int button = 0;
			for (int j = 0; j < 4; j++)								
			{
				for (int i = 0; i < 8; i++)
				{
					// The break leaves only the inner loop. With MAX = 9, row 0 gets eight buttons
					// and row 1 gets one, placed at (-640, -3). Rows 2 and 3 break on their first
					// pass.
					if((int)CheatHeroManage.MAX <= button)
					{						
						break;
					}
					
					Object obj = Game.contents.Load("Prefabs/Cheat/Btn", typeof(GameObject) );
					GameObject SelectBtn = GameObject.Instantiate(obj) as GameObject;
					
					SelectBtn.transform.parent = HeroObj.transform;
					// Row pitch is 105 units, so rows sit at y = 102, -3, -108 and -213 for j = 0
					// to 3.
					SelectBtn.transform.localPosition = new Vector3(buttonXpos[i], -1f*j*(135f-30.0f)+102, -5f);
					// Clones are named "0Btn", "1Btn" and so on in creation order.
					SelectBtn.name = button + "Btn";
					
					button++;
				}
			}
			
			// The container is activated before collecting, because GetComponentsInChildren skips
			// inactive children by default; caption i lands on button i only if the hierarchy
			// order matches creation order.
			HeroManage.SetActive(true);
			m_HeroManage = HeroManage.GetComponentsInChildren<UIButton> ();
			for (int i = 0; i < (int)CheatHeroManage.MAX; i++)
			{
				UIButton tempbutton = m_HeroManage[i]; // Get array button.
				tempbutton.SetInputDelegate (HeroManageMenuButtonDelegate);
				tempbutton.GetComponentInChildren<SpriteText>().Text = m_heroManageArray[i];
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
		// Non-tap pointer events are ignored, so the state is popped once per tap.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;
		Game.PopSubGameState(false);
	}

	void HeroManageMenuButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return; 
	}
}
