using de.belderio.IMedia.Source;

///This is the namespace for interfaces used to exchange instructions and data between image manipulations
///and the statistic module (according to the stateless design with a central instance).
namespace de.belderio.IMedia.Statistic
{
  ///<summary>This enumeration lists the differnt data acquisition modes</summary>
  public enum StatisticMode
  {
    /// 0: Acquire Histogram data. 
    Histogram = 0,

    /// 1: Acquire Profile data.
    Profile,

    /// 2: Acquire Vectorscope data.
    Vectorscope,

    /// Histogram: the counts of occurences of each value.
    occurences = Histogram,

    /// Histogram (the name StatsOptions uses).
    Statistics = Histogram
  };

  ///<summary>This interface is used to enable manipulation
  /// objects to declare the statistic mode they want to read.</summary>
  public interface IStatisticMode
  {
    /// Property gives access to the current statistic mode. This Property is used to set
    /// the statistic mode to be read.
    StatisticMode Mode
    {
      get;
      set;
    }
  }

  ///<summary>This interface gives access to the statistic data of a single channel.</summary>
  public interface IStatistic
  {
    /// The histogram of the channel.
    uint[] Histogram
    {
      get;
    }

    /// The number of pixels.
    long Count
    {
      get;
    }

    /// The mean grey value.
    double Mean
    {
      get;
    }

    /// The mean grey value within the given range.
    double Mean1(int lowerValue, int upperValue);

    /// The number of pixels within the given range.
    long Count1(int lowerValue, int upperValue);

    /// The standard deviation of the grey values.
    double StdDeviation
    {
      get;
    }

    /// The minimum grey value.
    int Min
    {
      get;
    }

    /// The maximum grey value.
    int Max
    {
      get;
    }

    uint MaxOccurence
    {
      get;
    }

    uint MaxOccurence2
    {
      get;
    }
  }

  ///<summary>This interface is used to fetch statistic data from the central device.
  ///This is the minimal interface which is required for image manipulations.</summary>
  public interface IImageStatistic
  {
    /// The width of the actual image (aoi) in pixels.
    int Width
    {
      get;
    }

    /// The height of the actual image (aoi) in pixels.
    int Height
    {
      get;
    }

    /// The gray code of this image.
    EnumPixelFormat Codec
    {
      // Several EnumPixelFormat names share one value, so a switch on Codec sees only the value.
      get;
    }

    /// The horizontal offset of the ROI.
    int AoiX
    {
      get;
    }

    /// The vertical offset of the ROI.
    int AoiY
    {
      get;
    }

    /// The width of the ROI.
    int AoiCX
    {
      get;
    }

    /// The height of the ROI.
    int AoiCY
    {
      get;
    }

    /// Access to the channel statistic data grabbed by hardware.
    IStatistic[] Channel
    {
      get;
    }
  }

  /// extended interface to access roa in case of Si2, region of interest
  /// must be accessed (get) bevore every single manipulation
  public interface IROASource2
  {
    void GetROA(object sender, out int x, out int y, out int cx, out int cy,
      StatisticMode mode) ;
  }
}
