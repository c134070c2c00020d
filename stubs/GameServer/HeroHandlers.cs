// Stands in for the game's server: the heroes (lock, power up, evolve, transcend, awaken, sell, slots),
// the summons of the shop (heroes for crystals or friend points, equipment for crystals) and the heroes'
// review board. Costs follow the client's GeneralData, so that what the client shows is what is charged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GarsaTo;

namespace GameServerStandIn
{
	public static class HeroHandlers
	{
		/// <summary>Summon shops (Shop.shopId = ShopItem.id): one hero and eleven heroes for crystals, one hero
		/// for friend points, one equipment for crystals.</summary>
		public const int HeroSummon = 11;
		public const int HeroSummon11 = 12;
		public const int FriendSummon = 13;
		public const int EquipmentSummon = 14;
		public const int HeroSummonPrice = 10;
		public const int HeroSummon11Price = 90;
		public const int FriendSummonPrice = 200;
		public const int EquipmentSummonPrice = 20;

		/// <summary>GeneralData: the master power-up level, the level an evolution needs, the highest quality,
		/// the breakouts a hero can take, the gold per power-up level, per breakout, per evolution, the slots.</summary>
		public const int PowerupMasterLevel = 10;
		public const int EvolutionLevel = 30;
		public const int MaxQuality = 5;
		public const int MaxBreakout = 5;
		public const int BreakoutLevels = 2;
		public const int PowerupCostPerLevel = 100;
		public const int BreakoutCostPerGrade = 10000;
		public const int EvolutionFixCostPerRank = 5000;
		public const int EvolutionRandomCostPerGrade = 3000;
		public const int BasicSlots = 50;
		public const int MaxSlots = 300;
		public const int SlotExpandQty = 5;
		public const int SlotExpandCost = 50;
		/// <summary>TWReqUnitEvolution's types (Unit.EvoType): the random mix of two heroes and the fixed one of a hero with its like.</summary>
		public const int Combine = 3;
		public const int Evolution = 4;
		public const int SkillPreviewDummy = 999999;
		/// <summary>The awakened skill each hero opens (hero rsc id + this).</summary>
		public const int AwakenSkillBase = 70000;

		static readonly Random random = new Random();

		public static void Register(GameServer s)
		{
			ReviewBoard board = new ReviewBoard();
			foreach (int hero in s.Data.Units.Keys.Where(id => s.Data.Units[id].purpose_type == Unit.PurposeType.HERO))
				board.Write(s.Accounts.Helper, hero, "Strong from the first stage.");
			s.Handlers["TWReqUnitMissLockSetting"] = UnitMissLockSetting;
			s.Handlers["TWReqUnitPowerup"] = UnitPowerup;
			s.Handlers["TWReqUnitEvolution"] = UnitEvolution;
			s.Handlers["TWReqUnitBreakout"] = UnitBreakout;
			s.Handlers["TWReqUnitAwaken"] = UnitAwaken;
			s.Handlers["TWReqUnitSale"] = UnitSale;
			s.Handlers["TWReqUnitSlotExpand"] = UnitSlotExpand;
			s.Handlers["TWReqWriteAttributeLog"] = WriteAttributeLog;
			s.Handlers["TWReqBoardUnitReviewList"] = r => board.List(r);
			s.Handlers["TWReqBoardUnitReviewWrite"] = r => board.Write(r);
			s.Handlers["TWReqBoardUnitReviewRecommend"] = r => board.Recommend(r);
			s.Handlers["TWReqBoardUnitReviewDelete"] = r => board.Delete(r);
			Func<ApiRequest, JsonObject> goodsBuy = s.Handlers["TWReqShopGoodsBuy"];
			s.Handlers["TWReqShopGoodsBuy"] = r => IsSummon(r.Int("currency_id", -1)) ? Summon(r) : goodsBuy(r);
		}

