/*
 * Lets the user move a reticle point over a control that shows a bitmap, by wrapping a
 * ScaledPointMouseTracker and writing its results into the shared BitmapOverlayDrawer. The
 * constructor stores the ReticlePoint, control and display mode. Enable then creates the tracker
 * only while enabled is true, followed by ControlSizeChanged. Most properties forward to the
 * tracker and return fixed defaults when it is absent. Tracker events are filtered by
 * overlayIndex. Point changes update the stored ReticlePoint and the drawer slot, and matching
 * mouse moves and visible point changes invalidate the control.
 */
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    /// <summary>
    /// 
    /// </summary>
    public class ReticleBitmapOverlay : BaseBitmapOverlay
    {
        #region fields
        /// <summary>
        /// 
        /// </summary>
        ScaledPointMouseTracker pointMouseTracker;

        /// <summary>
        /// 
        /// </summary>
        private ReticlePoint reticlePoint;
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
        /// @see ScaledPointMouseTracker.PointChangedEvent
        /// </summary>
        public event ScaledPointMouseTracker.PointChangedEventHandler PointChangedEvent;
        #endregion

        #region constructors
        /// <summary>
        /// 
        /// </summary>
        /// <param name="overlayDrawer"></param>
        /// <param name="control"></param>
        /// <param name="point"></param>
        /// <param name="displayMode"></param>
        /// <param name="enabled"></param>
        /// <param name="visible"></param>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        /// <param name="minMouseDeviation"></param>
        public ReticleBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, ReticlePoint point, VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            : base(overlayDrawer, OverlayType.reticlePoint, enabled, visible, color, width, style, minMouseDeviation)
        {
            // The stored ReticlePoint seeds the tracker built by Enable and is later updated by
            // the point-changed handler, so it must be set before Enable.
            this.reticlePoint = point;

            // Set here before Enable because the base constructor receives neither value and the
            // tracker constructor needs both.
            this.control = control;
            this.displayMode = displayMode;

            // With enabled false no tracker is made, so the forwarding properties return their
            // defaults.
            this.Enable();

            // Runs after Enable, so a newly created tracker also gets the size update.
            this.ControlSizeChanged();
        }
        #endregion

        #region methods
        /// <summary>
        /// @see ScaledPointMouseTracker.control, ScaledPointMouseTracker.Control
        /// </summary>
        public override Control Control
        {
            get
            {
                // Returns null while disabled even though the control field is still set.
                if (pointMouseTracker != null)
                    return pointMouseTracker.Control;
                else
                    return null;
            }
            set
            {
                // Kept in the field so a tracker created by a later Enable uses the new control.
                this.control = value;
                if (pointMouseTracker != null)
                    pointMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// @see ScaledPointMouseTracker.DisplayMode
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                // Returns Zoom while disabled, regardless of the mode saved in the displayMode
                // field.
                if (pointMouseTracker != null)
                    return pointMouseTracker.DisplayMode;
                else
                    return VideoDisplayMode.Zoom;
            }
            set
            {
                // Dropped while disabled; the displayMode field is not changed, so re-enabling
                // uses the earlier mode.
                if (pointMouseTracker != null)
                    pointMouseTracker.DisplayMode = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override Size ImageSize
        {
            get
            {
                // Reports 0 by 0 while disabled.
                if (pointMouseTracker != null)
                    return pointMouseTracker.ImageSize;
                else
                    return new Size(0, 0);
            }
            set
            {
                // Ignored while disabled; a new tracker takes its size from the drawer.
                if (pointMouseTracker != null)
                    pointMouseTracker.ImageSize = value;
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
                if (pointMouseTracker != null)
                    return pointMouseTracker.ImageOrigin;
                else
                    return new Point(0, 0);
            }
            set
            {
                if (pointMouseTracker != null)
                    pointMouseTracker.ImageOrigin = value;
            }
        }

        /// <summary>
        /// @see ScaledPointMouseTracker.MinMouseDeviation
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                // -1 signals that no tracker exists.
                if (pointMouseTracker != null)
                    return pointMouseTracker.MinMouseDeviation;
                else
                    return -1;
            }
            set
            {
                // Lost while disabled, because the minMouseDeviation field read by Enable is left
                // as it was.
                if (pointMouseTracker != null)
                    pointMouseTracker.MinMouseDeviation = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Enable()
        {
            // The null checks make this idempotent: enabling twice keeps one tracker, and
            // disabling twice does nothing.
            if (this.enabled == true)
            {
                if (pointMouseTracker == null)
                {
                    // Built from the drawer's current image size and the stored reticlePoint, so
                    // re-enabling starts at the last point accepted by the point-changed handler.
                    this.pointMouseTracker = new ScaledPointMouseTracker(this.control, this.overlayDrawer.ImageSize, this.overlayIndex, this.reticlePoint, this.displayMode, this.minMouseDeviation);

                    this.pointMouseTracker.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.pointMouseTracker.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.pointMouseTracker.PointChangedEvent += new ScaledPointMouseTracker.PointChangedEventHandler(this.mouseTracker_PointChangedEvent);

                    // Cursor changes use the inherited mouseTracker_CursorChangedEvent.
                    this.pointMouseTracker.CursorChangedEvent += new ScaledPointMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);
                }
            }
            else
            {
                if (pointMouseTracker != null)
                {
                    // Fresh delegate instances still remove the handlers, since delegates with the
                    // same target and method compare equal.
                    this.pointMouseTracker.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(this.mouseTracker_ScaledMouseDownEvent);
                    this.pointMouseTracker.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(this.mouseTracker_ScaledMouseMovedEvent);
                    this.pointMouseTracker.PointChangedEvent -= new ScaledPointMouseTracker.PointChangedEventHandler(this.mouseTracker_PointChangedEvent);

                    this.pointMouseTracker.CursorChangedEvent -= new ScaledPointMouseTracker.CursorChangedEventHandler(this.mouseTracker_CursorChangedEvent);

                    // Saves the tracker's display mode so the next Enable recreates it in that
                    // mode.
                    this.displayMode = this.pointMouseTracker.DisplayMode;

                    this.pointMouseTracker.Release();
                    // A null reference makes the getters return defaults and lets the next Enable
                    // build a new tracker.
                    this.pointMouseTracker = null;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void Update()
        {
            // A no-op while disabled, so the pen setters below may call it at any time.
            if (this.pointMouseTracker != null)
                this.pointMouseTracker.Update();
        }

        /// <summary>
        /// 
        /// </summary>
        public override void Release()
        {
            // Disabling through Enable detaches the handlers and releases the tracker before
            // base.Release runs.
            this.enabled = false;
            this.Enable();

            if (this.pointMouseTracker != null)
            {
                this.pointMouseTracker.Release();
                this.pointMouseTracker = null;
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
            // The base handles the size change first, then the tracker if present.
            base.ControlSizeChanged();

            if (pointMouseTracker != null)
                pointMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            // Filters by tracker type and overlayIndex so that other overlays' trackers are
            // ignored.
            if (sender is ScaledPointMouseTracker)
            {
                if ((sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
                {
                    // Unlike the rectangle and circle overlays, every matching move repaints the
                    // control before the move is re-raised with this overlay as sender.
                    control.Invalidate();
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
            if (sender is ScaledPointMouseTracker)
            {
                // Matching presses are re-raised with this overlay as sender.
                if ((sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
                {
                    if (ScaledMouseDownEvent != null)
                        ScaledMouseDownEvent(this, args);
                }
            }
        }

        /// <summary>
        /// @see ScaledPointMouseTracker.Point
        /// </summary>
        public ReticlePoint Point
        {
            get
            {
                // Returns null while disabled; the stored reticlePoint is not returned.
                if (this.pointMouseTracker != null)
                    return this.pointMouseTracker.Point;
                else
                    return null;
            }
            set
            {
                // Discarded while disabled; the stored reticlePoint is not changed.
                if (this.pointMouseTracker != null)
                    this.pointMouseTracker.Point = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void mouseTracker_PointChangedEvent(object sender, PointChangedEventArgs args)
        {
            // The drawer and stored point are updated only when the overlay is visible and a
            // drawer exists, but PointChangedEvent below is raised in every case.
            if (visible && overlayDrawer != null)
            {
                if (sender is ScaledPointMouseTracker)
                {
                    if ((sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
                    {
                        // Only the Point member of the stored ReticlePoint is replaced; its other
                        // members stay as they were before the whole object goes to
                        // SetRecticlePoint.
                        this.reticlePoint.Point = args.point;
                        // Pushes the whole ReticlePoint into the drawer slot for this
                        // overlayIndex.
                        overlayDrawer.SetRecticlePoint(overlayIndex, this.reticlePoint);

                        control.Invalidate();
                    }
                }
            }

            // Raised even for other senders or hidden overlays, with the tracker as sender rather
            // than this overlay.
            if (PointChangedEvent != null)
                PointChangedEvent(sender, args);
        }
        #endregion
    }
}
