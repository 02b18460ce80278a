namespace com.torrino.web
{
    /// <summary>
    /// Number of web API requests made by the clients since start.
    /// </summary>
    public static class WebApiRequestCounter
    {
        public static int Count { get; set; }
    }
}
