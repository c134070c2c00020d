/// <summary>
/// The village's side icons (the *_Icon members, placed and found by VillageSideIconManager) and its other
/// contents buttons, which tutorials point at and notifications mark.
/// </summary>
public enum IconType
{
	WorldBossRaid_Icon,
	EventQuest_Icon,
	GoldBooster_Icon,
	ExpBooster_Icon,
	Notice_Icon,
	PostBox_Icon,
	StarterReward_Icon,
	ThreeDaysReward_Icon,
	Story_Icon,
	Tutotiral_FTM_Icon,
	Tutotiral_BM_Icon,
	Tutotiral_PM_Icon,
	Tutotiral_Artifact_Icon,
	Tutotiral_Hard_Icon,
	PurpleStoneBonus_Icon,
	Package_Icon,
	EventNotice_Icon,
	PVP_Icon,

	Gacha,
	SecretDungeon,
	VillageTapUnit,
	TOWER,
	JewelDungeon,
	GAMECENTER,
	EXPLORE,
	EQUIPMENTDUNGEON_BUTTON,
	Dungeon,
	InvitePopup,
	Unit,
	DAILY,
	Achievement,
}
