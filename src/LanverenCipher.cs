using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// SHA-256 digests of UTF-8 text as lowercase hex: plain for the save-data and device info hashes,
/// keyed (HMAC-SHA256) for the checksums the server verifies.
/// </summary>
public class LanverenCipher
{
	private static volatile LanverenCipher instance;

	private static object syncLock = new object();

	private LanverenCipher()
	{

	}

	public static LanverenCipher Instance
	{
		get
		{
			if (instance == null)
			{
				lock (syncLock)
				{
					if (instance == null)
					{
						instance = new LanverenCipher();
					}
				}
			}
			return instance;
		}
	}

	public string DigestSha256(string data)
	{
		return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(data)));
	}

	public string DigestSha256(string data, string key)
	{
		return Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(data)));
	}
}
