/*
 * Defines event arguments holding an X and Y scroll position, plus the handler delegate that
 * IScrollable's VideoScrollEvent uses.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace de.belderio.IMedia.Renderer
{
  public class VideoScrollEventArgs : EventArgs
  {
    public readonly int scrollPosX;
    public readonly int scrollPosY;
    public VideoScrollEventArgs(int scrollPosX, int scrollPosY)
    {
      this.scrollPosX = scrollPosX;
      this.scrollPosY = scrollPosY;
    }
  }

  public delegate void VideoScrollEventHandler(object sender, VideoScrollEventArgs args);
}
