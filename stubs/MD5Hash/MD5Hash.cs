// Stands in for the MD5Hash script: the MD5 of a byte block as lowercase hex text.
using System.Security.Cryptography;

public class MD5Hash
{
	static MD5Hash instance;

	public static MD5Hash GetInstance()
	{
		if (instance == null)
			instance = new MD5Hash();
		return instance;
	}

	public string GetHashCodeInMemory(byte[] data)
	{
		return System.Convert.ToHexStringLower(MD5.HashData(data));
	}
}
