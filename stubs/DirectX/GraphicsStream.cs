// Stand-in for Managed DirectX (Microsoft.DirectX): the stream D3DX hands image data back in.
namespace Microsoft.DirectX
{
    using System.IO;

    public class GraphicsStream : MemoryStream
    {
    }
}
