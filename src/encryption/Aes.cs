/*
 * Encrypt and Decrypt share one layout: the 16-byte IV, then the ciphertext, which the default
 * PKCS7 padding fills out to whole 16-byte blocks. For example, 10 bytes of data come out as 16 +
 * 16 = 32 bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace com.torrino.encryption
{
    /// <summary>
    /// Media encryption: AES-256-CBC with the SHA-256 of the given key bytes as key and a random
    /// IV written in front of the data.
    /// </summary>
    public static class Aes
    {
        private const int IvLength = 16;

        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            using (var sha = SHA256.Create())
            {
                // Hashing maps a key of any length to 32 bytes, which selects AES-256.
                aes.Key = sha.ComputeHash(key);
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    // The IV is written before the CryptoStream opens, so it stays in plain text
                    // at the front.
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(data, 0, data.Length);
                    }
                    // This runs after the CryptoStream's disposal has written the final padded
                    // block, and MemoryStream.ToArray still works once the stream is closed.
                    return output.ToArray();
                }
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(key);
                byte[] iv = new byte[IvLength];
                // Input shorter than 16 bytes makes Array.Copy throw.
                Array.Copy(data, iv, IvLength);
                aes.IV = iv;
                using (var output = new MemoryStream())
                {
                    using (var crypto = new CryptoStream(output, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(data, IvLength, data.Length - IvLength);
                    }
                    return output.ToArray();
                }
            }
        }
    }
}
