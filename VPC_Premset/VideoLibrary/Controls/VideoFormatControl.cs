using System;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Controls
{
	/// <summary>
	/// Lists the video formats of a pin (IVideoConfig) and sets the one the user picks.
	/// </summary>
	public class VideoFormatControl : ComboBox
	{
		private IBasePin pin;

		public VideoFormatControl()
		{
			// DropDownList lets the user pick only listed entries, and every listed entry is a
			// VideoFormat read from the pin.
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public IBasePin Pin
		{
			get { return pin; }
			set
			{
				pin = value;
				// A null pin, or one without IVideoConfig, leaves the list empty.
				Items.Clear();
				IVideoConfig config = pin as IVideoConfig;
				if (config != null)
				{
					foreach (VideoFormat format in config.GetVideoFormatList(Size.Empty, "", 0))
						Items.Add(format);
				}
			}
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			(pin as IVideoConfig).SetFormat((VideoFormat)SelectedItem);
			base.OnSelectionChangeCommitted(e);
		}
	}
}