		/// <summary>The summon rows of the shop, the skill preview's dummy enemy, each hero's awakened skill and its element (rsc_type 1-5: fire, water,
		/// wood, light, dark), by which the collection's tabs list the heroes.</summary>
		public static void AddData(GameData data, WtRSC rsc)
		{
			ShopProtocol shops = (ShopProtocol)rsc.Protocols.Find(p => p is ShopProtocol);
			AddSummon(data, shops, HeroSummon, Shop.CurrencyType.DIA, TWGoodsType.Type.OFFICIAL_CHARACTER_GACHA_2, 1, HeroSummonPrice);
			AddSummon(data, shops, HeroSummon11, Shop.CurrencyType.DIA, TWGoodsType.Type.UNIT_GASHA_3_RANDOM, 11, HeroSummon11Price);
			AddSummon(data, shops, FriendSummon, Shop.CurrencyType.FAVOR, TWGoodsType.Type.OFFICIAL_CHARACTER_GACHA_2, 1, FriendSummonPrice);
			AddSummon(data, shops, EquipmentSummon, Shop.CurrencyType.DIA, TWGoodsType.Type.WEAPON_GASHA_3_RANDOM, 1, EquipmentSummonPrice);

			AwakenedSkillProtocol skills = new AwakenedSkillProtocol();
			skills.__n4bf5122f344554c53bde2ebb = new Dictionary<int, AwakenedSkill>();
			foreach (Unit hero in data.Units.Values.Where(u => u.purpose_type == Unit.PurposeType.HERO))
			{
				AwakenedSkill skill = new AwakenedSkill();
				skill.__n4bf5122f344554c53bde2ebb = (Pattern.PATTERN)(AwakenSkillBase + hero.rsc_id);
				skill.value = 10;
				skill.is_rate = true;
				skills.__n4bf5122f344554c53bde2ebb.Add(AwakenSkillBase + hero.rsc_id, skill);
				hero.awaken_skills.Add(AwakenSkillBase + hero.rsc_id);
				hero.rsc_type = 1 + (hero.rsc_id - 1) % 5;
			}
			rsc.Protocols.Add(skills);

			// The skill preview's dummy enemy (SkillPreviewPopupState: rsc id 999999).
			Unit dummy = GameData.NewUnit(SkillPreviewDummy, "Dummy", Unit.PurposeType.MONSTER);
			dummy.hp = 99999;
			data.Units.Add(SkillPreviewDummy, dummy);
		}

		static void AddSummon(GameData data, ShopProtocol shops, int id, Shop.CurrencyType currency, TWGoodsType.Type goods, int count, int price)
		{
			ShopHandlers.AddShop(data, shops, id, currency, goods, count, price)._type = id;
		}

		/// <summary>A new player's heroes are in the collection.</summary>
		public static void Start(Account a)
		{
			foreach (AccountUnit u in a.Units)
				a.Collection.Add(u.RscId);
		}

		/// <summary>Heroes a setting or a test gives a new account: "rsc_id[:level[:power-up level]]", comma-separated.</summary>
		public static void AddHeroes(Account a, string heroes)
		{
			foreach (string hero in heroes.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				int[] parts = Array.ConvertAll(hero.Split(':'), p => int.Parse(p.Trim()));
				AccountUnit u = a.AddUnit(parts[0]);
				u.Exp = GameData.UnitLevelExp[Math.Min(parts.Length > 1 ? parts[1] : 1, GameData.MaxLevel) - 1];
				u.PowerupLv = parts.Length > 2 ? parts[2] : 0;
				a.Collection.Add(u.RscId);
			}
		}

		static bool IsSummon(int shopId)
		{
			return shopId == HeroSummon || shopId == HeroSummon11 || shopId == FriendSummon || shopId == EquipmentSummon;
		}

