/*
 * MakePacket copies one unit's stats into the outgoing JSON. DealByServerRet then sends the
 * resource ids of every unit in Game.newUnitSet as a TWReqUnitCollectionSetting request.
 */
using System.Collections.Generic;
using UnityEngine;
using Jurassic;
using JsonFx.Json;
namespace TWPacket
{
	public class TWReqCheatUnitCreate : IProtocol
	{
		public JSONObject MakePacket(JSONObject jsonSend, params object[] options)
		{
			// options must contain at least one element. A null first element leaves jsonSend
			// unchanged, while any other type fails the cast.
			TWUnitInstance UnitInstance = (TWUnitInstance)options [0];
			if (UnitInstance != null) {
				jsonSend.AddField ("unit_rsc_id", UnitInstance.rsc_id);
				jsonSend.AddField ("unit_quality", UnitInstance.quality_now_preinit);
				jsonSend.AddField ("unit_powerup", UnitInstance.powerup_lv);
				jsonSend.AddField ("unit_level", UnitInstance.level);
				jsonSend.AddField ("unit_experience", UnitInstance.unit_exp);
				jsonSend.AddField ("unit_breakout_cnt", UnitInstance.breakout_cnt);
				jsonSend.AddField ("unit_awaken", UnitInstance.is_awaken);
			}
			return jsonSend;
		}
		public void DealByServerRet(JSONObject jsonRecv, TWNetResult recv)
		{
			TWUnitInstance unitInstance = ScriptableObject.CreateInstance<TWUnitInstance> ();
			List<int> collectionUnits = new List<int> ();
			// Collects one rsc_id per unit; an empty set sends an empty list.
			foreach (TWUnitInstance ins in Game.newUnitSet)
				collectionUnits.Add(ins.rsc_id);
		
			TWNetResult result = TWNetwork.RequestPacket ("TWReqUnitCollectionSetting", collectionUnits);
		}
	}
}
