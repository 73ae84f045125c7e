#pragma warning disable 1591

namespace de.belderio.HORST
{
  #region global structures
  /// <summary>
  /// global parameters for application handling
  /// use: AppParams appParams;
  /// </summary>
  public struct AppParams
  {
    public string storageFolderRoot;
    public string storageName;
    public bool storageUseTimeStamp;
    public int storageFormatIndex;
    public bool autoFilename;
    public bool useDatabase;
    public string databaseFolderRoot;
    public string databaseName;
    public int jpgQuality;
  }

  #endregion

  #region global enums

  /// <summary>
  /// Members are numbered implicitly from None = 0 in declaration order, so inserting or reordering
  /// one renumbers every later member.
  /// </summary>
  public enum EnumBelderioRawCodec
  {
    None, Y16, Y16_S, Y12, Y12_S, Y12_H, YUV_S, YUV,
    D12, Y14, Y14_S, Y10, D14, UYVY, Y8, Bayern,
    Y14_H, D8, D16, YUV420, Y12_P, UYVY_10, SDIRAW14, RGB888, BGR888, RGB24
  }

  /// <summary>
  /// Implicit numbering as well: BMP = 0 up to TIF16 = 6.
  /// </summary>
  public enum HORST_FILETYPES { BMP, TIF, JPG, PNG, RAW, TXT, TIF16 }


  #endregion
  #region global structures

  /// <summary>
  /// Keyence file stamp
  /// </summary>
  public struct PSINFOHEADER
  {
    public int width;
    public int height;
    public int depth;
    public int format;
    public int infoX;
    public int infoY;
    public int infoCX;
    public int infoCY;
  }


  /// <summary>
  /// The underlying type is int and every value is explicit, so reordering members does not change
  /// them.
  /// </summary>
  public enum enumMagic : int
  {
    RAW_DX = 805509475,
    RAW_DX3S_0 = 809716052,
    RAW_DX3S = 826493268,
    RAW_DX3S_2 = 843270484,
    RAW_SCAN = 1312899923,
    RAW_DXM = 1397900360,
    RAW_KCC = 822419463,
    RAW_TIC2 = 1212371785,
    TDEV_HECK = 2069,
    TDEV_TICPARAM = 1812,
    TDEV_OCR_1 = 0x00000500,
    TDEV_M5 = 0x00000555
  }

  #endregion

  /// <summary>
  /// Shift12 bit selector
  /// </summary>
  public enum enumShift12Bit
  {
    shiftLow = 0,
    shiftHigh = 1
  }
}

// EngineParam is used by the camera controls (VPC14) as de.belderio.VideoLibrary.Acquire.EngineParam (BitmapToolbox)
namespace de.belderio.VideoLibrary.Acquire
{
  /// <summary>
  /// global parameters for engine  handling
  /// use: EngineParam engineParam;
  /// </summary>
  public struct EngineParam
  {
    public int overlayOption;
    public int jpegQuality;
  }
}
