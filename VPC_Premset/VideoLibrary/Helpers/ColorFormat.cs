/*
 * Lists pixel formats by numeric code. The statistic code casts raw integer codecs to this enum,
 * so each value must match the integer passed in as the codec.
 */
namespace de.belderio.VideoLibrary.Helpers {
    //********************************************//
    // enum for the different possible color      //
    // formats, gray value or color format        //
    // Y8  = 0;                                   //
    //********************************************//
    public enum ColorFormat {
        Y8   = 0,
        Y10  = 2,
        Y12  = 4,
        Y14  = 6,
        Y16  = 8,
        YUV422 = 51,
        UYV422 = 52,
        UYVY = 53,
        RGB24 = 101,
        RGB32 = 102,
        RGB888 = 110,
        BGR888 = 111,
        D8    = 150,
        D12   = 151,
        D12P  = 152,
        D14   = 153,
        GRBG  = 199,
        /// <summary>
        /// Values are not in ascending order, and they have gaps. A code missing from this list
        /// still casts, but it matches no named case.
        /// </summary>
        Y12P = 14,
        UYVY_10 = 21,
        SDIRAW14 = 22,
        YUV420 = 23,

    }
}
