// Stands in for the game's server: the game data (WtRSC) it serves over HTTP, in its plainest working form,
// and the tables the request handlers compute from (heroes, the first dungeon, levels, the shop, the boot tutorials).
using System.Collections.Generic;
using System.IO;
using GarsaTo;

namespace GameServerStandIn
{
	public class GameData
	{
		/// <summary>Version named as "version" (and the other lists) in the GetRscVersion reply; the client downloads
		/// {csv url}/{Version}/WtRSC.dat when it differs from the one it keeps. It is taken from the data's bytes, so that a
		/// client keeping the data of an earlier build of this stand-in downloads it anew.</summary>
		public static int Version { get; private set; } = 1;
		public static readonly string[] ResourceNames = { "general", "dungeon", "jewel" };

		/// <summary>Heroes the account starts with (unit rsc id → active skill id).</summary>
		public static readonly int[] StarterHeroes = { 10001, 10002, 10003 };
		/// <summary>The hero the helper friend lends in battle.</summary>
		public const int FriendHero = 10004;
		public const int FirstDungeon = 1;
		/// <summary>Tutorials the boot checks (Prologue, BeforeMaxLevelBattle, MaxLevelBattle, AfterMaxLevelBattle) and
		/// AutoBattle, which the tutorial-state reply clears on its own.</summary>
		public static readonly int[] BootTutorials = { 1, 2, 3, 4, 701 };

		/// <summary>Total exp at which level i+1 is reached (user), and per level (unit).</summary>
		public static readonly int[] UserLevelExp = Extend(new[] { 0, 30, 80, 150, 250, 400, 600, 850, 1150, 1500 }, MaxLevel);
		public static readonly int[] UnitLevelExp = Extend(new[] { 0, 20, 50, 90, 140, 200, 270, 350, 440, 540 }, MaxLevel);
		/// <summary>Levels in the user and unit level tables.</summary>
		public const int MaxLevel = 60;
		/// <summary>A hero's maximum level before breakouts: GeneralData.unit_basic_max_lv, the level an evolution needs.</summary>
		public const int UnitMaxLevel = 30;

		public readonly Dictionary<int, Unit> Units = new Dictionary<int, Unit>();
		public readonly Dictionary<int, ActiveSkill> Skills = new Dictionary<int, ActiveSkill>();
		public readonly Dictionary<int, Dungeon> Dungeons = new Dictionary<int, Dungeon>();
		/// <summary>Waves of each stage: stage id → waves → enemy unit rsc ids.</summary>
		public readonly Dictionary<int, int[][]> StageWaves = new Dictionary<int, int[][]>();
		public readonly Dictionary<int, Tutorial> Tutorials = new Dictionary<int, Tutorial>();
		/// <summary>Achievement rows by rsc id: a daily one, a level-up one and one for the hero collection.</summary>
		public readonly Dictionary<int, Achievement> Achievements = new Dictionary<int, Achievement>();
		/// <summary>The one shop's goods: id = the currency id the client buys with, Amount crystals for count gold.</summary>
		public readonly List<ShopItem> ShopItems = new List<ShopItem>();

		public WtRSC Rsc { get; private set; }
		public byte[] RscBytes { get; private set; }

