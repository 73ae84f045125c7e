/*
 * Numbers the file formats offered for saving, from 0 to 6.
 */
namespace de.belderio.KCC {
    public enum KCC_FILETYPES {
        BMP   = 0,
        TIF     = 1,
        JPG    = 2,
        PNG    = 3,
        RAW    = 4,
        TXT   = 5,
        TIF16   = 6
    }
}
