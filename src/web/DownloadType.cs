namespace com.torrino.web
{
    /// <summary>
    ///     Downloader types available
    /// </summary>
    public enum DownloadType
    {
        /// <summary>
        /// Later members count up from 0, so DirectDownloadHttp is 1 and FileTransferService is 2.
        /// </summary>
        DirectDownloadCurl = 0,
        DirectDownloadHttp,
        FileTransferService
    }
}
