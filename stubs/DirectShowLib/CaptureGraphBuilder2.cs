// Stand-in for DirectShowLib (the DirectShow media graph): the capture graph builder. The stand-in has no capture
// devices, multiplexers or file writers, so everything past binding the graph fails as DirectShow does when the
// interface or pin asked for is not there.
namespace DirectShowLib
{
    using System;

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        public int SetFiltergraph(IGraphBuilder pfg)
        {
            return pfg == null ? FilterGraph.EPointer : 0;
        }

        public int SetOutputFileName(Guid pType, string lpstrFile, out IBaseFilter ppbf, out IFileSinkFilter ppSink)
        {
            ppbf = null;
            ppSink = null;
            return FilterGraph.ENotImpl;
        }

        public int FindInterface(Guid? pCategory, Guid? pType, IBaseFilter pbf, Guid riid, out object ppint)
        {
            ppint = null;
            return FilterGraph.ENoInterface;
        }

        public int RenderStream(Guid? pCategory, Guid? pType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            return FilterGraph.ENotImpl;
        }

        public int FindPin(object pSource, PinDirection pindir, Guid? pCategory, Guid? pType, bool fUnconnected, int zeroBasedIndex, out IPin ppPin)
        {
            ppPin = null;
            return FilterGraph.EFail;
        }
    }
}
