/*
 * Converts text between letter-case styles. ConvertCase maps a ChangeCase value either to one of
 * the four word-based converters below or to plain ToLower/ToUpper. The converters split on
 * whitespace and rebuild the words, and each returns null for null input.
 */
using System;
using System.Text;

namespace com.torrino.utilities
{
    public static class TextCase
    {
        #region TextCase

        public static string ConvertCase(string stringToConvert, ChangeCase caseToChange)
        {            
            switch (caseToChange)
            {
                case ChangeCase.Ignore:
                    {
                        return stringToConvert;
                    }
                case ChangeCase.CamelCase:
                    {
                        return ToCamelCase(stringToConvert);
                    }
                case ChangeCase.LowerCase:
                    {
                        return stringToConvert.ToLower();
                    }
                case ChangeCase.PascalCase:
                    {
                        return ToPascalCase(stringToConvert);
                    }
                case ChangeCase.ProperCase:
                    {
                        return ToProperCase(stringToConvert);
                    }
                case ChangeCase.UpperCase:
                    {
                        return stringToConvert.ToUpper();
                    }
                case ChangeCase.NormalCase:
                    {
                        return ToNormalCase(stringToConvert);
                    }
                // Any ChangeCase value not listed yields an empty string, not the input.
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        public static string ToNormalCase(string theString)
        {
            if (theString == null) { return null; }
            // Single characters and empty strings are uppercased rather than split.
            if (theString.Length < 2) { return theString.ToUpper(); }

            // An empty separator array splits on whitespace, and RemoveEmptyEntries collapses runs
            // of it: "hELLO   wORLD" gives "Hello World".
            String[] sentences = theString.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
            String spacedString = "";
            foreach (String sentence in sentences)
            {
                spacedString += sentence.Substring(0, 1).ToUpper() + sentence.Substring(1).ToLower() + " ";
            }
            // An empty trim array trims whitespace, which removes the space added after the last
            // word.
            return spacedString.TrimEnd(new char[] { });
        }

        public static string ToPascalCase(string theString)
        {
            if (theString == null)
            {
                return null;
            }

            if (theString.Length < 2)
            {
                return theString.ToUpper();
            }

            String[] sentences = theString.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
            String spacedString = "";
            foreach (String sentence in sentences)
            {
                // Words are joined with no separator and keep the rest of their letters as given:
                // "my fILE" gives "MyFILE".
                spacedString += sentence.Substring(0, 1).ToUpper() + sentence.Substring(1);
            }
            return spacedString;
        }

        public static string ToCamelCase(string theString)
        {
            // Unlike the other converters, strings shorter than two characters come back
            // unchanged.
            if (theString == null || theString.Length < 2)
            {
                return theString;
            }

            String[] words = theString.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
            // Whitespace-only input of two or more characters yields no words, giving an empty
            // string.
            if (words.Length == 0)
            {
                return string.Empty;
            }
            // The first word is lowercased entirely, and the others only get an uppercase first
            // letter: "Hello big world" gives "helloBigWorld".
            String result = words[0].ToLower();
            for (int i = 1; i < words.Length; i++)
            {
                result += words[i].Substring(0, 1).ToUpper() + words[i].Substring(1);

            }

            return result;
        }

        public static string ToProperCase(string theString)
        {
            if (theString == null) { return null; }
            if (theString.Length < 2) { return theString.ToUpper(); }
            StringBuilder buf = new StringBuilder(theString.Substring(0, 1).ToUpper());
            for (int i = 1; i < theString.Length; i++)
            {
                // A space goes before every uppercase letter after the first character. So
                // "helloWorld" gives "Hello World", "ABC" gives "A B C", and "Hello World" gains a
                // second space before the W.
                if (char.IsUpper(theString[i])) { buf.Append(" "); }
                buf.Append(theString[i]);
            }
            return buf.ToString();
        }

        #endregion
    }
}
