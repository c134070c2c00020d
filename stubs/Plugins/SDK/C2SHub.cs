// Stand-in for the native plugin of the C2S sign-in hub (C2SHub.plugin). As the native side does, it
// answers a request on a later frame by sending the JSON reply ({"type", "error_code", ...}) to the named
// method of the named GameObject. There is no hub here: it answers from a small store on this machine
// (C2SHub.json in Application.persistentDataPath, kept between runs): the guests made here and the member
// account this device is registered to. The member who signs in here is this machine's (MemberUid): a full
// sign-in (Auth) registers the device to it, and so does binding a guest to it (guest/acquire_uid hands out its
// uid, guest/bind binds); a registered device signs in as the member, no longer as a guest. Uids, session keys
// and the did are made here; error_code 0. Facebook cannot be reached, so Facebook requests and the Facebook
// dialog answer TW_USER_FACEBOOK_CANCEL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using NordaZa;
using UnityEngine;

namespace C2SHub2Plugin
{
	public class C2SHub : MonoBehaviour
	{
		/// <summary>
		/// The application id the hub knows this game by. No hub has registered it here.
		/// </summary>
		public const string APP_ID = "local";

		private const string TYPE_DIALOG = "dialog";
		private const string DIALOG_EDIT_FACEBOOK = "edit/facebook";

		private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private static C2SHub s_plugin;

		/// <summary>
		/// The plugin lives on a GameObject of its own, kept across scene loads, whose Update sends the
		/// replies.
		/// </summary>
		public static C2SHub plugin
		{
			get
			{
				if (s_plugin == null)
				{
					GameObject go = new GameObject("C2SHub");
					DontDestroyOnLoad(go);
					s_plugin = go.AddComponent<C2SHub>();
				}
				return s_plugin;
			}
		}

		/// <summary>
		/// The did of this machine: the same on every run, made from the machine and user names.
		/// </summary>
		public static long DeviceId
		{
			get { return MachineNumber("did"); }
		}

		/// <summary>
		/// The uid of this machine's member account, the member who signs in on the hub here: the same on
		/// every run, made from the machine and user names.
		/// </summary>
		public static long MemberUid
		{
			get { return MachineNumber("uid"); }
		}

		private readonly Queue<(GameObject target, string method, string json)> m_replies = new Queue<(GameObject, string, string)>();
		private long m_uid;
		private string m_sessionKey = string.Empty;

		public int InitializeEx()
		{
			return 0;
		}

		public int Uninitialize()
		{
			m_replies.Clear();
			return 0;
		}

		/// <summary>
		/// Signs this machine's member in and registers the device to it; the session key is new.
		/// </summary>
		public void Auth(GameObject target, string method)
		{
			Store store = Store.Load();
			store.Member = MemberUid;
			store.Save();
			m_uid = store.Member;
			m_sessionKey = Guid.NewGuid().ToString("N");

			Dictionary<string, object> reply = Reply("auth", (int)TW_HUB_RESULT_CODE.TW_OK);
			reply["uid"] = m_uid.ToString();
			reply["sessionkey"] = m_sessionKey;
			reply["did"] = DeviceId.ToString();
			Send(target, method, reply);
		}

		/// <summary>
		/// Signs the member out: the device is no longer registered to it.
		/// </summary>
		public void Logout(GameObject target, string method)
		{
			Store store = Store.Load();
			store.Member = 0;
			store.Save();
			m_uid = 0;
			m_sessionKey = string.Empty;
			Send(target, method, Reply("logout", (int)TW_HUB_RESULT_CODE.TW_OK));
		}

		/// <summary>
		/// The member signs in to take the guest over: hands out the member's uid, the candidate for the bind.
		/// </summary>
		public void GuestAcquireUid(GameObject target, string method)
		{
			Dictionary<string, object> reply = Reply("guest/acquire_uid", (int)TW_HUB_RESULT_CODE.TW_OK);
			reply["uid"] = MemberUid.ToString();
			reply["did"] = DeviceId.ToString();
			Send(target, method, reply);
		}

		/// <summary>
		/// Binds the guest to the member: it is a guest no more, and the device is registered to the member.
		/// </summary>
		public void GuestBind(string guestUid, string did, GameObject target, string method)
		{
			Store store = Store.Load();
			long uid;
			if (long.TryParse(guestUid, out uid))
			{
				store.Guests.Remove(uid);
			}
			store.Member = MemberUid;
			store.Save();
			Send(target, method, Reply("guest/bind", (int)TW_HUB_RESULT_CODE.TW_OK));
		}

		public void AsyncRequest(string type, string json, GameObject target, string method)
		{
			JsonElement request = default(JsonElement);
			if (!string.IsNullOrEmpty(json))
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					request = doc.RootElement.Clone();
				}
			}

