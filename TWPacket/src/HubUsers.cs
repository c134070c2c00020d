/*
 * Applies profile picture URLs from the hub's "user_list" reply. Each entry's uid is matched
 * against arena ranker records or boss raid user records, depending on which sub-state is stacked.
 * It is also matched against the friend list when a refresh is pending. The isRefreshFriendList
 * flag is cleared after the loop, so one reply serves one refresh.
 */
using System;
using NordaZa;
using UnityEngine;

public class HubUsers : AbstractHubCallback
{
    // from server

    public override void OnReceive(JSONObject _result)
    {
        base.OnReceive(_result);

        if (m_nStatus == (int)TW_HUB_RESULT_CODE.TW_OK)
        {
            JSONObject _user;
            JSONObject j = m_jsonObject.GetField("user_list");

            if (j != null)
            {
                for (int i = 0; i < j.list.Count; ++i)
                {
                    _user = j.list[i];

                    if (_user != null)
                    {
                        Int64 _uid = 0;
                        // An unparseable uid becomes 0 and is still used for the lookups below.
                        if (!Int64.TryParse(_user.GetField("uid").str, out _uid))
                        {
                            _uid = 0;
                        }

                        // ranking item
                        if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_ARENA))
                        {
                            RankerInfo[] _rankerInfoArray = RankData.Instance.GetRankerInfoListAll(_uid);
                            // Every non-null record in the returned array is updated, so one uid
                            // can update several ranker records.
                            for (int _i = 0; _i < _rankerInfoArray.Length; _i++)
                            {
                                if (_rankerInfoArray[_i] != null)
                                {
                                    _rankerInfoArray[_i].friendData.m_kSocialInfo.SetPictureUrl(_user.GetField("picture").str);
                                }
                            }
                        }
                        // boss raid
                        else if (Game.IsStackedSubGameState(Game.SUB_GAME_STATE.SUBSTATE_BOSS_RAID_UI))
                        {
                            BossRaidUserInfo[] _bossRaidUserInfoArray = Game.bossRaid.GetBossRaidUserInfoListAll(_uid);
                            for (int _i = 0; _i < _bossRaidUserInfoArray.Length; _i++)
                            {
                                if (_bossRaidUserInfoArray[_i] != null)
                                {
                                    _bossRaidUserInfoArray[_i].pictureUrl = _user.GetField("picture").str;
                                    // isPictureSet is set even when the picture field is null.
                                    _bossRaidUserInfoArray[_i].isPictureSet = true;
                                }
                            }
                        }

                        // friend list
                        if (TWSocial.Instance.isRefreshFriendList)
                        {
                            Friend friend = TWSocial.Instance.GetFriend(_uid);
                            if (friend != null)
                            {
                                friend.m_kSocialInfo.m_avatarURL = _user.GetField("picture").str;
                            }
                        }

                    }
                }
            }

            // The flag is reset only on an OK status, even when user_list is null. On other
            // statuses it stays set for the next reply.
            if (TWSocial.Instance.isRefreshFriendList)
            {
                TWSocial.Instance.isRefreshFriendList = false;
            }
        }

        Release();
    }

    public override void Release()
    {
        base.Release();
    }
}
