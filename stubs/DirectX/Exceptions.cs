// Stand-in for Managed DirectX (Microsoft.DirectX, Microsoft.DirectX.Direct3D): the exceptions the player catches.
namespace Microsoft.DirectX
{
    using System;

    public class DirectXException : Exception
    {
        public int ErrorCode { get; set; }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public class DeviceLostException : DirectXException
    {
    }

    public class DeviceNotResetException : DirectXException
    {
    }
}