		public GameData()
		{
			AddHero(10001, "Knight", Unit.ClassType.Defense, 20001, "Shield Bash");
			AddHero(10002, "Archer", Unit.ClassType.Attack, 20002, "Arrow Rain");
			AddHero(10003, "Mage", Unit.ClassType.Attack, 20003, "Fire Ball");
			AddHero(10004, "Priest", Unit.ClassType.Support, 20004, "Heal");
			AddEnemy(30001, "Goblin");
			AddEnemy(30002, "Orc");
			AddEnemy(30003, "Goblin Chief");
			// Stats at level 1 (hp, attack, defense, speed), stars and tribe; a party takes one unit of each tribe.
			SetStats(10001, 120, 18, 15, 10, 3, 1);
			SetStats(10002, 90, 24, 8, 14, 3, 2);
			SetStats(10003, 80, 28, 6, 12, 3, 3);
			SetStats(10004, 85, 14, 10, 11, 3, 4);
			SetStats(30001, 60, 12, 5, 9, 1, 5);
			SetStats(30002, 90, 16, 8, 8, 1, 5);
			SetStats(30003, 160, 22, 12, 10, 2, 5);

			Dungeon first = new Dungeon();
			first.dungeonId = FirstDungeon;
			first.category = Dungeon.DUNGEON_CATEGORY.NORMAL;
			first.actIdx = 1;
			first.opened = true;
			first.stages = new List<Stage>();
			AddStage(first, 101, 1, 3, 0, new[] { new[] { 30001, 30001 }, new[] { 30001, 30002 } });
			AddStage(first, 102, 2, 3, 0, new[] { new[] { 30001, 30002 }, new[] { 30002, 30002 } });
			AddStage(first, 103, 3, 4, 30003, new[] { new[] { 30002, 30002 }, new[] { 30001, 30003 } });
			// The beginner tutorials fight the first six (the first to the sixth battle); the seventh holds the ogre (BattleHandlers).
			AddStage(first, 104, 4, 4, 0, new[] { new[] { 30001, 30002 }, new[] { 30002, 30002 } });
			AddStage(first, 105, 5, 4, 0, new[] { new[] { 30002, 30002 }, new[] { 30001, 30002 } });
			AddStage(first, 106, 6, 5, 0, new[] { new[] { 30001, 30002 }, new[] { 30001, 30002 } });
			AddStage(first, 107, 7, 5, 0, new[] { new[] { 30002 } });
			Dungeons.Add(first.dungeonId, first);

			AddAchievement(1, Achievement.PURPOSE_TYPE.Daily_SquadBattleClear, Achievement.CATEGORY.DAY, 0, 3, "Daily battles", "Clear 3 stages today", 5, TWGoodsType.Type.GOLD, 500);
			AddAchievement(2, Achievement.PURPOSE_TYPE.LEVEL, Achievement.CATEGORY.LEVELUP, 5, 1, "Level 5", "Reach level 5", 10, TWGoodsType.Type.GOLD, 1000);
			AddAchievement(3, Achievement.PURPOSE_TYPE.EARTH_BOOK, Achievement.CATEGORY.NORMAL, 0, 1, "Earth collector", "Record an earth hero in the collection", 10, TWGoodsType.Type.CRYSTAL, 20);

			foreach (int id in BootTutorials)
			{
				Tutorial t = new Tutorial();
				t.gold = id == 1 ? 1000 : 0;
				Tutorials.Add(id, t);
			}

			BattleHandlers.AddData(this);
			TowerHandlers.AddData(this);
			ArenaHandlers.AddData(this);
			FarmingHandlers.AddData(this);
			TutorialHandlers.AddData(this);
			Rsc = BuildRsc();
			Rsc.__n4bf5122f344554c53bde2ebb = 0;
			Version = 2 + (int)(System.BitConverter.ToUInt32(System.Security.Cryptography.SHA256.HashData(Serialize(Rsc)), 0) % 1000000000);
			Rsc.__n4bf5122f344554c53bde2ebb = Version;
			RscBytes = Serialize(Rsc);
		}

