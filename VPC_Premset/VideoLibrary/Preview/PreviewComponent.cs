using System;
using System.ComponentModel;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Preview
{
	/// <summary>
	/// FilterComponent of the video renderer: shows the graph's video in the window HWnd.
	/// </summary>
	[ToolboxItem(true)]
	public class PreviewComponent : FilterComponent
	{
		/// <summary>
		/// Always builds the Direct3D-mode renderer; the window for it is set afterwards through
		/// HWnd.
		/// </summary>
		public override IFilter CreateFilter()
		{
			return new VideoRenderer(VideoRendererMode.Direct3D);
		}

		public IntPtr HWnd
		{
			// Relies on Filter being the VideoRenderer from CreateFilter; any other filter type
			// makes the cast null and this throws.
			get { return (Filter as VideoRenderer).HWnd; }
			set { (Filter as VideoRenderer).HWnd = value; }
		}
	}
}
