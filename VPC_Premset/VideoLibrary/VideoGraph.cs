/*
 * A composite that links one video source, one sample grabber and one video renderer. AcceptFilter
 * stores each child in its slot, and HookConnect decides during Connect where each output pin
 * goes. With a still pin, the still pin feeds the grabber directly and the preview pin feeds the
 * renderer. Without one, the capture pin feeds the grabber if it is present and ready, otherwise
 * the renderer. The grabber's first output feeds the renderer in both cases.
 */
using DirectShowLib;

using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Source;
using de.belderio.VideoLibrary.Preview;
using de.belderio.VideoLibrary.Acquire;

namespace de.belderio.VideoLibrary
{
	#region VideoGraph
	/// <summary>
	/// VideoGraph composite filter represents a directshow source, preview and sample grabber filter setup.
	/// </summary>
	public class VideoGraph : BaseFilterComposite
	{
		protected IVideoSource vs = null;
		protected VideoRenderer vr = null;
		protected VideoSampleGrabber sg = null;
		
		BaseFilter nr;

		public VideoGraph(Director dir)
		{
			JoinFilterGraph(dir);

			// Create the Null Renderer

			nr = new BaseFilter(
				new FilterImpl(
					(IBaseFilter) new NullRenderer() ));
		}

		#region BaseFilterComposite hooks
		/// <summary>
		/// Linking requires the pin's filter to be Ready2Render and a ready target. The grabber
		/// path returns true only if the renderer link took effect. The source paths return true as
		/// soon as the connect call returns.
		/// </summary>
		public override bool HookConnect(IBasePin outPin)
		{
			IFilter f = outPin.Filter;

			if (f.Ready2Render() == false)
				return false;

			if (f == sg)
			{
				if (vs.StillPin != null)
				{
					if (outPin == sg.OutputPins[0])
						if (vr != null && vr.Ready2Render())
						{
							IBasePin iPin = vr.InputPins[0];
							iPin.Connect(outPin);

							if (outPin.ConnectedPin == null)
								return false;

							return true;
						}
				}
				else
				{
                    if (outPin == sg.OutputPins[0])
						if (vr != null && vr.Ready2Render())
						{
							IBasePin iPin = vr.InputPins[0];
                            iPin.Connect(outPin);

                            if (outPin.ConnectedPin == null)
								return false;

							return true;
						}
                }
            }
			else if (f == vs)
			{
				if (vs.StillPin != null)
				{
					if (outPin == vs.StillPin)
					{
						if (sg != null && sg.Ready2Render())
						{
							IBasePin iPin = sg.InputPins[0];
							iPin.ConnectDirect(outPin);

							return true;
						}
					}
					else if (outPin == vs.PreviewPin)
						if (vr != null && vr.Ready2Render())
						{
							IBasePin iPin = vr.InputPins[0];
							iPin.Connect(outPin);

							return true;
						}
				}
				else
				{
					if (outPin == vs.CapturePin)
					{
						if (sg != null && sg.Ready2Render())
						{
							IBasePin iPin = sg.InputPins[0];
							iPin.Connect(outPin);

							return true;
						}
						else if (vr != null && vr.Ready2Render())
						{
							IBasePin iPin = vr.InputPins[0];
							iPin.Connect(outPin);

							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The renderer and grabber slots fill only once, so a second one is rejected. Each
		/// IVideoSource is accepted and replaces the stored source.
		/// </summary>
		public override bool AcceptFilter(IFilter filter)
		{
			bool accept = true;

			if (filter is VideoRenderer && vr == null)
				vr = filter as VideoRenderer;
			else if (filter is VideoSampleGrabber && sg == null)
				sg = filter as VideoSampleGrabber;
			else if (filter is IVideoSource)
				vs = filter as IVideoSource;
			else
				accept = false;

			return accept;
		}

		/// <summary>
		/// Any IVideoSource clears the source slot while it is set, even a source other than the
		/// one stored.
		/// </summary>
		public override bool HookRemoveFilter(IFilter filter)
		{
			bool retval = true;

			if (filter == vr && vr != null)
				vr = null;
			else if(filter == sg && sg != null)
				sg = null;
			else if (filter is IVideoSource && vs != null)
				vs = null;
			else
				retval = false;

			return retval;
		}
		#endregion
	}
	#endregion
}
