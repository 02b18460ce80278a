// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): surfaces, textures, meshes and their loaders.
// They hold a size (images are read with System.Drawing for theirs) but no pixels.
namespace Microsoft.DirectX.Direct3D
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public class Surface : IDisposable
    {
        internal Surface(Size size)
        {
            Size = size;
        }

        internal Size Size { get; }

        /// <summary>A managed stand-in has no native COM object behind it.</summary>
        public IntPtr GetObjectByValue(int uniqueKey)
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }
    }

    public struct SurfaceDescription
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Texture : IDisposable
    {
        private readonly Surface _surface;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            _surface = new Surface(new Size(width, height));
        }

        public SurfaceDescription GetLevelDescription(int level)
        {
            return new SurfaceDescription { Width = _surface.Size.Width, Height = _surface.Size.Height };
        }

        public Surface GetSurfaceLevel(int level)
        {
            return _surface;
        }

        public void Dispose()
        {
        }
    }

    public static class TextureLoader
    {
        public static Texture FromFile(Device device, string srcFile)
        {
            using (var image = Image.FromFile(srcFile))
            {
                return new Texture(device, image.Width, image.Height, 1, Usage.None, Format.A8R8G8B8, Pool.Default);
            }
        }

        public static Texture FromStream(Device device, Stream stream)
        {
            return FromStream(device, stream, 0, 0, 1, Usage.None, Format.A8R8G8B8, Pool.Default, Filter.None, Filter.None, 0);
        }

        /// <summary>A width or height of 0 takes the image's own.</summary>
        public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (var image = Image.FromStream(stream))
            {
                return new Texture(device, width > 0 ? width : image.Width, height > 0 ? height : image.Height, mipLevels, usage, format, pool);
            }
        }
    }

    public static class SurfaceLoader
    {
        /// <summary>A blank image of the surface's size, as the stand-in keeps no pixels.</summary>
        public static GraphicsStream SaveToStream(ImageFileFormat destFormat, Surface srcSurface)
        {
            var stream = new GraphicsStream();
            using (var bitmap = new Bitmap(Math.Max(1, srcSurface.Size.Width), Math.Max(1, srcSurface.Size.Height)))
            {
                bitmap.Save(stream, ImageFormat.Bmp);
            }
            stream.Position = 0;
            return stream;
        }
    }

    public class VertexBuffer : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public struct ExtendedMaterial
    {
        public Material Material3D { get; set; }
        public string TextureFilename { get; set; }
    }

    public class Mesh : IDisposable
    {
        private Mesh()
        {
        }

        /// <summary>The stand-in does not read the .x format: an existing file gives a mesh with no subsets or materials.</summary>
        public static Mesh FromFile(string filename, MeshFlags options, Device device, out ExtendedMaterial[] materials)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("Mesh file not found", filename);
            }
            materials = new ExtendedMaterial[0];
            return new Mesh();
        }

        public void DrawSubset(int attributeId)
        {
        }

        public void Dispose()
        {
        }
    }
}
