/*
 * Draws a fixed image into a fixed rectangle through a shared LiveOverlayDrawer. The constructor
 * registers the image with the drawer under this overlay's index and redraws at once. Later
 * changes only trigger redraws of the drawer. Mouse-tracker callbacks are not supported and throw.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Xml.Serialization;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
    public class ImageLiveOverlay : BaseLiveOverlay
    {
        private Rectangle imageRectangle;
        private Image image;

        public ImageLiveOverlay(LiveOverlayDrawer overlayDrawer,Control control, Rectangle imageRectangle, Image image, VideoDisplayMode displayMode, bool visible)
            : base(overlayDrawer,OverlayType.Image, displayMode, false, visible)
        {
            this.imageRectangle = imageRectangle;
            this.image = image;

            this.control = control;

            // Registers the image and rectangle under overlayIndex, then draws, so the overlay
            // appears immediately.
            this.overlayDrawer.SetImage(overlayIndex, image, imageRectangle);
            this.overlayDrawer.DrawOverlays();
        }

        public override Control Control
        {
            get
            {
                return control;
            }
            set { control = value; }
        }

        /// <summary>
        /// Nothing to enable; the image was registered with the drawer during construction.
        /// </summary>
        protected override void Enable()
        {

        }
        /// <summary>
        /// Redraws every overlay held by the drawer, not only this one.
        /// </summary>
        protected override void Update()
        {
            this.overlayDrawer.DrawOverlays();
        }
        public override void Release()
        {
            base.Release();
        }

        public override VideoDisplayMode DisplayMode
        {
            get
            {
                return displayMode;
               
            }
            set
            {
                // Only stored here; nothing is redrawn.
                displayMode = value;
               
            }
        }
        public override System.Drawing.Point ImageOrigin
        {
            get
            {
                return imageOrigin;
            }
            set
            {
                imageOrigin = value;
             
            }
        }

        /// <summary>
        /// Read-only: the rectangle given at construction, which is the one registered with the
        /// drawer.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return imageRectangle;
            }
        }

        public override void ControlSizeChanged()
        {
            base.ControlSizeChanged();

        }

        /// <summary>
        /// Throws NotSupportedException, so mouse-tracker events must not be routed to this
        /// overlay.
        /// </summary>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            throw new System.NotSupportedException();
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            throw new System.NotSupportedException();
        }
    }
}
