using System;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// EventArgs of VideoFormatEventHandler: the video format just set on a pin.
	/// </summary>
	public class VideoFormatEventArgs : EventArgs
	{
		public readonly VideoFormat videoFormat;

		/// <summary>
		/// VideoPin.SetFormat raises this with the format it just gave the stream.
		/// </summary>
		public VideoFormatEventArgs(VideoFormat videoFormat)
		{
			this.videoFormat = videoFormat;
		}
	}
}
