/*
 * Loads one layout element from a scene XML file into visual objects and scales every position and
 * size from the layout's Width and Height to the display. It then manages the Direct3D renderers
 * for those objects. Begin with a file name parses the objects and keeps each source element
 * beside its object at the same index. Begin with a device then attaches renderers, Update draws
 * the objects of one type per call, and End releases the renderers. Find parses the stored element
 * again, so callers get an independent copy, and Clear, used by Begin and Dispose, ends the
 * renderers before disposing the objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;
using Microsoft.DirectX.Direct3D;
using Font = System.Drawing.Font;

namespace com.torrino.video
{
    /// <summary>
    /// One scene layout read from a scene file (the format VisualScenes writes): the visual
    /// objects of its "visuals" (primary) or "video" (secondary) element, scaled from the
    /// layout's Width/Height to the display size, and their Direct3D renderers.
    /// </summary>
    public class VisualScene : IDisposable
    {
        /// <summary>
        /// Kept parallel to _visualObjects: index i of each list is the same object, and Begin with
        /// a device and Find rely on that pairing to parse copies.
        /// </summary>
        private readonly List<XmlElement> _elements = new List<XmlElement>();
        private readonly List<VisualObject> _visualObjects = new List<VisualObject>();
        /// <summary>
        /// Used until Begin supplies the real display size.
        /// </summary>
        private Size _displaySize = new Size(800, 600);
        /// <summary>
        /// Multiplier from layout units to display pixels; it stays 1,1 when the layout gives no
        /// usable dimensions.
        /// </summary>
        private SizeF _scale = new SizeF(1, 1);
        /// <summary>
        /// Layout file and resolve flag are kept for Parse, which also runs later from Find and
        /// Begin with a device.
        /// </summary>
        private string _layoutFile = "";
        private bool _resolvePaths;
        /// <summary>
        /// Kept so that Clear, reached through Dispose without an index, can log under the right
        /// channel.
        /// </summary>
        private int _channelIndex;

        /// <summary>
        /// File name of the loaded layout; empty when none is loaded.
        /// </summary>
        public string Scene { get; set; } = "";

        /// <summary>
        /// The layout's first video object, or one covering the whole display.
        /// </summary>
        public VisualObject VideoWindow { get; private set; } = new VisualObject { VisualType = VisualObjectType.Video };

        /// <summary>
        /// Reads the layout. With resolvePaths the media paths are looked up as
        /// VisualObject.ResolveUri does.
        /// </summary>
        public void Begin(int index, string layoutFile, Size displaySize, bool resolvePaths, VisualSceneTypes sceneType)
        {
            _channelIndex = index;
            // Set before the try, so even a file that fails to load is recorded as the scene name.
            Scene = layoutFile ?? "";

            try
            {
                // Disposes any previous scene's renderers and objects before this one is read.
                Clear();
                // The default video window covers the whole display, so an empty or failed layout
                // still has one.
                VideoWindow = new VisualObject { VisualType = VisualObjectType.Video, Size = displaySize };
                _layoutFile = layoutFile;
                _resolvePaths = resolvePaths;
                _displaySize = displaySize;

                var document = new XmlDocument();
                // A missing file or malformed XML throws here; the catch below logs it and leaves
                // the scene empty.
                document.Load(layoutFile);

                // Primary scenes read "visuals" and others read "video"; if that element is
                // absent, the root's first child element is used.
                var layout = document.DocumentElement?.SelectSingleNode(sceneType == VisualSceneTypes.Primary ? "visuals" : "video") as XmlElement
                             ?? document.DocumentElement?.SelectSingleNode("*") as XmlElement;

                if (layout == null)
                {
                    LogWriter.WriteLine(index, "VisualScene :: no layout in " + layoutFile, LogMode.Warning, SourceThread.MediaPlayer);
                    return;
                }

                int width = ReadInt(layout, "Width");
                int height = ReadInt(layout, "Height");
                // Example: layout 1920x1080 on a 1280x720 display gives 0.667 on both axes, so
                // LocationX 960 becomes 640. If any of the four values is zero or less,
                // coordinates are used unscaled.
                _scale = width > 0 && height > 0 && displaySize.Width > 0 && displaySize.Height > 0
                    ? new SizeF(displaySize.Width / (float)width, displaySize.Height / (float)height)
                    : new SizeF(1, 1);

                // Only direct "visual" children of the layout element become objects, in document
                // order.
                foreach (XmlNode node in layout.SelectNodes("visual"))
                {
                    var element = (XmlElement)node;
                    _elements.Add(element);
                    _visualObjects.Add(Parse(element));
                }

                // The first Video object in document order replaces the full-display default.
                VideoWindow = _visualObjects.Find(v => v.VisualType == VisualObjectType.Video) ?? VideoWindow;

                LogWriter.WriteLine(index, "VisualScene :: " + _visualObjects.Count + " objects loaded from " + layoutFile,
                    LogMode.Verbose, SourceThread.MediaPlayer);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(index, "VisualScene :: " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Creates the Direct3D renderers of the loaded objects; duration is the fade in seconds.
        /// </summary>
        public void Begin(ref Device graphicsDevice, int duration, int index)
        {
            // Indexed loop because the ticker case needs the matching element _elements[i].
            for (int i = 0; i < _visualObjects.Count; i++)
            {
                var vo = _visualObjects[i];
                try
                {
                    // Types not listed here, such as Video, get no renderer, and Update skips
                    // them.
                    switch (vo.VisualType)
                    {
                        case VisualObjectType.Background:
                        case VisualObjectType.Picture:
                        case VisualObjectType.Osd:
                        case VisualObjectType.Nowplayingbackground:
                        case VisualObjectType.Nextplayingbackground:
                            vo.Renderer = new DirectXImage(vo, ref graphicsDevice, duration, _displaySize);
                            break;
                        case VisualObjectType.Web:
                            vo.Renderer = new DirectXWebImage(vo, ref graphicsDevice, duration, _displaySize, index);
                            break;
                        case VisualObjectType.Ticker:
                        case VisualObjectType.Text:
                        case VisualObjectType.Datetime:
                        case VisualObjectType.Nowplayingtext:
                        case VisualObjectType.Nextplayingtext:
                            // The ticker disposes the object it is given, so it gets its own copy.
                            var ticker = new Direct3DxTicker2(index, ref graphicsDevice, vo.Size, vo.Location,
                                Parse(_elements[i]), _displaySize, vo.Location)
                            {
                                ForeColor = vo.ForeColor,
                                BackColor = vo.BackColor,
                                Speed = vo.RssSpeed
                            };
                            // A ticker with an RSS URL uses the feed, otherwise its static text;
                            // the other text types get their text at draw time in Update.
                            if (vo.VisualType == VisualObjectType.Ticker)
                            {
                                if (!string.IsNullOrEmpty(vo.Rssurl))
                                {
                                    ticker.Rss = vo.Rssurl;
                                }
                                else
                                {
                                    ticker.Text = vo.Text;
                                }
                            }
                            vo.Renderer = ticker;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one object is logged and the loop goes on; that object's
                    // Renderer stays null.
                    LogWriter.WriteLine(index, "VisualScene Begin :: " + vo.Name + " " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }
            }
        }

        /// <summary>
        /// Draws the objects of one type; playItem fills the now/next playing text.
        /// </summary>
        public void Update(ref Device graphicsDevice, VisualObjectType type, PlayItem playItem, int index)
        {
            // Objects are drawn in load order; the caller chooses which type each call draws.
            foreach (var vo in _visualObjects)
            {
                if (vo.VisualType != type || vo.Renderer == null)
                {
                    continue;
                }

                try
                {
                    if (vo.Renderer is DirectXImage image)
                    {
                        // The source rectangle is the object's full size, drawn untinted at the
                        // object's location with its rotation.
                        image.Draw(new Rectangle(0, 0, vo.Width, vo.Height), vo.RotationCentre, vo.RotationAngle, vo.Location, Color.White);
                    }
                    else if (vo.Renderer is Direct3DxTicker2 text)
                    {
                        switch (type)
                        {
                            case VisualObjectType.Ticker:
                                // Tickers get only a Y position.
                                text.DrawTicker(index, graphicsDevice, vo.Location.Y);
                                break;
                            case VisualObjectType.Datetime:
                                // Datetime text is formatted on every draw.
                                text.Draw2DText(VisualTextFormatting.FormatTextWithDateTime(vo.Text), vo.Location.X, vo.Location.Y, vo.ForeColor, vo.Justify);
                                break;
                            case VisualObjectType.Nowplayingtext:
                            case VisualObjectType.Nextplayingtext:
                                // Now and next playing text is filled from playItem on each draw.
                                text.Draw2DText(VisualTextFormatting.FormatTextWithPlayItemDetails(playItem, vo.Text), vo.Location.X, vo.Location.Y, vo.ForeColor, vo.Justify);
                                break;
                            default:
                                text.Draw2DText(vo.Text, vo.Location.X, vo.Location.Y, vo.ForeColor, vo.Justify);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(index, "VisualScene Update :: " + vo.Name + " " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }
            }
        }

        /// <summary>
        /// Releases the Direct3D renderers; the objects stay loaded.
        /// </summary>
        public void End(int index)
        {
            // Renderer is set to null in finally even if disposing throws, so Update skips the
            // object afterwards.
            foreach (var vo in _visualObjects)
            {
                try
                {
                    (vo.Renderer as IDisposable)?.Dispose();
                    (vo.Renderer as Direct3DxTicker2)?.Dispose();
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(index, "VisualScene End :: " + vo.Name + " " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }
                finally
                {
                    vo.Renderer = null;
                }
            }
        }

        /// <summary>
        /// A new copy of the first object of that type, or null; the caller disposes it.
        /// </summary>
        public VisualObject Find(VisualObjectType type)
        {
            // A null name matches any object of that type.
            return Find(type, null);
        }

        /// <summary>
        /// A new copy of the first object of that type whose name matches (ignoring case), or null.
        /// </summary>
        public VisualObject Find(VisualObjectType type, string name)
        {
            for (int i = 0; i < _visualObjects.Count; i++)
            {
                if (_visualObjects[i].VisualType == type &&
                    (name == null || string.Equals(_visualObjects[i].Name, name, StringComparison.OrdinalIgnoreCase)))
                {
                    // The element is parsed again, so changes to the returned object never reach
                    // the scene's own copy.
                    return Parse(_elements[i]);
                }
            }

            return null;
        }

        public void Dispose()
        {
            // Begin can still load another layout after this, since it starts from Clear.
            Clear();
            Scene = "";
        }

        private void Clear()
        {
            // Renderers are released before the objects they draw are disposed.
            End(_channelIndex);
            foreach (var vo in _visualObjects)
            {
                vo.Dispose();
            }
            _visualObjects.Clear();
            _elements.Clear();
        }

        private VisualObject Parse(XmlElement e)
        {
            // Positions and sizes are scaled, but LocationZ and SourceSize are read as they are.
            // Defaults for missing values: RssSpeed 5, both colours black, AutoResizeFont true,
            // Mute and Transparent false.
            var vo = new VisualObject
            {
                Name = Read(e, "ControlName"),
                Description = Read(e, "ControlDescription"),
                Location = new Point((int)(ReadInt(e, "LocationX") * _scale.Width), (int)(ReadInt(e, "LocationY") * _scale.Height)),
                ZLocation = ReadInt(e, "LocationZ"),
                Size = new Size((int)(ReadInt(e, "SizeX") * _scale.Width), (int)(ReadInt(e, "SizeY") * _scale.Height)),
                BackImage = Read(e, "BackImage"),
                Rssurl = Read(e, "RSSURL"),
                RssName = Read(e, "RSSName"),
                RssSpeed = ReadFloat(e, "RSSSpeed", 5.0f),
                Text = Read(e, "Text"),
                Channel = ReadInt(e, "Channel"),
                Device = Read(e, "Device"),
                Mute = ReadBool(e, "Mute", false),
                Video = Read(e, "Video"),
                Url = Read(e, "URL"),
                DurationInSeconds = ReadInt(e, "Duration"),
                ForeColor = ReadColor(e, "Forecolour", Color.Black),
                BackColor = ReadColor(e, "Backcolour", Color.Black),
                RotationAngle = ReadFloat(e, "RotationAngle", 0),
                Transparent = ReadBool(e, "Transparent", false),
                Pitch = ReadFloat(e, "Pitch", 0),
                Yaw = ReadFloat(e, "Yaw", 0),
                Roll = ReadFloat(e, "Roll", 0),
                MeshFile = Read(e, "MeshFile"),
                SourceSize = new Size(ReadInt(e, "SourceSizeX"), ReadInt(e, "SourceSizeY")),
                AutoResizeFont = ReadBool(e, "AutoResizeFont", true)
            };

            // ControlType is tried first and TypeX second; if neither parses, type keeps the
            // enum's zero value that TryParse leaves.
            if (!Enum.TryParse(Read(e, "ControlType"), true, out VisualObjectType type))
            {
                Enum.TryParse(Read(e, "TypeX"), true, out type);
            }
            vo.VisualType = type;

            // Justify and Motion keep the VisualObject defaults when the attribute is absent or
            // unparseable.
            if (Enum.TryParse(Read(e, "Justify"), true, out JustifyText justify))
            {
                vo.Justify = justify;
            }

            if (Enum.TryParse(Read(e, "Motion"), true, out MotionDirection motion))
            {
                vo.Motion = motion;
            }

            // "X=10,Y=20" gives the point (10,20); a missing key reads as 0, and the centre is not
            // scaled.
            var centre = ReadPairs(Read(e, "RotationCentre"));
            vo.RotationCentre = new Point((int)ToFloat(centre, "X", 0), (int)ToFloat(centre, "Y", 0));

            // The Font attribute holds pairs N (name), S (size), B (bold) and I (italic); without
            // N the object keeps its default font.
            var font = ReadPairs(Read(e, "Font"));
            if (font.ContainsKey("N"))
            {
                var style = ToBool(font, "B") ? FontStyle.Bold : FontStyle.Regular;
                if (ToBool(font, "I"))
                {
                    style |= FontStyle.Italic;
                }
                // With AutoResizeFont off, the size follows the vertical scale:
                // "N=Arial,S=14,B=True" at scale 0.5 gives 7-point bold. A non-positive size falls
                // back to 12.
                var size = ToFloat(font, "S", 12) * (vo.AutoResizeFont ? 1 : _scale.Height);
                // The default font is disposed before it is replaced.
                vo.VisualFont.Dispose();
                vo.VisualFont = new Font(font["N"], size > 0 ? size : 12, style);
            }

            if (_resolvePaths)
            {
                var root = DLP.GeneralSettings.ApplicationPath;
                // Only non-empty paths are resolved, against the application path and the layout
                // file.
                vo.BackImage = string.IsNullOrEmpty(vo.BackImage) ? vo.BackImage : vo.ResolveUri(root, vo.BackImage, _layoutFile);
                vo.Video = string.IsNullOrEmpty(vo.Video) ? vo.Video : vo.ResolveUri(root, vo.Video, _layoutFile);
                vo.MeshFile = string.IsNullOrEmpty(vo.MeshFile) ? vo.MeshFile : vo.ResolveUri(root, vo.MeshFile, _layoutFile);
            }

            return vo;
        }

        private static string Read(XmlElement e, string name)
        {
            // A missing attribute reads as empty, which the parsers below turn into their
            // fallback.
            return e.GetAttribute(name);
        }

        private static int ReadInt(XmlElement e, string name)
        {
            // Parsed as float and truncated toward zero: "12.7" gives 12 and "-3.5" gives -3.
            return (int)ReadFloat(e, name, 0);
        }

        private static float ReadFloat(XmlElement e, string name, float fallback)
        {
            // Invariant culture makes "1.5" parse on every machine; "1,5" fails and gives the
            // fallback.
            return float.TryParse(e.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : fallback;
        }

        private static bool ReadBool(XmlElement e, string name, bool fallback)
        {
            // Accepts "true" or "false" in any case; "1" or "yes" gives the fallback.
            return bool.TryParse(e.GetAttribute(name), out var value) ? value : fallback;
        }

        /// <summary>
        /// Reads "A=255,R=0,G=0,B=0"; a colour name is also taken.
        /// </summary>
        private static Color ReadColor(XmlElement e, string name, Color fallback)
        {
            var text = e.GetAttribute(name);
            if (string.IsNullOrEmpty(text))
            {
                return fallback;
            }

            // "A=128,R=255,G=0,B=0" gives half-transparent red; a missing A is 255 and a missing
            // channel is 0.
            var argb = ReadPairs(text);
            // Text with no pairs is tried as a colour name such as "Red"; an unknown name gives
            // the fallback.
            if (argb.Count == 0)
            {
                var named = Color.FromName(text.Trim());
                return named.IsKnownColor ? named : fallback;
            }

            return Color.FromArgb(ToByte(argb, "A", 255), ToByte(argb, "R", 0), ToByte(argb, "G", 0), ToByte(argb, "B", 0));
        }

        /// <summary>
        /// Splits "K1=v1,K2=v2" into its pairs.
        /// </summary>
        private static Dictionary<string, string> ReadPairs(string text)
        {
            var pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Pieces without "=" or starting with "=" are skipped, keys ignore case and are
            // trimmed, and a repeated key keeps its last value.
            foreach (var part in (text ?? "").Split(','))
            {
                int split = part.IndexOf('=');
                if (split > 0)
                {
                    pairs[part.Substring(0, split).Trim()] = part.Substring(split + 1).Trim();
                }
            }
            return pairs;
        }

        private static float ToFloat(Dictionary<string, string> pairs, string key, float fallback)
        {
            return pairs.TryGetValue(key, out var text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : fallback;
        }

        private static int ToByte(Dictionary<string, string> pairs, string key, int fallback)
        {
            // Values are truncated and clamped: "R=300" gives 255, "R=-5" gives 0, and "R=12.9"
            // gives 12.
            return Math.Max(0, Math.Min(255, (int)ToFloat(pairs, key, fallback)));
        }

        private static bool ToBool(Dictionary<string, string> pairs, string key)
        {
            // A missing or unparseable value counts as false.
            return pairs.TryGetValue(key, out var text) && bool.TryParse(text, out var value) && value;
        }
    }
}
