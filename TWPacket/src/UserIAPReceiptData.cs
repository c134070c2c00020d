using System.Collections.Generic;

public class UserIAPReceiptData
{
    private Dictionary<string, InAppManager.InAppResultInfo> data;

    public UserIAPReceiptData()
    {
        data = new Dictionary<string, InAppManager.InAppResultInfo>();
    }

    /// <summary>
    /// Builds a new store holding only successful receipts for this user; each add into it also
    /// triggers a save.
    /// </summary>
    public UserIAPReceiptData GetReadyReceiptStateGetDatas(long wz_userid)
    {
        UserIAPReceiptData resultData = new UserIAPReceiptData();

        foreach ( string key in data.Keys )
        {
            if ( data[key].eStep == InAppManager.ResultParseErrorCode.SUCCESS )
            {
                if ( data[ key ].uid == wz_userid )
                {
                    resultData.Add_ReceiptData( key, data[ key ] );
                }
            }
        }
        return resultData;
    }

    /// <summary>
    /// Returns whichever entry the dictionary enumerates first, or null when the store is empty.
    /// </summary>
    public InAppManager.InAppResultInfo GetReadyRecevieItem()
    {
        foreach ( string key in data.Keys )
        {
            return data[key];
        }

        return null;
    }

    public int Count
    {
        get
        {
            return data.Count;
        }
    }

    /// <summary>
    /// Returns the first entry matching the state, the user and a SUCCESS step, or null.
    /// </summary>
    public InAppManager.InAppResultInfo GetIap_ResultData_Referz_DataWithState_And_ClanUserID( int eState, long wz_userid )
    {
        foreach ( string key in data.Keys )
        {
            if ( data[ key ].nReceiptReferenceState == eState )
            {
                if ( data[ key ].uid == wz_userid )
                {
                    if ( data[ key ].eStep == InAppManager.ResultParseErrorCode.SUCCESS )
                    {
                        return data[ key ];
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Null or empty keys are ignored. An existing key keeps its old value and nothing is saved.
    /// </summary>
    public void Add_ReceiptData( string in_key, InAppManager.InAppResultInfo _inAppResultInfo )
    {
        if ( in_key == null || in_key == string.Empty )
        {
            return;
        }

        if ( data.ContainsKey( in_key ) )
        {
            return;
        }

        data.Add( in_key, _inAppResultInfo );
        UserDataManager.Save();
    }

    /// <summary>
    /// Removes before adding because Add_ReceiptData skips existing keys. The save happens once,
    /// inside the add.
    /// </summary>
    public void ReAdd_ReceiptData( string in_key, InAppManager.InAppResultInfo _inAppResultInfo )
    {
        if ( in_key == null || in_key == string.Empty )
        {
            return;
        }

        if ( !data.ContainsKey( in_key ) )
        {
            Add_ReceiptData( in_key, _inAppResultInfo );
            return;
        }

        bool result = data.Remove( in_key );
        Add_ReceiptData(in_key, _inAppResultInfo);
    }

    public InAppManager.InAppResultInfo Get_ReceiptData( string in_key )
    {
        if ( in_key == null || in_key == string.Empty )
        {
            return null;
        }

        if ( !data.ContainsKey( in_key ) )                                  return null;

        return data[ in_key ];
    }

    public void Remove_ReceiptData( string in_key )
    {
        if ( in_key == null || in_key == string.Empty )
        {
            return;
        }

        // Only an actual removal triggers a save.
        if ( !data.ContainsKey( in_key ) )                                  return;

        bool result = data.Remove( in_key );
        UserDataManager.Save();
    }

    /// <summary>
    /// Each receipt key becomes a field name in one JSON object, with that receipt's GetJSON as its
    /// value.
    /// </summary>
    public string OutReciptJsonDatas()
    {
        JSONObject tot_root = JSONObjectPool.Get();

        foreach( KeyValuePair< string, InAppManager.InAppResultInfo > kv in data )
        {
            tot_root.AddField( kv.Key, kv.Value.GetJSON() );
        }

        return tot_root.ToString();
    }
}
