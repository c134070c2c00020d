// Stands in for the game's server: the accounts it keeps in memory, found by user id or by the platform
// uid the client logs in with. A new player gets the starter heroes in party 1, the first stage open and
// the prologue and beginner tutorials done (TutorialHandlers); every player has the helper as a friend for the first battle.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public class Accounts
	{
		// Ids stay below 2^24 (user id * 1000 + n for units) so that a client reading numbers as float keeps them exact.
		const long FirstUserId = 1001;

		readonly GameData data;
		readonly Dictionary<long, Account> byId = new Dictionary<long, Account>();
		readonly Dictionary<string, Account> byPlatform = new Dictionary<string, Account>();
		long nextUserId = FirstUserId;

		/// <summary>Called on each new player's account once it is made (a setting's or a test's starting state).</summary>
		public Action<Account> NewAccount;

		/// <summary>The friend who lends a hero in battle.</summary>
		public readonly Account Helper;

		public Accounts(GameData data)
		{
			this.data = data;
			Helper = Create("helper", string.Empty);
			Helper.Nickname = "Helper";
			Helper.Units.Clear();
			Helper.Parties.Clear();
			AccountUnit lent = Helper.AddUnit(GameData.FriendHero);
			lent.Exp = GameData.UnitLevelExp[4];
			Helper.Parties[1] = new long[] { lent.Id, 0, 0, 0, 0 };
			Helper.Exp = GameData.UserLevelExp[4];
		}

		public Account Find(long userId)
		{
			Account a;
			return byId.TryGetValue(userId, out a) ? a : null;
		}

		public Account FindByPlatform(string platformUid)
		{
			Account a;
			return platformUid != null && byPlatform.TryGetValue(platformUid, out a) ? a : null;
		}

		/// <summary>From now on this platform uid signs in to the account (a guest's member account, HubHandlers).</summary>
		public void Link(string platformUid, Account a)
		{
			byPlatform[platformUid] = a;
			a.PlatformUid = platformUid;
		}

		/// <summary>The account of this platform uid, made on its first login; each login opens a new session.</summary>
		public Account Login(string platformUid, string did)
		{
			Account a = FindByPlatform(platformUid);
			if (a == null)
			{
				a = Create(platformUid, did);
				a.Friends.Add(Helper.UserId);
				if (NewAccount != null)
					NewAccount(a);
			}
			a.Did = did;
			a.Sid = Guid.NewGuid().ToString("N");
			a.LastLogin = DateTime.UtcNow;
			return a;
		}

		/// <summary>Every player the server holds.</summary>
		public IEnumerable<Account> All { get { return byId.Values; } }

		/// <summary>The account made anew (a reset): a new player in its place, under the same platform uid.</summary>
		public Account Renew(Account old)
		{
			byId.Remove(old.UserId);
			byPlatform.Remove(old.PlatformUid);
			return Login(old.PlatformUid, old.Did);
		}

		public Account Create(string platformUid, string did)
		{
			Account a = new Account();
			a.UserId = nextUserId++;
			a.PlatformUid = platformUid;
			a.Did = did;
			a.Nickname = "Player" + a.UserId;
			a.NextUnitId = a.UserId * 1000;

			long[] party = new long[Account.PartySize];
			for (int i = 0; i < GameData.StarterHeroes.Length; i++)
			{
				party[i] = a.AddUnit(GameData.StarterHeroes[i]).Id;
			}
			for (int id = 1; id <= Account.PartyCount; id++)
			{
				a.Parties[id] = id == 1 ? party : new long[Account.PartySize];
			}
			foreach (int tutorial in GameData.BootTutorials)
			{
				a.Tutorials[tutorial] = 1;
			}
			EquipmentHandlers.Start(a);
			HeroHandlers.Start(a);
			TutorialHandlers.NewAccount(a);
			AccountHandlers.NewAccount(a);
			a.AddMail(GarsaTo.TWGoodsType.Type.GOLD, 1000, 0);
			PostHandlers.AddStarterMails(a);
			byId[a.UserId] = a;
			if (platformUid != null)
				byPlatform[platformUid] = a;
			return a;
		}
	}
}
