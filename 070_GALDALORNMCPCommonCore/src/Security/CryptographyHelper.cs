/*
 * Computes an MD5 digest of a string's UTF-16 code units as 32 uppercase hex characters, and
 * checks a permission string by comparing its digest with a stored one.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace GALDALOR.NMCP.Common.Core.Security
{
    public static class CryptographyHelper
    {
        /// <summary>
        /// Converts a String into a 128-bit MD5 Hash in string format of 32 hex characters.
        /// </summary>
        public static string GetMD5Hash(string password)
        {
            MD5 md5 = MD5.Create();

            // Each char is split into its low byte, then its high byte, the same layout
            // Encoding.Unicode produces; e.g. 'A' (0x0041) becomes 0x41, 0x00. A null password
            // throws here.
            byte[] bHolder = new byte[2 * password.Length];
            char[] cString = password.ToCharArray();

            for (int iChange = 0; iChange < cString.Length; iChange++)
            {
                bHolder[iChange * 2] = (byte)(cString[iChange] & 255); //get low order byte and store in buffer
                bHolder[iChange * 2 + 1] = (byte)((cString[iChange] >> 8) & 255); //get high order byte and store in buffer
            }

            MemoryStream msInput = new MemoryStream(bHolder);

            byte[] bOutput = md5.ComputeHash(msInput);

            msInput.Close();

            string strOutput = string.Empty;
            // An MD5 digest is always 16 bytes, so this builds exactly 32 characters.
            for (int i = 0; i < 16; i++)
            {
                strOutput += Dec2Hex(bOutput[i]);
            }

            return strOutput;
        }

        /// <summary>
        /// To Convert Decimal to Hexadecimal in 2 characters
        /// </summary>
        /// <param name="iVal">Input decimal value</param>
        /// <returns>2 character hexadecimal equivalent of passing value</returns>
        public static string Dec2Hex(int iVal)
        {
            // The high nibble picks the first character and the low nibble the second; e.g. 171
            // (0xAB) gives "AB". Only the low 8 bits count, so 256 gives "00".
            string str1 = new string("0123456789ABCDEF"[(iVal >> 4) & 15], 1);
            string str2 = new string("0123456789ABCDEF"[iVal & 15], 1);
            return str1 + str2;
        }

        private const string ValidPermission = "75D40FECEED6C55CB2D10AA658B0383B";

        /// <summary>
        /// Checks the permission against the stored MD5 string.
        /// </summary>
        public static bool IsPermissionValid(string permission)
        {
            // Null or empty input is rejected before hashing, which also keeps null out of
            // GetMD5Hash.
            if (string.IsNullOrEmpty(permission))
                return false;

            // The comparison is ordinal and case-sensitive, so it relies on GetMD5Hash emitting
            // uppercase hex like the constant.
            return (CryptographyHelper.GetMD5Hash(permission) == ValidPermission);
        }
    }
}
