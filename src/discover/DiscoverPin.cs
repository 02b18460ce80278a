namespace com.torrino.discover
{
    /// <summary>
    /// description of variables for DiscoverPin
    /// </summary>
    public class DiscoverPin
    {
        /// <summary>
        /// Plain class without a data contract, so it is not serialised by DataContractSerializer
        /// as a contract type.
        /// </summary>
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public string Pin { get; set; }
    }
}
