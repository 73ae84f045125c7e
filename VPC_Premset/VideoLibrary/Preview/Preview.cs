/*
 * Declares preview contracts for mirroring on each axis and for free scaling, plus the renderer
 * choices a preview may use.
 */
namespace de.belderio.VideoLibrary.Preview
{
    public interface IPreviewControl
    {
        bool MirrorHorizontal { get; set; }
        bool MirrorVertical { get; set; }
    }

    public interface IVideoScaleMode
    {
        bool FreeScale { get; set; }
    }

    public enum VideoRendererMode
    {
        GDI,
        DirectDraw,
        Direct3D,
        VideoMixing
    }

}
