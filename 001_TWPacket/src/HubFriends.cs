using System;
using NordaZa;
using TWNetworkLibrary;

/// <summary>
/// Rebuilds the friend list from the server reply, then moves on to recommendations or the invite
/// list.
/// </summary>
public class HubFriends : AbstractHubCallback
{
    // from server

    public override void OnResponse(JSONObject _result)
    {
        base.OnResponse(_result);
        if (code == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            // The list is cleared first so a repeated reply does not add duplicate friends.
            TWSocial.ClearFriendList();

            JSONObject _friend;
            JSONObject j = twResult.GetJSONObject("friend_list");

            for (int i = 0; i < j.list.Count; ++i)
            {
				_friend = j.list[i];
				// Null entries are skipped.
				if (_friend != null)
				{
					Friend Friend = new Friend();

					if (!Int64.TryParse(_friend.GetJSONObject("uid").str, out Friend.data.uidFromServer))
                    {
						// An unparseable uid is kept as 0 rather than dropping the friend.
						Friend.data.uidFromServer = 0;
                    }
					Friend.data.uidForAppleReview = _friend.GetJSONObject("id").str;

					// Name and fbid are written only when present, so a missing value keeps the
					// new Friend's default. Picture and country may end up null.
					if (_friend.GetJSONObject("name").str != null)
                    {
						Friend.data.userName = _friend.GetJSONObject("name").str;
                    }
					if (_friend.GetJSONObject("fbid").str != null)
                    {
						Friend.data.uidFromFB = _friend.GetJSONObject("fbid").str;
                    }
					Friend.data.pictureURL = _friend.GetJSONObject("picture").str;
					Friend.data.country = _friend.GetJSONObject("country").str;

                    TWSocial.AddFriendToList(Friend);
				}
            }

            // Recommendations are requested only when some are expected; otherwise the invite list
            // is refreshed directly.
            if (TWSocial.recommendFriendCount > 0)
            {
                TWNetResult _reqPacket = TWNetwork.RequestPacket("TWReqFriendRecommendListPlatform");
            }
            else
            {
                TWSocial.instance.UpdateInviteFriendsList(isLog: true);
            }
        }

        GameUI.Instance.UnlockInput();
        OnFinally();
    }

    // for client

    public override void OnFinally()
    {
        base.OnFinally();
    }
}
