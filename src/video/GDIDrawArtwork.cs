/*
 * Renders a track's artwork panel with GDI+. Begin loads the local artwork for a play item, scales
 * it to a square, rounds its corners, adds a reflection and caches the result. Update then clears
 * the surface and paints, from the top down, the panel title, that cached image, and the item's
 * artist, title, era and first genre. InitRequired tells a caller whether Begin must run again,
 * and End disposes the cached image before the base teardown.
 */
using com.torrino.common;
using com.torrino.drawing;
using com.torrino.player;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.torrino.video
{
    public class GdiDrawArtwork : GdiBaseObject
    {
        private PlayItem _artworkPlayItem;

        private Image _localImage;

        private string _title = "";
        public GdiDrawArtwork(int index) : base(index)
        {
        }

        /// <summary>
        /// Returns true when no item has been prepared yet or when p has a different TrackId, so
        /// the image is rebuilt only when the track changes. Any exception is logged and also
        /// answered with true.
        /// </summary>
        public bool InitRequired(PlayItem p)
        {
            try
            {
                if (_artworkPlayItem == null)
                {
                    return true;
                }
                else
                {
                    if (_artworkPlayItem.TrackId != p.TrackId)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, ex.Message, LogMode.Error, SourceThread.Playback);
                return true;
            }
        }

        public void Begin(string artworkPath, string title, VisualObject vo, PlayItem p)
        {
            try
            {
                // A repeated Begin is only logged and still runs in full, replacing the title, the
                // item and the cached image.
                if (Initialized)
                {
                    LogWriter.WriteLine(ChannelIndex, "GDIDrawArtwork Begin() Already Initalised", LogMode.Verbose, SourceThread.Playback);
                }

                LogWriter.WriteLine(ChannelIndex, "Artwork Begin()", LogMode.Verbose, SourceThread.Playback);

                ParentObject = vo;

                base.Begin();

                // The font height is 7% of the parent height, so a height of 400 gives 28. Update
                // uses the same formula for its row spacing.
                double fontHeight = vo.Height / 100.0 * 7;

                _title = title;
                ParentObject = vo;

                _artworkPlayItem = p;

                this.GdiSetBaseFont(vo, Convert.ToInt32(fontHeight), this.Width, title);

                var articUri = MusicArtwork.FindLocalImageUri(artworkPath, p, true);

                // The artwork target is a square 75% of the parent width, so a width of 320 gives
                // 240 by 240.
                double newSize = ((double)vo.Width / 100) * 75;

                BackColor = vo.BackColor;

                // The resized and rounded images are disposed on leaving these blocks, and only
                // the reflected result is kept.
                using (var resize = GdiResizeImage(articUri, new System.Drawing.Size((int)newSize, (int)newSize)))
                {
                    using (var roundedImage = GdiRoundCorners(resize, 5, BackColor))
                    {
                     
                            // The previous cached image is disposed before it is replaced, so
                            // calling Begin again for a new track does not hold on to the old
                            // bitmap.
                            _localImage?.Dispose();
                            _localImage = GdiDrawReflection(roundedImage, BackColor, 80, 150);
                        
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, ex.Message, LogMode.Error, SourceThread.Playback);
            }
            finally
            {
                // These run even when loading failed, so the object becomes visible with no new
                // image. Update draws nothing while _localImage is null.
                this.Visible = true;
                Initialized = true;
            }
        }

        public override void End()
        {
            try
            {
                LogWriter.WriteLine(ChannelIndex, "Artwork End()", LogMode.Verbose, SourceThread.Playback);
                _localImage?.Dispose();
                base.End();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, ex.Message, LogMode.Error, SourceThread.Playback);
            }
        }

        public void Update(PaintEventArgs e)
        {
            try
            {
                if (_localImage == null)
                {
                    return;
                }

                base.Update();

                int Gap = 4;
                e.Graphics.Clear(BackColor);

                // Layout is a running y offset. The title is drawn at y 8, and the image starts at
                // fontHeight plus 16, so a font height of 28 places it at 44.
                double curY = 0;
                double fontHeight = ParentObject.Height / 100.0 * 7;

                var alignment = StringAlignment.Center;

                GdiDrawTextString(ParentObject, _title, e, new Point(ParentObject.Width / 2, (int)curY + (Gap * 2)), Font, alignment);

                curY = (fontHeight) + (Gap * 4);

                e.Graphics.DrawImage(_localImage, new Point(ParentObject.Width / 2 - _localImage.Width / 2, (int)curY));
                // The next row starts 80% of the way down the image, over its reflection. Integer
                // division truncates, so a height of 250 advances 210 rather than 200.
                curY += _localImage.Height - (_localImage.Height / 100) * 20;

                using (Font f2 = new Font(Font.Name, Font.Size, FontStyle.Bold))
                {
                    // GdiTextAlignment picks the alignment for each string. Centered text is
                    // anchored at half the parent width, and any other alignment is anchored at x
                    // 0.
                    alignment = GdiTextAlignment(ParentObject, _artworkPlayItem.Artist, e, f2);

                    if (alignment == StringAlignment.Center)
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Artist, e, new Point(ParentObject.Width / 2, (int)curY), f2, alignment);
                    }
                    else
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Artist, e, new Point(0, (int)curY), f2, alignment);
                    }

                    curY += fontHeight + Gap;

                    alignment = GdiTextAlignment(ParentObject, _artworkPlayItem.Title, e, Font);

                    if (alignment == StringAlignment.Center)
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Title, e, new Point(ParentObject.Width / 2, (int)curY), Font, alignment);
                    }
                    else
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Title, e, new Point(0, (int)curY), Font, alignment);
                    }

                    // Rows advance by fontHeight plus Gap, except after the era line, which
                    // advances by the font's own height plus 5.
                    curY += fontHeight + Gap;
                    alignment = StringAlignment.Center;
                    // The era is always centered, without consulting GdiTextAlignment.
                    GdiDrawTextString(ParentObject, _artworkPlayItem.Era.ToString(), e, new Point(ParentObject.Width / 2, (int)curY), Font, alignment);
                    curY += Font.Height + 5;
                    alignment = GdiTextAlignment(ParentObject, _artworkPlayItem.Genre1, e, Font);

                    if (alignment == StringAlignment.Center)
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Genre1, e, new Point(ParentObject.Width / 2, (int)curY), Font, alignment);
                    }
                    else
                    {
                        GdiDrawTextString(ParentObject, _artworkPlayItem.Genre1, e, new Point(0, (int)curY), Font, alignment);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ChannelIndex, ex.Message, LogMode.Error, SourceThread.Playback);
            }
        }
    }
}
