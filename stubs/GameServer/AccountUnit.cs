// Stands in for the game's server: one hero an account holds, written as the client's CommonPacket.ParseUnit reads it.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class AccountUnit
	{
		public long Id;
		public int RscId;
		public int Exp;
		public bool Locked;
		/// <summary>Equipment worn in the weapon, accessory A and accessory B slots (0 = none).</summary>
		public readonly long[] Worn = new long[3];

		public int Level { get { return GameData.UnitLevelFor(Exp); } }

		public JsonObject ToJson()
		{
			JsonObject o = new JsonObject();
			o["unit_id"] = Id;
			o["unit_rsc_id"] = RscId;
			o["exp"] = Exp;
			o["level_now"] = Level;
			o["level_max"] = GameData.UnitMaxLevel;
			o["powerup_bonus_rate"] = 0;
			o["powerup_lv"] = 0;
			o["breakout_cnt"] = 0;
			o["missing_lock"] = Locked ? 1 : 0;
			o["working_state"] = 0;
			o["awaken"] = 0;
			o["atk_mount_state"] = 0;
			o["def_mount_state"] = 0;
			o["acc_mount_state"] = 0;
			EquipmentHandlers.WriteWorn(this, o);
			return o;
		}

		/// <summary>The short form friends and boss slots use.</summary>
		public JsonObject ToBossJson()
		{
			JsonObject o = new JsonObject();
			o["unit_id"] = Id;
			o["unit_rsc_id"] = RscId;
			o["powerup_lv"] = 0;
			o["quality_now"] = 0;
			o["level_now"] = Level;
			return o;
		}
	}
}
