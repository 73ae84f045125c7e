namespace de.belderio.HORST
{
    /// <summary>
    /// Informationen zu den aufgenommenen Rohdaten
    /// </summary>
    public class RawInfoHeader
    {
        /// <summary>
        /// Size of the recorded raw data; public fields, so no range is enforced.
        /// </summary>
        public int width;
        public int height;
        public int belderioRawCodec;
    }
}
