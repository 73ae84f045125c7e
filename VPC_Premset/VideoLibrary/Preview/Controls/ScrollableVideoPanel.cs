using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Preview.Controls
{
	/// <summary>
	/// Panel in which a PreviewComponent shows its video.
	/// </summary>
	public class ScrollableVideoPanel : Panel
	{
		private PreviewComponent previewComponent;

		public PreviewComponent PreviewComponent
		{
			get { return previewComponent; }
			set
			{
				// Reading Handle creates the panel's window if needed, so the component gets a
				// real handle. A null value leaves the old component's HWnd as it was.
				previewComponent = value;
				if (value != null)
					value.HWnd = Handle;
			}
		}
	}
}
