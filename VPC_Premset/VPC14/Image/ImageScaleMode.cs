/*
 * Names four scale modes; scale is 0, so it is the default value of the enum.
 */
namespace de.belderio.VPC14.Image
{
    public enum ImageScaleMode
    {
        scale,
        percent50,
        percent100,
        percent200
    }
}
