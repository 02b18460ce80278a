/*
 * Writes and checks a licence certificate file bound to the disk that holds it. Creation builds
 * token lines (machine key, licence key, valid-from, last-seen date, valid-to, drive serial)
 * between two blocks of filler lines. It then encrypts that text through FileEncryptor, with the
 * drive's serial as the password. Validation decrypts the file, copies the tokens into the public
 * properties, and checks them against the arguments, the disk and today's date. On success it
 * rewrites the file with a new last-seen date. All three entry points catch every exception.
 */
using System;
using System.Linq;
using System.Text;
using com.torrino.device;
using System.IO;

namespace com.torrino.encryption
{
    public class CertificateAuthorisation
    {
        /// <summary>
        /// Line prefixes in the plain text. ValidateCertificate finds each value by StartsWith on
        /// these exact strings, so changing one makes existing certificate files unreadable for
        /// that field.
        /// </summary>
        public const string TokenMachineKey = "MACHINEKEY=";
        public const string TokenDriveKey = "DRIVEKEY=";
        public const string TokenLicenseKey = "LICENCEKEY=";
        public const string TokenValidFrom = "VALIDFROMDATE=";
        public const string TokenValidTo = "VALIDTODATE=";
        public const string TokenDateNow = "TokenDateNow=";
        public const string TokenDataKey = "DATAKEY=";

        /// <summary>
        /// Encryption writes to the .part name first and only then renames it to the final name, so
        /// the final file appears only after encryption has finished.
        /// </summary>
        public const string FileCertificate = "ZendeRa.cer";
        public const string FileCertificatePartial = "ZendeRa.cer.part";


        /// <summary>
        /// Results of ValidateCertificate. InvalidException covers anything thrown during
        /// validation, such as a date token that is not a number.
        /// </summary>
        public enum CertificateCodes
        {
            Valid,
            InvalidMachineKey,
            InvalidLicenceKey,
            InvalidDateFrom,
            InvalidDateTo,
            InvalidDateNow,
            InvalidDriveSerial,
            InvalidException
        }