			Dictionary<string, object> reply = Reply(type, (int)TW_HUB_RESULT_CODE.TW_OK);
			switch (type)
			{
				case "device/registered":
					// Registered once a member has signed in here or taken a guest over.
					reply["is_registered"] = Store.Load().Member != 0;
					break;
				case "user/me":
					if (m_uid == 0)
					{
						m_uid = MemberUid;
					}
					reply["id"] = m_uid.ToString();
					reply["name"] = string.Empty;
					reply["picture"] = string.Empty;
					reply["fbid"] = string.Empty;
					reply["email"] = string.Empty;
					// The region this machine is set to; none when it runs on the invariant culture.
					reply["country"] = CultureInfo.CurrentCulture.Name.Length == 0 ? string.Empty : RegionInfo.CurrentRegion.TwoLetterISORegionName;
					reply["birthday"] = string.Empty;
					reply["gender"] = string.Empty;
					break;
				case "users":
					List<Dictionary<string, object>> users = new List<Dictionary<string, object>>();
					if (request.ValueKind == JsonValueKind.Object && request.TryGetProperty("uid_list", out JsonElement uidList) && uidList.ValueKind == JsonValueKind.Array)
					{
						foreach (JsonElement uid in uidList.EnumerateArray())
						{
							Dictionary<string, object> user = new Dictionary<string, object>();
							user["uid"] = uid.ValueKind == JsonValueKind.String ? uid.GetString() : uid.GetRawText();
							user["picture"] = string.Empty;
							users.Add(user);
						}
					}
					reply["user_list"] = users;
					break;
				case "friends/game":
					// No hub friends on this machine.
					reply["friend_list"] = new List<Dictionary<string, object>>();
					break;
				case "guest/create":
					Store created = Store.Load();
					long newGuest = NewNumber();
					created.Guests.Add(newGuest);
					created.Save();
					reply["guest_uid"] = newGuest.ToString();
					reply["did"] = DeviceId.ToString();
					break;
				case "guest/auth":
					long guestUid = 0;
					if (request.ValueKind == JsonValueKind.Object && request.TryGetProperty("guest_uid", out JsonElement guest))
					{
						long.TryParse(guest.ValueKind == JsonValueKind.String ? guest.GetString() : guest.GetRawText(), out guestUid);
					}
					// A guest made here and not yet bound to the member.
					reply["is_auth"] = Store.Load().Guests.Contains(guestUid);
					reply["did"] = DeviceId.ToString();
					break;
			}
			Send(target, method, reply);
		}

		public void SocialRequest(SocialService service, string type, string json, GameObject target, string method)
		{
			Send(target, method, Reply(type, (int)TW_HUB_RESULT_CODE.TW_USER_FACEBOOK_CANCEL));
		}

		/// <summary>
		/// The hub's web dialogs close at once with nothing changed; the Facebook one cannot sign in.
		/// </summary>
		public void ShowDialog(string type, GameObject target, string method)
		{
			int code = type == DIALOG_EDIT_FACEBOOK ? (int)TW_HUB_RESULT_CODE.TW_USER_FACEBOOK_CANCEL : (int)TW_HUB_RESULT_CODE.TW_OK;
			Send(target, method, Reply(TYPE_DIALOG, code));
		}

		private void Update()
		{
			// Replies queued while sending go out on the next frame.
			int count = m_replies.Count;
			for (int i = 0; i < count; i++)
			{
				(GameObject target, string method, string json) reply = m_replies.Dequeue();
				if (reply.target != null)
				{
					reply.target.SendMessage(reply.method, reply.json);
				}
			}
		}

		private static Dictionary<string, object> Reply(string type, int errorCode)
		{
			Dictionary<string, object> reply = new Dictionary<string, object>();
			reply["type"] = type;
			reply["error_code"] = errorCode;
			return reply;
		}

		private void Send(GameObject target, string method, Dictionary<string, object> reply)
		{
			m_replies.Enqueue((target, method, JsonSerializer.Serialize(reply, s_jsonOptions)));
		}

		/// <summary>
		/// A positive number below 2^53, so that it survives a JSON reader that keeps numbers as doubles.
		/// </summary>
		private static long NewNumber()
		{
			return System.Random.Shared.NextInt64(1, 1L << 53);
		}

		/// <summary>
		/// The hub's records on this machine: the guests made here, and the member the device is registered to (0: none).
		/// </summary>
		private sealed class Store
		{
			public List<long> Guests { get; set; } = new List<long>();
			public long Member { get; set; }

			private static string Path
			{
				get { return System.IO.Path.Combine(Application.persistentDataPath, "C2SHub.json"); }
			}

			public static Store Load()
			{
				return File.Exists(Path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Path)) : new Store();
			}

			public void Save()
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(Path, JsonSerializer.Serialize(this));
			}
		}

		private static long MachineNumber(string purpose)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(purpose + "/" + Environment.MachineName + "/" + Environment.UserName));
			long number = BitConverter.ToInt64(hash, 0) & ((1L << 53) - 1);
			return number == 0 ? 1 : number;
		}
	}
}
