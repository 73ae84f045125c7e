using System;
using DirectShowLib;

namespace de.belderio.VideoLibrary.Source.WDM
{
	/// <summary>
	/// Video capture source: WDM capture device number 'device' (DirectShow video input device category).
	/// Its output pins are VideoPins; the capture, preview and still pins are found by name.
	/// </summary>
	public class HyperVCam : BaseFilter, IVideoSource
	{
		public HyperVCam(int device)
			: base(new FilterImpl(CaptureFilter(device)))
		{
		}

		/// <summary>
		/// device is a zero-based index into the enumerated video input devices. An index outside
		/// them throws IndexOutOfRangeException.
		/// </summary>
		private static IBaseFilter CaptureFilter(int device)
		{
			DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			Guid iid = typeof(IBaseFilter).GUID;
			object filter;
			devices[device].Mon.BindToObject(null, null, ref iid, out filter);
			return (IBaseFilter)filter;
		}

		/// <summary>
		/// Output pins become VideoPins, which read their stream capabilities when created.
		/// </summary>
		public override IBasePin CreatePin(PinDirection pd, IPin dsPin)
		{
			return pd == PinDirection.Output ? new VideoPin(this, dsPin) : base.CreatePin(pd, dsPin);
		}

		/// <summary>
		/// Null when no pin has that name. The dsPin check keeps a missing name from matching a pin
		/// whose DsPin is null.
		/// </summary>
		private IBasePin OutputPin(string name)
		{
			IPin dsPin = DsFindPin.ByName(FilterImpl.DsFilter, name);
			return OutputPins.Find(delegate(IBasePin pin) { return dsPin != null && pin.DsPin == dsPin; });
		}

		public IBasePin CapturePin
		{
			get { return OutputPin("Capture"); }
		}

		public IBasePin PreviewPin
		{
			get { return OutputPin("Preview"); }
		}

		public IBasePin StillPin
		{
			get { return OutputPin("Still"); }
		}
	}
}
