namespace com.torrino.web
{
    /// <summary>
    /// Current download task standing
    /// </summary>
    public enum DownloadStatus
    {
        Downloading,
        Running,
        Stopped,
        Waiting,
        Error
    }

    /// <summary>
    /// Client and server checks before committing Copy() to a file server
    /// </summary>
    public enum DownloadResult
    {
        /// <summary>
        /// Only DownloadOk means success; every other member names a distinct failure.
        /// </summary>
        DownloadOk,
        FileHashIncorrect,
        FileHashNullOrEmpty,
        FileSizeZero,
        ServerMissingFile,
        MissingFilePart,
        FilesDontMatchSize,
        FilesDontMatchHash,
        DownloadFailed,
        DestinationFileFailed,
        DestinationNullOrEmpty,
        ProxyFailed,
        ExternalDownloaderFailed,
        ExternalDownloaderException,
        ExternalDownloaderExitCodeInvalid,
        /// <summary>
        /// This member is spelled Eternal, not External; code must match the spelling as it stands.
        /// </summary>
        EternalDownloaderTimeOut
    }
}
