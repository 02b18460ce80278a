namespace com.torrino.web
{
    /// <summary>
    /// Licence center managed licence status while being in use
    /// </summary>
    public enum LicenceStatus
    {
        /// <summary>
        /// Error is 0, the default of an unset field, so an uninitialised status reads as Error.
        /// Created to Expired follow as 1 to 5.
        /// </summary>
        Error = 0,
        Created,
        Live,
        Disabled,
        InUse,
        Expired,
        /// <summary>
        /// Negative values mark client-side failures apart from the server-issued states.
        /// </summary>
        Exception = -1,
        NoServer = -2
    }
}
