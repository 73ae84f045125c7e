namespace de.belderio.VideoLibrary.Acquire
{
    /// <summary>
    /// Codec number of a RawInfoHeader (tallevoRawCodec); UserControlImage_DualCamera writes 3 for the same
    /// 16 bit raw bitmaps.
    /// </summary>
    public enum RawCodec
    {
        /// <summary>
        /// The only named value; other raw codec numbers are written as plain ints.
        /// </summary>
        TALLEVO_RAW_16_BIT_BGR555 = 3
    }
}
