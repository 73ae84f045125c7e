/*
 * Declares a video source contract exposing DirectShow pins for capture, preview and still images.
 */
namespace de.belderio.VideoLibrary.Source
{
    using DirectShowLib;

    public interface IVideoSource
    {
        IBasePin CapturePin { get; }
        IBasePin PreviewPin { get; }
        IBasePin StillPin { get; }
    }

}
