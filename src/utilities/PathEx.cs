using System;
using System.IO;

namespace com.torrino.utilities
{
    /// <summary>
    /// Small path helpers.
    /// </summary>
    public static class PathEx
    {
        /// <summary>
        /// Combine paths manually with a delimeter
        /// </summary>
        public static string CombinePaths(string delimeter, params string[] paths)
        {
            // Every part, the last included, is followed by the delimiter: ("/", "a", "b") gives
            // "a/b/". No parts gives "".
            string result = "";

            foreach (string path in paths)
            {
                result = result + path + delimeter;
            }
            return result;
        }
        public static string RemoveInvalidChars(string filename)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            // Split removes invalid characters wherever they occur in the name.
            return string.Concat(filename.Split(invalid));
        }
    }
}
