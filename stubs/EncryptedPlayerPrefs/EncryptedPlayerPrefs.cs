/* Stand-in for the EncryptedPlayerPrefs script: values go through PlayerPrefs AES-encrypted (constant key and IV) as Base64 text,
   under a hashed key name; a missing or unreadable value reads as the default. PlayerPrefs.Save is left to the caller. */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("StandInPrefsKey!");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("StandInPrefsIV!!");

    public static int GetInt(string key, int defaultValue = 0)
    {
        return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        Write(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        Write(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return Read(key) ?? defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Write(key, value);
    }

    private static string HashKey(string key)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key)));
    }

    private static void Write(string key, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value ?? ""), IV);
            PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(cipher));
        }
    }

    private static string Read(string key)
    {
        string hashed = HashKey(key);
        if (!PlayerPrefs.HasKey(hashed))
        {
            return null;
        }
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(PlayerPrefs.GetString(hashed)), IV));
            }
        }
        catch (FormatException)
        {
            return null;
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
}
