/*
 * Bitmap overlay that shows a fixed image inside a given rectangle. The constructor registers an
 * IMAGE slot through the base constructor, passes the image and rectangle to that slot and redraws
 * at once, so a visible image appears as soon as the object exists. Pen colour, width and style,
 * mouse deviation, display mode, image origin, image size and both mouse handlers throw
 * NotSupportedException. Callers are limited to visibility, fill, control, Rectangle, resize
 * notification, Enabled and Release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    public class ImageBitmapOverlay : BaseBitmapOverlay
    {
        private Rectangle imageRectangle;
        private Image image;

        /// <summary>
        /// Registers with enabled set to false through the base constructor; only the visible flag
        /// is passed on.
        /// </summary>
        public ImageBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, Rectangle imageRectangle, Image image, VideoDisplayMode displayMode, bool visible) :
                base(overlayDrawer, OverlayType.IMAGE, false, visible)
        {
            this.imageRectangle = imageRectangle;
            this.image = image;
            this.control = control;
            this.displayMode = displayMode;
            // The base constructor has already run at this point, so overlayIndex is a valid slot
            // when the image is attached to it.
            overlayDrawer.SetImage(overlayIndex, image, imageRectangle);
            overlayDrawer.DrawOverlays();
        }

        public override Control Control
        {
            get
            {
                return control;
            }
            set
            {
                control = value;
            }
        }

        public override VideoDisplayMode DisplayMode
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override Size ImageSize
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override Point ImageOrigin
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int MinMouseDeviation
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Empty, so changing Enabled only updates the stored flag.
        /// </summary>
        protected override void Enable()
        {
        }

        /// <summary>
        /// Redraws every overlay in the drawer, not only this image.
        /// </summary>
        protected override void Update()
        {
            overlayDrawer.DrawOverlays();
        }

        public override void Release()
        {
            base.Release();
        }

        public override Color Color
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override OverlayPenStyle Style
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override OverlayPenWidth Width
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the rectangle given to the constructor; nothing in this class changes it later.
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
        /// Image overlays take no mouse input. If this handler is wired to a tracker, it throws
        /// NotSupportedException the first time the tracker calls it.
        /// </summary>
        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            throw new NotSupportedException();
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            throw new NotSupportedException();
        }
    }
}
