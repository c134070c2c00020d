using UnityEngine;
using GarsaTo;


/// <summary>
/// 30. 친구 유닛 정보 요청(A1030)
/// 
/// 
/// 요청 메시지
/// {
///   nativeSessionKey	: "key1234",
///   user_id	          : 100001,
///   stage_id	        : 41003
/// }
/// 
/// 응답 메시지
/// {
///   friend_user_id	: 300001,
///   friend_unit_id : 5000001,
///   jewel_list	 : [  {jewel_instance_id:15006, jewe_id:6006},{jewel_instance_id:15007,jewe_id:6007},{...}  ],
///    equipment_list	: [  { equipment_instance_id: 25006,  equipment_id        : 2006,jewel_id_head       : 6006, jewel_id_body       : 6006,
///        jewel_id_leg        : 6006},{ equipment_instance_id  : 25007  equipment_id        : 2007, jewel_id_head       : 6007,jewel_id_head       : 6007,
///        jewel_id_leg        : 6007},{...}  ],
///    
///    unit :
///    {
///     user_id : 300001, 
///     unit_instance_id : 5000001, 
///     unit_id          : 4000005, 
///     equipment_id     : 25001, 
///     jewel_id_head    : 1000002, 
///     jewel_id_body    : 1000002,  
///     jewel_id_leg     : 1000002, 
///     unit_plus_hp     : 0, 
///     unit_plus_atk    : 0, 
///     unit_plus_def    : 0, 
///     unit_plus_move   : 0, 
///     unit_plus_family : 0, 
///     exp              : 0,      
///     level            : 1,      
///     hp               : 2313,   
///     atk              : 136,    
///     def              : 27,     
///     family           : 28,     
///     move             : 5,      
///     hp_max           : 2313,   
///     atk_max          : 419,    
///     def_max          : 117,    
///     family_max       : 28,     
///     move_max         : 5,      
///     exp_max          : 77099,  
///     hp_min           : 1523,   
///     atk_min          : 136,    
///     def_min          : 27,     
///     family_min       : 28,     
///     move_min         : 5,      
///     exp_min          : 0,      
///     unit_skill_state : 0
///    }
/// }
/// </summary>
namespace TWPacket
{
    /// <summary>
    /// Fetches one unit of another user (A1030) and writes it into the matching Friend object,
    /// wherever that object is held.
    /// </summary>
    public class TWReqFriendUnitInfo : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            // Both args must be boxed longs. The reply is matched by the friend_user_id sent here,
            // not by anything in the reply.
            param.SetField("friend_user_id", (long)args[0]);
            param.SetField("friend_unit_id", (long)args[1]);

            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            JSONObject requestParam;
            // The key is read back from the sent request (reqdata). If friend_user_id is
            // null-typed there, userId stays 0.
            requestParam = response.reqPacket.GetField("reqdata");

            long userId;
            userId = 0;

            if (requestParam.GetField("friend_user_id").type != JSONObject.Type.NULL)
            {
                userId = requestParam.GetField("friend_user_id").n;
            }

            Friend friend;
            friend = TWSocial.Instance.GetFriend(userId);

            // Lookup order is qmq.gox, then the GetVisitor entries, then GetPlatformFriend, then goz. A later list is
            // searched only if no earlier one matched.
            if (friend == null)
            {
                for (int i = 0; i < TWSocial.visitorCount; i = i + 1)
                {
                    Friend visitor;
                    visitor = TWSocial.GetVisitor(i);

                    // There is no break, so if several entries share the id, the last one wins.
                    if (visitor.id == userId)
                    {
                        friend = visitor;
                    }
                }
            }


            if (friend == null)
            {
                for (int i = 0; i < TWSocial.recommendFriendCount; i = i + 1)
                {
                    Friend hubFriend;
                    hubFriend = TWSocial.GetPlatformFriend(i);

                    if (hubFriend.id == userId)
                    {
                        friend = hubFriend;
                    }
                }
            }

            if (friend == null)
            {
                for (int i = 0; i < TWSocial.invitedFriendCount; i = i + 1)
                {
                    Friend recv;
                    recv = TWSocial.GetInvitedFriend(i);

                    if (recv.id == userId)
                    {
                        friend = recv;
                    }
                }
            }
            
            // If no list holds the user, the reply is dropped.
            if (friend != null)
            {
                // jewel_list, equipment_list and unit are applied in that order.
                JSONObject jewelListObject;
                jewelListObject = result.GetField("jewel_list");
                friend.FriendJewelData(jewelListObject);

                JSONObject equipmentListObject;
                equipmentListObject = result.GetField("equipment_list");
                friend.FriendEquipData(equipmentListObject);

                JSONObject unitObject;
                unitObject = result.GetField("unit");
                friend.FriendUnitData(unitObject);
            }
        }
    }
}
