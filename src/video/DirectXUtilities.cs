using com.torrino.common;
using System;

namespace com.torrino.video
{
    /// <summary>
    /// Collection of handy functions to parse text sizes based on viewable screen size
    /// </summary>
    public static class DirectXUtilities
    {
        /// <summary>
        /// Estimates a font size from the vertical size of the viewable area.
        /// </summary>
        /// <param name="verticleSize">The vertical size.</param>
        /// <param name="percentSize">The percent size.</param>
        /// <returns>
        /// The size of the font.
        /// </returns>
        public static float EstimateFontSize(int verticleSize, int percentSize)
        {
            try
            {
                // A 1080-pixel area gives about 57.6, and a 720-pixel one about 38.4.
                return verticleSize * 0.053333f; // Estimated From Video Container.
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                return 0;
            }
        }

        /// <summary>
        /// Converts a pixel height to font points at 96 dpi.
        /// </summary>
        /// <param name="height">The height in pixels.</param>
        /// <returns>The size in points.</returns>
        public static float EstimateFontPoints(int height)
        {
            // 72 points per inch over 96 pixels per inch, so 48 pixels gives 36 points. Dividing
            // by 96f keeps fractions, so 10 pixels gives 7.5.
            return (height * 72) / 96f;

        }
    }
}
