using System;
using System.Drawing;

namespace com.torrino.video
{
    /// <summary>
    ///     Properties of a visual scene.
    /// </summary>
    public class VisualScenePropeties
    {
        #region Properties

        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="VisualScenePropeties" /> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; } = true;

        /// <summary>
        ///     Gets or sets the valid from.
        /// </summary>
        /// <value>The valid from.</value>
        public DateTime Validfrom { get; set; } = DateTime.Now;

        /// <summary>
        ///     Gets or sets the valid to.
        /// </summary>
        /// <value>The valid to.</value>
        public DateTime Validto { get; set; } = DateTime.Now;

        /// <summary>
        ///     Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        ///     Gets or sets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public int Duration { get; set; }

        /// <summary>
        ///     Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string Filename { get; set; }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public Size Size { get; set; }
        #endregion
    }
}
