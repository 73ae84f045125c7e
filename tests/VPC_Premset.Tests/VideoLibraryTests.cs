/*
 * Builds a capture source, a sample-grabbing acquire component and a VMR9 preview on a shared
 * DirectorComponent, then checks the pin chain, graph state changes, frame and format handling,
 * overlay drawing and the WorkingThread call order. Each test owns its director inside a using
 * block and stops the graph before it is disposed. Components join a graph only by having their
 * DirectorComponent set, and the tests show the graph is then already running. One test reaches a
 * non-public grabber method through reflection and calls the grabber callback directly to feed a
 * hand-built frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary.Acquire.Controls;
using de.belderio.VideoLibrary.Controls;
using de.belderio.VideoLibrary.Preview;
using de.belderio.VideoLibrary.Source;
using de.belderio.VideoLibrary.Source.WDM.Controls;
using DirectShowLib;
using Xunit;

namespace VPC_Premset.Tests
{
	// The video library as its components join it: a VideoGraph of capture source, sample grabber and VMR9
	// renderer on the DirectShow stand-in (stubs/DirectShowLib, 320x240 RGB32 frames at 30 fps), and WorkingThread.
	public class VideoLibraryTests
	{
		/// <summary>
		/// Milliseconds for every WaitOne and GetImage wait, so a stalled graph fails the test
		/// after ten seconds instead of hanging.
		/// </summary>
		private const int Timeout = 10000;

		[Fact]
		public void CaptureSourceGrabberAndRendererRunAndStopInAVideoGraph()
		{
			using (Form window = new Form())
			using (DirectorComponent director = new DirectorComponent())
			{
				HyperVCamComponent source = new HyperVCamComponent();
				AcquireComponent acquire = new AcquireComponent();
				PreviewComponent preview = new PreviewComponent();
				// The renderer gets its window before it joins, because the renderer test shows a
				// preview without a handle leaves the capture pin unconnected.
				preview.HWnd = window.Handle;
				source.DirectorComponent = director;
				acquire.DirectorComponent = director;
				preview.DirectorComponent = director;

				// No Run call precedes this, so joining the three components is what connects and
				// starts the graph.
				Assert.Equal(GraphState.Running, director.Director.State);
				IBasePin capturePin = (source.Filter as IVideoSource).CapturePin;
				// The filters are chained source to grabber to renderer, as the connected pins
				// show.
				Assert.Same(acquire.Filter, capturePin.ConnectedPin.Filter);
				Assert.Same(preview.Filter, acquire.Filter.OutputPins[0].ConnectedPin.Filter);
				Assert.Equal(new Size(320, 240), new Size(acquire.Width, acquire.Height));
				Assert.Equal(320, ((IScrollable)preview.Filter.FilterImpl).NativeWidth);

				// Each transition returns true on success, and the sequence covers stop to run,
				// run to pause, pause to run and run to stop.
				Assert.True(director.Director.Stop());
				Assert.Equal(GraphState.Stopped, director.Director.State);
				Assert.True(director.Director.Run());
				Assert.Equal(GraphState.Running, director.Director.State);
				Assert.True(director.Director.Pause());
				Assert.Equal(GraphState.Paused, director.Director.State);
				Assert.True(director.Director.Run());
				Assert.True(director.Director.Stop());
				Assert.Equal(GraphState.Stopped, director.Director.State);
			}
		}

		[Fact]
		public void AcquireComponentRaisesItsImageEventAndAveragesSynchronousImages()
		{
			using (DirectorComponent director = new DirectorComponent())
			{
				HyperVCamComponent source = new HyperVCamComponent();
				AcquireComponent acquire = new AcquireComponent();
				source.DirectorComponent = director;
				acquire.DirectorComponent = director;

				Bitmap image = null;
				ManualResetEvent acquired = new ManualResetEvent(false);
				// While Push is on, the event can fire for every frame, so only the first bitmap
				// is kept and signalled and later ones are disposed here.
				acquire.AcquireEvent += delegate(object sender, AcquireEventArgs args)
				{
					if (image == null)
					{
						image = args.bitmap;
						acquired.Set();
					}
					else
						args.bitmap.Dispose();
				};
				acquire.Push = true;
				Assert.True(acquired.WaitOne(Timeout));
				Assert.Equal(new Size(320, 240), image.Size);
				// Neighbouring pixels differ, which shows the frame holds real content rather than
				// a blank buffer.
				Assert.NotEqual(image.GetPixel(0, 0), image.GetPixel(1, 0));
				Assert.Equal(PixelFormat.Format32bppRgb, acquire.Format);

				int images = 0;
				// args.no counts from zero, so after the third averaged frame images is 3.
				acquire.SyncAcquireEvent += delegate(object sender, SyncAcquireEventArgs args) { images = args.no + 1; };
				acquire.ContinuousMode = true;
				Bitmap average;
				Assert.True(acquire.GetImage(3, Timeout, out average));
				Assert.Equal(3, images);
				Assert.Equal(new Size(320, 240), average.Size);
				Assert.Equal(PixelFormat.Format32bppRgb, average.PixelFormat);
				// The graph is stopped so that no live frames arrive while the hand-built frame
				// below is pushed.
				director.Director.Stop();

				// a source whose first format is RGB24: its bottom-up frame becomes an upright 24-bit image
				VideoSampleGrabber grabber = (VideoSampleGrabber)acquire.Filter;
				MethodInfo setMediaType = typeof(VideoSampleGrabber).GetMethod("SetMediaType", BindingFlags.NonPublic | BindingFlags.Instance);
				setMediaType.Invoke(grabber, new object[] { "RGB24" });
				// 320x240 at 3 bytes per pixel; the first byte of each row, the blue value of its
				// first pixel, holds the row number 0 to 239.
				byte[] frame = new byte[320 * 240 * 3];
				for (int y = 0; y < 240; y++)
					frame[y * 320 * 3] = (byte)y;
				image = null;
				acquire.Push = true;
				GCHandle pinned = GCHandle.Alloc(frame, GCHandleType.Pinned);
				// The array is pinned so its address stays valid during the callback, and it is
				// freed in finally even if the callback throws.
				try { ((ISampleGrabberCB)grabber.FilterImpl).BufferCB(0, pinned.AddrOfPinnedObject(), frame.Length); }
				finally { pinned.Free(); }
				Assert.Equal(PixelFormat.Format24bppRgb, image.PixelFormat);
				// The buffer is bottom-up, so its last row (row 239) becomes the image's top row
				// and pixel (0,0) has blue 239.
				Assert.Equal(239, image.GetPixel(0, 0).B);

				// plain 16-bit and signed 14-bit grey sources give 16-bit grey images
				foreach (string codec in new[] { "Y16", "Y14S" })
				{
					setMediaType.Invoke(grabber, new object[] { codec });
					Assert.Equal(PixelFormat.Format16bppGrayScale, acquire.Format);
				}
			}
		}

		[Fact]
		public void ASourceFormatSetOnTheCapturePinReachesTheGrabber()
		{
			using (DirectorComponent director = new DirectorComponent())
			{
				HyperVCamComponent source = new HyperVCamComponent();
				AcquireComponent acquire = new AcquireComponent();
				source.DirectorComponent = director;
				acquire.DirectorComponent = director;
				VideoFormatControl formats = new VideoFormatControl();
				source.CaptureFormatControl = formats;

				// The pin offers six formats, and the last one is the larger 640x480 mode used
				// below.
				Assert.Equal(6, formats.Items.Count);
				Assert.Equal("640x480 RGB32 30 fps", formats.Items[5].ToString());
				IVideoConfig config = (IVideoConfig)formats.Pin;
				List<VideoFormat> large = config.GetVideoFormatList(new Size(640, 480), "RGB32", 0);
				Assert.Single(large);
				// Setting a format on the capture pin while the graph exists must carry through to
				// the grabber, which then reports 640x480.
				config.SetFormat(large[0]);

				Assert.Equal(GraphState.Running, director.Director.State);
				Assert.Equal(new Size(640, 480), new Size(acquire.Width, acquire.Height));
				VideoFormat current;
				((IVideoConfig)(source.Filter as IVideoSource).CapturePin).GetFormat(out current);
				Assert.Equal(new Size(640, 480), current.size);
				director.Director.Stop();
			}
		}

		[Fact]
		public void VideoRendererWithVmr9TakesAWindowHandleAndADisplayMode()
		{
			using (Form window = new Form())
			using (DirectorComponent director = new DirectorComponent())
			{
				HyperVCamComponent source = new HyperVCamComponent();
				PreviewComponent preview = new PreviewComponent();
				source.DirectorComponent = director;
				preview.DirectorComponent = director;
				VideoRenderer renderer = (VideoRenderer)preview.Filter;
				// The preview has joined but has no window yet, so nothing is connected to the
				// capture pin.
				Assert.Null((source.Filter as IVideoSource).CapturePin.ConnectedPin);

				renderer.HWnd = window.Handle;
				Assert.Equal(window.Handle, renderer.HWnd);
				Assert.Same(renderer, (source.Filter as IVideoSource).CapturePin.ConnectedPin.Filter);
				Assert.Equal(240, ((IScrollable)renderer.FilterImpl).NativeHeight);

				// Starting from Scale lets the later check prove the event fired with Twofold.
				VideoDisplayMode shown = VideoDisplayMode.Scale;
				renderer.DisplayModeEvent += delegate(object sender, VideoDisplayModeEventArgs args) { shown = args.dspMode; };
				renderer.DisplayMode = VideoDisplayMode.Twofold;
				Assert.Equal(VideoDisplayMode.Twofold, renderer.DisplayMode);
				Assert.Equal(VideoDisplayMode.Twofold, shown);

				// a live overlay drawn on the running renderer as LiveOverlayDrawer does: its Graphics is free to dispose after
				// (under Mono, the finalizer's Dispose of a Graphics whose HDC is still taken ends the process)
				IOverlay overlay = (IOverlay)renderer.FilterImpl;
				// Graphics comes from the overlay, is drawn on, handed back with DrawOverlay and
				// ReleaseGraphics, and only then disposed.
				Graphics graphics = overlay.GetGraphics();
				graphics.DrawRectangle(Pens.Red, 20, 10, 60, 40);
				overlay.DrawOverlay(graphics);
				overlay.ReleaseGraphics(graphics);
				graphics.Dispose();
				director.Director.Stop();
			}
		}

		/// <summary>
		/// Counts each lifecycle hook and signals events, so the test can wait on the background
		/// thread without polling.
		/// </summary>
		private class CountingThread : WorkingThread
		{
			public int starts, works, ends;
			public readonly ManualResetEvent worked = new ManualResetEvent(false), ended = new ManualResetEvent(false);

			protected override void StartWork()
			{
				starts++;
			}

			protected override void DoWork()
			{
				// The signal is set after the third DoWork, which shows the work loop repeats
				// rather than running once.
				if (++works == 3)
					worked.Set();
			}

			protected override void EndWork()
			{
				ends++;
				ended.Set();
			}
		}

		[Fact]
		public void WorkingThreadCallsStartWorkDoWorkAndEndWork()
		{
			// No start call follows, so construction alone starts the worker thread.
			CountingThread thread = new CountingThread();

			Assert.True(thread.worked.WaitOne(Timeout));
			// Terminate ends the loop, and EndWork must follow exactly once.
			thread.Terminate();
			Assert.True(thread.ended.WaitOne(Timeout));
			Assert.Equal(1, thread.starts);
			// Only a lower bound is checked, since DoWork can run again between the signal and
			// Terminate.
			Assert.True(thread.works >= 3);
			Assert.Equal(1, thread.ends);
		}
	}
}
