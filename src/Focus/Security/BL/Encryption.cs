/*
 * Encrypts and decrypts strings with AES, using a key read from the site's machineKey
 * configuration on every call. Encrypt puts a fresh IV in front of the cipher text and
 * base64-encodes both. Decrypt takes the IV back from the front of the decoded bytes, so its text
 * round-trips only under the same machineKey.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Configuration;

namespace Focus.Security.BL
{
    /// <summary>
    /// The cipher of the passwords kept in the database: AES with the site's machine key (decryptionKey), a random IV
    /// before the cipher text, all in base64.
    /// </summary>
    public static class Encryption
    {
        private static byte[] Key
        {
            get
            {
                string sKey = ((MachineKeySection)WebConfigurationManager.GetSection("system.web/machineKey")).DecryptionKey;
                // Parses the key as hex, two characters per byte, so "0A1B" gives bytes 10 and 27;
                // AES accepts 16, 24 or 32 bytes, so 32, 48 or 64 hex digits.
                return Enumerable.Range(0, sKey.Length / 2).Select(i => Convert.ToByte(sKey.Substring(2 * i, 2), 16)).ToArray();
            }
        }

        public static string Encrypt(char[] arrText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    // The CryptoStream is disposed before output.ToArray so that its final padded
                    // block is written.
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(arrText);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string sCipherText)
        {
            byte[] data = Convert.FromBase64String(sCipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The IV is the first block, 16 bytes since AES blocks are 128 bits.
                aes.IV = data.Take(aes.BlockSize / 8).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
