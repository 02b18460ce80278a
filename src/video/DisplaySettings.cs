using System.Globalization;

namespace com.torrino.video
{
    /// <summary>
    /// A by byte storage of all information attached to a monitor by DirectX
    /// </summary>
    public struct DisplaySettings
    {
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the bit count.
        /// </summary>
        /// <value>
        /// The bit count.
        /// </value>
        public int BitCount { get; set; }

        /// <summary>
        /// Gets or sets the freq.
        /// </summary>
        /// <value>
        /// The freq.
        /// </value>
        public int Frequency { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Uses the current culture and prints the orientation as its numeric value, for
            // example "1920 by 1080, " then that number, then ", 32 Bit, 60 Hertz". As a struct,
            // copies are independent, so setting a property on a copy leaves the original
            // unchanged.
            return string.Format(CultureInfo.CurrentCulture, "{0} by {1}, {2}, {3} Bit, {4} Hertz", Width, Height, (int)Orientation, BitCount, Frequency);
        }
    }
}
