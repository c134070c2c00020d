/*
 * Collects the relative resource paths of prefabs as compile-time string constants, all under
 * "Prefabs/". Most constants name one asset. Those ending in "/" are folder prefixes, PortraitNPC
 * is a file-name prefix, and one constant is a format string, so callers must complete these
 * before loading. Because C# copies const values into each calling assembly at build time, a
 * changed value only reaches other assemblies after they are recompiled.
 */
using System.Collections.Generic;
using System.Text;

namespace Strings
{
	public static class PreFabPath
	{
		//#resource
		public const string SkillLockMark = "Prefabs/SkillLockMark";

		/// <summary>
		/// Each value is the exact asset path, with no file extension. Renaming a constant is
		/// harmless, but changing its string must match the asset's real name and folder.
		/// </summary>
		public const string ItemRow = "Prefabs/ItemRow";
		public const string ItemSlot = "Prefabs/ItemSlot";
		public const string UnitRow = "Prefabs/UnitRow";
		public const string UnitSlot = "Prefabs/UnitSlot";
		public const string UnitSlotAdd = "Prefabs/UnitSlotAdd";

		/// <summary>
		/// These sit directly under "Prefabs/" like the rows and slots above. ConditionEquipMark
		/// here and Mark_ConditionEquip below are two different paths.
		/// </summary>
		public const string TPOSprite = "Prefabs/TPOSprite";
		public const string IconSelect = "Prefabs/IconSelect";
		public const string ConditionEquipMark = "Prefabs/ConditionEquipMark";
		public const string AwakenMark = "Prefabs/AwakenMark";
		public const string HeroBlack = "Prefabs/HeroBlack";

		public const string GotPostItem = "Prefabs/GotPostItem";
		public const string AssetIconFrame = "Prefabs/AssetIconFrame";
		public const string ItemGlow = "Prefabs/ItemGlow";
		public const string CollectedUnitRow = "Prefabs/CollectedUnitRow";

		/// <summary>
		/// The value is the asset name only. The constant's name can differ from it, so search by
		/// string when tracing which asset is loaded.
		/// </summary>
		public const string NoticePopup = "Prefabs/NoticePopup";
		public const string HelperFrame = "Prefabs/HelperFrame";
		public const string CostEnergy = "Prefabs/CostEnergy";
		public const string SkipButton = "Prefabs/SkipButton";
		public const string Text_PowerUPNum = "Prefabs/Text_PowerUPNum";
		public const string HeroInfo = "Prefabs/HeroInfo";

		/// <summary>
		/// This is one of the few paths at this level that points into a subfolder,
		/// "Prefabs/BlackMarket/".
		/// </summary>
		public const string BlackMarketTutorialGuideArrow = "Prefabs/BlackMarket/BlackMarketTutorialGuideArrow";
		public const string GotDungeonClearItem = "Prefabs/GotDungeonClearItem";
		public const string DungeonRewardIconFrame = "Prefabs/DungeonRewardIconFrame";

		#region mark prefabs

		/// <summary>
		/// Every constant in this region resolves inside the "Prefabs/Mark/" folder.
		/// </summary>
		public const string Mark_Using = "Prefabs/Mark/Mark_Using";
		public const string Mark_Explore = "Prefabs/Mark/Mark_Explore";
		public const string Mark_Target = "Prefabs/Mark/Mark_Target";
		public const string Mark_Material = "Prefabs/Mark/Mark_Material";
		public const string Mark_Select = "Prefabs/Mark/Mark_Select";
		public const string Mark_Powerup = "Prefabs/Mark/Mark_Powerup";
		public const string Mark_Lv = "Prefabs/Mark/Mark_Lv";
		public const string Mark_Quality = "Prefabs/Mark/Mark_Quality";
		public const string Mark_New = "Prefabs/Mark/Mark_New";
		public const string Mark_Friend = "Prefabs/Mark/Mark_Friend";
		public const string Mark_Represent = "Prefabs/Mark/Mark_Represent";
		public const string Mark_Lock = "Prefabs/Mark/Mark_Lock";
		public const string Mark_Master = "Prefabs/Mark/Mark_Master";
		public const string Mark_Fragment = "Prefabs/Mark/Mark_Fragment";
		public const string Mark_Blind = "Prefabs/Mark/Mark_Blind";
		public const string Mark_TeamBuff = "Prefabs/Mark/Mark_TeamBuff";

