// Stand-in for DirectShow's COM interop: the coclasses the video library creates (filter graph, capture graph
// builder, sample grabber, renderers), implementing the interfaces the code casts them to. The stand-in inserts no
// intermediate filters and shows no video; the renderers take the samples and keep what is set on them.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DirectShowLib
{
	public class FilterGraph : IGraphBuilder, IMediaControl, IVideoWindow, IBasicVideo
	{
		internal readonly List<Filter> filters = new List<Filter>();
		private FilterState state = FilterState.Stopped;
		private IntPtr owner, messageDrain;
		private WindowStyle windowStyle;
		private OABool visible, foreground;
		private Rectangle windowPosition;

		public void AddFilter(IBaseFilter pFilter, string pName)
		{
			filters.Add((Filter)pFilter);
		}

		public void RemoveFilter(IBaseFilter pFilter)
		{
			Filter filter = (Filter)pFilter;
			foreach (Pin pin in filter.pins)
			{
				if (pin.peer != null)
					pin.peer.Disconnect();
				pin.Disconnect();
			}
			filter.SetState(FilterState.Stopped);
			filters.Remove(filter);
		}

		public void Connect(IPin ppinOut, IPin ppinIn)
		{
			ConnectDirect(ppinOut, ppinIn, null);
		}

		public void ConnectDirect(IPin ppinOut, IPin ppinIn, AMMediaType pmt)
		{
			Pin output = (Pin)ppinOut, input = (Pin)ppinIn;
			if (!filters.Contains(output.filter) || !filters.Contains(input.filter))
				HResult.Fail(HResult.VFW_E_NOT_IN_GRAPH);
			if (state != FilterState.Stopped)
				HResult.Fail(HResult.VFW_E_NOT_STOPPED);
			if (output.peer != null || input.peer != null)
				HResult.Fail(HResult.VFW_E_ALREADY_CONNECTED);
			if (output.dir != PinDirection.Output || input.dir != PinDirection.Input)
				HResult.Fail(HResult.VFW_E_INVALID_DIRECTION);

			List<AMMediaType> types = pmt != null ? new List<AMMediaType> { pmt } : output.filter.Offers(output);
			foreach (AMMediaType type in types)
			{
				if (input.filter.Accepts(input, type))
				{
					output.Connect(input, type);
					return;
				}
			}
			HResult.Fail(HResult.VFW_E_NO_ACCEPTABLE_TYPES);
		}

		public void Disconnect(IPin ppin)
		{
			((Pin)ppin).Disconnect();
		}

		public void AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter)
		{
			ppFilter = null;
			HResult.Fail(HResult.VFW_E_CANNOT_LOAD_SOURCE_FILTER);	// the stand-in reads no media files
		}

		private void SetState(FilterState state)
		{
			this.state = state;
			foreach (Filter filter in filters.ToArray())
				filter.SetState(state);
		}

		/// <summary>
		/// Run sets Running on every filter at once; DirectShow's Run on a stopped graph first
		/// pauses it and then runs it.
		/// </summary>
		public void Run()
		{
			SetState(FilterState.Running);
		}

		public void Pause()
		{
			SetState(FilterState.Paused);
		}

		public void Stop()
		{
			SetState(FilterState.Stopped);
		}

		/// <summary>
		/// msTimeout is ignored and the state is final at once; DirectShow's GetState can report a
		/// transition still in progress (VFW_S_STATE_INTERMEDIATE).
		/// </summary>
		public void GetState(int msTimeout, out FilterState pfs)
		{
			pfs = state;
		}

		public void put_Visible(OABool Visible)
		{
			visible = Visible;
		}

		public void put_WindowStyle(WindowStyle WindowStyle)
		{
			windowStyle = WindowStyle;
		}

		public void put_Owner(IntPtr Owner)
		{
			owner = Owner;
		}

		public void put_MessageDrain(IntPtr Drain)
		{
			messageDrain = Drain;
		}

		public void SetWindowForeground(OABool Focus)
		{
			foreground = Focus;
		}

		public void SetWindowPosition(int Left, int Top, int Width, int Height)
		{
			windowPosition = new Rectangle(Left, Top, Width, Height);
		}

		/// <summary>The video size at the renderer (a filter with connected input and no output pins).</summary>
		public void GetVideoSize(ref int pWidth, ref int pHeight)
		{
			// Any filter without output pins counts as the renderer here, a NullRenderer too,
			// while DirectShow's filter graph answers only through a renderer that exposes
			// IBasicVideo.
			foreach (Filter filter in filters)
			{
				if (filter.pins.Exists(delegate(Pin pin) { return pin.dir == PinDirection.Output; }))
					continue;
				foreach (Pin pin in filter.pins)
				{
					VideoInfoHeader header = pin.peer != null ? MediaTypes.Header(pin.mediaType) : null;
					if (header != null)
					{
						pWidth = header.BmiHeader.Width;
						pHeight = header.BmiHeader.Height;
						return;
					}
				}
			}
			HResult.Fail(HResult.VFW_E_NOT_CONNECTED);
		}
	}

	public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
	{
		private FilterGraph graph;

		public void SetFiltergraph(IGraphBuilder pfg)
		{
			graph = (FilterGraph)pfg;
		}

		private static bool Matches(DsGuid wanted, Guid value)
		{
			return (Guid)wanted == Guid.Empty || (Guid)wanted == value;
		}

		public int FindPin(object pSource, PinDirection pindir, DsGuid PinCategory, DsGuid MediaType, bool fUnconnected, int ZeroBasedIndex, out IPin ppPin)
		{
			foreach (Pin pin in ((Filter)pSource).pins)
			{
				bool offers = (Guid)MediaType == Guid.Empty || pin.filter.Offers(pin).Exists(delegate(AMMediaType type) { return type.majorType == MediaType; });
				if (pin.dir == pindir && Matches(PinCategory, pin.category) && offers && !(fUnconnected && pin.peer != null) && ZeroBasedIndex-- == 0)
				{
					ppPin = pin;
					return 0;
				}
			}
			ppPin = null;
			return HResult.E_FAIL;
		}

		/// <summary>Start and stop of the capture pins: a start of long.MaxValue blocks the stream, a stop of long.MaxValue without start lets it run.</summary>
		public void ControlStream(DsGuid pCategory, DsGuid pType, IBaseFilter pFilter, DsLong pstart, DsLong pstop, short wStartCookie, short wStopCookie)
		{
			// Of the times only long.MaxValue is read, and the type and cookies are ignored; a
			// finite start or stop takes effect at once, where DirectShow schedules it at that
			// reference time.
			foreach (Filter filter in pFilter != null ? new List<Filter> { (Filter)pFilter } : graph.filters)
			{
				foreach (Pin pin in filter.pins)
				{
					CapturePin capturePin = pin as CapturePin;
					if (capturePin != null && Matches(pCategory, pin.category))
						capturePin.blocked = pstart != null ? pstart.ToInt64() == long.MaxValue : pstop != null && pstop.ToInt64() != long.MaxValue;
				}
			}
		}

		/// <summary>Connects the source's pin, through the compressor if given, to the renderer (which the stand-in needs given).</summary>
		public void RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
		{
			IPin pin;
			if (pfRenderer == null || FindPin(pSource, PinDirection.Output, PinCategory, MediaType, true, 0, out pin) != 0)
			{
				HResult.Fail(HResult.E_INVALIDARG);
				return;
			}
			if (pfCompressor != null)
			{
				graph.Connect(pin, DsFindPin.ByDirection(pfCompressor, PinDirection.Input, 0));
				pin = DsFindPin.ByDirection(pfCompressor, PinDirection.Output, 0);
			}
			graph.Connect(pin, DsFindPin.ByDirection(pfRenderer, PinDirection.Input, 0));
		}

		/// <summary>Looks for the interface on the pins of the category and the filter, or upstream of the filter.</summary>
		public int FindInterface(DsGuid pCategory, DsGuid pType, IBaseFilter pf, DsGuid riid, out object ppint)
		{
			// Only the filter and its pins are tried unless UpstreamOnly is asked for, while
			// DirectShow's ICaptureGraphBuilder2 goes on to search the neighbouring filters of the
			// graph.
			List<object> candidates = new List<object>();
			if ((Guid)pCategory == FindDirection.UpstreamOnly)
				Upstream((Filter)pf, candidates);
			else
			{
				foreach (Pin pin in ((Filter)pf).pins)
					if (Matches(pCategory, pin.category))
						candidates.Add(pin);
				candidates.Add(pf);
			}

			ppint = candidates.Find(delegate(object candidate) { return HResult.Implements(candidate, riid); });
			return ppint != null ? 0 : HResult.E_NOINTERFACE;
		}

		private static void Upstream(Filter filter, List<object> filters)
		{
			filters.Add(filter);
			foreach (Pin pin in filter.pins)
				if (pin.dir == PinDirection.Input && pin.peer != null)
					Upstream(pin.peer.filter, filters);
		}
	}

	public class SampleGrabber : Filter, ISampleGrabber
	{
		private readonly AMMediaType mediaType = new AMMediaType();
		private ISampleGrabberCB callback;
		private int whichMethodToCallback;
		private bool oneShot, bufferSamples, shot;

		public SampleGrabber()
		{
			pins.Add(new Pin(this, PinDirection.Input, "Input"));
			pins.Add(new Pin(this, PinDirection.Output, "Output"));
		}

		public void SetOneShot(bool OneShot)
		{
			oneShot = OneShot;
		}

		public void SetMediaType(AMMediaType pmt)
		{
			mediaType.majorType = pmt.majorType;
			mediaType.subType = pmt.subType;
			mediaType.formatType = pmt.formatType;
		}

		public void SetBufferSamples(bool BufferThem)
		{
			bufferSamples = BufferThem;
		}

		public void SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
		{
			callback = pCallback;
			whichMethodToCallback = WhichMethodToCallback;
		}

		private static bool Matches(Guid wanted, Guid offered)
		{
			return wanted == Guid.Empty || wanted == offered;
		}

		/// <summary>The media type set on the grabber; GUID_NULL parts match any.</summary>
		internal override bool Accepts(Pin input, AMMediaType type)
		{
			return Matches(mediaType.majorType, type.majorType) && Matches(mediaType.subType, type.subType) && Matches(mediaType.formatType, type.formatType);
		}

		internal override List<AMMediaType> Offers(Pin output)
		{
			List<AMMediaType> types = new List<AMMediaType>();
			if (pins[0].peer != null)
				types.Add(pins[0].mediaType);
			return types;
		}

		internal override void SetState(FilterState state)
		{
			if (state == FilterState.Running)
				shot = false;
			base.SetState(state);
		}

		internal override void Receive(Pin input, IntPtr buffer, int length, double time)
		{
			if (shot)
				return;
			// In one-shot mode later samples are dropped until the graph runs again, and the graph
			// keeps running; DirectShow's Sample Grabber halts the graph after the first sample.
			shot = oneShot;

			if (callback != null)
			{
				try
				{
					if (whichMethodToCallback == 1)
						callback.BufferCB(time, buffer, length);
					else
						callback.SampleCB(time, new Sample(buffer, length));
				}
				catch (Exception)
				{
					// as across COM: an exception of the callback becomes a failure HRESULT, which the grabber ignores
				}
			}
			pins[1].Deliver(buffer, length, time);
		}
	}

	public class NullRenderer : Filter
	{
		public NullRenderer()
		{
			pins.Add(new Pin(this, PinDirection.Input, "In"));
		}

		internal override bool Accepts(Pin input, AMMediaType mediaType)
		{
			return true;
		}
	}

	public class VideoRendererDefault : Filter
	{
		public VideoRendererDefault()
		{
			pins.Add(new Pin(this, PinDirection.Input, "Input"));
		}
	}

	public class VideoMixingRenderer9 : Filter, IVMRFilterConfig9, IVMRWindowlessControl9, IVMRMixerControl9, IVMRMixerBitmap9
	{
		private VMR9Mode mode;
		private IntPtr clippingWindow;
		private VMR9AspectRatioMode aspectRatioMode;
		private int borderColor;
		private DsRect sourceRect, destinationRect;
		private NormalizedRect[] outputRects;
		private VMR9MixerPrefs mixingPrefs = VMR9MixerPrefs.None;
		private VMR9AlphaBitmap alphaBitmap;

		public VideoMixingRenderer9()
		{
			SetNumberOfStreams(1);
		}

		public void SetNumberOfStreams(int dwMaxStreams)
		{
			if (pins.Exists(delegate(Pin pin) { return pin.peer != null; }))
				HResult.Fail(HResult.VFW_E_ALREADY_CONNECTED);

			pins.Clear();
			outputRects = new NormalizedRect[dwMaxStreams];
			for (int i = 0; i < dwMaxStreams; i++)
			{
				pins.Add(new Pin(this, PinDirection.Input, "VMR Input" + i));
				outputRects[i] = new NormalizedRect(0, 0, 1, 1);
			}
		}

		public void SetRenderingMode(VMR9Mode Mode)
		{
			mode = Mode;
		}

		/// <summary>
		/// The aspect-ratio outputs repeat the pixel size (320x240 gives 320 and 240), where VMR-9
		/// reports the picture aspect ratio.
		/// </summary>
		public void GetNativeVideoSize(out int lpWidth, out int lpHeight, out int lpARWidth, out int lpARHeight)
		{
			VideoInfoHeader header = pins[0].peer != null ? MediaTypes.Header(pins[0].mediaType) : null;
			if (header == null)
				HResult.Fail(HResult.VFW_E_NOT_CONNECTED);
			lpWidth = lpARWidth = header.BmiHeader.Width;
			lpHeight = lpARHeight = Math.Abs(header.BmiHeader.Height);
		}

		public void SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
		{
			sourceRect = lpSRCRect;
			destinationRect = lpDSTRect;
		}

		public void SetAspectRatioMode(VMR9AspectRatioMode AspectRatioMode)
		{
			aspectRatioMode = AspectRatioMode;
		}

		public void SetVideoClippingWindow(IntPtr hwnd)
		{
			clippingWindow = hwnd;
		}

		public void RepaintVideo(IntPtr hwnd, IntPtr hdc)
		{
			// the stand-in shows no video: nothing to repaint
		}

		public void SetBorderColor(int Clr)
		{
			borderColor = Clr;
		}

		public void SetOutputRect(int dwStreamID, ref NormalizedRect pRect)
		{
			// A stream ID outside the configured streams throws IndexOutOfRangeException here
			// instead of failing with an error HRESULT.
			outputRects[dwStreamID] = pRect;
		}

		public void GetMixingPrefs(out VMR9MixerPrefs pdwMixerPrefs)
		{
			pdwMixerPrefs = mixingPrefs;
		}

		public int SetAlphaBitmap(ref VMR9AlphaBitmap pBmpParms)
		{
			alphaBitmap = pBmpParms;
			return 0;
		}
	}
}
