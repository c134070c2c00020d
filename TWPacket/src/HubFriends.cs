/*
 * Rebuilds the local friend list from the hub's "friend_list" reply. On success the list is
 * cleared first, and each non-null entry becomes a Friend added through TWSocial.AddFriendToList.
 * After that, either the recommended-friend list is requested or the invite list is refreshed.
 * Input unlock and Release run for every status.
 */
using System;
using NordaZa;

public class HubFriends : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);
        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // Clearing before the loop makes the reply replace the list rather than add to it, so
            // an empty friend_list leaves the list empty.
            TWSocial.ClearFriendList();

            JSONObject _friend;
            JSONObject j = m_jsonObject.GetField("friend_list");

            for (int i = 0; i < j.list.Count; ++i)
            {
				_friend = j.list[i];
				if (_friend != null)
				{
					Friend Friend = new Friend();

					// An unparseable uid is stored as 0 instead of skipping the entry.
					if (!Int64.TryParse(_friend.GetField("uid").str, out Friend.m_kSocialInfo.m_nPlatformUid))
                    {
						Friend.m_kSocialInfo.m_nPlatformUid = 0;
                    }
					Friend.m_kSocialInfo.uidForAppleReview = _friend.GetField("id").str;

					// Name and fbid are assigned only when present and otherwise keep the new
					// Friend's defaults, while picture and country are assigned even when null.
					if (_friend.GetField("name").str != null)
                    {
						Friend.m_kSocialInfo.userName = _friend.GetField("name").str;
                    }
					if (_friend.GetField("fbid").str != null)
                    {
						Friend.m_kSocialInfo.m_stFacebookUid = _friend.GetField("fbid").str;
                    }
					Friend.m_kSocialInfo.m_avatarURL = _friend.GetField("picture").str;
					Friend.m_kSocialInfo.country = _friend.GetField("country").str;

                    TWSocial.AddFriendToList(Friend);
				}
            }

            // When the recommend count is positive, the invite list is not refreshed here.
            if (TWSocial.recommendFriendCount > 0)
            {
                TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqFriendRecommendListPlatform");
            }
            else
            {
                TWSocial.Instance.UpdateInviteFriendsList(isLog: true);
            }
        }

        GameUI.Instance.UnlockInput();
        Release();
    }

    // for client

    public override void Release()
    {
        base.Release();
    }
}