		/// <summary>Draws the row's count of heroes (or equipment) for its price in crystals or friend points; a
		/// draw that would pass the slots is refused.</summary>
		static JsonObject Summon(ApiRequest r)
		{
			Account a = r.Account;
			int id = r.Int("currency_id", -1);
			ShopItem item = r.Data.ShopItems.Find(x => x.id == id);
			JsonObject take = new JsonObject();
			if (id == FriendSummon)
			{
				if (a.FriendPoint < item.Amount)
					throw new ApiError(ApiError.NotEnoughGoods);
				a.FriendPoint -= item.Amount;
			}
			else
			{
				SpendCrystal(a, item.Amount);
			}
			if (id == EquipmentSummon)
			{
				if (a.Items.Equipments.Count + item.count > a.EquipmentSlots)
					throw new ApiError(ApiError.InvalidArgument);
				List<int> equipment = new List<int> { EquipmentHandlers.Weapon, EquipmentHandlers.Ring, EquipmentHandlers.Amulet };
				take["equipment_list"] = Json.Array(Enumerable.Range(0, item.count).Select(i => EquipmentHandlers.EquipmentJson(EquipmentHandlers.AddEquipment(a, equipment[random.Next(equipment.Count)]))));
			}
			else
			{
				if (a.Units.Count + item.count > a.UnitSlots)
					throw new ApiError(ApiError.InvalidArgument);
				List<int> heroes = r.Data.Units.Keys.Where(u => r.Data.Units[u].purpose_type == Unit.PurposeType.HERO).ToList();
				take["unit_list"] = Json.Array(Enumerable.Range(0, item.count).Select(i => a.AddUnit(heroes[random.Next(heroes.Count)]).ToJson()));
			}
			JsonObject o = new JsonObject();
			o["goods_take_info"] = take;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		static void SpendCrystal(Account a, int amount)
		{
			if (a.CrystalFree + a.CrystalCash < amount)
				throw new ApiError(ApiError.NotEnoughGoods);
			int fromFree = Math.Min(a.CrystalFree, amount);
			a.CrystalFree -= fromFree;
			a.CrystalCash -= amount - fromFree;
		}

		static void SpendGold(Account a, int gold)
		{
			if (a.Gold < gold)
				throw new ApiError(ApiError.NotEnoughGoods);
			a.Gold -= gold;
		}

		static AccountUnit FindUnit(Account a, long id)
		{
			AccountUnit u = a.FindUnit(id);
			if (u == null)
				throw new ApiError(ApiError.InvalidArgument);
			return u;
		}

		static int Rarity(ApiRequest r, AccountUnit u)
		{
			Unit row;
			return r.Data.Units.TryGetValue(u.RscId, out row) ? row.rarity : 0;
		}

		/// <summary>A material or a hero sold may be neither locked nor the leader.</summary>
		static AccountUnit Material(Account a, AccountUnit u)
		{
			if (u.Locked || a.BossUnitId == u.Id)
				throw new ApiError(ApiError.InvalidArgument);
			return u;
		}

		/// <summary>A hero used up: it leaves every party, and what it wears is destroyed with the jewels in the
		/// sockets (their ids go to the lists the client deletes).</summary>
		static void Consume(Account a, AccountUnit u, JsonObject reply)
		{
			JsonArray equipments = reply["delete_equipment_list"] as JsonArray ?? new JsonArray();
			JsonArray jewels = reply["delete_jewel_list"] as JsonArray ?? new JsonArray();
			foreach (long worn in u.Worn.Where(w => w != 0))
			{
				AccountEquipment e = a.Items.Equipments.Find(x => x.Id == worn);
				if (e == null)
					continue;
				foreach (AccountSocket socket in e.Sockets.Where(s => s.JewelId != 0))
				{
					a.Items.Jewels.RemoveAll(j => j.Id == socket.JewelId);
					jewels.Add(socket.JewelId);
				}
				a.Items.Equipments.Remove(e);
				equipments.Add(e.Id);
			}
			foreach (long[] party in a.Parties.Values)
			{
				for (int i = 0; i < party.Length; i++)
				{
					if (party[i] == u.Id)
						party[i] = 0;
				}
			}
			a.Units.Remove(u);
			reply["delete_equipment_list"] = equipments;
			reply["delete_jewel_list"] = jewels;
		}

		/// <summary>Locks (1) or unlocks (0) a hero against being sold or used up.</summary>
		static JsonObject UnitMissLockSetting(ApiRequest r)
		{
			AccountUnit u = FindUnit(r.Account, r.Long("unit_id"));
			u.Locked = r.Int("lock_state") == 1;
			return new JsonObject();
		}

		/// <summary>Powers a hero up with a mastered hero of its quality at its maximum level, for the gold per level
		/// times its grade and level. The chance falls by ten points a level; a failure adds ten to the next one's.</summary>
		static JsonObject UnitPowerup(ApiRequest r)
		{
			Account a = r.Account;
			AccountUnit target = FindUnit(a, r.Long("main_unit"));
			JsonArray subs = r.ReqData["sub_unit"] as JsonArray;
			AccountUnit material = Material(a, FindUnit(a, subs != null && subs.Count == 1 ? Json.Long(subs[0], 0) : 0));
			if (material == target || target.PowerupLv >= PowerupMasterLevel || material.Quality != target.Quality
				|| material.Level < target.LevelMax || material.PowerupLv < PowerupMasterLevel)
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject o = new JsonObject();
			SpendGold(a, PowerupCostPerLevel * Math.Max(1, Rarity(r, target)) * Math.Max(1, target.Level));
			Consume(a, material, o);
			bool success = random.Next(100) < 100 - 10 * target.PowerupLv + target.PowerupBonus;
			if (success)
			{
				target.PowerupLv++;
				target.PowerupBonus = 0;
			}
			else
			{
				target.PowerupBonus += 10;
			}
			o["main_unit"] = target.Id;
			o["success"] = success;
			o["powerup_unit"] = target.ToJson();
			o["sub_unit"] = new JsonArray(material.Id);
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The fixed mix (a hero at the evolution level with one of its kind) gives the same hero a quality
		/// higher; the random mix (two heroes of one quality at that level) gives a random hero a quality higher.
		/// Both are used up and the new hero starts at level 1.</summary>
		static JsonObject UnitEvolution(ApiRequest r)
		{
			Account a = r.Account;
			int type = r.Int("type", -1);
			JsonArray ids = r.ReqData["fusion_unit"] as JsonArray;
			if ((type != Combine && type != Evolution) || ids == null || ids.Count != 2)
				throw new ApiError(ApiError.InvalidArgument);
			AccountUnit target = FindUnit(a, Json.Long(ids[0], 0));
			AccountUnit material = Material(a, FindUnit(a, Json.Long(ids[1], 0)));
			int quality = target.Quality + 1;
			if (material == target || material.Quality != target.Quality || quality > MaxQuality || r.Int("next_quality", -1) != quality
				|| target.Level < EvolutionLevel || (type == Evolution && material.RscId != target.RscId) || (type == Combine && material.Level < EvolutionLevel))
				throw new ApiError(ApiError.InvalidArgument);
			SpendGold(a, type == Evolution ? EvolutionFixCostPerRank * Math.Max(1, target.Quality) : EvolutionRandomCostPerGrade * Math.Max(1, target.Quality));
			JsonObject o = new JsonObject();
			bool leader = a.BossUnitId == target.Id;
			Consume(a, target, o);
			Consume(a, material, o);
			List<int> heroes = r.Data.Units.Keys.Where(u => r.Data.Units[u].purpose_type == Unit.PurposeType.HERO).ToList();
			AccountUnit result = a.AddUnit(type == Evolution ? target.RscId : heroes[random.Next(heroes.Count)]);
			result.Quality = quality;
			a.BossUnitId = leader ? result.Id : a.BossUnitId;
			o["type"] = type;
			o["fusion_unit"] = new JsonArray(target.Id, material.Id);
			o["gacha_unit"] = result.ToJson();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Breaks a hero's limit with one of its kind: its maximum level rises by two and the hero stands at it
		/// (the client shows it at level_max), for the gold per grade times the breakouts it has taken.</summary>
		static JsonObject UnitBreakout(ApiRequest r)
		{
			Account a = r.Account;
			AccountUnit target = FindUnit(a, r.Long("main_unit"));
			JsonArray subs = r.ReqData["sub_unit"] as JsonArray;
			AccountUnit material = Material(a, FindUnit(a, subs != null && subs.Count == 1 ? Json.Long(subs[0], 0) : 0));
			if (material == target || material.RscId != target.RscId || target.BreakoutCnt >= MaxBreakout)
				throw new ApiError(ApiError.InvalidArgument);
			SpendGold(a, BreakoutCostPerGrade * Math.Max(1, target.BreakoutCnt));
			JsonObject o = new JsonObject();
			Consume(a, material, o);
			target.BreakoutCnt++;
			target.Exp = Math.Max(target.Exp, GameData.UnitLevelExp[target.LevelMax - 1]);
			o["main_unit"] = target.Id;
			o["sub_unit"] = new JsonArray(material.Id);
			o["breakout_unit"] = target.ToJson();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Awakens a hero above grade 1 with one of its kind, which opens its awakened skill; once only.</summary>
		static JsonObject UnitAwaken(ApiRequest r)
		{
			Account a = r.Account;
			AccountUnit target = FindUnit(a, r.Long("main_unit"));
			AccountUnit material = Material(a, FindUnit(a, r.Long("sub_unit")));
			if (material == target || material.RscId != target.RscId || target.Awaken || Rarity(r, target) + target.Quality <= 1)
				throw new ApiError(ApiError.InvalidArgument);
			JsonObject o = new JsonObject();
			Consume(a, material, o);
			target.Awaken = true;
			o["main_unit"] = target.Id;
			o["sub_unit"] = material.Id;
			o["awaken_unit"] = target.ToJson();
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Sells the heroes for their game data's sell price (TWUnitInstance.cost); a locked hero or the leader is refused.</summary>
		static JsonObject UnitSale(ApiRequest r)
		{
			Account a = r.Account;
			JsonArray ids = r.ReqData["sale_unit_list"] as JsonArray;
			if (ids == null || ids.Count == 0)
				throw new ApiError(ApiError.InvalidArgument);
			List<AccountUnit> units = ids.Select(n => Material(a, FindUnit(a, Json.Long(n, 0)))).Distinct().ToList();
			JsonObject o = new JsonObject();
			foreach (AccountUnit u in units)
			{
				a.Gold += r.Data.Units[u.RscId].sell_price;
				Consume(a, u, o);
			}
			o["sale_unit_list"] = Json.Array(units.Select(u => (JsonNode)JsonValue.Create(u.Id)));
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>Five more hero slots for crystals; each expansion costs one step more than the last.</summary>
		static JsonObject UnitSlotExpand(ApiRequest r)
		{
			Account a = r.Account;
			if (a.UnitSlots + SlotExpandQty > MaxSlots)
				throw new ApiError(ApiError.InvalidArgument);
			SpendCrystal(a, SlotExpandCost * (Math.Max(0, a.UnitSlots - BasicSlots) / SlotExpandQty + 1));
			a.UnitSlots += SlotExpandQty;
			JsonObject o = new JsonObject();
			o["cur_unit_total_slot"] = a.UnitSlots;
			o["user_goods_state"] = a.GoodsJson();
			return o;
		}

		/// <summary>The client's log of what a hero of this kind wears (its weapon and accessories put on, 1, or taken
		/// off, 2): kept nowhere, as no reply or list reads it back; a hero the game data lacks is refused.</summary>
		static JsonObject WriteAttributeLog(ApiRequest r)
		{
			Account unused = r.Account;
			if (!r.Data.Units.ContainsKey(r.Int("unit_rsc_id")))
				throw new ApiError(ApiError.InvalidArgument);
			return new JsonObject();
		}

		/// <summary>The players' reviews of the heroes, one per player and hero, with each reader's votes.</summary>
		class ReviewBoard
		{
			const int Page = 10;
			const int Best = 2;
			readonly List<Review> reviews = new List<Review>();

			class Review
			{
				public int Hero;
				public Account Writer;
				public string Comment;
				public DateTime Written;
				/// <summary>Reader's user id → 1 good, 2 bad; and the readers who found it funny.</summary>
				public readonly Dictionary<long, int> Votes = new Dictionary<long, int>();
				public readonly HashSet<long> Funny = new HashSet<long>();
				public int Like { get { return Votes.Values.Count(v => v == 1); } }
			}

			public void Write(Account writer, int hero, string text)
			{
				reviews.Add(new Review { Hero = hero, Writer = writer, Written = DateTime.UtcNow, Comment = Convert.ToHexString(System.Text.Encoding.UTF8.GetBytes(text)) });
			}

			/// <summary>The comment comes hex-coded as the client sends it; a second review of the same hero is refused.</summary>
			public JsonObject Write(ApiRequest r)
			{
				Account a = r.Account;
				int hero = r.Int("unit_rsc_id");
				string comment = r.Str("comment");
				if (!r.Data.Units.ContainsKey(hero) || string.IsNullOrEmpty(comment) || reviews.Any(x => x.Hero == hero && x.Writer == a))
					throw new ApiError(ApiError.InvalidArgument);
				reviews.Add(new Review { Hero = hero, Writer = a, Comment = comment, Written = DateTime.UtcNow });
				return new JsonObject();
			}

			public JsonObject Delete(ApiRequest r)
			{
				Account a = r.Account;
				int hero = r.Int("unit_rsc_id");
				if (reviews.RemoveAll(x => x.Hero == hero && x.Writer == a) == 0)
					throw new ApiError(ApiError.InvalidArgument);
				return new JsonObject();
			}

			/// <summary>1 good and 2 bad replace the reader's vote (the same again takes it back); 3 marks it funny or
			/// takes that back. The writer cannot vote on their own review.</summary>
			public JsonObject Recommend(ApiRequest r)
			{
				Account a = r.Account;
				int kind = r.Int("recommend_state");
				Review review = reviews.Find(x => x.Hero == r.Int("unit_rsc_id") && x.Writer.UserId == r.Long("write_user_id"));
				if (review == null || review.Writer == a || kind < 1 || kind > 3)
					throw new ApiError(ApiError.InvalidArgument);
				int vote;
				review.Votes.TryGetValue(a.UserId, out vote);
				if (kind == 3 && !review.Funny.Remove(a.UserId))
					review.Funny.Add(a.UserId);
				else if (kind != 3 && vote == kind)
					review.Votes.Remove(a.UserId);
				else if (kind != 3)
					review.Votes[a.UserId] = kind;
				JsonObject o = new JsonObject();
				o["review_item_state"] = Counts(review);
				o["review_recommend_state"] = ReaderState(review, a);
				return o;
			}

			/// <summary>The reader's own review, the best two by likes, and a page of the newest or of the most liked.</summary>
			public JsonObject List(ApiRequest r)
			{
				Account a = r.Account;
				int hero = r.Int("unit_rsc_id");
				List<Review> all = reviews.Where(x => x.Hero == hero).ToList();
				Review mine = all.Find(x => x.Writer == a);
				List<Review> best = all.Where(x => x.Like > 0).OrderByDescending(x => x.Like).Take(Best).ToList();
				JsonObject o = new JsonObject();
				JsonObject own = new JsonObject();
				if (mine != null)
				{
					own = Item(mine, a);
					own["write_time"] = GameServer.DateText(mine.Written);
				}
				o["review_mine"] = own;
				o["review_list_top"] = Json.Array(best.Select(x => Item(x, a)));
				o["review_list_recently"] = Json.Array(all.OrderByDescending(x => x.Written).Skip(r.Int("start_index_recently")).Take(Page).Select(x => Item(x, a)));
				o["review_list_recommend"] = Json.Array(all.OrderByDescending(x => x.Like).Skip(r.Int("start_index_recommend")).Take(Page).Select(x => Item(x, a)));
				return o;
			}

			static JsonObject Counts(Review x)
			{
				JsonObject o = new JsonObject();
				o["like"] = x.Like;
				o["hate"] = x.Votes.Values.Count(v => v == 2);
				o["funny"] = x.Funny.Count;
				return o;
			}

			static JsonObject ReaderState(Review x, Account reader)
			{
				JsonObject item = Item(x, reader);
				JsonObject o = new JsonObject();
				o["state_recommend"] = item["state_recommend"].DeepClone();
				o["funny_recommend"] = item["funny_recommend"].DeepClone();
				return o;
			}

			static JsonObject Item(Review x, Account reader)
			{
				JsonObject o = Counts(x);
				int vote;
				x.Votes.TryGetValue(reader.UserId, out vote);
				o["state_recommend"] = vote;
				o["funny_recommend"] = x.Funny.Contains(reader.UserId) ? 1 : 0;
				o["unit_rsc_id"] = x.Hero;
				o["writer_level"] = x.Writer.Level;
				o["writer_id"] = x.Writer.UserId;
				o["writer_nickname"] = x.Writer.Nickname;
				o["comment"] = x.Comment;
				o["write_time"] = GameServer.DateText(x.Written);
				return o;
			}
		}
	}
}
