// Stands in for the game's server: one hero an account holds, written as the client's CommonPacket.ParseUnit reads it.
using System;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public class AccountUnit
	{
		public long Id;
		public int RscId;
		public int Exp;
		public bool Locked;
		/// <summary>Power-up level and the bonus to its next chance, breakouts taken, awakened, quality (evolutions).</summary>
		public int PowerupLv;
		public int PowerupBonus;
		public int BreakoutCnt;
		public bool Awaken;
		public int Quality;
		/// <summary>Equipment worn in the weapon, accessory A and accessory B slots (0 = none).</summary>
		public readonly long[] Worn = new long[3];

		public int Level { get { return Math.Min(GameData.UnitLevelFor(Exp), LevelMax); } }

		/// <summary>Each breakout raises the maximum level.</summary>
		public int LevelMax { get { return GameData.UnitMaxLevel + HeroHandlers.BreakoutLevels * BreakoutCnt; } }

		public JsonObject ToJson()
		{
			JsonObject o = new JsonObject();
			o["unit_id"] = Id;
			o["unit_rsc_id"] = RscId;
			o["exp"] = Exp;
			o["level_now"] = Level;
			o["level_max"] = LevelMax;
			o["powerup_bonus_rate"] = PowerupBonus;
			o["powerup_lv"] = PowerupLv;
			o["breakout_cnt"] = BreakoutCnt;
			o["quality_now"] = Quality;
			o["missing_lock"] = Locked ? 1 : 0;
			o["working_state"] = 0;
			o["awaken"] = Awaken ? 1 : 0;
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
			o["powerup_lv"] = PowerupLv;
			o["quality_now"] = Quality;
			o["level_now"] = Level;
			return o;
		}
	}
}
