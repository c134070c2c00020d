// Stands in for the game's chat server (the peer of the client's TWChatClient/TWMessenger) on 127.0.0.1.
// Frame: [u16 total length][u16 protocol][payload], all numbers big-endian; chat text is Base64 of UTF-8,
// relayed as the client sent it. Login 1001/1017 → 1018, ping 1003 → 1004, group 1005 → 1006,
// chat 1007 → 1008 + 1010 to the group, wide chat 1013 → 1014 + 1010 to all, list chat 1015 → 1016 + 1010
// to the named players, user info 1027 → 1028 (players named by their game user id), error 200.
// Its own side, as the game server's settings ask (GameServer.ChatNotice, ChatLine, ChatFriend), at each
// player's login: the server's notice 1012 as JSON {delay, market, version, language, msg:[...]} in the
// player's language; another user's line "name: line" to the player's group; and the player the server
// holds under that nickname asking the player to be friends through the game server's TWReqFriendRequest,
// then the notice that the client's SendSocialNotify sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn
{
	public class ChatServer
	{
		const ushort Error = 200;
		const ushort LoginReq = 1001, LoginRes = 1002, PingReq = 1003, PingRes = 1004;
		const ushort GroupReq = 1005, GroupRes = 1006, ChatReq = 1007, ChatRes = 1008, ChatNotify = 1010;
		const ushort ServerNotify = 1012, WideReq = 1013, WideRes = 1014, ListReq = 1015, ListRes = 1016;
		const ushort LoginV2Req = 1017, LoginV2Res = 1018, InfoReq = 1027, InfoRes = 1028;
		const int AuthFailed = 201, InvalidUserSequence = 202, InvalidPacket = 204;
		/// <summary>TWChatUI.ChatType: a line, a friend request.</summary>
		const int ChatLine = 0, ChatInvite = 6;
		/// <summary>Seconds the client shows the server's notice.</summary>
		const int NoticeSeconds = 5;
		public const string NoticeSetting = "TW_CHAT_NOTICE", LineSetting = "TW_CHAT_LINE", FriendSetting = "TW_CHAT_FRIEND";

		/// <summary>Checks a login (channel user id = the platform uid, login key from ChatServerList); null accepts any.</summary>
		public Func<long, int, bool> CheckLogin;
		public Action<string> Log;
		/// <summary>The game server: its accounts and the settings of the stand-in's own side; null for none.</summary>
		public GameServer Server;
		public int Port { get; private set; }

		TcpListener listener;
		readonly List<Session> sessions = new List<Session>();
		long nextUserSeq = 1;

		class Session
		{
			public TcpClient Client;
			public NetworkStream Stream;
			public bool LoggedIn;
			public long ChannelUserId;
			public long UserId;
			public string Language;
			public long UserSeq;
			public int Group;
			public int Lang;
			public int Guild;
		}

		public ChatServer(int port)
		{
			Port = port;
		}

		/// <summary>The key ChatServerList hands out for this login session.</summary>
		public static int LoginKey(string platformUid, string sid)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(platformUid + "/" + sid));
			return BitConverter.ToInt32(hash, 0) & 0x7fffffff;
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true, Name = "ChatServer.accept" }.Start();
		}

		public void Stop()
		{
			TcpListener l = listener;
			listener = null;
			if (l != null)
				l.Stop();
			lock (sessions)
			{
				foreach (Session s in sessions)
					s.Client.Close();
				sessions.Clear();
			}
		}

		/// <summary>The stand-in's own side at a player's login, as the game server's settings ask.</summary>
		void Greet(Session s)
		{
			if (Server == null)
				return;
			if (!string.IsNullOrEmpty(Server.ChatNotice))
			{
				JsonObject notice = new JsonObject { ["delay"] = NoticeSeconds, ["market"] = string.Empty, ["version"] = string.Empty, ["language"] = s.Language, ["msg"] = new JsonArray(Server.ChatNotice) };
				byte[] chars = Text(notice);
				Send(s, ServerNotify, w => { WriteU16(w, chars.Length); w.Write(chars); });
				if (Log != null)
					Log("chat notice " + ServerNotify + " to " + s.UserId);
			}
			int colon = Server.ChatLine == null ? -1 : Server.ChatLine.IndexOf(':');
			if (colon > 0)
			{
				JsonObject line = new JsonObject { ["language_code"] = s.Language, ["chat_type"] = ChatLine, ["user_name"] = Server.ChatLine.Substring(0, colon).Trim(), ["msg"] = Server.ChatLine.Substring(colon + 1).Trim() };
				int heard = Notify(to => to.Group == s.Group, Text(line));
				if (Log != null)
					Log("chat line of " + line["user_name"] + " to group " + s.Group + ": " + heard + " users");
			}
			if (!string.IsNullOrEmpty(Server.ChatFriend))
				AskFriend(s, Server.ChatFriend);
		}

		/// <summary>The player of that nickname asks s's player to be friends, in a session of its own, through the game server's
		/// TWReqFriendRequest as the client's friend menu does; once the server has kept it, the notice goes to s's player.</summary>
		void AskFriend(Session s, string nickname)
		{
			Account other = null;
			lock (Server.Accounts)
			{
				foreach (Account a in Server.Accounts.All)
				{
					if (a.Nickname == nickname && a.UserId != s.UserId)
						other = a;
				}
				if (other == null)
					return;
				Server.Accounts.Login(other.PlatformUid, other.Did);
			}
			JsonObject request = new JsonObject { ["api"] = "TWReqFriendRequest", ["user_id"] = other.UserId, ["sid"] = other.Sid, ["reqdata"] = new JsonObject { ["frd_userid"] = s.UserId } };
			JsonObject reply = (JsonObject)JsonNode.Parse(Server.Handle(request.ToJsonString()));
			if (Json.Long(reply, "retcode", 0) != GameServer.Success)
				return;
			JsonObject notice = new JsonObject { ["language_code"] = s.Language, ["user_name"] = other.Nickname, ["chat_type"] = ChatInvite, ["recv_list"] = new JsonArray(s.UserId) };
			Notify(to => to.UserId == s.UserId, Text(notice));
			if (Log != null)
				Log("chat friend request of " + nickname + " to " + s.UserId);
		}

		/// <summary>Chat text as the client sends and reads it: Base64 of the JSON's UTF-8.</summary>
		static byte[] Text(JsonObject o)
		{
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(o.ToJsonString())));
		}

		/// <summary>Sends chat text (1010) to each logged-in user that to takes; the count sent.</summary>
		int Notify(Predicate<Session> to, byte[] chars)
		{
			List<Session> users = LoggedIn().FindAll(to);
			foreach (Session u in users)
				Send(u, ChatNotify, w => { WriteU16(w, chars.Length); w.Write(chars); });
			return users.Count;
		}

		void AcceptLoop()
		{
			TcpListener l = listener;
			while (l != null && listener != null)
			{
				TcpClient client;
				try
				{
					client = l.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				Session s = new Session { Client = client, Stream = client.GetStream() };
				lock (sessions)
					sessions.Add(s);
				new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "ChatServer.session" }.Start();
			}
		}

		void ReadLoop(Session s)
		{
			try
			{
				byte[] head = new byte[2];
				while (ReadFull(s.Stream, head, 2))
				{
					int length = (head[0] << 8) | head[1];
					if (length < 4)
						break;
					byte[] body = new byte[length - 2];
					if (!ReadFull(s.Stream, body, body.Length))
						break;
					Handle(s, body);
				}
			}
			catch (Exception)
			{
			}
			lock (sessions)
				sessions.Remove(s);
			s.Client.Close();
		}

		static bool ReadFull(Stream stream, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		void Handle(Session s, byte[] body)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(body));
			ushort protocol = (ushort)ReadI16(r);
			if (Log != null)
				Log("chat " + protocol);
			if (protocol == LoginReq || protocol == LoginV2Req)
			{
				ReadI32(r);
				long channelUserId = ReadI64(r);
				ReadI32(r);
				int loginKey = ReadI32(r);
				int group = ReadI32(r);
				int lang = ReadI32(r);
				int guild = r.BaseStream.Position + 4 <= body.Length ? ReadI32(r) : 0;
				if (CheckLogin != null && !CheckLogin(channelUserId, loginKey))
				{
					SendError(s, AuthFailed);
					return;
				}
				s.LoggedIn = true;
				s.ChannelUserId = channelUserId;
				Account account = null;
				if (Server != null)
				{
					lock (Server.Accounts)
						account = Server.Accounts.FindByPlatform(channelUserId.ToString());
				}
				s.UserId = account != null ? account.UserId : channelUserId;
				s.Language = account != null && account.Language != null ? account.Language : string.Empty;
				s.UserSeq = Interlocked.Increment(ref nextUserSeq);
				s.Group = group;
				s.Lang = lang;
				s.Guild = guild;
				Send(s, protocol == LoginReq ? LoginRes : LoginV2Res, w => { WriteI64(w, s.UserSeq); WriteI32(w, s.Group); WriteI32(w, s.Lang); WriteI32(w, s.Guild); });
				Greet(s);
				return;
			}
			if (!s.LoggedIn)
			{
				SendError(s, AuthFailed);
				return;
			}
			long sender = ReadI64(r);
			long seq = ReadI64(r);
			if (sender != s.ChannelUserId || seq != s.UserSeq)
			{
				SendError(s, InvalidUserSequence);
				return;
			}
			switch (protocol)
			{
			case PingReq:
				{
					int ping = ReadI32(r);
					Send(s, PingRes, w => WriteI32(w, ping));
					break;
				}
			case GroupReq:
				{
					s.Group = ReadI32(r);
					Send(s, GroupRes, w => { WriteI32(w, 1); WriteI32(w, s.Group); });
					break;
				}
			case ChatReq:
			case WideReq:
				{
					byte[] chars = ReadText(r);
					Send(s, protocol == ChatReq ? ChatRes : WideRes, w => WriteI32(w, 1));
					Notify(to => protocol == WideReq || to.Group == s.Group, chars);
					break;
				}
			case ListReq:
				{
					HashSet<long> users = ReadUsers(r);
					byte[] chars = ReadText(r);
					int sent = Notify(to => users.Contains(to.UserId), chars);
					Send(s, ListRes, w => WriteI32(w, sent));
					break;
				}
			case InfoReq:
				{
					HashSet<long> users = ReadUsers(r);
					List<Session> online = LoggedIn().FindAll(to => users.Contains(to.UserId));
					Send(s, InfoRes, w =>
					{
						WriteI32(w, 1);
						WriteI32(w, online.Count);
						foreach (Session to in online)
						{
							WriteI64(w, to.UserId);
							WriteI32(w, to.Guild);
						}
					});
					break;
				}
			default:
				SendError(s, InvalidPacket);
				break;
			}
		}

		List<Session> LoggedIn()
		{
			lock (sessions)
				return sessions.FindAll(x => x.LoggedIn);
		}

		static HashSet<long> ReadUsers(BinaryReader r)
		{
			int count = ReadI32(r);
			HashSet<long> users = new HashSet<long>();
			for (int i = 0; i < count; i++)
				users.Add(ReadI64(r));
			return users;
		}

		static byte[] ReadText(BinaryReader r)
		{
			int length = (ushort)ReadI16(r);
			return r.ReadBytes(length);
		}

		void SendError(Session s, int code)
		{
			Send(s, Error, w => WriteI32(w, code));
		}

		static void Send(Session s, ushort protocol, Action<BinaryWriter> payload)
		{
			MemoryStream buffer = new MemoryStream();
			BinaryWriter w = new BinaryWriter(buffer);
			WriteU16(w, 0);
			WriteU16(w, protocol);
			payload(w);
			byte[] frame = buffer.ToArray();
			frame[0] = (byte)(frame.Length >> 8);
			frame[1] = (byte)frame.Length;
			try
			{
				lock (s)
					s.Stream.Write(frame, 0, frame.Length);
			}
			catch (Exception)
			{
			}
		}

		static short ReadI16(BinaryReader r) { return IPAddress.NetworkToHostOrder(r.ReadInt16()); }
		static int ReadI32(BinaryReader r) { return IPAddress.NetworkToHostOrder(r.ReadInt32()); }
		static long ReadI64(BinaryReader r) { return IPAddress.NetworkToHostOrder(r.ReadInt64()); }
		static void WriteU16(BinaryWriter w, int v) { w.Write(IPAddress.HostToNetworkOrder((short)v)); }
		static void WriteI32(BinaryWriter w, int v) { w.Write(IPAddress.HostToNetworkOrder(v)); }
		static void WriteI64(BinaryWriter w, long v) { w.Write(IPAddress.HostToNetworkOrder(v)); }
	}
}
