/*
 * Enumerates compressed stream codecs and raw pixel layouts; later entries of EnumPixelFormat
 * reuse base values under other naming schemes, so one number can carry several names.
 */
namespace de.belderio.IMedia.Source
{
  public enum EnumStreamFormat
  {
    //! MotionJPEG Stream
    MJPEG = 1,
    //! H.264 Stream
    H264,
    /// <summary>
    /// Implicit numbering gives H264 2, MPEG4 3 and MPEG2 4; nothing is 0, so a default value names
    /// no format.
    /// </summary>
    MPEG4,
    MPEG2
  }

  public enum EnumPixelFormat
  {
    RGB24 = 18350081,
    RGB32 = 18874370,
    YUV = 17825795,
    YUV420 = 17825796,
    UYVY = 17825807,
    UYVY_10 = 25165825,
    Bayern = 17825808,
    RGB888 = 18350098,
    BGR888 = 18350099,
    Y8 = 524292,
    Y10 = 1048581,
    Y10_MSB = 1048593,
    Y12 = 1048582,
    Y12P = 1048592,
    Y12_MSB = 1048594,
    Y14 = 1048583,
    Y14_MSB = 1048595,
    Y16 = 1048584,
    Y12S = 34603017,
    Y14S = 34603018,
    Y16S = 34603019,
    YUVS = 51380236,
    D8 = 524308,
    D12 = 1048589,
    D14 = 1048590,
    D16 = 1048591,
    COLOR_RAW = 1048596,
    SDIRAW14 = 1048597,

    // the names of StatisticEngine2
    PF_8_MONO = Y8,
    /// <summary>
    /// Shared values make ToString or Enum.GetName return either name, so compare values rather
    /// than names.
    /// </summary>
    PF_8_DEPTH = D8,
    PF_10_MONO = Y10,
    PF_12_MONO = Y12,
    PF_12_DEPTH = D12,
    PF_14_MONO = Y14,
    PF_14_DEPTH = D14,
    PF_16_MONO = Y16,
    PF_16_RGB = RGB888,
    PF_16_BGR = BGR888,
    PF_24_RGB = RGB24,
    PF_32_RGB = RGB32,
    PF_YUV422 = YUV,
    PF_UYVY = UYVY,
    PF_UYVY_10 = UYVY_10,
    PF_YUV420 = YUV420,
    /// <summary>
    /// Codes 1 to 17 here and from RGB8 on stay clear of every base value.
    /// </summary>
    PF_12_MONOX = 1,
    PF_14_D14 = 2,
    PF_16_MONOX = 3,
    PF_16_GRBG = 4,
    PF_14_RAW = 5,
    PF_YUV422_10 = 6,

    // the camera names of StatsOptions and StatsHistogram
    GRAY8 = Y8,
    GRAY16 = Y16,
    BAYER8 = D8,
    BAYER16 = D16,
    YUYV = YUV,
    BGR24 = BGR888,
    ARGB = RGB32,
    RGB8 = 7,
    RGB8_RAW = 8,
    GRAY8_RAW = 9,
    RGB8_PACKED = 10,
    BAYER16_RAW = 11,
    BAYER8_EXTERN = 12,
    YUV422_PACKED = 13,
    YVYU = 14,
    AYUV = 15,
    RGB8_JENOPTIK = 16,
    RGB16_RAW = 17
  }
}
