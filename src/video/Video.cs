/*
 * Declares display change results and the display designer's two modes.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
namespace com.torrino.video
{
    /// <summary>
    /// Successful is 0 and Restart is 1; every failure is negative, from -1 to -6.
    /// </summary>
    internal enum DisplayChangeResult
    {
        BadDualView = -6,
        BadParam = -5,
        BadFlags = -4,
        NotUpdated = -3,
        BadMode = -2,
        Failed = -1,
        Successful = 0,
        Restart = 1
    }

    public enum DisplayDesignerMode
    {
        Player,
        Manager
    }

 
}
