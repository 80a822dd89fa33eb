/*
 * Stores objects in PlayerPrefs as JSON encrypted with TripleDES. Init must run first, because it
 * turns the secret phrase into the cipher key that SetClass and GetClass use. Every per-key method
 * hashes the caller's key with MD5 and decodes the hash bytes as UTF-8 text. That string is the
 * real PlayerPrefs key, so the same caller key always maps to the same stored entry.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using JsonFx.Json;

/// <summary>
/// playerpref encryption
/// </summary>

public class PlayerPrefsPro
{
    /// <summary>
    /// Set only by Init; it holds the 16-byte MD5 digest of the secret phrase, which TripleDES
    /// accepts as a key length.
    /// </summary>
    private static byte[] secret;
    public static void Init(string secretKey)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        secret = md5.ComputeHash(Encoding.UTF8.GetBytes(secretKey));
    }
    /// <summary>
    /// These two helpers convert to and from JSON only, with no encryption or storage.
    /// </summary>
    public static string ClassToString(object value)
    {
        return JsonWriter.Serialize(value);
    }
    public static T StringToClass<T>(string data)
    {
        return JsonReader.Deserialize<T>(data);
    }
    public static void SetClass(string key, object value)
    {
        MD5 md5 = MD5.Create();
        byte[] hashedKeyBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        // The stored key is the hash decoded as text, so HasKey and DeleteKey must derive it the
        // same way to find the entry.
        string cryptKey = Encoding.UTF8.GetString(hashedKeyBytes);

        string json = JsonWriter.Serialize(value);
        byte[] jsonBytes = Encoding.UTF8.GetBytes(json);

        TripleDES des = new TripleDESCryptoServiceProvider();
        des.Key = secret;
        des.Mode = CipherMode.ECB;
        ICryptoTransform desEncrypt = des.CreateEncryptor();

        // The JSON is encrypted in one call. The result is Base64-encoded because PlayerPrefs
        // stores strings.
        byte[] encodedData = desEncrypt.TransformFinalBlock(jsonBytes, 0, jsonBytes.Length);
        string encodedNewData = System.Convert.ToBase64String(encodedData);

        PlayerPrefs.SetString(cryptKey, encodedNewData);
    }

    public static T GetClass<T>(string key)
    {
        MD5 md5 = MD5.Create();
        byte[] hashedKeyBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        string cryptKey = Encoding.UTF8.GetString(hashedKeyBytes);

        string data = PlayerPrefs.GetString(cryptKey);
        // This reverses SetClass step by step: Base64 decode, decrypt with the same key and mode,
        // then parse the JSON as T.
        byte[] encrypted = System.Convert.FromBase64String(data);

        TripleDES des = new TripleDESCryptoServiceProvider();
        des.Key = secret;
        des.Mode = CipherMode.ECB;
        ICryptoTransform desDecrypt = des.CreateDecryptor();

        byte[] decrypted = desDecrypt.TransformFinalBlock(encrypted, 0, encrypted.Length);
        string json = Encoding.UTF8.GetString(decrypted);

        return JsonReader.Deserialize<T>(json);
    }

    public static bool HasKey(string key)
    {
        MD5 md5 = MD5.Create();
        byte[] hashedKeyBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        string cryptKey = Encoding.UTF8.GetString(hashedKeyBytes);
        return PlayerPrefs.HasKey(cryptKey);
    }

    public static void DeleteKey(string key)
    {
        MD5 md5 = MD5.Create();
        byte[] hashedKeyBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
        string cryptKey = Encoding.UTF8.GetString(hashedKeyBytes);
        PlayerPrefs.DeleteKey(cryptKey);
    }

    /// <summary>
    /// This clears every PlayerPrefs entry, including values not written through this class.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
