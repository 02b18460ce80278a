namespace com.torrino.web
{
    /// <summary>
    /// Set by the platform start: JavaScriptSerializer writes dates as "\/Date(ms)\/" when true.
    /// </summary>
    public static class JavaScriptDateHandling
    {
        public static bool UseMicrosoftDateHandling { get; set; }
    }
}
