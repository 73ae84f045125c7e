/*
 * Base for bitmap-drawn overlays. Each constructor stores the enabled and visible flags, the
 * drawer and the overlay type, then registers with the BitmapOverlayDrawer and keeps the returned
 * slot as overlayIndex. The three constructors differ only in the AddOverlay overload they call,
 * ranging from full pen settings with a fill flag down to type and visibility alone. Visible and
 * Filled write through to the drawer slot and redraw every overlay at once. Display mode, image
 * origin and image size are left to subclasses.
 */
using System.Drawing;
using System.Windows.Forms;

using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    public abstract class BaseBitmapOverlay : BaseOverlay
    {
        /// <summary>
        /// Display mode for subclasses to keep; none of these constructors sets it.
        /// </summary>
        protected VideoDisplayMode displayMode;

        public BaseBitmapOverlay(BitmapOverlayDrawer overlayDrawer, OverlayType overlayType, bool filled, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
        {
            this.enabled = enabled;
            this.visible = visible;
            this.overlayDrawer = overlayDrawer;
            this.overlayType = overlayType;
            // Registration comes last, after overlayDrawer is assigned, so the slot index is valid
            // before any subclass constructor body runs.
            overlayIndex = overlayDrawer.AddOverlay(overlayType, color, width, style, filled, visible);
        }

        public BaseBitmapOverlay(BitmapOverlayDrawer overlayDrawer, OverlayType overlayType, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation)
        {
            this.enabled = enabled;
            this.visible = visible;
            this.overlayDrawer = overlayDrawer;
            this.overlayType = overlayType;
            overlayIndex = overlayDrawer.AddOverlay(overlayType, color, width, style, visible);
        }

        public BaseBitmapOverlay(BitmapOverlayDrawer overlayDrawer, OverlayType overlayType, bool enabled, bool visible)
        {
            this.enabled = enabled;
            this.visible = visible;
            this.overlayDrawer = overlayDrawer;
            this.overlayType = overlayType;
            overlayIndex = overlayDrawer.AddOverlay(overlayType, visible);

        }
        public override bool Visible
        {
            get { return visible; }
            // The order is field, drawer slot, then a full redraw, so the redraw already sees the
            // new visibility. Filled below works the same way.
            set 
            {
                visible = value;
                overlayDrawer.SetVisible(overlayIndex, value);
                (this.overlayDrawer as BitmapOverlayDrawer).DrawOverlays();
            }
        }

        public override bool Filled
        {
            get { return filled; }
            set
            {
                filled = value;
                overlayDrawer.SetFilled(overlayIndex, value);
                (this.overlayDrawer as BitmapOverlayDrawer).DrawOverlays();
            }
        }

        public abstract VideoDisplayMode DisplayMode
        {
            get;
            set;
        }
        public abstract Point ImageOrigin
        {
            get;
            set;
        }
        public abstract Size ImageSize
        {
            get;
            set;
        }
    }
}
