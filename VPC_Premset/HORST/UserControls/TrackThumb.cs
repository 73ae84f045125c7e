/*
 * Paints a small slider thumb onto a Graphics surface at an anchor point, in one of four
 * orientations chosen by ThumbMode. Draw keeps no state between calls: each call builds its own
 * pens and gradient brushes. It fills a seven-point outline in a neutral gradient, strokes four of
 * its edges with a light and a dark pen, then paints a coloured bar and a small coloured triangle
 * on top. The colour of the bar and triangle depends on whether the thumb is active. Horizontal
 * modes put the body left or right of point.X, spanning point.Y-8 to point.Y+8; vertical modes put
 * it above or below point.Y, spanning point.X-8 to point.X+8.
 */
#region Usings

using System.Drawing; // for Point, Rectangle, and Size
using System.Drawing.Drawing2D; // for LinearGradientBrush

#endregion

namespace de.belderio.HORST.UserControls
{
    /// <summary>
    /// Holds no instance data; callers use the static Draw.
    /// </summary>
    internal class TrackThumb
    {
        private const int longSide = 17;
        /// <summary>
        /// Depth of the thumb body across the track axis; with 7, the HorzLeft body reaches from
        /// point.X back to point.X-6.
        /// </summary>
        private const int shortSide = 7;
        /// <summary>
        /// Thickness of the coloured bar at the flat end of the thumb; with 3, the HorzLeft bar
        /// runs from point.Y+5 to point.Y+8.
        /// </summary>
        private const int fillLines = 3;

