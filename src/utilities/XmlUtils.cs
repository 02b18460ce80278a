using System.Security;

namespace com.torrino.utilities
{
    public static class XmlUtils
    {
        /// <summary>
        /// Escapes text for use as XML element content or attribute value; null gives "".
        /// </summary>
        public static string StringToXml(string text)
        {
            return text == null ? string.Empty : SecurityElement.Escape(text);
        }
    }
}
