/*
 * Handles the friend list reply. It rebuilds TWSocial's friends from friend_list, refreshes
 * whichever friend UI is open, and passes to HubManager.Users the friends that have no avatar URL.
 * evy(result) calls the list overload first, so both the UI and the avatar scan see the rebuilt
 * list. The list overload drops null entries and entries with an empty nickname, and it sorts with
 * notification only after first loading. Two early returns, one on PlayerInfo.qmy and one on an
 * open party select UI, skip setting friendListChanged and skip the HubManager.Users call.
 */
using UnityEngine;
using System.Collections.Generic;
using GarsaTo;


/// <summary>
/// 19. 친구 목록 요청(A1019)
/// 
/// 
/// 요청 메시지
/// {
///   nativeSessionKey	: "key1234"
/// }
/// 
/// 응답 메시지
/// {
///   friend_list	:  [
///                     {
///                       user_id	: 300001,
///                       last_login_time	: "2013-10-31 10:00:00"
///                      },
///                     {
///                       user_id	: 300002,
///                       last_login_time	: "2013-11-11 10:00:00"
///                     }
///   ]
/// }
/// </summary>
namespace TWPacket
{
    public class TWReqFriendList : IProtocol
    {
        public JSONObject MakePacket(JSONObject param, params object[] args)
        {
            return param;
        }


        public void DealByServerRet(JSONObject result, TWNetResult response)
        {
            evy(result, response);
        }


        public static void evy(JSONObject result, TWNetResult response)
        {
            JSONObject objectValue;
            objectValue = result.GetField("friend_list");
            evy(objectValue);
            // Cleared even when friend_list is missing and the list overload returns without
            // changing anything.
            UserStat.MyStat.NeedRefreshFriendList = false;

            if (PlayerInfo.qmy == true) return;
            // This branch returns right after iqp, so unlike the social home branch it skips
            // everything below.
            if (true == Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI))
            {
                PartySelectUIPopupState partySelectUIPopupState;
                partySelectUIPopupState = Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_PARTY_SELECT_UI) as PartySelectUIPopupState;
                partySelectUIPopupState.iqp();
                return;
            }
            else
            {
                if (true == Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI))
                {
                    SocialPopupState socialPopupState;
                    socialPopupState = (SocialPopupState)Game.GetSubGSO(Game.SUB_GAME_STATE.SUBSTATE_SOCIAL_HOME_UI);
                    socialPopupState.SetFriendCount();
                    socialPopupState.SetAlarmFlag();
                }
            }

            TWSocial.Instance.friendListChanged = true;
            List<long> usersNotUnits;
            usersNotUnits = new List<long>();

            // Only friends whose avatar is empty are collected for HubManager.Users.
            for (int i = 0; i < TWSocial.friendsCount; i = i + 1)
            {
                Friend f;
                // GetFriend(i) indexes the list rebuilt above, bounded by TWSocial.friendsCount.
                f = TWSocial.Instance.GetFriend(i);

                if (f.m_kSocialInfo.m_avatarURL == string.Empty)
                {
                    usersNotUnits.Add(f.m_kSocialInfo.m_nPlatformUid);
                }
            }

            // With PlayerInfo.isGuest false, both trailing arguments are 0L instead of PlayerInfo.guestUid
            // and DeviceInfo.didFromServer.
            if (PlayerInfo.isGuest == true)
            {
                // For a guest, the guest uid and the server-issued device id are sent along with
                // the uid array.
                HubManager.Users(usersNotUnits.ToArray(), PlayerInfo.guestUid, DeviceInfo.didFromServer);
            }
            else
            {
                HubManager.Users(usersNotUnits.ToArray(), 0L, 0L);
            }
        }


        /// <summary>
        /// ClearFriends runs before the loop, so a null list leaves the old friends in place while an empty
        /// array clears them.
        /// </summary>
        public static void evy(JSONObject friendList)
        {
            if (friendList == null) return;

            // Clearing happens only after the null check, so every entry accepted below goes into
            // an emptied list.
            TWSocial.Instance.ClearFriends();

            for (int i = 0; i < friendList.Count; i = i + 1)
            {
                JSONObject temp;
                temp = friendList[i];

                if (temp != null && temp.type != JSONObject.Type.NULL)
                {
                    // An entry whose nickname is an empty string is skipped and never becomes a
                    // friend.
                    if (temp.GetField("nickname").str != string.Empty)
                    {
                        Friend friend;
                        friend = new Friend();
                        friend.GetFriendData(temp);
                        TWSocial.AcceptFriend(friend);
                    }
                }
            }

            // SortFriends runs while Game.isFirstLoading is true, and SortFriendsAndNotify runs afterwards.
            if (Game.isFirstLoading == false)
            {
                TWSocial.Instance.SortFriendsAndNotify();
            }
            else
            {
                TWSocial.Instance.SortFriends();
            }
        }
    }
}
