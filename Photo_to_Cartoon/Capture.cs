/*
 * Shows a live webcam preview and grabs one still frame on request. The constructor builds a
 * DirectShow graph in which the first video input device feeds a Smart Tee. The tee's Preview pin
 * goes to a Sample Grabber forced to RGB24, and its Capture pin drives a video renderer hosted
 * inside videoPanel. A capture click sets wantImage and blocks on imageReady until BufferCB, on
 * the streaming thread, copies one frame into an unmanaged buffer; the handler then turns that
 * buffer into a Bitmap. Closing tears the graph down but only hides the form, so a caller can
 * still read image and mode.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using CustomGUI;


namespace Photo_to_Cartoon {
	public partial class Capture :Form, ISampleGrabberCB, IDisposable {
		/// <summary>
		/// SetMode maps each value to the toolbar buttons that are enabled; Captured means image
		/// holds a frame the caller can take.
		/// </summary>
		public enum Mode {None, Captured, Preview}
		const int WM_GRAPHNOTIFY = 0x8000 + 1;

		/// <summary>
		/// Used by BufferCB to copy the grabber's frame bytes into buffer.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
			private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

		/// <summary>
		/// Unmanaged frame buffer: allocated per capture in btnCapture_Click, filled by BufferCB,
		/// and freed and reset to zero once the frame is converted or the capture fails.
		/// </summary>
		IntPtr buffer = IntPtr.Zero;

		/// <summary>
		/// Last captured frame; set to null on cancel or when the graph cannot be built, and
		/// disposed before being replaced.
		/// </summary>
		public Bitmap image;
		public Mode mode;

		IGraphBuilder graphBuilder = null;
		ICaptureGraphBuilder2 captureGraphBuilder = null;
		IVideoWindow videoWindow = null;
		IMediaControl mediaControl = null;
		IBaseFilter sourceFilter = null;
		ISampleGrabber sampleGrabber = null;
		IBaseFilter videoRenderer = null;
		IBaseFilter smartTeeFilter = null;
		IPin pinOut = null, pinPreviewOut = null, pinRendererIn = null;
		IPin pinSampleGrabberIn, pinSampleGrabberOut, pinSmartTeeIn;

		/// <summary>
		/// Signalled by BufferCB once a frame is copied; it is also the lock object guarding
		/// wantImage and buffer between the UI and streaming threads.
		/// </summary>
		System.Threading.ManualResetEvent imageReady;
		bool wantImage = false;
		int videoWidth, videoHeight, videoStride;
			
		/// <summary>
		/// Mode.None is set first so Capture stays disabled unless BuildGraph succeeds; on failure
		/// only Cancel is usable.
		/// </summary>
		public Capture() {
			InitializeComponent();
			SetMode(Mode.None);

			imageReady = new System.Threading.ManualResetEvent(false);
			if (BuildGraph()) SetMode(Mode.Preview);
		}



		/// <summary>
		/// Any failing HRESULT is raised by Utils.ThrowException and ends in the catch, which shows
		/// the message and returns false. Interfaces already created remain in the fields until
		/// CloseInterfaces releases them.
		/// </summary>
		public bool BuildGraph() {
			int hr = 0;
			
			try {
				//Allocate interfaces
				graphBuilder = (IGraphBuilder) new FilterGraph();
				captureGraphBuilder = (ICaptureGraphBuilder2) new CaptureGraphBuilder2();
				mediaControl = (IMediaControl) graphBuilder;
				videoWindow = (IVideoWindow) graphBuilder;
				
				//Setup FilterGraph
				hr = captureGraphBuilder.SetFiltergraph(graphBuilder);
				Utils.ThrowException(hr);

				//Setup Source Filter
				sourceFilter = FindCaptureDevice();
				hr = graphBuilder.AddFilter(sourceFilter, "Video Capture");
				Utils.ThrowException(hr);

				//Setup Source Filter Video Output Pin
				pinPreviewOut = null;
				// Takes the first video output pin (index 0) of the device.
				hr = captureGraphBuilder.FindPin(sourceFilter, PinDirection.Output, null, (WrapperGuid) MediaType.Video, false, 0, out pinOut);
				Utils.ThrowException(hr);
				
				//Setup up SmartTee
				smartTeeFilter = (IBaseFilter) new SmartTee();
				hr = graphBuilder.AddFilter(smartTeeFilter, "Smart Tee");
				Utils.ThrowException(hr);
				hr = smartTeeFilter.FindPin("Input", out pinSmartTeeIn);
				Utils.ThrowException(hr);
				hr = graphBuilder.Connect(pinOut, pinSmartTeeIn);
				Utils.ThrowException(hr);
				//Preview connection
				hr = smartTeeFilter.FindPin("Preview", out pinPreviewOut);
				Utils.ThrowException(hr);
				//Capture connection
				Marshal.ReleaseComObject(pinOut);
				hr = smartTeeFilter.FindPin("Capture", out pinOut);
				Utils.ThrowException(hr);
				
				//Setup up Sample Grabber
				sampleGrabber = new SampleGrabber() as ISampleGrabber;
				// The RGB24 type must be set before connecting, so that negotiation delivers the
				// 24bpp layout that btnCapture_Click assumes.
				ConfigureSampleGrabber(sampleGrabber);
				graphBuilder.AddFilter((IBaseFilter) sampleGrabber, "Sample Grabber");
				hr = ((IBaseFilter) sampleGrabber).FindPin("In", out pinSampleGrabberIn);
				Utils.ThrowException(hr);
				hr = ((IBaseFilter) sampleGrabber).FindPin("Out", out pinSampleGrabberOut);
				Utils.ThrowException(hr);

				//Setup Video Renderer
				videoRenderer = (IBaseFilter) new VideoRenderer();
				hr = graphBuilder.AddFilter(videoRenderer, "Video Renderer");
				Utils.ThrowException(hr);
				videoRenderer.FindPin("In", out pinRendererIn);

				//Connect all filters
				hr = graphBuilder.Connect(pinPreviewOut, pinSampleGrabberIn);
				Utils.ThrowException(hr);

				hr = graphBuilder.Connect(pinOut, pinRendererIn);
				Utils.ThrowException(hr);
				
				//Save Sample Size
				SaveSizeInfo(sampleGrabber);

				//Show Video on Panel
				SetupVideoWindow();

				//Start Video running
				hr = mediaControl.Run();
				Utils.ThrowException(hr);
				return true;
			} catch (Exception ex) {
				MessageBox.Show(ex.Message);
				image = null;
				return false;
			}
		}

		void SaveSizeInfo(ISampleGrabber sampleGrabber) {
			int hr;
			AMMediaType mediaType = new AMMediaType();
			
			//Get information about the Sample Format
			hr = sampleGrabber.GetConnectedMediaType(mediaType);
			Utils.ThrowException(hr);
			// Only a VideoInfo format block is understood; anything else aborts BuildGraph through
			// its catch.
			if ((mediaType.formatType != FormatType.VideoInfo) || (mediaType.pbFormat == IntPtr.Zero)) {
				throw new NotSupportedException("Unknown Sample Grabber Media Format");
			}
			VideoInfoHeader videoInfoHeader = (VideoInfoHeader) Marshal.PtrToStructure(mediaType.pbFormat, typeof(VideoInfoHeader));
			videoWidth = videoInfoHeader.BmiHeader.Width;
			videoHeight = videoInfoHeader.BmiHeader.Height;
			// For a 640-pixel-wide RGB24 frame (BitCount 24), stride = 640 × 3 = 1920 bytes.
			videoStride = videoWidth * (videoInfoHeader.BmiHeader.BitCount / 8);

			Utils.FreeAMMediaType(mediaType);
			mediaType = null;
		}

		void ConfigureSampleGrabber(ISampleGrabber sampleGrabber) {
			int hr;
			AMMediaType mediaType = new AMMediaType();
			mediaType.majorType = MediaType.Video;
			mediaType.subType = MediaSubType.RGB24;
			mediaType.formatType = FormatType.VideoInfo;
			hr = sampleGrabber.SetMediaType(mediaType);
			Utils.ThrowException(hr);

			Utils.FreeAMMediaType(mediaType);
			mediaType = null;

			// Mode 1 makes the grabber call BufferCB with a pointer to the frame bytes, rather
			// than SampleCB.
			hr = sampleGrabber.SetCallback(this, 1);
			Utils.ThrowException(hr);
		}

		public IBaseFilter FindCaptureDevice() {
			ArrayList devicesofcat = new ArrayList();
			devicesofcat.AddRange(Device.GetDevicesOfCat(FilterCategory.VideoInputDevice));
			object filterObject;
			// With no video device the list is empty, and indexing it throws; BuildGraph catches
			// this and reports failure.
			Device device = (Device) devicesofcat[0];
			Guid filterGuid = typeof(IBaseFilter).GUID;
			device.Moniker.BindToObject(null, null, ref filterGuid, out filterObject);
			return (IBaseFilter) filterObject;
		}

		/// <summary>
		/// Stops the graph and detaches the video window from the panel before releasing anything.
		/// Every field is nulled afterwards, so a second call does nothing.
		/// </summary>
		private void CloseInterfaces() {
			if (mediaControl != null) mediaControl.Stop();
			if (videoWindow != null) {
				videoWindow.put_Visible(OABool.False);
				videoWindow.put_Owner(IntPtr.Zero);
			}

			if (mediaControl != null) {
				mediaControl.Stop();
				Marshal.ReleaseComObject(mediaControl);
				mediaControl = null;
			}
			if (graphBuilder != null) {
				Marshal.ReleaseComObject(graphBuilder);
				graphBuilder = null;
			}
			if (captureGraphBuilder != null) {
				Marshal.ReleaseComObject(captureGraphBuilder);
				captureGraphBuilder = null;
			}
			if (sourceFilter != null) {
				Marshal.ReleaseComObject(sourceFilter);
				sourceFilter = null;
			}
			if (smartTeeFilter != null) {
				Marshal.ReleaseComObject(smartTeeFilter);
				smartTeeFilter = null;
			}
			if (sampleGrabber != null) {
				Marshal.ReleaseComObject(sampleGrabber);
				sampleGrabber = null;
			}
			if (videoWindow != null) {
				Marshal.ReleaseComObject(videoWindow);
				videoWindow = null;
			}
			if (videoRenderer != null) {
				Marshal.ReleaseComObject(videoRenderer);
				videoRenderer = null;
			}

			if (pinOut != null) {
				Marshal.ReleaseComObject(pinOut);
				pinOut = null;
			}
			if (pinPreviewOut != null) {
				Marshal.ReleaseComObject(pinPreviewOut);
				pinPreviewOut = null;
			}
			if (pinRendererIn != null) {
				Marshal.ReleaseComObject(pinRendererIn);
				pinRendererIn = null;
			}
			if (pinSampleGrabberIn != null) {
				Marshal.ReleaseComObject(pinSampleGrabberIn);
				pinSampleGrabberIn = null;
			}
			if (pinSampleGrabberOut != null) {
				Marshal.ReleaseComObject(pinSampleGrabberOut);
				pinSampleGrabberOut = null;
			}
			if (pinSmartTeeIn != null) {
				Marshal.ReleaseComObject(pinSmartTeeIn);
				pinSmartTeeIn = null;
			}

			GC.Collect();
		}
		
		/// <summary>
		/// Scales the video to fit the panel and centres it horizontally. With a 300×200 panel and
		/// 640×480 video, zoom = min(0.469, 0.417) = 0.417, giving a 266×200 window at x = 16.
		/// </summary>
		public void SetupVideoWindow() {
			int hr = 0;

			//Set the Video Window
			hr = videoWindow.put_Owner(videoPanel.Handle);
			Utils.ThrowException(hr);

			hr = videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren);
			Utils.ThrowException(hr);

			int x, y;
			hr = videoWindow.get_Width(out x);
				hr = videoWindow.get_Height(out y);
				
				Size canvas = videoPanel.ClientSize;
				float zoomFactor = Math.Min((float) canvas.Width / x, (float) videoPanel.ClientSize.Height / y);
				videoWindow.SetWindowPosition((int) (0.5 * (videoPanel.ClientSize.Width - x * zoomFactor)), 0, (int) (x * zoomFactor), (int) (y * zoomFactor));

			hr = videoWindow.put_Visible(OABool.True);
			Utils.ThrowException(hr);
		}


		/// <summary>
		/// Clearing image tells the caller nothing was taken; FormClosing still resets the mode and
		/// releases the graph.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			image = null;
			Close();
		}

		/// <summary>
		/// Close is cancelled and the form hidden, so the caller can still read image and mode. The
		/// graph is released here, and nothing in this class rebuilds it.
		/// </summary>
		private void Capture_FormClosing(object sender, FormClosingEventArgs e) {
			SetMode(Mode.None);
			CloseInterfaces();
			e.Cancel = true;
			Hide();
		}

		/// <summary>
		/// Not selected by SetCallback mode 1; if it is called, the sample is released at once.
		/// </summary>
		int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample) {
			Marshal.ReleaseComObject(pSample);
			return 0;
		}
		
		/// <summary>
		/// Runs on the streaming thread for every frame but copies only while wantImage is set.
		/// Clearing the flag ensures exactly one frame is taken, and the copy is capped at the
		/// allocated buffer size.
		/// </summary>
		int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen) {
			lock (imageReady) {
				if (wantImage) {
					wantImage = false;
					CopyMemory(buffer, pBuffer, Math.Min(BufferLen, Math.Abs(videoStride) * videoHeight));
					imageReady.Set();
				}
			}
			return 0;
		}

		private void SetMode(Mode mode) {
			this.mode = mode;
			switch (mode) {
				case Mode.None:
					btnCapture.Enabled = false;
					btnAccept.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case Mode.Preview:
					btnCapture.Enabled = true;
					btnAccept.Enabled = false;
					btnCancel.Enabled = true;
					break;
				case Mode.Captured:
					btnCapture.Enabled = true;
					btnAccept.Enabled = true;
					btnCancel.Enabled = true;
					break;
			}
		}
		
		/// <summary>
		/// Resets the event before raising the flag, so an earlier signal cannot satisfy this wait.
		/// The UI thread blocks for up to 10 seconds.
		/// </summary>
		private void btnCapture_Click(object sender, EventArgs e) {
			imageReady.Reset();
			buffer = Marshal.AllocCoTaskMem(Math.Abs(videoStride) * videoHeight);
			try {
				wantImage = true;
				if (!imageReady.WaitOne(10000, false)) throw new Exception("Timeout waiting to get image");
				if (image != null) image.Dispose();
				// This Bitmap only points into buffer, so it is copied into image before buffer is
				// freed.
				Bitmap frame = new Bitmap(videoWidth, videoHeight, videoStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, buffer);
				image = new Bitmap(frame);
				frame.Dispose();
				// RGB24 frames arrive bottom-up; Rotate180FlipX is equivalent to a vertical flip,
				// which puts the frame upright.
				image.RotateFlip(RotateFlipType.Rotate180FlipX);
				pbxImage.Image = image;
				Marshal.FreeCoTaskMem(buffer);
				buffer = IntPtr.Zero;
				SetMode(Mode.Captured);
			} catch {
				// The lock stops BufferCB from writing into buffer while it is being freed after a
				// timeout; the exception is then rethrown.
				lock (imageReady) {
					wantImage = false;
					Marshal.FreeCoTaskMem(buffer);
					buffer = IntPtr.Zero;
				}
				throw;
			}
		}

		/// <summary>
		/// Just closes the form; FormClosing hides it, leaving image and Mode.Captured for the
		/// caller.
		/// </summary>
		private void btnAccept_Click(object sender, EventArgs e) {
			Close();
		}

		private void tsbHelp2_Click(object sender, EventArgs e) {
			Help.ShowHelp(this, "Photo_to_Cartoon_Help.chm", HelpNavigator.Topic, "Loading_a_Photo.html");
		}
	}
}
