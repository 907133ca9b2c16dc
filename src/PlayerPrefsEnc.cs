/*
 * Stores values in PlayerPrefs under a name that is the MD5 of all of keys joined plus the
 * caller's key, with the value AES-CBC encrypted and written as Base64. Name, cipher key and IV
 * all come from keys, so keys must be set before the first call, and entries written under other
 * keys read back as empty.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// Keeps values in PlayerPrefs: the name hashed and the value encrypted with the keys UserConfig sets.
public static class PlayerPrefsEnc
{
	public static string[] keys;

	static string PrefName(string key)
	{
		return Md5(string.Join(string.Empty, keys) + key);
	}

	static Aes Cipher()
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", keys)));
		aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(keys[0]));
		return aes;
	}

	public static string GetString(string key)
	{
		string stored = PlayerPrefs.GetString(PrefName(key));
		if (string.IsNullOrEmpty(stored))
		{
			return string.Empty;
		}
		try
		{
			using (Aes aes = Cipher())
			{
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(stored), aes.IV));
			}
		}
		catch (Exception)
		{
			// Bad Base64 or a failed decryption reads as empty, like a missing entry, so GetInt
			// gives its default.
			return string.Empty;
		}
	}

	public static void SetString(string key, string value)
	{
		using (Aes aes = Cipher())
		{
			PlayerPrefs.SetString(PrefName(key), Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? string.Empty), aes.IV)));
		}
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		return int.TryParse(GetString(key), out value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(PrefName(key));
	}

	public static string Md5(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
		return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
	}
}
