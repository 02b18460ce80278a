/*
 * Computes MD5 checksums of files, writes them to a sidecar file named after the file plus ".md5",
 * and compares hashes. GetMd5Sum is the one hashing path every other method uses. Its hyphenated
 * uppercase output goes through NormaliseHash before any comparison, so a stored hash matches
 * whether it is written in that form or in lowercase without hyphens. CreateMd5File must run
 * before GetMd5FromFile or VerifyMd5File(string) can find a sidecar, as Test shows.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.torrino.utilities
{
    public static class Md5Sum
    {
        public const string ExtensionMd5 = ".md5";

        /// <summary>
        /// Strips hyphens and lowercases, so "AB-CD" gives "abcd"; unlike NormaliseHash it keeps
        /// spaces.
        /// </summary>
        public static string FormatMd5Sum(string md5)
        {
            return md5.Replace("-", "").ToLower();
        }

        /// <summary>
        /// Writes the sidecar without normalising first, then reads it back and runs all three
        /// verifiers on the same file.
        /// </summary>
        public static void Test(string fileName)
        {
            Console.WriteLine("CreateMd5File(string)");
            CreateMd5File(fileName, false);
            string fileHash = GetMd5Sum(fileName);
            string md5FileHash = GetMd5FromFile(fileName + ExtensionMd5);
            Console.WriteLine("GetMd5Sum(string) Hash is " + fileHash);
            Console.WriteLine("GetMd5FromFile(string) FileHash is " + md5FileHash);

            if (VerifyMd5Hash(fileName, fileHash))
            {
                Console.WriteLine("VerifyMd5Hash(string,string) File is ok");
            }
            else
            {
                Console.WriteLine("VerifyMd5Hash(string,string) error");
            }
            if (VerifyMd5File(fileName))
            {
                Console.WriteLine("VerifyMd5File(string) File is ok");
            }
            else
            {
                Console.WriteLine("VerifyMd5File(string) error");
            }
            if (VerifyMd5File(fileName, fileHash))
            {
                Console.WriteLine("VerifyMd5File(string,string) File is ok");
            }
            else
            {
                Console.WriteLine("VerifyMd5File(string,string) error");
            }
        }

        /// <summary>
        /// Get the MD5 Sum of a file
        /// </summary>
        /// <param name="fileName">Name of the file to check</param>
        /// <returns>MD5-Hash</returns>
        public static string GetMd5Sum(string fileName)
        {
            using (var md5 = new MD5CryptoServiceProvider())
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // Hashes the whole stream from its start.
                    byte[] hash = md5.ComputeHash(fs);
                    StringBuilder hashString = new StringBuilder();
                    for (int i = 0; i < hash.Length; ++i)
                    {
                        hashString.Append(hash[i].ToString("x2"));
                    }
                    // The result is in BitConverter's format: uppercase hex pairs joined by
                    // hyphens, 47 characters for the 16-byte hash.
                    return BitConverter.ToString(hash);
                }
            }
        }

        public static bool VerifyMd5File(string fileName, string hash)
        {
            // Both sides go through NormaliseHash, so the expected hash may be given with or
            // without hyphens and in either case.
            if (NormaliseHash(GetMd5Sum(fileName)) == NormaliseHash(hash))
            {
                return true;
            }
            return false;
        }

        public static bool VerifyMd5Hash(string fileName, string hash)
        {
            // Compares exactly as VerifyMd5File(string, string) does.
            if (NormaliseHash(GetMd5Sum(fileName)) == NormaliseHash(hash))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create a Md5 sum file
        /// </summary>
        /// <param name="fileName">Name of the file</param>
        /// Create a Md5 file holding the hash and the file name separated by a tab
        public static void CreateMd5File(string fileName, bool normalise)
        {
            string md5Hash = GetMd5Sum(fileName);

            // Without normalising, the sidecar holds the hyphenated uppercase form, which the
            // verifiers still accept.
            if (normalise)
            {
                md5Hash = NormaliseHash(md5Hash);
            }
            string md5FileName = fileName + ExtensionMd5;

            FileStream fs = null;
            try
            {
                // FileMode.Create overwrites an existing sidecar.
                fs = new FileStream(md5FileName, FileMode.Create);

                using (StreamWriter w = new StreamWriter(fs, Encoding.UTF8))
                {
                    // The writer now owns the stream and closes it when disposed. Clearing fs
                    // keeps the finally block from disposing it a second time, while a failure in
                    // the StreamWriter constructor leaves fs set for the finally to dispose.
                    fs = null;
                    // Writes one line: the hash, a tab, and the file name without its directory.
                    w.WriteLine(md5Hash + "\t" + Path.GetFileName(fileName));
                }
            }
            finally
            {
                if (fs != null) fs.Dispose();
            }
        }

        /// <summary>
        /// Get the MD5 sum from file
        /// </summary>
        /// <param name="fileName">Name of the file ( *.md5 will be added if not present already)</param>
        /// <returns>MD5 VerifyMd5File</returns>
        public static string GetMd5FromFile(string fileName)
        {
            // The extension check ignores case, so "a.MD5" is used as given.
            if(!fileName.ToLower().EndsWith(ExtensionMd5))
            {
                fileName = fileName + ExtensionMd5;
            }

            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                using (StreamReader r = new StreamReader(fs))
                {
                    fs = null;
                    string line = r.ReadToEnd();
                    //The line looks like this : <Md5Sum><Tab><filename>
                    string[] lineSplit = line.Split('\t');
                    // Returns the text before the first tab; a sidecar with no tab yields its
                    // whole content, line break included.
                    return lineSplit[0];
                }
            }
            finally
            {
                if (fs != null) fs.Dispose();
            }
        }

        /// <summary>
        /// Verify the Md5Sum of a file
        /// </summary>
        /// <param name="fileName">name of the file (not the name of the *.md5)</param>
        /// <returns>true if correct</returns>
        public static bool VerifyMd5File(string fileName)
        {
            // Reads fileName plus ".md5" and hashes fileName itself; if fileName already ends in
            // ".md5", both calls use that same file.
            string originalMd5 = GetMd5FromFile(fileName);
            string fileMd5 = GetMd5Sum(fileName);
            if (NormaliseHash(originalMd5) == NormaliseHash(fileMd5))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Verifies 2 file hasd are the same
        /// </summary>
        public static bool VerifyMd5Files(string fileName1, string fileName2)
        {
            string fileMd51 = GetMd5Sum(fileName1);
            string fileMd52 = GetMd5Sum(fileName2);
            if (NormaliseHash(fileMd51) == NormaliseHash(fileMd52))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Normalise the hash by removing unexpected chars and making the string lowercase
        /// </summary>
        public static string NormaliseHash(string hash)
        {
            // Drops spaces and hyphens and lowercases every other character; tabs and line breaks
            // are kept, and a null hash throws.
            string s = "";

            foreach(char c in hash.ToCharArray())
            {
                switch (c)
                {
                    case ' ':
                        {
                            continue;
                        }
                    case '-':
                        {
                            continue;
                        }
                    default:
                        {
                            s += c.ToString().ToLower();
                            break;
                        }
                }
            }
            return s;
        }
    }
}
