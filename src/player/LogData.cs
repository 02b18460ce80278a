namespace com.torrino.player
{
    using System;
    using com.torrino.common;

    public class LogData
    {
        public DateTime TimeStamp { get; set; }
        public LogMode Mode { get; set; }
        public SourceThread Source { get; set; }
        public string Message { get; set; }
    }
}
