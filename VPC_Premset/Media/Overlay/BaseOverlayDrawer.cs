/*
 * Keeps overlay shapes in fixed-size parallel arrays, one slot per overlay index, and leaves
 * releasing and painting to derived classes. AddOverlay claims the next slot and returns its
 * index. The Set and Get methods check the index against overlayCounter and then read or write
 * that one slot. RemoveOverlay marks a slot Empty and clears its geometry without freeing the
 * index. No pen is built when a slot is added: AdjustPenStyle makes it from the stored color,
 * width and style, scaled by the ratio of control width to image width, so control and imageSize
 * must be set first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace de.belderio.Media.Overlay
{
    public abstract class BaseOverlayDrawer
    {
        /// <summary>
        /// Capacity of every per-overlay array below. It is static but not readonly, so each
        /// instance sizes its arrays from the value current when it is constructed, and every
        /// instance allocates all of them in full up front.
        /// </summary>
        protected static int maxOverlayNumber = 1048576;
        /// <summary>
        /// Parallel arrays: one index addresses one overlay across all of them, so a slot's type,
        /// pen settings, geometry and flags belong together. Only the geometry arrays that match a
        /// slot's type hold meaningful values for it.
        /// </summary>
        protected OverlayType[] overlayType = new OverlayType[maxOverlayNumber];
        protected Color[] penColor = new Color[maxOverlayNumber];
        protected OverlayPenWidth[] penWidth = new OverlayPenWidth[maxOverlayNumber];
        protected OverlayPenStyle[] penStyle = new OverlayPenStyle[maxOverlayNumber];
        /// <summary>
        /// An entry stays null until AdjustPenStyle runs for that index; AddOverlay does not create
        /// a pen.
        /// </summary>
        protected Pen[] pen = new Pen[maxOverlayNumber];
        protected Rectangle[] rectangleRect = new Rectangle[maxOverlayNumber];
        protected Rectangle[] circleRect = new Rectangle[maxOverlayNumber];
        protected Point[] linePoint1 = new Point[maxOverlayNumber];
        protected Point[] linePoint2 = new Point[maxOverlayNumber];
        protected ReticlePoint[] recticlePoint = new ReticlePoint[maxOverlayNumber];
        protected Image[] image = new Image[maxOverlayNumber];
        protected Rectangle[] imageRect = new Rectangle[maxOverlayNumber];
        protected string[] text = new string[maxOverlayNumber];
        protected PointF[] textPoint = new PointF[maxOverlayNumber];
        protected Font[] textFont = new Font[maxOverlayNumber];
        protected bool[] visible = new bool[maxOverlayNumber];
        protected bool[] filled = new bool[maxOverlayNumber];
        protected Graphics gr = null;
        /// <summary>
        /// Nothing in this class assigns control or imageSize. AdjustPenStyle reads both, so a
        /// derived class must set them before any pen is built.
        /// </summary>
        protected Control control;
        protected Size imageSize;
        /// <summary>
        /// Number of slots handed out so far, which is also the next free index. It only grows,
        /// because removal does not give a slot back.
        /// </summary>
        protected int overlayCounter;

        protected BaseOverlayDrawer()
        {
        }

        /// <summary>
        /// Claims the next slot, stores the pen settings and visibility, and returns the slot's
        /// index (0 for the first call, 1 for the next). The slot starts unfilled and without a
        /// pen; SetColor, SetStyle, SetWidth or ControlSizeChanged builds one. Once all
        /// maxOverlayNumber slots are taken it throws rather than reusing a slot.
        /// </summary>
        public int AddOverlay(OverlayType overlayType, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle, bool visible)
        {
            if (overlayCounter >= maxOverlayNumber)
                throw new IndexOutOfRangeException("Too many Overlays!");
            this.overlayType[overlayCounter] = overlayType;
            penColor[overlayCounter] = color;
            this.penWidth[overlayCounter] = penWidth;
            this.penStyle[overlayCounter] = penStyle;
            this.visible[overlayCounter] = visible;
            filled[overlayCounter] = false;
            overlayCounter++;
            return overlayCounter - 1;
        }

        /// <summary>
        /// Same as the overload above, except that the filled flag comes from the caller.
        /// </summary>
        public int AddOverlay(OverlayType overlayType, Color color, OverlayPenWidth penWidth, OverlayPenStyle penStyle, bool filled, bool visible)
        {
            if (overlayCounter >= maxOverlayNumber)
                throw new IndexOutOfRangeException("Too many Overlays!");
            this.overlayType[overlayCounter] = overlayType;
            penColor[overlayCounter] = color;
            this.penWidth[overlayCounter] = penWidth;
            this.penStyle[overlayCounter] = penStyle;
            this.visible[overlayCounter] = visible;
            this.filled[overlayCounter] = filled;
            overlayCounter++;
            return overlayCounter - 1;
        }

        /// <summary>
        /// Stores only the type and visibility. Slots are never reused, so color, width, style and
        /// filled keep their default values in this fresh slot until they are set.
        /// </summary>
        public int AddOverlay(OverlayType overlayType, bool visible)
        {
            if (overlayCounter >= maxOverlayNumber)
                throw new IndexOutOfRangeException("Too many Overlays!");
            this.overlayType[overlayCounter] = overlayType;
            this.visible[overlayCounter] = visible;
            overlayCounter++;
            return overlayCounter - 1;
        }

        /// <summary>
        /// Resets the slot's geometry and turns its type to Empty, but overlayCounter is unchanged.
        /// The index is never handed out again, and later indices keep their meaning. A negative
        /// index passes the check and then fails at the array access with the same exception type.
        /// </summary>
        public void RemoveOverlay(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            // Slots that are already Empty, or of a type not listed here, are left as they are.
            // Pen settings, visibility and filled are not reset for any type.
            switch (overlayType[overlayIndex])
            {
                case OverlayType.Rect: pen[overlayIndex] = null;
                    rectangleRect[overlayIndex] = new Rectangle(new Point(0, 0), new Size(0, 0));
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
                case OverlayType.Line: pen[overlayIndex] = null;
                    linePoint1[overlayIndex] = new Point(0, 0);
                    linePoint2[overlayIndex] = new Point(0, 0);
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
                case OverlayType.Reticle: pen[overlayIndex] = null;
                    recticlePoint[overlayIndex] = new ReticlePoint(new Point(0, 0), 0);
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
                case OverlayType.Circle: pen[overlayIndex] = null;
                    circleRect[overlayIndex] = new Rectangle(new Point(0, 0), new Size(0, 0));
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
                // Picture slots have no pen, so only the image reference and its rectangle are
                // cleared.
                case OverlayType.Picture: image[overlayIndex] = null;
                    imageRect[overlayIndex] = new Rectangle(new Point(0, 0), new Size(0, 0));
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
                // Only the string and position are cleared; the font and color stay in their
                // slots.
                case OverlayType.Text: text[overlayIndex] = null;
                    textPoint[overlayIndex] = new Point(0, 0);
                    overlayType[overlayIndex] = OverlayType.Empty;
                    break;
            }
        }

        public void SetFilled(int overlayIndex, bool filled)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            this.filled[overlayIndex] = filled;
        }

        public bool GetFilled(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            return filled[overlayIndex];
        }
        public void SetVisible(int overlayIndex, bool visible)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            this.visible[overlayIndex] = visible;
        }

        public bool GetVisible(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            return visible[overlayIndex];
        }

        /// <summary>
        /// Color, style and width all feed the pen, so each of these setters rebuilds it at once
        /// through AdjustPenStyle. The matching getters just return the stored value.
        /// </summary>
        public void SetColor(int overlayIndex, Color color)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            penColor[overlayIndex] = color;
            AdjustPenStyle(overlayIndex);
        }

        public Color GetColor(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            return penColor[overlayIndex];
        }

        public void SetStyle(int overlayIndex, OverlayPenStyle style)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            penStyle[overlayIndex] = style;
            AdjustPenStyle(overlayIndex);
        }

        public OverlayPenStyle GetStyle(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            return penStyle[overlayIndex];
        }

        public void SetWidth(int overlayIndex, OverlayPenWidth width)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            penWidth[overlayIndex] = width;
            AdjustPenStyle(overlayIndex);
        }

        public OverlayPenWidth GetWidth(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            return penWidth[overlayIndex];
        }

        public Size ImageSize
        {
            get
            {
                return imageSize;
            }
        }

        /// <summary>
        /// The geometry setters only store values, and nothing is redrawn until DrawOverlays runs.
        /// None of them checks that the slot's type matches the shape being set.
        /// </summary>
        public void SetRectangle(int overlayIndex, Rectangle rect)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            rectangleRect[overlayIndex] = rect;
        }

        public void SetLine(int overlayIndex, Point p1, Point p2)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            linePoint1[overlayIndex] = p1;
            linePoint2[overlayIndex] = p2;
        }

        public void SetRecticlePoint(int overlayIndex, ReticlePoint point)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            recticlePoint[overlayIndex] = point;
        }

        /// <summary>
        /// Converts a center and radius into the bounding square kept in circleRect. For example,
        /// center (100, 50) with radius 10 gives Rectangle(90, 40, 20, 20).
        /// </summary>
        public void SetCircle(int overlayIndex, Point point, int radius)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            circleRect[overlayIndex] = new Rectangle(point.X - radius, point.Y - radius, radius * 2, radius * 2);
        }

        public void SetImage(int overlayIndex, Image image, Rectangle rect)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            this.image[overlayIndex] = image;
            imageRect[overlayIndex] = rect;
        }

        /// <summary>
        /// Text color goes into penColor, the same array the pen is built from. The pen is not
        /// rebuilt here, so an existing pen keeps its old color until AdjustPenStyle next runs for
        /// this index.
        /// </summary>
        public void SetText(int overlayIndex, string text, Font font, Color color, PointF point)
        {
            if (overlayIndex >= overlayCounter)
                throw new IndexOutOfRangeException("Wrong Overlay Index");
            this.text[overlayIndex] = text;
            textPoint[overlayIndex] = point;
            textFont[overlayIndex] = font;
            penColor[overlayIndex] = color;
        }
        /// <summary>
        /// Rebuilds the pen of every slot handed out so far, Empty ones included, so line widths
        /// follow the new control size.
        /// </summary>
        public void ControlSizeChanged()
        {
            for (int i = 0; i < overlayCounter; i++)
                AdjustPenStyle(i);
        }

        /// <summary>
        /// Scales the logical pen width by how much the image is stretched horizontally, rounds it,
        /// and raises it to at least one pixel. A 1280-wide client showing a 640-wide image with a
        /// width whose underlying value is 2 gives 1280/640*2 = 4. A 200-wide client with the same
        /// image and value 1 gives 0.3125, which rounds to 0 and is raised to 1. Math.Round rounds
        /// halves to even, so 2.5 becomes 2. An out-of-range index returns quietly instead of
        /// throwing.
        /// </summary>
        protected void AdjustPenStyle(int overlayIndex)
        {
            if (overlayIndex >= overlayCounter)
                return;
            double penSize = Math.Round((double)control.ClientSize.Width / (double)imageSize.Width * (double)penWidth[overlayIndex]);
            if (penSize < 1)
                penSize = 1;
            pen[overlayIndex] = new Pen(penColor[overlayIndex], (float)penSize);
            if (penStyle[overlayIndex] == OverlayPenStyle.Dotted)
            {
                // Dotted means a custom pattern of 6 on and 6 off. GDI+ multiplies dash lengths by
                // the pen width, so wider pens draw longer dashes.
                pen[overlayIndex].DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen[overlayIndex].DashPattern = new float[] { 6, 6 };
            }
            else
                pen[overlayIndex].DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        public abstract void ReleaseOverlay();

        public abstract void DrawOverlays();
    }
}