        /// <summary>
        /// Writes a new certificate valid from today for validForDays days, with today also stored
        /// as the last-seen date. Errors are swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void CreateCertificate(string machineKey, string licenceKey, string certificatePath, int validForDays)
        {
            try
            {
                // The first character of the path is the drive letter, such as D for a path on D:,
                // and it selects which disk serial binds the certificate.
                string drive = certificatePath.Substring(0, 1);

                StringBuilder sb = new StringBuilder();
                Random r = new Random();

                // Lets file names be appended directly; a directory path without a trailing
                // backslash gets one first.
                if (!certificatePath.EndsWith(@"\")) certificatePath += @"\";

                // Forty-two filler lines, each DATAKEY= followed by 100 random digits, come before
                // and after the real tokens. The parser skips them because no token prefix matches
                // DATAKEY=.
                for (int i = 0; i < 42; i++)
                {
                    sb.Append(TokenDataKey);
                    for (int j = 0; j < 100; j++)
                    {
                        sb.Append(Convert.ToString(r.Next(0, 9)));
                    }

                    sb.AppendLine(string.Empty);
                }

                sb.AppendLine(TokenMachineKey + machineKey);
                sb.AppendLine(TokenLicenseKey + licenceKey);
                // Dates are written as yyyyMMdd so that validation can compare them as integers.
                sb.AppendLine(TokenValidFrom + DateTime.Now.ToString("yyyyMMdd"));
                sb.AppendLine(TokenDateNow + DateTime.Now.ToString("yyyyMMdd"));
                sb.AppendLine(TokenValidTo + DateTime.Now.AddDays(validForDays).ToString("yyyyMMdd"));
                // Validation compares this serial with the serial of the drive the file is read
                // from, so a copy on another disk fails.
                sb.AppendLine(TokenDriveKey + HardDisk.Serial(drive));

                for (int i = 0; i < 42; i++)
                {
                    sb.Append(TokenDataKey);
                    for (int j = 0; j < 100; j++)
                    {
                        sb.Append(Convert.ToString(r.Next(0, 9)));
                    }

                    sb.AppendLine(string.Empty);
                }

                // EncryptFile replaces the constructor password with its own passwd argument, so
                // the drive serial passed below is the key actually used.
                FileEncryptor c = new FileEncryptor(HardDisk.Serial(drive));
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                
                // FileEncryptor moves the .part file to this name with File.Move, which throws
                // when the target exists, so an existing certificate is deleted first.
                if (File.Exists(certificatePath + FileCertificate))
                {
                    File.Delete(certificatePath + FileCertificate);
                }

                c.EncryptFile(ascii.GetBytes(sb.ToString()), certificatePath + FileCertificatePartial, certificatePath + FileCertificate, HardDisk.Serial(drive));

                // The .part file is left over only when encryption or the rename did not complete.
                // EncryptFile still returns true in that case, because its inner step catches its
                // own exceptions.
                if (File.Exists(certificatePath + FileCertificatePartial))
                {
                    File.Delete(certificatePath + FileCertificatePartial);
                }
            }
            catch 
            {
            }

        }

        /// <summary>
        /// Same layout as CreateCertificate, but keeps the given validity dates and stores today as
        /// the last-seen date. ValidateCertificate calls this after every successful check, so the
        /// stored date moves forward each time.
        /// </summary>
        public void ReCreateCertificate(string machineKey, string licenceKey, string validFrom, string validTo, string certificatePath)
        {
            try
            {
                string drive = certificatePath.Substring(0, 1);

                StringBuilder sb = new StringBuilder();
                Random r = new Random();

                if (!certificatePath.EndsWith(@"\")) certificatePath += @"\";

                for (int i = 0; i < 42; i++)
                {
                    sb.Append(TokenDataKey);
                    for (int j = 0; j < 100; j++)
                    {
                        sb.Append(Convert.ToString(r.Next(0, 9)));
                    }

                    sb.AppendLine(string.Empty);
                }

                sb.AppendLine(TokenMachineKey + machineKey);
                sb.AppendLine(TokenLicenseKey + licenceKey);
                sb.AppendLine(TokenValidFrom + validFrom);
                sb.AppendLine(TokenDateNow + DateTime.Now.ToString("yyyyMMdd"));
                sb.AppendLine(TokenValidTo + validTo);
                sb.AppendLine(TokenDriveKey + HardDisk.Serial(drive));

                for (int i = 0; i < 42; i++)
                {
                    sb.Append(TokenDataKey);
                    for (int j = 0; j < 100; j++)
                    {
                        sb.Append(Convert.ToString(r.Next(0, 9)));
                    }

                    sb.AppendLine(string.Empty);
                }

                // EncryptFile overwrites this machineKey with its passwd argument, so the file is
                // still encrypted with the drive serial that ValidateCertificate decrypts with.
                FileEncryptor c = new FileEncryptor(machineKey);

                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

                if (File.Exists(certificatePath + FileCertificate))
                {
                    File.Delete(certificatePath + FileCertificate);
                }

                c.EncryptFile(ascii.GetBytes(sb.ToString()), certificatePath + FileCertificatePartial, certificatePath + FileCertificate, HardDisk.Serial(drive));

                if (File.Exists(certificatePath + FileCertificatePartial))
                {
                    File.Delete(certificatePath + FileCertificatePartial);
                }
            }
            catch
            {
            }
        }

      
        /// <summary>
        /// Returns the first failing check in this order: empty licence, date or serial fields;
        /// licence mismatch; drive serial mismatch; the machine key check; then the date checks.
        /// The date checks fail when today is before valid-from, after valid-to, or before the
        /// last-seen date. The public properties are filled before any check, so callers can read
        /// the parsed values even when the result is a failure.
        /// </summary>
        public CertificateCodes ValidateCertificate(string machineKey, string licenceKey, string certificatePath)
        {
            try
            {

                string cmkey = string.Empty;
                string clkey = string.Empty;
                string cdfrom = string.Empty;
                string cdto = string.Empty;
                string cdnow = string.Empty;

                // The drive letter here must match the one used when the file was written, because
                // its serial is the decryption key.
                string drive = certificatePath.Substring(0, 1);
                string dserial = string.Empty;

                if (!certificatePath.EndsWith(@"\")) certificatePath += @"\";

                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

                FileEncryptor c = new FileEncryptor(HardDisk.Serial(drive));
                // A missing file or a decryption error makes DecryptFile return an empty array.
                // Every token then stays empty, and the result is InvalidLicenceKey.
                string[] remainder = ascii.GetString(c.DecryptFile(certificatePath + FileCertificate, HardDisk.Serial(drive))).Split('\n');

                for (int i = 0; i <= remainder.GetUpperBound(0); i++)
                {

                    // The text is split on \n and the \r left by AppendLine is removed, so parsing
                    // works with either line ending.
                    string currentLine = remainder[i].Replace("\r", "").Trim();

                    if (currentLine.StartsWith(TokenMachineKey))
                    {
                        cmkey = currentLine.Substring(TokenMachineKey.Length);
                    }
                    else if (currentLine.StartsWith(TokenLicenseKey))
                    {
                        clkey = currentLine.Substring(TokenLicenseKey.Length);
                    }
                    else if (currentLine.StartsWith(TokenValidFrom))
                    {
                        cdfrom = currentLine.Substring(TokenValidFrom.Length);
                    }
                    else if (currentLine.StartsWith(TokenValidTo))
                    {
                        cdto = currentLine.Substring(TokenValidTo.Length);
                    }
                    else if (currentLine.StartsWith(TokenDateNow))
                    {
                        cdnow = currentLine.Substring(TokenDateNow.Length);
                        Console.WriteLine("CERTIFICATE TokenDateNow=" + cdnow);
                    }
                    else if (currentLine.StartsWith(TokenDriveKey))
                    {
                        dserial = currentLine.Substring(TokenDriveKey.Length);
                        Console.WriteLine("TokenDriveKey=" + dserial);
                    }
                }

                this.MacAddress = cmkey;
                this.Licence = clkey;
                this.From = cdfrom;
                this.To = cdto;
                this.Now = cdnow;
                this.DriveSerial = dserial;

                // Empty-field checks run first, so a missing field gets its own code before any
                // comparison or integer conversion.
                if (clkey == "")
                {
                    return CertificateCodes.InvalidLicenceKey;
                }

                if (cdfrom == "")
                {
                    return CertificateCodes.InvalidDateFrom;
                }

                if (cdto == "")
                {
                    return CertificateCodes.InvalidDateTo;
                }

                if (cdnow == "")
                {
                    return CertificateCodes.InvalidDateNow;
                }

                if (dserial == "")
                {
                    return CertificateCodes.InvalidDriveSerial;
                }

                if (licenceKey != clkey)
                {
                    return CertificateCodes.InvalidLicenceKey;
                }

                if (dserial != HardDisk.Serial(drive))
                {
                    return CertificateCodes.InvalidDriveSerial;
                }

                if (machineKey == cmkey)
                {
                    return CertificateCodes.InvalidMachineKey;
                }

                // yyyyMMdd values compared as integers sort like the dates, because year, month
                // and day each sit in fixed positions. A non-numeric value throws and ends in
                // InvalidException.
                if (Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")) < Convert.ToInt32(cdfrom))
                {
                    return CertificateCodes.InvalidDateFrom;
                }

                if (Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")) > Convert.ToInt32(cdto))
                {
                    return CertificateCodes.InvalidDateTo;
                }

                // If today is earlier than the stored last-seen date, the local clock is behind
                // the date of the last successful check.
                if (Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")) < Convert.ToInt32(cdnow))
                {
                    return CertificateCodes.InvalidDateNow;
                }

                // Rewrites the file with today as the last-seen date, which the check above
                // compares against on the next call.
                ReCreateCertificate(machineKey, licenceKey, cdfrom, cdto, certificatePath);
                return CertificateCodes.Valid;
            }
            catch
            {
                return CertificateCodes.InvalidException;
            }
        }


        /// <summary>
        /// Values parsed by the last ValidateCertificate call; they stay empty until then.
        /// MacAddress holds the machine key token.
        /// </summary>
        public string Licence { get; private set; }
        public string MacAddress { get; private set; }
        public string From { get; private set; }
        public string To { get; private set; }
        public string Now { get; private set; }
        public string DriveSerial { get; private set; }

 

        public CertificateAuthorisation()
        {
            MacAddress = string.Empty;
            Licence = string.Empty;
            From = string.Empty;
            To = string.Empty;
            Now = string.Empty;
            DriveSerial = string.Empty;
        }
    }
}
