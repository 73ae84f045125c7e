/*
 * Keeps a circle overlay (a centre point and a radius) in step with mouse input by handing the
 * tracking to a ScaledCircleMouseTracker, which exists only while the overlay is enabled. Enable
 * builds or tears down that tracker from the enabled flag, and the constructor must store point,
 * radius, control and display mode before it calls Enable. Most geometry properties pass through
 * to the tracker and fall back to fixed defaults when there is none. Tracker events are filtered
 * by overlayIndex and raised again to this overlay's subscribers. Circle changes also update the
 * drawer and repaint the control.
 */
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    public class CircleBitmapOverlay : BaseBitmapOverlay
    {
        /// <summary>
        /// Null whenever the overlay is disabled or released; every use below checks for null
        /// first.
        /// </summary>
        private ScaledCircleMouseTracker circleMouseTracker;

        /// <summary>
        /// Holds the radius even when there is no tracker, so Radius can still report it and the
        /// next Enable can seed a new tracker with it. The constructor overwrites the 5.
        /// </summary>
        private int radius = 5;
        /// <summary>
        /// Seeds a new tracker's centre in Enable. CircleChangedEvent refreshes it, so re-enabling
        /// brings back the last circle that was drawn while the overlay was visible.
        /// </summary>
        private Point point;

        public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
        public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;
        public event ScaledCircleMouseTracker.CircleChangedEventHandler CircleChangedEvent;

        public CircleBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, Point point, int radius, VideoDisplayMode displayMode, bool enabled, bool visible, Color color,
            OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            : base(overlayDrawer, OverlayType.CIRCLE, enabled, visible, color, width, style, minMouseDeviation)
        {
            // These fields must be set before Enable, because Enable reads all of them to
            // construct the tracker.
            this.radius = radius;
            this.point = point;
            this.control = control;
            base.displayMode = displayMode;

            // Creates the tracker only if enabled is true. ControlSizeChanged then lets the base
            // and the tracker recompute their scaling for the control's current size.
            Enable();
            ControlSizeChanged();
        }

        #region properties

        /// <summary>
        /// The getter returns null without a tracker even though the field may hold a control. The
        /// setter still stores the value in the field, so a later Enable attaches the tracker to
        /// it.
        /// </summary>
        public override Control Control
        {
            get
            {
                if (circleMouseTracker != null)
                    return circleMouseTracker.Control;
                else
                    return null;
            }

            set
            {
                this.control = value;
                if (circleMouseTracker != null)
                    circleMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// With no tracker, the getter reports RELATIVE_RATIO_PRESERVING rather than the stored
        /// displayMode field.
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                if (circleMouseTracker != null)
                    return circleMouseTracker.DisplayMode;
                else
                    return VideoDisplayMode.RELATIVE_RATIO_PRESERVING;
            }

            set
            {
                if (circleMouseTracker != null)
                    circleMouseTracker.DisplayMode = value;
            }
        }

        public override Point ImageOrigin
        {
            get
            {
                if (circleMouseTracker != null)
                    return circleMouseTracker.ImageOrigin;
                else
                    return new Point(0, 0);
            }
            set
            {
                if (circleMouseTracker != null)
                    circleMouseTracker.ImageOrigin = value;
            }
        }

        public override Size ImageSize
        {
            get
            {
                if (circleMouseTracker != null)
                    return circleMouseTracker.ImageSize;
                else
                    return new Size(0, 0);
            }

            set
            {
                if (circleMouseTracker != null)
                    circleMouseTracker.ImageSize = value;
            }
        }

        /// <summary>
        /// Returns -1 when there is no tracker to ask.
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                if (circleMouseTracker != null)
                {
                    return circleMouseTracker.MinMouseDeviation;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                if (circleMouseTracker != null)
                {
                    circleMouseTracker.MinMouseDeviation = value;
                }
            }
        }

        /// <summary>
        /// Works in both directions and can be called again safely: it creates a tracker only when
        /// none exists and tears one down only when one exists. Calling it twice with the same flag
        /// does nothing more.
        /// </summary>
        protected override void Enable()
        {
            if (enabled == true)
            {
                if (circleMouseTracker == null)
                {
                    circleMouseTracker = new ScaledCircleMouseTracker(control, overlayDrawer.ImageSize, overlayIndex, point, radius, displayMode, this.minMouseDeviation);
                    // Each handler is a new delegate to the same instance method. Delegates like
                    // that compare equal, which is why the matching -= lines below can remove
                    // them.
                    circleMouseTracker.ScaledMouseDownEvent += new ScaledCircleMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                    circleMouseTracker.ScaledMouseMovedEvent += new ScaledCircleMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                    circleMouseTracker.CircleChangedEvent += new ScaledCircleMouseTracker.CircleChangedEventHandler(mouseTracker_CircleChangedEvent);
                    circleMouseTracker.CursorChangedEvent += new ScaledCircleMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
                }
            }
            else
            {
                if (circleMouseTracker != null)
                {
                    circleMouseTracker.ScaledMouseDownEvent -= new ScaledCircleMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                    circleMouseTracker.ScaledMouseMovedEvent -= new ScaledCircleMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                    circleMouseTracker.CircleChangedEvent -= new ScaledCircleMouseTracker.CircleChangedEventHandler(mouseTracker_CircleChangedEvent);
                    circleMouseTracker.CursorChangedEvent -= new ScaledCircleMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);

                    // Saves the tracker's current display mode into the field, so the tracker
                    // created by the next Enable starts in the same mode.
                    this.displayMode = circleMouseTracker.DisplayMode;

                    // The handlers are removed before the tracker is released, so no more events
                    // arrive from it.
                    circleMouseTracker.Release();
                    circleMouseTracker = null;
                }
            }
        }

        protected override void Update()
        {
            if (circleMouseTracker != null)
                circleMouseTracker.Update();
        }

        /// <summary>
        /// Clearing enabled and calling Enable tears the tracker down, so the null check that
        /// follows finds nothing left to release. The base release runs last.
        /// </summary>
        public override void Release()
        {
            enabled = false;
            Enable();

            if (circleMouseTracker != null)
            {
                circleMouseTracker.Release();
                circleMouseTracker = null;
            }
            base.Release();
        }

        #endregion

        #region overlay settings

        /// <summary>
        /// Changing a pen setting calls Update so the tracker redraws. With no tracker, the new
        /// value is stored in the base but not shown until something draws again.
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
                Update();
            }
        }

        public override OverlayPenStyle Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                base.Style = value;
                Update();
            }
        }

        public override OverlayPenWidth Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                Update();
            }
        }

        #endregion

        public override void ControlSizeChanged()
        {
            base.ControlSizeChanged();

            if (circleMouseTracker != null)
                circleMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// Only events from a circle tracker whose overlayIndex matches this overlay are passed on.
        /// They are raised with this overlay as the sender, not the tracker.
        /// </summary>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledCircleMouseTracker)
            {
                ScaledCircleMouseTracker cirlceTracker = sender as ScaledCircleMouseTracker;
                if (cirlceTracker.overlayIndex == this.overlayIndex)
                {
                    if (ScaledMouseMovedEvent != null)
                        ScaledMouseMovedEvent(this, args);
                }
            }
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledCircleMouseTracker)
            {
                ScaledCircleMouseTracker cirlceTracker = sender as ScaledCircleMouseTracker;
                if (cirlceTracker.overlayIndex == this.overlayIndex)
                {
                    if (ScaledMouseDownEvent != null)
                        ScaledMouseDownEvent(this, args);
                }
            }
        }

        #region circle stuff

        /// <summary>
        /// Without a tracker the getter returns (0,0), unlike Radius, which still returns the
        /// stored field.
        /// </summary>
        public Point Point
        {
            get
            {
                if (circleMouseTracker != null)
                    return circleMouseTracker.Point;
                else
                    return new Point();
            }
            set
            {
                if (circleMouseTracker != null)
                    circleMouseTracker.Point = value;
            }
        }

        /// <summary>
        /// Stores the value in the field first, so it lasts through a disable and re-enable, then
        /// pushes it to the tracker if one exists.
        /// </summary>
        public int Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
                if (circleMouseTracker != null)
                    circleMouseTracker.Radius = value;
            }
        }

        #endregion

        #region eventhandling

        /// <summary>
        /// The local state and the drawer are updated only when the overlay is visible, a drawer
        /// exists and the tracker's index matches. SetCircle gives the drawer the new shape, and
        /// Invalidate makes the control repaint it.
        /// </summary>
        private void mouseTracker_CircleChangedEvent(object sender, CircleChangedEventArgs args)
        {
            if (visible && overlayDrawer != null)
            {
                if (sender is ScaledCircleMouseTracker)
                {
                    ScaledCircleMouseTracker reticleTracker = sender as ScaledCircleMouseTracker;
                    if (reticleTracker.overlayIndex == this.overlayIndex)
                    {
                        this.point = args.point;
                        this.radius = args.radius;
                        overlayDrawer.SetCircle(overlayIndex, args.point, args.radius);
                        control.Invalidate();
                    }
                }
            }

            // Raised even when the overlay is hidden or the index did not match. Unlike the mouse
            // events, it keeps the tracker as the sender.
            if (CircleChangedEvent != null)
                CircleChangedEvent(sender, args);
        }

        #endregion
    }
}
