/*
 * Declares the contracts a video window may implement: a window handle, scrolling with native size
 * and scroll position, a display mode, and overlay drawing through a Graphics object. The scroll
 * and display-mode interfaces each pair a settable property with an event whose arguments carry
 * the new position or mode.
 */
using System;

using System.Drawing;
namespace de.belderio.IMedia.Renderer
{
  # region IVideo

  /// <summary>
  /// This interface is inherited by the renderer and the preview.
  /// </summary>
  public interface IVideoWnd
  {
    IntPtr HWnd { get; set; }
  }

  # endregion

  # region IScrollable

  public interface IScrollable
  {
    int NativeWidth { get; }
    int NativeHeight { get; }
    int ScrollPosX { get; set; }
    int ScrollPosY { get; set; }
    event VideoScrollEventHandler VideoScrollEvent;
  }

  # endregion

  # region DisplayMode
  public enum VideoDisplayMode
  {
    Half = 0,
    Normal,
    Twofold,
    Scale,
    Fourfold,
    /// <summary>
    /// Each alias shares the value of one of the five base members (Half 0, Normal 1, Twofold 2,
    /// Scale 3, Fourfold 4), so comparisons and switch cases can't tell aliases apart, and ToString
    /// may return any alias name.
    /// </summary>
    HALF = Half, SMALL = Half, OneToOne = Half, x2 = Half,
    ONE_TO_ONE = Normal, ORIGINAL_SIZE = Normal, OneToOneAndIdependence = Normal, x1 = Normal,
    DOUBLE = Twofold, DOUBLE_SIZE = Twofold, TwoToOne = Twofold, x0_5 = Twofold,
    QUAD = Fourfold, QUAD_SIZE = Fourfold, FourToOne = Fourfold, x0_25 = Fourfold,
    SCALE = Scale, SHRINK = Scale, Fit = Scale, BestFit = Scale, VDM_SCALEFIT = Scale, Zoom = Scale, Aspect = Scale,
    RELATIVE_RATIO_PRESERVING = Scale, UNCHANGED = Scale
  }

  public class VideoDisplayModeEventArgs : EventArgs
  {
    public readonly VideoDisplayMode dspMode;

    public VideoDisplayModeEventArgs(VideoDisplayMode mode)
    {
      dspMode = mode;
    }
  };

  public delegate void DisplayModeEventHandler(object sender, VideoDisplayModeEventArgs args);

  public interface IVideoDisplayMode
  {
    VideoDisplayMode DisplayMode { get; set; }
    event DisplayModeEventHandler DisplayModeEvent;
  }
  # endregion

  # region IOverlay
  public interface IOverlay
  {
    System.Drawing.Graphics GetGraphics();
    void ReleaseGraphics(System.Drawing.Graphics graphics);
    void DrawOverlay(System.Drawing.Graphics graphics);
    void ClearOverlay();
  }
  # endregion
}
