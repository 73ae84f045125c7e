/*
 * Checks the PerformanceTime counter wrappers against a stopwatch and checks that
 * YuvImageConverter copies a frame byte for byte.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using de.belderio.HORST;
using de.belderio.Media;
using Xunit;

namespace VPC_Premset.Tests
{
	// The Windows DLL calls of the first commit, run under Mono through stubs/win32 (App.config's dllmap).
	public class Win32Tests
	{
		[Fact]
		public void PerformanceTimeMeasuresARealInterval()
		{
			// The counter is read before the stopwatch starts and after it stops, so its interval
			// is at least the stopwatch's; the extra second allows for scheduling delays.
			long start = PerformanceTime.PerformanceCounter;
			Stopwatch stopwatch = Stopwatch.StartNew();
			Thread.Sleep(200);
			stopwatch.Stop();
			double seconds = (PerformanceTime.PerformanceCounter - start) / (double)PerformanceTime.PerformanceFrequency;

			Assert.InRange(seconds, stopwatch.Elapsed.TotalSeconds, stopwatch.Elapsed.TotalSeconds + 1.0);
			Assert.True(PerformanceTime.TimeStamp > 0);
		}

		[Fact]
		public void ImageConverterCopiesTheFrameWithCopyMemory()
		{
			// A 64x4 frame with two bytes per pixel, filled with a pattern that wraps at 256 so a
			// misplaced byte shows up.
			byte[] frame = new byte[64 * 4 * 2];
			for (int i = 0; i < frame.Length; i++)
				frame[i] = (byte)(i * 7);
			GCHandle pin = GCHandle.Alloc(frame, GCHandleType.Pinned);
			YuvImageConverter converter = new YuvImageConverter();
			try
			{
				converter.SetImageData(pin.AddrOfPinnedObject(), frame.Length, 64, 4);
			}
			finally
			{
				// The pin is released before the data is compared, so the converter has to hold
				// its own copy of the frame.
				pin.Free();
			}

			Assert.Equal(frame, converter.GetRawData());
			Assert.Equal(64, converter.GetRawImageWidth());
		}
	}
}
