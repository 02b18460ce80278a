/*
 * Downloads a file from the web API into a temp folder, checks it against the server's size and
 * MD5 hash, then moves it or AES-encrypts it into the caller's destination folder. The public
 * DownloadFile records the request in fields, and CheckMethod picks either one whole-file fetch
 * through DownloadFile or the chunked path. The chunked path asks the server for fixed-size parts
 * and stores each part that passes its hash check as a numbered file in a folder per file. It
 * repeats passes until every part exists, then joins the parts in order. Progress is exposed
 * through Max, Value, PercentComplete, Text and Speed, and the shared settings object is changed
 * in place.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using com.torrino.common;
using com.torrino.downloader;
using com.torrino.device;
using com.torrino.encryption;

namespace com.torrino.web
{
    public class WebApiFileTransferServices : WebApiClientDownload
    {
        #region Declarations
        /// <summary>
        /// These fields hold the current request so that the parameterless DownloadFile can read
        /// it. One instance therefore handles one download at a time.
        /// </summary>
        private bool EncryptDownload;
        private readonly DownloadFile FileDownloader = new DownloadFile();
        private string Filenametodownload = "";
        private string Destinationfolder = "";
        private string FinalDestinationFolder = "";
        private string Filemd5Sum = "";
        /// <summary>
        /// Part size in bytes for the chunked path. The constructor replaces it with MaxDataSize
        /// when that is positive.
        /// </summary>
        public int BufferSize { get; set; } = 500000; 
        #endregion
        public WebApiFileTransferServices(WebApiClientConnectionSettings settings, string licenseKey, SourceThread thread) : base(settings, thread)
        {
            try
            {
                // AppSettings must be set before CheckDownloadPaths, which reads it and fills in a
                // missing temp path on this shared object.
                AppSettings = settings;
                LicenceKey = licenseKey;
                CheckDownloadPaths();
                LogWriter.WriteLine("WebApiClientPlayer " + AppSettings, LogMode.Verbose, _sourceThread);
                StatusMessage = "Creating new FileTransferService";
                if (settings.MaxDataSize > 0)
                    BufferSize = settings.MaxDataSize;
                StatusMessage = "Ready for Transfer";
                // Max is still 0 at this point, so Value becomes 0 and PercentComplete reports 0.
                Value = Max;
            }
            catch (Exception exception)
            {
                // Construction never throws. A failure shows up only as the exception text in
                // Text.
                StatusMessage = exception.ToString();
            }
        }

        /// <summary>
        /// Picks the transport from the expected size. Curl mode without a curl binary is first
        /// changed to HttpRequest on the shared settings, and the external app is cleared so
        /// FromWebServer won't try to launch it. With the default ceiling of 20,000,000, a
        /// 5,000,000-byte file goes to DirectDownloadCurl when curl exists and the mode is Curl,
        /// and to DirectDownloadHttp when curl is absent. It goes to FileTransferService when curl
        /// exists but the mode is not Curl, or when the file is over the ceiling.
        /// </summary>
        private DownloadType CheckMethod(long destinationBytes)
        {
            if (AppSettings.WebServiceMode == WebClientMode.Curl && CurlBinaryFound == false)
            {
                AppSettings.WebServiceMode = WebClientMode.HttpRequest;
                AppSettings.ExternalDownloaderApp = "";
            }

            if (destinationBytes <= AppSettings.MaxDirectDownloadSizeBytes && CurlBinaryFound && AppSettings.WebServiceMode == WebClientMode.Curl)
            {
                return DownloadType.DirectDownloadCurl;
            }

            if (destinationBytes <= AppSettings.MaxDirectDownloadSizeBytes && !CurlBinaryFound)
            {
                return DownloadType.DirectDownloadHttp;
            }

            return DownloadType.FileTransferService;
        }

        /// <summary>
        /// Last check after any download path: the temp copy must exist and match the server's size
        /// and hash. A mismatch deletes the temp copy and returns false. Any exception is logged
        /// and also returns false.
        /// </summary>
        private bool CheckFinalFile(string filename, string destination, string finalDestination, bool encryptDownload, string encryptPass)
        {
            try
            {
                string destinationFile = Path.Combine(destination, Path.GetFileName(filename));
                string finalDestinationFile = Path.Combine(finalDestination, Path.GetFileName(filename));

                //Now check file is on server
                DownloadFileInfo serverFileInfo = GetDownloadFileInfo(LicenceKey, filename);
                if(serverFileInfo == null)
                {
                    LogWriter.WriteLine("File Failed hash checks, server response null " + Path.GetFileName(filename), LogMode.Warning, _sourceThread);
                    return false;
                }
                if (!File.Exists(destinationFile))
                {
                    LogWriter.WriteLine("File Failed to download " + Path.GetFileName(filename), LogMode.Warning, _sourceThread);
                    return false;
                }
                FileInfo fileToCheck = new FileInfo(destinationFile);
                if (fileToCheck.Length != serverFileInfo.Size)
                {
                    LogWriter.WriteLine("File Failed Size Checks " + Path.GetFileName(filename), LogMode.Warning, _sourceThread);
                    File.Delete(destinationFile);
                    return false;
                }
                // CheckFileHash returns BitConverter text such as "0A-1B-...". Removing dashes and
                // lowercasing both sides makes it comparable whatever form the server sends.
                string fileMd5Sum = CheckFileHash(destinationFile).Replace("-", string.Empty).ToLower();
                serverFileInfo.Hash = serverFileInfo.Hash.Replace("-", string.Empty).ToLower();
                if (fileMd5Sum.Replace("-", string.Empty).ToLower() != serverFileInfo.Hash)
                {
                    LogWriter.WriteLine("File Failed Md5 Checks " + Path.GetFileName(filename), LogMode.Warning, _sourceThread);
                    File.Delete(destinationFile);
                    return false;
                }

                //Encrypt Downloads
                if (encryptDownload)
                {
                    // The whole file is loaded into memory for encryption. The ASCII bytes of
                    // encryptPass are passed as the key, and the encrypted copy replaces the temp
                    // file.
                    byte[] fileBytes = File.ReadAllBytes(destinationFile);
                    fileBytes = Aes.Encrypt(fileBytes, System.Text.Encoding.ASCII.GetBytes(encryptPass));
                    File.WriteAllBytes(finalDestinationFile, fileBytes);
                    File.Delete(destinationFile);
                    LogWriter.WriteLine("Downloaded Aes " + Path.GetFileName(filename), LogMode.Information, _sourceThread);
                }
                else
                {
                    try
                    {
                        // File.Move will not overwrite, so an existing final file is deleted
                        // first. If that delete fails, the download counts as failed and the temp
                        // file is left for the caller's finally block to remove.
                        if (File.Exists(finalDestinationFile))
                            File.Delete(finalDestinationFile);
                    }
                    catch (Exception deleteException)
                    {
                        LogWriter.WriteLine("File to delete destination " + deleteException, LogMode.Warning, _sourceThread);
                        return false;
                    }
                    File.Move(destinationFile, finalDestinationFile);
                    LogWriter.WriteLine("Downloaded OK " + Path.GetFileName(filename), LogMode.Information, _sourceThread);
                }
                return true;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine("File Failed Md5 Checks " + exception, LogMode.Warning, _sourceThread);
                return false;
            }
        }
        /// <summary>
        /// Defaults the temp folder to ApplicationPath joined with the downloads directory and adds
        /// a trailing separator, then makes sure the folder exists.
        /// </summary>
        private void CheckDownloadPaths()
        {
            if(string.IsNullOrEmpty(AppSettings.ExternalDownloadTempPath))
            {
                AppSettings.ExternalDownloadTempPath = Path.Combine(AppSettings.ApplicationPath, GLOBAL.DIRECTORY_DOWNLOADS);
                if (!AppSettings.ExternalDownloadTempPath.EndsWith(GLOBAL.DIRECTORY_SEPERATOR, StringComparison.Ordinal))
                    AppSettings.ExternalDownloadTempPath += GLOBAL.DIRECTORY_SEPERATOR;
            }
            FileSystem.CreateDirectory(AppSettings.ExternalDownloadTempPath);
        }

        /// <summary>
        /// Downloads filename into the temp folder, then verifies it and moves or encrypts it into
        /// destination. destinationBytes decides the transport. A null filename, or any exception,
        /// including the one the chunked path rethrows, becomes DownloadFailed.
        /// </summary>
        public DownloadResult DownloadFile(string filename, string destination, string md5Sumfromfile, long destinationBytes, bool encryptDownload, string encryptPass)
        {
            try
            {
                if (filename == null)
                    return DownloadResult.DownloadFailed;

                Filenametodownload = filename;
                Destinationfolder = AppSettings.ExternalDownloadTempPath;
                FinalDestinationFolder = destination;
                Filemd5Sum = md5Sumfromfile;
                EncryptDownload = encryptDownload;
                DownloadResult fileRes;

                DownloadType downloadType = CheckMethod(destinationBytes);
                switch (downloadType)
                {
                    case DownloadType.DirectDownloadCurl:
                    case DownloadType.DirectDownloadHttp:
                        // The direct path builds the URL from the main endpoint plus filename and
                        // writes into the temp folder. The elapsed ticks FileDownloader measured
                        // are then turned into a speed.
                        fileRes = FileDownloader.FromWebServer(AppSettings, FormatEndPoint(GLOBAL.URL_MAIN) + filename, Destinationfolder, destinationBytes);
                        CalculateSpeedTimeRemaining(FileDownloader.EndTicks, destinationBytes);
                        break;
                    case DownloadType.FileTransferService:
                        fileRes = DownloadFile();
                        break;
                    default:
                        fileRes = DownloadFile();
                        break;
                }

                // Only DownloadOk goes on to the size, hash and final-move check. Any other result
                // is returned as it is.
                if (fileRes == DownloadResult.DownloadOk)
                {
                    if(CheckFinalFile(filename, Destinationfolder, FinalDestinationFolder, encryptDownload, encryptPass))
                        return DownloadResult.DownloadOk;

                    return DownloadResult.DownloadFailed;
                }
                return fileRes;
            }
            catch
            {
                return DownloadResult.DownloadFailed;
            }
            finally
            {
                // Whatever the outcome, the temp copy under the file's name is removed. After a
                // successful move or encryption it no longer exists, so this only cleans up
                // failures.
                if (filename != null)
                {
                    string fileToDelete = Path.Combine(AppSettings.ExternalDownloadTempPath, Path.GetFileName(filename));
                    if(File.Exists(fileToDelete))
                    {
                        File.Delete(fileToDelete);
                    }
                }
            }
        }

        /// <summary>
        /// Chunked transfer: gets size and hash from the server, downloads missing parts until all
        /// exist, and joins them into the temp folder. Exceptions are recorded in Text and
        /// rethrown. On DownloadOk, TransferTime is set in whole seconds.
        /// </summary>
        private DownloadResult DownloadFile()
        {
            var downloadStartDateTime = DateTime.Now;
            var downloadStart = downloadStartDateTime.Ticks;
            DownloadResult result = DownloadResult.DownloadFailed;
            try
            {

                // Paths are built by string concatenation with "/", so backslashes are changed and
                // a trailing slash is made sure of first.
                Filenametodownload = Filenametodownload.Replace('\\', '/');
                Destinationfolder = Destinationfolder.Replace('\\', '/');
                if (!Destinationfolder.EndsWith("/", StringComparison.Ordinal))
                    Destinationfolder += "/";

                var fileName = Path.GetFileName(Filenametodownload);
                DownloadFileInfo sourceFileInfo;
                try
                {
                    sourceFileInfo = GetDownloadFileInfo(LicenceKey, Filenametodownload);
                    if (sourceFileInfo == null)
                        return DownloadResult.FileHashNullOrEmpty;

                    if (string.IsNullOrEmpty(sourceFileInfo.Hash))
                        return DownloadResult.FileHashNullOrEmpty;

                    StatusMessage = string.Format("Download File Info From Server, Hash: {0}, Size: {1}", sourceFileInfo.Hash, sourceFileInfo.Size);

                    // A size of -1 from the server is reported as FileSizeZero. A size of 0 is
                    // handled later as ServerMissingFile.
                    if (sourceFileInfo.Size == -1)
                        return DownloadResult.FileSizeZero;
                }
                catch (WebApiException ex)
                {
                    if (ex.CustomResponse.Code == WebApiCustomResponseCode.ResourceNotFound)
                    {
                        StatusMessage = ex.Message;
                    }
                    return DownloadResult.DownloadFailed;
                }
                catch (Exception ex)
                {
                    StatusMessage = ex.ToString();
                    return DownloadResult.DownloadFailed;
                }
                // A leftover temp file whose hash equals the server hash string as given counts as
                // already downloaded. Otherwise it is deleted before the parts are fetched again.
                if (File.Exists(Destinationfolder + fileName))
                {
                    StatusMessage = "Checking File Hashes";
                    if (CheckFileHash(Destinationfolder + fileName) == sourceFileInfo.Hash)
                    {
                        StatusMessage = "File is ok, already downloaded";
                        result = DownloadResult.DownloadOk;
                        return result;
                    }
                    File.Delete(Destinationfolder + fileName);
                }

                // Parts live in a folder named after the file inside the temp folder. This folder
                // is created before the size-0 check, so that return can leave an empty folder
                // behind.
                var destinationPath = Destinationfolder + fileName + "/";
                if (!Directory.Exists(Destinationfolder + fileName))
                    Directory.CreateDirectory(destinationPath);

                if (sourceFileInfo.Size == 0)
                {
                    result = DownloadResult.ServerMissingFile;
                    return result;
                }

                long fpos = 0;
                int partnumber = 1;
                // Example: Size 1,200,000 with BufferSize 500,000 gives Max 3 and lastPartSize
                // 1,200,000 − 2 × 500,000 = 200,000.
                Max = Convert.ToInt32((sourceFileInfo.Size / BufferSize) + 1);
                Value = 0;
                // The sum is worked out in long, so files over 2 GB do not wrap. When Size divides
                // exactly by BufferSize, the extra last part works out to 0 bytes.
                int lastPartSize = (int)(sourceFileInfo.Size - ((long)(Max - 1) * BufferSize));
                // Each pass walks parts 1 to Max and requests only those whose file is missing.
                // fpos grows by BufferSize per part and wraps to 0 with partnumber. A part that
                // failed or timed out is tried again on the next pass, and the loop ends only when
                // PartsDownloaded finds all Max files.
                while (PartsDownloaded(destinationPath, fileName, Max) == false)
                {
                    int size;
                    // Part files carry an eight-digit, zero-padded number, for example part 3 as
                    // ".00000003".
                    if (!File.Exists(destinationPath + "/" + fileName + "." + partnumber.ToString("00000000")))
                    {
                        if (partnumber == Max)
                            size = lastPartSize;
                        else
                            size = BufferSize;

                        StatusMessage = "Downloading Part " + fileName + "." + partnumber.ToString("00000000");
                        DownloadPart(Filenametodownload, fileName, partnumber, destinationPath, fpos, size);
                    }
                    fpos = fpos + BufferSize;
                    partnumber++;
                    if (partnumber > Max)
                    {
                        partnumber = 1;
                        fpos = 0;
                    }
                    OnFileTransferChanged(new FileTransferEventArgs(PercentComplete));
                }

                // A stale ".parts" file is removed first, because OpenOrCreate would otherwise
                // keep its extra bytes past the new data.
                if (File.Exists(Destinationfolder + fileName + ".parts"))
                    File.Delete(Destinationfolder + fileName + ".parts");

                StatusMessage = "Reconstruct File " + Destinationfolder + fileName + ".parts " + Max + " to consider";
                FileStream w2 = new FileStream(Destinationfolder + fileName + ".parts", FileMode.OpenOrCreate, FileAccess.Write);
                // Parts are appended in numeric order, and Value tracks the part being joined. A
                // missing part returns MissingFilePart and leaves the parts folder in place.
                for (int partscount = 1; partscount < Max+1; partscount++)
                {
                    if (File.Exists(destinationPath + fileName + "." + partscount.ToString("00000000")))
                    {
                        Value = partscount;
                        FileStream fs1 = new FileStream(destinationPath + "/" + fileName + "." + partscount.ToString("00000000"), FileMode.Open, FileAccess.Read);

                        byte[] bytess = new byte[fs1.Length];

                        fs1.Read(bytess, 0, bytess.Length);
                        fs1.Close();

                        StatusMessage = "Reconstruct File " + partscount + " of " + Convert.ToString(Max + 1);

                        w2.Write(bytess, 0, bytess.Length);
                        Thread.Sleep(10);
                    }
                    else
                    {
                        result = DownloadResult.MissingFilePart;
                        return result;
                    }
                }
                w2.Close();

                FileInfo completedDLFile = new FileInfo(Destinationfolder + fileName + ".parts");

                StatusMessage = "Removing Parts";
                Directory.Delete(destinationPath, true);

                StatusMessage = "Completing File";
                // The joined file takes the plain file name in the temp folder, which is where
                // CheckFinalFile looks for it.
                completedDLFile.MoveTo(Destinationfolder + fileName);

                result = DownloadResult.DownloadOk;
                return result;
            }
            catch (Exception exception)
            {
                result = DownloadResult.DownloadFailed;
                StatusMessage = exception.Message;
                throw;
            }
            finally
            {
                if (result == DownloadResult.DownloadOk)
                {
                    downloadStartDateTime = DateTime.Now;
                    TimeSpan LogDateTimeSpan = TimeSpan.FromTicks(downloadStartDateTime.Ticks - downloadStart);
                    TransferTime = (int)LogDateTimeSpan.TotalSeconds;
                }
            }
        }

        /// <summary>
        /// Fetches one part at position with length size and writes it only if it arrives whole and
        /// its hash checks out. Every failure just returns without a file, so the caller's loop
        /// tries that part again on the next pass.
        /// </summary>
        private void DownloadPart(string sourcefilename, string destinationFilename, int partnumber, string destinationPath, long position, int size)
        {
            var downloadStartDateTime = DateTime.Now;
            var downloadStart = downloadStartDateTime.Ticks;
            DownloadFileInfo downloadFileInfo;
            try
            {
                LogWriter.WriteLine(0, "FileTransfer downloading " + sourcefilename + " " + size, LogMode.Information, _sourceThread);
                downloadFileInfo = FilePartFromServer(sourcefilename, position, size);
            }
            catch (TimeoutException)
            {
                return;
            }
            catch (Exception exception)
            {
                LogWriter.WriteLine(0, "FileTransfer " + exception.Message, LogMode.Error, _sourceThread);
                StatusMessage = exception.Message;
                return;
            }
            if (string.IsNullOrEmpty(downloadFileInfo?.Hash))
                return;
            // A part shorter or longer than requested is dropped, so a part file always holds
            // exactly its expected length.
            if (downloadFileInfo.Data.Length != size)
                return;
            downloadStartDateTime = DateTime.Now;
            long downloadEnded = downloadStartDateTime.Ticks - downloadStart;
            try
            {
                // Speed is worked out only for full BufferSize parts, so a short last part does
                // not skew it.
                if (size == BufferSize)
                {
                    CalculateSpeedTimeRemaining(downloadEnded, size);
                }
            }
            catch
            {
            }

            // The server's part hash is compared with the BitConverter text, dashes included, of
            // the MD5 of the received bytes.
            if (downloadFileInfo.Hash == CheckPartFileHash(downloadFileInfo.Data))
            {
                StatusMessage = "Part Hashes Complete, writing file";
                using (FileStream fw = new FileStream(destinationPath + destinationFilename + "." + partnumber.ToString("00000000"), FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fw.Write(downloadFileInfo.Data, 0, downloadFileInfo.Data.Length);
                }
            }
            else
            {
                StatusMessage = "Part Hashes Incorrect, error";
            }
        }

        /// <summary>
        /// Turns bytes per second into a bit-rate label. Example: 200,000 B/s is 1,600,000 b/s,
        /// which is above 1,048,576, so it becomes 1.53, rounded by Convert.ToInt64 to "2 Mb/s".
        /// </summary>
        private string SpeedToString(double speed)
        {
            speed = speed * 8;
            try
            {
                string speedTerm = "";
                double speedValue;
                if (speed > 1048576)
                {
                    speedValue = (speed / 1024 / 1024);
                    speedTerm = "Mb/s";
                }
                else if (speed > 1024)
                {
                    speedValue = (speed / 1024);
                    speedTerm = "kb/s";
                }
                else
                {
                    speedValue = speed;
                    speedTerm = "b/s";
                }

                return System.Convert.ToInt64(speedValue) + " " + speedTerm;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Counts the existing part files and publishes the count as Value, so progress follows
        /// what is on disk, including parts left from earlier runs.
        /// </summary>
        private bool PartsDownloaded(string foldername, string filename, long numberofparts)
        {
            int count = 0;
            for(long i = 1; i < numberofparts+1; i++)
            {
                if (File.Exists(foldername + "/" + filename + "." + i.ToString("00000000")))
                    count++;
            }
            Value = count;
            if (count == numberofparts)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the MD5 as uppercase hex pairs joined by dashes. Callers that compare with the
        /// server must allow for that format.
        /// </summary>
        public string CheckFileHash(string fileName)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Serv = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashValue;
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 4096))
            {
                hashValue = md5Serv.ComputeHash(fs);
            }
            return BitConverter.ToString(hashValue);
        }
        public string CheckPartFileHash(byte[] partFileName)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5Serv = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashValue = md5Serv.ComputeHash(partFileName);
            return BitConverter.ToString(hashValue);
        }
        private long CheckFileSizeOnServer(string fileName)
        {
            return GetFileSize(LicenceKey, fileName);
        }

        public string CheckFileHashOnServer(string fileName)
        {
            return GetFileHash(LicenceKey, fileName);
        }

        private DownloadFileInfo FilePartFromServer(string fileName, long position, int size)
        {
            return DownloadFile(LicenceKey, fileName, position, size);
        }

        /// <summary>
        /// Takes the elapsed ticks and uses only the Seconds and Milliseconds parts of the
        /// TimeSpan. Example: 2.5 s for 500,000 bytes gives 200,000 B/s. A zero time uses size
        /// itself as the speed.
        /// </summary>
        private void CalculateSpeedTimeRemaining(long endTicks, long size)
        {
            try
            {
                TimeSpan LogDateTimeSpan = TimeSpan.FromTicks(endTicks);
                double speed;
                if (LogDateTimeSpan.Seconds > 0 || LogDateTimeSpan.Milliseconds > 0)
                {
                    speed = System.Convert.ToDouble(size)
                            / (System.Convert.ToDouble(LogDateTimeSpan.Seconds) + (System.Convert.ToDouble(LogDateTimeSpan.Milliseconds) / 1000));
                }
                else
                {
                    speed = System.Convert.ToDouble(size);
                }
                Speed = SpeedToString(speed);
                SpeedInBytes = speed;
            }
            catch { }
        }

        public delegate void DownloaderChanged(object sender, FileTransferEventArgs e);
        public event DownloaderChanged FileTransferChangedEvent;

        /// <summary>
        /// This property is write-only and forwards to Text, so status changes are visible only
        /// through Text.
        /// </summary>
        private string StatusMessage
        {
            set => Text = value;
        }

        public string Text { get; private set; } = "";

        public string Speed { get; private set; } = "";

        /// <summary>
        /// The delegate is copied to a local first, so an unsubscribe between the null check and
        /// the call cannot leave a null delegate to invoke. Handlers receive a null sender.
        /// </summary>
        public void OnFileTransferChanged(FileTransferEventArgs e)
        {
            DownloaderChanged fileTransferChanged = FileTransferChangedEvent;
            if (fileTransferChanged == null)
                return;
            fileTransferChanged(null, e);
        }

        private void WebClientDownload_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            OnFileTransferChanged(new FileTransferEventArgs(e.ProgressPercentage));
        }

        public int Max { get; private set; }

        public int Value { get; private set; }

        /// <summary>
        /// Rounds Value/Max to a whole percent, for example 1 of 3 gives 33. With Max or Value at 0
        /// it reports 0, and if the conversion throws it reports 100.
        /// </summary>
        public int PercentComplete
        {
            get
            {
                try
                {
                    if (Max == 0)
                        return 0;
                    if (Value == 0)
                        return 0;
                    return System.Convert.ToInt32(((float)Value / (float)Max) * 100);
                }
                catch
                {
                    return 100;
                }
            }
        }

        public double SpeedInBytes { get; private set; }

        public int TransferTime { get; private set; }

        public string LicenceKey { get; set; }
    }

}
