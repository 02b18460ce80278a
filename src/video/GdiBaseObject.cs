/*
 * Gives each GDI display control a channel index, the layout object it shows and GDI+ helpers for
 * images, reflections, rounded corners, text and fonts. Begin(vo) stores the object, applies its
 * colours and shows the control, and End clears Initialized and drops the cached image.
 * GdiDrawImage keeps one decoded image for one path and reloads it only when the path changes.
 * Dispose releases that image together with the base font. The image helpers return new bitmaps
 * that the caller then owns, while SetBaseFont owns and disposes each font it replaces.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.drawing;

namespace com.torrino.video
{
    /// <summary>
    /// Base of the GDI display controls: the channel, the layout object shown and the GDI+
    /// drawing helpers they share.
    /// </summary>
    public class GdiBaseObject : UserControl
    {
        /// <summary>
        /// Font last passed to SetBaseFont; it is owned here and disposed when replaced or on
        /// Dispose.
        /// </summary>
        private Font _baseFont;
        /// <summary>
        /// _image is the decoded copy of the file at _imagePath; ReleaseImage resets both together,
        /// so a released image never matches a cached path.
        /// </summary>
        private string _imagePath = "";
        private Image _image;

        public GdiBaseObject(int channelIndex)
        {
            ChannelIndex = channelIndex;
            // Double buffering lets paint handlers draw the image, the shadow and the text in
            // several passes without visible flicker.
            DoubleBuffered = true;
        }

        public int ChannelIndex { get; }

        public VisualObject ParentObject { get; set; }

        public bool Initialized { get; set; }

        public virtual void Begin()
        {
            // Only resets the flag; Begin(vo) calls this first and sets Initialized back to true
            // in its finally block.
            Initialized = false;
        }

        public virtual void Begin(VisualObject vo)
        {
            // Initialized becomes true in finally even when a step throws and the error is only
            // logged, so the flag does not tell a failed start from a good one.
            try
            {
                Begin();
                ParentObject = vo;
                GdiSetColors(vo);
                Visible = true;
                BringToFront();
                Show();
                // Queues a repaint so the new object and colours are drawn.
                Invalidate();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, ex.Message, LogMode.Error, SourceThread.Playback);
            }
            finally
            {
                Initialized = true;
            }
        }

        public virtual void End()
        {
            Initialized = false;
            // Dropping the cached image makes the next GdiDrawImage after a restart read the file
            // again.
            ReleaseImage();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseImage();
                _baseFont?.Dispose();
                _baseFont = null;
            }
            base.Dispose(disposing);
        }

        private void ReleaseImage()
        {
            _image?.Dispose();
            _image = null;
            _imagePath = "";
        }

        private static Image LoadImage(string uri)
        {
            // Copied from a memory stream so the file is not locked while the image is shown.
            using (var ms = new MemoryStream(File.ReadAllBytes(uri)))
            using (var source = Image.FromStream(ms))
            {
                // The copy owns its pixels, so the stream and the decoded source can be disposed
                // here; Image.FromStream needs its stream open for as long as that image is used.
                return new Bitmap(source);
            }
        }

        /// <summary>
        /// Draws the image file stretched over location and size; opacity is a percentage.
        /// </summary>
        public void GdiDrawImage(string backImage, Point location, Size size, PaintEventArgs e, int opacity)
        {
            // An empty or missing path draws nothing, so the file read below never throws for it.
            if (string.IsNullOrEmpty(backImage) || !File.Exists(backImage))
            {
                return;
            }

            // Decodes only when nothing is cached or the path changed; repeated paints of the same
            // file reuse the bitmap.
            if (_image == null || _imagePath != backImage)
            {
                ReleaseImage();
                _image = LoadImage(backImage);
                _imagePath = backImage;
            }

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            var destination = new Rectangle(location, size);

            // Opacity of 100 or more draws unmodified; the colour matrix path is only for partial
            // opacity.
            if (opacity >= 100)
            {
                e.Graphics.DrawImage(_image, destination);
                return;
            }

            using (var attributes = new ImageAttributes())
            {
                // Matrix33 scales the alpha channel of an otherwise identity matrix: opacity 40
                // gives 0.4, and a negative opacity is clamped to fully transparent.
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = Math.Max(0, opacity) / 100f });
                e.Graphics.DrawImage(_image, destination, 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>
        /// Returns the image with a mirrored copy of its lower part below it, fading from
        /// reflectivity (alpha 0-255) into the back colour over reflectionHeight pixels.
        /// </summary>
        public Image GdiDrawReflection(Image image, Color backColor, int reflectivity, int reflectionHeight)
        {
            // The reflection height is clamped to 0 through the image height: 150 on a 100-pixel
            // image gives 100, so the result is at most twice as tall.
            int height = Math.Max(0, Math.Min(reflectionHeight, image.Height));
            int alpha = Math.Max(0, Math.Min(255, reflectivity));
            var result = new Bitmap(image.Width, image.Height + height);

            using (var g = Graphics.FromImage(result))
            using (var flipped = new Bitmap(image))
            {
                g.Clear(backColor);
                g.DrawImage(image, 0, 0, image.Width, image.Height);

                if (height > 0)
                {
                    // Flipping the whole copy puts the original's bottom rows at the top, so the
                    // source rectangle from row 0 to height takes the rows nearest the image's
                    // lower edge.
                    flipped.RotateFlip(RotateFlipType.RotateNoneFlipY);
                    var area = new Rectangle(0, image.Height, image.Width, height);
                    g.DrawImage(flipped, area, new Rectangle(0, 0, image.Width, height), GraphicsUnit.Pixel);

                    // The fade runs from the back colour at alpha 255 - reflectivity down to a
                    // fully opaque back colour: reflectivity 255 leaves the first reflected row
                    // visible, 0 hides it. The brush rectangle begins one row above the area and
                    // is one row taller, so the gradient covers the whole area.
                    using (var fade = new LinearGradientBrush(new Rectangle(0, image.Height - 1, image.Width, height + 1),
                        Color.FromArgb(255 - alpha, backColor), backColor, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(fade, area);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Draws text at point with the object's shadow and fore colour; the alignment is taken
        /// about the point's x.
        /// </summary>
        public void GdiDrawTextString(VisualObject parentObject, string textString, PaintEventArgs e, Point point, Font font, StringAlignment sa)
        {
            if (string.IsNullOrEmpty(textString))
            {
                return;
            }

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            using (var format = new StringFormat { Alignment = sa, LineAlignment = StringAlignment.Near })
            {
                // The shadow is drawn first, offset down and right by ShadowDepth, so the text
                // drawn next lies on top of it.
                if (parentObject != null && parentObject.ShadowDepth > 0)
                {
                    using (var shadow = new SolidBrush(parentObject.ShadowColour))
                    {
                        e.Graphics.DrawString(textString, font, shadow,
                            new PointF(point.X + parentObject.ShadowDepth, point.Y + parentObject.ShadowDepth), format);
                    }
                }

                // With no layout object the control's own ForeColor is used.
                using (var brush = new SolidBrush(parentObject?.ForeColor ?? ForeColor))
                {
                    e.Graphics.DrawString(textString, font, brush, new PointF(point.X, point.Y), format);
                }
            }
        }

        public SizeF GdiMeasureString(string tickerString, Font font, Graphics g)
        {
            return g.MeasureString(tickerString, font);
        }

        /// <summary>
        /// Loads the image file stretched to size.
        /// </summary>
        public Image GdiResizeImage(string uri, Size size)
        {
            // Each side is at least 1 because a Bitmap cannot have a zero dimension; a missing
            // file throws from LoadImage.
            var resized = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));

            using (var source = LoadImage(uri))
            using (var g = Graphics.FromImage(resized))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(source, 0, 0, resized.Width, resized.Height);
            }

            return resized;
        }

        /// <summary>
        /// Returns the image clipped to a rectangle with rounded corners over the back colour.
        /// </summary>
        public Image GdiRoundCorners(Image image, int radius, Color backColor)
        {
            var result = new Bitmap(image.Width, image.Height);
            // The corner diameter is twice the radius, capped by the shorter side and at least 1:
            // radius 10 on 100x40 gives 20, radius 30 gives 40, and radius 0 gives 1.
            int d = Math.Max(1, Math.Min(radius * 2, Math.Min(image.Width, image.Height)));

            using (var g = Graphics.FromImage(result))
            using (var path = new GraphicsPath())
            using (var brush = new TextureBrush(image))
            {
                g.Clear(backColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // The four quarter arcs run clockwise from the top-left corner; the -1 offsets
                // keep the right and bottom arcs inside the bitmap.
                path.AddArc(0, 0, d, d, 180, 90);
                path.AddArc(image.Width - d - 1, 0, d, d, 270, 90);
                path.AddArc(image.Width - d - 1, image.Height - d - 1, d, d, 0, 90);
                path.AddArc(0, image.Height - d - 1, d, d, 90, 90);
                path.CloseFigure();

                // The texture brush tiles the source from the origin, so the image keeps its own
                // position inside the path and everything outside the path keeps the back colour.
                g.FillPath(brush, path);
            }

            return result;
        }

        /// <summary>
        /// Sets the control font from the object's font; with AutoResizeFont the size is fitted
        /// to the object's height.
        /// </summary>
        public void GdiSetBaseFont(VisualObject vo)
        {
            float size = vo.VisualFont.Size;

            if (vo.AutoResizeFont)
            {
                // A non-positive estimate is ignored and the object's own font size is kept.
                float estimate = FontForge.EstimateSize(ChannelIndex, vo.VisualFont, vo.Height);
                if (estimate > 0)
                {
                    size = estimate;
                }
            }

            SetBaseFont(FontForge.LoadFont(ChannelIndex, vo.VisualFont.Name, size, vo.VisualFont.Style, "Arial"));
        }

        /// <summary>
        /// Sets the control font to the object's face at fontHeight pixels, made smaller until
        /// title fits width.
        /// </summary>
        public void GdiSetBaseFont(VisualObject vo, int fontHeight, int width, string title)
        {
            // Sizes are in pixels; a zero or negative height starts at 1.
            float size = Math.Max(1, fontHeight);
            var font = new Font(vo.VisualFont.FontFamily, size, vo.VisualFont.Style, GraphicsUnit.Pixel);

            // Shrinks one pixel per pass until the title fits or the size reaches 6: at height 20,
            // with a title wider than width, it tries 19, then 18, and so on. At 6 it stops even
            // if the title still overflows, and an empty title keeps fontHeight.
            while (!string.IsNullOrEmpty(title) && size > 6 && TextRenderer.MeasureText(title, font).Width > width)
            {
                font.Dispose();
                size--;
                font = new Font(vo.VisualFont.FontFamily, size, vo.VisualFont.Style, GraphicsUnit.Pixel);
            }

            SetBaseFont(font);
        }

        private void SetBaseFont(Font font)
        {
            // The new font is set on the control before the old one is disposed, so Font never
            // refers to a disposed object.
            var old = _baseFont;
            _baseFont = font;
            Font = font;
            old?.Dispose();
        }

        public void GdiSetColors(VisualObject vo)
        {
            ForeColor = vo.ForeColor;
            BackColor = vo.Transparent ? Color.Transparent : vo.BackColor;
        }

        public void GdiSetSizeAndLocation(VisualObject parentObject)
        {
            if (parentObject == null)
            {
                return;
            }

            // Assigns only the values that differ from the layout object's.
            if (Location != parentObject.Location)
            {
                Location = parentObject.Location;
            }

            if (Size != parentObject.Size)
            {
                Size = parentObject.Size;
            }
        }

        /// <summary>
        /// Centre when the text fits the object's width, otherwise from the left.
        /// </summary>
        public StringAlignment GdiTextAlignment(VisualObject parentObject, string text, PaintEventArgs e, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return StringAlignment.Center;
            }

            // Needs a non-null parentObject once the text is non-empty; text exactly as wide as
            // the object still centres.
            return e.Graphics.MeasureString(text, font).Width <= parentObject.Width ? StringAlignment.Center : StringAlignment.Near;
        }
    }
}
