// Stand-in for DirectShow's COM interop (the DirectShowLib namespace the video library imports): the
// interfaces, structures, enums and GUIDs the code calls, as managed types. Failures come as COMException with
// the DirectShow HRESULT, as the code expects; methods whose HRESULT the code reads return it.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
	public enum PinDirection { Input, Output }

	public enum FilterState { Stopped, Paused, Running }

	[Flags]
	public enum VideoControlFlags { ExternalTriggerEnable = 0x4, Trigger = 0x8 }

	public enum VMR9Mode { Windowless = 0x2 }

	public enum VMR9AspectRatioMode { None, LetterBox }

	[Flags]
	public enum VMR9MixerPrefs { None = 0 }

	[Flags]
	public enum VMR9AlphaBitmapFlags { Disable = 0x1, hDC = 0x2, EntireDDS = 0x4, SrcColorKey = 0x8, SrcKey = SrcColorKey }

	[Flags]
	public enum WindowStyle { ClipChildren = 0x02000000, ClipSiblings = 0x04000000, Child = 0x40000000 }

	public enum OABool { False = 0, True = -1 }

	/// <summary>
	/// Only the fields the code uses are kept; DirectShowLib's AMMediaType also has
	/// fixedSizeSamples, temporalCompression, sampleSize and unkPtr.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class AMMediaType
	{
		public Guid majorType;
		public Guid subType;
		public Guid formatType;
		public int formatSize;
		public IntPtr formatPtr;
	}

	/// <summary>
	/// Only Width and Height, so its size and layout differ from the Win32 BITMAPINFOHEADER, which
	/// adds fields such as biBitCount and biSizeImage.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BitmapInfoHeader
	{
		public int Width;
		public int Height;
	}

	/// <summary>
	/// Lacks the source and target rectangles and bit rates that precede AvgTimePerFrame in
	/// VIDEOINFOHEADER, so formatSize comes out smaller here.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class VideoInfoHeader
	{
		public long AvgTimePerFrame;
		public BitmapInfoHeader BmiHeader;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class MpegVideoInfo
	{
		public VideoInfoHeader hdr;
	}

	public struct PinInfo
	{
		public IBaseFilter filter;
		public PinDirection dir;
		public string name;
	}

	[StructLayout(LayoutKind.Sequential)]
	public class DsRect
	{
		public int left, top, right, bottom;

		public DsRect(Rectangle rectangle)
		{
			left = rectangle.Left;
			top = rectangle.Top;
			right = rectangle.Right;
			bottom = rectangle.Bottom;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct NormalizedRect
	{
		public float left, top, right, bottom;

		public NormalizedRect(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}

	public struct VMR9AlphaBitmap
	{
		public VMR9AlphaBitmapFlags dwFlags;
		public IntPtr hdc;
		public DsRect rSrc;
		public NormalizedRect rDest;
		public float fAlpha;
		public int clrSrcKey;
	}

	public interface IBaseFilter
	{
		void EnumPins(out IEnumPins ppEnum);
	}

	public interface IEnumPins
	{
		int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
		void Reset();
	}

	public interface IPin
	{
		int ConnectedTo(out IPin ppPin);
		int ConnectionMediaType(AMMediaType pmt);
		void QueryPinInfo(out PinInfo pInfo);
	}

	public interface IGraphBuilder
	{
		void AddFilter(IBaseFilter pFilter, string pName);
		void RemoveFilter(IBaseFilter pFilter);
		void Connect(IPin ppinOut, IPin ppinIn);
		void ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt);
		void Disconnect(IPin ppin);
		void AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter);
	}

	public interface IMediaControl
	{
		void Run();
		void Pause();
		void Stop();
		void GetState(int msTimeout, out FilterState pfs);
	}

	public interface ICaptureGraphBuilder2
	{
		void SetFiltergraph(IGraphBuilder pfg);
		int FindPin(object pSource, PinDirection pindir, DsGuid PinCategory, DsGuid MediaType, bool fUnconnected, int ZeroBasedIndex, out IPin ppPin);
		void ControlStream(DsGuid pCategory, DsGuid pType, IBaseFilter pFilter, DsLong pstart, DsLong pstop, short wStartCookie, short wStopCookie);
		void RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
		int FindInterface(DsGuid pCategory, DsGuid pType, IBaseFilter pf, DsGuid riid, out object ppint);
	}

	public interface IAMStreamConfig
	{
		void SetFormat(AMMediaType pmt);
		void GetFormat(out AMMediaType pmt);
		void GetNumberOfCapabilities(out int piCount, out int piSize);
		void GetStreamCaps(int iIndex, out AMMediaType ppmt, IntPtr pSCC);
	}

	public interface IAMVideoControl
	{
		void SetMode(IPin pPin, VideoControlFlags Mode);
		void GetFrameRateList(IPin pPin, int iIndex, Size Dimensions, out int ListSize, out IntPtr FrameRates);
	}

	public interface IAMCrossbar
	{
	}

	/// <summary>
	/// Empty here, so a SampleCB receiver can read no data through it; DirectShow's IMediaSample
	/// offers GetPointer and GetActualDataLength.
	/// </summary>
	public interface IMediaSample
	{
	}

	public interface ISampleGrabberCB
	{
		int SampleCB(double SampleTime, IMediaSample pSample);
		int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
	}

	public interface ISampleGrabber
	{
		void SetOneShot(bool OneShot);
		void SetMediaType(AMMediaType pmt);
		void SetBufferSamples(bool BufferThem);
		void SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
	}

	public interface IVMRFilterConfig9
	{
		void SetNumberOfStreams(int dwMaxStreams);
		void SetRenderingMode(VMR9Mode Mode);
	}

	public interface IVMRWindowlessControl9
	{
		void GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight);
		void SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect);
		void SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode);
		void SetVideoClippingWindow(IntPtr hwnd);
		void RepaintVideo(IntPtr hwnd, IntPtr hdc);
		void SetBorderColor(int Clr);
	}

	public interface IVMRMixerControl9
	{
		void SetOutputRect(int dwStreamID, ref NormalizedRect pRect);
		void GetMixingPrefs(out VMR9MixerPrefs pdwMixerPrefs);
	}

	public interface IVMRMixerBitmap9
	{
		int SetAlphaBitmap(ref VMR9AlphaBitmap pBmpParms);
	}

	public interface IVideoWindow
	{
		void put_Visible(OABool Visible);
		void put_WindowStyle(WindowStyle WindowStyle);
		void put_Owner(IntPtr Owner);
		void put_MessageDrain(IntPtr Drain);
		void SetWindowForeground(OABool Focus);
		void SetWindowPosition(int Left, int Top, int Width, int Height);
	}

	public interface IBasicVideo
	{
		void GetVideoSize(ref int pWidth, ref int pHeight);
	}

	public interface IMoniker
	{
		void BindToObject(object pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult);
	}
}