		/// <summary>
		/// These three share the Mark folder. Their file names repeat the constant names exactly.
		/// </summary>
		public const string Mark_BreakCnt = "Prefabs/Mark/Mark_BreakCnt";
		public const string Mark_ConditionEquip = "Prefabs/Mark/Mark_ConditionEquip";
		public const string Mark_JewelLv = "Prefabs/Mark/Mark_JewelLv";

		public const string Mark_Check = "Prefabs/Mark/Mark_Check";
		public const string Mark_Socket = "Prefabs/Mark/Mark_Socket";
		public const string Mark_ArenaDefense = "Prefabs/Mark/Mark_ArenaDefense";

		#endregion

		//TowerDungeon
		public const string TowerDungeonScrollList = "Prefabs/TowerDungeonScrollList";

		/// <summary>
		/// The two variants differ only by the numeric suffix, which is part of the asset name.
		/// </summary>
		public const string TowerDungeon_Friend_Button01 = "Prefabs/TowerDungeon_Friend_Button01";
		public const string TowerDungeon_Friend_Button02 = "Prefabs/TowerDungeon_Friend_Button02";

		public const string TowerDungeon_User_Button = "Prefabs/TowerDungeon_User_Button";

		/// <summary>
		/// Folder prefix ending in "/". A specific emoticon asset name has to be appended before
		/// this is a loadable path.
		/// </summary>
		public const string PathEmoticon = "Prefabs/Emoticon/";

		/// <summary>
		/// Every VillageIcons entry lives in "Prefabs/VillageIcons/", and its file name drops the
		/// "VillageIcon_" part of the constant name.
		/// </summary>
		public const string VillageIcon_PostIcon = "Prefabs/VillageIcons/PostIcon";
		public const string VillageIcon_NoticeIcon = "Prefabs/VillageIcons/NoticeIcon";
		public const string VillageIcon_SecretDungeonIcon = "Prefabs/VillageIcons/SecretDungeonIcon";
		public const string VillageIcon_BossIcon = "Prefabs/VillageIcons/BossIcon";
		public const string VillageIcon_InAppEventIcon = "Prefabs/VillageIcons/InAppEventIcon";

		public const string VillageIcon_ExpBoosterIcon = "Prefabs/VillageIcons/ExpBoosterIcon";
		public const string VillageIcon_GoldBoosterIcon = "Prefabs/VillageIcons/GoldBoosterIcon";
		public const string VillageIcon_ArtifactIcon = "Prefabs/VillageIcons/ArtifactIcon";

		public const string VillageIcon_BeginnerSupportIcon = "Prefabs/VillageIcons/BeginnerSupportIcon";
		/// <summary>
		/// Identifiers cannot start with a digit, so the constant carries a prefix while the asset
		/// file name itself begins with "3".
		/// </summary>
		public const string VillageIcon_3DaysBonusIcon = "Prefabs/VillageIcons/3DaysBonusIcon";

		public const string VillageIcon_EventIcon = "Prefabs/VillageIcons/EventIcon";
		public const string VillageIcon_PVPIcon = "Prefabs/VillageIcons/PVPIcon";
		public const string VillageIcon_PackageIcon = "Prefabs/VillageIcons/PackageIcon";
		public const string VillageIcon_StoryIcon = "Prefabs/VillageIcons/StoryIcon";

		public const string VillageIcon_ForcedTutorialIcon = "Prefabs/VillageIcons/ForcedTutorialIcon";
		public const string VillageIcon_BlackmarketTutorialIcon = "Prefabs/VillageIcons/BlackmarketTutorialIcon";
		public const string VillageIcon_PointmarketTutorialIcon = "Prefabs/VillageIcons/PointmarketTutorialIcon";
		public const string VillageIcon_ArtifactTutorialIcon = "Prefabs/VillageIcons/ArtifactTutorialIcon";
		public const string VillageIcon_HardModeTutorialIcon = "Prefabs/VillageIcons/HardModeTutorialIcon";

		/// <summary>
		/// The five PropertyIcon assets are named only by a number. The constant suffix is that
		/// number, so a new icon follows the same pattern.
		/// </summary>
		public const string PropertyIcon_100 = "Prefabs/PropertyIcon/100";
		public const string PropertyIcon_200 = "Prefabs/PropertyIcon/200";
		public const string PropertyIcon_300 = "Prefabs/PropertyIcon/300";
		public const string PropertyIcon_400 = "Prefabs/PropertyIcon/400";
		public const string PropertyIcon_500 = "Prefabs/PropertyIcon/500";

