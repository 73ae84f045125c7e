using System.Runtime.InteropServices;

namespace de.belderio.VideoLibrary.Helpers
{
    /// <summary>
    /// Fg-configuration file entries
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("D9D390D5-79F6-4F57-B88C-370F37D73DA9"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IProfileParser
    {
        /// <summary>
        /// Build the parser using the given string (the profile).
        /// </summary>
        string ProfileString { set; }
        /// <summary>
        /// Board slot into which frame grabber is or will be plugged.
        /// </summary>
        byte FGBoard { get; }
        /// <summary>
        /// Primary connector to be used.
        /// </summary>
        byte FGPort { get; }
        /// <summary>
        /// 
        /// </summary>
        string FGName { get; }
        /// <summary>
        /// 
        /// </summary>
        string CamName { get; }
        /// <summary>
        /// 
        /// </summary>
        string Interface { get; }
        /// <summary>
        /// 
        /// </summary>
        string Dev { get; }
        /// <summary>
        /// 
        /// </summary>
        uint Baudrate { get; }
        /// <summary>
        /// Number of pixels per line.
        /// </summary>
        ushort ImgWidth { get; }
        /// <summary>
        /// Number of lines per field.
        /// </summary>
        ushort ImgHeight { get; }
        /// <summary>
        /// 
        /// </summary>
        byte ImgFormat { get; }
        /// <summary>
        /// 
        /// </summary>
        uint ImgTBF { get; }
        /// <summary>
        /// 
        /// </summary>
        uint HBinning { get; }
        /// <summary>
        /// 
        /// </summary>
        uint VBinning { get; }
        /// <summary>
        /// 
        /// </summary>
        string Bandwidth { get; }
        /// <summary>
        /// 
        /// </summary>
        string ColorCoding { get; }
        /// <summary>
        /// 
        /// </summary>
        string ReadoutArea { get; }
        /// <summary>
        /// 
        /// </summary>
        bool Signing { get; }
        /// <summary>
        /// 
        /// </summary>
        bool UseDval { get; }
    }
}
