namespace com.torrino.common
{
    public enum TFunctionMode
    {
        BroadcastClientMode
    }
}
