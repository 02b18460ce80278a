using System;
using System.Drawing;
using System.IO;
using com.torrino.common;
using Microsoft.DirectX.Direct3D;
using Color = System.Drawing.Color;

namespace com.torrino.video
{
    /// <summary>
    ///     Image support for Direct X
    /// </summary>
    public class DirectXImage : IDisposable
    {
        public Sprite ImageSprite;

        public Texture ImageTexture;
        public string ImageLocation = "";
        public const int DefaultFrameRate = 25; //Use 25fps as our default
        public Microsoft.DirectX.Direct3D.Device Dev;
        public AlphaChannel Alpha = new AlphaChannel();
        public MotionObject Motion = new MotionObject();
        public string LastError = "";

        public int FadeInSeconds = 5;

        //add default constructor
        public DirectXImage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectXImage"/> class.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="device">The device.</param>
        /// <param name="crossFade">The cross fade.</param>
        /// <param name="screenSize">Size of the screen.</param>
        public DirectXImage(VisualObject obj, ref Microsoft.DirectX.Direct3D.Device device, int crossFade, Size screenSize)
        {
            // Load already catches and logs its own errors, so a failed load still returns a
            // usable object.
            try
            {
                Load(obj, ref device, crossFade, screenSize);
            }
            catch (Exception i)
            {
                LogWriter.WriteLine(i.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        ~DirectXImage()
        {
            Dispose();
        }

        private FileStream _imageStream;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            //Release Memory
            try
            {
                _imageStream?.Dispose();
                GC.SuppressFinalize(this);
                GC.Collect();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }

            try
            {
                ImageSprite?.Dispose();
                ImageSprite = null;
                ImageTexture?.Dispose();
                ImageTexture = null;
                Dev = null;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Gets or sets the fade.
        /// </summary>
        /// <value>The fade.</value>
        public int Fade
        {
            set { FadeInSeconds = value; }
            get { return FadeInSeconds; }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public string Image
        {
            get { return ImageLocation; }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        public string Error
        {
            get { return LastError; }
        }

        /// <summary>
        /// Loads the specified obj.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="device">The device.</param>
        /// <param name="crossFade">The cross fade.</param>
        /// <param name="screenSize">Size of the screen.</param>
        public void Load(VisualObject obj, ref Microsoft.DirectX.Direct3D.Device device, int crossFade, Size screenSize)
        {
            try
            {
                // Releases the file stream, texture and sprite left by a previous load.
                Dispose();

                // When the file is missing nothing is logged and nothing is drawn.
                if (File.Exists(obj.BackImage))
                {
                    // The cross-fade value replaces FadeInSeconds only when the file exists.
                    FadeInSeconds = crossFade;
                    ImageLocation = obj.BackImage;
                    //load the image from file, we need to ensure first the image is the correct size otherwise it is
                    //scaled using bilinear interpolation which results in poor results especially with text
                    var ms = new MemoryStream();
                    if (_imageStream != null)
                    {
                        _imageStream.Dispose();
                    }
                    _imageStream = new FileStream(obj.BackImage, FileMode.Open, FileAccess.Read);
                    // Image.FromStream needs its stream open while the image is in use; the file
                    // itself stays open until the next Dispose or Load.
                    using (var sourceImage = System.Drawing.Image.FromStream(_imageStream))
                    {
                        using (var resizedImage = new Bitmap(obj.Width, obj.Height))
                        {
                            using (var gfx = System.Drawing.Graphics.FromImage(resizedImage))
                            {
                                gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                gfx.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                gfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                                // The whole source image is stretched to the target size, so its
                                // aspect ratio is not kept.
                                gfx.DrawImage(sourceImage, 0, 0, resizedImage.Width, resizedImage.Height);
                            }
                            // PNG is lossless, so the smoothed pixels are not altered again before
                            // they reach the texture.
                            resizedImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                    // The PNG was just written to this stream, so it must be rewound or the
                    // texture loader would start reading at its end.
                    ms.Position = 0;
                    // The texture is created at exactly obj.Width by obj.Height with Filter.None,
                    // so Direct3D does no further rescaling and the bicubic result drawn above
                    // reaches the screen unchanged.
                    ImageTexture = TextureLoader.FromStream(device, ms, obj.Width, obj.Height, 1, Usage.RenderTarget, Format.Unknown, Pool.Default, Filter.None, Filter.None, 0);
                    Alpha.Begin(DefaultFrameRate, 0);
                    Motion.Begin(obj.Location, obj.Size, obj.Motion, screenSize);
                    ImageSprite = new Sprite(device);
                    ms.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }


        /// <summary>
        /// Draws the image 
        /// </summary>
        /// <param name="desRectangle"></param>
        /// <param name="rotationCentre"></param>
        /// <param name="angle"></param>
        /// <param name="position"></param>
        /// <param name="color"></param>
        public virtual void Draw(Rectangle desRectangle, Point rotationCentre, float angle, Point position, Color color)
        {
            try
            {
                if (ImageSprite != null && ImageTexture != null)
                {
                    ImageSprite.Begin(SpriteFlags.AlphaBlend);
                    try
                    {
                        // The sprite is tinted white, so only the alpha from Alpha.FadeIn changes the
                        // picture. Color.FromArgb throws for an alpha outside 0 to 255, and that frame
                        // is then only logged.
                        ImageSprite.Draw(ImageTexture, desRectangle, new Microsoft.DirectX.Vector3(), new Microsoft.DirectX.Vector3(Motion.X, Motion.Y, 0), Color.FromArgb(Alpha.FadeIn, 255, 255, 255).ToArgb());

                        // The fade and motion advance after drawing, so the first frame uses their
                        // starting values.
                        Alpha.Update();
                        Motion.Update();
                    }
                    finally
                    {
                        ImageSprite.End();
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }
    }
}
