/*
 * Log levels. LogWriter skips Verbose unless GLOBAL.MODE_LOGGING_VERBOSE is true.
 */
namespace com.torrino.common
{
    public enum LogMode
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Wtf
    }
}
