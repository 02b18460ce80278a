/*
 * Runs one output channel: it shows a display form on its own STA thread and, depending on the
 * output mode, either drives a Direct3D render loop on a second thread or hands the window to
 * external players. Four players sit in two A/B pairs (video decks and audio decks); Play flips
 * the active deck for each new item so one deck starts while the other fades down. In DirectX
 * mode, RenderProcess switches between rebuilding the device, recovering a lost device and drawing
 * a frame, steered by the shared flags _graphicsDeviceReset, _deviceLost, _exitThread and
 * _playRenderer. Init must run before Play, because it creates the form and, outside DirectX mode,
 * the players. Dispose releases each resource in its own try block, so one failure does not stop
 * the rest.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using com.torrino.common;
using com.torrino.config;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.utilities;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using Application = System.Windows.Forms.Application;
using Screen = System.Windows.Forms.Screen;
using Font = System.Drawing.Font;


namespace com.torrino.video
{
	/// <summary>
	/// Dispose() forwards to Dispose(true), which also aborts the render thread; Exit only asks the
	/// loop to stop.
	/// </summary>
	public class PlaybackEngine : IDisposable
	{
		#region "Global Variables"
		/// <summary>
		/// Created by InitializeGraphics on the render thread and passed by ref to scenes, images,
		/// sprites and players, so that everything draws on the same device.
		/// </summary>
		private Device _graphicsDevice;
		private PresentParameters _graphicsParams;
		/// <summary>
		/// Set by the render path, DrawVideoSprite, DisplayShowDialog and Exit; RenderProcess
		/// reacts by releasing device resources and calling RecoverDevice. Cleared by a successful
		/// recovery or initialisation.
		/// </summary>
		private bool _deviceLost;
		/// <summary>
		/// Starts true so the first RenderProcess pass builds the device; Init's DirectX branch
		/// spins until the render thread clears it, and failures elsewhere set it again to force a
		/// full rebuild.
		/// </summary>
		private bool _graphicsDeviceReset = true;
		/// <summary>
		/// Render target 0 taken from the device after creation; RenderEnvironment binds it again
		/// at the start of each frame.
		/// </summary>
		private Surface _renderTarget0;
		/// <summary>
		/// Pixel size of the area this channel covers: 800x600 until FindDisplayTarget or custom
		/// settings replace it. CheckScreenConfiguration compares it with the live screen, and the
		/// video-wall split divides it into tiles.
		/// </summary>
		private Size _masterDisplaySize = new Size(800, 600);
		private readonly VertexBuffer _renderVertexBuffer;
		/// <summary>
		/// Debug overlay in an 11pt font, drawn only when GLOBAL.MODE_DEBUG_VIDEO is set.
		/// </summary>
		private Direct3DxTicker2 _debugText;
		/// <summary>
		/// Screen-number overlay in a 256pt font, drawn only when GLOBAL.MODE_DEBUG_VIDEO_IDENTITY
		/// is set.
		/// </summary>
		private Direct3DxTicker2 _screenIdentityText;
		/// <summary>
		/// Loop condition for RenderProcess; set by Exit and when the display thread ends with an
		/// error.
		/// </summary>
		private bool _exitThread;
		/// <summary>
		/// Scene drawn every frame; its Scene name is compared with _currentVisualScene to decide
		/// when to reload.
		/// </summary>
		private VisualScene _currentScene;
		private VisualScenes _sceneCollection;
		/// <summary>
		/// Deck whose video RenderEnvironment fades in. It is copied from _videoPlayerDeck only
		/// when a video item starts, so audio-only items leave it unchanged.
		/// </summary>
		private PlayerDeck _currentVideoDeck = PlayerDeck.PlayerB;
		/// <summary>
		/// Starting both decks at PlayerB means the first toggle in Play sends the first item of
		/// each kind to deck A.
		/// </summary>
		private PlayerDeck _audioPlayerDeck = PlayerDeck.PlayerB;
		private PlayerDeck _videoPlayerDeck = PlayerDeck.PlayerB;
		private DirectXImage _dxImageLoading;
		private DirectXImage _dxImageDefault;
		/// <summary>
		/// DateTime tick deadline up to which the loading image covers the frame;
		/// InitializeGraphics sets it 15 seconds ahead.
		/// </summary>
		private long _loadingTime;
		private long _takeScreenShot;
		/// <summary>
		/// Environment.TickCount value (milliseconds) after which the incoming video deck starts
		/// drawing; Play sets it 500 ms ahead when a crossfade is requested.
		/// </summary>
		private long _startVideoTimeTicks;
		/// <summary>
		/// Stays false until RenderEnvironment sees TickCount pass _startVideoTimeTicks. While
		/// false, the incoming deck is not drawn and the fade does not advance.
		/// </summary>
		private bool _startTransition;
		/// <summary>
		/// Video decks A and B; with the Vlc mode they are VLC wrappers, otherwise
		/// DirectXAudioVideo2.
		/// </summary>
		private IVideoMediaPlayer _directXAudioVideoA;
		private IVideoMediaPlayer _directXAudioVideoB;
		/// <summary>
		/// Audio decks A and B; depending on the mode these are DirectShow, Bass or ASIO wrappers.
		/// </summary>
		private IVideoMediaPlayer _directXAudioPlayerA;
		private IVideoMediaPlayer _directXAudioPlayerB;
		private bool _maintainAspectRatio;
		private CalculateFrameRate _frameRate;
		/// <summary>
		/// One sprite per video deck; a null sprite makes RenderEnvironment request a full device
		/// rebuild.
		/// </summary>
		private Sprite _spriteVideoA;
		private Sprite _spriteVideoB;
		private Thread _renderThread;
		private Thread _captureScreenThread;
		/// <summary>
		/// Gates all drawing in RenderEnvironment. Init's finally sets it true even when
		/// initialisation failed; Pause clears it and Play() sets it again.
		/// </summary>
		private bool _playRenderer;
		private PlayerSettings _playerOptions;
		/// <summary>
		/// When PreviewVideo is on, each frame is also presented to this window; it is reset to
		/// zero if that Present throws.
		/// </summary>
		private IntPtr _ptrPreviewWindow = IntPtr.Zero;
		/// <summary>
		/// Path of the requested scene. The render loop reloads whenever it differs, ignoring case,
		/// from _currentScene.Scene; ChangeLayout, the form's layout event and the preview check
		/// write it.
		/// </summary>
		private string _currentVisualScene = "";
		private bool _displayDefaultVisualFlag;
		/// <summary>
		/// Fade state for the video crossfade; its FadeIn value is the alpha of the incoming deck
		/// and of the default image.
		/// </summary>
		private readonly AlphaChannel _alphaChannelVideo = new AlphaChannel();
		/// <summary>
		/// Created and owned by the display thread inside DisplayShowDialog; null until that thread
		/// has constructed it.
		/// </summary>
		private PlaybackDisplay _gdiDisplayForm;
		/// <summary>
		/// Last item whose computed media type stayed Music; its duration sets the OSD timings and
		/// its file name appears in the debug overlay.
		/// </summary>
		private PlayItem _currentMediaItem = new PlayItem();
		private Thread _displayShowDialogThread;
		private bool _playbackEngineDisposed;
		/// <summary>
		/// True while an advert with audio plays; it suppresses the logo and now/next OSD layers.
		/// </summary>
		private bool _isAdvertPlaying;
		/// <summary>
		/// Surface read by CaptureScreenShot, which disposes and clears it after every attempt.
		/// </summary>
		private Surface _graphicsBackBuffer;

		/// <summary>
		/// Throttles the check for a preview scene file in RenderEnvironment so the disk is probed
		/// per timer interval, not per frame.
		/// </summary>
		private readonly ElapsedIntervalTimer _previewCheckTimer = new ElapsedIntervalTimer(1000);

		private readonly Surface _surfaceToDraw;
		/// <summary>
		/// OSD timers; Play replaces all three for each non-advert item (the now/next ones only for
		/// items of at least 60 seconds).
		/// </summary>
		private ElapsedIntervalTimer _displayOsdTimer = new ElapsedIntervalTimer(5000);
		private ElapsedIntervalTimer _displayOsdNowPlaying = new ElapsedIntervalTimer(5000);
		private ElapsedIntervalTimer _displayOsdNextPlaying = new ElapsedIntervalTimer(5000);
		/// <summary>
		/// Provides the sound-card list passed to every player Play call; replaced when a player
		/// reports PlayerAudioRendererException.
		/// </summary>
		private DirectShowLib.Utils.DirectShowFilterBroker _dsBroker = new DirectShowLib.Utils.DirectShowFilterBroker();

		/// <summary>
		/// Display mode saved by ForceResolution before it changes the screen; DisplayShowDialog
		/// restores it when the form's thread ends.
		/// </summary>
		private DisplaySettings _currentDisplayMode;
		#endregion
		/// <summary>
		/// Builds the output for the chosen mode and blocks the calling thread on the display and
		/// render threads through polling loops. Any exception is logged and swallowed, leaving a
		/// partly built engine. Rendering is enabled in finally whatever happened.
		/// </summary>
		public void Init(int screenIndex, PlayerOutputMode outputMode, string initalScene)
		{
			try
			{
				// Only a missing collection is replaced, so calling Init again keeps scenes
				// already loaded.
				if (_sceneCollection == null)
				{
					_sceneCollection = new VisualScenes();
					_sceneCollection.MakeDefault();
				}

				switch (outputMode)
				{
					case PlayerOutputMode.DirectX:

						// A display thread from an earlier Init is aborted first, so a second call
						// replaces the window instead of opening another.
						_displayShowDialogThread?.Abort();
						// Changing the mode before FindDisplayTarget lets the screen bounds it
						// reads, and copies into settings, reflect the forced resolution that the
						// form will be created with.
						ForceResolution(_playerOptions.ForceResolution);
						FindDisplayTarget();
						// The form runs its message loop on this thread through Application.Run,
						// so it needs an STA apartment.
						_displayShowDialogThread = new Thread(DisplayShowDialog)
						{
							Name = @"DirectXDisplay " + screenIndex
						};
						_displayShowDialogThread.SetApartmentState(ApartmentState.STA);
						_displayShowDialogThread.Start();
						Thread.Sleep(0);

						_renderThread?.Abort();

						// DisplayShowDialog publishes VideoHandle after constructing the form;
						// everything below uses _gdiDisplayForm, so it must exist first.
						while (VideoHandle == IntPtr.Zero)
						{
							Thread.Sleep(100);
						}

						//Hide the Screen
						_gdiDisplayForm.ChangeLayout(Path.Combine(DLP.GeneralSettings.ScenePath, GLOBAL.FILE_SCENE_FULL_SCREEN), false, true);

						while (!Display.Initialized)
						{
							Thread.Sleep(100);
						}

						// Resizes the form to the configured geometry and waits until the form
						// reports the resize.
						AdjustVideoWindow(true);

						while (!Display.IsLoaded)
						{
							Thread.Sleep(100);
						}

						// The render thread starts only after the form has loaded, because
						// InitializeGraphics reads the form's VideoSize and Height and renders
						// into VideoHandle.
						_renderThread = new Thread(RenderProcess)
						{
							Priority = ThreadPriority.Normal,
							Name = @"DirectX " + screenIndex
						};
						_renderThread.SetApartmentState(ApartmentState.STA);
						_renderThread.Start();
						Thread.Sleep(0);
						// Waits until RenderProcess has created the device, so callers can Play as
						// soon as Init returns.
						while (_graphicsDeviceReset)
						{
							Thread.Sleep(50);
						}

						// Setting the requested scene now makes the next RenderEnvironment pass
						// load it, because the fresh scene's name differs.
						_currentVisualScene = initalScene;
						// Exit removes this handler; the handler runs CheckScreenConfiguration.
						SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
						break;

					// These modes start the display form but no render thread; the players receive
					// VideoHandle and VideoWindowSize when Play starts them.
					case PlayerOutputMode.Vmr9:
					case PlayerOutputMode.IVideo:
					case PlayerOutputMode.Vlc:

						_displayShowDialogThread?.Abort();
						ForceResolution(_playerOptions.ForceResolution);
						FindDisplayTarget();
						_displayShowDialogThread = new Thread(DisplayShowDialog)
						{
							Name = @"DirectXDisplay " + screenIndex
						};
						_displayShowDialogThread.SetApartmentState(ApartmentState.STA);
						_displayShowDialogThread.Start();
						Thread.Sleep(0);


						while (VideoHandle == IntPtr.Zero)
						{
							Thread.Sleep(100);
						}

						// Unlike the DirectX branch, this waits for the native handle to exist
						// before the load and resize waits.
						while (!Display.IsHandleCreated)
						{
							Thread.Sleep(100);
						}

						while (!Display.IsLoaded)
						{
							Thread.Sleep(100);
						}

						AdjustVideoWindow(true);

						// A given scene is loaded at once; otherwise the full-screen scene is
						// loaded.
						if (!string.IsNullOrEmpty(initalScene))
						{
							Display.ChangeLayout(initalScene, false, true);
						}
						else
						{
							//Hide the Screen
							_gdiDisplayForm.ChangeLayout(Path.Combine(DLP.GeneralSettings.ScenePath, GLOBAL.FILE_SCENE_FULL_SCREEN), false, true);
						}
						while (!Display.Initialized)
						{
							Thread.Sleep(100);
						}

						// Only the video decks use the VLC wrapper; the audio decks are
						// DirectXAudioVideo2 in all three modes.
						if (outputMode == PlayerOutputMode.Vlc)
						{
							_directXAudioVideoA = new VideoLanClientWrapper(DLP.GeneralSettings.ApplicationPath,
								Path.Combine(DLP.GeneralSettings.ApplicationPath, "vlc"));
							_directXAudioVideoB = new VideoLanClientWrapper(DLP.GeneralSettings.ApplicationPath,
								Path.Combine(DLP.GeneralSettings.ApplicationPath, "vlc"));
						}
						else
						{
							_directXAudioVideoA = new DirectXAudioVideo2(_playerOptions.Index);
							_directXAudioVideoB = new DirectXAudioVideo2(_playerOptions.Index);
						}

						_directXAudioPlayerA = new DirectXAudioVideo2(_playerOptions.Index);
						_directXAudioPlayerB = new DirectXAudioVideo2(_playerOptions.Index);
						SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;


						break;

					// Audio mode creates no form and no video decks; the null video decks are
					// skipped by the null-conditional calls in Play.
					case PlayerOutputMode.Audio:

						_directXAudioPlayerA = new DirectXAudioVideo2(_playerOptions.Index);
						_directXAudioPlayerB = new DirectXAudioVideo2(_playerOptions.Index);
						break;

					// The output device is looked up by the configured renderer name; -1 (not
					// found) throws DeviceLostException, which the catch below logs, so no players
					// are created.
					case PlayerOutputMode.Bass:

#pragma warning disable 618
						Un4seen.Bass.BassNet.Registration("licensee@licensee.example", "YOUR_BASS_REGISTRATION_KEY");
#pragma warning restore 618

						var bassHelper = new BassAudioHelper();

						bassHelper.GetAudioDevices();
						int deviceId = bassHelper.GetDeviceByName(_playerOptions.AudioRenderer);

						if (deviceId == -1)
						{
							throw new DeviceLostException();
						}

						_directXAudioPlayerA = new BassAudioWrapper(_playerOptions.Index, DLP.GeneralSettings.MediaPath, deviceId);
						_directXAudioPlayerB = new BassAudioWrapper(_playerOptions.Index, DLP.GeneralSettings.MediaPath, deviceId);

						break;

					// The found ASIO device id is written back into settings so both wrappers,
					// player indexes 1 and 2, share the same device and channel.
					case PlayerOutputMode.BassAsio:

						var asioHelper = new BassAudioHelper();

						int deviceID = asioHelper.GetAsioDeviceByName(Settings.AudioRenderer);

						if (deviceID == -1)
						{
							throw new DeviceLostException();
						}

						_playerOptions.BassDeviceId = deviceID;
						_directXAudioPlayerA = new BassAsioWrapper(DLP.GeneralSettings.MediaPath, _playerOptions.BassDeviceId,
							_playerOptions.BassChannelId, playerIndex: 1)
						{
							DeviceId = _playerOptions.BassDeviceId,
							ChannelId = _playerOptions.BassChannelId
						};
						_directXAudioPlayerB = new BassAsioWrapper(DLP.GeneralSettings.MediaPath, _playerOptions.BassDeviceId,
							_playerOptions.BassChannelId, playerIndex: 2)
						{
							DeviceId = _playerOptions.BassDeviceId,
							ChannelId = _playerOptions.BassChannelId
						};

						break;
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
			finally
			{
				// Rendering is enabled even after a failure; RenderEnvironment still checks for a
				// device before drawing.
				_playRenderer = true;
			}
		}



		/// <summary>
		/// Switches the target screen to the configured width, height, refresh rate and bit depth
		/// when force is true. The current mode is saved first for later restoration. A ScreenIndex
		/// of -1 leaves the mode's Index unset; otherwise the 1-based setting becomes 0-based, e.g.
		/// 2 → 1. Nothing is applied when width or height is 0, and errors are only logged.
		/// </summary>
		private void ForceResolution(bool force)
		{
			try
			{
				if (!force)
				{
					return;
				}

				LogWriter.WriteLine(_playerOptions.Index, "ForceResolution enabled.", LogMode.Information, SourceThread.Player);

				var newDisplayMode = new DisplaySettings
				{
					Width = _playerOptions.SizeX,
					Height = _playerOptions.SizeY,
					Frequency = _playerOptions.RefreshRate,
					BitCount = _playerOptions.BitDepth,
					Orientation = Orientation.Default
				};

				if (_playerOptions.ScreenIndex != -1)
				{
					newDisplayMode.Index = _playerOptions.ScreenIndex - 1;
				}

				_currentDisplayMode = DisplayManager.GetCurrentSettings();

				if (newDisplayMode is {Width: not 0, Height: not 0})
				{
					LogWriter.WriteLine(_playerOptions.Index, $"Setting Display to {newDisplayMode.Width}x{newDisplayMode.Height} {newDisplayMode.Frequency}Hz", LogMode.Information, SourceThread.Player);
					DisplayManager.SetDisplaySettings(newDisplayMode);
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Only loads the channel's settings; the form, threads and players are created later by
		/// Init. A load failure is logged and leaves _playerOptions unset.
		/// </summary>
		public PlaybackEngine(int channelIndex)
		{
			try
			{
				_playerOptions = new PlayerSettings(channelIndex, DLP.GeneralSettings.ApplicationPath);
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(channelIndex, "DirectXRenderer() " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}


		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Tears down in order: end the scene, optionally abort the render thread, hide the form,
		/// abort the display and capture threads, stop and dispose the four players, then release
		/// graphics objects and any Bass devices. Dispose(false) leaves the render thread running.
		/// The flag is set in finally, so a second call does nothing.
		/// </summary>
		public void Dispose(bool abortRenderer)
		{
			try
			{
				if (!_playbackEngineDisposed)
				{
					try
					{
						if (_currentScene != null)
						{
							_currentScene.End(_playerOptions.Index);
							_currentScene.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (abortRenderer)
						{
							_renderThread?.Abort();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						_gdiDisplayForm?.HideDisplay();
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						_displayShowDialogThread?.Abort();
						_captureScreenThread?.Abort();
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_directXAudioVideoA != null)
						{
							_directXAudioVideoA.Stop(_playerOptions.Index);
							_directXAudioVideoA.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_directXAudioVideoB != null)
						{
							_directXAudioVideoB.Stop(_playerOptions.Index);
							_directXAudioVideoB.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_directXAudioPlayerA != null)
						{
							_directXAudioPlayerA.Stop(_playerOptions.Index);
							_directXAudioPlayerA.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_directXAudioPlayerB != null)
						{
							_directXAudioPlayerB.Stop(_playerOptions.Index);
							_directXAudioPlayerB.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_renderTarget0 != null)
						{
							_renderTarget0.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_renderVertexBuffer != null)
						{
							_renderVertexBuffer.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						_debugText?.Dispose();
						_screenIdentityText?.Dispose();
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						_dxImageLoading?.Dispose();
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						_dxImageDefault?.Dispose();
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						// Clearing the handle stops any further Present to the preview window.
						_ptrPreviewWindow = IntPtr.Zero;
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_spriteVideoA != null)
						{
							_spriteVideoA.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_spriteVideoB != null)
						{
							_spriteVideoB.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_graphicsBackBuffer != null)
						{
							_graphicsBackBuffer.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_surfaceToDraw != null)
						{
							_surfaceToDraw.Dispose();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}
					try
					{
						// Bass and ASIO devices are released according to the current settings'
						// output mode; other modes have nothing to release here.
						switch (Settings.VideoOutputMode)
						{

							case PlayerOutputMode.Bass:
								{
									var helper = new BassAudioHelper();
									helper.ReleaseBassDevices();
								}
								break;
							case PlayerOutputMode.BassAsio:
								{
									var asioHelper = new BassAudioHelper();
									asioHelper.ReleaseAsioDevices();
								}
								break;
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
			finally
			{
				_playbackEngineDisposed = true;
			}
		}

		/// <summary>
		/// Runs on the render thread whenever _graphicsDeviceReset is set. It creates the device
		/// and everything bound to it: overlays, render target, sampler and blend states, images,
		/// sprites, the four players, scenes and frame counter. A missing display or device
		/// creation failure returns false with _deviceLost set; RenderProcess leaves
		/// _graphicsDeviceReset true and retries on its next pass. Smaller failures are logged and
		/// creation continues.
		/// </summary>
		private bool InitializeGraphics(IntPtr handle)
		{
			try
			{
				try
				{
					// Removes this channel's stale scene settings file (scenes directory, settings
					// file name followed by the channel index and extension) before rendering
					// starts.
					if (File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES +
					                GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_CHANNEL_FILE_NAME + _playerOptions.Index +
					                GLOBAL.SETTING_FILE_EXTENSION))
					{
						File.Delete(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES +
						            GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.SETTINGS_CHANNEL_FILE_NAME + _playerOptions.Index +
						            GLOBAL.SETTING_FILE_EXTENSION);
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Clean up Channel Scene :: " + e.Message,
						LogMode.Error, SourceThread.MediaPlayer);
				}


				if (_graphicsDevice != null)
				{
					_graphicsDevice.Dispose();
				}

				// Windowed presentation with a 24-bit depth / 8-bit stencil buffer, discarded
				// swaps, one vertical retrace per Present, two back buffers and 32-bit ARGB
				// colour.
				_graphicsParams = new PresentParameters {Windowed = true, PresentFlag = PresentFlag.Video, EnableAutoDepthStencil = true, AutoDepthStencilFormat = DepthFormat.D24S8, SwapEffect = SwapEffect.Discard, PresentationInterval = PresentInterval.One, BackBufferCount = 2, BackBufferFormat = Format.A8R8G8B8};

				// Turns off Managed DirectX's automatic event wiring between the device and
				// resources created on it; the resources here are released by hand in
				// OnGraphicsDeviceReset and Dispose.
				Device.IsUsingEventHandlers = false;

				// ScreenIndex -1 means custom geometry, so the size comes from settings instead of
				// a screen. Any other value must resolve to a screen, or initialisation fails.
				if (_playerOptions.ScreenIndex == -1)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Custom Display Settings " + _playerOptions.SizeX + "x" + _playerOptions.SizeY, LogMode.Information, SourceThread.MediaPlayer);

					_masterDisplaySize = new Size(_playerOptions.SizeX, _playerOptions.SizeY);
				}
				else
				{
					if (!FindDisplayTarget())
					{
						_deviceLost = true;
						return false;
					}
				}

				try
				{
					// MultiThreaded is requested because Play passes this device to players on the
					// caller's thread while this thread renders. FpuPreserve keeps Direct3D from
					// changing the FPU precision mode.
					if (_playerOptions.HardwareProcessing)
					{
						_graphicsDevice = new Device(_playerOptions.AdapterIndex, DeviceType.Hardware, handle,
							CreateFlags.HardwareVertexProcessing | CreateFlags.MultiThreaded | CreateFlags.FpuPreserve, _graphicsParams);
					}
					else
					{
						_graphicsDevice = new Device(_playerOptions.AdapterIndex, DeviceType.Software, handle,
							CreateFlags.SoftwareVertexProcessing | CreateFlags.MultiThreaded | CreateFlags.FpuPreserve, _graphicsParams);
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Initialise Device :: " + e.Message, LogMode.Error,
						SourceThread.MediaPlayer);
					_deviceLost = true;
					return false;
				}

				try
				{
					if (_debugText != null)
					{
						_debugText.Dispose();
						_debugText = null;
					}

					_debugText = new Direct3DxTicker2
					{
						DisplayFont = new Font("Arial", 11, FontStyle.Bold)
					};
					// Integer arithmetic gives roughly 80% of the form height: Height 1080 → 1080
					// / 100 = 10 → 800, not 864.
					_debugText.InitializeGraphics(_playerOptions.Index, ref _graphicsDevice, _gdiDisplayForm.VideoSize, new Point(0, _gdiDisplayForm.Height / 100 * 80), null);
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Initialise Debug Text :: " + e.Message, LogMode.Error,
						SourceThread.MediaPlayer);
				}

				try
				{
					if (_screenIdentityText != null)
					{
						_screenIdentityText.Dispose();
						_screenIdentityText = null;
					}

					_screenIdentityText = new Direct3DxTicker2
					{
						DisplayFont = new Font("Arial", 256, FontStyle.Regular)
					};
					_screenIdentityText.InitializeGraphics(_playerOptions.Index, ref _graphicsDevice, _gdiDisplayForm.VideoSize, new Point(0, 0), null);
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Initialise Screen Identity Text :: " + e.Message,
						LogMode.Error, SourceThread.MediaPlayer);
				}

				// A device rebuild discards whatever was loaded on the decks: all four become
				// fresh DirectXAudioVideo2 players. In DirectX mode Init creates no players, so
				// they first come into existence here.
				_directXAudioVideoA?.Dispose();
				_directXAudioVideoB?.Dispose();
				_directXAudioPlayerA?.Dispose();
				_directXAudioPlayerB?.Dispose();

				_directXAudioVideoA = new DirectXAudioVideo2(_playerOptions.Index);
				_directXAudioVideoB = new DirectXAudioVideo2(_playerOptions.Index);

				_directXAudioPlayerA = new DirectXAudioVideo2(_playerOptions.Index);
				_directXAudioPlayerB = new DirectXAudioVideo2(_playerOptions.Index);


				try
				{
					if (_renderTarget0 != null)
					{
						_renderTarget0.Dispose();
					}

					_renderTarget0 = _graphicsDevice.GetRenderTarget(0);

					var deviceCaps = _graphicsDevice.DeviceCaps;

					var textureCaps = deviceCaps.TextureFilterCaps;
					LogWriter.WriteLine(_playerOptions.Index, "Texture Capabilities\n\n" + textureCaps, LogMode.Verbose, SourceThread.MediaPlayer);

					var backBufferType = _graphicsParams.BackBufferFormat;
					LogWriter.WriteLine(_playerOptions.Index, "Device Format\n\n" + backBufferType, LogMode.Verbose, SourceThread.MediaPlayer);

					// Linear filtering is used only when the device can both magnify and minify
					// linearly; otherwise point sampling applies to both.
					if (textureCaps.SupportsMagnifyLinear && textureCaps.SupportsMinifyLinear)
					{
						_graphicsDevice.SamplerState[0].MinFilter = TextureFilter.Linear;
						_graphicsDevice.SamplerState[0].MagFilter = TextureFilter.Linear;
					}
					else
					{
						_graphicsDevice.SamplerState[0].MinFilter = TextureFilter.Point;
						_graphicsDevice.SamplerState[0].MagFilter = TextureFilter.Point;
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Get Render Target :: " + e.Message, LogMode.Error,
						SourceThread.MediaPlayer);
				}

				// Render states belong to the device, so alpha blending must be set again on every
				// newly created device.
				SetupDevice();

				// Removing before adding keeps a single handler subscribed to the new device.
				_graphicsDevice.DeviceReset -= OnGraphicsDeviceReset;
				_graphicsDevice.DeviceReset += OnGraphicsDeviceReset;



				try
				{
					// The loading image is looked for in the media directory first, then in the
					// images directory; if neither exists, no loading image is drawn.
					string imageFile = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_MEDIA +
					                   GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_LOADING_VIDEO;

					if (!File.Exists(imageFile))
					{
						imageFile = DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_IMAGES +
						            GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_LOADING_VIDEO;
					}

					if (File.Exists(imageFile))
					{
						if (_dxImageLoading != null)
						{
							_dxImageLoading.Dispose();
							_dxImageLoading = null;
						}

						var visualObject = new VisualObject(imageFile, _gdiDisplayForm.VideoSize.Width,
							_gdiDisplayForm.VideoSize.Height);
						_dxImageLoading = new DirectXImage(visualObject, ref _graphicsDevice, 0, _gdiDisplayForm.VideoSize);
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Loading Image :: " + e.Message, LogMode.Error,
						SourceThread.MediaPlayer);
				}

				try
				{
					if (File.Exists(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_IMAGES +
					                GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_DEFAULT_VISUAL))
					{
						if (_dxImageDefault != null)
						{
							_dxImageDefault.Dispose();
							_dxImageDefault = null;
						}

						var visualObject = new VisualObject(
							DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_IMAGES +
							GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.FILE_DEFAULT_VISUAL, _gdiDisplayForm.VideoSize.Width,
							_gdiDisplayForm.VideoSize.Height);
						_dxImageDefault = new DirectXImage(visualObject, ref _graphicsDevice, 0, _gdiDisplayForm.VideoSize);
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Default Visual :: " + e.Message, LogMode.Error,
						SourceThread.MediaPlayer);
				}

				try
				{
					if (_spriteVideoA != null)
					{
						_spriteVideoA.Dispose();
					}

					_spriteVideoA = new Sprite(_graphicsDevice);
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Initialising Video Sprite A :: " + e.Message,
						LogMode.Error, SourceThread.MediaPlayer);
				}

				try
				{
					if (_spriteVideoB != null)
					{
						_spriteVideoB.Dispose();
					}

					_spriteVideoB = new Sprite(_graphicsDevice);
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics, Initialising Video Sprite B :: " + e.Message,
						LogMode.Error, SourceThread.MediaPlayer);
				}
				
				// RenderEnvironment draws the loading image over each frame until
				// DateTime.Now.Ticks passes this deadline, 15 × TicksInSecond after
				// initialisation.
				_loadingTime = (DateTime.Now.Ticks + (15 * TimeUtils.TicksInSecond));

				if (_currentScene == null)
				{
					_currentScene = new VisualScene();
				}

				if (_sceneCollection == null)
				{
					_sceneCollection = new VisualScenes();
				}
				// Scenes are loaded from disk only when the collection is empty, so defaults
				// created in Init stop this load.
				if (_sceneCollection.Count <= 0)
				{
					_sceneCollection.Load(_playerOptions.Index, DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES);
				}

				_frameRate = new CalculateFrameRate();

				return true;
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "InitializeGraphics :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
				_deviceLost = true;
				return false;
			}
		}

		/// <summary>
		/// Source-alpha / inverse-source-alpha factors blend each sprite over what is already
		/// drawn, using the alpha passed in its colour.
		/// </summary>
		private void SetupDevice()
		{
			_graphicsDevice.RenderState.AlphaBlendEnable = true;
			_graphicsDevice.RenderState.AlphaSourceBlend = Blend.SourceAlpha;
			_graphicsDevice.RenderState.AlphaDestinationBlend = Blend.InvSourceAlpha;
		}

		/// <summary>
		/// Resolves the configured screen, records the matching Direct3D adapter and screen size,
		/// and returns false when no screen matches. For ScreenIndex -1 it takes the first screen
		/// whose top-left lies at or above and left of the configured location. Otherwise it uses
		/// the 1-based index, e.g. 2 → AllScreens[1]. Adapter probing errors are logged but do not
		/// change the result.
		/// </summary>
		private bool FindDisplayTarget()
		{
			Screen foundScreen = null;

			try
			{
				LogWriter.WriteLine(_playerOptions.Index, "Finding Display for screen index: " + _playerOptions.ScreenIndex, LogMode.Verbose, SourceThread.MediaPlayer);

				if (Screen.AllScreens.Length == 0)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Unable to find any screens!", LogMode.Warning, SourceThread.MediaPlayer);
					return false;
				}

				if (_playerOptions.ScreenIndex == -1)
				{
					foreach (Screen s in Screen.AllScreens)
					{
						// With screens at Left 0 and 1920 and LocationX 1920, both pass the test,
						// so whichever AllScreens lists first is chosen.
						if (s.Bounds.Left <= _playerOptions.LocationX && s.Bounds.Top <= _playerOptions.LocationY)
						{
							foundScreen = s;
							break;
						}
					}
				}
				else
				{
					//---------- screen index sent with index it will identify based on screen index supplied ----------

					if (Screen.AllScreens.Length > _playerOptions.ScreenIndex - 1)
					{
						foundScreen = Screen.AllScreens[_playerOptions.ScreenIndex - 1];
					}
				}

				if (foundScreen == null)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Unable to find Screen, please check screen " + _playerOptions.ScreenIndex + " is attached to the computer", LogMode.Warning, SourceThread.MediaPlayer);
					return false;
				}

				LogWriter.WriteLine(_playerOptions.Index, "Display Found: " + foundScreen.DeviceName + "\n" + foundScreen.Bounds, LogMode.Verbose, SourceThread.MediaPlayer);

				try
				{
					// Every adapter's mode, identity and capabilities are gathered, but only the
					// adapter whose device name ends the found screen's name is logged and
					// selected.
					for (int i = 0; i < Manager.Adapters.Count; i++)
					{
						AdapterInformation adapter = Manager.Adapters[i];
						var adapterInformation = "";

						adapterInformation += adapter.CurrentDisplayMode + "\n";
						adapterInformation += adapter.Information + "\n";
						adapterInformation += "Device Hardware Capabilities\n";
						var caps = Manager.GetDeviceCaps(i, DeviceType.Hardware);
						adapterInformation += caps.ToString();
						if (foundScreen.DeviceName.EndsWith(adapter.Information.DeviceName))
						{
							LogWriter.WriteLine(_playerOptions.Index, "Using Graphics Adapter: " + adapter.Adapter + "\n" + adapterInformation, LogMode.Verbose, SourceThread.MediaPlayer);

							_playerOptions.AdapterIndex = adapter.Adapter;

							var foundFormat = false;
							var supportedFormats = string.Empty;
							foreach (DisplayMode displayMode in adapter.SupportedDisplayModes)
							{
								supportedFormats += string.Format("{0}x{1} {2}Hz {3}, ", displayMode.Height.ToString(), displayMode.Width.ToString(), displayMode.RefreshRate.ToString(), displayMode.Format.ToString());

								// Only the first supported mode with the configured width and
								// height supplies the refresh rate and format, because foundFormat
								// blocks later matches.
								if (_playerOptions.ForceResolution &&
								    _playerOptions.SizeY == displayMode.Height &&
								    _playerOptions.SizeX == displayMode.Width &&
								    !foundFormat)
								{
									_playerOptions.RefreshRate = displayMode.RefreshRate;
									_playerOptions.ScreenFormat = (int)displayMode.Format;
									foundFormat = true;
								}
							}

							LogWriter.WriteLine(_playerOptions.Index, "Supported Display Modes: " + supportedFormats, LogMode.Verbose, SourceThread.MediaPlayer);
						}
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Unable to set adapter properties for display :: " + e, LogMode.Error, SourceThread.MediaPlayer);
				}

				// Only a real screen index copies the screen's bounds into settings. Custom
				// geometry (-1) keeps its values, though the master size below still becomes the
				// whole found screen; InitializeGraphics then sets it back to the custom size.
				if (_playerOptions.ScreenIndex > 0)
				{
					_playerOptions.LocationX = foundScreen.Bounds.Left;
					_playerOptions.LocationY = foundScreen.Bounds.Top;
					_playerOptions.SizeX = foundScreen.Bounds.Width;
					_playerOptions.SizeY = foundScreen.Bounds.Height;
				}

				_masterDisplaySize = new Size(foundScreen.Bounds.Width, foundScreen.Bounds.Height);

				return true;
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, "Error checking screen: " + _playerOptions.ScreenIndex + " :: " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
				return false;
			}
		}

		/// <summary>
		/// Sends an item to the form's secondary visual area; does nothing before the display
		/// thread has created the form.
		/// </summary>
		public void Play(PlayItem mediaItem)
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return;
				}

				_gdiDisplayForm.Play(mediaItem, PlaylistSource.VisualSecondary);
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer Play Visual() :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}


		/// <summary>
		/// Starts an item on the next deck and fades the other deck down. The decks are chosen by
		/// item type: video items on a video channel use the video pair, everything else uses the
		/// audio pair. Visual-secondary items and scene-only items skip the decks entirely.
		/// Afterwards the OSD timers are reset for the item. Errors are logged, except
		/// PlayerAudioRendererException, which rebuilds the sound-card broker and is rethrown.
		/// </summary>
		public void Play(PlayerOutputMode mode, PlaylistSource source, PlayItem mediaItem, PlayerSettings channelSettings,
			CrossFade crossfadeSettings)
		{
			try
			{
				//---------- specific check for scenes to see if there is any video present to start processing ----------

				if (_playerOptions.HasVideo && source == PlaylistSource.Scenes && !mediaItem.HasAudio && !mediaItem.HasVideo)
				{
					ChangeLayout(mediaItem.LongFileName(DLP.GeneralSettings.MediaPath), false);
					return;
				}

				//---------- decide what we are playing for mute and fade settings ----------

				var mediaType = MediaType.Music;

				// Sources not listed here (for example Scenes) keep the Music default, which
				// decides whether _currentMediaItem is updated below.
				switch (source)
				{
					case PlaylistSource.Music:
						mediaType = MediaType.Music;
						break;

					case PlaylistSource.Adverts:

						mediaType = MediaType.Advert;
						break;

					case PlaylistSource.VisualPrimary:
					case PlaylistSource.VisualSecondary:
					case PlaylistSource.Ticker:

						mediaType = MediaType.Visual;
						break;
				}

				// Images and web pages count as visuals whatever playlist they came from.
				switch (mediaItem.MediaType)
				{
					case PlayItemType.Image:
					case PlayItemType.Web:

						mediaType = MediaType.Visual;
						break;
				}

				// Secondary visuals go only to the form; neither deck is toggled.
				if (source == PlaylistSource.VisualSecondary)
				{
					Play(mediaItem);
					return;
				}

				//---------- check to see which deck we are currently on ----------

				if (_playerOptions.HasVideo && mediaItem.HasVideo)
				{
					// The video check wins: an item with both video and audio on a video channel
					// flips only the video deck, e.g. B → A, and leaves the audio deck as it was.
					_videoPlayerDeck = _videoPlayerDeck == PlayerDeck.PlayerA ? PlayerDeck.PlayerB : PlayerDeck.PlayerA;
				}
				else if (_playerOptions.HasAudio && mediaItem.HasAudio)
				{
					_audioPlayerDeck = _audioPlayerDeck == PlayerDeck.PlayerA ? PlayerDeck.PlayerB : PlayerDeck.PlayerA;
				}

				//---------- start playback on the directx graph ----------

				// Both audio decks take the settings: the outgoing one fades with them.
				_directXAudioPlayerA.CrossfadeSettings = _directXAudioPlayerB.CrossfadeSettings = crossfadeSettings;
				// Only the deck about to receive the item gets the new crossfade settings.
				if (_videoPlayerDeck == PlayerDeck.PlayerA)
				{
					if (_directXAudioVideoA != null)
					{
						_directXAudioVideoA.CrossfadeSettings = crossfadeSettings;
					}
				}
				else
				{
					if (_directXAudioVideoB != null)
					{
						_directXAudioVideoB.CrossfadeSettings = crossfadeSettings;
					}
				}

				// Video items also refresh the stored channel settings from the caller before they
				// are used.
				if ((_playerOptions.HasVideo) &&
				    (mediaItem.HasVideo))
				{
					//---------- copy these settings again incase anything was attempted to be changed ----------

					Settings = channelSettings;

					// With a crossfade of 1 or more, the incoming deck waits 500 ms before it is
					// drawn. With a shorter duration neither field changes, so the new deck draws
					// as soon as the previously set start time has passed.
					if (crossfadeSettings.Duration >= 1)
					{
						_startVideoTimeTicks = Environment.TickCount + 500;
						_startTransition = false;
					}

					// The fade restarts for the new deck, and one Update applies its first step
					// before the next frame.
					_currentVideoDeck = _videoPlayerDeck;
					_alphaChannelVideo.Begin(25, crossfadeSettings.Duration);
					_alphaChannelVideo.Update();

					if (_videoPlayerDeck == PlayerDeck.PlayerA)
					{
						// Images and web pages are not loaded into a video deck; the form's
						// primary area shows them instead.
						if (mediaItem.MediaType != PlayItemType.Image &&
						    mediaItem.MediaType != PlayItemType.Web)
						{
							_directXAudioVideoA?.Play(ref _graphicsDevice, mode, mediaType, VideoHandle, VideoWindowSize,
								channelSettings, mediaItem, _dsBroker.DsSoundCards);
						}

						_gdiDisplayForm.Play(mediaItem, PlaylistSource.VisualPrimary);
						// The outgoing video deck fades down in the configured direction.
						_directXAudioVideoB?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
					}
					else
					{
						if (mediaItem.MediaType != PlayItemType.Image &&
						    mediaItem.MediaType != PlayItemType.Web)
						{
							_directXAudioVideoB?.Play(ref _graphicsDevice, mode, mediaType, VideoHandle, VideoWindowSize,
								channelSettings, mediaItem, _dsBroker.DsSoundCards);
						}

						_gdiDisplayForm.Play(mediaItem, PlaylistSource.VisualPrimary);
						_directXAudioVideoA?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
					}

					// A video item that carries audio also fades down both audio decks, so
					// background audio does not play over it.
					if (mediaItem.HasAudio)
					{
						_directXAudioPlayerA?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
						_directXAudioPlayerB?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
					}
				}
				else
				{
					// Audio path: the toggled audio deck plays and the other audio deck fades
					// down.
					if (_audioPlayerDeck == PlayerDeck.PlayerA)
					{
						_directXAudioPlayerA?.Play(ref _graphicsDevice, mode, mediaType, VideoHandle,
							VideoWindowSize, channelSettings, mediaItem, _dsBroker.DsSoundCards);
						_directXAudioPlayerB?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
					}
					else
					{
						_directXAudioPlayerB?.Play(ref _graphicsDevice, mode, mediaType, VideoHandle,
							VideoWindowSize, channelSettings, mediaItem, _dsBroker.DsSoundCards);
						_directXAudioPlayerA?.Fade(CrossfadeType.FadeDown, crossfadeSettings.Direction); 
					}
				}

				try
				{
					// Only Music items become the current item, so OSD timing and the debug file
					// name keep following the last music track during visuals and adverts.
					if (mediaType == MediaType.Music)
					{
						_currentMediaItem = mediaItem;
					}

					// Adverts with audio hide the OSD layers. For anything else the logo timer
					// restarts, and for a current item of at least 60 seconds the now/next windows
					// are rebuilt. Example: duration 200, start 10, show 8, end 30 → now-playing
					// 10..18 and next-playing 170..178.
					if (mediaItem.IsAdvert && mediaItem.HasAudio)
					{
						_isAdvertPlaying = true;
					}
					else
					{
						_isAdvertPlaying = false;
						_displayOsdTimer = new ElapsedIntervalTimer(channelSettings.DisplayOsdLogoInSeconds * 1000, false);

						if (_currentMediaItem.DurationInSeconds >= 60)
						{
							_displayOsdNowPlaying = new ElapsedIntervalTimer(channelSettings.DisplayOsdStartInSeconds, channelSettings.DisplayOsdStartInSeconds + channelSettings.DisplayOsdInSeconds, false);
							_displayOsdNextPlaying = new ElapsedIntervalTimer(_currentMediaItem.DurationInSeconds - channelSettings.DisplayOsdEndInSeconds, (_currentMediaItem.DurationInSeconds - channelSettings.DisplayOsdEndInSeconds) + channelSettings.DisplayOsdInSeconds, false);
						}
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer Play() Set Current Media Item And Advert Flag :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
				}
			}
			catch (PlayerAudioRendererException e)
			{
				LogWriter.WriteLine(channelSettings.Index, "DirectXRenderer Play(), Reinitialising DirectShow Filter Broker :: " + e.Message, LogMode.Warning, SourceThread.MediaPlayer);
				_dsBroker = new DirectShowLib.Utils.DirectShowFilterBroker();
				throw;
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer Play() :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}


		/// <summary>
		/// Records the requested scene for the render loop and asks the form to load it;
		/// deleteoncomplete is passed to the form unchanged.
		/// </summary>
		public void ChangeLayout(string newlayout, bool deleteoncomplete)
		{
			_currentVisualScene = newlayout;
			Display.ChangeLayout(newlayout, deleteoncomplete, false);
		}

		public PlaybackDisplay Display => _gdiDisplayForm;

		public Thread Renderer => _renderThread;

		public VisualScene Layout
		{
			get => _currentScene;
			set => _currentScene = value;
		}

		/// <summary>
		/// Play replaces this object with the caller's settings each time a video item starts.
		/// </summary>
		public PlayerSettings Settings
		{
			get => _playerOptions;
			set => _playerOptions = value;
		}

		public bool AspectRatio
		{
			get => _maintainAspectRatio;
			set => _maintainAspectRatio = value;
		}

		/// <summary>
		/// RenderEnvironment reads this once per frame and clears it if presenting to the window
		/// fails.
		/// </summary>
		public IntPtr PreviewWindow
		{
			get => _ptrPreviewWindow;
			set
			{
				lock (this)
				{
					_ptrPreviewWindow = value;
				}
			}
		}

		public bool DisplayDefaultVisual
		{
			get => _displayDefaultVisualFlag;
			set => _displayDefaultVisualFlag = value;
		}

		public bool DeviceLost => _deviceLost;

		/// <summary>
		/// Formatted as "width height|hidden", e.g. "1920 1080|False"; returns an empty string if
		/// the form is not yet created or the read fails.
		/// </summary>
		public string DisplayDetails
		{
			get
			{
				try
				{
					return _masterDisplaySize.Width + " " + _masterDisplaySize.Height + "|" +
					       (_gdiDisplayForm.IsHidden ? "True" : "False");
				}
				catch
				{
					return string.Empty;
				}
			}
		}


		/// <summary>
		/// Size of the form's video area; DisplayShowDialog sets it first, then the form's
		/// VideoSizeChangedEvent keeps it current.
		/// </summary>
		public Size VideoWindowSize { get; private set; } = new Size(800, 600);

		/// <summary>
		/// Native handle of the form's video area, set by the display thread; Init polls it to
		/// learn when the form exists.
		/// </summary>
		public IntPtr VideoHandle { get; private set; } = IntPtr.Zero;

		public void Play()
		{
			_playRenderer = true;
		}

		/// <summary>
		/// While paused, RenderEnvironment draws and presents nothing, so the window keeps its last
		/// frame.
		/// </summary>
		public void Pause()
		{
			try
			{
				_playRenderer = false;
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// The render loop stops after its current pass; the display thread and form are left
		/// running.
		/// </summary>
		public void Exit()
		{
			try
			{
				_deviceLost = true;
				_exitThread = true;
				SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
			}
			catch
			{
				/* ignored */
			}
		}

		/// <summary>
		/// A channel without a form reports loaded, so callers never wait on it; a failure also
		/// reports true.
		/// </summary>
		public bool IsSceneLoaded()
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return true;
				}
				return _gdiDisplayForm.Initialized;
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer IsVisualSecondaryFinished() :: " + e.Message, LogMode.Error, SourceThread.Player);
				return true;
			}
		}

		/// <summary>
		/// Without a form this reports true, but a failure reports false.
		/// </summary>
		public bool IsVisualSecondaryEnabled()
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return true;
				}

				return _gdiDisplayForm.IsSecondaryEnabled();
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer IsVisualSecondaryEnabled() :: " + e.Message, LogMode.Error, SourceThread.Player);
				return false;
			}
		}

		/// <summary>
		/// Without a form this reports false, but a failure reports true.
		/// </summary>
		public bool IsVisualSecondaryFinished()
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return false;
				}

				return _gdiDisplayForm.IsSecondaryFinished();
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer IsVisualSecondaryFinished() :: " + e.Message, LogMode.Error, SourceThread.Player);
				return true;
			}
		}

		/// <summary>
		/// Both a missing form and a failure report finished.
		/// </summary>
		public bool IsVisualPrimaryFinished()
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return true;
				}

				return _gdiDisplayForm.IsPrimaryFinished();
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DirectXRenderer IsVisualFinished() :: " + e.Message, LogMode.Error, SourceThread.Player);
				return true;
			}
		}

		public void ReloadTicker()
		{
			_gdiDisplayForm.ReloadTicker();
		}

		/// <summary>
		/// Reacts to display changes. It returns true when it hid or reloaded the display, or when
		/// it failed, and false when there was nothing to do or the display was already hidden. A
		/// missing screen or a flipped orientation hides the form. A hidden form or a changed size
		/// leads to FindDisplayTarget, then show, resize and reload of the loaded scene. Example:
		/// master 1920x1080 and screen now 1080x1920 → the orientation test differs → hide.
		/// </summary>
		public bool CheckScreenConfiguration()
		{
			try
			{
				LogWriter.WriteLine(_playerOptions.Index, "CheckScreenConfiguration :: Display settings changed", LogMode.Verbose, SourceThread.Player);

				// Audio-only channels have no display to adjust.
				if (_playerOptions.HasVideo == false)
				{
					return false;
				}

				Screen foundScreen = null;

				//---------- see if we can identify the current display ----------

				if (Screen.AllScreens.Length != 0)
				{
					if (_playerOptions.ScreenIndex == -1)
					{
						foreach (Screen s in Screen.AllScreens)
						{
							if (s.Bounds.Left <= _playerOptions.LocationX && s.Bounds.Top <= _playerOptions.LocationY)
							{
								foundScreen = s;
								break;
							}
						}
					}
					else
					{

						//---------- screen index sent with index it will identify based on screen index supplied ---------- 

						if (Screen.AllScreens.Length > _playerOptions.ScreenIndex - 1)
						{
							foundScreen = Screen.AllScreens[_playerOptions.ScreenIndex - 1];
						}
					}
				}

				if (foundScreen == null)
				{
					if (_gdiDisplayForm.IsHidden)
					{
						return false;
					}

					LogWriter.WriteLine(_playerOptions.Index, "CheckScreenConfiguration :: Screen Index: " + _playerOptions.ScreenIndex + ", Hiding Display, Display not found! Display hidden: " + (_gdiDisplayForm.IsHidden ? "Yes" : "No") + ", Previous: " + _masterDisplaySize.ToString(), LogMode.Information, SourceThread.MediaPlayer);
					_gdiDisplayForm.HideDisplay();
					return true;
				}

				if ((_masterDisplaySize.Width > _masterDisplaySize.Height) != (foundScreen.Bounds.Width > foundScreen.Bounds.Height))
				{
					if (_gdiDisplayForm.IsHidden)
					{
						return false;
					}

					LogWriter.WriteLine(_playerOptions.Index, "CheckScreenConfiguration :: Screen Index: " + _playerOptions.ScreenIndex + ", Hiding Display, Display orientation has changed! Display hidden: " + (_gdiDisplayForm.IsHidden ? "Yes" : "No") + ", Previous: " + _masterDisplaySize.ToString() + " -> Now: " + foundScreen.Bounds.Size.ToString(), LogMode.Information, SourceThread.MediaPlayer);
					_gdiDisplayForm.HideDisplay();
					return true;
				}

				// A visible form on a same-sized screen needs nothing. A hidden form on a matching
				// screen falls through, so an earlier hide is undone once the screen returns.
				if ((!_gdiDisplayForm.IsHidden) && (_masterDisplaySize == foundScreen.Bounds.Size))
				{
					return false;
				}

				LogWriter.WriteLine(_playerOptions.Index, "CheckScreenConfiguration :: Screen Index: " + _playerOptions.ScreenIndex + ", Reloading Display, The screen configuration has changed! Display hidden: " + (_gdiDisplayForm.IsHidden ? "Yes" : "No") + ", Previous: " + _masterDisplaySize.ToString() + " -> Now: " + foundScreen.Bounds.Size.ToString(), LogMode.Information, SourceThread.MediaPlayer);

				// Refreshes adapter, location, size and master size from the screen before the
				// form is shown and resized.
				if (FindDisplayTarget() == false)
				{
					return false;
				}

				_gdiDisplayForm.ShowDisplay();
				AdjustVideoWindow(true);
				_gdiDisplayForm.ChangeLayout(_gdiDisplayForm.LoadedScene, false, true);
				return true;

			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "CheckScreenConfiguration :: " + e, LogMode.Error, SourceThread.MediaPlayer);
				return true;
			}
		}

		/// <summary>
		/// Moves and sizes the form to the configured location and size. With waitForResized it
		/// spins until the form reports the change. DisplayShowDialog passes false because it calls
		/// this before the form's message loop is running.
		/// </summary>
		private void AdjustVideoWindow(bool waitForResized)
		{
			try
			{
				if (_gdiDisplayForm == null)
				{
					return;
				}

				_gdiDisplayForm.ResizeDisplay(new Point(_playerOptions.LocationX, _playerOptions.LocationY), new Size(_playerOptions.SizeX, _playerOptions.SizeY), true);

				while (waitForResized && !Display.IsResized)
				{
					Thread.Sleep(100);
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Called after device resources were released. TestCooperativeLevel either succeeds,
		/// clearing _deviceLost, or throws. DeviceLostException means the device is still
		/// unavailable, so the next loop pass tries again. DeviceNotResetException means it can be
		/// reset with the saved parameters now. A missing device or an unexpected failure sets
		/// _graphicsDeviceReset so RenderProcess rebuilds everything.
		/// </summary>
		private void RecoverDevice()
		{
			try
			{
				if (_graphicsDevice != null)
				{
					_graphicsDevice.TestCooperativeLevel();
					_deviceLost = false;
				}
				else
				{
					LogWriter.WriteLine(_playerOptions.Index, "Recover Device :: The device is not initialised", LogMode.Error, SourceThread.MediaPlayer);
					_graphicsDeviceReset = true;
				}
			}
			catch (DeviceLostException)
			{
			}
			catch (DeviceNotResetException)
			{
				//---------- The Device is now available to be reset! ----------

				try
				{
					LogWriter.WriteLine(_playerOptions.Index, "Recover Device :: The graphics device was lost but can be reset!", LogMode.Warning, SourceThread.MediaPlayer);

					if (_graphicsDevice != null)
					{
						_graphicsDevice.Reset(_graphicsParams);
					}

					_deviceLost = false;
				}
				catch (DeviceLostException)
				{
					//---------- The Device was not reset! Keep trying! ----------
					LogWriter.WriteLine(_playerOptions.Index, "Recover Device :: The graphics device was lost and reset was not successful!", LogMode.Warning, SourceThread.MediaPlayer);
				}
				catch (Exception e)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Recover Device :: The graphics device was lost and failed to reset :: " + e.Message,
						LogMode.Error, SourceThread.MediaPlayer);
					_graphicsDeviceReset = true;
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "Recover Device :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
				_graphicsDeviceReset = true;
			}
		}

		/// <summary>
		/// Releases every resource bound to the device and ends the current scene. It is attached
		/// to the device's DeviceReset event and called directly by RenderProcess before
		/// RecoverDevice. Because the sprites end up null, the next RenderEnvironment pass requests
		/// a full rebuild even after a successful Reset.
		/// </summary>
		private void OnGraphicsDeviceReset(object sender, EventArgs e)
		{
			try
			{
				_currentScene.End(_playerOptions.Index);
				// Blanking the name makes it differ from _currentVisualScene, so the scene is
				// rebuilt on the next drawn frame.
				_currentScene.Scene = "";

				if (_spriteVideoA != null)
				{
					_spriteVideoA.Dispose();
					_spriteVideoA = null;
				}

				if (_spriteVideoB != null)
				{
					_spriteVideoB.Dispose();
					_spriteVideoB = null;
				}

				if (_dxImageLoading != null)
				{
					_dxImageLoading.Dispose();
					_dxImageLoading = null;
				}

				if (_dxImageDefault != null)
				{
					_dxImageDefault.Dispose();
					_dxImageDefault = null;
				}


				if (_screenIdentityText != null)
				{
					_screenIdentityText.Dispose();
					_screenIdentityText = null;
				}

				if (_debugText != null)
				{
					_debugText.Dispose();
					_debugText = null;
				}

				if (_renderTarget0 != null)
				{
					// The render target is disposed but not nulled; InitializeGraphics disposes
					// again and replaces it.
					_renderTarget0.Dispose();
				}
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, ex.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		private void SetupCamera()
		{
		}

		/// <summary>
		/// Muting applies to all four players; unmuting touches only players currently muted. Scene
		/// loads call this with the scene's video-window mute flag.
		/// </summary>
		private void MuteUnMutePrimary(bool mute)
		{
			try
			{
				if (mute)
				{
					if (_directXAudioVideoA != null)
					{
						_directXAudioVideoA.Mute = true;
					}

					if (_directXAudioVideoB != null)
					{
						_directXAudioVideoB.Mute = true;
					}

					if (_directXAudioPlayerA != null)
					{
						_directXAudioPlayerA.Mute = true;
					}

					if (_directXAudioPlayerB != null)
					{
						_directXAudioPlayerB.Mute = true;
					}
				}
				else
				{
					if (_directXAudioVideoA != null && _directXAudioVideoA.Mute)
					{
						_directXAudioVideoA.Mute = false;
					}

					if (_directXAudioVideoB != null && _directXAudioVideoB.Mute)
					{
						_directXAudioVideoB.Mute = false;
					}

					if (_directXAudioPlayerA != null && _directXAudioPlayerA.Mute)
					{
						_directXAudioPlayerA.Mute = false;
					}

					if (_directXAudioPlayerB != null && _directXAudioPlayerB.Mute)
					{
						_directXAudioPlayerB.Mute = false;
					}
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Draws one frame when rendering is enabled and a device exists. The order is back to
		/// front: scene loading, clear to white, background, outgoing then incoming video deck,
		/// default image, pictures, web, text, ticker, OSD layers, date/time, debug overlays and
		/// loading image. It then presents to the preview window and to the screen, or per tile on
		/// a video wall. Device-loss, not-reset and SEH exceptions set _deviceLost; other errors
		/// are only logged.
		/// </summary>
		private void RenderEnvironment()
		{
			try
			{
				if (_playRenderer)
				{
					if (_graphicsDevice != null)
					{
						try
						{
							// A null sprite means OnGraphicsDeviceReset ran; setting both flags
							// makes RenderProcess rebuild the device on its next pass.
							if (_spriteVideoA == null)
							{
								LogWriter.WriteLine(_playerOptions.Index,
									"RenderEnvironment, Video Failure, Re-initalising Video Sprite A!", LogMode.Error, SourceThread.MediaPlayer);
								_deviceLost = true;
								_graphicsDeviceReset = true;
								return;
							}

							if (_spriteVideoB == null)
							{
								LogWriter.WriteLine(_playerOptions.Index,
									"RenderEnvironment, Video Failure, Re-initalising Video Sprite B!", LogMode.Error, SourceThread.MediaPlayer);
								_deviceLost = true;
								_graphicsDeviceReset = true;
								return;
							}
						}
						catch (Exception e)
						{
							LogWriter.WriteLine(_playerOptions.Index,
								"RenderEnvironment, Check Video Sprites :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
						}

						// Load Scene
						try
						{
							//Check See if we have a preview layout
							if (_previewCheckTimer.IntervalReached())
							{
								// The preview file is built from ScenePath, the preview name, the
								// channel index and the XML extension. Once loaded it is deleted
								// and recorded as the current scene, so it is applied only once.
								string previewLayoutFile = DLP.GeneralSettings.ScenePath + GLOBAL.FILE_SCENE_PREVIEW_SECONDARY + Settings.Index + GLOBAL.FILE_EXTENSION_XML;

								if (File.Exists(previewLayoutFile))
								{
									LogWriter.WriteLine(_playerOptions.Index, "Loading Scene from Preview " + _currentVisualScene, LogMode.Information, SourceThread.MediaPlayer);
									_currentScene.End(_playerOptions.Index);
									// The first Begin loads the layout for the form's video size;
									// the second builds its device resources with the channel's
									// crossfade duration.
									_currentScene.Begin(_playerOptions.Index, previewLayoutFile, _gdiDisplayForm.VideoSize, true, VisualSceneTypes.Secondary);
									_currentScene.Begin(ref _graphicsDevice, _playerOptions.CrossFade.Duration, _playerOptions.Index);

									MuteUnMutePrimary(_currentScene.VideoWindow.Mute);
									_currentVisualScene = previewLayoutFile;
									File.Delete(previewLayoutFile);
								}
							}

							// Any mismatch with the requested scene, ignoring case, reloads it,
							// e.g. after ChangeLayout, a layout event or a device reset that
							// blanked the name.
							if (_currentScene.Scene.ToLower() != _currentVisualScene.ToLower())
							{
								LogWriter.WriteLine(_playerOptions.Index, "Loading Scene from request from " + _currentScene.Scene + " --> " + _currentVisualScene, LogMode.Information, SourceThread.MediaPlayer);
								_currentScene.End(_playerOptions.Index);
								_currentScene.Begin(_playerOptions.Index, _currentVisualScene, _gdiDisplayForm.VideoSize, true, VisualSceneTypes.Secondary);
								_currentScene.Begin(ref _graphicsDevice, _playerOptions.CrossFade.Duration, _playerOptions.Index);
								MuteUnMutePrimary(_currentScene.VideoWindow.Mute);
							}
						}
						catch (Exception e)
						{
							LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, Load Scene :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
						}

						// Begin Drawing
						_graphicsDevice.SetRenderTarget(0, _renderTarget0);

						SetupCamera();

						try
						{
							// Colour is cleared to white and depth to 1.0. If the clear fails, the
							// frame is abandoned before BeginScene and the device is marked lost.
							_graphicsDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.White, 1.0f, 0);
						}
						catch (Exception e)
						{
							LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, Clear Device :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
							_deviceLost = true;
							return;
						}

						_graphicsDevice.BeginScene();

						// Draw Background

						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Background, null, _playerOptions.Index);

						// Draw Video

						try
						{
							// The start delay set by Play is over, so the incoming deck may be
							// drawn and faded.
							if (Environment.TickCount >= _startVideoTimeTicks)
							{
								_startTransition = true;
							}

							if (_currentVideoDeck == PlayerDeck.PlayerA)
							{
								// Until the fade-in reaches full alpha, the outgoing deck (B here)
								// is drawn opaque underneath; afterwards only the incoming deck is
								// drawn. The as-cast yields null for a VLC wrapper, and
								// DrawVideoSprite then draws nothing.
								if (_alphaChannelVideo.FadeIn != _alphaChannelVideo.AlphaMax)
								{
									DrawVideoSprite(_directXAudioVideoB as DirectXAudioVideo2, _spriteVideoB, 0, 0, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.Height, 255);
								}

								if (_startTransition)
								{
									DrawVideoSprite(_directXAudioVideoA as DirectXAudioVideo2, _spriteVideoA, 0, 0, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.Height, _alphaChannelVideo.FadeIn);
								}
							}
							else if (_currentVideoDeck == PlayerDeck.PlayerB)
							{
								if (_alphaChannelVideo.FadeIn != _alphaChannelVideo.AlphaMax)
								{
									DrawVideoSprite(_directXAudioVideoA as DirectXAudioVideo2, _spriteVideoA, 0, 0, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.Height, 255);
								}

								if (_startTransition)
								{
									DrawVideoSprite(_directXAudioVideoB as DirectXAudioVideo2, _spriteVideoB, 0, 0, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.Height, _alphaChannelVideo.FadeIn);
								}
							}

							// Draw Default Image

							if (_displayDefaultVisualFlag)
							{
								// The full default texture is drawn at the scene's video-window
								// location and form size, tinted by the channel colour mask with
								// the current fade-in alpha.
								var textureDescription = _dxImageDefault.ImageTexture.GetLevelDescription(0);
								var imageScaling = textureDescription.Width / (float)_gdiDisplayForm.VideoSize.Width;

								textureDescription = _dxImageDefault.ImageTexture.GetLevelDescription(0);
								var imageScalingY = textureDescription.Height / (float)_gdiDisplayForm.VideoSize.Height;
								_dxImageDefault.ImageSprite.Begin(SpriteFlags.AlphaBlend);
								_dxImageDefault.ImageSprite.Draw2D(_dxImageDefault.ImageTexture,
									new Rectangle(0, 0, _dxImageDefault.ImageTexture.GetLevelDescription(0).Width,
										_dxImageDefault.ImageTexture.GetLevelDescription(0).Height),
									new Rectangle(_currentScene.VideoWindow.Location.X, _currentScene.VideoWindow.Location.Y, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.VideoSize.Height),
									new Point(0, 0), 0, new Point(Convert.ToInt32(_currentScene.VideoWindow.Location.X * imageScaling), Convert.ToInt32(_currentScene.VideoWindow.Location.Y * imageScalingY)),
									Color.FromArgb(_alphaChannelVideo.FadeIn, _playerOptions.VideoColorMask.Red,
										_playerOptions.VideoColorMask.Green, _playerOptions.VideoColorMask.Blue).ToArgb());
								_dxImageDefault.ImageSprite.End();
							}

							// The fade advances one step per rendered frame, and only after the
							// start delay has passed.
							if (_startTransition)
							{
								_alphaChannelVideo.Update();
							}
						}
						catch (Exception e)
						{
							LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, Draw Video Textures :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
						}

						// Draw Scene Items

						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Picture, null, _playerOptions.Index);
						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Web, null, _playerOptions.Index);
						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Text, null, _playerOptions.Index);
						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Ticker, null, _playerOptions.Index);

						// OSD layers are skipped entirely while an advert with audio plays.
						if (!_isAdvertPlaying)
						{
							// Draw On Screen Display

							if (!_displayOsdTimer.IntervalReached())
							{
								// The logo layer is drawn only while the logo timer set in Play
								// has not yet reported its interval reached.
								_currentScene.Update(ref _graphicsDevice, VisualObjectType.Osd, null, _playerOptions.Index);
							}

							// Now Playing

							if (_displayOsdNowPlaying.InIntervalPeriod())
							{
								try
								{
									// Now-playing is drawn only when an artist is known; a missing
									// player or now-playing entry throws NullReferenceException,
									// which is ignored for this frame.
									if (!string.IsNullOrEmpty(DLP.Player[_playerOptions.Index].NowPlaying.Artist))
									{
										_currentScene.Update(ref _graphicsDevice, VisualObjectType.Nowplayingbackground, null, _playerOptions.Index);
										_currentScene.Update(ref _graphicsDevice, VisualObjectType.Nowplayingtext, DLP.Player[_playerOptions.Index].NowPlaying, _playerOptions.Index);
									}
								}
								catch (NullReferenceException) { }
							}
							else if (_displayOsdNextPlaying.InIntervalPeriod())
							{
								try
								{
									// The next-playing window is checked only when the now-playing
									// window is not active, so the two never draw in the same
									// frame.
									if (!string.IsNullOrEmpty(DLP.Player[_playerOptions.Index].NextPlaying.Artist))
									{
										_currentScene.Update(ref _graphicsDevice, VisualObjectType.Nextplayingbackground, null, _playerOptions.Index);
										_currentScene.Update(ref _graphicsDevice, VisualObjectType.Nextplayingtext, DLP.Player[_playerOptions.Index].NextPlaying, _playerOptions.Index);
									}
								}
								catch (NullReferenceException) { }
							}
						}

						// Date and time are drawn even while an advert plays.
						_currentScene.Update(ref _graphicsDevice, VisualObjectType.Datetime, null, _playerOptions.Index);

						// Debug Information
						if (GLOBAL.MODE_DEBUG_VIDEO)
						{
							try
							{
								// Memory is private bytes / 1,000,000 with integer division, e.g.
								// 523,456,789 → 523.
								_debugText.Draw2DText("Memory\t\t\t: " + Convert.ToString(Process.GetCurrentProcess().PrivateMemorySize64 / 1000000) +
								                      "Mb" +
								                      " Frame Rate\t\t\t: " + _frameRate.FrameRate + "fps" +
								                      "\nChannel Name\t\t\t: " + _playerOptions.ZoneName +
								                      "\nChannel Index\t\t\t: " + _playerOptions.Index +
								                      "\nScreen Index\t\t\t: " + _playerOptions.ScreenIndex +
								                      "\nAdapter Index\t\t\t: " + _playerOptions.AdapterIndex +
								                      "\nMedia FileName\t\t\t: " + _currentMediaItem.FileName +
								                      "\nFrame Rate\t\t\t: " + _frameRate.Calculate() +
								                      "\nAlpha\t\t\t\t: FadeIn : " + _alphaChannelVideo.FadeIn + " FadeOut : " +
								                      _alphaChannelVideo.FadeOut +
								                      " Increment : " + _alphaChannelVideo.FadeIncrement +

								                      "\nScene Loaded\t\t\t: " + _currentVisualScene +
								                      "\nMaster Display Size\t\t: " + _masterDisplaySize +
								                      "\nDisplay Size\t\t\t: " + _gdiDisplayForm.VideoSize +
								                      "\nDisplay Location\t\t: " + _currentScene.VideoWindow.Location +
								                      "\nVideo Deck\t\t\t: " + _currentVideoDeck +
								                      "\nVideo A\t\t\t: " + _directXAudioVideoA.Position + "          " + _directXAudioVideoA.Count +
								                      "\nVideo B\t\t\t: " + _directXAudioVideoB.Position + "          " + _directXAudioVideoB.Count +
								                      "\nAudio A\t\t\t: " + _directXAudioPlayerA.Position + "          " + _directXAudioPlayerA.Count +
								                      "\nAudio B\t\t\t: " + _directXAudioPlayerB.Position + "          " + _directXAudioPlayerB.Count +
							                      "\nDirectX Params\t\t: " + _graphicsParams
							                      , 60, 60, Color.Red, JustifyText.Left);
							}
							catch (Exception e)
							{
								LogWriter.WriteLine(_playerOptions.Index,
									"RenderEnvironment, Draw Debug Information :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
							}
						}

						// Screen Identity
						if (GLOBAL.MODE_DEBUG_VIDEO_IDENTITY)
						{
							try
							{
								// The screen number is centred horizontally at a quarter of the
								// master height.
								_screenIdentityText.Draw2DText(_playerOptions.ScreenIndex.ToString(), 0, _masterDisplaySize.Height / 4, Color.WhiteSmoke, JustifyText.Centre);
							}
							catch (Exception e)
							{
								LogWriter.WriteLine(_playerOptions.Index,
									"RenderEnvironment, Draw Screen Identity :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
							}
						}

						// Transition Image

						if (_dxImageLoading != null)
						{
							// The loading image covers the whole video area until the deadline
							// from InitializeGraphics passes, then it stops being drawn.
							if (DateTime.Now.Ticks < _loadingTime)
							{
								_dxImageLoading.Draw(new Rectangle(0, 0, _gdiDisplayForm.VideoSize.Width, _gdiDisplayForm.VideoSize.Height),
									new Point(0, 0), 0, new Point(0, 0), Color.White);
							}
						}

						// End Scene
						_graphicsDevice.EndScene();

						// The same back buffer is presented to the preview window first; the
						// screen Present below still runs in the same frame.
						if (_playerOptions.PreviewVideo)
						{
							try
							{
								if (_ptrPreviewWindow != IntPtr.Zero)
								{
									_graphicsDevice.Present(_ptrPreviewWindow);
								}
							}
							catch
							{
								_ptrPreviewWindow = IntPtr.Zero;
								/* ignored */
							}
						}

						// Each tile shows its own part of the frame inset by the offsets. Example:
						// 1920x1080 master, 2x2 tiles, offsets 10 and 5, tile x=1 y=0 → source
						// (970, 5, 940, 530), target (960, 0, 960, 540).
						if (_playerOptions.VideoWallEnabled)
						{
							for (int x = 0; x < _playerOptions.HorizontalScreenCountX; x++)
							{
								for (int y = 0; y < _playerOptions.VerticleScreenCountY; y++)
								{
									var clientPositionX = (x * (_masterDisplaySize.Width / _playerOptions.HorizontalScreenCountX)) + _playerOptions.OffSetInPixelsX;
									var clientPositionY = (y * (_masterDisplaySize.Height / _playerOptions.VerticleScreenCountY)) + _playerOptions.OffSetInPixelsY;
									var clientWidth = (_masterDisplaySize.Width / _playerOptions.HorizontalScreenCountX) - (2 * _playerOptions.OffSetInPixelsX);
									var clientHeight = (_masterDisplaySize.Height / _playerOptions.VerticleScreenCountY) - (2 * _playerOptions.OffSetInPixelsY);

									var sourceRectangle = new Rectangle(clientPositionX, clientPositionY, clientWidth, clientHeight);

									var targetRectangleX = (x * (_masterDisplaySize.Width / _playerOptions.HorizontalScreenCountX));
									var targetRectangleY = (y * (_masterDisplaySize.Height / _playerOptions.VerticleScreenCountY));
									var targetRectangleWidth = (_masterDisplaySize.Width / _playerOptions.HorizontalScreenCountX);
									var targetRectangleHeight = (_masterDisplaySize.Height / _playerOptions.VerticleScreenCountY);

									var targetRectangle = new Rectangle(
										targetRectangleX,
										targetRectangleY,
										targetRectangleWidth,
										targetRectangleHeight);
									_graphicsDevice.Present(sourceRectangle, targetRectangle, null);
								}
							}
						}
						else
						{
							_graphicsDevice.Present();
						}
					}
					else
					{
						LogWriter.WriteLine(_playerOptions.Index, "Render Environment :: The device is not initialised", LogMode.Error, SourceThread.MediaPlayer);
						_graphicsDeviceReset = true;
					}
				}
			}
			catch (DeviceLostException e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, DeviceLostException :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
				_deviceLost = true;
			}
			catch (DeviceNotResetException e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, DeviceNotResetException :: " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
				_deviceLost = true;
			}
			catch (NullReferenceException e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
			catch (SEHException e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment, External Component Exception, Resetting Device :: " + e, LogMode.Error, SourceThread.MediaPlayer);
				_deviceLost = true;
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, "RenderEnvironment " + e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Keeps VideoWindowSize current and asks the channel's player to resize its video to the
		/// new size.
		/// </summary>
		private void GDIDisplayForm_VideoSizeChangedEvent(object sender, VideoSizeEventArgs e)
		{
			try
			{
				VideoWindowSize = e.VideoSize;
				DLP.Player[_playerOptions.Index].RequestCommand(PlayerCommands.VideoResize, 0, 0, e.VideoSize.Width, e.VideoSize.Height);
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, "GDIDisplayForm_VideoSizeChangedEvent :: " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Records the form's new layout so the render loop loads the same scene.
		/// </summary>
		private void GDIDisplayForm_LayoutChangedEvent(object sender, LayoutChangedEventArgs e)
		{
			try
			{
				_currentVisualScene = e.LayoutFile;
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, "GDIDisplayForm_LayoutChangedEvent :: " + ex.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Registered by Init; any change in display settings leads to a screen-configuration
		/// check.
		/// </summary>
		private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
		{
			try
			{
				CheckScreenConfiguration();
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, "SystemEvents_DisplaySettingsChanged :: " + ex.Message, LogMode.Error, SourceThread.Player);
			}
		}


		/// <summary>
		/// Saves a thumbnail of the back buffer as a BMP in the scenes directory, named after the
		/// current scene, e.g. "lobby.xml" → "lobby.bmp". It does nothing when no back buffer is
		/// set. The buffer is disposed and cleared in finally, so each capture needs a new one.
		/// </summary>
		public void CaptureScreenShot()
		{
			try
			{
				if (_graphicsBackBuffer != null)
				{
					using (GraphicsStream gs = SurfaceLoader.SaveToStream(ImageFileFormat.Bmp, _graphicsBackBuffer))
					{
						using (Image im = Image.FromStream(gs))
						{
							// The frame is scaled to GLOBAL's thumbnail width and height with
							// high-quality bicubic settings, without keeping the aspect ratio.
							using (Bitmap bm = new Bitmap(GLOBAL.THUMBNAIL_WIDTH, GLOBAL.THUMBNAIL_HEIGHT))
							{
								using (Graphics gr = Graphics.FromImage(bm))
								{
									gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
									gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
									gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
									gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
									gr.DrawImage(im, 0, 0, bm.Width, bm.Height);
								}

								bm.Save(DLP.GeneralSettings.ApplicationPath + GLOBAL.DIRECTORY_SEPERATOR + GLOBAL.DIRECTORY_SCENES + GLOBAL.DIRECTORY_SEPERATOR + Path.GetFileNameWithoutExtension(_currentVisualScene) + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
			finally
			{
				if (_graphicsBackBuffer != null)
				{
					_graphicsBackBuffer.Dispose();
					_graphicsBackBuffer = null;
				}
			}
		}

		/// <summary>
		/// Body of the display thread. It creates the form, publishes its handle and size for Init,
		/// wires its events and runs its message loop until the form closes. A normal close is
		/// turned into an error, which sets _exitThread and _deviceLost. An abort is swallowed. On
		/// any exit, a forced resolution is restored from the saved mode.
		/// </summary>
		public void DisplayShowDialog()
		{
			try
			{
				// Only channel 1 moves the cursor to a point taken from its size settings and
				// hides it.
				if (_playerOptions.Index == 1)
				{
					NativeMethods.SetCursorPos(_playerOptions.SizeY, _playerOptions.SizeY);
					NativeMethods.ShowHideCursor(false);
				}
			}
			catch (Exception exception)
			{
				LogWriter.WriteLine(_playerOptions.Index, "Error setting cursor: " + exception.Message, LogMode.Error, SourceThread.MediaPlayer);
			}

			try
			{
				// The form is disposed when the message loop ends or the thread is aborted; the
				// field keeps pointing at the disposed form.
				using (
					_gdiDisplayForm = new PlaybackDisplay(_playerOptions.Index, _playerOptions,
						new Point(_playerOptions.LocationX, _playerOptions.LocationY),
						new Size(_playerOptions.SizeX, _playerOptions.SizeY), _playerOptions.VideoWindowsOnTop))
				{
					AdjustVideoWindow(false);
					VideoHandle = _gdiDisplayForm.DisplayHandle;
					VideoWindowSize = _gdiDisplayForm.VideoSize;
					_gdiDisplayForm.VideoSizeChangedEvent += GDIDisplayForm_VideoSizeChangedEvent;
					_gdiDisplayForm.LayoutChangedEvent += GDIDisplayForm_LayoutChangedEvent;

					// Init polls VideoHandle, so this error leaves it waiting; the check runs
					// after the handle is already published.
					if (VideoHandle == IntPtr.Zero)
					{
						throw new Exception("No handle for video window");
					}

					LogWriter.WriteLine(_playerOptions.Index, "Presenting Video Window " + VideoHandle + " " + VideoWindowSize, LogMode.Information,
						SourceThread.MediaPlayer);

					// Blocks this thread until the form closes.
					Application.Run(_gdiDisplayForm);

					throw new Exception("Video Player " + _playerOptions.Index + " has closed unexpectantly");
				}
			}
			catch (ThreadAbortException) { }
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
				_exitThread = true;
				_deviceLost = true;
			}
			finally
			{
				// Restores the saved mode only if ForceResolution is on and the saved mode has a
				// nonzero width and height.
				if (_playerOptions.ForceResolution && _currentDisplayMode.Width != 0 && _currentDisplayMode.Height != 0)
				{
					LogWriter.WriteLine(_playerOptions.Index, "Setting Display to " + _currentDisplayMode.Width + "x" + _currentDisplayMode.Height + " " + _currentDisplayMode.Frequency + "Hz", LogMode.Information, SourceThread.Player);
					DisplayManager.SetDisplaySettings(_currentDisplayMode);
				}
			}
		}

		/// <summary>
		/// Render-thread loop: rebuild the device when _graphicsDeviceReset is set, otherwise
		/// recover when _deviceLost is set, otherwise draw a frame. It sleeps after every pass,
		/// including failed ones: SleepRate ms, or 30 ms when SleepRate is 0. Exceptions are logged
		/// per pass so the loop continues until _exitThread is set.
		/// </summary>
		[STAThread]
		private void RenderProcess()
		{
			try
			{
				while (_exitThread == false)
				{
					try
					{
						if (_graphicsDeviceReset)
						{
							if (InitializeGraphics(VideoHandle))
							{
								_graphicsDeviceReset = false;
								_deviceLost = false;
								LogWriter.WriteLine(_playerOptions.Index, "Graphics initialised Ok", LogMode.Information, SourceThread.MediaPlayer);
							}
							else
							{
								LogWriter.WriteLine(_playerOptions.Index, "Graphics failed to initialise!", LogMode.Warning, SourceThread.MediaPlayer);
							}
						}
						else if (_deviceLost)
						{
							LogWriter.WriteLine(_playerOptions.Index, "The graphics device was lost trying to recover!", LogMode.Warning, SourceThread.MediaPlayer);
							Thread.Sleep(500);
							// Resources are released before TestCooperativeLevel and Reset. If
							// recovery succeeds, the now-null sprites still trigger a full rebuild
							// on the next RenderEnvironment pass.
							OnGraphicsDeviceReset(null, new EventArgs());
							RecoverDevice();
						}
						else
						{
							RenderEnvironment();
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}

					try
					{
						if (_playerOptions.SleepRate == 0)
						{
							Thread.Sleep(30);
						}
						else
						{
							Thread.Sleep(_playerOptions.SleepRate);
						}
					}
					catch (Exception e)
					{
						LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
					}
				}
			}
			catch (Exception e)
			{
				LogWriter.WriteLine(_playerOptions.Index, e.Message, LogMode.Error, SourceThread.MediaPlayer);
			}
		}

		/// <summary>
		/// Draws a deck's current video texture into the given rectangle with the channel colour
		/// mask and the given alpha. It returns quietly when the player, allocator, texture or
		/// sprite is missing. The player's AllocatorLock is held while the texture is read and
		/// drawn. Scaling maps the destination origin into texture space: a 1920-wide texture drawn
		/// 1280 wide gives 1.5. Errors set _deviceLost and are rethrown to RenderEnvironment's
		/// video catch.
		/// </summary>
		private void DrawVideoSprite(DirectXAudioVideo2 player, Sprite videosprit, int x, int y, float width, float height, int alpha)
		{
			try
			{
				if (player?.VideoAllocator == null)
				{
					return;
				}

				if (player.VideoAllocator.Texture == null)
				{
					return;

				}

				if (videosprit == null)
				{
					return;
				}

				lock (player.AllocatorLock)
				{
					videosprit.Begin(SpriteFlags.AlphaBlend);
					var textureDescription = player.VideoAllocator.Texture.GetLevelDescription(0);
					var imageScaling = textureDescription.Width / width;

					textureDescription = player.VideoAllocator.Texture.GetLevelDescription(0);
					var imageScalingY = textureDescription.Height / height;
					videosprit.Draw2D(player.VideoAllocator.Texture,
						new Rectangle(0, 0, player.VideoAllocator.TextureSize.Width, player.VideoAllocator.TextureSize.Height),
						new Rectangle(x, y, (int)width, (int)height), _currentScene.VideoWindow.RotationCentre,
						_currentScene.VideoWindow.RotationAngle,
						new Point(Convert.ToInt32(x * imageScaling), Convert.ToInt32(y * imageScalingY)),
						Color.FromArgb(alpha, _playerOptions.VideoColorMask.Red, _playerOptions.VideoColorMask.Green,
							_playerOptions.VideoColorMask.Blue).ToArgb());
					videosprit.End();
				}
			}
			catch (Exception ex)
			{
				LogWriter.WriteLine(_playerOptions.Index, "DrawVideoSprite Error: " + ex.Message, LogMode.Error,
					SourceThread.MediaPlayer);
				_deviceLost = true;
				throw;
			}
		}

		/// <summary>
		/// Returns the deck that last received an item: the video deck for non-visual requests on a
		/// video channel, otherwise the audio deck. It may be null in modes that did not create
		/// that pair.
		/// </summary>
		public IVideoMediaPlayer GetCurrentPlayer(bool visualMode)
		{
			try
			{
				if (!visualMode && _playerOptions.HasVideo)
				{
					return (_videoPlayerDeck == PlayerDeck.PlayerA) ? _directXAudioVideoA : _directXAudioVideoB;
				}

				return (_audioPlayerDeck == PlayerDeck.PlayerA) ? _directXAudioPlayerA : _directXAudioPlayerB;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
