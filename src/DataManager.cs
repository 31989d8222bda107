/*
 * Stores ints, floats, bools and strings in PlayerPrefs as Base64 text of their Triple
 * DES–encrypted string form, all through one shared DataEncryptor. Each Load reverses that path:
 * it decrypts the stored text, then parses it with the parser of that overload's type. A value
 * must therefore be loaded through the same typed overload it was saved with. An absent key
 * returns the caller's default.
 */
using System.Globalization;
using UnityEngine;

public static class DataManager
{
    /// <summary>
    /// The key and IV come from the characters of ConstantRes.ENCRYPTION_ID, so changing that
    /// constant means values saved before no longer decrypt to what was written.
    /// </summary>
    private static DataEncryptor _encryptor = new DataEncryptor (ConstantRes.ENCRYPTION_ID);

    public static void Save (string pKey, int pInt)
    {
        string value = pInt.ToString ();
        string encryptValue = _encryptor.EncryptString (value);
        PlayerPrefs.SetString (pKey, encryptValue);
        // PlayerPrefs.Save writes to disk on every call rather than waiting for the application to
        // quit.
        PlayerPrefs.Save ();
    }

    public static void Save (string pKey, float pFloat)
    {
        // Written and read in the invariant culture, so a value reads back whatever the player's
        // culture is.
        string value = pFloat.ToString (CultureInfo.InvariantCulture);
        string encryptValue = _encryptor.EncryptString (value);
        PlayerPrefs.SetString (pKey, encryptValue);
        PlayerPrefs.Save ();
    }

    public static void Save (string pKey, bool pBool)
    {
        // bool.ToString gives "True" or "False", which bool.Parse reads back.
        string value = pBool.ToString ();
        string encryptValue = _encryptor.EncryptString (value);
        PlayerPrefs.SetString (pKey, encryptValue);
        PlayerPrefs.Save ();
    }

    public static void Save (string pKey, string pString)
    {
        string encryptValue = _encryptor.EncryptString (pString);
        PlayerPrefs.SetString (pKey, encryptValue);
        PlayerPrefs.Save ();
    }

    public static int Load (string pKey, int pDefault)
    {
        if (!PlayerPrefs.HasKey(pKey))
            return pDefault;
        string encryptValue = PlayerPrefs.GetString (pKey);
        string decryptValue = _encryptor.DecryptString (encryptValue);
        // The decrypted text must parse as an int; Convert.FromBase64String inside DecryptString
        // throws FormatException when the stored text is not Base64.
        return int.Parse (decryptValue);
    }

    public static float Load (string pKey, float pDefault)
    {
        if (!PlayerPrefs.HasKey(pKey))
            return pDefault;
        string encryptValue = PlayerPrefs.GetString (pKey);
        string decryptValue = _encryptor.DecryptString (encryptValue);
        return float.Parse (decryptValue, CultureInfo.InvariantCulture);
    }

    public static bool Load (string pKey, bool pDefault)
    {
        if (!PlayerPrefs.HasKey(pKey))
            return pDefault;
        string encryptValue = PlayerPrefs.GetString (pKey);
        string decryptValue = _encryptor.DecryptString (encryptValue);
        return bool.Parse (decryptValue);
    }

    public static string Load (string pKey, string pDefault)
    {
        if (!PlayerPrefs.HasKey(pKey))
            return pDefault;
        string encryptValue = PlayerPrefs.GetString (pKey);
        // Trailing '\0' characters of a saved string are lost, because DecryptString trims the
        // zero padding.
        return _encryptor.DecryptString (encryptValue);
    }

    public static void DeleteKey(string pKey){
        PlayerPrefs.DeleteKey (pKey);
    }

    public static void DeleteAllKey(){
        PlayerPrefs.DeleteAll ();
    }
}
