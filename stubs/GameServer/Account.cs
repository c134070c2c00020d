// Stands in for the game's server: the small in-memory account made at login (user, goods, heroes, party,
// dungeon progress, tutorials, attendance, push settings) and its JSON as the client's replies read it.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class Account
	{
		public const int MaxActionPoint = 30;
		public const int MaxBattlePoint = 5;
		/// <summary>Parties 1-10 and the assist party (11) of PartySet; nine slots each (Party.MAX_SAVE_PARTY_SLOT_CNT).</summary>
		public const int PartyCount = 11;
		public const int PartySize = 9;
		/// <summary>Seconds per action point recovered, up to MaxActionPoint.</summary>
		public const int ActionPointSeconds = 300;

		public long UserId;
		public string Sid;
		public string PlatformUid;
		public string Did;
		public string Nickname;
		public string Country;
		public string Language;
		public DateTime Created = DateTime.UtcNow;
		public DateTime LastLogin = DateTime.UtcNow;

		public int Exp;
		public int Gold = 10000;
		public int CrystalFree = 100;
		public int CrystalCash;
		public int Diamond;
		public int Star;
		public int ActionPoint = MaxActionPoint;
		public int BattlePoint = MaxBattlePoint;
		public int EFarmingPoint = 5;
		public int JFarmingPoint = 5;
		public int FriendPoint;
		public int HonorsPoint = 1000;
		public DateTime LastEnergyUpdate = DateTime.UtcNow;

		public int UnitSlots = 50;
		public int EquipmentSlots = 50;
		public int FriendSlots = 20;
		public long NextUnitId;

		public readonly List<AccountUnit> Units = new List<AccountUnit>();
		/// <summary>Party id → unit ids by slot (0 = empty).</summary>
		public readonly SortedDictionary<int, long[]> Parties = new SortedDictionary<int, long[]>();
		/// <summary>Cleared stage id → best star count.</summary>
		public readonly SortedDictionary<int, int> StageStars = new SortedDictionary<int, int>();
		/// <summary>Tutorial rsc id → action count (1 = done).</summary>
		public readonly SortedDictionary<int, int> Tutorials = new SortedDictionary<int, int>();
		public readonly List<long> Friends = new List<long>();
		/// <summary>User ids this player asked to be friends, not yet answered.</summary>
		public readonly List<long> FriendRequests = new List<long>();
		/// <summary>Unit rsc ids recorded in the hero collection.</summary>
		public readonly SortedSet<int> Collection = new SortedSet<int>();
		/// <summary>Equipment, jewels, tickets, fragments and artifacts (EquipmentHandlers).</summary>
		public readonly AccountItems Items = new AccountItems();
		/// <summary>Packages bought and boosters running (ShopHandlers).</summary>
		public readonly AccountShop Shop = new AccountShop();
		/// <summary>Secret, equipment and jewel dungeons (FarmingHandlers).</summary>
		public readonly AccountFarming Farming = new AccountFarming();
		/// <summary>Explorations (ExploreHandlers).</summary>
		public readonly AccountExplore Explore = new AccountExplore();
		/// <summary>The tower of treasure's climb (TowerHandlers).</summary>
		public readonly AccountTower Tower = new AccountTower();
		/// <summary>The arena (ArenaHandlers).</summary>
		public readonly AccountArena Arena = new AccountArena();
		/// <summary>The boss raid (BossHandlers).</summary>
		public readonly AccountBoss Boss = new AccountBoss();

		public int AttendanceCount;
		/// <summary>Bit i set = beginner bonus i taken.</summary>
		public int BeginnerBonusTaken;
		public DateTime LastAttendanceDay = DateTime.MinValue;
		public JsonObject PushSetting;
		/// <summary>The block placed on the account (AccountHandlers.Gate); MinValue while none.</summary>
		public DateTime BlockStart = DateTime.MinValue, BlockEnd = DateTime.MinValue;
		/// <summary>The account was kept when a guest joined the hub, and got the join gift (HubHandlers).</summary>
		public bool HubJoined;

		/// <summary>The stage of the battle begun and not yet finished (0 = none), and the gold it drops.</summary>
		public int BattleStage;
		public int BattleDropGold;
		public long BattleFriend;
		/// <summary>When this player's hero last helped a friend in battle (friends see it as last_help).</summary>
		public DateTime LastHelped = DateTime.MinValue;

		public int Level { get { return GameData.UserLevelFor(Exp); } }

		/// <summary>Adds the action points recovered since the last stamp; the stamp keeps the partial period.</summary>
		public void Refill(DateTime now)
		{
			if (ActionPoint >= MaxActionPoint)
				return;
			int past = (int)(now - LastEnergyUpdate).TotalSeconds;
			int add = Math.Min(past / ActionPointSeconds, MaxActionPoint - ActionPoint);
			if (add > 0)
			{
				ActionPoint += add;
				LastEnergyUpdate = now.AddSeconds(-(past % ActionPointSeconds));
			}
		}

		/// <summary>Spends action points; recovery counts from now when they were full.</summary>
		public void SpendActionPoint(int amount, DateTime now)
		{
			Refill(now);
			if (ActionPoint < amount)
				throw new ApiError(ApiError.NotEnoughGoods);
			if (ActionPoint >= MaxActionPoint)
				LastEnergyUpdate = now;
			ActionPoint -= amount;
		}

		public AccountUnit AddUnit(int rscId)
		{
			AccountUnit u = new AccountUnit();
			u.Id = ++NextUnitId;
			u.RscId = rscId;
			Units.Add(u);
			return u;
		}

		/// <summary>The inbox: mail not yet taken, oldest first.</summary>
		public readonly List<Mail> Mails = new List<Mail>();
		public long NextMailId;

		public Mail AddMail(GarsaTo.TWGoodsType.Type type, int qty, int rscId)
		{
			Mail m = new Mail { Id = ++NextMailId, Type = type, Qty = qty, RscId = rscId };
			Mails.Add(m);
			return m;
		}

		/// <summary>Achievement rsc id → actions counted; the ids whose reward was taken; the points those rewards gave;
		/// the UTC day the periodic rows were last counted on.</summary>
		public readonly SortedDictionary<int, int> AchievementCounts = new SortedDictionary<int, int>();
		public readonly SortedSet<int> AchievementsRewarded = new SortedSet<int>();
		public int AchievementPoint;
		public DateTime AchievementDay = DateTime.UtcNow.Date;

		/// <summary>The coupons this account redeemed (each once).</summary>
		public readonly SortedSet<string> Coupons = new SortedSet<string>();

		public AccountUnit FindUnit(long id)
		{
			return Units.Find(u => u.Id == id);
		}

		/// <summary>The unit the player chose as leader (TWReqUnitBossSetting), 0 while none is chosen.</summary>
		public long BossUnitId;

		/// <summary>The leader shown to friends: the chosen unit, else the first unit of party 1, else the first unit.</summary>
		public AccountUnit BossUnit
		{
			get
			{
				if (FindUnit(BossUnitId) != null)
					return FindUnit(BossUnitId);
				long[] first;
				if (Parties.TryGetValue(1, out first) && FindUnit(first[0]) != null)
					return FindUnit(first[0]);
				return Units.Count > 0 ? Units[0] : null;
			}
		}

		public JsonObject UserJson()
		{
			JsonObject o = new JsonObject();
			o["user_id"] = UserId;
			o["nickname"] = Nickname;
			o["user_exp"] = Exp;
			o["level"] = Level;
			o["cur_unit_total_slot"] = UnitSlots;
			o["cur_equipment_total_slot"] = EquipmentSlots;
			o["cur_frd_total_slot"] = FriendSlots;
			o["appstore_review"] = Shop.AppStoreReview ? 1 : 0;
			o["reset_time"] = GameServer.DateText(DateTime.UtcNow.Date.AddDays(1));
			AccountUnit boss = BossUnit;
			o["boss_unit"] = boss != null ? boss.ToBossJson() : new JsonObject();
			return o;
		}

		/// <summary>Goods as UserStat.SetStatByJSON reads them.</summary>
		public JsonObject GoodsJson()
		{
			JsonObject o = new JsonObject();
			o["crystal_free"] = CrystalFree;
			o["crystal_cash"] = CrystalCash;
			o["diamond"] = Diamond;
			o["star"] = Star;
			o["gold"] = Gold;
			o["action_point"] = ActionPoint;
			o["battle_point"] = BattlePoint;
			o["efarming_point"] = EFarmingPoint;
			o["jfarming_point"] = JFarmingPoint;
			o["friend_point"] = FriendPoint;
			o["honors_point"] = HonorsPoint;
			o["gacha_vip"] = 0;
			o["gacha_premium"] = 0;
			string last = GameServer.DateText(LastEnergyUpdate);
			o["last_energy_update_time"] = last;
			o["last_bp_update_time"] = last;
			o["last_efp_update_time"] = GameServer.DateText(Farming.EfpUpdate);
			o["last_jfp_update_time"] = GameServer.DateText(Farming.JfpUpdate);
			return o;
		}

		public JsonObject FriendJson()
		{
			JsonObject o = new JsonObject();
			o["user_id"] = UserId;
			o["level"] = Level;
			o["platform_uid"] = 0;
			o["facebook_uid"] = string.Empty;
			o["nickname"] = Nickname;
			o["last_login"] = GameServer.DateText(LastLogin);
			o["last_help"] = GameServer.DateText(LastHelped);
			o["avatar_url"] = string.Empty;
			o["group"] = 0;
			AccountUnit boss = BossUnit;
			o["boss_unit"] = boss != null ? boss.ToBossJson() : new JsonObject();
			return o;
		}
	}
}
