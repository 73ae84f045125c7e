/*
 * Abstract base for drawable overlays. Each instance holds a slot index into a shared drawer and
 * forwards colour, pen width and style reads and writes to that slot, using fixed defaults when no
 * drawer is attached. Derived classes supply the control, visibility, fill, enable and redraw
 * behaviour, and handle scaled mouse move and mouse down events. Cursor change notifications from
 * a mouse tracker are passed on through CursorChangedEvent. Release frees the drawer slot and
 * resets the index to -1.
 */
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.Media.Overlay
{
    public abstract class BaseOverlay
    {
        public delegate void CursorChangedEventHandler(object sender, CursorEventArgs args);
        /// <summary>
        /// Slot number the drawer returns when the overlay registers. It starts at -1, and Release
        /// sets it back to -1, so -1 marks an overlay that holds no slot.
        /// </summary>
        protected int overlayIndex = -1;
        protected BaseOverlayDrawer overlayDrawer;
        protected int minMouseDeviation = 4;
        protected bool visible;
        protected bool enabled;
        protected bool filled;
        protected OverlayType overlayType;
        protected Control control;

        // protected constructor to force derived class use
        protected BaseOverlay() { }

        public abstract void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args);
        public abstract void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args);

        public event CursorChangedEventHandler CursorChangedEvent;

        public virtual Color Color
        {
            get 
            {
                // Without a drawer the getter reports Black and the setter below does nothing, so
                // a colour set before a drawer is attached is lost. Width and Style follow the
                // same pattern with MEDIUM and SOLID.
                if (overlayDrawer != null)
                {
                    return overlayDrawer.GetColor(overlayIndex);
                }
                else
                {
                    return System.Drawing.Color.Black;
                }
            }
            set 
            {
                if (overlayDrawer != null)
                {
                   overlayDrawer.SetColor(overlayIndex, value);
                }
            }
        }

        public virtual OverlayPenWidth Width
        {
            get 
            {
                if (overlayDrawer != null)
                {
                    return overlayDrawer.GetWidth(overlayIndex);
                }
                else
                {
                    return OverlayPenWidth.MEDIUM;
                }
            }
            set 
            {
                if (overlayDrawer != null)
                {
                    overlayDrawer.SetWidth(overlayIndex, value);
                }
            }
        }

        public virtual OverlayPenStyle Style
        {
            get 
            {
                if (overlayDrawer != null)
                {
                    return overlayDrawer.GetStyle(overlayIndex);
                }
                else
                {
                    return OverlayPenStyle.SOLID;
                }
            }
            set 
            {
                if (overlayDrawer != null)
                {
                    overlayDrawer.SetStyle(overlayIndex, value);
                }
            }
        }

        public virtual int MinMouseDeviation
        {
            get { return minMouseDeviation; }
            set { minMouseDeviation = value; }
        }

        public OverlayType OverlayType
        {
            get { return overlayType; }
        }

        public abstract Control Control
        {
            get;
            set;
        }

        public abstract bool Visible
        {
            get;
            set;
        }

        public abstract bool Filled
        {
            get;
            set;
        }

        public virtual void ControlSizeChanged()
        {
            if (overlayDrawer != null)
            {
                overlayDrawer.ControlSizeChanged();
            }
        }

        /// <summary>
        /// The setter stores the flag before calling Enable, so the derived Enable already sees the
        /// new value.
        /// </summary>
        public bool Enabled
        {
            get {return enabled;}
            set
            {
                enabled = value;
                Enable();
            }
        }

        /// <summary>
        /// Removes the slot from the drawer, then clears the index. overlayDrawer must be set
        /// before this is called, because it is dereferenced without a check.
        /// </summary>
        public virtual void Release()
        {
            overlayDrawer.RemoveOverlay(overlayIndex);
            overlayIndex = -1;
        }

        #region abstract methods

        protected abstract void Enable();
        protected abstract void Update();
        #endregion

        /// <summary>
        /// Passes a tracker's cursor change on to this overlay's subscribers. It forwards the
        /// tracker as sender, not this overlay, and does nothing when no one has subscribed.
        /// </summary>
        public void mouseTracker_CursorChangedEvent(object sender, CursorEventArgs args)
        {
            if (CursorChangedEvent != null)
            {
                CursorChangedEvent(sender, args);
            }
        }

    }
}
