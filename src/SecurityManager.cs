using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The asset bundle list's encryption: DES (ECB, PKCS7) under an eight-byte key, as hex text (the
/// list's file is named by one).
/// </summary>
public static class SecurityManager
{
	public static string Encrypt(string key, string text)
	{
		byte[] data = Encoding.UTF8.GetBytes(text);
		return Convert.ToHexString(Cipher(key).EncryptEcb(data, PaddingMode.PKCS7));
	}

	public static string Decrypt(string key, string text)
	{
		return Encoding.UTF8.GetString(Cipher(key).DecryptEcb(Convert.FromHexString(text), PaddingMode.PKCS7));
	}

	static DES Cipher(string key)
	{
		DES des = DES.Create();
		des.Key = Encoding.UTF8.GetBytes(key);
		return des;
	}
}
