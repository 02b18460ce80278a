// Stand-in for DirectShowLib (the DirectShow media graph): the enumerations the player uses.
namespace DirectShowLib
{
    using System;

    public enum FilterState
    {
        Stopped = 0,
        Paused = 1,
        Running = 2
    }

    [Flags]
    public enum AMSeekingSeekingFlags
    {
        NoPositioning = 0,
        AbsolutePositioning = 1,
        /// <summary>
        /// DirectShowLib also has RelativePositioning = 2, which is left out here, though
        /// FilterGraph's Seek treats the value 2 as relative to the old position.
        /// </summary>
        IncrementalPositioning = 3
    }

    public enum OABool
    {
        False = 0,
        True = -1
    }

    public enum PinDirection
    {
        Input = 0,
        Output = 1
    }

    public enum TunerInputType
    {
        Cable = 0,
        Antenna = 1
    }

    public enum VfwCompressDialogs
    {
        Config = 1
    }

    [Flags]
    public enum VideoControlFlags
    {
        None = 0,
        FlipVertical = 2
    }

    [Flags]
    public enum WindowStyle
    {
        ClipSiblings = 0x04000000,
        Child = 0x40000000
    }

    [Flags]
    public enum VMR9AlphaBitmapFlags
    {
        None = 0,
        hDC = 0x2,
        SrcColorKey = 0x8,
        FilterMode = 0x20
    }

    public enum VMR9AspectRatioMode
    {
        None = 0,
        LetterBox = 1
    }

    [Flags]
    public enum VMR9MixerPrefs
    {
        None = 0,
        NoDecimation = 0x1,
        ARAdjustXorY = 0x4,
        BiLinearFiltering = 0x10,
        RenderTargetRGB = 0x1000,
        RenderTargetYUV = 0x2000
    }

    [Flags]
    public enum VMRMixerPrefs
    {
        None = 0,
        PointFiltering = 0x20
    }

    public enum VMR9Mode
    {
        Windowed = 1,
        Windowless = 2,
        Renderless = 4
    }

    [Flags]
    public enum VMR9SurfaceAllocationFlags
    {
        None = 0,
        TextureSurface = 0x4
    }
}
