/*
 * Defines small serializable value types that bundle settings such as exposure, loop values,
 * regions, binning, colors, sizes, line styles and versions, plus the delegate signature for
 * property events. The types carry only public fields, with no validation or behavior.
 */
namespace de.belderio.VideoLibrary.Common
{
    using System;

    [Serializable]
    public struct KExposureTime
    {
        public byte exBase;
        public uint exCounter;
    }

    [Serializable]
    public struct KLoop
    {
        public ushort p;
        public ushort d;
        public ushort i;
        public byte speed;
    }

    [Serializable]
    public struct KPosition
    {
        public int x;
        public int y;
    }

    [Serializable]
    public struct KArea
    {
        /// <summary>
        /// No ordering between start and end is enforced, so either corner may hold the larger
        /// coordinates.
        /// </summary>
        public KPosition start;
        public KPosition end;
    }

    [Serializable]
    public struct KBinningHV
    {
        public byte hBinning;
        public byte vBinning;
    }

    [Serializable]
    public struct KPublicKey
    {
        /// <summary>
        /// Because arrays are references, copying a KPublicKey copies only the array references,
        /// and both copies share the same bytes.
        /// </summary>
        public byte[] Exponent;
        public byte[] Modulus;
    }

    [Serializable]
    public struct KRgb
    {
        /// <summary>
        /// Each channel is a byte, so values run from 0 to 255.
        /// </summary>
        public byte red;
        public byte green;
        public byte blue;
    }

    [Serializable]
    public struct KSize
    {
        public uint w;
        public uint h;
    }

    [Serializable]
    public struct KSizeLG
    {
        public byte length;
        public byte width;
    }

    [Serializable]
    public struct KStyleLG
    {
        public byte style;
        public byte color;
    }

    public delegate void TALLEVO_PropertyEventHandler(object sender, TALLEVO_PropertyEventArgs args);

    [Serializable]
    public struct KVersion
    {
        public byte major;
        public byte minor;
    }
}
