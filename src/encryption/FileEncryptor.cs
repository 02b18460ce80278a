/*
 * Encrypts and decrypts files and byte arrays with Rijndael, deriving key and IV from a password
 * cut or padded to eight characters. Every public call overwrites the shared Password field with
 * its own passwd argument, so the constructor value is replaced before any use. The byte-array
 * EncryptFile stores its input and file names in fields, then runs EncryptFileThreadFunction on
 * the calling thread. That method writes a temporary file and renames it to the final name. Calls
 * on one instance share these fields, so overlapping calls overwrite each other's settings.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Threading;

namespace com.torrino.encryption
{
    public class FileEncryptor
    {
        private string Password;
        private string OutputFile = string.Empty;
        private string FinalFile = string.Empty;
        private MemoryStream InputMemoryStream;
        /// <summary>
        /// True only while EncryptFileThreadFunction runs; its finally block resets it even when
        /// encryption fails.
        /// </summary>
        private bool ThreadRunning;

        public FileEncryptor(string passwd)
        {
            Password = passwd;
        }

        /// <summary>
        /// Removes hyphens, so a GUID-style key loses its dashes before the length rule is applied.
        /// </summary>
        private void CheckPassword()
        {
            Password = Password.Replace("-", ""); 
        }

        private void EncryptFileThreadFunction()
        {
            try
            {
                ThreadRunning = true;
                CheckPassword();

                // Normalizes the password to exactly eight characters. Longer ones are cut, and
                // shorter ones get the digits 0, 1, 2, ... appended, so "abc" becomes "abc01234".
                // Every method repeats this rule, so encryption and decryption derive the same
                // key.
                if (Password.Length > 8)
                {
                    Password = Password.Substring(0, 8);
                }
                else if (Password.Length < 8)
                {
                    for (int i = 8 - Password.Length, j = 0; j < i; j++)
                    {
                        Password += j;
                    }
                }

                // UnicodeEncoding gives two bytes per character, so eight characters yield 16
                // bytes. These serve as both the 128-bit key and the IV, which matches Rijndael's
                // default 128-bit block.
                byte[] saltBytes = new UnicodeEncoding().GetBytes(Password);

                FileStream fsOut = new FileStream(OutputFile, FileMode.Create);
                RijndaelManaged rmCrypto = new RijndaelManaged();
                CryptoStream csEncrypt = new CryptoStream(fsOut, rmCrypto.CreateEncryptor(saltBytes, saltBytes), CryptoStreamMode.Write);

                int data;
                 // Copies one byte at a time; on each byte, Thread.Sleep(0) gives the rest of the
                 // time slice to any other ready thread.
                 while ((data = InputMemoryStream.ReadByte()) != -1)
                {
                    csEncrypt.WriteByte((byte)data);
                    Thread.Sleep(0);
                }

                InputMemoryStream.Close();
                // Closing the crypto stream writes the final padded block, so it has to happen
                // before the file is renamed.
                csEncrypt.Close();
                fsOut.Close();
                
                InputMemoryStream.Dispose();
                csEncrypt.Dispose();
                fsOut.Dispose();

                // The temporary file is renamed only once the cipher text is complete. File.Move
                // throws if the final name already exists, and the catch below only prints that
                // error.
                File.Move(OutputFile, FinalFile);
                
            }
            catch (Exception f)
            {
                Console.WriteLine(f.Message);
            }
            finally
            {
                ThreadRunning = false;
            }

        }

        /// <summary>
        /// Encrypts a file on disk straight into outputfile, with no temporary name, and returns
        /// false on any exception.
        /// </summary>
        public bool EncryptFile(string inputfile, string outputfile, string passwd)
        {
            try
            {

                Password = passwd;
                CheckPassword();

                if (Password.Length > 8)
                {
                    Password = Password.Substring(0, 8);
                }
                else if (Password.Length < 8)
                {
                    for (int i = 8 - Password.Length, j = 0; j < i; j++)
                    {
                        Password += j;
                    }
                }

                byte[] saltBytes = new UnicodeEncoding().GetBytes(Password);
                
                FileStream fsOut = new FileStream(outputfile, FileMode.Create);
                RijndaelManaged rmCrypto = new RijndaelManaged();
                CryptoStream csEncrypt = new CryptoStream(fsOut, rmCrypto.CreateEncryptor(saltBytes, saltBytes), CryptoStreamMode.Write);
                FileStream fsInput = new FileStream(inputfile, FileMode.Open);

                int data;
                while ((data = fsInput.ReadByte()) != -1)
                {
                    csEncrypt.WriteByte((byte)data);
                    Thread.Sleep(0);
                }

                fsInput.Close();
                csEncrypt.Close();
                fsOut.Close();

                fsInput.Dispose();
                csEncrypt.Dispose();
                fsOut.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reports the ThreadRunning flag. The encryption runs on the caller's thread, so the flag
        /// reads true only when checked from another thread during a call.
        /// </summary>
        public bool EncryptionThreadStatus()
        {
            return ThreadRunning;
        }

        /// <summary>
        /// Sets the fields read by EncryptFileThreadFunction and runs it synchronously. It returns
        /// true even when that method fails, because the method catches and prints its own
        /// exceptions; the existence of finalfile is the sign of success.
        /// </summary>
        public bool EncryptFile(byte[] inputfile, string outputfile, string finalfile, string passwd)
        {
            try
            {
                Password = passwd;
                InputMemoryStream = new MemoryStream(inputfile);
                OutputFile = outputfile;
                FinalFile = finalfile;
                EncryptFileThreadFunction();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Decrypts inputfile into outputfile, deleting any existing outputfile first. On failure
        /// the file streams are closed and false is returned, which can leave a partial output
        /// file.
        /// </summary>
        public bool DecryptFile(string inputfile, string outputfile, string passwd)
        {
            FileStream fsInput = null;
            FileStream fsOut = null;
            try
            {

                Password = passwd;
                CheckPassword();
                if (File.Exists(outputfile)) File.Delete(outputfile);

                if (Password.Length > 8)
                {
                    Password = Password.Substring(0, 8);
                }
                else if (Password.Length < 8)
                {
                    for (int i = 8 - Password.Length, j = 0; j < i; j++)
                    {
                        Password += j;
                    }
                }

                byte[] saltBytes = new UnicodeEncoding().GetBytes(Password);

                fsInput = new FileStream(inputfile, FileMode.Open);
                RijndaelManaged rmCrypto = new RijndaelManaged();
                CryptoStream csDecrypt = new CryptoStream(fsInput, rmCrypto.CreateDecryptor(saltBytes, saltBytes), CryptoStreamMode.Read);
                fsOut = new FileStream(outputfile, FileMode.Create);
                
                int data;
                while ((data = csDecrypt.ReadByte()) != -1)
                {
                    fsOut.WriteByte((byte)data);
                    Thread.Sleep(0);
                }

                fsOut.Close();
                csDecrypt.Close();
                fsInput.Close();

                fsOut.Dispose();
                csDecrypt.Dispose();
                fsInput.Dispose();
                return true;
            }
            catch
            {
                if (fsOut != null) fsOut.Close();
                if (fsInput != null) fsInput.Close();
                return false;
            }

        }



        /// <summary>
        /// Decrypts into memory. The buffer is one byte longer than the cipher file, and padded
        /// plaintext is never longer than its cipher text, so it fits. The bytes after the
        /// plaintext stay zero in the returned array. A missing file or a padding error gives an
        /// empty array.
        /// </summary>
        public byte[] DecryptFile(string inputfile, string passwd)
        {
            try
            {
                Password = passwd;
                CheckPassword();

                if (Password.Length > 8)
                {
                    Password = Password.Substring(0, 8);
                }
                else if (Password.Length < 8)
                {
                    for (int i = 8 - Password.Length, j = 0; j < i; j++)
                    {
                        Password += j;
                    }
                }

                byte[] saltBytes = new UnicodeEncoding().GetBytes(Password);

                FileStream fsInput = new FileStream(inputfile, FileMode.Open);
                RijndaelManaged rmCrypto = new RijndaelManaged();
                CryptoStream csDecrypt = new CryptoStream(fsInput, rmCrypto.CreateDecryptor(saltBytes, saltBytes), CryptoStreamMode.Read);

                byte[] temp = new byte[fsInput.Length + 1];
                int read = 0;
                int data;

                while ((data = csDecrypt.ReadByte()) != -1)
                {
                    temp[read] = (byte)data;
                    Thread.Sleep(0);
                    read++;
                }

                csDecrypt.Close();
                fsInput.Close();
                csDecrypt.Dispose();
                fsInput.Dispose();

                return temp;
            }
            catch
            {
                return new byte[] { };
            }
        }

    }
}
