namespace de.belderio.IMedia.Source
{
  public enum EnumStreamFormat
  {
    //! MotionJPEG Stream
    MJPEG = 1,
    //! H.264 Stream
    H264,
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
    D16 = 1048593,
    COLOR_RAW = 1048596,
    SDIRAW14 = 1048597
  }
}
