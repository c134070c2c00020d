using System.IO;
using UnityEngine;

/// <summary>
/// Files of the client's cache and values kept in PlayerPrefs.
/// </summary>
public class FileUtil
{
    public static bool ExistsFile(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Null when the file is not there.
    /// </summary>
    public static byte[] ReadFile(string path)
    {
        if (File.Exists(path) == false)
            return null;

        return File.ReadAllBytes(path);
    }

    /// <summary>
    /// Creates the folder of the file when it is missing.
    /// </summary>
    public static void WriteFile(byte[] data, string path)
    {
        string dir = Path.GetDirectoryName(path);
        if (string.IsNullOrEmpty(dir) == false && Directory.Exists(dir) == false)
            Directory.CreateDirectory(dir);

        File.WriteAllBytes(path, data);
    }

    public static void DeleteFileOrDirectory(string path)
    {
        if (File.Exists(path))
            File.Delete(path);
        else if (Directory.Exists(path))
            Directory.Delete(path, true);
    }

    public static bool IsPrefs(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static string LoadPrefs(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
}
