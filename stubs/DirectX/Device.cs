// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): the rendering device. Nothing reaches the screen:
// the device keeps its parameters and states, hands out surfaces that hold a size, and drawing and presenting
// do nothing.
namespace Microsoft.DirectX.Direct3D
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class Device : IDisposable
    {
        private readonly IntPtr _window;

        public delegate void DeviceResetHandler(object sender, EventArgs e);

        public event DeviceResetHandler DeviceReset;

        /// <summary>
        /// Keeps only the window, adapter and device type. The flags and presentation parameters
        /// are ignored, and no Direct3D device is created, so this never fails as the real
        /// constructor can.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, IntPtr renderWindowHandle, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
            _window = renderWindowHandle;
            CreationParameters = new DeviceCreationParameters { AdapterOrdinal = adapter, DeviceType = deviceType };
        }

        public static bool IsUsingEventHandlers { get; set; } = true;

        public DeviceCreationParameters CreationParameters { get; }

        public Caps DeviceCaps
        {
            get { return Manager.GetDeviceCaps(CreationParameters.AdapterOrdinal, CreationParameters.DeviceType); }
        }

        public RenderStates RenderState { get; } = new RenderStates();

        public SamplerStateManagerCollection SamplerState { get; } = new SamplerStateManagerCollection();

        public Transforms Transform { get; } = new Transforms();

        public LightsCollection Lights { get; } = new LightsCollection();

        public Material Material { get; set; }

        /// <summary>A managed stand-in has no native COM object behind it.</summary>
        public IntPtr GetObjectByValue(int uniqueKey)
        {
            return IntPtr.Zero;
        }

        /// <summary>The back buffer, sized from the window's client area.</summary>
        public Surface GetRenderTarget(int renderTargetIndex)
        {
            var window = Control.FromHandle(_window);
            return new Surface(window == null ? Size.Empty : window.ClientSize);
        }

        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget)
        {
        }

        public Surface CreateOffscreenPlainSurface(int width, int height, Format format, Pool pool)
        {
            return new Surface(new Size(width, height));
        }

        public void StretchRectangle(Surface sourceSurface, Rectangle sourceRectangle, Surface destSurface, Rectangle destRectangle, TextureFilter filter)
        {
        }

        public void SetTexture(int stage, Texture texture)
        {
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
        }

        public void BeginScene()
        {
        }

        public void EndScene()
        {
        }

        public void Present()
        {
        }

        public void Present(IntPtr overrideWindowHandle)
        {
        }

        public void Present(Rectangle sourceRectangle, Rectangle destRectangle, Control overrideWindow)
        {
        }

        /// <summary>The stand-in device is never lost.</summary>
        public void TestCooperativeLevel()
        {
        }

        /// <summary>
        /// The new parameters are ignored. This only raises DeviceReset on the calling thread
        /// before returning.
        /// </summary>
        public void Reset(PresentParameters presentationParameters)
        {
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Releases nothing, since nothing was acquired.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PresentParameters
    {
        public bool Windowed { get; set; }
        public PresentFlag PresentFlag { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public int BackBufferCount { get; set; }
        public Format BackBufferFormat { get; set; }
    }

    public struct DeviceCreationParameters
    {
        public int AdapterOrdinal { get; set; }
        public DeviceType DeviceType { get; set; }
    }

    public class RenderStates
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend AlphaSourceBlend { get; set; }
        public Blend AlphaDestinationBlend { get; set; }
    }

    public class Sampler
    {
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MagFilter { get; set; }
    }

    public class SamplerStateManagerCollection
    {
        private readonly Sampler[] _samplers = Enumerable.Range(0, 16).Select(i => new Sampler()).ToArray();

        public Sampler this[int index]
        {
            get { return _samplers[index]; }
        }
    }

    public class Transforms
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public class Light
    {
        public LightType Type { get; set; }
        public Color Diffuse { get; set; }
        public Vector3 Direction { get; set; }
        public bool Enabled { get; set; }
    }

    public class LightsCollection
    {
        private readonly Light[] _lights = Enumerable.Range(0, 8).Select(i => new Light()).ToArray();

        public Light this[int index]
        {
            get { return _lights[index]; }
        }
    }

    /// <summary>
    /// Empty here, while Managed DirectX's Material holds diffuse, ambient, specular and emissive
    /// colours and a specular sharpness.
    /// </summary>
    public struct Material
    {
    }
}
