using Newtonsoft.Json;

namespace com.torrino.web
{
    /// <summary>
    /// JSON for the web API over Newtonsoft: DataMember names, enums as numbers, dates as
    /// "\/Date(ms)\/" when JavaScriptDateHandling.UseMicrosoftDateHandling is set, else ISO.
    /// </summary>
    public class JavaScriptSerializer
    {
        private static JsonSerializerSettings Settings
        {
            get
            {
                if (JavaScriptDateHandling.UseMicrosoftDateHandling)
                {
                    return new JsonSerializerSettings
                    {
                        DateFormatHandling = DateFormatHandling.MicrosoftDateFormat,
                        DateTimeZoneHandling = DateTimeZoneHandling.Utc
                    };
                }

                return new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat };
            }
        }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public T Deserialize<T>(string input)
        {
            return JsonConvert.DeserializeObject<T>(input, Settings);
        }
    }
}
