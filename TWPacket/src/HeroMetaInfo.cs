
/// <summary>
/// Holds body and two weapon ids with their anchor strings, read from and written to JSON under the
/// ef_ keys. The JSON constructor sets only fields whose key is present, truncating numbers to int,
/// so absent ids stay 0 and absent anchors null. The other constructor copies all six values.
/// ToJson writes all six, using key constants that match the literals the constructor reads, into
/// an object from JSONObjectPool.Get() called without a type.
/// </summary>
public class HeroMetaInfo {

    private const string ef_body_id = "ef_body_id";
    private const string ef_body_anchor = "ef_body_anchor";
    private const string ef_weapon_1_id = "ef_weapon_1_id";
    private const string ef_weapon_1_anchor = "ef_weapon_1_anchor";
    private const string ef_weapon_2_id = "ef_weapon_2_id";
    private const string ef_weapon_2_anchor = "ef_weapon_2_anchor";

    public int body_id;
    public string body_anchor;
    public int weapon_1_id;
    public string weapon_1_anchor;
    public int weapon_2_id;
    public string weapon_2_anchor;

	// Constructor
	public HeroMetaInfo(JSONObject jo) 
    {
        if (jo["ef_body_id"] != null) 
            body_id = (int)jo["ef_body_id"].n;
        if (jo["ef_body_anchor"] != null) 
            body_anchor = jo["ef_body_anchor"].str;
        if (jo["ef_weapon_1_id"] != null) 
            weapon_1_id = (int)jo["ef_weapon_1_id"].n;
        if (jo["ef_weapon_1_anchor"] != null)
            weapon_1_anchor = jo["ef_weapon_1_anchor"].str;
        if (jo["ef_weapon_2_id"] != null)
            weapon_2_id = (int)jo["ef_weapon_2_id"].n;
        if (jo["ef_weapon_2_anchor"] != null)
            weapon_2_anchor = jo["ef_weapon_2_anchor"].str;

    }

	public HeroMetaInfo(int body_id, string body_anchor, int weapon_1_id, string weapon_1_anchor, int weapon_2_id, string weapon_2_anchor) {
		this.body_id = body_id;
        this.body_anchor = body_anchor;
		this.weapon_1_id = weapon_1_id;
		this.weapon_1_anchor = weapon_1_anchor;
        this.weapon_2_id = weapon_2_id;
        this.weapon_2_anchor = weapon_2_anchor;
	}

    public JSONObject ToJson()
    {
        JSONObject jo = JSONObjectPool.Get();

        jo.AddField(ef_body_id, body_id);
        jo.AddField(ef_body_anchor, body_anchor);
        jo.AddField(ef_weapon_1_id, weapon_1_id);
        jo.AddField(ef_weapon_1_anchor, weapon_1_anchor);
        jo.AddField(ef_weapon_2_id, weapon_2_id);
        jo.AddField(ef_weapon_2_anchor, weapon_2_anchor);

        return jo;
    }
}
