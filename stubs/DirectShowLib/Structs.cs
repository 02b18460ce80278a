// Stand-in for DirectShowLib (the DirectShow media graph): value types passed to and from the graph.
namespace DirectShowLib
{
    using System;

    public class DsLong
    {
        private readonly long _value;

        public DsLong(long value)
        {
            _value = value;
        }

        public static implicit operator long(DsLong l)
        {
            return l._value;
        }

        public static implicit operator DsLong(long l)
        {
            return new DsLong(l);
        }
    }

    public class DsRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public DsRect(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public struct NormalizedRect
    {
        public float left;
        public float top;
        public float right;
        public float bottom;

        public NormalizedRect(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public struct DsCAUUID
    {
        public int cElems;
        public IntPtr pElems;
    }

    public struct FilterInfo
    {
        public string achName;
        public IFilterGraph pGraph;
    }

    public struct PinInfo
    {
        public PinDirection dir;
        public string name;
    }

    public struct VMR9AllocationInfo
    {
        public VMR9SurfaceAllocationFlags dwFlags;
        public int dwWidth;
        public int dwHeight;
        public int Format;
        public int Pool;
    }

    public struct VMR9AlphaBitmap
    {
        public VMR9AlphaBitmapFlags dwFlags;
        public IntPtr hdc;
        public DsRect rSrc;
        public NormalizedRect rDest;
        public float fAlpha;
        public int clrSrcKey;
        public VMRMixerPrefs dwFilterMode;
    }

    /// <summary>
    /// Empty in this stub, whereas DirectShowLib's VMR9PresentationInfo carries the frame's flags,
    /// surface, start and end times, aspect ratio and source and destination rectangles.
    /// </summary>
    public struct VMR9PresentationInfo
    {
    }
}
