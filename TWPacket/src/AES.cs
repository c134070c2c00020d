/*
 * Encrypts and decrypts strings with AES-256 in CBC mode with PKCS7 padding, and carries the
 * ciphertext as Base64 text. Both methods build the cipher the same way, taking the key from the
 * UTF-8 bytes of the key string and using a fixed 16-byte IV, so Decrypt reverses Encrypt only
 * when given the same key string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AES
{
	public AES ()
	{
	}

	public static string Encrypt(string source, string Key)
	{			
		RijndaelManaged rijndaelCipher = new RijndaelManaged();
		rijndaelCipher.KeySize = 256;
		rijndaelCipher.BlockSize = 128;
		rijndaelCipher.Mode = CipherMode.CBC;
		rijndaelCipher.Padding = PaddingMode.PKCS7;
		// Setting Key resets the key size to the byte length, so the key string must encode to 16,
		// 24 or 32 UTF-8 bytes, or this setter throws.
		rijndaelCipher.Key = Encoding.UTF8.GetBytes(Key);
		rijndaelCipher.IV = new byte[16];
		ICryptoTransform transform = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);

		byte[] result = null;
		using (MemoryStream memStream = new MemoryStream())
		{
			using (CryptoStream crypStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write))
			{
				byte[] plainBytes = Encoding.UTF8.GetBytes(source);
				crypStream.Write(plainBytes, 0, plainBytes.Length);
			}

			// The buffer is read only after the CryptoStream is disposed, because disposal writes
			// the final padded block.
			result = memStream.ToArray();
		}

		string base64String = Convert.ToBase64String(result);
		return base64String;
	}

	public static string Decrypt(string source, string Key)
	{
		RijndaelManaged rijndaelCipher = new RijndaelManaged();
		rijndaelCipher.KeySize = 256;
		rijndaelCipher.BlockSize = 128;
		rijndaelCipher.Mode = CipherMode.CBC;
		rijndaelCipher.Padding = PaddingMode.PKCS7;
		rijndaelCipher.Key = Encoding.UTF8.GetBytes(Key);
		rijndaelCipher.IV = new byte[16];
		ICryptoTransform transform = rijndaelCipher.CreateDecryptor();

		byte[] result = null;
		using (MemoryStream memStream = new MemoryStream())
		{
			using (CryptoStream crypStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write))
			{
				// Invalid Base64 throws FormatException here. A wrong key or altered ciphertext
				// typically fails the padding check when the stream is disposed, which throws
				// CryptographicException.
				byte[] cipherBytes = Convert.FromBase64String(source);
				crypStream.Write(cipherBytes, 0, cipherBytes.Length);
			}

			result = memStream.ToArray();
		}

		string plainText = Encoding.UTF8.GetString(result);
		return plainText;
	}
}
