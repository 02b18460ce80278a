/*
 * Draws a horizontally scrolling text ticker on a Direct3D device, optionally over a solid colour
 * fill, and takes its text items from an RssReader. InitializeGraphics builds the Direct3D font
 * and, for a visual object that is not transparent, a sprite and a 50x50 texture of its back
 * colour. DrawTicker is then called repeatedly; each call paints the background and moves the text
 * left by Speed pixels. Once the text has scrolled fully off the left edge, the next feed item is
 * measured and restarted at the right edge. Setting DisplayFont raises a flag, and the next
 * DrawTicker rebuilds the graphics instead of drawing.
 */
namespace com.torrino.video
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.DirectX.Direct3D;
    using Font = System.Drawing.Font;
    using Matrix = Microsoft.DirectX.Matrix;

    #endregion

    public class Direct3DxTicker2
    {
        /// <summary>
        /// Direct3D font created from _tickerFont in InitializeGraphics; DrawTickerText draws
        /// nothing while it is null.
        /// </summary>
        private Microsoft.DirectX.Direct3D.Font _direct3DFontTicker;

        /// <summary>
        /// Font to render the text with.
        /// </summary>
        private Font _tickerFont = new Font("Arial", 48);

        /// <summary>
        /// Current ticker text.
        /// </summary>
        private string _tickerTextFeed = "";

        /// <summary>
        /// Left edge of the ticker text in pixels. It starts at the window width, just past the
        /// right side, and drops by Speed on each DrawTickerText call.
        /// </summary>
        private int _tickerX;

        /// <summary>
        /// Source of feed items. Rss loads it, Add appends to its ItemFeeds list, and its Next
        /// property supplies the text that follows once the current item has scrolled off.
        /// </summary>
        private readonly RssReader _rssReader = new RssReader(string.Empty, string.Empty, false, false, false);

        /// <summary>
        /// Size of the ticker area. The width is the restart position for the text, and both values
        /// size the background and text rectangles.
        /// </summary>
        private Size _windowSize = new Size(800, 600);

        /// <summary>
        /// The sprite and texture exist only when the visual object is not transparent;
        /// DrawBackground stretches the texture over the ticker area.
        /// </summary>
        private Sprite _backColourSprite;
        private Texture _backColourTexture;
        private VisualObject _visualobj;
        /// <summary>
        /// Pixel size of the current text measured with _tickerFont; its width decides when the
        /// text has fully left the screen.
        /// </summary>
        private Size _stringSize;
        /// <summary>
        /// Set by the DisplayFont setter and cleared by the next DrawTicker call, which then
        /// rebuilds the graphics.
        /// </summary>
        private bool _reinitgraphics;

        /// <summary>
        /// Top-left corner of the ticker area, used as the destination of the background fill.
        /// </summary>
        private Point _windowLocation = new Point(0, 0);

        /// <summary>
        /// Gets or sets font name.
        /// </summary>
        public string FontName { get; set; } = "";

        /// <summary>
        /// Gets or sets foreground color.
        /// </summary>
        public Color ForeColor { get; set; } = Color.WhiteSmoke;

        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        public Color BackColor { get; set; } = Color.Black;

        /// <summary>
        /// Gets or sets scrolling speed.
        /// </summary>
        public float Speed { get; set; } = 5.0f;

        /// <summary>
        /// Running while non-empty text is still on its way across; Stopped when the text is empty
        /// or Next returns no further item.
        /// </summary>
        public TickerState State { get; private set; } = TickerState.Stopped;


        #region Constructor And Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Direct3DxTicker2(int channelIndex, ref Device device, Size window, Point location, VisualObject vo, Size displaySize, Point displayLoc)
        {
            try
            {
                _visualobj = vo;
                _windowLocation = displayLoc;
                _windowSize = displaySize;

                // InitializeGraphics then overwrites _windowSize and _windowLocation with the
                // window and location arguments.
                InitializeGraphics(channelIndex, ref device, window, location, vo);
            }
            catch (Exception f)
            {
                // Failures are logged against the channel and swallowed. The object can then be
                // left without a Direct3D font, and DrawTickerText draws nothing.
                com.torrino.common.LogWriter.WriteLine(channelIndex, f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Creates no Direct3D resources; InitializeGraphics must run before DrawTicker can draw
        /// any text.
        /// </summary>
        public Direct3DxTicker2()
        {
        }

        /// <summary>
        /// Write-only. It does not re-measure the text or restart the scroll; the new size applies
        /// from the next draw.
        /// </summary>
        public Size DisplaySize
        {
            set { _windowSize = value; }
        }

        public Point DisplayLocation
        {
            set { _windowLocation = value; }
        }

        /// <summary>
        /// Releases the GDI font, the Direct3D font, the background texture and sprite, and also
        /// the visual object handed in, so that object must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_tickerFont != null)
                {
                    _tickerFont.Dispose();
                }
                if (_direct3DFontTicker != null)
                {
                    _direct3DFontTicker.Dispose();
                }
                if (_backColourTexture != null)
                {
                    _backColourTexture.Dispose();
                }
                if (_backColourSprite != null)
                {
                    _backColourSprite.Dispose();
                }
                if (_visualobj != null)
                    _visualobj.Dispose();
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the font used to render the ticker text.
        /// </summary>
        public Font DisplayFont
        {
            get
            {
                return _tickerFont;
            }

            set
            {
                _tickerFont = value;
                // Defers the rebuild to the next DrawTicker, which disposes the Direct3D objects
                // and calls InitializeGraphics.
                _reinitgraphics = true;
            }
        }

        /// <summary>
        /// Gets or sets ticker text.
        /// </summary>
        public string Text
        {
            get
            {
                return _tickerTextFeed;
            }

            set
            {
                // Restarts the scroll at the right edge and re-measures the text, so the
                // off-screen test in DrawTickerText uses the new width. Without a font, the
                // previous size is kept.
                _tickerX = _windowSize.Width;
                _tickerTextFeed = value;

                if (_tickerFont != null)
                    _stringSize = TextRenderer.MeasureText(_tickerTextFeed, _tickerFont);
            }
        }

        public string Rss
        {
            get { return _rssReader.Url; }
            set
            {
                // Blanking the text makes DrawTickerText report Stopped until the current offset
                // passes the old string width. The next feed item is fetched at that point.
                _tickerTextFeed = "";
                _rssReader.Read(value, false, true, true);
            }
        }

        #endregion

        #region Methods

        public void Add(string text, bool repeat)
        {
            // Appends the text to the reader's ItemFeeds list, the same list that Display shows.
            _rssReader.ItemFeeds.Add(text);
        }

        public void Display(ListView displayList)
        {
            // Discards existing items and columns, then shows one 1000-pixel "Feed" column in
            // details view with one row per feed item.
            displayList.Clear();
            displayList.Columns.Clear();
            displayList.View = View.Details;
            displayList.Columns.Add("Feed", 1000);
            foreach (string item in _rssReader.ItemFeeds)
            {
                displayList.Items.Add(item);
            }
        }

        public void Clear()
        {
            _rssReader.Url = "";
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Sets up device state after a reset: a 45-degree perspective projection with the ticker
        /// area's aspect ratio, a camera at z = -9 looking at the origin with +Y up, and a white
        /// directional light along +Z.
        /// </summary>
        private void OnDeviceReset(object sender, EventArgs e)
        {
            try
            {
                var device = (Device)sender;
                // For an 800x600 area, the aspect ratio is 800 / 600 = 1.333.
                device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 4,
                    (float)_windowSize.Width / _windowSize.Height, 1.0f, 100.0f);
                device.Transform.View = Matrix.LookAtLH(new Microsoft.DirectX.Vector3(0.0f, 0.0f, -9.0f),
                    new Microsoft.DirectX.Vector3(), new Microsoft.DirectX.Vector3(0.0f, 1.0f, 0.0f));
                device.Lights[0].Type = LightType.Directional;
                device.Lights[0].Diffuse = Color.White;
                device.Lights[0].Direction = new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f);
                device.Lights[0].Enabled = true;

                // The sprite is recreated on the device only if one already existed, so a
                // transparent ticker gets none.
                if (_backColourSprite != null)
                {
                    _backColourSprite.Dispose();
                    _backColourSprite = new Sprite(device);
                }
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }
        #endregion

        #region Drawing Methods
        /// <summary>
        /// Advances the scroll and may switch to the next item before drawing. The text and x
        /// passed in are the values from before this step, so a switch shows on the following call.
        /// </summary>
        private void DrawTickerText(int channelIndex, string text, int x, int y, Color c)
        {
            try
            {
                if (_direct3DFontTicker != null)
                {
                    // With Speed 5.0 the text moves 5 pixels per call. The cast truncates, so 2.7
                    // moves 2 pixels and any value below 1 moves none.
                    _tickerX -= (int)Speed;

                    // The text is fully off screen once x reaches minus its width; with a width of
                    // 300, the switch happens at x = -300.
                    if (_tickerX <= -_stringSize.Width)
                    {
                        string nextFeed = _rssReader.Next;
                        // An empty string from Next means no further item. The offset keeps
                        // falling, State becomes Stopped, and the check repeats on every later
                        // call.
                        if (nextFeed != "")
                        {
                            _stringSize = TextRenderer.MeasureText(nextFeed, _tickerFont);
                            _tickerTextFeed = nextFeed;
                            _tickerX = _windowSize.Width;
                        }
                        else State = TickerState.Stopped;
                    }
                    else if (_tickerTextFeed == "")
                        State = TickerState.Stopped;
                    else State = TickerState.Running;
                    // The rectangle starts at the scroll offset. NoClip and SingleLine let the
                    // string run past the rectangle on a single line.
                    _direct3DFontTicker.DrawText(null, text, new Rectangle(x, y, _windowSize.Width + text.Length,
                    _windowSize.Height), DrawTextFormat.NoClip | DrawTextFormat.SingleLine | DrawTextFormat.ExpandTabs, c);
                }
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(channelIndex, f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        private void DrawBackground(int channelIndex)
        {
            try
            {
                // Draws only when a visual object is set, it is not transparent, and both the
                // sprite and texture exist.
                if (_visualobj != null)
                    if (!_visualobj.Transparent)
                        if (_backColourSprite != null)
                            if (_backColourTexture != null)
                            {
                                _backColourSprite.Begin(SpriteFlags.AlphaBlend);
                                // Ratios of texture size to area size: the 50x50 texture over
                                // 800x600 gives 0.0625 and 0.0833. These scale the window location
                                // for the position argument.
                                float xScale = _backColourTexture.GetLevelDescription(0).Width / (float)_windowSize.Width;
                                float yScale = _backColourTexture.GetLevelDescription(0).Height / (float)_windowSize.Height;
                                _backColourSprite.Draw2D(_backColourTexture,
                                                         new Rectangle(0, 0, _backColourTexture.GetLevelDescription(0).Width, _backColourTexture.GetLevelDescription(0).Height),
                                                            new Rectangle(_windowLocation.X, _windowLocation.Y, _windowSize.Width, _windowSize.Height), //destination rectangle
                                                            new Point(0, 0), //rotation point
                                                            0.0f, //angle
                                                            new Point(Convert.ToInt32(_windowLocation.X * xScale), Convert.ToInt32(_windowLocation.Y * yScale)), //position for texture topleft
                                                            Color.White
                                                            );
                                _backColourSprite.End();
                            }
            }

            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(channelIndex, f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }
        #endregion

        public void InitializeGraphics(int channelIndex, ref Device device, Size window, Point location, VisualObject vo)
        {
            try
            {
                // Replaces the stored size, location and visual object before building anything.
                // With no visual object, only the Direct3D font is made, from the current
                // _tickerFont.
                _windowSize = window;
                _windowLocation = location;
                _visualobj = vo;

                if (vo != null)
                {
                    if (!vo.Transparent)
                    {
                        _backColourSprite = new Sprite(device);
                        // The back colour is painted into a 50x50 bitmap and saved as PNG to a
                        // memory stream, which TextureLoader.FromStream turns into a texture.
                        using (var backcolourbitmap = new Bitmap(50, 50))
                        {
                            for (int x = 0; x < 50; x++)
                                for (int y = 0; y < 50; y++)
                                    backcolourbitmap.SetPixel(x, y, vo.BackColor);
                            var ms = new MemoryStream();
                            backcolourbitmap.Save(ms, ImageFormat.Png);
                            // Saving leaves the stream position at the end, so it is rewound
                            // before the texture is loaded.
                            ms.Seek(0, SeekOrigin.Begin);
                            _backColourTexture = TextureLoader.FromStream(device, ms);
                            ms.Dispose();
                            backcolourbitmap.Dispose();
                        }
                    }

                    // autosize stays 0 unless AutoResizeFont is set and EstimateSize returns a
                    // positive size for the object's height. Otherwise the visual font's own size
                    // is used.
                    float autosize = 0.0f;
                    // temp is disposed when this block ends, so _tickerFont is loaded as a
                    // separate font from temp's name, size and style.
                    using (Font temp = com.torrino.drawing.FontForge.LoadFont(channelIndex, vo.VisualFont.Name, vo.VisualFont.Size, vo.VisualFont.Style, "Arial"))
                    {
                        if (vo.AutoResizeFont)
                            autosize = com.torrino.drawing.FontForge.EstimateSize(channelIndex, temp, vo.Height);
                        if (autosize > 0)
                            _tickerFont = com.torrino.drawing.FontForge.LoadFont(channelIndex, temp.Name, autosize, temp.Style, "Arial");
                        else
                            _tickerFont = com.torrino.drawing.FontForge.LoadFont(channelIndex, temp.Name, temp.Size, temp.Style, "Arial");
                        _direct3DFontTicker = new Microsoft.DirectX.Direct3D.Font(device, _tickerFont);
                    }
                }
                else
                    _direct3DFontTicker = new Microsoft.DirectX.Direct3D.Font(device, _tickerFont);
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(channelIndex, f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        public void DrawTicker(int channelIndex, Device device, int y)
        {
            try
            {
                // A call that performs a pending rebuild draws nothing; drawing resumes on the
                // next call.
                if (_reinitgraphics)
                {
                    _reinitgraphics = false;
                    // The old Direct3D objects are disposed before InitializeGraphics creates new
                    // ones on the device given here.
                    _direct3DFontTicker?.Dispose();
                    _backColourTexture?.Dispose();
                    _backColourSprite?.Dispose();
                    InitializeGraphics(channelIndex, ref device, _windowSize, _windowLocation, _visualobj);
                }
                else
                {
                    DrawBackground(channelIndex);
                    DrawTickerText(channelIndex, _tickerTextFeed, _tickerX, y, ForeColor);
                }
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Draws one line of static text in the ticker area, shortened to roughly what fits across
        /// the width.
        /// </summary>
        public void Draw2DText(string text, int x, int y, Color c, JustifyText justify)
        {
            try
            {
                // Measuring or cutting errors are only logged, and the text is then drawn uncut.
                try
                {
                    var s = TextRenderer.MeasureText(text, _tickerFont);
                    if (s.Width > _windowSize.Width)
                    {
                        // Estimates the average character width and keeps width / average - 1
                        // characters. For example, 1000 pixels over 50 characters gives 20 each,
                        // so an 800-wide area keeps 39. An average of 0 becomes 2 so the division
                        // is never by zero.
                        int avChar = s.Width / text.ToCharArray().Length;
                        if (avChar == 0) avChar = 2;
                        int displayChars = _windowSize.Width / avChar - 1;
                        text = text.Substring(0, displayChars);
                    }
                }
                catch (Exception f)
                {
                    com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
                }
                // Each case draws into the same rectangle and changes only the alignment; any
                // other JustifyText value draws nothing.
                switch (justify)
                {
                    case JustifyText.Centre:
                        _direct3DFontTicker.DrawText(null, text, new Rectangle(x, y, _windowSize.Width,
                        _windowSize.Height), DrawTextFormat.Center, c);
                        break;
                    case JustifyText.Left:
                        _direct3DFontTicker.DrawText(null, text, new Rectangle(x, y, _windowSize.Width,
                        _windowSize.Height), DrawTextFormat.Left, c);
                        break;
                    case JustifyText.Right:
                        _direct3DFontTicker.DrawText(null, text, new Rectangle(x, y, _windowSize.Width,
                        _windowSize.Height), DrawTextFormat.Right, c);
                        break;
                }
            }
            catch (Exception f)
            {
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }
    }
}
