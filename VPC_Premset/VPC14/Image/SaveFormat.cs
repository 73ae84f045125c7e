using de.belderio.HORST;

namespace de.belderio.VPC14.Image
{
    /// <summary>
    /// AppParams.storageFormatIndex: the file types of HORST_FILETYPES, two of them spelled differently.
    /// </summary>
    public enum SaveFormat
    {
        /// <summary>
        /// Each value is the HORST_FILETYPES number, so casting storageFormatIndex between the two
        /// enums keeps it unchanged.
        /// </summary>
        BMP = (int)HORST_FILETYPES.BMP,
        TIF = (int)HORST_FILETYPES.TIF,
        JPG = (int)HORST_FILETYPES.JPG,
        PNG = (int)HORST_FILETYPES.PNG,
        Raw = (int)HORST_FILETYPES.RAW,
        TXT = (int)HORST_FILETYPES.TXT,
        TIFF16 = (int)HORST_FILETYPES.TIF16
    }
}
