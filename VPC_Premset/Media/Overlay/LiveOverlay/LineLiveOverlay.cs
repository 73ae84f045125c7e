/*
 * Ties one line overlay in the drawer to a mouse tracker so the user can drag the line on a
 * control. While enabled, a ScaledLineMouseTracker holds the live geometry and view settings. This
 * class subscribes to its events and re-raises them to its own listeners, and on each line change
 * it writes the new end points into the drawer and redraws. When disabled or released, the tracker
 * is unsubscribed and dropped, and the class falls back to its stored point1 and point2.
 */
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
    public class LineLiveOverlay : BaseLiveOverlay
    {
        private ScaledLineMouseTracker lineMouseTracker;
        public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
        public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;
        public event ScaledLineMouseTracker.LineChangedEventHandler LineChangedEvent;
        /// <summary>
        /// Last known end points. They seed a new tracker in Enable and are returned by Points
        /// while no tracker exists.
        /// </summary>
        private Point point1, point2;

        /// <summary>
        /// control, displayMode and the points are stored before Enable because the tracker is
        /// constructed from them. ControlSizeChanged afterwards lets the base class and the new
        /// tracker adapt to the control's current size.
        /// </summary>
        public LineLiveOverlay(LiveOverlayDrawer overlayDrawer, Control control, Point point1, Point point2, VideoDisplayMode displayMode,
            bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            :base(overlayDrawer, OverlayType.Line, displayMode, enabled, visible, color, width, style, minMouseDeviation)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.control = control;
            this.displayMode = displayMode;
            Enable();
            ControlSizeChanged();
        }

        /// <summary>
        /// Without a tracker the getter returns null, although the setter still stores the control
        /// for the next Enable.
        /// </summary>
        public override System.Windows.Forms.Control Control
        {
            get
            {
                if (lineMouseTracker != null)
                    return lineMouseTracker.Control;
                return null;
            }
            set
            {
                this.control = value;
                if (lineMouseTracker != null)
                    lineMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// Returns -1, and assigned values are not kept, while no tracker exists.
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                if (lineMouseTracker != null)
                    return lineMouseTracker.MinMouseDeviation;
                return -1;
            }
            set
            {
                if (lineMouseTracker != null)
                    lineMouseTracker.MinMouseDeviation = value;
            }
        }

        /// <summary>
        /// Builds or tears down the tracker according to enabled. Each call while enabled
        /// constructs a new tracker and subscribes to it. The disable path unsubscribes with new
        /// delegates, which works because delegates compare equal by target and method. It then
        /// copies the tracker's display mode into displayMode, so a later Enable reuses it, and
        /// releases the tracker.
        /// </summary>
        protected override void Enable()
        {
            if (enabled)
            {
                lineMouseTracker = new ScaledLineMouseTracker(
                    control, overlayDrawer.ImageSize, overlayIndex, point1, point2, displayMode, minMouseDeviation);
                lineMouseTracker.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                lineMouseTracker.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                lineMouseTracker.LineChangedEvent += new ScaledLineMouseTracker.LineChangedEventHandler(mouseTracker_LineChangedEvent);
                lineMouseTracker.CursorChangedEvent += new ScaledLineMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
            }
            else
            {
                if (lineMouseTracker != null)
                {
                    lineMouseTracker.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                    lineMouseTracker.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                    lineMouseTracker.LineChangedEvent -= new ScaledLineMouseTracker.LineChangedEventHandler(mouseTracker_LineChangedEvent);
                    lineMouseTracker.CursorChangedEvent -= new ScaledLineMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
                    displayMode = lineMouseTracker.DisplayMode;
                    lineMouseTracker.Release();
                    lineMouseTracker = null;
                }
            }
        }

        /// <summary>
        /// Lets the tracker refresh after a pen setting changes; it does nothing while disabled.
        /// </summary>
        protected override void Update()
        {
            if (lineMouseTracker != null)
                lineMouseTracker.Update();
        }

        /// <summary>
        /// Clearing enabled and calling Enable tears the tracker down before the base class
        /// releases its own part.
        /// </summary>
        public override void Release()
        {
            enabled = false;
            Enable();
            if (lineMouseTracker != null)
            {
                lineMouseTracker.Release();
                lineMouseTracker = null;
            }
            base.Release();
        }

        /// <summary>
        /// Without a tracker this reports Aspect and discards assigned values, even though Enable
        /// saved the tracker's last mode into displayMode.
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                if (lineMouseTracker != null)
                    return lineMouseTracker.DisplayMode;
                return VideoDisplayMode.Aspect;
            }
            set
            {
                if (lineMouseTracker != null)
                    lineMouseTracker.DisplayMode = value;
            }
        }

        /// <summary>
        /// The origin is held only by the tracker; without one, (0, 0) is returned.
        /// </summary>
        public override Point ImageOrigin
        {
            get
            {
                if (lineMouseTracker != null)
                    return lineMouseTracker.ImageOrigin;
                return new Point(0, 0);
            }
            set
            {
                if (lineMouseTracker != null)
                    lineMouseTracker.ImageOrigin = value;
            }
        }

        /// <summary>
        /// The pen setters store through the base class, then Update lets the tracker pick up the
        /// change.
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

        /// <summary>
        /// Base class first, then the tracker, so both react to the new control size.
        /// </summary>
        public override void ControlSizeChanged()
        {
            base.ControlSizeChanged();
            if (lineMouseTracker != null)
                lineMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// Forwarded only when the sender is a line tracker for this same overlay index; listeners
        /// receive this overlay as the sender.
        /// </summary>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledLineMouseTracker && (sender as ScaledLineMouseTracker).overlayIndex == overlayIndex)
            {
                if (ScaledMouseMovedEvent != null)
                    ScaledMouseMovedEvent(this, args);
            }
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledLineMouseTracker && (sender as ScaledLineMouseTracker).overlayIndex == overlayIndex)
            {
                if (ScaledMouseDownEvent != null)
                    ScaledMouseDownEvent(this, args);
            }
        }

        /// <summary>
        /// Reads the tracker's points while enabled, otherwise the stored copies. The setter needs
        /// a non-null array. With fewer than two elements the stored points stay unchanged, but the
        /// array is still passed to the tracker.
        /// </summary>
        public Point[] Points
        {
            get
            {
                if (lineMouseTracker != null)
                    return lineMouseTracker.Points;
                return new Point[] { point1, point2 };
            }
            set
            {
                if (value.Length >= 2)
                {
                    point1 = value[0];
                    point2 = value[1];
                }               
                if (lineMouseTracker != null)
                    lineMouseTracker.Points = value;
            }
        }

        /// <summary>
        /// Only a visible overlay attached to a drawer moves the drawn line, updating the stored
        /// points, then the drawer's line slot, then redrawing everything. LineChangedEvent is
        /// raised in every case, with the tracker as sender, unlike the mouse events, which pass
        /// this overlay.
        /// </summary>
        private void mouseTracker_LineChangedEvent(object sender, LineChangedEventArgs args)
        {
            if (visible && overlayDrawer != null && sender is ScaledLineMouseTracker && (sender as ScaledLineMouseTracker).overlayIndex == overlayIndex)
            {
                point1 = args.p1;
                point2 = args.p2;
                overlayDrawer.SetLine(overlayIndex, args.p1, args.p2);
                overlayDrawer.DrawOverlays();
            }
            if (LineChangedEvent != null)
                LineChangedEvent(sender, args);
        }
    }
}
