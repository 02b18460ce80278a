using System;

namespace com.torrino.utilities
{
    public static class ConvertUtils
    {
        /// <summary>
        /// "True" (any case) gives "Yes"; anything else gives "No".
        /// </summary>
        public static string BoolToYesNo(string value)
        {
            return string.Equals(value, bool.TrueString, StringComparison.OrdinalIgnoreCase) ? "Yes" : "No";
        }
    }
}
