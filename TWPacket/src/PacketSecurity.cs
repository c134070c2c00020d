/*
 * Encrypts and decrypts strings with AES-128 in CBC mode with PKCS7 padding, and carries the
 * ciphertext as Base64. Each public string call builds a new cipher object from the key and passes
 * it to a byte-level helper. Decryption turns any failure into null.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 	Packet security.
/// </summary>
public class PacketSecurity
{
	/// <summary>
	/// Every cipher object this instance builds gets this same IV, so the encryptor and the
	/// decryptor agree on it.
	/// </summary>
	byte[] m_byForIV = new byte[16];

	public PacketSecurity()
	{
	}

	public RijndaelManaged GetEncryptionObject(string key)
	{
		byte[] byKey = new byte[16];
		byte[] byAlterKey = Encoding.UTF8.GetBytes(key);

		// The key's UTF-8 bytes fill a 16-byte buffer. A 20-byte key keeps only its first 16
		// bytes, and a shorter key leaves the rest of the buffer as it was allocated.
		Array.Copy(byAlterKey, byKey, Math.Min(byKey.Length, byAlterKey.Length));

		RijndaelManaged RMCrypto = new RijndaelManaged();
		RMCrypto.Mode = CipherMode.CBC;
		RMCrypto.Padding = PaddingMode.PKCS7;

		RMCrypto.KeySize = 128;
		RMCrypto.BlockSize = 128;

        // Key and IV are set after the sizes, because setting KeySize or BlockSize discards any
        // key or IV already set.
        RMCrypto.Key = byKey;
		RMCrypto.IV = m_byForIV;

		return RMCrypto;
	}

	byte[] DoEncrypt(byte[] plainText, RijndaelManaged RMCrypto)
	{
		return RMCrypto.CreateEncryptor().TransformFinalBlock(plainText, 0, plainText.Length);
	}

	byte[] DoDecrypt(byte[] Data, RijndaelManaged RMCrypto)
	{
		return RMCrypto.CreateDecryptor().TransformFinalBlock(Data, 0, Data.Length);
	}

	public string DoEncrypt(string text_for_encrypt, string key)
	{
		byte[] byteText = Encoding.UTF8.GetBytes(text_for_encrypt);
		// PKCS7 always adds padding: 5 UTF-8 bytes become one 16-byte block, which is 24 Base64
		// characters, and exactly 16 bytes become two blocks.
		return System.Convert.ToBase64String(DoEncrypt(byteText, GetEncryptionObject(key)));
	}

	public string DoDecrypt(string text_for_decrypt, string key)
	{
		try
		{
			// Bad Base64, a wrong key or bad padding throws here or in the decryptor, and the
			// catch turns each of these into a null result.
			byte[] byteText = System.Convert.FromBase64String(text_for_decrypt);
			return Encoding.UTF8.GetString(DoDecrypt(byteText, GetEncryptionObject(key)));
		}
		catch (Exception)
		{
		}
		return null;
	}
}
