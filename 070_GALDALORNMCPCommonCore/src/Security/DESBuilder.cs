/*
 * Encrypts and decrypts strings with DES: UTF-16 text goes through a CryptoStream into Base64, and
 * decryption reverses it. Both methods use the same 8 key bytes as key and IV, so a round trip
 * needs the same key string on both sides. Failures, including bad Base64 or a wrong key, come
 * back as an empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GALDALOR.NMCP.Common.Core.Security
{
    public class DESBuilder : ICryptoServiceBuilder
    {
        public string Decrypt(string encrypted, string key)
        {
            try
            {
                // The key is UTF-16 encoded and its first 8 bytes taken, which are its first 4
                // characters; e.g. "abcdefgh" uses only "abcd". A key under 4 characters gives
                // fewer than 8 bytes, which DES does not accept, so the call throws and the method
                // returns empty.
                byte[] Key = System.Text.Encoding.Unicode.GetBytes(key).Take(8).ToArray();

                byte[] encrypted_bytes = System.Convert.FromBase64String(encrypted);

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Key, Key), CryptoStreamMode.Write))
                    {
                        //Write the buffer out.
                        cs.Write(encrypted_bytes, 0, encrypted_bytes.Length);
                        cs.FlushFinalBlock();
                    }
                    // Decoded as UTF-16 to match Encrypt's Encoding.Unicode.
                    return Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public string Encrypt(string original, string key)
        {
            try
            {
                // Must derive the key exactly as Decrypt does, or decryption fails.
                byte[] Key = System.Text.Encoding.Unicode.GetBytes(key).Take(8).ToArray();

                //Need something to encode as a byte array, converting characters into bytes is simplest. 
                byte[] original_bytes = Encoding.Unicode.GetBytes(original);

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, Key), CryptoStreamMode.Write))
                    {
                        //Write the buffer out.
                        cs.Write(original_bytes, 0, original_bytes.Length);
                        cs.FlushFinalBlock();
                    }

                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
