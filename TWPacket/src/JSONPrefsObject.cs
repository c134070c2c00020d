using System.Text;

/// <summary>
/// A JSON object kept encrypted under one name: in PlayerPrefs, or in a file of that name when
/// useFile is set. Load reads and decrypts it; Save encrypts and writes it. What cannot be read
/// or decrypted loads as an empty object, and what cannot be encrypted is not written.
/// </summary>
public class JSONPrefsObject
{
    string name;
    bool useFile;
    JSONObject json;

    public JSONPrefsObject(string name, bool useFile)
    {
        this.name = name;
        this.useFile = useFile;
        json = JSONObjectPool.Get();
    }

    public void Load(string key, string iv)
    {
        byte[] plain = null;
        if (useFile)
        {
            byte[] data = FileUtil.ReadFile(name);
            if (data != null)
                plain = Security.Decrypt(data, key, iv);
        }
        else if (FileUtil.IsPrefs(name))
        {
            plain = Security.Decrypt(FileUtil.LoadPrefs(name, string.Empty), key, iv);
        }

        if (plain != null)
            json = JSONObjectPool.Get(Encoding.UTF8.GetString(plain));
    }

    public void Save(string key, string iv)
    {
        byte[] data = Security.Encrypt(Encoding.UTF8.GetBytes(json.ToString()), key, iv);
        if (data == null)
            return;

        if (useFile)
        {
            FileUtil.WriteFile(data, name);
        }
        else
        {
            UnityEngine.PlayerPrefs.SetString(name, System.Convert.ToBase64String(data));
            UnityEngine.PlayerPrefs.Save();
        }
    }

    public void AddField(string field, JSONObject value)
    {
        json.AddField(field, value);
    }

    public void AddField(string field, string value)
    {
        json.AddField(field, value);
    }

    public override string ToString()
    {
        return json.ToString();
    }
}
