/*
 * Reads and writes protobuf data through one shared WtRSCProtocol instance, from game resources,
 * files or byte arrays. The encrypted variants run Serialize and Deserialize through Security with
 * the given key and iv. Each loader returns default(T0) when its source is missing. Only the
 * byte-array Deserialize catches ProtoException; the other loaders let errors propagate.
 */
using UnityEngine;
using System;
using System.IO;
using ProtoBuf;
using GarsaTo;

public static class ProtoLoader
{
    static WtRSCProtocol protocol = new WtRSCProtocol();

    public static T0 LoadFromResource<T0>(string path)
    {
        TextAsset ta = Game.contents.Load(path, typeof(TextAsset)) as TextAsset;
        if (ta == null)
            return default(T0);

        T0 res = default(T0);
        using (MemoryStream stream = new MemoryStream(ta.bytes))
        {
            res = (T0)protocol.Deserialize(stream, null, typeof(T0));
        }


        return res;
    }

    public static T0 LoadFromFile<T0>(string path)
    {
        if (!FileUtil.ExistsFile(path))
            return default(T0);

        T0 res = default(T0);
        using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
        {
            res = (T0)protocol.Deserialize(stream, null, typeof(T0));
        }

        return res;
    }



    /// <summary>
    /// The file path is path + filename with nothing between them, so path needs its own trailing
    /// separator. The directory is created when it doesn't exist.
    /// </summary>
    public static void SaveToFile<T0>(string path, string filename, T0 obj)
    {
        if (!Directory.Exists(path))
        {
            DirectoryInfo directoryInfo = Directory.CreateDirectory(path);
        }

        using (FileStream stream = new FileStream(path + filename, FileMode.Create))
        {
            protocol.Serialize(stream, obj);
        }
    }
    public static Byte[] Serialize<T0>(T0 obj)
    {
        Byte[] res = null;
        using (MemoryStream stream = new MemoryStream())
        {
            protocol.Serialize(stream, obj);
            res = stream.ToArray();
        }
        return res;
    }

    /// <summary>
    /// Data protobuf rejects yields default(T0) instead of an exception, and LoadEncrypted relies
    /// on this.
    /// </summary>
    public static T0 Deserialize<T0>(Byte[] data)
    {
        T0 obj;

        using (MemoryStream stream = new MemoryStream(data))
        {
            try
            {
                obj = (T0)protocol.Deserialize(stream, null, typeof(T0));
            }
            catch (ProtoBuf.ProtoException)
            {
                return default(T0);
            }
        }

        return obj;
    }

    public static T0 LoadEncrypted<T0>(string path, string key, string iv)
    {
        Byte[] encryptData = FileUtil.ReadFile(path);
        // A missing or empty file yields default(T0) without calling Decrypt.
        if (encryptData == null || encryptData.Length <= 0)
            return default(T0);

        Byte[] decryptData = Security.Decrypt(encryptData, key, iv);

        return Deserialize<T0>(decryptData);
    }

    public static void SaveEncrypted<T0>(string path, T0 obj, string key, string iv)
    {
        Byte[] decryptData = Serialize(obj);

        // When serializing gives no bytes, nothing is written and an existing file stays as it
        // was.
        if (decryptData == null || decryptData.Length <= 0)
            return;

        Byte[] encryptData = Security.Encrypt(decryptData, key, iv);

        FileUtil.WriteFile(encryptData, path);
    }
}
