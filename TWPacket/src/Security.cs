using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The client's AES (CBC, PKCS7) with the key and iv its callers name, and the MD5 of the cache
/// files. A key or iv that AES cannot take encrypts and decrypts nothing: the result is null.
/// </summary>
public class Security
{
    public static byte[] Encrypt(byte[] data, string key, string iv)
    {
        return Transform(data, key, iv, true);
    }

    public static byte[] Decrypt(byte[] data, string key, string iv)
    {
        return Transform(data, key, iv, false);
    }

    /// <summary>
    /// data is Base64 text. Null when it is not.
    /// </summary>
    public static byte[] Decrypt(string data, string key, string iv)
    {
        if (string.IsNullOrEmpty(data))
            return null;

        byte[] bytes;
        try
        {
            bytes = Convert.FromBase64String(data);
        }
        catch (FormatException)
        {
            return null;
        }
        return Decrypt(bytes, key, iv);
    }

    static byte[] Transform(byte[] data, string key, string iv, bool encrypt)
    {
        if (data == null)
            return null;

        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = Encoding.UTF8.GetBytes(iv);

                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
        catch (CryptographicException)
        {
            return null;
        }
    }

    /// <summary>
    /// MD5 of the file as 32 lower-case hex digits.
    /// </summary>
    public static string ComputeFileMD5(string path)
    {
        using (MD5 md5 = MD5.Create())
        using (FileStream stream = File.OpenRead(path))
        {
            byte[] hash = md5.ComputeHash(stream);
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
