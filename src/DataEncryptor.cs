using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

/// <summary>
/// Encrypts and decryts data.
/// </summary>
public class DataEncryptor
{
    private TripleDESCryptoServiceProvider symm;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataEncryptor"/> class.
    /// </summary>
    public DataEncryptor()
    {
        // The provider makes its own random key and IV. Data can only be decrypted with these,
        // read through Key and IV.
        symm = new TripleDESCryptoServiceProvider();
        // Zero padding fills the last 8-byte block with zero bytes. Decryption cannot tell these
        // from data, so DecryptString trims trailing '\0'. Plaintext that ends in zero bytes loses
        // them.
        symm.Padding = PaddingMode.Zeros;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataEncryptor"/> class with TripleDESCryptoServiceProvider
    /// </summary>
    /// <param name='keys'>
    /// TripleDESCryptoServiceProvider object
    /// </param>
    public DataEncryptor(TripleDESCryptoServiceProvider keys)
    {
        // The given provider is shared, and its own padding, key and IV are used as they are. The
        // '\0' trim in DecryptString assumes Zeros padding.
        symm = keys;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataEncryptor"/> class with the specified
    /// key and initialization vector.
    /// </summary>
    /// <param name='key'>
    /// The encryption key
    /// </param>
    /// <param name='iv'>
    /// The encryption initialization vector
    /// </param>
    public DataEncryptor(byte[] key, byte[] iv)
    {
        symm = new TripleDESCryptoServiceProvider();
        symm.Padding = PaddingMode.Zeros;
        // TripleDES accepts only 16- or 24-byte keys and an 8-byte IV. Other sizes throw when
        // assigned.
        symm.Key = key;
        symm.IV = iv;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataEncryptor"/> class with string
    /// </summary>
    /// <param name='pID'>
    /// String contain Key and Initialization vector
    /// if it less than key and vector length,it will add '0'
    /// if it more than it will be substring
    /// </param>
    public DataEncryptor(string pID)
    {
        symm = new TripleDESCryptoServiceProvider();
        symm.Padding = PaddingMode.Zeros;
        symm.Key = MakeKey(pID);
        symm.IV = MakeIV(pID);
    }

    // Key/Initialization vector sizes in bytes
    private static readonly int KeyLength = 24;
    private static readonly int IVLength = 8;
    private byte[] MakeKey(string input)
    {
        // Uses the first 24 characters, padded with '0'. The characters must be single-byte in
        // UTF-8, or the key exceeds 24 bytes. Eight characters or fewer would leave the last two
        // 8-byte parts equal, a weak key, so they give a 16-byte key: "abc" and 13 zeros.
        string key = input.PadRight(KeyLength, '0').Substring(0, input.Length > IVLength ? KeyLength : 2 * IVLength);
        return Encoding.UTF8.GetBytes(key);
    }

    private byte[] MakeIV(string input)
    {
        // The IV is the first 8 characters of the same string, so it is a prefix of the key. "abc"
        // becomes "abc00000".
        string iv = input.PadRight(IVLength, '0').Substring(0, IVLength);
        return Encoding.UTF8.GetBytes(iv);
    }

    /// <summary>
    /// The cryptography algorithm
    /// </summary>
    /// <value>
    /// TripleDESCryptoServiceProvider object
    /// </value>
    public TripleDESCryptoServiceProvider Algorithm
    {
        // Replacing the provider also changes what Key and IV read and write.
        get { return symm; }
        set { symm = value; }
    }

    /// <summary>
    /// The encryption key
    /// </summary>
    /// <value>
    /// Size must be 16 bytes (128 bits) or 24 bytes (192 bits)
    /// </value>
    public byte[] Key
    {
        get { return symm.Key; }
        set { symm.Key = value; }
    }

    /// <summary>
    /// The encryption initialization vector
    /// </summary>
    /// <value>
    /// Size must be 8 bytes (64 bits)
    /// </value>
    public byte[] IV
    {
        get { return symm.IV; }
        set { symm.IV = value; }
    }

    /// <summary>
    /// Perform encryption on a block of bytes
    /// </summary>
    /// <returns>
    /// Encrypted block of bytes
    /// </returns>
    /// <param name='data'>
    /// Data to encrypt
    /// </param>
    public byte[] Encrypt(byte[] data)
    {
        return Encrypt(data, data.Length);
    }

    /// <summary>
    /// Perform encryption on a block of bytes
    /// </summary>
    /// <returns>
    /// Encrypted block of bytes
    /// </returns>
    /// <param name='data'>
    /// Data to encrypt
    /// </param>
    /// <param name='length'>
    /// Length of data
    /// </param>
    public byte[] Encrypt(byte[] data, int length)
    {
        try
        {
            // Create a memory stream
            MemoryStream ms = new MemoryStream();
    
            // Create a CryptoStream using the memory stream and the 
            // CSP DES key. 
            CryptoStream encStream =
                new CryptoStream(ms, symm.CreateEncryptor(symm.Key, symm.IV),
                                 CryptoStreamMode.Write);

            // Write the data and make it do the encryption 
            encStream.Write(data, 0, length);
            // FlushFinalBlock writes the last padded block. Without it the stream would be missing
            // the tail. With zero padding, 5 bytes give 8 and 8 bytes stay 8.
            encStream.FlushFinalBlock();

            // Now get the encrypted data from the MemoryStream. 
            byte[] encryptedData = ms.ToArray();

            // Release all resources.
            encStream.Close();
            ms.Close();

            return encryptedData;
        } catch (CryptographicException e) {
            Debug.Log("A cryptographic error occured: " + e.Message);
        }
        // A CryptographicException yields null instead of being thrown.
        return null;
    }

    /// <summary>
    /// Encrypt the specified text.
    /// </summary>
    /// <param name="text">Text.</param>
    public string EncryptString(string text)
    {
        // Base64 turns the cipher bytes into text, so they can be stored as a string. 8 bytes
        // become 12 characters.
        return Convert.ToBase64String(Encrypt(UTF8Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// Perform decryption on a block of bytes
    /// </summary>
    /// <returns>
    /// The decrypted data
    /// </returns>
    /// <param name='data'>
    /// Data to decrypt
    /// </param>
    public byte[] Decrypt(byte[] data)
    {
        return Decrypt(data, data.Length);
    }

    /// <summary>
    /// Perform decryption on a block of bytes
    /// </summary>
    /// <returns>
    /// The decrypted data
    /// </returns>
    /// <param name='data'>
    /// Data to decrypt
    /// </param>
    /// <param name='length'>
    /// Length of data
    /// </param>
    public byte[] Decrypt(byte[] data, int length)
    {
        try
        {
            // Create a memory stream with the passed data
            MemoryStream ms = new MemoryStream(data);
    
            // Create a CryptoStream using the memory stream and the 
            // CSP DES key.  
            CryptoStream decStream =
                new CryptoStream(ms, symm.CreateDecryptor(symm.Key, symm.IV),
                                 CryptoStreamMode.Read);

            // Create buffer to hold the decrypted data. 
            byte[] result = new byte[length];

            // Read the decrypted data out of the crypto stream
            // and place it into the temporary buffer.
            decStream.Read(result, 0, result.Length);

            // Release all resources.
            decStream.Close();
            ms.Close();

            return result;
        } catch (CryptographicException e) {
            Debug.Log("A cryptographic error occured: " + e.Message);
        }
        return null;
    }

    /// <summary>
    /// Decrypt the specified data.
    /// </summary>
    /// <param name="data">Data.</param>
    public string DecryptString(string data)
    {
        // "42" encrypts to one 8-byte block and decrypts to "42" plus six '\0', which the trim
        // removes.
        return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(data))).TrimEnd('\0');
    }
}
