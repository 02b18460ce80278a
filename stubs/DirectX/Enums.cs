// Stand-in for Managed DirectX (Microsoft.DirectX.Direct3D): the enumerations the player uses, with the Direct3D 9 values.
namespace Microsoft.DirectX.Direct3D
{
    using System;

    public enum DeviceType
    {
        Hardware = 1,
        Software = 3
    }

    [Flags]
    public enum CreateFlags
    {
        FpuPreserve = 0x2,
        MultiThreaded = 0x4,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40
    }

    public enum Format
    {
        Unknown = 0,
        A8R8G8B8 = 21,
        X8R8G8B8 = 22
    }

    public enum DepthFormat
    {
        D24S8 = 75
    }

    [Flags]
    public enum PresentFlag
    {
        None = 0,
        Video = 0x10
    }

    public enum PresentInterval
    {
        One = 1
    }

    public enum SwapEffect
    {
        Discard = 1
    }

    public enum Pool
    {
        Default = 0
    }

    [Flags]
    public enum Usage
    {
        None = 0,
        RenderTarget = 1
    }

    [Flags]
    public enum ClearFlags
    {
        Target = 1,
        ZBuffer = 2
    }

    public enum Blend
    {
        SourceAlpha = 5,
        InvSourceAlpha = 6
    }

    public enum TextureFilter
    {
        None = 0,
        Point = 1,
        Linear = 2
    }

    [Flags]
    public enum Filter
    {
        None = 1
    }

    [Flags]
    public enum SpriteFlags
    {
        None = 0,
        AlphaBlend = 0x10
    }

    [Flags]
    public enum DrawTextFormat
    {
        Left = 0,
        Center = 0x1,
        Right = 0x2,
        SingleLine = 0x20,
        ExpandTabs = 0x40,
        NoClip = 0x100
    }

    public enum LightType
    {
        Directional = 3
    }

    [Flags]
    public enum MeshFlags
    {
        Managed = 0x220
    }

    public enum ImageFileFormat
    {
        Bmp = 0
    }
}
