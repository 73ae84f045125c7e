/*
 * Lets the user move or resize one rectangle with the mouse, in the coordinate space of the image
 * it belongs to. Mouse down records which edges, corners or interior the pointer hit and reports a
 * matching cursor; moves while the button is held change the rect, clamp it inside imageSize and
 * raise RectChangedEvent; mouse up clears the drag state. Hit tests use a tolerance band,
 * mouseDeviation, that grows when the image is wider than the control. The three handlers are
 * attached in the constructor and detached again by Release.
 */
namespace de.belderio.Media.Overlay
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public class ScaledRectMouseTracker : ScaledMouseTracker
    {
        public delegate void CursorChangedEventHandler(object sender, CursorEventArgs args);
        public delegate void RectChangedEventHandler(object sender, RectChangedEventArgs args);

        /// <summary>
        /// Lower bound for the hit tolerance; the MinMouseDeviation setter changes it without
        /// recomputing mouseDeviation, which happens only in the constructor and
        /// ControlSizeChanged.
        /// </summary>
        private int minMouseDeviation = 4;
        /// <summary>
        /// Half-width of the band around each edge that counts as an edge hit.
        /// </summary>
        private int mouseDeviation = 4;
        private Rectangle rect;
        /// <summary>
        /// Last pointer position while moving the whole rect; each move adds the difference since
        /// this point.
        /// </summary>
        private Point oldPoint = new Point();
        public  int overlayIndex = -1;

        /// <summary>
        /// Drag state set on mouse down and cleared on mouse up; several edge flags can be true
        /// together, but moveRect never is with an edge flag because IsRectHit excludes the edge
        /// bands.
        /// </summary>
        private bool moveRect;
        private bool changeXStart;
        private bool changeYStart;
        private bool changeXEnd;
        private bool changeYEnd;

        public ScaledRectMouseTracker(Control control, Size imageSize,  int overlayIndex, Rectangle rect, de.belderio.IMedia.Renderer.VideoDisplayMode displayMode, int minMouseDeviation) : base(control, imageSize, overlayIndex, displayMode)
        {
            this.rect = rect;
            this.overlayIndex = overlayIndex;
            this.minMouseDeviation = minMouseDeviation;
            // Scales the tolerance by the integer image-to-control width ratio: an image 1280 wide
            // in a 640-wide control gives 1280/640*4 = 8; a control wider than the image gives a
            // ratio of 0, so the minimum applies. A zero-width control skips the division.
            if (control.ClientSize.Width != 0)
                mouseDeviation = imageSize.Width / control.ClientSize.Width * minMouseDeviation;
            else
                mouseDeviation = minMouseDeviation;

            if (mouseDeviation < minMouseDeviation)
                mouseDeviation = minMouseDeviation;

            this.ScaledMouseMovedEvent += new MouseMovedEventHandler(this.Base_ScaledMouseMovedEvent);
            this.ScaledMouseDownEvent += new MouseDownEventHandler(this.Base_ScaledMouseDownEvent);
            this.ScaledMouseUpEvent += new MouseUpEventHandler(this.Base_ScaledMouseUpEvent);
        }

        /// <summary>
        /// Detaches the three handlers added in the constructor before base cleanup; removing a new
        /// delegate works because delegates to the same method and target compare equal.
        /// </summary>
        public void Release()
        {
            this.ScaledMouseMovedEvent -= new MouseMovedEventHandler(this.Base_ScaledMouseMovedEvent);
            this.ScaledMouseDownEvent -= new MouseDownEventHandler(this.Base_ScaledMouseDownEvent);
            this.ScaledMouseUpEvent -= new MouseUpEventHandler(this.Base_ScaledMouseUpEvent);

            base.Release();
        }

        #region events

        // event
        public event RectChangedEventHandler RectChangedEvent;
        public event CursorChangedEventHandler CursorChangedEvent;

        /// <summary>
        /// Recomputes the tolerance the same way as the constructor, then re-raises
        /// RectChangedEvent with the unchanged rect.
        /// </summary>
        public void ControlSizeChanged()
        {
            if (control.ClientSize.Width != 0)
                mouseDeviation = imageSize.Width / control.ClientSize.Width * minMouseDeviation;
            else
                mouseDeviation = minMouseDeviation;

            if (mouseDeviation < minMouseDeviation)
                mouseDeviation = minMouseDeviation;

            if (RectChangedEvent != null)
                RectChangedEvent.Invoke(this, new RectChangedEventArgs(rect));
        }

        /// <summary>
        /// Raises RectChangedEvent with the current rect even if nothing changed; the Rectangle
        /// setter relies on this.
        /// </summary>
        public void Update()
        {
            if (RectChangedEvent != null)
                RectChangedEvent.Invoke(this, new RectChangedEventArgs(rect));
        }

        #endregion
        #region Properties

        public int MinMouseDeviation
        {
            get { return minMouseDeviation; }
            set { minMouseDeviation = value; }

        }

        public Rectangle Rectangle
        {
            get { return rect; }
            set 
            { 
                rect = value;
                Update();
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// Decides the drag operation from where the button went down. Corners are checked first,
        /// so top-left or bottom-right gives SizeNWSE and the other two SizeNESW. Only a move
        /// stores oldPoint; with no hit the cursor is Default and no flag is set.
        /// </summary>
        private void Base_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            changeXStart = IsXStartHit(args);
            changeYStart = IsYStartHit(args);
            changeXEnd = IsXEndHit(args);
            changeYEnd = IsYEndHit(args);
            moveRect = IsRectHit(args);

            Cursor cursor = null;

            if (changeXStart && changeYStart)
                cursor = Cursors.SizeNWSE;
            else if (changeXStart && changeYEnd)
                cursor = Cursors.SizeNESW;
            else if (changeXEnd && changeYStart)
                cursor = Cursors.SizeNESW;
            else if (changeXEnd && changeYEnd)
                cursor = Cursors.SizeNWSE;
            else if (changeXStart)
                cursor = Cursors.SizeWE;
            else if (changeXEnd)
                cursor = Cursors.SizeWE;
            else if (changeYStart)
                cursor = Cursors.SizeNS;
            else if (changeYEnd)
                cursor = Cursors.SizeNS;
            else if (moveRect)
            {
                cursor = Cursors.SizeAll;
                oldPoint = new Point(args.X, args.Y);
            }
            else
                cursor = Cursors.Default;

            if (CursorChangedEvent != null)
                CursorChangedEvent.Invoke(this, new CursorEventArgs(cursor));

        }

        /// <summary>
        /// Ends any drag and reports the default cursor; later moves only hit-test until the next
        /// mouse down.
        /// </summary>
        private void Base_ScaledMouseUpEvent(object sender, MouseEventArgs args)
        {
            Cursor cursor = Cursors.Default;
            moveRect = false;
            changeXStart = false;
            changeYStart = false;
            changeXEnd = false;
            changeYEnd = false;
            if (CursorChangedEvent != null)
                CursorChangedEvent(sender, new CursorEventArgs(cursor));
        }

        private void Base_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            if (mouseDown)
            {
                bool changed = false;

                // Dragging the left edge keeps the right edge fixed: X 100 width 50 (right 150)
                // dragged to 90 becomes X 90 width 60.
                if (changeXStart)
                {
                    rect.Width -= args.X - rect.Left;
                    rect.X = args.X;
                    changed = true;
                }
                // Dragging the right edge changes only the width, so Right follows the pointer.
                if (changeXEnd)
                {
                    rect.Width += args.X - rect.Right;
                    changed = true;
                }
                if (changeYStart)
                {
                    rect.Height -= args.Y - rect.Top;
                    rect.Y = args.Y;
                    changed = true;
                }
                if (changeYEnd)
                {
                    rect.Height += args.Y - rect.Bottom;
                    changed = true;
                }
                if (moveRect)
                {
                    int xChange = args.X - oldPoint.X;
                    int yChange = args.Y - oldPoint.Y;
                    rect.X += xChange;
                    rect.Y += yChange;
                    changed = true;
                    oldPoint = new Point(args.X, args.Y);
                }
                // A left edge dragged past 0 gives the overshoot back from the width, so the right
                // edge still stays put.
                if (rect.X < 0)
                {
                    if (changeXStart)
                        rect.Width += rect.X;
                    rect.X = 0;
                }
                if (rect.X >= imageSize.Width)
                    rect.X = imageSize.Width - 10;
                // Width never drops below 10 pixels.
                if (rect.Width <= 10)
                    rect.Width = 10;

                // A moved rect keeps its size and is pushed back so Right sits one pixel inside
                // the image; a resized rect is trimmed instead. Image width 640, rect width 100
                // moved to X 600: X becomes 539.
                if (moveRect)
                {
                    if (rect.Right >= imageSize.Width)
                    {
                        rect.X = imageSize.Width - rect.Width - 1;
                        if (rect.X < 0)
                            rect.X = 0;
                    }

                }
                else
                {
                    if (rect.Right >= imageSize.Width)
                        rect.Width = imageSize.Width - rect.X - 1;
                }

                if (rect.Y < 0)
                {
                    if (changeYStart)
                        rect.Height += rect.Y;
                    rect.Y = 0;
                }
                if (rect.Y >= imageSize.Height)
                    rect.Y = imageSize.Height - 10;
                // A height of zero or less becomes 10.
                if (rect.Height <= 0)
                    rect.Height = 10;

                if (moveRect)
                {
                    if (rect.Bottom >= imageSize.Height)
                    {
                        rect.Y = imageSize.Height - rect.Height - 1;
                        if (rect.Y < 0)
                            rect.Y = 0;
                    }

                }
                else
                {
                    if (rect.Bottom >= imageSize.Height)
                        rect.Height = imageSize.Height - rect.Y - 1;
                }


                // Raised only when a drag flag was active; clamping alone does not fire it.
                if (changed)
                    if (RectChangedEvent != null)
                        RectChangedEvent.Invoke(this, new RectChangedEventArgs(rect));

            } //mouseDown

            else //mouse not down
            {
                // With no button down the hit tests only decide whether to reset the cursor to
                // Default; on a hit the control's current cursor is kept, and either way it is
                // reported.
                bool isXStartHit = IsXStartHit(args);
                bool isYStartHit = IsYStartHit(args);
                bool isXEndHit = IsXEndHit(args);
                bool isYEndHit = IsYEndHit(args);
                bool isMove = IsRectHit(args);

                if (!isXStartHit && !isYStartHit && !isXEndHit && !isYEndHit && !isMove)
                    control.Cursor = Cursors.Default;

                if (CursorChangedEvent != null)
                    CursorChangedEvent.Invoke(this, new CursorEventArgs(control.Cursor));
            }
        }

        /// <summary>
        /// Left-edge band: X strictly within mouseDeviation of Left on either side, Y from Top to
        /// Bottom widened by the same amount. With Left 100 and deviation 4, X 97 to 103 hits.
        /// </summary>
        private bool IsXStartHit(MouseEventArgs args)
        {
            if (args.X < rect.Left + mouseDeviation && args.X > rect.Left - mouseDeviation &&
                args.Y > rect.Top - mouseDeviation && args.Y < rect.Bottom + mouseDeviation)
                return true;

            return false;
        }

        private bool IsXEndHit(MouseEventArgs args)
        {
            if (args.X < rect.Right + mouseDeviation && args.X > rect.Right - mouseDeviation &&
                args.Y > rect.Top - mouseDeviation && args.Y < rect.Bottom + mouseDeviation)
                return true;

            return false;
        }

        private bool IsYStartHit(MouseEventArgs args)
        {
            if (args.Y < rect.Top + mouseDeviation && args.Y > rect.Top - mouseDeviation &&
                args.X > rect.Left - mouseDeviation && args.X < rect.Right + mouseDeviation)
                return true;

            return false;
        }

        private bool IsYEndHit(MouseEventArgs args)
        {
            if (args.Y < rect.Bottom + mouseDeviation && args.Y > rect.Bottom - mouseDeviation &&
                args.X > rect.Left - mouseDeviation && args.X < rect.Right + mouseDeviation)
                return true;

            return false;
        }        

        /// <summary>
        /// Inclusive interior test shrunk by mouseDeviation on every side, so it never overlaps an
        /// edge band; a rect narrower than twice the deviation has no interior hit.
        /// </summary>
        private bool IsRectHit(MouseEventArgs args)
        {
            if (args.X >= rect.Left + mouseDeviation && args.X <= rect.Right - mouseDeviation &&
                args.Y >= rect.Top + mouseDeviation && args.Y <= rect.Bottom - mouseDeviation)
                return true;

            return false;
        }         
        #endregion  
    };
}
