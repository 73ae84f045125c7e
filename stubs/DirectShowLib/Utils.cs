// Stand-in for DirectShow's COM interop: the helper classes and GUIDs of the DirectShowLib namespace that the
// video library calls (pin lookup, media type and error helpers, the capture devices of the stand-in).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
	public class DsGuid
	{
		private Guid guid;

		public DsGuid(Guid guid)
		{
			this.guid = guid;
		}

		public static implicit operator DsGuid(Guid guid)
		{
			return new DsGuid(guid);
		}

		public static implicit operator Guid(DsGuid dsGuid)
		{
			return dsGuid == null ? Guid.Empty : dsGuid.guid;
		}
	}

	public class DsLong
	{
		private long value;

		public DsLong(long value)
		{
			this.value = value;
		}

		public static implicit operator DsLong(long value)
		{
			return new DsLong(value);
		}

		public long ToInt64()
		{
			return value;
		}
	}

	/// <summary>Registers a filter graph in the running object table (of this process) until disposed.</summary>
	public class DsROTEntry : IDisposable
	{
		private static readonly List<IGraphBuilder> table = new List<IGraphBuilder>();
		private IGraphBuilder graph;

		public DsROTEntry(IGraphBuilder graph)
		{
			lock (table)
				table.Add(graph);
			this.graph = graph;
		}

		public void Dispose()
		{
			lock (table)
				table.Remove(graph);
			graph = null;
		}
	}

	public static class DsError
	{
		public static string GetErrorText(int hr)
		{
			switch (hr)
			{
				case HResult.VFW_E_INVALIDMEDIATYPE: return "The specified media type is invalid.";
				case HResult.VFW_E_ALREADY_CONNECTED: return "The pin is already connected.";
				case HResult.VFW_E_NO_ACCEPTABLE_TYPES: return "The pins have no media type in common.";
				case HResult.VFW_E_INVALID_DIRECTION: return "The pins do not have an output and an input direction.";
				case HResult.VFW_E_NOT_CONNECTED: return "The pin is not connected.";
				case HResult.VFW_E_NOT_STOPPED: return "The filter graph is not stopped.";
				case HResult.VFW_E_CANNOT_LOAD_SOURCE_FILTER: return "No source filter can be loaded for this file.";
				case HResult.VFW_E_NOT_IN_GRAPH: return "The filter is not in the filter graph.";
				case HResult.E_INVALIDARG: return "An argument is invalid.";
				// DirectShowLib gives text for any HRESULT the system knows; here only the codes
				// above have a message.
				default: return "Unknown error 0x" + hr.ToString("X8") + ".";
			}
		}
	}

	public static class DsUtils
	{
		public static void FreeAMMediaType(AMMediaType mediaType)
		{
			if (mediaType.formatPtr != IntPtr.Zero)
				Marshal.FreeCoTaskMem(mediaType.formatPtr);
			mediaType.formatPtr = IntPtr.Zero;
			mediaType.formatSize = 0;
		}

		public static void FreePinInfo(PinInfo pinInfo)
		{
			// the stand-in's filters are managed objects: the reference in pinInfo needs no release
		}
	}

	public static class DsFindPin
	{
		public static IPin ByDirection(IBaseFilter filter, PinDirection direction, int index)
		{
			return Find(filter, delegate(PinInfo info) { return info.dir == direction && index-- == 0; });
		}

		public static IPin ByName(IBaseFilter filter, string name)
		{
			return Find(filter, delegate(PinInfo info) { return info.name == name; });
		}

		private static IPin Find(IBaseFilter filter, Predicate<PinInfo> match)
		{
			IEnumPins pins;
			filter.EnumPins(out pins);
			IPin[] pin = new IPin[1];
			while (pins.Next(1, pin, IntPtr.Zero) == 0)
			{
				PinInfo info;
				pin[0].QueryPinInfo(out info);
				if (match(info))
					return pin[0];
			}
			return null;
		}
	}

	/// <summary>The video capture devices of the stand-in (CaptureDevice.Count of them).</summary>
	public class DsDevice
	{
		public IMoniker Mon;
		public string Name;

		public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
		{
			// DirectShowLib lists the devices registered under any category. Here only
			// VideoInputDevice gives devices, always CaptureDevice.Count of them.
			if (filterCategory != FilterCategory.VideoInputDevice)
				return new DsDevice[0];

			DsDevice[] devices = new DsDevice[CaptureDevice.Count];
			for (int i = 0; i < devices.Length; i++)
			{
				devices[i] = new DsDevice();
				devices[i].Mon = new DeviceMoniker(i);
				devices[i].Name = "Stand-in camera " + i;
			}
			return devices;
		}
	}

	public static class MediaType
	{
		public static readonly Guid Null = Guid.Empty;
		public static readonly Guid Video = FourCC.Guid("vids");
	}

	public static class MediaSubType
	{
		public static readonly Guid Null = Guid.Empty;
		public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
		public static readonly Guid RGB32 = new Guid("e436eb7e-524f-11ce-9f53-0020af0ba770");
		public static readonly Guid ARGB32 = new Guid("773c9ac0-3274-11d0-b724-00aa006c1a01");
		public static readonly Guid YUY2 = FourCC.Guid("YUY2");
		public static readonly Guid UYVY = FourCC.Guid("UYVY");
		public static readonly Guid HDYC = FourCC.Guid("HDYC");
		public static readonly Guid v210 = FourCC.Guid("v210");
		public static readonly Guid YUYS = FourCC.Guid("YUYS");
		public static readonly Guid Y8 = FourCC.Guid("Y8  ");
		public static readonly Guid Y10 = FourCC.Guid("Y10 ");
		public static readonly Guid Y12 = FourCC.Guid("Y12 ");
		public static readonly Guid Y14 = FourCC.Guid("Y14 ");
		public static readonly Guid Y16 = FourCC.Guid("Y16 ");
		public static readonly Guid Y12S = FourCC.Guid("Y12S");
		public static readonly Guid Y14S = FourCC.Guid("Y14S");
		public static readonly Guid Y16S = FourCC.Guid("Y16S");
		public static readonly Guid Y12P = FourCC.Guid("Y12P");
	}

	public static class FormatType
	{
		public static readonly Guid Null = Guid.Empty;
		public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
		public static readonly Guid Mpeg2Video = new Guid("e06d80e3-db46-11cf-b4d1-00805f6cbbea");
	}

	public static class PinCategory
	{
		public static readonly Guid Capture = new Guid("fb6c4281-0353-11d1-905f-0000c0cc16ba");
	}

	public static class FindDirection
	{
		public static readonly Guid UpstreamOnly = new Guid("ac798be0-98e3-11d1-b3f1-00aa003761c5");
	}

	public static class FilterCategory
	{
		public static readonly Guid VideoInputDevice = new Guid("860bb310-5d01-11d0-bd3b-00a0c911ce86");
	}
}
