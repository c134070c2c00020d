using UnityEngine;
using Jurassic;
using System.Collections.Generic;

namespace TWPacket
{
    public class TWReqPartyListSetting : IProtocol
    {
        public JSONObject MakePacket(JSONObject jsonData, params System.Object[] param)
        {
            // param[0] must be a List<Party>. A null list still sends an empty "party" array.
            List<Party> parties = (List<Party>) param[0];

            JSONObject jsonParties = JSONObjectPool.Get(JSONObject.Type.ARRAY);

            if ( parties != null )
            {
                int i=0;

                foreach(Party party in parties)
                {
                    ++i;

                    // Null parties are left out, so the array can hold fewer entries than the
                    // list.
                    if ( party == null)
                    {
                        
                    }
                    else
                    {
                        JSONObject jsonParty = JSONObjectPool.Get();
                        
                        jsonParty.AddField("partyid",party.rsc_id);

                        JSONObject jsonMembers = JSONObjectPool.Get(JSONObject.Type.ARRAY);

                        foreach( PartySlot pslot in party.members)
                        {
                            // Members are sent as slot indexes in list order.
                            jsonMembers.Add(pslot.index);
                        }

                        jsonParty.AddField("member", jsonMembers);
                        jsonParty.AddField("frd_idx", party.friend_idx);

                        jsonParties.Add(jsonParty);
                    }
                }

            }
            

            jsonData.AddField("party", jsonParties);

            return jsonData;
        }
		
		public void DealByServerRet(JSONObject jsonData, TWNetResult result)
		{
            // Do Nothing...
		}
    }
}
