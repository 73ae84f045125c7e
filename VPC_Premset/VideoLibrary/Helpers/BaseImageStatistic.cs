/*
 * Holds one frame's statistic: the per-channel IStatistic array given at construction, plus frame
 * size, color format and AOI values set later through plain properties. Those later values stay
 * zero, or the enum default for the codec, until a caller assigns them. Channel returns the stored
 * array itself, so changes made through it affect this object.
 */
using System;

namespace de.belderio.VideoLibrary.Helpers {
    // The statistic of one frame as the StatisticEngine hands it out:
    // the channels with the frame size, its color format and the AOI.
    class BaseImageStatistic : IImageStatistic {
        IStatistic[] channel;
        Int32 width;
        Int32 height;
        ColorFormat cc;
        Int32 x;
        Int32 y;
        /// <summary>
        /// cx and cy are stored as given, with no check against width or height.
        /// </summary>
        Int32 cx;
        Int32 cy;

        public BaseImageStatistic(IStatistic[] channel) {
            this.channel = channel;
        }

        public IStatistic[] Channel {
            get { return channel; }
        }
        public Int32 Width {
            get { return width; }
            set { width = value; }
        }
        public Int32 Height {
            get { return height; }
            set { height = value; }
        }
        public ColorFormat Codec {
            get { return cc; }
            set { cc = value; }
        }
        public Int32 AoiX {
            get { return x; }
            set { x = value; }
        }
        public Int32 AoiY {
            get { return y; }
            set { y = value; }
        }
        public Int32 AoiCX {
            get { return cx; }
            set { cx = value; }
        }
        public Int32 AoiCY {
            get { return cy; }
            set { cy = value; }
        }
    }
}
