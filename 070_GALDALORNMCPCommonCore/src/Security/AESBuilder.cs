/*
 * Encrypts and decrypts strings with AES through a CryptoStream over a MemoryStream, turning
 * UTF-16 text into Base64 ciphertext and back. Encrypt and Decrypt must derive the key and IV the
 * same way for a round trip to work. Any exception in either direction is caught and returned as
 * an empty string, so callers can't tell a failure from an empty result.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GALDALOR.NMCP.Common.Core.Security
{
    public class AESBuilder : ICryptoServiceBuilder
    {
        public string Encrypt(string original, string key)
        {
            try                                         
            {
                // The key is padded with spaces to at least 16 characters, UTF-8 encoded and cut
                // to its first 16 bytes, giving a 128-bit key. E.g. a 5-character ASCII key
                // becomes its 5 bytes followed by 11 spaces, and a longer key is truncated. A null
                // key throws and ends in the empty-string return.
                byte[] Key = System.Text.Encoding.UTF8.GetBytes(key.PadRight(16)).Take(16).ToArray(); 

                byte[] IV = new byte[16];

                //Need something to encode as a byte array, converting characters into bytes is simplest. 
                byte[] original_bytes = Encoding.Unicode.GetBytes(original);

                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(Key, IV), CryptoStreamMode.Write)) 
                    {
                        //Write the buffer out.
                        cs.Write(original_bytes, 0, original_bytes.Length);
                        cs.FlushFinalBlock();
                    }

                    // ToArray still works after the CryptoStream has closed the memory stream, so
                    // the result can be read here.
                    return Convert.ToBase64String(ms.ToArray()); 
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public string Decrypt(string encrypted, string key)
        {
            try
            {
                byte[] Key = System.Text.Encoding.UTF8.GetBytes(key.PadRight(16)).Take(16).ToArray(); 

                byte[] IV = new byte[16];

                // Input that is null or not valid Base64 throws here and ends in the empty-string
                // return.
                byte[] encrypted_bytes = Convert.FromBase64String(encrypted);

                AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        //Write the buffer out.
                        cs.Write(encrypted_bytes, 0, encrypted_bytes.Length);
                        cs.FlushFinalBlock();
                    }
                    // The bytes are decoded as UTF-16 to match Encrypt's Encoding.Unicode.
                    return Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
