/*
 * Encrypts and decrypts short strings with DES, using the ASCII bytes of the password as both key
 * and IV and carrying the cipher text as Base64. Empty input and any caught failure give an empty
 * string, and the exception is printed to the console.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace com.torrino.encryption
{
    public static class Des {

        /// <summary>
        /// The password must give exactly 8 ASCII bytes, the DES key and block size. Other lengths
        /// make CreateEncryptor throw, and the method returns an empty string. The key bytes are
        /// built before the try, so a null password throws to the caller.
        /// </summary>
        public static string EncryptText(string originalString, string password)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(password);
            try
            {
                if (string.IsNullOrEmpty(originalString))
                {
                    return "";
                }
                DESCryptoServiceProvider dEsProvider = new DESCryptoServiceProvider();
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, dEsProvider.CreateEncryptor(key, key), CryptoStreamMode.Write);
                StreamWriter streamWriter = new StreamWriter(cryptoStream);
                streamWriter.Write(originalString);
                // The writer is flushed into the crypto stream before FlushFinalBlock pads and
                // writes the last block. Otherwise text still buffered in the writer would miss
                // the final block.
                streamWriter.Flush();
                cryptoStream.FlushFinalBlock();
                streamWriter.Flush();
                // GetBuffer returns the whole internal buffer, which can be longer than the data,
                // so only Length bytes are encoded.
                return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Reverses EncryptText with the same key rule. Invalid Base64, a wrong key or a bad final
        /// block throw and give an empty string. A null password throws before the try.
        /// </summary>
        public static string DecryptText(string cryptedString, string password)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(password);
            
            try
            {
                if (string.IsNullOrEmpty(cryptedString))
                {
                    return "";
                }
                DESCryptoServiceProvider dEsProvider = new DESCryptoServiceProvider();

                byte[] cBytes = Convert.FromBase64String(cryptedString);

                MemoryStream decryptedMemoryStream = new MemoryStream(cBytes);

                StreamReader decryptReader = new StreamReader(new CryptoStream(decryptedMemoryStream, dEsProvider.CreateDecryptor(key, key), CryptoStreamMode.Read));
                return decryptReader.ReadToEnd();
            }
            catch(Exception ex)
            {	
                Console.WriteLine(ex.ToString());
                return "";
            }
        }
    }
}
