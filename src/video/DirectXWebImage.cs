/*
 * Draws the texture held by its DirectXImage base through a sprite, shifting it by a motion offset
 * scaled to the destination rectangle and fading it in through the alpha channel, with both fade
 * and motion advanced after each frame.
 */
using System;
using System.Xml.Linq;
using com.torrino.config;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Texture = Microsoft.DirectX.Direct3D.Texture;
using com.torrino.common;
using com.torrino.web;
using System.Drawing;

namespace com.torrino.video
{
    public class DirectXWebImage : DirectXImage
    {
        private Size _webSize = new Size(0, 0);
        private Size _screensize = new Size(0,0);
        /// <summary>
        /// Draw returns without drawing while this is -1.
        /// </summary>
        private readonly int _webPageIndex = -1;

        /// <summary>
        /// The arguments are not stored; setup is left to the base constructor.
        /// </summary>
        public DirectXWebImage(VisualObject obj, ref Device device, int crossFade,
                               System.Drawing.Size screenSize, int channelIndex) : base()
        {
        }

        /// <summary>
        /// Suppresses finalization before handing cleanup to the base class; exceptions are logged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                GC.SuppressFinalize(this);
                GC.Collect();
				base.Dispose();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        public override void Draw(Rectangle desRectangle, Point rotationCentre, float angle,
                                  Point position, Color color)
        {
            try
            {
                if(_webPageIndex == -1) return;

                // The base's sprite and texture must both exist, otherwise nothing is drawn.
                if (ImageSprite != null && ImageTexture != null)
                {
                    ImageSprite.Begin(SpriteFlags.AlphaBlend);

                    // Texture-to-destination ratios scale the motion offset, e.g. a 1024-wide
                    // texture in a 512-wide rectangle gives 2, so Motion.X of 10 becomes 20.
                    var textureWidthRatio = ((float) ImageTexture.GetLevelDescription(0).Width)/((float) desRectangle.Width);
                    var textureHeigthRatio = ((float) ImageTexture.GetLevelDescription(0).Height)/((float) desRectangle.Height);


                    // The whole level-0 texture is drawn into desRectangle, tinted white with the
                    // fade-in value as alpha.
                    ImageSprite.Draw2D(ImageTexture,
                                       new Rectangle(0, 0, ImageTexture.GetLevelDescription(0).Width,
                                                     ImageTexture.GetLevelDescription(0).Height), desRectangle,
                                                     new Point(0, 0), 0f,
                                                     new Point(Convert.ToInt32(Motion.X * textureWidthRatio),
                                                               Convert.ToInt32(Motion.Y * textureHeigthRatio)),
                                                     System.Drawing.Color.FromArgb(Alpha.FadeIn, 255, 255, 255).ToArgb());
                    // Fade and motion advance once per drawn frame, after the draw, so this frame
                    // used the values from before the update.
                    Alpha.Update();
                    Motion.Update();
                    ImageSprite.End();
                }

            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }
    }
}
