namespace com.torrino.config
{
    /// <summary>
    /// How an RS232 device's commands are written: as raw bytes or as text.
    /// </summary>
    public enum CommandType
    {
        Byte,
        String
    }
}
