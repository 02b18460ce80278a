/*
 * Origin of a log entry. LogWriter writes the member name into each line, and LogData keeps it as
 * Source.
 */
namespace com.torrino.common
{
    public enum SourceThread
    {
        System,
        Service,
        Server,
        RemoteServer,
        RemoteClient,
        Messenger,
        Player,
        MediaPlayer,
        Playback,
        Ticker,
        DigitalSignage,
        Downloader,
        Ui,
        User,
        COMDevice,
        Interrupt,
        Discover
    }
}
