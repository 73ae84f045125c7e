// Stand-in for DirectShow's COM interop: the machinery behind the coclasses (filters, pins, media types, the
// capture devices and their frames), internal to the stand-in but for the filter base class.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace DirectShowLib
{
	internal static class HResult
	{
		internal const int E_NOINTERFACE = unchecked((int)0x80004002);
		internal const int E_FAIL = unchecked((int)0x80004005);
		internal const int E_INVALIDARG = unchecked((int)0x80070057);
		internal const int VFW_E_INVALIDMEDIATYPE = unchecked((int)0x80040200);
		internal const int VFW_E_ALREADY_CONNECTED = unchecked((int)0x80040204);
		internal const int VFW_E_NO_ACCEPTABLE_TYPES = unchecked((int)0x80040207);
		internal const int VFW_E_INVALID_DIRECTION = unchecked((int)0x80040208);
		internal const int VFW_E_NOT_CONNECTED = unchecked((int)0x80040209);
		internal const int VFW_E_NOT_STOPPED = unchecked((int)0x80040224);
		internal const int VFW_E_CANNOT_LOAD_SOURCE_FILTER = unchecked((int)0x80040241);
		internal const int VFW_E_NOT_IN_GRAPH = unchecked((int)0x8004025F);

		internal static void Fail(int hr)
		{
			throw new COMException(DsError.GetErrorText(hr), hr);
		}

		internal static bool Implements(object o, Guid iid)
		{
			foreach (Type type in o.GetType().GetInterfaces())
				if (type.GUID == iid)
					return true;
			return false;
		}
	}

	internal static class FourCC
	{
		/// <summary>The media GUID of a four-character code: XXXXXXXX-0000-0010-8000-00AA00389B71.</summary>
		internal static Guid Guid(string code)
		{
			return new Guid(BitConverter.ToInt32(System.Text.Encoding.ASCII.GetBytes(code), 0), 0, 0x10, 0x80, 0, 0, 0xAA, 0, 0x38, 0x9B, 0x71);
		}
	}

	internal static class MediaTypes
	{
		internal static AMMediaType Video(Guid subType, int width, int height, long timePerFrame)
		{
			VideoInfoHeader header = new VideoInfoHeader();
			header.AvgTimePerFrame = timePerFrame;
			header.BmiHeader.Width = width;
			header.BmiHeader.Height = height;

			AMMediaType mediaType = new AMMediaType();
			mediaType.majorType = MediaType.Video;
			mediaType.subType = subType;
			mediaType.formatType = FormatType.VideoInfo;
			mediaType.formatSize = Marshal.SizeOf(header);
			mediaType.formatPtr = Marshal.AllocCoTaskMem(mediaType.formatSize);
			Marshal.StructureToPtr(header, mediaType.formatPtr, false);
			return mediaType;
		}

		/// <summary>Copies a media type; the copy gets its own format block.</summary>
		internal static void Copy(AMMediaType from, AMMediaType to)
		{
			to.majorType = from.majorType;
			to.subType = from.subType;
			to.formatType = from.formatType;
			to.formatSize = from.formatSize;
			to.formatPtr = IntPtr.Zero;
			if (from.formatSize > 0)
			{
				byte[] block = new byte[from.formatSize];
				Marshal.Copy(from.formatPtr, block, 0, block.Length);
				to.formatPtr = Marshal.AllocCoTaskMem(block.Length);
				Marshal.Copy(block, 0, to.formatPtr, block.Length);
			}
		}

		internal static AMMediaType Copy(AMMediaType from)
		{
			AMMediaType to = new AMMediaType();
			Copy(from, to);
			return to;
		}

		internal static VideoInfoHeader Header(AMMediaType mediaType)
		{
			if (mediaType == null || mediaType.formatType != FormatType.VideoInfo || mediaType.formatPtr == IntPtr.Zero)
				return null;
			return (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));
		}

		internal static int FrameSize(Guid subType, int width, int height)
		{
			if (subType == MediaSubType.v210)
				return (width + 47) / 48 * 128 * height;
			if (subType == MediaSubType.RGB32 || subType == MediaSubType.ARGB32)
				return width * height * 4;
			if (subType == MediaSubType.RGB24)
				return width * height * 3;
			if (subType == MediaSubType.Y8)
				return width * height;
			return width * height * 2;
		}

		private static int SampleBits(Guid subType)
		{
			if (subType == MediaSubType.Y10 || subType == MediaSubType.v210)
				return 10;
			if (subType == MediaSubType.Y12 || subType == MediaSubType.Y12S || subType == MediaSubType.Y12P)
				return 12;
			if (subType == MediaSubType.Y14 || subType == MediaSubType.Y14S)
				return 14;
			if (subType == MediaSubType.Y16 || subType == MediaSubType.Y16S)
				return 16;
			return 8;
		}

		/// <summary>Frame n: every sample is a diagonal ramp (column + row) that moves with n, in the sample width of the format.</summary>
		internal static void Fill(byte[] frame, Guid subType, int height, long n)
		{
			int bits = SampleBits(subType);
			int size = subType == MediaSubType.v210 ? 4 : bits > 8 ? 2 : 1;
			int stride = frame.Length / height;
			int phase = (int)(n % 1024) * 8;

			for (int y = 0; y < height; y++)
			{
				for (int i = 0; i < stride / size; i++)
				{
					int value = i + y + phase;
					int offset = y * stride + i * size;
					if (size == 2)
						value = (value << (bits - 8)) & ((1 << bits) - 1);
					else if (size == 4)
						value = (value & 1023) * 0x100401;	// three 10-bit samples in one word
					for (int b = 0; b < size; b++)
						frame[offset + b] = (byte)(value >> (8 * b));
				}
			}
		}
	}

	/// <summary>Base of the stand-in's filters: pins, state, media types accepted and offered, samples received.</summary>
	public abstract class Filter : IBaseFilter
	{
		internal readonly List<Pin> pins = new List<Pin>();
		internal FilterState state = FilterState.Stopped;

		internal Filter()
		{
		}

		public void EnumPins(out IEnumPins ppEnum)
		{
			ppEnum = new PinEnum(pins.ToArray());
		}

		internal virtual void SetState(FilterState state)
		{
			this.state = state;
		}

		internal virtual bool Accepts(Pin input, AMMediaType mediaType)
		{
			return mediaType.majorType == MediaType.Video;
		}

		internal virtual List<AMMediaType> Offers(Pin output)
		{
			return new List<AMMediaType>();
		}

		internal virtual void Receive(Pin input, IntPtr buffer, int length, double time)
		{
		}
	}

	internal class Pin : IPin
	{
		internal readonly Filter filter;
		internal readonly PinDirection dir;
		internal readonly string name;
		internal Guid category = Guid.Empty;
		internal Pin peer;
		internal AMMediaType mediaType;

		internal Pin(Filter filter, PinDirection dir, string name)
		{
			this.filter = filter;
			this.dir = dir;
			this.name = name;
		}

		public int ConnectedTo(out IPin ppPin)
		{
			ppPin = peer;
			return peer != null ? 0 : HResult.VFW_E_NOT_CONNECTED;
		}

		public int ConnectionMediaType(AMMediaType pmt)
		{
			if (peer == null)
				return HResult.VFW_E_NOT_CONNECTED;
			MediaTypes.Copy(mediaType, pmt);
			return 0;
		}

		public void QueryPinInfo(out PinInfo pInfo)
		{
			pInfo.filter = filter;
			pInfo.dir = dir;
			pInfo.name = name;
		}

		internal void Connect(Pin input, AMMediaType type)
		{
			peer = input;
			mediaType = MediaTypes.Copy(type);
			input.peer = this;
			input.mediaType = MediaTypes.Copy(type);
		}

		internal void Disconnect()
		{
			peer = null;
			if (mediaType != null)
				DsUtils.FreeAMMediaType(mediaType);
			mediaType = null;
		}

		internal void Deliver(IntPtr buffer, int length, double time)
		{
			Pin input = peer;
			if (input != null)
				input.filter.Receive(input, buffer, length, time);
		}
	}

	internal class PinEnum : IEnumPins
	{
		private readonly Pin[] pins;
		private int next;

		internal PinEnum(Pin[] pins)
		{
			this.pins = pins;
		}

		public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
		{
			int fetched = 0;
			while (fetched < cPins && next < pins.Length)
				ppPins[fetched++] = pins[next++];
			if (pcFetched != IntPtr.Zero)
				Marshal.WriteInt32(pcFetched, fetched);
			return fetched == cPins ? 0 : 1;
		}

		public void Reset()
		{
			next = 0;
		}
	}

	internal class Sample : IMediaSample
	{
		internal readonly IntPtr buffer;
		internal readonly int length;

		internal Sample(IntPtr buffer, int length)
		{
			this.buffer = buffer;
			this.length = length;
		}
	}

	/// <summary>Moniker of capture device n: binding it makes a new capture filter for that device.</summary>
	internal class DeviceMoniker : IMoniker
	{
		private readonly int device;

		internal DeviceMoniker(int device)
		{
			this.device = device;
		}

		public void BindToObject(object pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
		{
			ppvResult = new CaptureDevice(device);
			if (!HResult.Implements(ppvResult, riidResult))
				HResult.Fail(HResult.E_NOINTERFACE);
		}
	}

	/// <summary>
	/// A video capture device: one capture pin with its stream capabilities; while the graph runs it delivers
	/// the frames of the connected format, at its frame interval, to the connected pin until stopped.
	/// </summary>
	internal class CaptureDevice : Filter, IAMVideoControl
	{
		internal const int Count = 2;
		private const long TimePerFrame = 333333;	// 30 frames a second, in 100 ns

		private readonly int device;
		private readonly CapturePin pin;
		private readonly ManualResetEvent stop = new ManualResetEvent(false);
		private Thread thread;
		private VideoControlFlags mode;

		internal CaptureDevice(int device)
		{
			this.device = device;
			// Every device offers the same six fixed formats at 30 fps, while a real capture
			// filter reports the formats its hardware supports.
			pin = new CapturePin(this, new AMMediaType[] {
				MediaTypes.Video(MediaSubType.RGB32, 320, 240, TimePerFrame),
				MediaTypes.Video(MediaSubType.RGB24, 320, 240, TimePerFrame),
				MediaTypes.Video(MediaSubType.Y8, 320, 240, TimePerFrame),
				MediaTypes.Video(MediaSubType.Y16, 320, 240, TimePerFrame),
				MediaTypes.Video(MediaSubType.YUY2, 320, 240, TimePerFrame),
				MediaTypes.Video(MediaSubType.RGB32, 640, 480, TimePerFrame) });
			pins.Add(pin);
		}

		internal override List<AMMediaType> Offers(Pin output)
		{
			return pin.Offers();
		}

		internal override void SetState(FilterState state)
		{
			if (state == FilterState.Running && this.state != FilterState.Running)
			{
				stop.Reset();
				thread = new Thread(Capture);
				thread.IsBackground = true;
				thread.Start();
			}
			else if (state != FilterState.Running && this.state == FilterState.Running)
			{
				stop.Set();
				if (Thread.CurrentThread != thread)
					thread.Join();
			}
			base.SetState(state);
		}

		private void Capture()
		{
			VideoInfoHeader header = MediaTypes.Header(pin.mediaType);
			if (pin.peer == null || header == null)
				return;

			Guid subType = pin.mediaType.subType;
			byte[] frame = new byte[MediaTypes.FrameSize(subType, header.BmiHeader.Width, header.BmiHeader.Height)];
			IntPtr buffer = Marshal.AllocCoTaskMem(frame.Length);
			int interval = (int)Math.Max(1, header.AvgTimePerFrame / 10000);
			try
			{
				for (long n = device * 8; !stop.WaitOne(interval); n++)
				{
					if (pin.blocked)
						continue;
					MediaTypes.Fill(frame, subType, header.BmiHeader.Height, n);
					Marshal.Copy(frame, 0, buffer, frame.Length);
					pin.Deliver(buffer, frame.Length, n * header.AvgTimePerFrame / 1e7);
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
		}

		/// <summary>
		/// The mode is stored but Capture never reads it, so frames keep coming with
		/// ExternalTriggerEnable set; a real device that supports it then waits for triggers.
		/// </summary>
		public void SetMode(IPin pPin, VideoControlFlags Mode)
		{
			mode = Mode;
		}

		/// <summary>
		/// Dimensions is ignored and one rate is returned, the frame interval of the capability at
		/// iIndex; a real device lists each rate it supports at those dimensions.
		/// </summary>
		public void GetFrameRateList(IPin pPin, int iIndex, System.Drawing.Size Dimensions, out int ListSize, out IntPtr FrameRates)
		{
			ListSize = 1;
			FrameRates = Marshal.AllocCoTaskMem(8);
			Marshal.WriteInt64(FrameRates, MediaTypes.Header(pin.caps[iIndex]).AvgTimePerFrame);
		}
	}

	/// <summary>The capture pin: its stream capabilities (VIDEO_STREAM_CONFIG_CAPS: first fields) and current format.</summary>
	internal class CapturePin : Pin, IAMStreamConfig
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct StreamCaps
		{
			public Guid guid;
			public int VideoStandard;
			public int InputWidth, InputHeight;
		}

		internal readonly AMMediaType[] caps;
		private AMMediaType format;
		internal bool blocked;

		internal CapturePin(Filter filter, AMMediaType[] caps) : base(filter, PinDirection.Output, "Capture")
		{
			category = PinCategory.Capture;
			this.caps = caps;
			format = MediaTypes.Copy(caps[0]);
		}

		/// <summary>The current format first, then the capabilities.</summary>
		internal List<AMMediaType> Offers()
		{
			List<AMMediaType> types = new List<AMMediaType>(caps);
			types.Insert(0, format);
			return types;
		}

		/// <summary>
		/// Only subtype and size are compared, so any AvgTimePerFrame in pmt is accepted and later
		/// drives Capture's frame interval; a real pin rejects intervals outside the range of its
		/// capabilities.
		/// </summary>
		public void SetFormat(AMMediaType pmt)
		{
			if (peer != null)
				HResult.Fail(HResult.VFW_E_ALREADY_CONNECTED);

			VideoInfoHeader header = MediaTypes.Header(pmt);
			foreach (AMMediaType cap in caps)
			{
				VideoInfoHeader capHeader = MediaTypes.Header(cap);
				if (header != null && cap.subType == pmt.subType && capHeader.BmiHeader.Width == header.BmiHeader.Width && capHeader.BmiHeader.Height == header.BmiHeader.Height)
				{
					DsUtils.FreeAMMediaType(format);
					format = MediaTypes.Copy(pmt);
					return;
				}
			}
			HResult.Fail(HResult.VFW_E_INVALIDMEDIATYPE);
		}

		public void GetFormat(out AMMediaType pmt)
		{
			pmt = MediaTypes.Copy(format);
		}

		/// <summary>
		/// piSize is the size of the shortened StreamCaps, not of the full VIDEO_STREAM_CONFIG_CAPS
		/// a real pin reports.
		/// </summary>
		public void GetNumberOfCapabilities(out int piCount, out int piSize)
		{
			piCount = caps.Length;
			piSize = Marshal.SizeOf(typeof(StreamCaps));
		}

		public void GetStreamCaps(int iIndex, out AMMediaType ppmt, IntPtr pSCC)
		{
			ppmt = MediaTypes.Copy(caps[iIndex]);
			StreamCaps streamCaps = new StreamCaps();
			streamCaps.guid = caps[iIndex].formatType;
			streamCaps.InputWidth = MediaTypes.Header(caps[iIndex]).BmiHeader.Width;
			streamCaps.InputHeight = MediaTypes.Header(caps[iIndex]).BmiHeader.Height;
			Marshal.StructureToPtr(streamCaps, pSCC, false);
		}
	}
}
