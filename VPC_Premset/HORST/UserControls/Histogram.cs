/*
 * Draws an array of float values as a bar chart or as a filled area inside a Windows Forms
 * control. Item indices run along the bottom axis and value labels run up the left axis. Callers
 * pass data with SetValues and narrow the visible window with XStart/XEnd and YStart/YEnd. Most
 * property setters and the Paint handler then call Redraw. Redraw paints straight onto the control
 * through CreateGraphics: the axes go directly on screen, while bars or the area polygon are built
 * in an off-screen bitmap and copied over in one step. Brushes and pens come from the color
 * properties, so all colors must be assigned before the first draw with data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace de.belderio.HORST.UserControls
{
    /// <summary>
    /// Zeichnet ein Balkendiagramm der als Parameter übergebenen Werte.
    /// </summary>
    /// <remarks>Besitzt einen X-Achse, einer Y-Achse, und bietet die<br></br>
    /// Möglichkeit die angezeigten Werte auszuschneiden.</remarks>
    public class Histogram : UserControl
    {
        /// <summary>Wie soll das Balkendiagramm angezeigt werden</summary>
        public enum DrawStyles
        {
            /// <summary>
            /// Each visible item becomes a filled rectangle with an outline, optionally with a
            /// gradient.
            /// </summary>
            DrawBars,
            /// <summary>
            /// The tops of all visible items are joined into one polygon that is closed down to the
            /// baseline, then outlined and filled.
            /// </summary>
            DrawLines
        }

        /// <summary>Bestimmt die Skalierung der Y-Achse</summary>
        /// <remarks>Relative: von 0 - 1, Absolut: wie die Daten</remarks>
        public enum ViewStyle
        {
            /// <summary>
            /// Values are expected between 0 and 1, and labels are formatted with two decimals.
            /// </summary>
            Relative,
            /// <summary>
            /// The y range starts at 0..values.Length, and labels are formatted without decimals.
            /// </summary>
            Absolute
        }

        // Teile des Steuerelement, welche neu gezeichnet werden sollen
        protected enum DrawParts
        {
            /// <summary>
            /// Clears the whole control, then repaints the axes, labels and plot.
            /// </summary>
            DrawAll,
            /// <summary>
            /// Repaints only the plot bitmap and leaves the axes as they are. Within this class
            /// only DrawAll and DrawMain are passed to Redraw.
            /// </summary>
            DrawMain,
            DrawXAxis,
            DrawYAxis
        };

        /// <summary>
        /// Designer container. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>Die anzuzeigenden Werte</summary>
        protected float[] values;

        /// <summary>In welcher Farbre wird die X-Achse gezeichnet</summary>
        protected Color xAxisColor;

        /// <summary>In welcher Farbre wird die Y-Achse gezeichnet</summary>
        protected Color yAxisColor;

        /// <summary>Hintergrundfarbe</summary>
        protected Color backgroundColor;

        /// <summary>Farbe der Balken</summary>
        protected Color barsColor;

        /// <summary>Farbe der Balkenbeschriftung wenn innerhalb des Balken</summary>
        protected Color valueInsideColor;

        /// <summary>Farbe der Balkenbeschriftung wenn außerhalb des Balken</summary>
        protected Color valueOutsideColor;

        /// <summary>
        /// Measured size of the widest x label. DrawXAxis uses its width to work out how many items
        /// each label must skip.
        /// </summary>
        protected SizeF szXAxisItem = new SizeF(10, 14);
        /// <summary>
        /// Label step on the x axis: only indices that are a multiple of this get a label. It never
        /// drops below 1 after DrawXAxis.
        /// </summary>
        protected int xAxisItemCount = 1;

        /// <summary>
        /// Measured size of a sample y label. Only its height is read, to work out how many y
        /// labels fit.
        /// </summary>
        protected SizeF szYAxisItem = new SizeF(10, 14);
        /// <summary>
        /// Number of y label slots, recomputed by DrawYAxis from the axis height.
        /// </summary>
        protected int yAxisItemCount = 1;

        // Zeichenpinsel für X-Achse
        protected Brush xAxisBrush = null;

        // Zeichenpinsel für Y-Achse
        protected Brush yAxisBrush = null;

        // Hintergrundpinsel
        protected Brush backgroundBrush = null;

        // Zeichenpinsel für Balken
        protected Brush barsBrush = null;

        // Pinsel für den Text
        protected Brush valueInsideBrush = null;
        /// <summary>
        /// Used by DrawValue when the label does not fit inside the bar and is placed above it.
        /// </summary>
        protected Brush valueOutsideBrush = null;

        // Zeichenstift für X-Achse
        protected Pen xAxisPen = null;

        // Zeichenstift für Y-Achse
        protected Pen yAxisPen = null;

        // Zeichenstift für Balken
        protected Pen barsPen = null;

        // Zeichenstift für Hintergrund
        protected Pen backgroundPen = null;

        /// <summary>
        /// Soll der Balken verlaufend(Gradient) gezeichnet werden
        /// </summary>
        protected bool gradientBars = false;

        /// <summary>Wie sollen die Balken dargestellt werden</summary>
        protected DrawStyles drawStyle = DrawStyles.DrawBars;

        /// <summary>Skalierung der Y-Achse</summary>
        protected ViewStyle viewStyle = ViewStyle.Relative;

        /// <summary>Der Item von dem an gezeichnet werden soll</summary>
        protected int xStart = 0;

        /// <summary>Der Item bis zu dem gezeichnet werden soll</summary>
        protected int xEnd;

        /// <summary>
        /// Der Wert von dem an noch gezeichnet werden soll, bezogen auf yStart
        /// und yEnd
        /// </summary>
        protected float yStart;

        /// <summary>
        /// Der Wert bis zu dem an gezeichnet werden soll, bezogen auf yStart
        /// und yEnd
        /// </summary>
        protected float yEnd;

        /// <summary>Die Höhe der X-Achse</summary>
        protected int xAxisHeight;

        /// <summary>Die Breite der Y-Achse</summary>
        protected int yAxisWidth;

        /// <summary>
        /// Benötigte Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Histogram
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "Histogram";
            this.Size = new System.Drawing.Size(265, 191);
            this.ResumeLayout(false);
        }

        #region calls documentation
        /// <summary>
        /// Benutzte komponenten löschen
        /// </summary>
        /// <param name="disposing">Sollen Managed-Ressource gelöscht werden
        /// </param>
        #endregion
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. Brushes and pens created by the color
            // setters are not touched.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tells the designer's property grid to repaint after this value changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        public DrawStyles _DrawStyle
        {
            get { return drawStyle; }
            set
            {
                drawStyle = value;
                // Redraw returns at once while values is still null, which is the case during
                // construction.
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public bool _GradientBars
        {
            get { return gradientBars; }
            set
            {
                gradientBars = value;
                Redraw(DrawParts.DrawAll);
            }
        }

        /// <summary>
        /// Hidden from the property grid. The setter resets the y window but does not call Redraw,
        /// so the change shows on the next repaint.
        /// </summary>
        [Browsable(false)]
        public ViewStyle _ViewStyle
        {
            get { return viewStyle; }
            set
            {
                viewStyle = value;
                switch (viewStyle)
                {
                    case ViewStyle.Relative:
                        yStart = 0f;
                        yEnd = 1f;
                        break;
                    case ViewStyle.Absolute:
                        yStart = 0f;
                        yEnd = 100f;
                        // In absolute mode the upper bound becomes the number of values, for
                        // example 256 for 256 entries, not their largest value. It stays 100 when
                        // no data is set.
                        if (values != null) {yEnd = values.Length;}
                        break;
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                // A new brush and pen are built on every assignment. The background brush is also
                // used to clear both axes and the plot.
                backgroundBrush = new SolidBrush(backgroundColor);
                backgroundPen = new Pen(backgroundBrush);
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _BarsColor
        {
            get { return barsColor; }
            set
            {
                barsColor = value;
                // The fill brush uses alpha 48 out of 255, so bars and the area shape are
                // translucent while the pen outline stays opaque.
                barsBrush = new SolidBrush(Color.FromArgb(48, barsColor));
                barsPen = new Pen(barsColor);
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _XAxisColor
        {
            get { return xAxisColor; }
            set
            {
                xAxisColor = value;
                xAxisBrush = new SolidBrush(xAxisColor);
                xAxisPen = new Pen(xAxisBrush);
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public int _XAxisHeight
        {
            get { return xAxisHeight; }
            set
            {
                // Height reserved below the plot. Redraw subtracts it from the client height to
                // size the plot bitmap.
                xAxisHeight = value;
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _YAxisColor
        {
            get { return yAxisColor; }
            set
            {
                yAxisColor = value;
                yAxisBrush = new SolidBrush(yAxisColor);
                yAxisPen = new Pen(yAxisBrush);
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public int _YAxisWidth
        {
            get { return yAxisWidth; }
            set
            {
                // Width reserved left of the plot. Redraw uses it as the left offset of the plot
                // bitmap.
                yAxisWidth = value;
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _ValueInsideColor
        {
            get { return valueInsideColor; }
            set
            {
                valueInsideColor = value;
                valueInsideBrush = new SolidBrush(valueInsideColor);
                Redraw(DrawParts.DrawAll);
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _ValueOutsideColor
        {
            get { return valueOutsideColor; }
            set
            {
                valueOutsideColor = value;
                valueOutsideBrush = new SolidBrush(valueOutsideColor);
                Redraw(DrawParts.DrawAll);
            }
        }

        [Browsable(false)]
        public int XStart
        {
            get { return xStart; }
            set
            {
                // Invalid values are dropped silently: a start below 0, past XEnd or beyond the
                // last index leaves the window unchanged. To move the window right, set XEnd
                // first.
                if (value < 0) { return; }
                if (value > xEnd) { return; }
                if (values != null && value >= values.Length) { return; }

                if (xStart != value)
                {
                    xStart = value;
                    Redraw(DrawParts.DrawAll);
                }
            }
        }

        [Browsable(false)]
        public int XEnd
        {
            get { return xEnd; }
            set
            {
                // The same silent checks apply: an end before XStart or at values.Length or beyond
                // is ignored. To move the window left, set XStart first.
                if (value < 0) { return; }
                if (value < xStart) { return; }
                if (values != null && value >= values.Length) { return; }

                if (xEnd != value)
                {
                    xEnd = value;
                    // The x label width is remeasured from the new end index, since it is the
                    // longest number that will be shown.
                    szXAxisItem = this.CreateGraphics().MeasureString(
                        xEnd.ToString(),
                        this.Font);
                    Redraw(DrawParts.DrawAll);
                }
            }
        }

        [Browsable(false)]
        public float YStart
        {
            get { return yStart; }
            set
            {
                // The lower y bound must stay below YEnd and inside the range allowed by the
                // current view style. Anything else is ignored.
                if (value < 0f) { return; }
                if (value >= yEnd) { return; }
                if (viewStyle == ViewStyle.Relative && value > 1f)
                { return; }
                if (viewStyle == ViewStyle.Absolute &&
                    values != null && value >= values.Length)
                { return; }

                if (yStart != value)
                {
                    yStart = value;
                    Redraw(DrawParts.DrawAll);
                }
            }
        }

        [Browsable(false)]
        public float YEnd
        {
            get { return yEnd; }
            set
            {
                if (value < 0f) { return; }
                if (value <= yStart) { return; }
                // In relative view the top may be at most 1. In absolute view it may equal
                // values.Length but not exceed it.
                if (viewStyle == ViewStyle.Relative && value > 1f)
                { return; }
                if (viewStyle == ViewStyle.Absolute &&
                    values != null && value > values.Length)
                { return; }

                if (yEnd != value)
                {
                    yEnd = value;
                    Redraw(DrawParts.DrawAll);
                }
            }
        }

        public Histogram()
        {
            // With values null, the property assignments below only create brushes and pens; their
            // Redraw calls return early.
            values = null;

            viewStyle = ViewStyle.Relative;
            xStart = 0;
            // The initial window 0..9 matches the ten sample values set at the end of the
            // constructor.
            xEnd = 9;
            yStart = 0f;
            yEnd = 1f;

            // Nicht löschen
            InitializeComponent();

            // The handler ignores e.Graphics and repaints the whole control through Redraw.
            Paint += histogram_Paint;

            xAxisHeight = 24;
            yAxisWidth = 32;

            _BarsColor = Color.Blue;
            _BackgroundColor = Color.Black;
            _XAxisColor = Color.White;
            _YAxisColor = Color.White;
            _ValueInsideColor = Color.White;
            _ValueOutsideColor = Color.White;

            // ResizeRedraw repaints on every resize. AllPaintingInWmPaint and UserPaint let the
            // control do all painting itself without a separate background erase.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            // Sample data that is shown until a caller passes its own values.
            float[] tmp = { 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0.01f };
            SetValues(tmp);
        }

        /// <summary>
        /// Fenster repainten.
        /// </summary>
        /// <param name="sender">Objekt welches das Ereignis gemeldet hat
        /// </param>
        /// <param name="e">Parameter des Ereignis</param>
        protected void histogram_Paint(Object sender, PaintEventArgs e)
        {
            Redraw(DrawParts.DrawAll);
        }

        /// <summary>
        /// Die Daten setzen die angezeigt werden sollen.
        /// </summary>
        /// <param name="newValues">Zu zeichnende Daten</param>
        public void SetValues(float[] newValues)
        {
            // The array is kept by reference, so the clamping below writes into the caller's
            // array. An empty array makes values[0] throw.
            values = newValues;
            if (viewStyle == ViewStyle.Relative)
            {
                // In relative view only the first and last entries are limited to 1. Inner values
                // above 1 are left as they are.
                if (values[0] > 1f) { values[0] = 1f; }
                if (values[values.Length - 1] > 1f) { values[values.Length - 1] = 1f; }
            }

            DrawParts nowDraw = DrawParts.DrawMain;
            // The visible window is pulled back inside the new data. For example, with xEnd 9 and
            // 5 new values, xEnd becomes 4, and the axes are repainted because the range changed.
            if (xEnd >= newValues.Length)
            {
                xEnd = newValues.Length - 1;
                nowDraw = DrawParts.DrawAll;
            }
            if (xStart > xEnd)
            {
                xStart = xEnd;
                nowDraw = DrawParts.DrawAll;
            }
            // The last index is the widest x label. The string "0,99" serves as a sample y label
            // whose height spaces the y axis.
            szXAxisItem = this.CreateGraphics().MeasureString(
                  (newValues.Length - 1).ToString(), this.Font);
            szYAxisItem = this.CreateGraphics().MeasureString(
                  ("0,99"), this.Font);
            Redraw(nowDraw);
        }

        /// <summary> Neuzeichnen des Halistogramm. </summary>
        /// <param name="drawPart">Welcher Teil soll neu gezeichnet werden
        /// </param>
        protected virtual void Redraw(DrawParts drawPart)
        {
            // Nothing is drawn without data or with an inverted or negative x window.
            if (values == null) { return; }
            if (xStart > xEnd) { return; }
            if (xStart < 0) { return; }

            // Drawing goes straight to the control surface, not to the Graphics of a paint event.
            Graphics gr = CreateGraphics();
            if (drawPart == DrawParts.DrawAll)
            {
                gr.FillRectangle(backgroundBrush, ClientRectangle);
            }

            // The plot area is the client area minus the y axis on the left and the x axis at the
            // bottom. With the default 265x191 size this is 233x167 pixels at x 32.
            Rectangle drawRect = new Rectangle(
                yAxisWidth,
                0,
                ClientRectangle.Width - yAxisWidth,
                ClientRectangle.Height - xAxisHeight);
            if (drawRect.Width > 0 && drawRect.Height > 0)
            {
                try
                {
                    Rectangle rect = new Rectangle(0, 0,
                        ClientRectangle.Width - yAxisWidth,
                        ClientRectangle.Height - xAxisHeight);
                    // The bars are drawn into this off-screen bitmap, which is later copied onto
                    // the screen in one step.
                    Bitmap canvas = new Bitmap(rect.Width, rect.Height, gr);
                    Graphics grCanvas = Graphics.FromImage(canvas);
                    if ((drawPart == DrawParts.DrawAll) ||
                          (drawPart == DrawParts.DrawMain))
                    {
                        grCanvas.FillRectangle(backgroundBrush, rect);
                    }

                    // Five pixels on the right stay free, so the last bar ends before the control
                    // edge.
                    rect.Width = rect.Width - 5;

                    Point[] points = new Point[1];
                    // Each visible item gets an equal share of the width. For example, 228 pixels
                    // for items 0..9 gives 22.8 pixels per item.
                    float itemWidth = rect.Width /
                        (float)(xEnd - xStart + 1);

                    if (itemWidth >= 0)
                    {
                        if ((drawPart == DrawParts.DrawAll) ||
                            (drawPart == DrawParts.DrawXAxis))
                        {
                            DrawXAxis(gr);
                        }
                        if ((drawPart == DrawParts.DrawAll) ||
                            (drawPart == DrawParts.DrawYAxis))
                        {
                            DrawYAxis(gr);
                        }

                        // Rounded x of the last column drawn. Starting at -1 lets the first item
                        // open its own column.
                        int maxX = -1;
                        int pointsCount = 0;
                        for (int i = xStart; i <= xEnd; i++)
                        {
                            float height = 0f;
                            float x = 0f;

                            // Items are grouped while they round onto the pixel of the previous
                            // column. Each group draws as one column with the tallest height among
                            // its items.
                            while (true)
                            {
                                // The value is scaled to the y window. For example, 0.5 with
                                // yStart 0 and yEnd 1 gives 0.5, which is 83.5 pixels on a
                                // 167-pixel plot.
                                float newHeight =
                                    (values[i] - yStart) / (yEnd - yStart);

                                x = ((float)(i - xStart) * itemWidth);

                                if ((drawPart == DrawParts.DrawAll) ||
                                    (drawPart == DrawParts.DrawXAxis))
                                {
                                    // Every item gets its own chance at an x label, merged or not.
                                    // Labels go onto the control three pixels below the plot.
                                    DrawXAxisValue(
                                        gr,
                                        i,
                                        drawRect.Left + ((i - xStart) * itemWidth),
                                        itemWidth,
                                         ClientRectangle.Height - xAxisHeight + 3);
                                }

                                // Heights below zero are never taken over, so values under yStart
                                // draw as an empty column.
                                if ((newHeight * (float)rect.Height) > height)
                                {
                                    height = newHeight * (float)rect.Height;
                                }

                                // With itemWidth 0.4, item 1 at x 0.4 rounds to 0 and is merged,
                                // while item 2 at x 0.8 rounds to 1 and closes the group. The
                                // column then takes the taller of items 1 and 2.
                                if ((Convert.ToInt32(x) >= maxX + 1) || i >= xEnd)
                                {
                                    break;
                                }
                                i++;
                            }
                            maxX = Convert.ToInt32(x);

                            // The rectangle grows upward from the bottom of the bitmap. Its value
                            // label shows values[i] of the last item in the group.
                            RectangleF rectDraw = new RectangleF(
                                x,
                                (float)(rect.Height - Convert.ToInt32(height)),
                                itemWidth,
                                (height));

                            if (drawStyle == DrawStyles.DrawLines)
                            {
                                // One polygon vertex per column, at the rounded column x and the
                                // top of the column.
                                points[pointsCount].X = maxX;
                                points[pointsCount].Y =
                                    rect.Height - Convert.ToInt32(height);

                                // A slot for the next vertex is added only while items remain, so
                                // the array ends exactly at the last column.
                                if (i < xEnd)
                                {
                                    pointsCount++;
                                    Array.Resize(ref points, pointsCount + 1);
                                }

                                DrawValue(
                                    grCanvas,
                                    values[i],
                                    rectDraw);
                            }
                            else if ((drawPart == DrawParts.DrawAll) ||
                                     (drawPart == DrawParts.DrawMain))
                            {
                                // By default the shared translucent brush is used. A gradient
                                // brush is built per bar and disposed right after use.
                                Brush diagramBrush = barsBrush;

                                if (rectDraw.Height > 0 && gradientBars)
                                {
                                    // The gradient runs at 90 degrees, from the bar color to the
                                    // background color across the bar's own rectangle.
                                    diagramBrush = new LinearGradientBrush(
                                        rectDraw,
                                        barsColor,
                                        backgroundColor,
                                        90);
                                }

                                DrawItem(
                                  grCanvas,
                                  rectDraw,
                                  diagramBrush);
                                if (diagramBrush != barsBrush) { diagramBrush.Dispose(); }

                                DrawValue(
                                    grCanvas,
                                    values[i],
                                    rectDraw);
                            }
                        }
                        if (drawStyle == DrawStyles.DrawLines)
                        {
                            // Two slots are appended and the vertices are shifted right by one.
                            // The first slot becomes (first x, bottom) and the last becomes (last
                            // x, bottom), so the polygon closes along the baseline.
                            Array.Resize(ref points, points.Length + 2);
                            points[points.Length - 2].X = points[points.Length - 3].X;
                            points[points.Length - 2].Y = rect.Height;

                            for (int i = points.Length - 1; i >= 1; i--)
                            {
                                points[i] = points[i - 1];
                            }
                            points[0].Y = rect.Height;

                            // The outline uses the opaque pen, and the fill uses the translucent
                            // bar brush.
                            grCanvas.DrawLines(barsPen, points);
                            grCanvas.FillPolygon(barsBrush, points);
                        }
                    }

                    // The finished bitmap is placed at the plot position without scaling, then all
                    // drawing objects of this pass are released.
                    gr.DrawImageUnscaled(canvas, drawRect);
                    grCanvas.Dispose();
                    canvas.Dispose();
                    gr.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Methode zum Zeichnen des XAchse
        /// </summary>
        /// <param name="gr">Graphics Interface</param>
        protected void DrawXAxis(Graphics gr)
        {
            // A height of 0 switches off the x axis. The label step is then not recomputed.
            if (xAxisHeight > 0)
            {
                Rectangle rect = new Rectangle(
                    yAxisWidth,
                    ClientRectangle.Height - xAxisHeight,
                    ClientRectangle.Width - yAxisWidth,
                    xAxisHeight);
                // The label step is the visible span divided by how many labels fit, rounded. For
                // example, span 9, width 233 and a 10-pixel label give 9/23.3 + 0.5, which rounds
                // to 1, so every index is labelled.
                xAxisItemCount = Convert.ToInt32(
                    0.5 +
                    (xEnd - xStart) / (rect.Width / szXAxisItem.Width)
                    );
                // The step must be at least 1, because DrawXAxisValue divides by it.
                xAxisItemCount = Math.Max(xAxisItemCount, 1);
                gr.FillRectangle(backgroundBrush, rect);
                // The axis line is drawn one pixel below the top of the axis strip.
                gr.DrawLine(xAxisPen, rect.Left, rect.Top + 1, rect.Right, rect.Top + 1);
            }
        }

        /// <summary>
        /// Methode zum Zeichnen der X-Achsenbescriftungen
        /// </summary>
        /// <param name="gr">Graphics Interface</param>
        /// <param name="i">Zu beschriftene Item</param>
        /// <param name="xStart">Start X-Value</param>
        /// <param name="width">Width</param>
        /// <param name="yStart">Start Y-Value</param>
        protected void DrawXAxisValue(Graphics gr, int i, float xStart, float width, int yStart)
        {
            // Integer division keeps only multiples of the step. For example, with step 3 index 6
            // is labelled and index 7 is not. Indices count from 0, not from xStart.
            if (xAxisHeight > 0 &&
                (xAxisItemCount * (i / xAxisItemCount) == i))
            {
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.LineAlignment = StringAlignment.Near;
                sf.Alignment = StringAlignment.Center;

                // Label and tick sit at the horizontal centre of the item's slot. The tick is 5
                // pixels long and the text starts 8 pixels below the top.
                int xDraw = Convert.ToInt32(xStart + (width / 2f));

                gr.DrawString(i.ToString(), this.Font, xAxisBrush,
                    xDraw, yStart + 8, sf);
                gr.DrawLine(xAxisPen, xDraw, yStart, xDraw, yStart + 5);
            }
        }

        /// <summary>
        /// Methode zum Zeichnen des YAchse
        /// </summary>
        /// <param name="gr">Graphics Interface</param>
        protected void DrawYAxis(Graphics gr)
        {
            // A width of 0 switches off the y axis and its labels.
            if (yAxisWidth > 0)
            {
                Rectangle rect = new Rectangle(
                        0,
                        0,
                        yAxisWidth,
                        ClientRectangle.Height - xAxisHeight);
                gr.FillRectangle(backgroundBrush, rect);
                // Counts how many label heights fit the axis. For example, 167 / 14 - 0.5 rounds
                // to 11.
                yAxisItemCount =
                    Convert.ToInt32(rect.Height / szYAxisItem.Height - 0.5);
                // Label positions advance by twice the range divided by the slot count. Positions
                // that fall past the plot height are dropped by the range check in DrawYAxisValue.
                float dif = 2f * (yEnd - yStart) / yAxisItemCount;
                float nowValue = yStart;

                gr.DrawLine(yAxisPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom);

                for (int i = 0; i < yAxisItemCount; i++)
                {
                    // The text value is mirrored, because screen y grows downward: position 0 at
                    // the top shows yEnd, and lower positions show smaller values.
                    DrawYAxisValue(yStart + yEnd - nowValue,
                        new RectangleF(
                        0,
                        ((nowValue - yStart) / (yEnd - yStart)) * rect.Height,
                        rect.Width,
                        szYAxisItem.Height));
                    nowValue += dif;
                }
            }
        }

        /// <summary>
        /// Methode zum Zeichnen der separaten Items der YAchse
        /// </summary>
        /// <param name="value">Dargestellter Wert</param>
        /// <param name="rectDraw">Zu zeichnendes Rechteck</param>
        protected void DrawYAxisValue(float value, RectangleF rectDraw)
        {
            // A Graphics is created and released for every single label.
            if (yAxisWidth > 0)
            {
                StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Far;

                Graphics gr = CreateGraphics();
                Rectangle rect = new Rectangle(
                        0,
                        0,
                        yAxisWidth,
                        ClientRectangle.Height - xAxisHeight);
                int yDraw = Convert.ToInt32(rectDraw.Top);
                // Labels within xAxisHeight pixels of the top or of the plot bottom are skipped,
                // so they cannot clash with the ends of the axis.
                if (yDraw > xAxisHeight &&
                    yDraw < (rect.Height - xAxisHeight))
                {
                    // Labels are right-aligned 8 pixels left of the axis line, in the same number
                    // format that DrawValue uses.
                    if (viewStyle == ViewStyle.Relative)
                    {
                        gr.DrawString(value.ToString("0.00"), this.Font, yAxisBrush,
                            rect.Right - 8, yDraw, sf);
                    }
                    else if (viewStyle == ViewStyle.Absolute)
                    {
                        gr.DrawString(value.ToString("0"), this.Font, yAxisBrush,
                            rect.Right - 8, yDraw, sf);
                    }
                    // The tick runs from 8 to 3 pixels left of the right edge of the strip.
                    gr.DrawLine(yAxisPen, rect.Right - 8, yDraw, rect.Right - 3, yDraw);
                }
                gr.Dispose();
            }
        }

        /// <summary>
        /// Methode zum Zeichnen der Values
        /// </summary>
        /// <param name="gr">Graphics Interface</param>
        /// <param name="value">Dargestellter Wert</param>
        /// <param name="rectDraw">Zu zeichnendes Rechteck</param>
        protected void DrawValue(Graphics gr, float value, RectangleF rectDraw)
        {
            // The format follows the view style, so a relative 0.456 shows as 0.46 and an absolute
            // 37.6 shows as 38.
            string strText = "";
            if (viewStyle == ViewStyle.Relative)
            {
                strText = value.ToString("0.00");
            }
            else if (viewStyle == ViewStyle.Absolute)
            {
                strText = value.ToString("0");
            }
            SizeF szDraw = gr.MeasureString(strText, this.Font);
            // The label is left out when the column is not wider than the text.
            if (rectDraw.Width > szDraw.Width)
            {
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                // The text goes 10 pixels inside the top of the bar if the bar is more than 10
                // pixels taller than the text. Otherwise it goes 10 pixels above the bar in the
                // outside color.
                if (rectDraw.Height > (szDraw.Height + 10f))
                {
                    gr.DrawString(strText, this.Font, valueInsideBrush, (rectDraw.Left + (rectDraw.Width / 2)),
                        rectDraw.Top + 10, sf);
                }
                else
                {
                    gr.DrawString(strText, this.Font, valueOutsideBrush, (rectDraw.Left + (rectDraw.Width / 2)),
                        rectDraw.Top - 10, sf);
                }
            }
        }

        /// <summary>
        /// Methode zum Aufrufen des Gittters
        /// </summary>
        /// <param name="gr">Graphics Interface</param>
        /// <param name="rectDraw">Zu zeichnendes Rechteck</param>
        /// <param name="brush">Paint Brush</param>
        protected void DrawItem(Graphics gr, RectangleF rectDraw, Brush brush)
        {
            // Very thin columns from narrow item widths are widened to one pixel so they stay
            // visible.
            if (rectDraw.Width < 1)
            {
                rectDraw.Width = 1;
            }
            gr.FillRectangle(brush, rectDraw.X, rectDraw.Y, rectDraw.Width, rectDraw.Height);
            // The opaque outline is drawn after the fill, which is translucent or a gradient.
            gr.DrawRectangle(barsPen, rectDraw.X, rectDraw.Y, rectDraw.Width, rectDraw.Height);
        }
    }
}
