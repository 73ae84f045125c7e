/*
 * Read-only view of one frame's statistics: image size, codec, area of interest and one result per
 * channel.
 */
using System;

namespace de.belderio.VideoLibrary.Helpers {
    public interface IImageStatistic {
        Int32 Width { get;}
        Int32 Height {get;}
        ColorFormat Codec {get;}
        Int32 AoiX {get;}
        Int32 AoiY {get;}
        Int32 AoiCX {get;}
        Int32 AoiCY {get;}
        IStatistic[] Channel {get;}
    }
}
