namespace com.torrino.video
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DirectShowLib;
    using Microsoft.DirectX.Direct3D;
    using Vector3 = Microsoft.DirectX.Vector3;

    #endregion

    /// <summary>
    /// This is the class that handles capture from a vcr, webcam or similar
    /// </summary>
    internal class DirectShowCapture
    {
        /// <summary>This class will handle all the details of supplying our video with enough surfaces.</summary>
        private Allocator _allocator;
        /// <summary>This interface will let us capture to a file easily.</summary>
        private ICaptureGraphBuilder2 _captureGraphBuilder;
        /// <summary>Holds our crossbar...</summary>
        private IBaseFilter _crossbar;
        /// <summary>This interface will let us set the number of streams for the filter and set the rendering mode.</summary>
        private IVMRFilterConfig9 _filterConfig;
        /// <summary>The main filter graph interface. This is used to create and control the Filter Graph.</summary>
        private IGraphBuilder _graphBuilder;
        /// <summary>Type used to access some properties of our filter graph, such as play, or stop...</summary>
        private IMediaControl _mediaControl;
        /// <summary>Our video compressor</summary>
        private IBaseFilter _theCompressor;
        /// <summary>The main, and only video source filter.</summary>
        private IBaseFilter _theDevice;
        /// <summary>Holds our TV tuner</summary>
        private IAMTVTuner _tuner;
        /// <summary>For flipping the image...</summary>
        private IAMVideoControl _videoControl;
        /// <summary>This interface will let us manipulate with the mixer.</summary>
        private IVMRMixerControl9 _videoMixerCtrl;
        /// <summary>The video mixing renderer.</summary>
        private IBaseFilter _vmr9;
        /// <summary>This interface will let us supply our allocator to the filter.</summary>
        private IVMRSurfaceAllocatorNotify9 _vmrSurfAllocNotify;

        /// <summary>
        /// Shows the standard OLE property sheet for the given object. DisplayPropertyPage passes
        /// it the page CLSIDs from ISpecifyPropertyPages.GetPages, and the call blocks until the
        /// sheet is closed.
        /// </summary>
        [DllImport("olepro32.dll")]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption,
                    int cObjects, [MarshalAs(UnmanagedType.Interface)] ref object ppUnk, int cPages, IntPtr lpPageClsId,
                    int lcid, int dwReserved, IntPtr lpvReserved);

        /// <summary>
        /// Drives the fade-in: Draw uses FadeIn as the sprite alpha and calls Update once for each
        /// frame it draws.
        /// </summary>
        private readonly AlphaChannel _alpha = new AlphaChannel();
        private string _videoCompressor = "";
        private string _videoInput = "";

        public DirectShowCapture()
        {
        }

        /// <summary>
        /// The input filter is set before InitGraph because InitGraph builds nothing when no device
        /// filter was created. With an empty output file name the graph only previews.
        /// </summary>
        public DirectShowCapture(VisualObject v, ref Device device, int crossfade, string videoFilter)
        {
            VideoInputFilter = videoFilter;
            InitGraph("", ref device, crossfade);
        }

        public string VideoInputFilter
        {
            get { return _videoInput; }
            // Releases the previous device before binding the new one. If the name matches no
            // device, CreateFilter yields null, so a later InitGraph returns without building a
            // graph.
            set
            {
                if (_theDevice != null)
                {
                    Marshal.ReleaseComObject(_theDevice);                    

                    _theDevice = null;
                }
                _videoInput = value;
                _theDevice = CreateFilter(FilterCategory.VideoInputDevice, _videoInput);
            }
        }

        public string VideoCompressorFilter
        {
            get { return _videoCompressor; }
            // Releases the previous compressor before binding the new one. A null compressor is
            // not added to the graph, and the capture stream then goes to the file without
            // compression.
            set
            {

                if (_theCompressor != null)
                {
                    Marshal.ReleaseComObject(_theCompressor);

                    _theCompressor = null;
                }
                _videoCompressor = value;
                _theCompressor = CreateFilter(FilterCategory.VideoCompressorCategory, _videoCompressor);
            }
        }

        /// <summary>
        /// Draws the newest video frame that the allocator has put in its texture. Nothing is drawn
        /// until InitGraph has created the sprite and the allocator holds a texture. desRectangle
        /// is the area taken from the texture, not a screen rectangle.
        /// </summary>
        public void Draw(Rectangle desRectangle, Point rotationCentre, float angle, Point position, Color color)
        {
            try
            {
                if (_imageSprite == null || _allocator.Texture == null)
                    return;

                _imageSprite.Begin(SpriteFlags.AlphaBlend);
                _imageSprite.Draw(_allocator.Texture, // source texture
                                 desRectangle, // source area
                                 new Vector3(), // center
                                 new Vector3(position.X, position.Y, 0.0f), // position rel. to dest
                                 Color.FromArgb(_alpha.FadeIn, 255, 255, 255).ToArgb() // color to draw with
                                 );
                _alpha.Update();

                _imageSprite.End();
            }
            catch (Exception f)
            {
                // Drawing errors are logged rather than thrown so the render loop keeps running.
                com.torrino.common.LogWriter.WriteLine(f.Message, com.torrino.common.LogMode.Error, com.torrino.common.SourceThread.MediaPlayer);
            }
        }

        #region ctrl initialisation

        public void VideoInputFilters(ComboBox box)
        {
            box.Items.Clear();
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
            {
                box.Items.Add(device.Name);
            }
            // "<None>" goes last here but first in the compressor list. Unless a device has that
            // exact name, CreateFilter returns null for it.
            box.Items.Add("<None>");
        }

        public void VideoCompressorFilters(ComboBox box)
        {
            box.Items.Add("<None>");
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
            {
                box.Items.Add(device.Name);
            }
            // Selects the first entry, which is always "<None>".
            if (box.Items.Count > 0) box.SelectedIndex = 0;
            if (box.Items.Count > 0) box.SelectedIndex = 0;
        }
        #endregion

        /// <summary>
        /// Does nothing before InitGraph or after an earlier stop, when _mediaControl is null.
        /// _mediaControl is the graph builder seen through another interface, so Stop has to come
        /// before the graph is released.
        /// </summary>
        public void StopRecord()
        {
            if (_mediaControl == null)
                return;
            _mediaControl.Stop();
            _mediaControl = null;
            Marshal.ReleaseComObject(_graphBuilder);
            _graphBuilder = null;

            if (_tuner != null)
            {
                Marshal.ReleaseComObject(_tuner);

                _tuner = null;
            }

            if (_crossbar != null)
            {
                Marshal.ReleaseComObject(_crossbar);

                _crossbar = null;
            }
        }

        public void Record()
        {
            if (_mediaControl != null)
                _mediaControl.Run();
        }

        private Sprite _imageSprite;

        /// <summary>
        /// Builds the graph: the device source, an optional compressor, an AVI file branch only
        /// when outputfile is not empty, and a renderless VMR9 whose frames land in the allocator's
        /// texture for Draw. The fade is started here, before any frame arrives.
        /// </summary>
        public void InitGraph(string outputfile, ref Device device, int fadeInSeconds)
        {
            if (_theDevice == null)
                return;
            _imageSprite = new Sprite(device);

            _alpha.Begin(25, fadeInSeconds);
            _graphBuilder = (IGraphBuilder)new FilterGraph();
            _captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
            _mediaControl = (IMediaControl)_graphBuilder;

            // The capture graph builder has to be bound to this graph before FindInterface or
            // RenderStream will work on it.
            DsError.ThrowExceptionForHR(_captureGraphBuilder.SetFiltergraph(_graphBuilder));
            DsError.ThrowExceptionForHR(_graphBuilder.AddFilter(_theDevice, "source filter"));

            //add compressor if not null
            if (_theCompressor != null)
                DsError.ThrowExceptionForHR(_graphBuilder.AddFilter(_theCompressor, "compressor filter"));
            IBaseFilter muxer = null;
            IFileSinkFilter sink = null;
            if (outputfile != "")
            {
                // SetOutputFileName adds the AVI mux and file writer. RenderStream then connects
                // the capture pin through the compressor, or straight to the mux when the
                // compressor is null.
                DsError.ThrowExceptionForHR(_captureGraphBuilder.SetOutputFileName(MediaSubType.Avi, outputfile, out muxer,
                                                                                  out sink));
                DsError.ThrowExceptionForHR(_captureGraphBuilder.RenderStream(PinCategory.Capture,
                                                                             MediaType.Video, _theDevice, _theCompressor,
                                                                             muxer));
            }
            _vmr9 = (IBaseFilter)new VideoMixingRenderer9();

            _filterConfig = (IVMRFilterConfig9)_vmr9;
            // The rendering mode must be set before any VMR pin is connected. Setting a stream
            // count puts the VMR in mixing mode, which the mixer control used below requires.
            DsError.ThrowExceptionForHR(_filterConfig.SetRenderingMode(VMR9Mode.Renderless));
            DsError.ThrowExceptionForHR(_filterConfig.SetNumberOfStreams(1));

            //We can now create an allocator using our surface.
            _allocator = new Allocator(ref device);
            // The allocator is advised in both directions, so the VMR asks it for surfaces and it
            // can call back into the VMR.
            _vmrSurfAllocNotify = (IVMRSurfaceAllocatorNotify9)_vmr9;
            DsError.ThrowExceptionForHR(
                _vmrSurfAllocNotify.AdviseSurfaceAllocator(IntPtr.Zero, _allocator));
            DsError.ThrowExceptionForHR(_allocator.AdviseNotify(_vmrSurfAllocNotify));

            //Get the IVMRMixerControl9 interface from the graph
            _videoMixerCtrl = (IVMRMixerControl9)_vmr9;

            DsError.ThrowExceptionForHR(
            _videoMixerCtrl.SetMixingPrefs(VMR9MixerPrefs.BiLinearFiltering | VMR9MixerPrefs.NoDecimation | VMR9MixerPrefs.ARAdjustXorY | VMR9MixerPrefs.RenderTargetYUV));

            //Add the presenter to the graph
            DsError.ThrowExceptionForHR(
                _graphBuilder.AddFilter(_vmr9, "Video Mixing Renderer 9"));


            //Render our video stream
            DsError.ThrowExceptionForHR(_captureGraphBuilder.RenderStream(PinCategory.Preview,
                                                                         MediaType.Video, _theDevice, null, null));

            #region crossbar and tuners
            // Retrieve the TV Tuner and cross-bar (if they are there)
            _tuner = null;
            _crossbar = null;
            object o;
            // A success HRESULT is zero or positive. The crossbar is looked for only when a tuner
            // was found, so a device with a crossbar but no tuner leaves _crossbar null.
            int hr = _captureGraphBuilder.FindInterface(null, null, _theDevice, typeof(IAMTVTuner).GUID, out o);
            if (hr >= 0)
            {
                _tuner = (IAMTVTuner)o;
                o = null;

                hr = _captureGraphBuilder.FindInterface(null, null, _theDevice, typeof(IAMCrossbar).GUID, out o);
                if (hr >= 0)
                {
                    _crossbar = (IBaseFilter)o;
                    o = null;
                }
            }
            #endregion

            #region flip image
            // Looked up independently of the tuner; ChangeChannel uses it for the vertical flip.
            hr = _captureGraphBuilder.FindInterface(null, null, _theDevice, typeof(IAMVideoControl).GUID, out o);
            if (hr >= 0)
            {
                _videoControl = (IAMVideoControl)o;
                o = null;
            }
            #endregion

            IPin preview = null;
            _captureGraphBuilder.FindPin(o, PinDirection.Output, PinCategory.Preview, MediaType.Video, false, 0, out preview);
            if (preview != null)
                _graphBuilder.Render(preview);

            // The graph keeps its own references to these filters, so the local ones can be
            // released.
            if (muxer != null)
                Marshal.ReleaseComObject(muxer);
            if (sink != null)
                Marshal.ReleaseComObject(sink);
        }

        /// <summary>
        /// Binds the first device in the category whose friendly name equals friendlyname
        /// (case-sensitive). Returns null when none matches, including for "" and "&lt;None&gt;".
        /// </summary>
        private IBaseFilter CreateFilter(Guid category, string friendlyname)
        {
            // Create the filter
            object source = null;
            Guid iid = typeof(IBaseFilter).GUID;
            foreach (DsDevice device in DsDevice.GetDevicesOfCat(category))
            {
                if (device.Name.CompareTo(friendlyname) == 0)
                {
                    device.Mon.BindToObject(null, null, ref iid, out source);
                    break;
                }
            }

            return (IBaseFilter)source;
        }

        #region post launch settings
        /// <summary>
        /// Prefers the filter's property pages, falls back to the VfW configuration dialog, and
        /// otherwise shows a message. The frame is modal, so this returns only after the user
        /// closes it.
        /// </summary>
        private void DisplayPropertyPage(IBaseFilter dev, Form parentForm)
        {
            // Get the ISpecifyPropertyPages for the filter
            var pProp = dev as ISpecifyPropertyPages;

            if (pProp == null)
            {
                // If the filter doesn't implement ISpecifyPropertyPages, try displaying IAMVfwCompressDialogs instead!
                var pDlg = dev as IAMVfwCompressDialogs;
                if (pDlg != null)
                {
                    int hr = pDlg.ShowDialog(VfwCompressDialogs.Config, IntPtr.Zero);
                    DsError.ThrowExceptionForHR(hr);
                    return;
                }
                // Nothing found, just return
                MessageBox.Show("Item has no property page", "No Property Page", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Get the name of the filter from the FilterInfo struct
            FilterInfo filterInfo;
            // When the filter sits in a graph, QueryFilterInfo adds a reference to pGraph, and it
            // is released below.
            int hr1 = dev.QueryFilterInfo(out filterInfo);
            DsError.ThrowExceptionForHR(hr1);

            // Get the propertypages from the property bag
            DsCAUUID caGuid;
            int hr2 = pProp.GetPages(out caGuid);
            DsError.ThrowExceptionForHR(hr2);

            // Create and display the OlePropertyFrame
            object oDevice = dev;
            int hr3 = OleCreatePropertyFrame(parentForm.Handle, 0, 0, filterInfo.achName, 1, ref oDevice, caGuid.cElems, caGuid.pElems, 0, 0, IntPtr.Zero);
            DsError.ThrowExceptionForHR(hr3);

            // Release COM objects
            Marshal.ReleaseComObject(oDevice);
            if (filterInfo.pGraph != null)
            {
                Marshal.ReleaseComObject(filterInfo.pGraph);
            }

            // GetPages allocates the CLSID array with CoTaskMemAlloc, so the caller frees it.
            Marshal.FreeCoTaskMem(caGuid.pElems);
        }

        /// <summary>Changes current channel</summary>
        public void ChangeChannel(int channel)
        {
            // Without a tuner, a channel change does nothing.
            if (_tuner == null)
                return;
            int hr;

            // Set the tuner to the TV Tuner (not cable) for US channels.
            // Use TunerInputCable instead for cable channels.
            hr = _tuner.put_InputType(0, TunerInputType.Antenna);
            DsError.ThrowExceptionForHR(hr);

            // Set the channel to the one selected in the dialog.
            hr = _tuner.put_Channel(channel, 0, 0);
            DsError.ThrowExceptionForHR(hr);

            // Applies the vertical flip to the first capture pin after every channel change.
            if (_videoControl != null)
            {
                IPin pPin = DsFindPin.ByCategory(_theDevice, PinCategory.Capture, 0);
                _videoControl.SetMode(pPin, VideoControlFlags.FlipVertical);
            }

        }

        public void DisplayVideoFilter(Form parentForm)
        {
            DisplayPropertyPage(_theDevice, parentForm);
        }

        public void DisplayVideoCompressor(Form parentForm)
        {
            DisplayPropertyPage(_theCompressor, parentForm);
        }

        public void DisplayCrossBarFilter(Form parentForm)
        {
            if (_mediaControl == null)
                return;
            // The graph is paused while the modal sheet is open and run again once it closes.
            _mediaControl.Pause();
            DisplayPropertyPage(_crossbar, parentForm);
            _mediaControl.Run();
        }
        #endregion

        public void Start(string outfile, int channel, Device device)
        {

        }

        public void Stop()
        {
            // Same teardown as StopRecord.
            StopRecord();
        }

        public void DisplayTunerFilter(Form parentForm)
        {
            if (_mediaControl == null)
                return;
            _mediaControl.Pause();
            var f = (IBaseFilter)_tuner;
            DisplayPropertyPage(f, parentForm);
            _mediaControl.Run();
        }
    }
}
