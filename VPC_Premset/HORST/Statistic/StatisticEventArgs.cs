/*
 * Carries a pixel format to event handlers in a read-only field that the constructor sets.
 */
using System;
using de.belderio.IMedia.Statistic;
using de.belderio.IMedia.Source;

namespace de.belderio.HORST.Statistic
{
    public class StatisticEventArgs : EventArgs
    {
        public readonly EnumPixelFormat codec;
        public StatisticEventArgs(EnumPixelFormat cc)
        {
            this.codec = cc;
        }
    }
}
