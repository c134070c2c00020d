/*
 * Sends the player's party setup to the server and ignores the reply. MakePacket takes a list of
 * parties as its only param and turns each one into an object with its id, its members as the
 * slots' unit ids in slot order, and its friend slot number, all inside a pooled JSON array. A
 * null list sends an empty array, and null entries in the list are left out.
 */
using UnityEngine;
using Jurassic;
using System.Collections.Generic;

namespace TWPacket
{
    public class TWReqPartyListSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // The param must be a List<Party> or null; any other type makes the cast throw
            // InvalidCastException.
            List<Party> parties = (List<Party>) param[0];

            JSONObject jsonParties = JSONObjectPool.Get(JSONObject.Type.ARRAY);

            if ( parties != null )
            {
                int i=0;

                foreach(Party party in parties)
                {
                    ++i;

                    // A null party adds nothing, so the array can be shorter than the list: three
                    // parties with one null give two objects.
                    if ( party == null)
                    {
                        
                    }
                    else
                    {
                        JSONObject jsonParty = JSONObjectPool.Get();
                        
                        jsonParty.AddField("partyid",party.rsc_id);

                        JSONObject jsonMembers = JSONObjectPool.Get(JSONObject.Type.ARRAY);

                        foreach( PartySlot pslot in party.party_slot_list)
                        {
                            // Members are sent as the slots' unit ids in list order.
                            jsonMembers.Add(pslot.uuid);
                        }

                        jsonParty.AddField("member", jsonMembers);
                        jsonParty.AddField("frd_idx", party.FriendSlotNumber);

                        jsonParties.Add(jsonParty);
                    }
                }

            }
            

            // The party field is always added, even when it is empty, so the server always gets a
            // party array.
            jsonData.AddField("party", jsonParties);

            return jsonData;
        }
		
		/// <summary>
		/// The reply changes no local state; the client keeps the setup it sent.
		/// </summary>
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            // Do Nothing...
		}
    }
}
