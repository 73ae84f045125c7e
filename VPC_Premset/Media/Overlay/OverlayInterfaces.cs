/*
 * Enumerations that name overlay shapes, pen styles, pen widths and line directions, with alias
 * members sharing the same underlying values.
 */
namespace de.belderio.Media.Overlay
{
    public enum OverlayType
    {
        noType = 0,
        rectangle = 1,
        line = 2,
        reticle = 3,
        circle = 4,
        image = 5,
        text = 6,
        /// <summary>
        /// Aliases share values, so Rect, RECT and rectangle are all 1 and compare equal.
        /// Enum.Parse accepts any of these spellings, but ToString of a value with several names
        /// may return any one of them.
        /// </summary>
        Empty = noType,
        Rect = rectangle, RECT = rectangle, Rectangle = rectangle, RECTANGLE = rectangle,
        Line = line, LINE = line,
        Reticle = reticle, RETICLE = reticle, Recticle = reticle, RECTICLE = reticle, reticlePoint = reticle,
        Circle = circle, CIRCLE = circle,
        Image = image, IMAGE = image, Picture = image,
        Text = text, TEXT = text
    }

    /// <summary>
    /// Dot and Dotted equal Dashed, so there are only two distinct styles.
    /// </summary>
    public enum OverlayPenStyle { Solid, Dashed, SOLID = Solid, DASH = Dashed, Dot = Dashed, Dotted = Dashed }
    /// <summary>
    /// The widths double from 1 to 32, and the WidthN aliases equal N. Example: Width4, WIDTH4 and
    /// MEDIUM are all Normal, which is 4.
    /// </summary>
    public enum OverlayPenWidth
    {
        VeryThin = 1,
        Thin = 2,
        Normal = 4,
        Thick = 8,
        VeryThick = 16,
        VeryVeryThick = 32,
        Width2 = 2, WIDTH2 = 2,
        Width4 = 4, WIDTH4 = 4, MEDIUM = 4
    }
    public enum OverlayLineDirection { Horizontal, Vertical };
    

}
