/*
 * Chooses fonts for drawn text: EstimateSize shrinks a font's point size until a measured glyph
 * fits a pixel height, and LoadFont builds a Font from an installed family, falling back to a
 * named family when the requested one is missing or loading fails. The two static methods share no
 * state, and each logs through LogWriter under the caller's channel index.
 */
using System;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;

using com.torrino.common;

namespace com.torrino.drawing
{
    public class FontForge
    {
        #region Shape and size
        /// <summary>
        /// Starts at f.Size and steps down 2 points per pass, measuring the letter "S" with
        /// TextRenderer, then returns the first size whose measured height is at most height. A
        /// font that is already small enough is returned at its own size. With f.Size 20 the sizes
        /// tried are 20, 18, 16 and so on.
        /// </summary>
        public static float EstimateSize(int channelIndex, Font f, int height)
        {
            try
            {
                // doneMath is never changed, so only the breaks below end the loop.
                bool doneMath = false;
                int increment = 0;
                int maxChange = 5;
                int checkCount = 0;
                float estimate = f.Size;

                //Find the correct size for the requested height
                do
                {
                    Font fnt = new Font(f.Name, estimate, f.Style);

                    Size s = TextRenderer.MeasureText("S", fnt);

                    if (s.Height > height)
                    {
                        increment = increment - 2;
                    }
                    else if (s.Height < height)
                    {
                        increment = increment + 2;
                    }
                    // Subtracting maxChange on both sides makes this the same test as s.Height <=
                    // height.
                    if (s.Height - maxChange <= height - maxChange)
                    {
                        break;
                    }
                    // Offsets from the original size, so after n taller measurements the estimate
                    // is f.Size - 2n.
                    estimate = f.Size + increment;
                    checkCount++;
                    // The search stops after 200 passes; a size reaching zero or below makes the
                    // Font constructor throw, and the catch returns 0.
                    if (checkCount >= 200) { break; }
                } while (!doneMath);
                LogWriter.WriteLine(channelIndex, "The requested font " + f.Name + " has been resized to " + estimate + " to fit " + height + "px", LogMode.Verbose, SourceThread.MediaPlayer);
                return estimate;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(channelIndex, ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                return 0;
            }
        }

        #endregion
        #region Shape and Size

        /// <summary>
        /// Loads a font from the local fonts directory
        /// </summary>
        /// <param name="name">Font Name</param>
        /// <param name="size">Font Size</param>
        /// <param name="style">Font Style</param>
        public static Font LoadFont(int channelIndex, string name, float size, FontStyle style, string fallBackName)
        {
            // The fallback family is created before the search, so a fallBackName that is not
            // installed makes FontFamily throw and the method ends in the catch.
            try
            {
                //store the styles available for this font here:
                bool isBoldAvailable = false;
                bool isRegularAvailable = false;
                bool isItalicAvailable = false;
                bool isfontinstalled = false;

                //Create a new system font reference
                FontFamily fam = new FontFamily(fallBackName);

                //Load any fonts from the OS
                using (InstalledFontCollection insFont = new InstalledFontCollection())
                {
                    //Check to see if the requested font is installed
                    foreach (FontFamily fontFamily in insFont.Families)
                    {
                        // This is an exact, case-sensitive match, and the first matching family
                        // supplies the styles checked below.
                        if (fontFamily.Name.Equals(name))
                        {
                            if (fontFamily.IsStyleAvailable(FontStyle.Bold)) { isBoldAvailable = true; }
                            if (fontFamily.IsStyleAvailable(FontStyle.Regular)) { isRegularAvailable = true; }
                            if (fontFamily.IsStyleAvailable(FontStyle.Italic)) { isItalicAvailable = true; }

                            isfontinstalled = true;
                            fam = fontFamily;
                            break;
                        }
                    }
                }

                //Font is installed
                if (isfontinstalled)
                {
                    // Only the single styles Bold, Italic and Regular are matched; combinations
                    // such as Bold|Italic, or a style the family lacks, fall through to the
                    // regular-style Font below.
                    switch (style)
                    {
                        case FontStyle.Bold:
                            {
                                if (isBoldAvailable)
                                {
                                    return new Font(fam, size, FontStyle.Bold);
                                }
                                break;
                            }
                        case FontStyle.Italic:
                            {
                                if (isItalicAvailable)
                                {
                                    return new Font(fam, size, FontStyle.Italic);
                                }
                                break;
                            }
                        case FontStyle.Regular:
                            {
                                if (isRegularAvailable)
                                {
                                    return new Font(fam, size, FontStyle.Regular);
                                }
                                break;
                            }
                    }
                    return new Font(fam, size);
                }
                LogWriter.WriteLine(channelIndex, "The requested font " + name + " is not installed. Please install it and it will be loaded next time, fallback to Arial", LogMode.Verbose, SourceThread.MediaPlayer);
                // Reached only when no installed family matched; the requested style is not
                // applied to the fallback.
                return new Font(fallBackName, size);
            }
            catch(Exception ex)
            {
                LogWriter.WriteLine(channelIndex, "Error loading Font: " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                // If this construction also throws, the exception leaves the method.
                return new Font(fallBackName, size);
            }
        }
        #endregion
    }
}
