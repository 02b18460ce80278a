namespace com.torrino.config
{
    /// <summary>
    /// Expanded reports every download setting; Basic only the allowed days and hours.
    /// </summary>
    public enum DownloadSettingsFormat
    {
        Expanded,
        Basic
    }
}
