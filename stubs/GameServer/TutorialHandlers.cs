// Stands in for the game's server: the tutorials. Their game-data rows (one for each tutorial the client names,
// with the level each opens at), the account's tutorial state, the clear of a tutorial (TWReqTutorialAction)
// and the refresh of the account's list (TWReqTutorialUpdate). A new player has the prologue, the tutorial boss
// battle and the beginner tutorials (summon to the sixth battle) done; with TW_PROLOGUE=1 none of them.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class TutorialHandlers
	{
		/// <summary>The client's TutorialManager.TutorialType ids: the prologue and the tutorial boss battle (1-4),
		/// the dungeon events (11-72), the beginner tutorials (101-601), the level and content guides (701-2401).</summary>
		public static readonly int[] TutorialIds =
		{
			1, 2, 3, 4, 11, 21, 22, 31, 32, 41, 42, 51, 52, 61, 62, 71, 72,
			101, 111, 112, 113, 121, 201, 211, 301, 401, 402, 403, 411, 501, 502, 511, 601,
			701, 801, 901, 1001, 1101, 1201, 1202, 1203, 1204, 1301, 1401, 1501, 1601, 1602, 1701, 1801, 1901,
			2001, 2101, 2201, 2301, 2401,
		};

		/// <summary>The level each gated tutorial opens at (the unlock notices show it); the others open at 0, on no level.
		/// Black market and artifact at 4 and the arena at 7 as the client's own processes say; the rest in between.</summary>
		static readonly Dictionary<int, int> StartLevels = new Dictionary<int, int>
		{
			{ 1602, 3 }, { 801, 4 }, { 901, 4 }, { 1001, 5 }, { 1201, 6 }, { 1202, 6 }, { 1203, 6 }, { 1204, 6 },
			{ 1501, 7 }, { 1301, 8 }, { 1801, 10 }, { 1701, 12 }, { 1401, 15 }, { 1901, 20 },
		};

		const int BattleForExplore = 1601;
		const int PowerupTarget = 1201;
		const int PowerupMaterial = 1202;
		const int SummonHeroByFriend = 111;
		const int SummonHeroByCrystal = 112;
		const int FirstBattle = 121;
		const int BattleForEquipment = 401;
		const int BattleForJewel = 501;

		/// <summary>The prologue, the tutorial boss battle, and the beginner tutorials that GameUI.TutorialEndButton
		/// clears when they are skipped (up to the sixth battle, which ends PlayerInfo.IsNewUser).</summary>
		public static readonly int[] NewPlayerTutorials = { 1, 2, 3, 4, 111, 112, 113, 121, 201, 211, 301, 401, 402, 403, 411, 501, 502, 511, 601 };

		public static void Register(GameServer s)
		{
			s.Handlers["TWReqTutorialState"] = r => TutorialState(r.Data, r.Account);
			s.Handlers["TWReqTutorialAction"] = TutorialAction;
			s.Handlers["TWReqTutorialUpdate"] = TutorialUpdate;
		}

		/// <summary>A row for each tutorial the client names; rows already made (the boot's) keep their rewards.</summary>
		public static void AddData(GameData data)
		{
			foreach (int id in TutorialIds)
			{
				Tutorial t;
				if (!data.Tutorials.TryGetValue(id, out t))
				{
					t = new Tutorial();
					data.Tutorials.Add(id, t);
				}
				StartLevels.TryGetValue(id, out t.StartLevel);
			}
			// The tutorial boss battle's boss: the first dungeon's boss.
			data.Tutorials[3].npcUnitId = 30003;
			// The hero that the battle before the explore tutorial (BattleForExplore) rewards, for the first exploration's support position.
			data.Tutorials[BattleForExplore].RewardType = (int)TWGoodsType.Type.UNIT_INSTANCE;
			data.Tutorials[BattleForExplore].RewardID = GameData.FriendHero;
			// The unit power-up tutorial's heroes (UnitPowerupProcess steps 6-10): a Knight to power up, a Knight trained to be its
			// material (HeroHandlers' rule), and the gold that the power-up of a level 1 hero costs.
			foreach (int id in new[] { PowerupTarget, PowerupMaterial })
			{
				data.Tutorials[id].RewardType = (int)TWGoodsType.Type.UNIT_INSTANCE;
				data.Tutorials[id].RewardID = GameData.StarterHeroes[0];
			}
			data.Tutorials[PowerupTarget + 2].gold = HeroHandlers.PowerupCostPerLevel * System.Math.Max(1, data.Units[GameData.StarterHeroes[0]].rarity);
			// The beginner chain's rewards: the summon tutorial's heroes (the friend summon's healer, the crystal summon's hero that
			// the first battle tutorial puts in the story party), the first battle's hero (PartySettingProcess puts it in the party),
			// the sword the equipment tutorial has the first put on and power up, and the red jewel the awakened skill tutorial sockets in it.
			int[][] heroes = { new[] { SummonHeroByFriend, GameData.FriendHero }, new[] { SummonHeroByCrystal, GameData.StarterHeroes[1] },
				new[] { FirstBattle, GameData.StarterHeroes[2] } };
			foreach (int[] hero in heroes)
			{
				data.Tutorials[hero[0]].RewardType = (int)TWGoodsType.Type.UNIT_INSTANCE;
				data.Tutorials[hero[0]].RewardID = hero[1];
			}
			data.Tutorials[BattleForEquipment].RewardType = (int)TWGoodsType.Type.EQUIPMENT_INSTANCE;
			data.Tutorials[BattleForEquipment].RewardID = EquipmentHandlers.Weapon;
			data.Tutorials[BattleForJewel].RewardType = (int)TWGoodsType.Type.JEWEL_INSTANCE;
			data.Tutorials[BattleForJewel].RewardID = EquipmentHandlers.RedJewel;
		}

		/// <summary>A new player's tutorials: the prologue and the beginner tutorials are done.</summary>
		public static void NewAccount(Account a)
		{
			foreach (int id in NewPlayerTutorials)
			{
				a.Tutorials[id] = 1;
			}
		}

		/// <summary>A new player before the prologue (TW_PROLOGUE=1): none of them done, no nickname yet (the summon tutorial,
		/// SummonHeroProcess, asks for it), the friend points for the friend summon the tutorial has the player make, and no
		/// heroes yet: the summon tutorial's heroes make the first party, the crystal summon's its leader (FirstBattleProcess).</summary>
		public static void BeforePrologue(Account a)
		{
			foreach (int id in NewPlayerTutorials)
			{
				a.Tutorials.Remove(id);
			}
			a.Nickname = string.Empty;
			a.FriendPoint += HeroHandlers.FriendSummonPrice;
			a.Units.Clear();
			a.Collection.Clear();
			foreach (long[] party in a.Parties.Values)
				System.Array.Clear(party, 0, party.Length);
		}

		/// <summary>Every tutorial of the game data with the account's action count (0 while not done).</summary>
		public static JsonObject TutorialState(GameData data, Account a)
		{
			JsonArray progress = new JsonArray();
			foreach (int id in data.Tutorials.Keys)
			{
				int count;
				a.Tutorials.TryGetValue(id, out count);
				JsonObject o1 = new JsonObject();
				o1["tutorial_rsc_id"] = id;
				o1["action_count"] = count;
				progress.Add(o1);
			}
			JsonObject o = new JsonObject();
			o["tutorial_progress"] = progress;
			// The account's heroes of a rsc id that a tutorial rewards: the client finds that tutorial's hero by them.
			JsonArray units = new JsonArray();
			foreach (AccountUnit u in a.Units)
			{
				if (IsUnitReward(data, u.RscId))
					units.Add(u.Id);
			}
			o["tutorial_unit"] = units;
			o["tutorial_equipment"] = new JsonArray();
			o["tutorial_jewel"] = new JsonArray();
			return o;
		}

		/// <summary>Marks the tutorial the client finished as done; a tutorial not in the game data is refused.</summary>
		static JsonObject TutorialAction(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("tutorial_rsc_id", 0);
			Tutorial t;
			if (!r.Data.Tutorials.TryGetValue(id, out t))
				throw new ApiError(ApiError.InvalidArgument);
			// The reward list carries units, equipment and tickets only; a gold reward shows in the goods. A hero reward is given once,
			// and not for a tutorial the player is past the level of (the client clears those unplayed: CheckAutoClearTutorial).
			int before;
			a.Tutorials.TryGetValue(id, out before);
			JsonObject reward = new JsonObject();
			if (before == 0 && (t.StartLevel <= 0 || a.Level <= t.StartLevel))
			{
				a.Gold += t.gold;
				if (t.RewardType == (int)TWGoodsType.Type.UNIT_INSTANCE)
				{
					AccountUnit u = a.AddUnit(t.RewardID);
					if (id == PowerupMaterial)
					{
						u.Exp = GameData.UnitLevelExp[u.LevelMax - 1];
						u.PowerupLv = HeroHandlers.PowerupMasterLevel;
					}
					reward["unit_list"] = Json.Array(new[] { u.ToJson() });
				}
				else if (t.RewardType == (int)TWGoodsType.Type.EQUIPMENT_INSTANCE)
					reward["equipment_list"] = Json.Array(new[] { EquipmentHandlers.EquipmentJson(EquipmentHandlers.AddEquipment(a, t.RewardID)) });
				else if (t.RewardType == (int)TWGoodsType.Type.JEWEL_INSTANCE)
					reward["jewel_list"] = Json.Array(new[] { EquipmentHandlers.JewelJson(EquipmentHandlers.AddJewel(a, t.RewardID)) });
			}
			a.Tutorials[id] = 1;
			if (r.Server.Log != null)
				r.Server.Log("tutorial " + id + " cleared");
			JsonObject o = new JsonObject();
			o["tutorial_now"] = id;
			o["tutorial_reward"] = reward;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static bool IsUnitReward(GameData data, int rscId)
		{
			foreach (Tutorial t in data.Tutorials.Values)
			{
				if (t.RewardType == (int)TWGoodsType.Type.UNIT_INSTANCE && t.RewardID == rscId)
					return true;
			}
			return false;
		}

		/// <summary>Brings the account's list up to the game data: each tutorial it lacks is added, not done.</summary>
		static JsonObject TutorialUpdate(ApiRequest r)
		{
			Account a = r.Account;
			foreach (int id in r.Data.Tutorials.Keys)
			{
				if (!a.Tutorials.ContainsKey(id))
					a.Tutorials[id] = 0;
			}
			return new JsonObject();
		}
	}
}
