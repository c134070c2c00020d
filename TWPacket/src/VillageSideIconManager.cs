/*
 * Keeps the village HUD's two scrolling icon columns in step with which side icons are shown, and
 * tracks the popups those icons open. A lazily created singleton holds dictionaries from icon
 * type, or from event ID for package icons, to the objects it placed in the left or right
 * UIScrollList, plus a registry of popup scripts by icon type. AddSideIcon reuses an icon already
 * under a list's Mover or instantiates its prefab, records it and adds it to a list;
 * RemoveSideIcon undoes that. Both then refresh the list cameras and the "more content" arrows.
 * Init must run while a village HUD exists and before icons are added, since it empties the lists
 * and dictionaries and hooks the drag-scroll callbacks. GetSideIconObject also resolves HUD
 * buttons and a village building by type, for callers that only need to find them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VillageSideIconManager
{
	public enum PlacementSide
	{
		LeftSide,
		RightSide
	}
	
	/// <summary>
	/// Not a MonoBehaviour, so the instance and its dictionaries persist across scene loads until
	/// Init clears them.
	/// </summary>
	private static VillageSideIconManager m_shInstance = null;
	public static VillageSideIconManager Instance
	{
		get
		{
			if (m_shInstance == null)
			{
				m_shInstance = new VillageSideIconManager();
			}
			return m_shInstance;
		}
	}
	
	/// <summary>
	/// Looked up by path on every access rather than cached, so it always follows the current
	/// uiVillageHUD_obj; if that is null or the path is missing, the access throws a
	/// NullReferenceException.
	/// </summary>
	private UIScrollList m_uiLeftList
	{
		get
		{
			return GameUI.uiVillageHUD_obj.transform.Find("MainHUD/LeftSideIconGroup/ScrollList").GetComponent<UIScrollList>();
		}
	}
	
	private UIScrollList m_uiRightList
	{
		get
		{
			return GameUI.uiVillageHUD_obj.transform.Find("MainHUD/RightSideIconGroup/ScrollList").GetComponent<UIScrollList>();
		}
	}
	
	/// <summary>
	/// Left-list icons by type. A type sits in at most one of this and the right-side dictionary,
	/// because AddSideIcon checks both before adding.
	/// </summary>
	private Dictionary<IconType, GameObject> m_sideIconDic = new Dictionary<IconType, GameObject>();
	private Dictionary<IconType, GameObject> m_sideIconDicRightSide = new Dictionary<IconType, GameObject>();
	/// <summary>
	/// Popup scripts by icon type, filled through AddSideIconPopup, which keeps the first script
	/// registered for a type.
	/// </summary>
	private Dictionary<IconType, SideIconPopup> m_sideIconPopupList = new Dictionary<IconType, SideIconPopup>();
	/// <summary>
	/// Package icons are keyed by event ID instead of type, so several can be shown at once, each
	/// named PackageIcon plus its ID; they always go in the left list.
	/// </summary>
	private Dictionary<int, GameObject> m_sideIconDic_packages = new Dictionary<int, GameObject>();
	
	/// <summary>
	/// Drag-scroll callback that Init installs on the left list; if control is not a UIScrollList
	/// the cast yields null and SetArrowBtnState does nothing.
	/// </summary>
	private void _LeftListMoved(IUIObject control)
	{
		UIScrollList uiScrollList = control as UIScrollList;
		
		// 上下 화살표 갱신
		SetArrowBtnState(uiScrollList, "MainHUD/LeftSideIconGroup/Arrow");
		// 공지사항 클리핑 패널 조정
		GameObject obj = VillageSideIconManager.Instance.GetSideIconObject(IconType.Notice_Icon);
		if(obj != null)
		{
			NoticeSideIcon scr = obj.GetComponent<NoticeSideIcon>();
			if(scr != null)
			{
				scr.UpdateClipped();
			}
		}
	}
	
	private void _RightListMoved(IUIObject control)
	{
		UIScrollList uiScrollList = control as UIScrollList;
		
		// 좌우 화살표 갱신
		SetArrowBtnState(uiScrollList, "MainHUD/RightSideIconGroup/Arrow");
		// 스토리 클리핑 패널 조정
		GameObject obj = VillageSideIconManager.Instance.GetSideIconObject(IconType.Story_Icon);
		if(obj != null)
		{
			StorySideIcon scr = obj.GetComponent<StorySideIcon>();
			if(scr != null)
			{
				scr.UpdateClipped();
			}
		}
	}

	/// <summary>
	/// The arrow shows only while the list overflows (UnviewableArea above 0) and ScrollPosition is
	/// at or below 0.9: a position of 0.5 shows it, 0.95 hides it, and a list whose content fits
	/// hides it at any position. A null list leaves the arrow as it is.
	/// </summary>
	private void SetArrowBtnState(UIScrollList scrollList, string strArrowPath)
	{
		if (scrollList != null)
		{
			if(scrollList.UnviewableArea <= 0f)
			{
				GameUI.uiVillageHUD_obj.transform.Find(strArrowPath).gameObject.SetActive(false);
			}
			else
			{
				if(scrollList.ScrollPosition <= 0.9f)
				{
					GameUI.uiVillageHUD_obj.transform.Find(strArrowPath).gameObject.SetActive(true);
				}
				else
				{
					GameUI.uiVillageHUD_obj.transform.Find(strArrowPath).gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// A duplicate registration is ignored, so the first script for a type stays in place.
	/// </summary>
	public void AddSideIconPopup(IconType sideIconType, SideIconPopup script)
	{
		if(m_sideIconPopupList.ContainsKey(sideIconType) == true )
			return;
		
		m_sideIconPopupList.Add(sideIconType, script);
	}
	
	/// <summary>
	/// A type with no registered popup hides every registered popup.
	/// </summary>
	public void ClosePopupsExcept(IconType sideIconType)
	{
		foreach (KeyValuePair<IconType, SideIconPopup> entry in m_sideIconPopupList)
		{
			if (sideIconType != entry.Key)
			{
				entry.Value.HidePopup();
			}
		}
	}
	
	public void CloseAllPopups()
	{
		foreach (KeyValuePair<IconType, SideIconPopup> entry in m_sideIconPopupList)
		{
			// Outside the village its side icons' popups are gone with its scene.
			if (entry.Value == null)
				continue;
			entry.Value.HidePopup();
		}
	}
	
	/// <summary>
	/// Clears each UI list together with its dictionary so that no entry is left pointing at a
	/// removed item. Both arrows start hidden until an add or remove recomputes them. The popup
	/// registry and package map are emptied too, but mCurrentPopupScene is not reset.
	/// </summary>
	public void Init()
	{
		// 사이드 아이콘 1,2
		m_uiLeftList.ClearList(true);
		m_sideIconDic.Clear();

		m_uiRightList.ClearList(true);
		m_sideIconDicRightSide.Clear();

		// 팝업 Clear
		m_sideIconPopupList.Clear();

		m_sideIconDic_packages.Clear();
		
		GameUI.uiVillageHUD_obj.transform.Find("MainHUD/LeftSideIconGroup/Arrow").gameObject.SetActive(false);
		GameUI.uiVillageHUD_obj.transform.Find("MainHUD/RightSideIconGroup/Arrow").gameObject.SetActive(false);
		
		m_uiLeftList.SetInputDrageScroll(_LeftListMoved);
		m_uiRightList.SetInputDrageScroll(_RightListMoved);
	}
	
	/// <summary>
	/// Does nothing when the type resolves to no object or to one outside a scroll list.
	/// </summary>
	public void ScrollTo(IconType type, bool immediate = false)
	{
		GameObject iconObj = GetSideIconObject(type);

		if(iconObj == null)
		{
			return;
		}
		
		UIListItemContainer container = iconObj.GetComponent<UIListItemContainer>();
		// A HUD button the tutorials point at (GetSideIconObject) sits in no side list: there is nothing to scroll.
		if(container == null || container.GetScrollList() == null)
			return;
		// The immediate path turns the item index into a normalized position: with 5 items, index
		// 2 gives 2 / 4 = 0.5. A single-item list goes to 0, which also avoids dividing by zero.
		if(immediate == true)
		{
			int itemCount = container.GetScrollList().Count;
			container.GetScrollList().ScrollListTo(itemCount > 1 ? container.Index / (float)(itemCount - 1) : 0f);
		}
		else
		{
			container.GetScrollList().ScrollToItem(container, 0.1f);
		}
	}
	
	/// <summary>
	/// Resolves an existing object by a fixed child path for each type, and returns null when the
	/// HUD is absent, the type is unmapped or the child is missing. eventID matters only for
	/// Package_Icon. The names under Mover must match the names CreateSideIconObject gives (for
	/// example "3DaysRewardIcon"), because AddSideIcon, ScrollTo, UpdateSideIconStatus and
	/// LockSideIcon all find icons through this method.
	/// </summary>
	public GameObject GetSideIconObject(IconType type, int eventID = 0)
	{
		GameObject res = null;
		Transform tr = null;
		
		// Checked first so that callers outside the village get null instead of an exception from
		// the list properties.
		if(GameUI.uiVillageHUD_obj == null)
		{
			return res;
		}
		
		switch(type)
		{
			case IconType.WorldBossRaid_Icon:
				tr = m_uiRightList.transform.Find("Mover/WorldBossIcon");
				break;
			case IconType.EventQuest_Icon:
				tr = m_uiRightList.transform.Find("Mover/SecretDungeonIcon");
				break;
			case IconType.GoldBooster_Icon:
				tr = m_uiLeftList.transform.Find("Mover/GoldBoosterIcon");
				break;
			case IconType.ExpBooster_Icon:
				tr = m_uiLeftList.transform.Find("Mover/ExpBoosterIcon");
				break;
			case IconType.Notice_Icon:
				tr = m_uiLeftList.transform.Find("Mover/NoticeIcon");
				break;
			case IconType.PostBox_Icon:
				tr = m_uiLeftList.transform.Find("Mover/PostIcon");
				break;
			case IconType.StarterReward_Icon:
				tr = m_uiLeftList.transform.Find("Mover/StarterRewardIcon");
				break;
			case IconType.ThreeDaysReward_Icon:
				tr = m_uiLeftList.transform.Find("Mover/3DaysRewardIcon");
				break;
			// The story gacha the beginner battles point at: the story icon, whose popup button opens it.
			case IconType.Gacha:
			case IconType.Story_Icon:
				tr = m_uiRightList.transform.Find("Mover/StoryIcon");
				break;
			case IconType.Tutotiral_FTM_Icon:
				tr = m_uiRightList.transform.Find("Mover/ForcedTutorialIcon");
				break;
			case IconType.Tutotiral_BM_Icon:
				tr = m_uiRightList.transform.Find("Mover/BlackmarketTutorialIcon");
				break;
			case IconType.Tutotiral_PM_Icon:
				tr = m_uiRightList.transform.Find("Mover/PointmarketTutorialIcon");
				break;
			case IconType.Tutotiral_Artifact_Icon:
				tr = m_uiRightList.transform.Find("Mover/ArtifactTutorialIcon");
				break;
			case IconType.Tutotiral_Hard_Icon:
				tr = m_uiRightList.transform.Find("Mover/HardModeTutorialIcon");
				break;
			case IconType.PurpleStoneBonus_Icon:
				// This icon is outside both scroll lists; Util.GetChild searches for it from the
				// HUD root.
				tr = Util.GetChild<Transform>(GameUI.uiVillageHUD_obj.transform, "MainHUD/RightSideIcon/PGSIcon");
				break;
			case IconType.Package_Icon:	
				// eventID 7 looks for "Mover/PackageIcon7", the same name CreateSideIconObject
				// gives a package icon for that ID.
				tr = m_uiLeftList.transform.Find("Mover/" + string.Format("PackageIcon{0}", eventID.ToString()));
				break;
			case IconType.EventNotice_Icon:	
				tr = m_uiLeftList.transform.Find("Mover/EventNoticeIcon");
				break;
			case IconType.PVP_Icon:
				tr = m_uiRightList.transform.Find("Mover/ArenaIcon");
				break;
			case IconType.Dungeon:
			case IconType.EXPLORE:
				// The village's dungeon building (its adventure, the explorations), on the village background rather than in a side list.
				tr = Util.GetChild<Transform>(GameObject.Find("Village/MainBackground"), "02Dungeon");
				break;
			case IconType.TOWER:
			case IconType.JewelDungeon:
			case IconType.EQUIPMENTDUNGEON_BUTTON:
				// The HUD's world map button (btn_NormalTreasure): the tower, jewel and equipment tutorials open the map from it.
				tr = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/01NormalDungeonButton");
				break;
			case IconType.VillageTapUnit:
				// The HUD's hero button: the unit power-up tutorial opens the hero pub from it.
				tr = GameUI.uiVillageHUD_obj.transform.Find("MainHUD/MainMenuUIGroup/Group/02Hero Button");
				break;
			default:
				break;
		}
		
		if(tr != null)
		{
			res = tr.gameObject;
		}
		
		return res;
	}
	
	/// <summary>
	/// Instantiates the type's prefab, names it to match GetSideIconObject's path and attaches that
	/// type's side-icon script. Types without a case return null, and AddSideIcon then adds
	/// nothing. Every object it creates ends up with a UIListItemContainer whose children have been
	/// scanned before the object is handed to a list.
	/// </summary>
	private GameObject CreateSideIconObject(IconType type, int eventID = 0)
	{
		GameObject res = null;
		
		switch(type)
		{
		case IconType.Notice_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/NoticeIcon", typeof(GameObject)));
			res.name = "NoticeIcon";
			NoticeSideIcon script_notice = res.AddComponent<NoticeSideIcon>();
			break;

		case IconType.PostBox_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/PostIcon", typeof(GameObject)));
			res.name = "PostIcon";
			PostBoxSideIcon script_postbox = res.AddComponent<PostBoxSideIcon>();
			break;

		case IconType.WorldBossRaid_Icon:
			// The prefab path includes the current boss ID, so bossID 3 loads BossIcon3. If Load
			// returns null, res stays null and no icon is made.
			UnityEngine.Object obj = Game.contents.Load("Prefabs/VillageIcons/BossIcon" + Game.bossRaid.bossID.ToString(), typeof(GameObject));
			if(obj != null)
			{
				res = (GameObject)GameObject.Instantiate(obj);
				res.name = "WorldBossIcon";
				WorldBossSideIcon script_worldBossRaid = res.AddComponent<WorldBossSideIcon>();
			}
			break;

		case IconType.EventQuest_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/SecretDungeonIcon", typeof(GameObject)));
			res.name = "SecretDungeonIcon";
			SecretDungeonSideIcon script_eventQuest = res.AddComponent<SecretDungeonSideIcon>();
			break;

		case IconType.GoldBooster_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/GoldBoosterIcon", typeof(GameObject)));
			res.name = "GoldBoosterIcon";
			GoldBoosterSideIcon script_goldBooster = res.AddComponent<GoldBoosterSideIcon>();
			break;

		case IconType.ExpBooster_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/ExpBoosterIcon", typeof(GameObject)));
			res.name = "ExpBoosterIcon";
			ExpBoosterSideIcon script_expBooster = res.AddComponent<ExpBoosterSideIcon>();
			break;

		case IconType.StarterReward_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/BeginnerSupportIcon", typeof(GameObject)));
			res.name = "StarterRewardIcon";
			StarterRewardSideIcon script_starterRewardGuide = res.AddComponent<StarterRewardSideIcon>();
			break;
			
		case IconType.ThreeDaysReward_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/3DaysBonusIcon", typeof(GameObject)));
			res.name = "3DaysRewardIcon";
			ThreeDaysRewardSideIcon script_threeDaysRewardGuide = res.AddComponent<ThreeDaysRewardSideIcon>();
			break;
			
		case IconType.Story_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/StoryIcon", typeof(GameObject)));
			res.name = "StoryIcon";
			StorySideIcon script_story = res.AddComponent<StorySideIcon>();
			break;

		// 튜토리얼 강제 진행
		case IconType.Tutotiral_FTM_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/ForcedTutorialIcon", typeof(GameObject)));
			res.name = "ForcedTutorialIcon";
			ForcedTutorialSideIcon script_forcedTutorial = res.AddComponent<ForcedTutorialSideIcon>();	
			break;
		case IconType.Tutotiral_BM_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/BlackmarketTutorialIcon", typeof(GameObject)));
			res.name = "BlackmarketTutorialIcon";
			BlackmarketTutorialSideIcon script_blackmarketTutorial = res.AddComponent<BlackmarketTutorialSideIcon>();	
			break;

		case IconType.Tutotiral_PM_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/PointmarketTutorialIcon", typeof(GameObject)));
			res.name = "PointmarketTutorialIcon";
			PointmarketTutorialSideIcon script_pointmarketTutorial = res.AddComponent<PointmarketTutorialSideIcon>();	
			break;

		case IconType.Tutotiral_Artifact_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/ArtifactTutorialIcon", typeof(GameObject)));
			res.name = "ArtifactTutorialIcon";
			ArtifactTutorialSideIcon script_artifactTutorial = res.AddComponent<ArtifactTutorialSideIcon>();	
			break;
			
		case IconType.Tutotiral_Hard_Icon:
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/HardModeTutorialIcon", typeof(GameObject)));
			res.name = "HardModeTutorialIcon";
			HardModeTutorialSideIcon script_hardModeTutorial = res.AddComponent<HardModeTutorialSideIcon>();	
			break;

		case IconType.Package_Icon:	
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/PackageIcon", typeof(GameObject)));
			res.name = string.Format("PackageIcon{0}", eventID.ToString());
			PackageSideIcon script_package = res.AddComponent<PackageSideIcon>();
			break;

		case IconType.EventNotice_Icon:	
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/EventIcon", typeof(GameObject)));
			res.name = "EventNoticeIcon";
			EventSideIcon script_event = res.AddComponent<EventSideIcon>();
			break;

		case IconType.PVP_Icon:	
			res = (GameObject)GameObject.Instantiate(Game.contents.Load("Prefabs/VillageIcons/PVPIcon", typeof(GameObject)));
			res.name = "ArenaIcon";
			ArenaSideIcon script_pvp = res.AddComponent<ArenaSideIcon>();
			break;
		
		default:
			break;
		}
		
		if(res != null)
		{
			UIListItemContainer container = res.GetComponent<UIListItemContainer>();
			if(container == null)
			{
				container = res.AddComponent<UIListItemContainer>();
			}
			container.ScanChildren();
		}
			
		return res;
	}
	
	/// <summary>
	/// Package icons always go to the left list whatever side says, and are recorded by eventID.
	/// Any other type is placed only once: if either dictionary already has it, nothing is added,
	/// but the lists and arrows are still refreshed. An object already found by GetSideIconObject
	/// is reused before a new one is instantiated.
	/// </summary>
	public void AddSideIcon(PlacementSide side, IconType type, int eventID = 0)
	{
		switch(type)
		{
		case IconType.Package_Icon:		
			GameObject resPackageIcon = GetSideIconObject(type, eventID);
			if(resPackageIcon == null)
			{
				resPackageIcon = CreateSideIconObject(type, eventID);
			}
			if(resPackageIcon == null)
			{
				return;
			}
			
			m_sideIconDic_packages.Add(eventID, resPackageIcon);
			m_uiLeftList.AddItem(resPackageIcon);
			break;

		default:
			if(!m_sideIconDic.ContainsKey(type) && !m_sideIconDicRightSide.ContainsKey(type))
			{
				GameObject res = GetSideIconObject(type);
				if(res == null)
				{
					res = CreateSideIconObject(type);
				}
				if(res == null)
				{
					return;
				}
				
				if(side == PlacementSide.LeftSide)
				{
					m_sideIconDic.Add(type, res);
					m_uiLeftList.AddItem(res);
				}
				else
				{
					m_sideIconDicRightSide.Add(type, res);
					m_uiRightList.AddItem(res);
				}
			}
			break;
		}
			
		// Runs after every add, so each arrow is recomputed from its list's new UnviewableArea.
		ResetList();
		SetArrowBtnState(m_uiLeftList, "MainHUD/LeftSideIconGroup/Arrow");
		SetArrowBtnState(m_uiRightList, "MainHUD/RightSideIconGroup/Arrow");
	}
	
	/// <summary>
	/// The left dictionary is checked before the right one. A non-package type found in neither
	/// returns without refreshing, while a package ID that is not recorded still refreshes the
	/// lists.
	/// </summary>
	public void RemoveSideIcon(IconType type, int eventID = 0)
	{
		switch (type)
		{
		case IconType.Package_Icon:  
			if (m_sideIconDic_packages.ContainsKey (eventID)) {
					m_uiLeftList.RemoveItem (m_sideIconDic_packages [eventID].GetComponent<UIListItemContainer> (), true);
					bool blRemovePackage = m_sideIconDic_packages.Remove (eventID);
			}
			break;

		default:
			if (m_sideIconDic.ContainsKey (type)) {
					m_uiLeftList.RemoveItem (m_sideIconDic [type].GetComponent<UIListItemContainer> (), true);
					bool blRemove = m_sideIconDic.Remove (type);
			} else if (m_sideIconDicRightSide.ContainsKey (type)) {
					m_uiRightList.RemoveItem (m_sideIconDicRightSide [type].GetComponent<UIListItemContainer> (), true);
					bool blRemoveRightSide = m_sideIconDicRightSide.Remove (type);
			} else {
				return;
			}
			break;
		}
		ResetList();
		SetArrowBtnState(m_uiLeftList, "MainHUD/LeftSideIconGroup/Arrow");
		SetArrowBtnState(m_uiRightList, "MainHUD/RightSideIconGroup/Arrow");
	}
	
	/// <summary>
	/// Both list cameras are updated after every add or remove that reaches the refresh step.
	/// </summary>
	public void ResetList()
	{
		m_uiLeftList.UpdateCamera(); // IMPORTANT
		m_uiRightList.UpdateCamera();
	}

	/// <summary>
	/// The side icon popups OpenPopup and ClosePopup act on; NONE when none is open.
	/// </summary>
	public enum PopupScene
	{
		NONE,
		EVENT,
		EXP_BOOSTER,
		ARTIFACT_SHOP_TUTORIAL,
		BLACKMARKET_TUTORIAL
	}

	/// <summary>
	/// Static and shared. OpenPopup and ClosePopup update it, and Init leaves it untouched.
	/// </summary>
	public static PopupScene mCurrentPopupScene = PopupScene.NONE;

	/// <summary>
	/// Every scene not matched here, which includes NONE, maps to Tutotiral_BM_Icon; OpenPopup and
	/// ClosePopup filter out NONE before calling this.
	/// </summary>
	private static IconType GetPopupIconType(PopupScene scene)
	{
		switch (scene)
		{
		case PopupScene.EVENT:
			return IconType.EventNotice_Icon;
		case PopupScene.EXP_BOOSTER:
			return IconType.ExpBooster_Icon;
		case PopupScene.ARTIFACT_SHOP_TUTORIAL:
			return IconType.Tutotiral_Artifact_Icon;
		default:
			return IconType.Tutotiral_BM_Icon;
		}
	}

	/// <summary>
	/// Opens the popup registered for the scene's icon and closes every other one. A scene whose
	/// icon registered no popup only becomes the current scene.
	/// </summary>
	public void OpenPopup(PopupScene scene)
	{
		if (scene == PopupScene.NONE)
			return;
		IconType type = GetPopupIconType(scene);
		// Other popups are hidden first, so at most the target popup is left open among those
		// registered.
		ClosePopupsExcept(type);
		if (m_sideIconPopupList.ContainsKey(type))
		{
			m_sideIconPopupList[type].PopupOn(true);
		}
		// The scene is recorded even when its icon registered no popup.
		mCurrentPopupScene = scene;
	}

	public void ClosePopup(PopupScene scene)
	{
		if (scene == PopupScene.NONE)
			return;
		IconType type = GetPopupIconType(scene);
		if (m_sideIconPopupList.ContainsKey(type))
		{
			m_sideIconPopupList[type].HidePopup();
		}
		// Closing a scene that is not the current one leaves the recorded scene unchanged.
		if (mCurrentPopupScene == scene)
		{
			mCurrentPopupScene = PopupScene.NONE;
		}
	}

	/// <summary>
	/// Shows count on the icon's Count_Frame badge (hidden at 0) and refreshes a popup icon. A
	/// type with no icon in the lists does nothing.
	/// </summary>
	public void UpdateSideIconStatus(IconType type, int count)
	{
		// Works for any type GetSideIconObject resolves, including HUD buttons, provided the child
		// paths exist.
		GameObject iconObj = GetSideIconObject(type);
		if (iconObj == null)
			return;
		Transform countFrame = Util.GetChild<Transform>(iconObj.transform, "Button/Count_Frame");
		if (countFrame != null)
		{
			// A count of 3 shows the badge with "3". A count of 0 hides the badge, but the text is
			// still set to "0".
			countFrame.gameObject.SetActive(count > 0);
			SpriteText countText = Util.GetChild<SpriteText>(countFrame, "Count_Number");
			if (countText != null)
			{
				countText.Text = count.ToString();
			}
		}
		SideIconPopup popup = iconObj.GetComponent<SideIconPopup>();
		if (popup != null)
		{
			popup.UpdateState();
		}
	}

	/// <summary>
	/// A locked icon's button takes no input and its "Lock" child, if any, is shown.
	/// </summary>
	public void LockSideIcon(IconType type, bool isLock)
	{
		GameObject iconObj = GetSideIconObject(type);
		if (iconObj == null)
			return;
		UIButton button = Util.GetChild<UIButton>(iconObj.transform, "Button");
		if (button != null)
		{
			// A locked button stays visible but ignores input.
			button.controlIsEnabled = !isLock;
		}
		Transform lockMark = iconObj.transform.Find("Lock");
		if (lockMark != null)
		{
			lockMark.gameObject.SetActive(isLock);
		}
	}
}