		/// <summary>
		/// Both are folder prefixes ending in "/", to which an individual sprite or screenshot file
		/// name is appended.
		/// </summary>
		public const string PathItemSprite = "Prefabs/ItemSprites/";
		public const string PathScreenShot = "Prefabs/GuideScreenShots/";

		/// <summary>
		/// Unlike the folder prefixes, this ends partway through a file name. A caller appends the
		/// rest of the name after "Npc_" to reach one portrait asset.
		/// </summary>
		public const string PortraitNPC = "Prefabs/PortraitNPC/Npc_";

		/// <summary>
		/// Folder prefix that needs an asset name appended.
		/// </summary>
		public const string RunePath = "Prefabs/Rune/";

		public const string ShopPackage_Notification = "Prefabs/ShopPackage_Notification";

		/// <summary>
		/// Folder prefixes again. Concatenating a name without the trailing slash would produce a
		/// wrong path.
		/// </summary>
		public const string PathRankIcon = "Prefabs/RankIcon/";

        public const string PathTreasureBox = "Prefabs/TreasureBox/";

		/// <summary>
		/// Folder prefix shared by the full popup paths that follow, which spell the folder out in
		/// full rather than building on this constant.
		/// </summary>
		public const string PathModelessPopupUIs = "Prefabs/ModelessPopupUIs/";
		public const string ModelessPopupUIs_Shop = "Prefabs/ModelessPopupUIs/Popup_ShopUI";
		public const string ModelessPopupUIs_Collection = "Prefabs/ModelessPopupUIs/Popup_CollectionUI";
		public const string ModelessPopupUIs_Post = "Prefabs/ModelessPopupUIs/Popup_Post";
		/// <summary>
		/// Lives in the ModelessPopupUIs folder even though the constant lacks that prefix.
		/// </summary>
		public const string SocialUIGroup = "Prefabs/ModelessPopupUIs/Popup_SocialUIGroup";

		public const string ModelessPopupUIs_DungeonGuide = "Prefabs/ModelessPopupUIs/Popup_DungeonGuide";
		public const string ModelessPopupUIs_Explains = "Prefabs/ModelessPopupUIs/Popup_Explain";
		public const string ModelessPopupUIs_HeroPubUI = "Prefabs/ModelessPopupUIs/Popup_HeroPubUI";
		/// <summary>
		/// The asset file has the same name as its folder, so the path ends in "ModelessPopupUIs"
		/// twice.
		/// </summary>
		public const string ModelessPopupUIs_TotalM= "Prefabs/ModelessPopupUIs/ModelessPopupUIs";
		public const string ModelessPopupUIs_SkillPreview = "Prefabs/ModelessPopupUIs/Popup_SkillPreview";
		public const string ModelessPopupUIs_WorldMapUI = "Prefabs/ModelessPopupUIs/Popup_WorldMapUI";
		public const string ModelessPopupUIs_UnitDetailInfo = "Prefabs/ModelessPopupUIs/Popup_UnitDetailInfo";
		public const string ModelessPopupUIs_TrainingDisplayUI = "Prefabs/ModelessPopupUIs/Popup_TrainingDisplayUI";

		/// <summary>
		/// The asset name ends in "UIGroup", not "UI" as the constant name suggests.
		/// </summary>
		public const string ModelessPopupUIs_ClassUpDisplayUI = "Prefabs/ModelessPopupUIs/Popup_ClassUpDisplayUIGroup";

		public const string ModelessPopupUIs_BlackMarketUI = "Prefabs/ModelessPopupUIs/Popup_BlackMarketUI";
		public const string ModelessPopupUIs_PointMarketUI = "Prefabs/ModelessPopupUIs/Popup_PointMarketUI";
		public const string ModelessPopupUIs_StoreHouseUI = "Prefabs/ModelessPopupUIs/Popup_StoreHouseUI";
		public const string ModelessPopupUIs_DailyBonus = "Prefabs/ModelessPopupUIs/Popup_DailyBonus";
        public const string ModelessPopupUIs_UnitInfoUI = "Prefabs/ModelessPopupUIs/Popup_UnitInfoUI";
		public const string ModelessPopupUIs_Help = "Prefabs/ModelessPopupUIs/Popup_Help";
        public const string ModelessPopupUIs_PartySelectUI = "Prefabs/ModelessPopupUIs/Popup_PartySelectUI";

