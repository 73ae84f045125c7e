/*
 * Ties one reticle overlay in the drawer to a mouse tracker so the user can move the reticle on a
 * control. While enabled, a ScaledPointMouseTracker holds the live position and view settings.
 * This class subscribes to its events and forwards them to its own listeners, and on each point
 * change it updates the stored reticle and the drawer, then redraws. Disabling or releasing
 * unsubscribes and drops the tracker, after which the stored reticle and display mode answer in
 * its place.
 */
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
    public class ReticleLiveOverlay : BaseLiveOverlay
    {
        private ScaledPointMouseTracker pointMouseTracker;
        public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
        public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;
        public event ScaledPointMouseTracker.PointChangedEventHandler PointChangedEvent;
        /// <summary>
        /// Last known reticle. It seeds a new tracker and is returned by Point while none exists;
        /// tracked moves replace only its Point part.
        /// </summary>
        private ReticlePoint reticlePoint;

        /// <summary>
        /// control and displayMode are set before Enable, which builds the tracker from them.
        /// ControlSizeChanged then fits the base class and the tracker to the control's current
        /// size.
        /// </summary>
        public ReticleLiveOverlay(LiveOverlayDrawer overlayDrawer, Control control, ReticlePoint point, VideoDisplayMode displayMode,
            bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
            :base(overlayDrawer, OverlayType.Reticle, displayMode, enabled, visible, color, width, style, minMouseDeviation)
        {
            reticlePoint = point;
            this.control = control;
            this.displayMode = displayMode;
            Enable();
            ControlSizeChanged();
        }

        /// <summary>
        /// Returns null without a tracker, though the setter keeps the control for a later Enable.
        /// </summary>
        public override System.Windows.Forms.Control Control
        {
            get
            {
                if (pointMouseTracker != null)
                    return pointMouseTracker.Control;
                return null;
            }
            set
            {
                control = value;
                if(pointMouseTracker != null)
                    pointMouseTracker.Control = value;
            }
        }

        /// <summary>
        /// Returns -1 while no tracker exists, and values set then are not kept.
        /// </summary>
        public override int MinMouseDeviation
        {
            get
            {
                if (pointMouseTracker != null)
                    return pointMouseTracker.MinMouseDeviation;
                return -1;
            }
            set
            {
                if(pointMouseTracker != null)
                    pointMouseTracker.MinMouseDeviation = value;
            }
        }

        /// <summary>
        /// Enabling builds a tracker only when none exists, so repeated calls do not stack trackers
        /// or subscriptions. Disabling unsubscribes, which works because delegates match by target
        /// and method. It then copies the tracker's display mode into displayMode and releases the
        /// tracker.
        /// </summary>
        protected override void Enable()
        {
            if (enabled)
            {
                if (pointMouseTracker == null)
                {
                    pointMouseTracker = new ScaledPointMouseTracker(
                        control, overlayDrawer.ImageSize, overlayIndex, reticlePoint, displayMode, minMouseDeviation);
                    pointMouseTracker.ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                    pointMouseTracker.ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                    pointMouseTracker.PointChangedEvent += new ScaledPointMouseTracker.PointChangedEventHandler(mouseTracker_PointChangedEvent);
                    pointMouseTracker.CursorChangedEvent += new ScaledPointMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
                }
            }
            else
            {
                if (pointMouseTracker != null)
                {
                    pointMouseTracker.ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
                    pointMouseTracker.ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
                    pointMouseTracker.PointChangedEvent -= new ScaledPointMouseTracker.PointChangedEventHandler(mouseTracker_PointChangedEvent);
                    pointMouseTracker.CursorChangedEvent -= new ScaledPointMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
                    displayMode = pointMouseTracker.DisplayMode;
                    pointMouseTracker.Release();
                    pointMouseTracker = null;
                }
            }
        }

        /// <summary>
        /// Lets the tracker refresh after a pen setting changes; it has no effect while disabled.
        /// </summary>
        protected override void Update()
        {
            if (pointMouseTracker != null)
                pointMouseTracker.Update();
        }

        /// <summary>
        /// Clearing enabled and calling Enable tears the tracker down before the base class
        /// releases its own part.
        /// </summary>
        public override void Release()
        {
            enabled = false;
            Enable();
            if (pointMouseTracker != null)
            {
                pointMouseTracker.Release();
                pointMouseTracker = null;
            }
            base.Release();
        }

        /// <summary>
        /// The mode is also kept in displayMode, so it is still reported while disabled and is used
        /// when the tracker is next built.
        /// </summary>
        public override VideoDisplayMode DisplayMode
        {
            get
            {
                if (pointMouseTracker != null)
                    return pointMouseTracker.DisplayMode;
                return displayMode;
            }
            set
            {
                displayMode = value;
                if (pointMouseTracker != null)
                    pointMouseTracker.DisplayMode = value;
            }
        }

        /// <summary>
        /// The origin is held only by the tracker; without one, (0, 0) is returned and assignments
        /// are dropped.
        /// </summary>
        public override Point ImageOrigin
        {
            get
            {
                if (pointMouseTracker != null)
                    return pointMouseTracker.ImageOrigin;
                return new Point(0, 0);
            }
            set
            {
                if (pointMouseTracker != null)
                    pointMouseTracker.ImageOrigin = value;
            }
        }

        /// <summary>
        /// Stores through the base class, then Update lets the tracker see the new pen setting.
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
        /// Base class first, then the tracker, so both follow the new control size.
        /// </summary>
        public override void ControlSizeChanged()
        {
            base.ControlSizeChanged();
            if (pointMouseTracker != null)
                pointMouseTracker.ControlSizeChanged();
        }

        /// <summary>
        /// Forwarded only when the sender is a point tracker for this overlay index; listeners
        /// receive this overlay as the sender.
        /// </summary>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledPointMouseTracker && (sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
            {
                if (ScaledMouseMovedEvent != null)
                    ScaledMouseMovedEvent(this, args);
            }
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            if (sender is ScaledPointMouseTracker && (sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
            {
                if (ScaledMouseDownEvent != null)
                    ScaledMouseDownEvent(this, args);
            }
        }
        
        /// <summary>
        /// Reads the tracker's reticle while enabled, otherwise the stored copy. The setter updates
        /// both the stored copy and the tracker.
        /// </summary>
        public ReticlePoint Point
        {
            get
            {
                if (pointMouseTracker != null)
                    return pointMouseTracker.Point;
                return reticlePoint;
            }
            set
            {
                reticlePoint = value;
                if (pointMouseTracker != null)
                    pointMouseTracker.Point = value;
            }
        }

        /// <summary>
        /// Only when visible and attached to a drawer: the Point part of the stored reticle is
        /// replaced, and the whole reticle, with its other members unchanged, is written to the
        /// drawer slot. Then everything is redrawn. PointChangedEvent fires in every case, with the
        /// tracker as sender.
        /// </summary>
        private void mouseTracker_PointChangedEvent(object sender, PointChangedEventArgs args)
        {
            if (visible && overlayDrawer != null && sender is ScaledPointMouseTracker && (sender as ScaledPointMouseTracker).overlayIndex == overlayIndex)
            {
                reticlePoint.Point = args.point;
                overlayDrawer.SetRecticlePoint(overlayIndex, reticlePoint);                
                overlayDrawer.DrawOverlays();
            }
            if (PointChangedEvent != null)
                PointChangedEvent(sender, args);
        }
    }
}
