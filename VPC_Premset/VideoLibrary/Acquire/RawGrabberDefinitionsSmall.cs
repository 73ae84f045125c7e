/*
 * Plain data holder for a width, a height and a raw codec integer.
 */
namespace de.belderio.VideoLibrary.Acquire
{
    public class RawInfoHeader
    {
        public int width;
        public int height;
        public int tallevoRawCodec;
    };
}