        public const string PathUIEffect = "Prefabs/UIEffect/";
		/// <summary>
		/// Contains a "{0}" placeholder, so the string has to be filled in before use. Using it
		/// unformatted leaves the braces in the path.
		/// </summary>
		public const string UIEffect_ejewel_enchant_success_result_effectFormat = "Prefabs/UIEffect/Popup_jewelUI_enchant_{0}";	// 보주 제련 성공 시 아이템 아이콘 뒤에 나오는 연출 프리팹 path (문자열.Format에서만 사용)

		public const string PathEquipMagicSocketParticle = "Prefabs/UIEffect/MagicSocket_particle_once";	// 마소 장착 연출

		public const string PathSkillActiveParticle = "Prefabs/UIEffect/SkillActive";	//스킬 강화 파티클
		/// <summary>
		/// The value holds the asset's literal name "SoketActive", which does not match the
		/// constant's spelling. The path must follow the file name.
		/// </summary>
		public const string PathSocketActiveParticle = "Prefabs/UIEffect/SoketActive";	//마소 해방 파티클

		public const string PortalIntroParticle = "Prefabs/UIEffect/Scene_Effect_teleport";	// 포털 입장시 사용하는 파티클 이펙트 resource 경로
		public const string DarkPortalEffectParticle = "Prefabs/UIEffect/Scene_Effect_darkpotal";	// 어둠의 포털 파티클

		/// <summary>
		/// Lives in the UIEffect folder despite lacking the Path or UIEffect prefix.
		/// </summary>
		public const string GetHigherGrade = "Prefabs/UIEffect/Higher_Item_Reward";

		/// <summary>
		/// Folder prefix. The list item constants after it spell out full paths instead of
		/// concatenating this one.
		/// </summary>
		public const string PathListItem = "Prefabs/ListItems/";
		/// <summary>
		/// The asset name contains spaces, and they must be kept exactly for the path to resolve.
		/// </summary>
		public const string Post_Item = "Prefabs/ListItems/Post Item Container";
		/// <summary>
		/// The constant name and the asset name are spelled differently, and the asset uses
		/// "Achievement".
		/// </summary>
		public const string Acheivement_Item = "Prefabs/ListItems/Achievement Item Container";
		public const string Help_MenuListItemContainer = "Prefabs/ListItems/Help_MenuListItemContainer";
		public const string Help_PageCntListItemContainer = "Prefabs/ListItems/Help_PageCntListItemContainer";
		/// <summary>
		/// Points to "Help_CategoryListItem", not a file named after the constant.
		/// </summary>
		public const string Help_MenuListItem = "Prefabs/ListItems/Help_CategoryListItem";

		//Rank Table
		public const string RankerSlot = "Prefabs/ListItems/RankerSlot";

		//TowerDungeoin
		public const string TowerDungeon01ListItemContainer = "Prefabs/ListItems/TowerDungeon01ListItemContainer";
		/// <summary>
		/// All TowerDungeon list containers share "Prefabs/ListItems/" with the other list items.
		/// </summary>
		public const string TowerDungeonListItemContainer = "Prefabs/ListItems/TowerDungeonListItemContainer";
		public const string TowerDungeonTopListItemContainer = "Prefabs/ListItems/TowerDungeonTopListItemContainer";
		public const string TowerDungeon_FriendListItemContainer = "Prefabs/ListItems/TowerDungeon_FriendListItemContainer";
		public const string TowerDungeon_RewardListItemContainer = "Prefabs/ListItems/TowerDungeon_RewardListItemContainer";

		public const string SpecialDungeonListItemContainer = "Prefabs/ListItems/SpecialDungeonListItemContainer";

