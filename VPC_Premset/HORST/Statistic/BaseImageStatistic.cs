/*
 * Bundles the per-channel statistics passed to the constructor with image metadata: width, height,
 * pixel format and four Aoi values. The metadata are plain fields that any caller can overwrite,
 * with no range checks. Channel is read-only but returns the stored array itself, so the caller
 * and this object share one array.
 */
using de.belderio.IMedia.Statistic;
using de.belderio.IMedia.Source;

namespace de.belderio.HORST.Statistic
{
    //BaseImageStatistic implementiert das Statistikformat für einen Bildstrom.
    class BaseImageStatistic : IImageStatistic
    {
        IStatistic[] channel;
        int width;
        int height;
        EnumPixelFormat cc;
        int x;
        int y;
        int cx;
        int cy;

        /// <summary>
        /// The array is stored as given, with no null check and no copy, and nothing here ties its
        /// length to the pixel format.
        /// </summary>
        public BaseImageStatistic(IStatistic[] channel)
        {
            this.channel = channel;
        }

        public IStatistic[] Channel
        {
            get { return channel; }
        }
        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        public EnumPixelFormat Codec
        {
            get { return cc; }
            set { cc = value; }
        }
        public int AoiX
        {
            get { return x; }
            set { x = value; }
        }
        public int AoiY
        {
            get { return y; }
            set { y = value; }
        }
        public int AoiCX
        {
            get { return cx; }
            set { cx = value; }
        }
        public int AoiCY
        {
            get { return cy; }
            set { cy = value; }
        }
    }
}
