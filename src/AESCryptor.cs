/*
 * Encrypts and decrypts byte ranges with one Rijndael instance set to AES-128 in CBC mode with
 * PKCS7 padding, and reports failures by logging them instead of throwing. The instance keeps the
 * library-generated key and IV until ResetKey replaces them. The overloads that take a target
 * buffer call the array-returning forms, copy the result into the target and return its length, or
 * 0.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;

using Assets.Core.Network;

public class AESCryptor
{
    /// <summary>
    /// The shared algorithm object: every encryptor or decryptor created later uses the key and IV
    /// it holds at that moment.
    /// </summary>
    Rijndael _rijndael;

    public AESCryptor()
    {
        _rijndael = Rijndael.Create();
        _rijndael.Mode = CipherMode.CBC;
        _rijndael.Padding = PaddingMode.PKCS7;
        // With KeySize and BlockSize both 128, ResetKey accepts only a 16-byte key and a 16-byte
        // IV.
        _rijndael.KeySize = 128;
        _rijndael.BlockSize = 128;
    }

    public void ResetKey(byte[] key, byte[] IV)
    {
        // If either length is wrong, the previous key and IV stay in force and only an error is
        // logged.
        if (key.Length == _rijndael.Key.Length && IV.Length == _rijndael.IV.Length)
        {
            _rijndael.Key = key;
            _rijndael.IV = IV;
        }
        else
        {
            Debug.LogError("crypt key length error.");
        }
    }

    /// <summary>
    /// 加密。
    /// </summary>
    public byte[] Encrypting(byte[] source, int sourceStartIndex, int length)
    {
        // Each call uses new streams, so no chaining state carries over and every message starts
        // from the configured IV.
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, _rijndael.CreateEncryptor(), CryptoStreamMode.Write);

        byte[] plainBytes = new byte[length];
        // Only the length bytes starting at sourceStartIndex are encrypted.
        ArrayHelper.Copy(source, (uint)sourceStartIndex, plainBytes, 0, (uint)length);
		
        byte[] encryted = null;
        try
        {
            cs.Write(plainBytes, 0, length);
            // Writes the padded last block, so the output is the next multiple of 16 above length:
            // 20 bytes give 32, and 16 bytes also give 32.
            cs.FlushFinalBlock();

            encryted = ms.ToArray();
        }
        catch (System.Exception e)
        {
            Debug.LogError("Encrypt error: " + e.Message);
        }
        finally
        {
            //不Close Stream的话会存在加密不是分块的问题
            cs.Close();
            ms.Close();
        }

        // Null when the cipher threw.
        return encryted;
    }

    /// <summary>
    /// 加密(source 明文, target 密文)。
    /// </summary>
    public int Encrypting(byte[] source, int sourceStartIndex, byte[] target, int targetStartIndex, int length)
    {
        byte[] ret = Encrypting(source, sourceStartIndex, length);
        if (ret != null)
        {
            // The target needs room for ret.Length bytes from targetStartIndex, which can be up to
            // 16 more than length.
            if (ArrayHelper.Copy(ret, 0, target, (uint)targetStartIndex, (uint)ret.Length))
            {
                return ret.Length;
            }
            else
            {
                Debug.LogError("Copying encrypted data error.");
            }
        }
        return 0;
    }

    /// <summary>
    /// 解密。
    /// </summary>
    public byte[] Decrypting(byte[] source, int sourceStartIndex, int length)
    {
        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, _rijndael.CreateDecryptor(), CryptoStreamMode.Write);

        byte[] encrytedBytes = new byte[length];
        ArrayHelper.Copy(source, (uint)sourceStartIndex, encrytedBytes, 0, (uint)length);
		
        byte[] decrypted = null;
        try
        {
            // The ciphertext slice must be a whole number of 16-byte blocks ending in valid
            // padding; otherwise FlushFinalBlock throws and null is returned.
            cs.Write(source, sourceStartIndex, length);
            cs.FlushFinalBlock();

            // Padding is removed here, so the plaintext is 1 to 16 bytes shorter than length.
            decrypted = ms.ToArray();
        }
        catch (System.Exception e)
        {
            Debug.LogError("Decrypt error: " + e.Message);
        }
        finally
        {
            cs.Close();
            ms.Close();
        }
        return decrypted;
    }

    /// <summary>
    /// 解密(source 密文, target 明文)。
    /// </summary>
    public int Decrypting(byte[] source, int sourceStartIndex, byte[] target, int targetStartIndex, int length)
    {
        byte[] ret = Decrypting(source, sourceStartIndex, length);
        if (ret != null)
        {
            if (ArrayHelper.Copy(ret, 0, target, (uint)targetStartIndex, (uint)ret.Length))
            {
                return ret.Length;
            }
            else
            {
                Debug.Log("Copying decrypted data error.");
            }
        }
        return 0;
    }
}
