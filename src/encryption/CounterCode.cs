/*
 * Produces identifiers and numeric codes from GUIDs, licence strings, and machine and licence
 * values. Short codes keep the first nine characters that are not hyphens. Counter codes combine
 * the two inputs byte by byte into one long, and two overloads add the serial of the drive named
 * by a path's first character. No state is kept, and failures give an empty string.
 */
using System;
using System.Text;
using com.torrino.device;

namespace com.torrino.encryption
{
    public class CounterCode
    {
        public Guid GenerateCode()
        {
            Guid g = Guid.NewGuid();
            return g;
        }

        /// <summary>
        /// A GUID's default text has 32 hex digits between hyphens, so nine non-hyphen characters
        /// are always found and the empty fallback is not reached.
        /// </summary>
        public string GenerateShortCode()
        {
            Guid g = Guid.NewGuid();
            string s1 = g.ToString();
            string s2 = string.Empty;

            for (int i = 0; i < s1.Length; i++)
            {
                if (s1.Substring(i, 1) != @"-")
                {
                    s2 += s1.Substring(i, 1);

                    if (s2.Length == 9)
                    {
                        return s2;
                    }
                }
            }

            return string.Empty;

        }

        /// <summary>
        /// The same nine-character rule applied to a given licence. Fewer than nine non-hyphen
        /// characters, as in "AB-CD", give an empty string, and so does null, through the catch.
        /// </summary>
        public string GenerateLicenceShortCode(string licence)
        {
            try
            {
                string s1 = licence;
                string s2 = string.Empty;

                for (int i = 0; i < s1.Length; i++)
                {
                    if (s1.Substring(i, 1) != @"-")
                    {
                        s2 += s1.Substring(i, 1);

                        if (s2.Length == 9)
                        {
                            return s2;
                        }
                    }
                }

                return string.Empty;
            }
            catch 
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks all 16 bytes of both GUIDs. At even positions it adds the two bytes; at odd
        /// positions it adds the machine byte minus the licence byte, so the total can be negative.
        /// For example, machine bytes 10, 20 with licence bytes 5, 3 contribute 15 and then 17.
        /// </summary>
        public string GenerateCounterCode(Guid machineCode, Guid licenseCode)
        {
            try
            {
                byte[] a = machineCode.ToByteArray();
                byte[] b = licenseCode.ToByteArray();

                long ret = 0;

                for (int i = 0; i < b.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        ret += (Convert.ToInt64(a[i]) + Convert.ToInt64(b[i]));
                    }
                    else
                    {
                        ret += (Convert.ToInt64(a[i]) - Convert.ToInt64(b[i]));
                    }
                }

                return ret.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Works on the ASCII digits of each number's decimal text. For example, 1234 and 56 give
        /// bytes 49, 50, 51, 52 and 53, 54, so the result is (49+53)+(50-54) = 98. The loop follows
        /// the licence length; a licence with more characters than the machine code throws and
        /// returns an empty string.
        /// </summary>
        public string GenerateCounterCode(int machineCode, int licenseCode)
        {
            try
            {
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                byte[] a = ascii.GetBytes(machineCode.ToString());
                byte[] b = ascii.GetBytes(licenseCode.ToString());

                long ret = 0;

                for (int i = 0; i < b.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        ret += (Convert.ToInt64(a[i]) + Convert.ToInt64(b[i]));
                    }
                    else
                    {
                        ret += (Convert.ToInt64(a[i]) - Convert.ToInt64(b[i]));
                    }
                }

                return ret.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds every byte pair with no alternating sign; for example, "AB" and "CD" give
        /// 65+67+66+68 = 266. A machine code shorter than the licence makes indexing throw and
        /// returns an empty string.
        /// </summary>
        public string GenerateCounterCode(string machineCode, string licenseCode)
        {
            try
            {
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                byte[] a = ascii.GetBytes(machineCode);
                byte[] b = ascii.GetBytes(licenseCode);

                long ret = 0;

                for (int i = 0; i < b.Length; i++)
                {
                    ret += (Convert.ToInt64(a[i]) + Convert.ToInt64(b[i]));
                }

                return ret.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same number as the GUID overload, followed by a hyphen and the serial of the drive named
        /// by the path's first character.
        /// </summary>
        public string GenerateCounterCode(Guid machineCode, Guid licenseCode, string certificatePath)
        {
            try
            {
                byte[] a = machineCode.ToByteArray();
                byte[] b = licenseCode.ToByteArray();
                
                long ret = 0;

                for (int i = 0; i < b.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        ret += (Convert.ToInt64(a[i]) + Convert.ToInt64(b[i]));
                    }
                    else
                    {
                        ret += (Convert.ToInt64(a[i]) - Convert.ToInt64(b[i]));
                    }
                }

                return ret + "-" + HardDisk.Serial(certificatePath.Substring(0, 1));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same number as the two-string overload, followed by a hyphen and the serial of the drive
        /// named by the path's first character.
        /// </summary>
        public string GenerateCounterCode(string machineCode, string licenseCode, string certificatePath)
        {
            try
            {
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                byte[] a = ascii.GetBytes(machineCode);
                byte[] b = ascii.GetBytes(licenseCode);

                
                long ret = 0;

                for (int i = 0; i < b.Length; i++)
                {
                    ret += (Convert.ToInt64(a[i]) + Convert.ToInt64(b[i]));
                }

                return ret + "-" + HardDisk.Serial(certificatePath.Substring(0, 1));
            }
            catch
            {
                return string.Empty;
            }
        }
    }

}
