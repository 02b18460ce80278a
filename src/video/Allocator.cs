/*
 * Lets DirectShow's VMR9 render video into a Direct3D texture on the application's device, acting
 * as its surface allocator and image presenter. AdviseNotify stores the VMR's notify interface and
 * hands it the device. InitializeDevice then runs on format negotiation and builds one of two
 * layouts. One is an offscreen surface in the video format plus a display-format render-target
 * texture (the copy path). The other is only the texture, which the VMR draws into directly.
 * GetSurface gives the VMR the single native surface pointer, PresentImage performs the per-frame
 * copy when needed, and Texture exposes the result; lock(this) serialises these, while
 * TerminateDevice and Dispose free everything through DeleteSurfaces.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using DirectShowLib;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using com.torrino.common;

namespace com.torrino.video
{
    /// <summary>
    /// Exposed to COM with no generated class interface, so the VMR reaches the object only through
    /// the allocator and presenter interfaces it implements.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Allocator : IVMRSurfaceAllocator9, IVMRImagePresenter9, IDisposable
    {
        #region Error codes
        /// <summary>
        /// General failure HRESULT, returned for a surface index out of range, for unexpected
        /// exceptions in InitializeDevice, GetSurface and PresentImage, and for a missing device in
        /// StartPresenting.
        /// </summary>
        private const int EFail = -2147467259;
        /// <summary>
        /// Returned from InitializeDevice when the requested pool is out of range or the video
        /// format cannot be converted to the display format.
        /// </summary>
        private const int D3DErrInvalidcall = -2005530516;
        /// <summary>
        /// Argument given to GetObjectByValue to get the native pointer behind a managed device or
        /// surface, which is what the VMR receives over COM.
        /// </summary>
        private const int DxMagicNumber = -759872593;
        #endregion

        #region Member variables
#pragma warning disable 414
        /// <summary>
        /// Application-supplied device; the texture and every surface are created on it, and a null
        /// value makes StartPresenting fail.
        /// </summary>
        private Device _device;
        /// <summary>
        /// Default adapter, used for its monitor handle and for its current display mode format,
        /// which becomes the texture format.
        /// </summary>
        private AdapterInformation _adapterInfo;
        /// <summary>
        /// Offscreen surface the VMR renders into on the copy path; null on the direct path.
        /// </summary>
        private Surface _videoSurface;
        /// <summary>
        /// Level 0 of Texture: the copy target on the copy path, or the surface the VMR renders
        /// into itself on the direct path.
        /// </summary>
        private Surface _privateSurface;
        /// <summary>
        /// Set by InitializeDevice; tells PresentImage whether _videoSurface must be copied into
        /// _privateSurface each frame.
        /// </summary>
        private bool _needCopy;

        /// <summary>
        /// Destination size from VideoDestinationSize; PresentImage replaces it with VideoSize
        /// while either dimension is zero.
        /// </summary>
        private Size _videodest;

        /// <summary>
        /// Set by AdviseNotify and used by InitializeDevice, so AdviseNotify has to come first or
        /// the device hand-off there throws and is only logged.
        /// </summary>
        private IVMRSurfaceAllocatorNotify9 _vmrSurfaceAllocatorNotify;
        /// <summary>
        /// Guards Dispose(bool) so surfaces and references are cleared a single time.
        /// </summary>
        private bool _disposed;
        #endregion

        #region Managed Code
        #region Construction & Destruction

        /// <summary>
        /// Keeps the caller's device and the default adapter; a failure is logged and leaves the
        /// fields unset.
        /// </summary>
        public Allocator(ref Device dev)
        {
            try
            {
                _adapterInfo = Manager.Adapters.Default;
                _device = dev;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Leaves _device null, so StartPresenting returns EFail.
        /// </summary>
        public Allocator()
        {
        }

        /// <summary>
        /// Finalizer path for when Dispose was not called; exceptions are logged because one
        /// escaping a finalizer would end the process.
        /// </summary>
        ~Allocator()
        {
            try
            {
                Dispose(false);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.ToString(), LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Render-target texture holding the video after PresentImage; InitializeDevice replaces it
        /// and DeleteSurfaces disposes and nulls it.
        /// </summary>
        public Texture Texture { get; set; }

        /// <summary>
        /// Returns the texture dimensions
        /// </summary>
        public Size TextureSize { get; private set; }

        /// <summary>
        /// Returns the video dimensions
        /// </summary>
        public Size VideoSize { get; private set; }

        /// <summary>
        /// Sets the destination size (final rendering size)
        /// </summary>
        public Size VideoDestinationSize
        {
            set { _videodest = value; }
        }

        /// <summary>
        /// Runs the same cleanup as the finalizer and then suppresses it; later calls do nothing
        /// more because of _disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(false);
                GC.SuppressFinalize(this);
                GC.Collect();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Each resource gets its own try so one failing Dispose does not leave the rest alive; the
        /// texture goes before its level-0 surface, and the native reference in _unmanagedSurface
        /// is released last.
        /// </summary>
        public void DeleteSurfaces()
        {
            try
            {
                if (Texture != null)
                {
                    Texture.Dispose();
                    Texture = null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }

            try
            {
                if (_privateSurface != null)
                {
                    _privateSurface.Dispose();
                    _privateSurface = null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }

            try
            {
                if (_videoSurface != null)
                {
                    _videoSurface.Dispose();
                    _videoSurface = null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }

            try
            {
                // _unmanagedSurface came from _videoSurface or _privateSurface, depending on the
                // path InitializeDevice took.
                if (_unmanagedSurface != IntPtr.Zero)
                {
                    Marshal.Release(_unmanagedSurface);
                    _unmanagedSurface = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }

        /// <summary>
        /// Turns a format code into text for the console log: values below 100 print as decimal
        /// numbers, larger ones as four ASCII characters taken low byte first, e.g. 0x44434241
        /// gives bytes 41, 42, 43, 44 and so "ABCD"; errors give an empty string.
        /// </summary>
        private string FourCcToStr(int fcc)
        {
            try
            {
                var cc = new byte[4];
                if (fcc < 100)
                {
                    return fcc.ToString();
                }

                for (int i = 0; i < 4; i++)
                {
                    cc[i] = (byte)(fcc & 0xff);
                    fcc >>= 8;
                }

                return Encoding.ASCII.GetString(cc);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                return "";
            }
        }

        #endregion

        /// <summary>
        /// Both callers pass false and the flag is not read; cleanup frees surfaces and drops the
        /// device, adapter and notify references either way.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    DeleteSurfaces();
                    _device = null;
                    _adapterInfo = null;
                    this._vmrSurfaceAllocatorNotify = null;
                    _disposed = true;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
            }
        }
        #endregion

        /// <summary>
        /// Native surface pointer handed out by GetSurface; it follows the surface it was taken
        /// from and is released in DeleteSurfaces.
        /// </summary>
        private IntPtr _unmanagedSurface = IntPtr.Zero;

        #region IVMRSurfaceAllocatorEx9 Members

        // This method is called when the video renderer creates its allocator and negotiates media type.
        public int InitializeDevice(IntPtr dwUserId, ref VMR9AllocationInfo lpAllocInfo, ref int lpNumBuffers)
        {
            // The lock keeps GetSurface and PresentImage from using surfaces while they are being
            // replaced here.
            lock (this)
            {
                Console.WriteLine("{0}x{1} : {2} / {3} / 0x{4:x}", lpAllocInfo.dwWidth, lpAllocInfo.dwHeight, FourCcToStr((int)lpAllocInfo.Format), lpAllocInfo.Pool, lpAllocInfo.dwFlags);
                try
                {
                    // Fail if devices do not support a render target
                    if (((int)lpAllocInfo.Pool < 0) || ((int)lpAllocInfo.Pool > 3))
                    {
                        // Pool values outside 0 to 3 are rejected before anything is created.
                        return D3DErrInvalidcall;
                    }
                    // Check D3DFormat is valid
                    if ((int)lpAllocInfo.Format > 0x30323449)
                    {
                        // Only formats numerically above 0x30323449 are checked: they will be
                        // stretched into a display-format texture, so the device must support that
                        // conversion.
                        if (
                            !Manager.CheckDeviceFormatConversion(_device.CreationParameters.AdapterOrdinal,
                                                                 _device.CreationParameters.DeviceType,
                                                                 (Format)lpAllocInfo.Format,
                                                                 _adapterInfo.CurrentDisplayMode.Format))
                        {
                            return D3DErrInvalidcall;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed or throwing check is only logged; allocation still goes ahead.
                    LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }

                // Tell the VMR9 about our DX Device
                try
                {
                    // Get device pointer
                    IntPtr pDev = _device.GetObjectByValue(DxMagicNumber);
                    // Monitor of the adapter the device was created on, passed with the device
                    // pointer so the VMR renders on that same device.
                    IntPtr adapter = Manager.GetAdapterMonitor(_adapterInfo.Adapter);
                    LogWriter.WriteLine("Allocator.InitializeDevice() SetD3DDevice " + pDev + " " + adapter, LogMode.Verbose, SourceThread.MediaPlayer); 
                    // ThrowExceptionForHR turns a failing HRESULT into an exception that the catch
                    // only logs, so a failed hand-off does not stop allocation.
                    DsError.ThrowExceptionForHR(_vmrSurfaceAllocatorNotify.SetD3DDevice(pDev, adapter));
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                }

                // Texture and video sizes are equal, both taken straight from the negotiated width
                // and height.
                VideoSize = new Size(lpAllocInfo.dwWidth, lpAllocInfo.dwHeight);
                TextureSize = new Size(lpAllocInfo.dwWidth, lpAllocInfo.dwHeight);
                
                // Old surfaces are freed first so that a repeated negotiation replaces the
                // previous texture and surfaces instead of adding to them.
                try
                {
                    // First delete any old stuff
                    DeleteSurfaces();
                    // Large format codes take the copy path, in which PresentImage converts the
                    // VMR's offscreen surface into the display-format texture; other formats are
                    // rendered straight into the texture.
                    if ((int)lpAllocInfo.Format > 0x30323449)
                    {
                        lpAllocInfo.dwFlags |= VMR9SurfaceAllocationFlags.TextureSurface;
                        // DirectShow renders to this surface in the video format; it is copied to the texture in PresentImage
                        _videoSurface = _device.CreateOffscreenPlainSurface(lpAllocInfo.dwWidth, lpAllocInfo.dwHeight, (Format)lpAllocInfo.Format,
                                                              (Pool)lpAllocInfo.Pool);
                        // Needed for COM interop purposes
                        _unmanagedSurface = _videoSurface.GetObjectByValue(DxMagicNumber);
                        // Create our Texture
                        Texture = new Texture(_device, lpAllocInfo.dwWidth, lpAllocInfo.dwHeight, 1, Usage.RenderTarget, _adapterInfo.CurrentDisplayMode.Format, Pool.Default);
                        // We usually only ever need level zero which represents top level
                        _privateSurface = Texture.GetSurfaceLevel(0);
                        // Below flag needed to optimise code and allow us to copy above surface to below one
                        _needCopy = true;
                    }
                    else
                    {
                        // Direct path: the VMR gets level 0 of the texture itself, so PresentImage
                        // has nothing to copy.
                        lpAllocInfo.dwFlags |= (VMR9SurfaceAllocationFlags)4;
                        // Create our Texture
                        Texture = new Texture(_device, lpAllocInfo.dwWidth, lpAllocInfo.dwHeight, 1, Usage.RenderTarget, _adapterInfo.CurrentDisplayMode.Format, Pool.Default);
                        // We usually only ever need level zero which represents top level
                        _privateSurface = Texture.GetSurfaceLevel(0);
                        // Needed for COM interop purposes
                        _unmanagedSurface = _privateSurface.GetObjectByValue(DxMagicNumber);
                        _needCopy = false;
                    }
                    // We need only one buffer, as we only ever show one buffer at onces
                    lpNumBuffers = 1;
                    // Success; the VMR reads the changed dwFlags and buffer count back through the
                    // ref parameters.
                    return 0;
                }
                catch (DirectXException de)
                {
                    LogWriter.WriteLine(de.Message, LogMode.Error, SourceThread.MediaPlayer);
                    // If D3d failed catch the DirectX errors and pass back info
                    return de.ErrorCode;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                    return EFail;
                }
            }
        }

        // Release surfaces.
        public int TerminateDevice(IntPtr dwId)
        {
            // Called when the VMR is done with the surfaces; the device stays with the
            // application.
            DeleteSurfaces();
            return 0;
        }

        // Get back one of the surfaces we told the VMR to use
        public int GetSurface(IntPtr dwUserId, int surfaceIndex, int surfaceFlags, out IntPtr lplpSurface)
        {
            try
            {
                // There can only ever by ONE surface as we say in Init
                lplpSurface = IntPtr.Zero;
                // Index 1 or above returns EFail with a zero pointer, since InitializeDevice
                // reports one buffer.
                if (surfaceIndex >= 1)
                {
                    return EFail;
                }

                lock (this)
                {
                    lplpSurface = _unmanagedSurface;
                    // The VMR gets its own COM reference, so the one held in _unmanagedSurface
                    // stays valid until DeleteSurfaces releases it.
                    Marshal.AddRef(lplpSurface);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                lplpSurface = IntPtr.Zero;
                return EFail;
            }
        }

        // From IVMRSurfaceAllocatorNotify9
        public int AdviseNotify(IVMRSurfaceAllocatorNotify9 lpIvmrSurfAllocNotify)
        {
            try
            {
                lock (this)
                {
                    // Stored first because InitializeDevice later calls SetD3DDevice through it
                    // again.
                    _vmrSurfaceAllocatorNotify = lpIvmrSurfAllocNotify;

                    // Get device pointer
                    IntPtr pDev = _device.GetObjectByValue(DxMagicNumber);
                    // Takes the default adapter directly, the same adapter the constructor stored
                    // in _adapterInfo.
                    IntPtr adapter = Manager.GetAdapterMonitor(Manager.Adapters.Default.Adapter);
                    LogWriter.WriteLine("Allocator.AdviseNotify() SetD3DDevice " + pDev + " " + adapter, LogMode.Verbose, SourceThread.MediaPlayer); 
                    return _vmrSurfaceAllocatorNotify.SetD3DDevice(pDev, adapter);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                // Exceptions are logged and reported to the VMR as success.
                return 0;
            }
        }
        #endregion

        #region IVMRImagePresenter9 Members

        // This method is called when the graph is about to start.
        public int StartPresenting(IntPtr dwUserId)
        {
            lock (this)
            {
                // If the device is null it is probably being destroyed
                if (_device == null)
                {
                    // Refuses to start when _device is null, as after Dispose or the parameterless
                    // constructor.
                    return EFail;
                }
                return 0;
            }
        }

        // This method is called when the graph has actually stopped.
        public int StopPresenting(IntPtr dwUserId)
        {
            // Surfaces are kept; they are freed only by TerminateDevice or Dispose.
            return 0;
        }

        // This method is called when the VMR is ready to present an image.  
        // The task here is to copy the VMR image to our texture/surface.
        public int PresentImage(IntPtr dwUserId, ref VMR9PresentationInfo lpPresInfo)
        {
            lock (this)
            {
                try
                {
                    // A zero width or height means no destination was set, so the video size is
                    // used.
                    if (_videodest.Width == 0 || _videodest.Height == 0)
                    {
                        _videodest = VideoSize;
                    }

                    // Both rectangles are the full video size from the origin, e.g. 720x576 into
                    // 720x576, so the copy is 1:1 and only converts the format; on the direct path
                    // the VMR has already drawn into the texture.
                    if (_needCopy)
                    {
                        // Copy from source rect to destination rect
                        _device.StretchRectangle(_videoSurface, new Rectangle(Point.Empty, VideoSize), _privateSurface,
                                                 new Rectangle(Point.Empty, VideoSize), TextureFilter.None);
                    }
                }
                catch (DirectXException de)
                {
                    LogWriter.WriteLine(de.Message, LogMode.Error, SourceThread.MediaPlayer);
                    // If D3d failed catch the DirectX errors and pass back info
                    return de.ErrorCode;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLine(ex.Message, LogMode.Error, SourceThread.MediaPlayer);
                    return EFail;
                }
                return 0;
            }
        }
        #endregion
    }
}
