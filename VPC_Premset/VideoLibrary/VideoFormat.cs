using System;
using System.Drawing;
using System.Text;
using DirectShowLib;

namespace de.belderio.VideoLibrary
{
	/// <summary>
	/// A video format of a pin: size, colour codec, time per frame (100 ns units) and its DirectShow media type.
	/// </summary>
	public class VideoFormat
	{
		public readonly Size size;
		public readonly string codec;
		public readonly long timeperframe;
		public readonly AMMediaType mt;

		public VideoFormat(Size size, string codec, long timeperframe, AMMediaType mt)
		{
			this.size = size;
			this.codec = codec;
			this.timeperframe = timeperframe;
			this.mt = mt;
		}

		/// <summary>
		/// The codec name of a media subtype: RGB24, RGB32, ARGB32, else its four-character code (e.g. "YUY2", "Y8  ").
		/// </summary>
		public static string ColorCodec(Guid subType)
		{
			if (subType == MediaSubType.RGB24)
				return "RGB24";
			if (subType == MediaSubType.RGB32)
				return "RGB32";
			if (subType == MediaSubType.ARGB32)
				return "ARGB32";

			// For four-character subtypes the first four GUID bytes (Data1, little-endian) hold
			// the code in character order.
			return Encoding.ASCII.GetString(subType.ToByteArray(), 0, 4);
		}

		public override string ToString()
		{
			// timeperframe is in 100 ns units, so 333333 gives 10000000 / 333333 ≈ 30.0 and shows
			// as "640x480 YUY2 30 fps". A value of 0 or less leaves the rate out. codec must not
			// be null.
			return size.Width + "x" + size.Height + " " + codec.Trim() + (timeperframe > 0 ? " " + (10000000.0 / timeperframe).ToString("0.#") + " fps" : "");
		}
	}
}
