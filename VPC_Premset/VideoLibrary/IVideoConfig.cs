using System.Collections.Generic;
using System.Drawing;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// The video formats of a pin: list them, read and set the current one.
	/// </summary>
	public interface IVideoConfig
	{
		event VideoFormatEventHandler VideoFormatEvent;

		void SetFormat(VideoFormat vf);
		void GetFormat(out VideoFormat vf);
		/// <summary>
		/// Returns the formats that match the given size, codec and frame rate.
		/// </summary>
		List<VideoFormat> GetVideoFormatList(Size videoSize, string codec, long framerate);
	}
}
