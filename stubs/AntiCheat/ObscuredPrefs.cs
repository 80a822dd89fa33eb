// Stands in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (encrypted PlayerPrefs).
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// Stores values through UnityEngine.PlayerPrefs with the key name and the value encrypted: the pref
	/// name is Base64 of the key XORed with <see cref="cryptoKey"/>, the value is Base64 of a type tag plus
	/// the value's text, XORed with the key name and cryptoKey. A value that is missing, of another type or
	/// does not decode reads as the default.
	/// </summary>
	public static class ObscuredPrefs
	{
		const char TagString = 's';
		const char TagBool = 'b';

		/// <summary>Key used to encrypt names and values (change it before the first read or write).</summary>
		public static string cryptoKey = "ObscuredPrefs";

		public static void SetString(string key, string value)
		{
			Write(key, TagString, value ?? string.Empty);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string text;
			return Read(key, TagString, out text) ? text : defaultValue;
		}

		public static void SetBool(string key, bool value)
		{
			Write(key, TagBool, value ? "1" : "0");
		}

		public static bool GetBool(string key)
		{
			return GetBool(key, false);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			string text;
			return Read(key, TagBool, out text) ? text == "1" : defaultValue;
		}

		/// <summary>The PlayerPrefs name under which <paramref name="key"/> is stored.</summary>
		public static string EncryptKey(string key)
		{
			return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(key ?? string.Empty), cryptoKey));
		}

		static void Write(string key, char tag, string text)
		{
			byte[] plain = Encoding.UTF8.GetBytes(tag + text);
			PlayerPrefs.SetString(EncryptKey(key), Convert.ToBase64String(Xor(plain, key + cryptoKey)));
		}

		static bool Read(string key, char tag, out string text)
		{
			text = null;
			string prefName = EncryptKey(key);
			if (!PlayerPrefs.HasKey(prefName)) return false;
			string stored = PlayerPrefs.GetString(prefName, string.Empty);
			if (string.IsNullOrEmpty(stored)) return false;
			string plain;
			try
			{
				plain = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored), key + cryptoKey));
			}
			catch (FormatException)
			{
				return false;
			}
			if (plain.Length == 0 || plain[0] != tag) return false;
			text = plain.Substring(1);
			return true;
		}

		static byte[] Xor(byte[] data, string password)
		{
			byte[] pad = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(password) ? "0" : password);
			byte[] result = new byte[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				result[i] = (byte)(data[i] ^ pad[i % pad.Length]);
			}
			return result;
		}
	}
}