		public const string ShopListItemContainer = "Prefabs/ListItems/ShopListItemContainer";
		public const string FriendListItemContainer = "Prefabs/ListItems/FriendListItemContainer";
		public const string SupporterListItemContainer = "Prefabs/ListItems/SupporterListItemContainer";
		/// <summary>
		/// The asset name carries a "_2" suffix that the constant name omits.
		/// </summary>
		public const string ExploreListItemContainer = "Prefabs/ListItems/ExploreListItemContainer_2";
		public const string ExploreListItemContainer_Spread = "Prefabs/ListItems/ExploreListItemContainer_Spread";
		/// <summary>
		/// The file is "HelperListContainer", without "Item".
		/// </summary>
		public const string HelperListItemContainer = "Prefabs/ListItems/HelperListContainer";
		public const string Item_Arena_BattleLog = "Prefabs/ListItems/Arena_BattleListItemContainer";
		public const string Item_Arena_BuffInfo = "Prefabs/ListItems/Arena_BuffInfoListItemContainer";
		public const string Item_Arena_Rank = "Prefabs/ListItems/Arena_RankListItemContainer";
		/// <summary>
		/// As with ExploreListItemContainer, the "_2" suffix exists only in the asset name.
		/// </summary>
		public const string Item_BossRaid_Boss = "Prefabs/ListItems/BossRaid_BossListItemContainer_2";
		public const string Item_BossRaid_Rank = "Prefabs/ListItems/BossRaid_RankListItemContainer";
		public const string Item_PackageGoods = "Prefabs/ListItems/PackageGoodsItemContainer";
		public const string Item_Review = "Prefabs/ListItems/ReviewListItemContainer";
		public const string Item_ReviewBest = "Prefabs/ListItems/ReviewBest_ListItemContainer";
		public const string Item_ReviewMoreBtn = "Prefabs/ListItems/ReviewMoreBTN_ListItemContainer";

		public const string Item_Artifact = "Prefabs/ListItems/ArtifactListItemContainer";
		public const string Item_Starter = "Prefabs/ListItems/StarterPackageListItemContainer";
		public const string Item_3DaysBonus = "Prefabs/ListItems/3DaysBonusListItemContainer";
		public const string Item_Bonus = "Prefabs/ListItems/BonusListItemContainer";
		public const string Item_GachaResult = "Prefabs/ListItems/GachaResultListItemContainer";

		/// <summary>
		/// Folder prefix. The three boss icons below spell out full paths ending in "_00".
		/// </summary>
		public const string PathSpecialBossIcon = "Prefabs/SpecialDungeonBossIcons/";
		public const string EquipBoss00 = "Prefabs/SpecialDungeonBossIcons/EquipBoss_00";
		/// <summary>
		/// Resolves to "JewelBoss_00", although the constant is spelled "JewlBoss00".
		/// </summary>
		public const string JewlBoss00 = "Prefabs/SpecialDungeonBossIcons/JewelBoss_00";
		public const string TreasureTowerBoss00 = "Prefabs/SpecialDungeonBossIcons/TreasureTowerBoss_00";

		/// <summary>
		/// The folder name contains spaces, and the numeric "01"/"02" prefixes below are part of
		/// the file names.
		/// </summary>
		public const string PathDungeonListItems = "Prefabs/Dungeon List Items/";
		public const string ItemDungeonNormalList = "Prefabs/Dungeon List Items/01Dungeon Normal List";
		public const string ItemDungeonSecretList = "Prefabs/Dungeon List Items/02Dungeon Secret List";

		/// <summary>
		/// These containers live in per-feature folders (BlackMarket, PointMarket, StoreHouse), not
		/// in "Prefabs/ListItems/".
		/// </summary>
		public const string NewBlackMarketGoodsContainer = "Prefabs/BlackMarket/01GoodsListItemContainer";
		public const string PointMarketGoodsContainer = "Prefabs/PointMarket/GoodsListItemContainer";
		public const string StoreHouseListItemContainer = "Prefabs/StoreHouse/01StoreHouseListItemContainer";
		public const string StoreHouseFragmentListItemContainer = "Prefabs/StoreHouse/02FragmentListItemContainer";
		/// <summary>
		/// Unlike the market containers above, this one is in "Prefabs/ListItems/".
		/// </summary>
		public const string TextListItem = "Prefabs/ListItems/TextListItemContainer";

		/// <summary>
		/// Folder prefix ending in "/", to be completed with a help asset name.
		/// </summary>
		public const string PathHelp = "Prefabs/Help/";

		//system
		public const string GuideArrow = "Prefabs/GuideArrow";
        public const string DebugLogListItem = "Prefabs/DebugLogListItem";
		public const string ItemSummaryBtn = "Prefabs/ItemSummaryBtn";
		/// <summary>
		/// The asset is "Intro_TouchMark", although the constant is named TouchMark.
		/// </summary>
		public const string TouchMark = "Prefabs/Intro_TouchMark";
	}
}
