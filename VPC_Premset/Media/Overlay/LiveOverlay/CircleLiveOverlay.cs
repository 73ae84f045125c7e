/*
 * Lets the user move and resize a circle over a control by wrapping a ScaledCircleMouseTracker and
 * writing its results into the shared LiveOverlayDrawer. The constructor stores point, radius,
 * control and display mode. Enable then creates the tracker only while enabled is true, followed
 * by ControlSizeChanged. Properties forward to the tracker when it exists. Point and Radius also
 * keep local fields, so they survive disabling and seed the next tracker. Circle changes that
 * match this overlayIndex update those fields and the drawer, then redraw all overlays through the
 * drawer.
 */
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
    /// <summary>
    /// 
    /// </summary>
    public class CircleLiveOverlay : BaseLiveOverlay
    {
        #region fields
        /// <summary>
        /// 
        /// </summary>
        private ScaledCircleMouseTracker circleMouseTracker;

        /// <summary>
        /// the point of the circle
        /// </summary>
        private Point point;

        /// <summary>
        /// the radius of the circle
        /// </summary>
        private int radius = 5;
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
        /// @see ScaledCircleMouseTracker.CircleChangedEvent
        /// </summary>
        public event ScaledCircleMouseTracker.CircleChangedEventHandler CircleChangedEvent;
        #endregion

        #region constructors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="overlayDrawer"></param>
        /// <param name="control"></param>
        /// <param name="point"></param>
        /// <param name="radius"></param>
        /// <param name="displayMode"></param>
        /// <param name="enabled"></param>
        /// <param name="visible"></param>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        /// <param name="minMouseDeviation"></param>
        public CircleLiveOverlay(LiveOverlayDrawer overlayDrawer, Control control, Point point, int radius, VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            : base(overlayDrawer, OverlayType.Circle, displayMode, enabled, visible, color, width, style, minMouseDeviation)
        {
            // Replaces the field default of 5; radius and point must be set before Enable passes
            // them to the tracker.
            this.radius = radius;

            this.point = point;

            // Enable reads control and displayMode from these fields when it builds the tracker.
            this.control = control;
            this.displayMode = displayMode;

            // With enabled false no tracker exists, and Point and Radius then return the fields
            // set above.
            this.Enable();

            // Runs after Enable so a new tracker also gets the size update.
            this.ControlSizeChanged();
        }
        #endregion

        #region methods
        /// <summary>
        /// @see ScaledCircleMouseTracker.control, ScaledCircleMouseTracker.Control
        /// </summary>
        public override Control Control
        {
            get
            {
                // Returns null while disabled although the control field is set.
                if (circleMouseTracker != null)
                    return circleMouseTracker.Control;
                else
                    return null;
            }
            set
            {
                // Stored so that a later Enable attaches the tracker to this control.
                this.control = value;
                if (circleMouseTracker != null)
                    circleMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// @see ScaledCircleMouseTracker.MinMouseDeviation
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                // -1 means no tracker exists.
                if (circleMouseTracker != null)
                    return circleMouseTracker.MinMouseDeviation;
                else
                    return -1;
            }
            set
            {
                // Lost while disabled; the minMouseDeviation field used by Enable is unchanged.
                if (circleMouseTracker != null)
                    circleMouseTracker.MinMouseDeviation = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Enable()
        {
            // The null checks make repeated calls with the same flag do nothing.
            if (this.enabled == true)
            {
                if (circleMouseTracker == null)
                {
                    // Built from the drawer's current image size plus the point and radius fields,
                    // which the Point and Radius setters and the circle-changed handler keep
                    // current.
                    this.circleMouseTracker = new ScaledCircleMouseTracker(this.control, this.overlayDrawer.ImageSize, this.overlayIndex, this.point, this.radius, this.displayMode, this.minMouseDeviation);

                    this.circleMouseTracker.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.circleMouseTracker.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.circleMouseTracker.CircleChangedEvent += new ScaledCircleMouseTracker.CircleChangedEventHandler(this.mouseTracker_CircleChangedEvent);

                    // Cursor changes go to the inherited mouseTracker_CursorChangedEvent.
                    this.circleMouseTracker.CursorChangedEvent += new ScaledCircleMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);
                }
            }
            else
            {
                if (circleMouseTracker != null)
                {
                    // Removal works with fresh delegates, since delegates with the same target and
                    // method compare equal.
                    this.circleMouseTracker.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.circleMouseTracker.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.circleMouseTracker.CircleChangedEvent -= new ScaledCircleMouseTracker.CircleChangedEventHandler(this.mouseTracker_CircleChangedEvent);

                    this.circleMouseTracker.CursorChangedEvent -= new ScaledCircleMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);

                    // Keeps the tracker's mode so the next Enable restores it.
                    this.displayMode = this.circleMouseTracker.DisplayMode;

                    this.circleMouseTracker.Release();
                    // Dropping the reference makes the getters fall back and lets Enable build a
                    // new tracker later.
                    this.circleMouseTracker = null;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Update()
        {
            // A no-op while disabled, so the pen setters can call it freely.
            if (this.circleMouseTracker != null)
                this.circleMouseTracker.Update();
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Release()
        {
            // Disables through Enable first, detaching handlers and releasing the tracker, then
            // runs base.Release.
            this.enabled = false;
            this.Enable();

            if (this.circleMouseTracker != null)
            {
                this.circleMouseTracker.Release();
                this.circleMouseTracker = null;
            }

            base.Release();
        }

        /// <summary>
        /// @see ScaledCircleMouseTracker.DisplayMode
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                // Returns Zoom while disabled, not the saved displayMode field.
                if (this.circleMouseTracker != null)
                    return circleMouseTracker.DisplayMode;
                else
                    return VideoDisplayMode.Zoom;
            }
            set
            {
                // Dropped while disabled; the field keeps its older value for the next Enable.
                if (this.circleMouseTracker != null)
                    this.circleMouseTracker.DisplayMode = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override Point ImageOrigin
        {
            get
            {
                // Reports (0, 0) while disabled.
                if (this.circleMouseTracker != null)
                    return this.circleMouseTracker.ImageOrigin;
                else
                    return new Point(0, 0);
            }
            set
            {
                // Ignored while disabled.
                if (this.circleMouseTracker != null)
                    this.circleMouseTracker.ImageOrigin = value;
            }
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
                base.Color = value;
                // The base stores the colour, then the tracker is asked to refresh.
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
            // The base handles the size change first, then the tracker.
            base.ControlSizeChanged();

            if (circleMouseTracker != null)
                circleMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            // Filters out other tracker types and other overlayIndex values, and re-raises
            // matching moves with this overlay as sender.
            if (sender is ScaledCircleMouseTracker)
            {
                if ((sender as ScaledCircleMouseTracker).overlayIndex == overlayIndex)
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
            if (sender is ScaledCircleMouseTracker)
            {
                // Same filtering for presses, re-raised with this overlay as sender.
                if ((sender as ScaledCircleMouseTracker).overlayIndex == overlayIndex)
                {
                    if (ScaledMouseDownEvent != null)
                        ScaledMouseDownEvent(this, args);
                }
            }
        }

        /// <summary>
        /// @see ScaledCircleMouseTracker.Point
        /// </summary>
        public Point Point
        {
            get
            {
                // Falls back to the point field, so a disabled overlay still reports its last
                // known point, unlike the rectangle and reticle getters.
                if (this.circleMouseTracker != null)
                    return this.circleMouseTracker.Point;
                else
                    return this.point;
            }
            set
            {
                // The field is updated first so the value survives while disabled and seeds the
                // next tracker.
                this.point = value;

                if (this.circleMouseTracker != null)
                    this.circleMouseTracker.Point = value;
            }
        }

        /// <summary>
        /// @see ScaledCircleMouseTracker.Radius
        /// </summary>
        public int Radius
        {
            get
            {
                // Falls back to the radius field; for example, an overlay constructed disabled
                // with radius 20 returns 20 here.
                if (this.circleMouseTracker != null)
                    return this.circleMouseTracker.Radius;
                else
                    return this.radius;
            }
            set
            {
                // Kept in the field for the same reason as Point.
                this.radius = value;

                if (this.circleMouseTracker != null)
                    this.circleMouseTracker.Radius = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void mouseTracker_CircleChangedEvent(object sender, CircleChangedEventArgs args)
        {
            // The fields and drawer update only when the overlay is visible and a drawer exists;
            // CircleChangedEvent below is raised in every case.
            if (visible && overlayDrawer != null)
            {
                if (sender is ScaledCircleMouseTracker)
                {
                    if ((sender as ScaledCircleMouseTracker).overlayIndex == overlayIndex)
                    {
                        // Keeping both values lets a recreated tracker start at the edited circle.
                        this.point = args.point;
                        this.radius = args.radius;
                        // Writes the circle into the drawer slot for this overlayIndex.
                        overlayDrawer.SetCircle(overlayIndex, args.point, args.radius);

                        // Redraws through the drawer rather than invalidating the control as the
                        // bitmap overlays do.
                        overlayDrawer.DrawOverlays();
                    }
                }
            }

            // Raised with the tracker as sender, also for hidden overlays and unmatched senders.
            if (CircleChangedEvent != null)
                CircleChangedEvent(sender, args);
        }
        #endregion
    }
}
