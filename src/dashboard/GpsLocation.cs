/*
 * Stores a position as longitude and latitude doubles in a data contract.
 */
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "GpsLocation")]
    public class GpsLocation
    {
        public GpsLocation()
        {
            this.Longitude = 0.0;
            this.Latitude = 0.0;
        }

        /// <summary>
        /// Mind the argument order: longitude comes before latitude, so new GpsLocation(-0.12,
        /// 51.5) sets Longitude to -0.12 and Latitude to 51.5.
        /// </summary>
        public GpsLocation(double longitude, double latitude)
        {
            this.Longitude = longitude;
            this.Latitude = latitude;
        }

        [DataMember(Name = "Longitude")]
        public double Longitude
        {
            get;
            set;
        }

        [DataMember(Name = "Latitude")]
        public double Latitude
        {
            get;
            set;
        }
    }
}
