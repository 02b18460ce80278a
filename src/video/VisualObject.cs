/*
 * Carries the settings of one visual item as plain properties on a PictureBox subclass. These
 * cover text, media paths, font, rotation, motion, ticker speed and 3D angles, plus an untyped
 * Renderer slot for a rendering object. On disposal it frees its font and background image.
 * ResolveUri locates a media file by checking several folders in a fixed order.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using com.torrino.common;
using com.torrino.dlp;

namespace com.torrino.video
{
    public class VisualObject : PictureBox
    {
        #region Fields (1)

        private object _graphicsRenderer;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Only this constructor sets a white background. The other keeps the PictureBox default.
        /// </summary>
        public VisualObject()
        {
            BackColor = Color.White;
        }

        /// <summary>
        /// Stores the image path only. Nothing is loaded into Image or BackgroundImage here.
        /// </summary>
        public VisualObject(string image, int width, int height)
        {
            BackImage = image;
            Size = new Size(width, height);
        }

        #endregion Constructors

        #region Properties (31)

        /// <summary>
        ///     Auto resize font if the height of the object changes.
        ///     This is useful for Tickers and Play Next objects in vid show designer
        /// </summary>
        public bool AutoResizeFont { get; set; } = true;
        /// <summary>
        /// The auto-property replaces the base getter and setter, so values stored here do not pass
        /// through the control's own Text handling.
        /// </summary>
        public override string Text { get; set; } = "";
        public string Url { get; set; } = "";
        public int DurationInSeconds { get; set; }
        public string Description { get; set; } = "";
        public string BackImage { get; set; } = "";
        public string Video { get; set; } = "";
        public float RotationAngle { get; set; }
        public string Device { get; set; } = "";
        public Size SourceSize { get; set; } = new Size(0, 0);
        public Point RotationCentre { get; set; } = new Point(0, 0);
        public MotionDirection Motion { get; set; }
        /// <summary>
        /// Each instance creates its own font, which Dispose releases.
        /// </summary>
        public Font VisualFont { get; set; } = new Font("Arial", 12);
        public string Rssurl { get; set; } = "";
        public string RssName { get; set; } = "";
        public float RssSpeed { get; set; } = 5.0f;
        public JustifyText Justify { get; set; }
        /// <summary>
        ///     Generic type to save class instance for character render objects
        /// </summary>
        public object Renderer
        {
            get
            {
                return _graphicsRenderer;
            }
            set
            {
                _graphicsRenderer = value;
            }
        }

        public string MeshFile { get; set; } = "";
        public bool PrimaryVideo { get; set; } = false;
        public Color ShadowColour { get; set; } = Color.Black;
        public bool Transformed { get; set; } = false;
        public bool Mute { get; set; } = false;
        public int Channel { get; set; } = 0;
        public int ZLocation { get; set; } = 0;
        public VisualObjectType VisualType { get; set; }
        public bool Transparent { get; set; } = false;
        public float Yaw { get; set; } = 0.0f;
        public float Pitch { get; set; } = 0.0f;
        public float Roll { get; set; } = 0.0f;
        public int ShadowDepth { get; set; } = 0;

        #endregion Properties

        #region Methods (2)

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Whatever font is assigned here gets disposed, including one passed in from
                    // elsewhere.
                    VisualFont?.Dispose();
                    BackgroundImage?.Dispose();
                    // Cleared after disposal so the control no longer references a disposed image.
                    BackgroundImage = null;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(0, ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }
            }
            base.Dispose(disposing);
        }

        public string ResolveUri(string applicationPath, string fileNameAndPath, string altPath)
        {
            // File.Exists returns false for null, so a null path falls through to the final return
            // and comes back as null.
            if (File.Exists(fileNameAndPath))
            {
                return fileNameAndPath;
            }

            if (fileNameAndPath != null)
            {
                // Only the file name is kept. Example: a missing "C:\old\a.png" is looked for as
                // a.png in the media folder, then in the images folder, then beside altPath.
                var fileMediaPath = Path.Combine(applicationPath, GLOBAL.DIRECTORY_MEDIA, Path.GetFileName(fileNameAndPath));
                if (File.Exists(fileMediaPath))
                {
                    return fileMediaPath;
                }

                //PC images path
                var filePath = Path.Combine(applicationPath, GLOBAL.DIRECTORY_IMAGES, Path.GetFileName(fileNameAndPath));
                if (File.Exists(filePath))
                {
                    return filePath;
                }

                //use alt path
                if (!string.IsNullOrEmpty(altPath))
                {
                    // altPath's directory is used, so altPath should name a file. For "D:\x\y.mp4"
                    // the lookup is "D:\x\a.png".
                    fileMediaPath = Path.Combine(Path.GetDirectoryName(altPath), Path.GetFileName(fileNameAndPath));
                    if (File.Exists(fileMediaPath))
                    {
                        return fileMediaPath;
                    }
                }
            }

            // When nothing is found, the input comes back unchanged, so callers must check
            // File.Exists themselves to detect failure.
            return fileNameAndPath;
        }

        #endregion Methods
    }
}