		static byte[] Serialize(WtRSC rsc)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new WtRSCProtocol().Serialize(stream, rsc);
				return stream.ToArray();
			}
		}

		void AddHero(int id, string name, Unit.ClassType classType, int skillId, string skillName)
		{
			Unit u = NewUnit(id, name, Unit.PurposeType.HERO);
			u.class_type = classType;
			u.active_skill = skillId;
			Units.Add(id, u);

			ActiveSkill s = new ActiveSkill();
			s.skillId = skillId;
			s.__NAME = skillName;
			s.description = skillName;
			s.scopeId = 1;
			Skills.Add(skillId, s);
		}

		void AddEnemy(int id, string name)
		{
			Units.Add(id, NewUnit(id, name, Unit.PurposeType.MONSTER));
		}

		void SetStats(int id, int hp, int attack, int defense, int speed, int stars, int tribe)
		{
			Unit u = Units[id];
			u.hp = hp;
			u.attack = attack;
			u.defense = defense;
			u.speed = speed;
			u.hp_growth = hp / 10;
			u.attack_growth = attack / 10;
			u.defense_growth = defense / 10;
			u.rarity = stars;
			u.Tribe = tribe;
			u.sell_price = 100 * stars;
		}

		internal static Unit NewUnit(int id, string name, Unit.PurposeType purpose)
		{
			Unit u = new Unit();
			u.rsc_id = id;
			u.tid = id;
			u.name = name;
			u.purpose_type = purpose;
			u.img_id = id;
			u.charImageID = id;
			u.resource = id;
			u.awaken_skills = new List<int>();
			return u;
		}

		void AddStage(Dungeon d, int stageId, int index, int actionPoint, int boss, int[][] waves)
		{
			Stage s = new Stage();
			s.stageId = stageId;
			s.stage_idx = index;
			s.category = d.category;
			s.Opened = index == 1;
			s.NewStage = index == 1;
			s.adventure_point = actionPoint;
			s.BossUnit = boss;
			s.boss_icon_rsc = boss;
			s.rewardType = (int)TWGoodsType.Type.GOLD;
			s.rewardAmount = 100 * index;
			s.GAMEDATA_IDX = stageId;
			s.squadNum = waves.Length;
			d.stages.Add(s);
			StageWaves.Add(stageId, waves);
		}

		void AddAchievement(int id, Achievement.PURPOSE_TYPE purpose, Achievement.CATEGORY category, int target, int amount, string name, string description, int gems, TWGoodsType.Type bonusType, int bonusAmount)
		{
			Achievement a = new Achievement();
			a.PurposeType = purpose;
			a.Category = category;
			a.PurposeTarget = target;
			a.AmountToFinish = amount;
			a.icon_id = id;
			a.name = name;
			a.description = description;
			a.gems = gems;
			a.bonus_type = (int)bonusType;
			a.bonus_amount = bonusAmount;
			Achievements.Add(id, a);
		}

		WtRSC BuildRsc()
		{
			WtRSC rsc = new WtRSC();
			rsc.__n4bf5122f344554c53bde2ebb = Version;
			rsc.Protocols = new List<MetaInfo>();

			UnitProtocol units = new UnitProtocol();
			units.__n4bf5122f344554c53bde2ebb = Units;
			rsc.Protocols.Add(units);

			ActiveSkillProtocol skills = new ActiveSkillProtocol();
			skills.Skills = Skills;
			rsc.Protocols.Add(skills);

			DungeonProtocol dungeons = new DungeonProtocol();
			dungeons.Dungeons = Dungeons;
			rsc.Protocols.Add(dungeons);

			UserLevelProtocol userLevels = new UserLevelProtocol();
			userLevels.__n4bf5122f344554c53bde2ebb = new List<UserLevel>();
			for (int i = 0; i < UserLevelExp.Length; i++)
			{
				UserLevel row = new UserLevel();
				row.exp = UserLevelExp[i];
				row.energy = Account.MaxActionPoint;
				userLevels.__n4bf5122f344554c53bde2ebb.Add(row);
			}
			rsc.Protocols.Add(userLevels);

			UnitLevelProtocol unitLevels = new UnitLevelProtocol();
			UnitLevel unitLevel = new UnitLevel();
			unitLevel.level = new List<int>(UnitLevelExp);
			unitLevels.__n4bf5122f344554c53bde2ebb = new List<UnitLevel> { unitLevel };
			rsc.Protocols.Add(unitLevels);

			ShopProtocol shops = new ShopProtocol();
			Shop shop = new Shop();
			shop.shopId = 1;
			shop.currencyType = Shop.CurrencyType.DIA;
			shop.goodsType_Type = (int)TWGoodsType.Type.GOLD;
			shops.Shops = new List<Shop> { shop };
			rsc.Protocols.Add(shops);

			ShopDetailProtocol shopItems = new ShopDetailProtocol();
			ShopItem item = new ShopItem();
			item.id = 1;
			item.type = (int)TWGoodsType.Type.GOLD;
			item.count = 1000;
			item.Amount = 10;
			item.GoodsID = 1;
			ShopItems.Add(item);
			shopItems.Shops = ShopItems;
			rsc.Protocols.Add(shopItems);

			TutorialProtocol tutorials = new TutorialProtocol();
			tutorials.__n4bf5122f344554c53bde2ebb = Tutorials;
			rsc.Protocols.Add(tutorials);

			AchievementProtocol achievements = new AchievementProtocol();
			achievements.__n4bf5122f344554c53bde2ebb = Achievements;
			rsc.Protocols.Add(achievements);
			EquipmentHandlers.AddData(this, rsc);
			ShopHandlers.AddData(this, rsc);
			HeroHandlers.AddData(this, rsc);
			ExploreHandlers.AddData(rsc);
			BossHandlers.AddData(this, rsc);
			return rsc;
		}

		/// <summary>The stage with this id in any dungeon, or null.</summary>
		public Stage FindStage(int stageId, out Dungeon dungeon)
		{
			foreach (Dungeon d in Dungeons.Values)
			{
				foreach (Stage s in d.stages)
				{
					if (s.stageId == stageId)
					{
						dungeon = d;
						return s;
					}
				}
			}
			dungeon = null;
			return null;
		}

		/// <summary>The table continued to the given length, each step growing as its last two did.</summary>
		static int[] Extend(int[] first, int length)
		{
			int[] table = new int[length];
			first.CopyTo(table, 0);
			for (int i = first.Length; i < length; i++)
			{
				table[i] = 2 * table[i - 1] - table[i - 2] + (table[i - 1] - table[i - 2]) - (table[i - 2] - table[i - 3]);
			}
			return table;
		}

		/// <summary>User level reached with this total exp (1-based).</summary>
		public static int UserLevelFor(int exp)
		{
			int level = 1;
			for (int i = 1; i < UserLevelExp.Length; i++)
			{
				if (exp >= UserLevelExp[i])
					level = i + 1;
			}
			return level;
		}

		public static int UnitLevelFor(int exp)
		{
			int level = 1;
			for (int i = 1; i < UnitLevelExp.Length; i++)
			{
				if (exp >= UnitLevelExp[i])
					level = i + 1;
			}
			return level;
		}
	}
}
