// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): sprite and text drawing (D3DX). Nothing is drawn.
namespace Microsoft.DirectX.Direct3D
{
    using System;
    using System.Drawing;

    public class Sprite : IDisposable
    {
        public Sprite(Device device)
        {
        }

        public void Begin(SpriteFlags flags)
        {
        }

        public void Draw(Texture srcTexture, Rectangle srcRectangle, Vector3 center, Vector3 position, int color)
        {
        }

        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, Rectangle destinationRectangle, Point rotationCenter, float rotationAngle, Point position, int color)
        {
        }

        public void Draw2D(Texture srcTexture, Rectangle srcRectangle, Rectangle destinationRectangle, Point rotationCenter, float rotationAngle, Point position, Color color)
        {
        }

        public void End()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Font : IDisposable
    {
        public Font(Device device, System.Drawing.Font font)
        {
        }

        public void DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
        }

        public void Dispose()
        {
        }
    }
}
