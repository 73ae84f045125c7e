/*
 * Lets the user edit one rectangle overlay on a control that shows a bitmap, by wrapping a
 * ScaledRectMouseTracker and feeding its results into the shared BitmapOverlayDrawer. The
 * constructor stores the rectangle, control and display mode. Enable then creates the tracker only
 * while enabled is true, and ControlSizeChanged passes the current size on. Most geometry and
 * display properties forward to the tracker and return fixed defaults when it is absent. Tracker
 * events pass through handlers that filter by overlayIndex and re-raise them here. Rectangle
 * changes also update the drawer slot and repaint the control.
 */
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    /// <summary>
    /// 
    /// </summary>
    public class RectBitmapOverlay : BaseBitmapOverlay
    {
        #region fields
        /// <summary>
        /// 
        /// </summary>
        protected ScaledRectMouseTracker rectMouseTracker;

        /// <summary>
        /// System.Drawing.Rectangle representation of the rectangle
        /// </summary>
        private Rectangle rect;
        #endregion

        #region events
        /// <summary>
        /// @see ScaledMouseTracker.ScaledMouseDownEvent
        /// </summary>
        public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
        /// <summary>
        /// @see ScaledMouseTracker.ScaledMouseMovedEvent
        /// </summary>
        public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;

        /// <summary>
        /// @see ScaledRectMouseTracker.RectChangedEvent
        /// </summary>
        public event ScaledRectMouseTracker.RectChangedEventHandler RectChangedEvent;
        #endregion

        #region constructors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="overlayDrawer"></param>
        /// <param name="control"></param>
        /// <param name="rect"></param>
        /// <param name="displayMode"></param>
        /// <param name="enabled"></param>
        /// <param name="visible"></param>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        /// <param name="minMouseDeviation"></param>
        public RectBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, Rectangle rect, VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            : base(overlayDrawer, OverlayType.rectangle, enabled, visible, color, width, style, minMouseDeviation)
        {
            // The stored rectangle seeds the tracker that Enable creates, so it has to be assigned
            // before the Enable call below.
            this.rect = rect;

            // The base constructor receives neither the control nor the display mode, so both are
            // set here before Enable hands them to the tracker constructor.
            this.control = control;
            this.displayMode = displayMode;

            // With enabled false no tracker is made, and the forwarding properties return their
            // defaults until Enable runs again with enabled true.
            this.Enable();

            // Runs after Enable so that a tracker created just above also gets the size update.
            this.ControlSizeChanged();
        }
        #endregion

        #region methods
        /// <summary>
        /// @see ScaledRectMouseTracker.control, ScaledRectMouseTracker.Control
        /// </summary>
        public override Control Control
        {
            get
            {
                // Reads the tracker rather than the control field, so a disabled overlay reports
                // null even though the field still holds the control.
                if (rectMouseTracker != null)
                    return rectMouseTracker.Control;
                else
                    return null;
            }
            set
            {
                // The field is updated even without a tracker, so a later Enable builds the
                // tracker on the new control.
                this.control = value;
                if (rectMouseTracker != null)
                    rectMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// @see ScaledRectMouseTracker.DisplayMode
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                // Without a tracker this returns Zoom, not the mode saved in the displayMode field
                // when the tracker was released.
                if (rectMouseTracker != null)
                    return rectMouseTracker.DisplayMode;
                else
                    return VideoDisplayMode.Zoom;
            }
            set
            {
                // Without a tracker the value is dropped and the displayMode field stays
                // unchanged, so a later Enable still uses the older mode.
                if (rectMouseTracker != null)
                    rectMouseTracker.DisplayMode = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override Size ImageSize
        {
            get
            {
                // A disabled overlay reports an empty 0 by 0 size.
                if (rectMouseTracker != null)
                    return rectMouseTracker.ImageSize;
                else
                    return new Size(0, 0);
            }
            set
            {
                // Ignored while no tracker exists; the next tracker takes its size from the drawer
                // instead.
                if (rectMouseTracker != null)
                    rectMouseTracker.ImageSize = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override Point ImageOrigin
        {
            get
            {
                // A disabled overlay reports the origin (0, 0).
                if (rectMouseTracker != null)
                    return rectMouseTracker.ImageOrigin;
                else
                    return new Point(0, 0);
            }
            set
            {
                if (rectMouseTracker != null)
                    rectMouseTracker.ImageOrigin = value;
            }
        }

        /// <summary>
        /// @see ScaledRectMouseTracker.MinMouseDeviation
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                // -1 marks that no tracker exists; a real deviation comes only from the tracker.
                if (rectMouseTracker != null)
                    return rectMouseTracker.MinMouseDeviation;
                else
                    return -1;
            }
            set
            {
                // Without a tracker the value is lost, because the minMouseDeviation field read by
                // Enable is not updated here.
                if (rectMouseTracker != null)
                    rectMouseTracker.MinMouseDeviation = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Enable()
        {
            // Creates or tears down the tracker to match the enabled flag; the null checks make
            // repeated calls with the same flag do nothing.
            if (enabled == true)
            {
                if (rectMouseTracker == null)
                {
                    // The tracker starts from the drawer's current image size and from the rect
                    // field, which the rectangle-changed handler keeps current, so re-enabling
                    // resumes at the last edited rectangle.
                    rectMouseTracker = new ScaledRectMouseTracker(control, overlayDrawer.ImageSize, overlayIndex, rect, displayMode, minMouseDeviation);

                    this.rectMouseTracker.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.rectMouseTracker.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.rectMouseTracker.RectChangedEvent += new ScaledRectMouseTracker.RectChangedEventHandler(this.mouseTracker_RectChangedEvent);

                    // Cursor changes go to the inherited mouseTracker_CursorChangedEvent, which
                    // this class does not override.
                    this.rectMouseTracker.CursorChangedEvent += new ScaledRectMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);
                }
            }
            else
            {
                if (rectMouseTracker != null)
                {
                    // Removing with fresh delegate instances works because delegates with the same
                    // target and method compare equal.
                    this.rectMouseTracker.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.rectMouseTracker.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.rectMouseTracker.RectChangedEvent -= new ScaledRectMouseTracker.RectChangedEventHandler(this.mouseTracker_RectChangedEvent);

                    this.rectMouseTracker.CursorChangedEvent -= new ScaledRectMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);

                    // Keeps the tracker's display mode in the field before the tracker goes away,
                    // so the next Enable recreates it in the same mode.
                    this.displayMode = this.rectMouseTracker.DisplayMode;

                    this.rectMouseTracker.Release();
                    // Clearing the reference makes the getters fall back to defaults and lets a
                    // later Enable build a new tracker.
                    this.rectMouseTracker = null;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Update()
        {
            // A no-op while disabled, so the Color, Style and Width setters can call it at any
            // time.
            if (rectMouseTracker != null)
                this.rectMouseTracker.Update();
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Release()
        {
            // Forcing enabled to false and calling Enable detaches all handlers and releases the
            // tracker before base.Release runs.
            this.enabled = false;
            this.Enable();

            if (this.rectMouseTracker != null)
            {
                this.rectMouseTracker.Release();
                this.rectMouseTracker = null;
            }

            base.Release();
        }

        /// <summary>
        /// 
        /// </summary>
        public override Color Color
        {
            get
            {
                return base.Color;
            }
            set
            {
                // The base stores the colour first, then Update asks the tracker to refresh with
                // it.
                base.Color = value;
                this.Update();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override OverlayPenStyle Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                base.Style = value;
                this.Update();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override OverlayPenWidth Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                this.Update();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override void ControlSizeChanged()
        {
            // The base handles the size change first, then the tracker, if present.
            base.ControlSizeChanged();

            if (rectMouseTracker != null)
                rectMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            // Ignores senders that are not rectangle trackers or that belong to another
            // overlayIndex, and re-raises matching moves with this overlay as sender.
            if (sender is ScaledRectMouseTracker)
            {
                if ((sender as ScaledRectMouseTracker).overlayIndex == overlayIndex)
                {
                    if (ScaledMouseMovedEvent != null)
                        ScaledMouseMovedEvent(this, args);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            // Same filtering as the move handler; matching presses are re-raised with this overlay
            // as sender.
            if (sender is ScaledRectMouseTracker)
            {
                if ((sender as ScaledRectMouseTracker).overlayIndex == overlayIndex)
                {
                    if (ScaledMouseDownEvent != null)
                        ScaledMouseDownEvent(this, args);
                }
            }
        }

        /// <summary>
        /// @see ScaledRectMouseTracker.Rectangle
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                // A disabled overlay returns an empty rectangle, not the last value kept in the
                // rect field.
                if (this.rectMouseTracker != null)
                    return this.rectMouseTracker.Rectangle;
                else
                    return new Rectangle();
            }
            set
            {
                // Without a tracker the value is discarded and the rect field keeps its old value.
                if (this.rectMouseTracker != null)
                    this.rectMouseTracker.Rectangle = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void mouseTracker_RectChangedEvent(object sender, RectChangedEventArgs args)
        {
            // Every step, including the outward RectChangedEvent, is skipped while the overlay is
            // hidden or has no drawer.
            if (visible)
            {
                if (overlayDrawer != null)
                {
                    if (sender is ScaledRectMouseTracker)
                    {
                        if ((sender as ScaledRectMouseTracker).overlayIndex == overlayIndex)
                        {
                            // Keeping the rectangle here lets a tracker recreated by Enable start
                            // from it.
                            this.rect = args.rect;

                            // Writes the rectangle into the drawer slot for this overlayIndex,
                            // then invalidates the control so it repaints.
                            overlayDrawer.SetRectangle(overlayIndex, args.rect);
                            control.Invalidate();

                            // Passes on the tracker as sender, unlike the mouse handlers, which
                            // pass this overlay.
                            if (RectChangedEvent != null)
                                RectChangedEvent(sender, args);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
