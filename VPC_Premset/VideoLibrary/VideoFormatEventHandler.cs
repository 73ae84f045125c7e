/*
 * Declares the handler signature for events carrying a VideoFormatEventArgs.
 */
namespace de.belderio.VideoLibrary
{
	public delegate void VideoFormatEventHandler(object sender, VideoFormatEventArgs args);
}
