using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encodings for saved values, so coins and diamonds are not stored as plain numbers.
/// SimpleEncrypt masks the text with a repeating key; Encrypt uses AES with a fixed key. Both
/// give Base64 text.
/// </summary>
public static class EncryptString
{
    private static readonly byte[] simpleKey = Encoding.UTF8.GetBytes("SavedValueMask");
    private static readonly byte[] key = Encoding.UTF8.GetBytes("SavedValueKey-16");
    private static readonly byte[] iv = Encoding.UTF8.GetBytes("SavedValueIV--16");

    public static string SimpleEncrypt(string text)
    {
        return Convert.ToBase64String(mask(Encoding.UTF8.GetBytes(text)));
    }

    public static string SimpleDecrypt(string text)
    {
        return Encoding.UTF8.GetString(mask(Convert.FromBase64String(text)));
    }

    // XOR with the repeating key; applying it twice gives the bytes back.
    private static byte[] mask(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] ^= simpleKey[i % simpleKey.Length];
        }
        return bytes;
    }

    /// <summary>
    /// Text that is not a whole number in the int range reads as 0.
    /// </summary>
    public static int parseInteger(string text)
    {
        int value;
        int.TryParse(text, out value);
        return value;
    }

    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    /// <summary>
    /// GameLongPreferenceEncrypt passes its plain default through here when nothing is stored, so
    /// text that is not an encrypted value comes back unchanged.
    /// </summary>
    public static string Decrypt(string text)
    {
        try
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
            }
        }
        catch (FormatException)
        {
            return text;
        }
        catch (CryptographicException)
        {
            return text;
        }
    }
}