        /// <summary>
        /// point is the anchor. The pointed tip and the flat end each lie horzoffset pixels from it
        /// along the axis, and the body extends six to seven pixels to one side. active changes
        /// only the colour of the bar and the triangle. Any ThumbMode value other than the four
        /// handled cases draws nothing.
        /// </summary>
        public static void Draw(Graphics gr, Point point, ThumbMode thumbMode, bool active)
        {
            // Half the thumb's length along its axis; vertical modes apply it along X, despite the
            // name.
            int horzoffset = 8;
            // The last of the seven points repeats the first, so the polygon is closed explicitly;
            // each two-point edge array takes a pair of these points.
            Point[] outline = new Point[7];
            Point[] outerline1 = new Point[2];
            Point[] outerline2 = new Point[2];
            Point[] innerline1 = new Point[2];
            Point[] innerline2 = new Point[2];
            // Triangle closed by repeating its first point, hence four entries; strongFiller
            // likewise closes a rectangle with five.
            Point[] lightFiller = new Point[4];
            Point[] strongFiller = new Point[5];

            Pen outerPen1, outerPen2, innerPen1, innerPen2;
            LinearGradientBrush stdBrush, fillStrongBrush;

            // Every mode assigns pen to both outer pens and penDark to both inner pens, so the
            // switch only decides which edges each colour reaches.
            Pen pen = new Pen(Color.FromArgb(255, (byte) 181, (byte) 196, (byte) 205));
            Pen penDark = new Pen(Color.FromArgb(255, (byte) 119, (byte) 136, (byte) 146));

            // The base gradient runs across the thumb's depth, which lies along X for the Horz
            // modes and along Y for the Vert modes. Its rectangle is anchored at the surface
            // origin rather than at point, so with the default tiling the shading repeats every
            // shortSide pixels and its phase shifts with the thumb's position.
            if (thumbMode == ThumbMode.HorzLeft || thumbMode == ThumbMode.HorzRight)
                stdBrush = new LinearGradientBrush(new Rectangle(0, 0, shortSide, shortSide),
                                                   Color.FromArgb(255, 203, 203, 199), Color.FromArgb(255, 243, 243, 239),
                                                   LinearGradientMode.Horizontal);
            else
                stdBrush = new LinearGradientBrush(new Rectangle(0, 0, shortSide, shortSide),
                                                   Color.FromArgb(255, 203, 203, 199), Color.FromArgb(255, 243, 243, 239),
                                                   LinearGradientMode.Vertical);

            // Both fill gradients run left to right over a 5-pixel tile anchored at the origin;
            // only their colours depend on active.
            if (active)
            {
                fillStrongBrush = new LinearGradientBrush(new Rectangle(0, 0, shortSide - 2, shortSide - 2),
                                                          Color.FromArgb(255, 230, 139, 44),
                                                          Color.FromArgb(255, 255, 199, 60),
                                                          LinearGradientMode.Horizontal);
            }
            else
            {
                fillStrongBrush = new LinearGradientBrush(new Rectangle(0, 0, shortSide - 2, shortSide - 2),
                                                          Color.FromArgb(255, 111, 209, 110),
                                                          Color.FromArgb(255, 30, 167, 28), LinearGradientMode.Horizontal);
            }

            // jetzt je nach mode unterschiedliche Aufteilung cases im uhrzeigersinn außen
            switch (thumbMode)
            {
                // Body left of point.X, tip at the top right. For point (100,50) the outline runs
                // (100,42) tip, (94,48), (94,57), (95,58), (99,58), (100,57), then back to the
                // tip. The one-pixel corner cuts at the bottom are filled but never stroked.
                case ThumbMode.HorzLeft:
                    // Outline 
                    outline[0] = new Point(point.X, point.Y - horzoffset);
                    outline[1] = outline[0] + new Size(-(shortSide - 1), (shortSide - 1));
                    outline[2] = new Point(point.X - shortSide + 1, point.Y + horzoffset - 1);
                    outline[3] = outline[2] + new Size(1, 1);
                    outline[4] = new Point(point.X - 1, point.Y + horzoffset);
                    outline[5] = outline[4] + new Size(1, -1);
                    outline[6] = outline[0];

                    outerline1[0] = outline[0];
                    outerline1[1] = outline[1];

                    innerline1[0] = outline[1];
                    innerline1[1] = outline[2];

                    innerline2[0] = outline[3];
                    innerline2[1] = outline[4];

                    outerline2[0] = outline[5];
                    outerline2[1] = outline[6];

                    // Fill
                    strongFiller[0] = new Point(point.X, point.Y + horzoffset);
                    // Bar along the flat bottom end; for point (100,50): (100,58), (100,55),
                    // (95,55), (95,58).
                    strongFiller[1] = strongFiller[0] + new Size(0, -fillLines);
                    strongFiller[2] = strongFiller[1] + new Size(-(shortSide - 2), 0);
                    strongFiller[3] = strongFiller[2] + new Size(0, fillLines);
                    strongFiller[4] = strongFiller[0];

                    // Triangle one pixel inside the tip; for point (100,50): (100,43), (95,48),
                    // (100,48).
                    lightFiller[0] = new Point(point.X, point.Y - horzoffset + 1);
                    lightFiller[1] = lightFiller[0] + new Size(-(shortSide - 2), (shortSide - 2));
                    lightFiller[2] = lightFiller[1] + new Size((shortSide - 2), 0);
                    lightFiller[3] = lightFiller[0];

                    outerPen1 = pen;
                    outerPen2 = pen;
                    innerPen1 = penDark;
                    innerPen2 = penDark;
                    break;

                // Point mirror of HorzLeft: body right of point.X, tip at the bottom left. For
                // point (100,50) the outline runs (106,43), (105,42), (101,42), (100,43), (100,58)
                // tip, (106,52).
                case ThumbMode.HorzRight:
                    // Outline 
                    outline[0] = new Point(point.X + shortSide - 1, point.Y - horzoffset + 1);
                    outline[1] = outline[0] + new Size(-1, -1);
                    outline[2] = new Point(point.X + 1, point.Y - horzoffset);
                    outline[3] = outline[2] + new Size(-1, 1);
                    outline[4] = new Point(point.X, point.Y + horzoffset);
                    outline[5] = outline[4] + new Size(shortSide - 1, -(shortSide - 1));
                    outline[6] = outline[0];

                    outerline1[0] = outline[1];
                    outerline1[1] = outline[2];

                    innerline1[0] = outline[3];
                    innerline1[1] = outline[4];

                    innerline2[0] = outline[4];
                    innerline2[1] = outline[5];

                    outerline2[0] = outline[5];
                    outerline2[1] = outline[6];

                    // Fill
                    strongFiller[0] = new Point(point.X + 1, point.Y - horzoffset + 1);
                    strongFiller[1] = strongFiller[0] + new Size(0, fillLines);
                    strongFiller[2] = strongFiller[1] + new Size(shortSide - 2, 0);
                    strongFiller[3] = strongFiller[2] + new Size(0, -fillLines);
                    strongFiller[4] = strongFiller[0];

                    // The triangle legs use fillLines+1 (4), one pixel shorter than in HorzLeft;
                    // for point (100,50): (101,57), (105,53), (101,53).
                    lightFiller[0] = new Point(point.X + 1, point.Y + horzoffset - 1);
                    lightFiller[1] = lightFiller[0] + new Size(fillLines + 1, -(fillLines + 1));
                    lightFiller[2] = lightFiller[1] + new Size(-(fillLines + 1), 0);
                    lightFiller[3] = lightFiller[0];

                    outerPen1 = pen;
                    outerPen2 = pen;
                    innerPen1 = penDark;
                    innerPen2 = penDark;
                    break;

                // Body above point.Y, tip at the left. For point (100,50) the outline runs
                // (107,50), (108,49), (108,44), (107,43), (99,43), (92,50) tip.
                case ThumbMode.VertTop:
                    // Outline 
                    outline[0] = new Point(point.X + horzoffset - 1, point.Y);
                    outline[1] = outline[0] + new Size(1, -1);
                    outline[2] = outline[1] + new Size(0, -(shortSide - 2));
                    outline[3] = outline[2] + new Size(-1, -1);
                    outline[4] = new Point(point.X - horzoffset + shortSide, point.Y - shortSide);
                    outline[5] = outline[4] + new Size(-shortSide, shortSide);
                    outline[6] = outline[0];

                    outerline1[0] = outline[3];
                    outerline1[1] = outline[4];

                    innerline1[0] = outline[4];
                    innerline1[1] = outline[5];

                    innerline2[0] = outline[5];
                    innerline2[1] = outline[6];

                    outerline2[0] = outline[1];
                    outerline2[1] = outline[2];

                    // Fill
                    strongFiller[0] = new Point(point.X + horzoffset, point.Y);
                    strongFiller[1] = strongFiller[0] + new Size(0, -(shortSide - 1));
                    strongFiller[2] = strongFiller[1] + new Size(-fillLines, 0);
                    strongFiller[3] = strongFiller[2] + new Size(0, shortSide - 1);
                    strongFiller[4] = strongFiller[0];

                    // For point (100,50) the triangle is (93,50), (98,50), (98,45).
                    lightFiller[0] = new Point(point.X - horzoffset + 1, point.Y);
                    lightFiller[1] = lightFiller[0] + new Size(shortSide - 2, 0);
                    lightFiller[2] = lightFiller[1] + new Size(0, -(shortSide - 2));
                    lightFiller[3] = lightFiller[0];

                    outerPen1 = pen;
                    outerPen2 = pen;
                    innerPen1 = penDark;
                    innerPen2 = penDark;
                    break;

                // Body below point.Y, tip at the right. For point (100,50) the outline runs
                // (93,50), (92,51), (92,56), (93,57), (101,57), (108,50) tip.
                case ThumbMode.VertBottom:
                    // Outline 
                    outline[0] = new Point(point.X - horzoffset + 1, point.Y);
                    outline[1] = outline[0] + new Size(-1, 1);
                    outline[2] = outline[1] + new Size(0, shortSide - 2);
                    outline[3] = outline[2] + new Size(1, 1);
                    outline[4] = new Point(point.X + horzoffset - shortSide, point.Y + shortSide);
                    outline[5] = outline[4] + new Size(shortSide, -shortSide);
                    outline[6] = outline[0];

                    outerline1[0] = outline[5];
                    outerline1[1] = outline[6];

                    innerline1[0] = outline[1];
                    innerline1[1] = outline[2];

                    innerline2[0] = outline[3];
                    innerline2[1] = outline[4];

                    outerline2[0] = outline[4];
                    outerline2[1] = outline[5];

                    // Fill
                    strongFiller[0] = new Point(point.X - horzoffset + 1, point.Y + 1);
                    strongFiller[1] = strongFiller[0] + new Size(0, shortSide - 1);
                    strongFiller[2] = strongFiller[1] + new Size(fillLines, 0);
                    strongFiller[3] = strongFiller[2] + new Size(0, -(shortSide - 1));
                    strongFiller[4] = strongFiller[0];

                    lightFiller[0] = new Point(point.X + horzoffset - 1, point.Y + 1);
                    lightFiller[1] = lightFiller[0] + new Size(-(fillLines + 1), 0);
                    lightFiller[2] = lightFiller[1] + new Size(0, fillLines + 1);
                    lightFiller[3] = lightFiller[0];

                    outerPen1 = pen;
                    outerPen2 = pen;
                    innerPen1 = penDark;
                    innerPen2 = penDark;
                    break;

                default:
                    // Unhandled modes leave before any drawing, so nothing touches gr.
                    return;
            }

            // Base fill goes first so that the strokes and the coloured areas drawn next sit on
            // top of it.
            gr.FillPolygon(stdBrush, outline);

            // The edge arrays are paired with pens crosswise. In every mode this puts the light
            // pen on the upper and left edges and the dark pen on the lower and right edges.
            gr.DrawLine(innerPen2, innerline2[0], innerline2[1]);
            gr.DrawLine(outerPen1, innerline1[0], innerline1[1]);
            gr.DrawLine(innerPen1, outerline2[0], outerline2[1]);
            gr.DrawLine(outerPen2, outerline1[0], outerline1[1]);

            // Coloured areas are drawn last and can cover parts of the strokes where they touch
            // the outline, such as the bar's outer side on the flat end.
            gr.FillPolygon(fillStrongBrush, strongFiller);
            gr.FillPolygon(fillStrongBrush, lightFiller);
        }
    }
}
