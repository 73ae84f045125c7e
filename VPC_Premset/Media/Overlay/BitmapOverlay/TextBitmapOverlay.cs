/*
 * Places a fixed, non-interactive text label on a bitmap overlay. The constructor passes enabled
 * as false to the base, so no mouse tracker is built. It also stores the text, font, color and
 * position in the BitmapOverlayDrawer under this overlay's index and redraws at once. Later
 * changes follow the same two steps: SetText with the full set of values, then DrawOverlays
 * through Update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
    public class TextBitmapOverlay : BaseBitmapOverlay
    {
        /// <summary>
        /// Kept so that every SetText call can resend the complete label, because the drawer takes
        /// all values together.
        /// </summary>
        private PointF point;
        private String text;
        private Font font;
        private Color color;

        public TextBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, PointF point, String text, Font font, Color color, VideoDisplayMode displayMode, bool visible)
            : base(overlayDrawer, OverlayType.TEXT, false, visible)
        {
            this.point = point;
            this.text = text;
            this.font = font;
            this.color = color;
            this.displayMode = displayMode;

            // Registers the label in the drawer's slot for overlayIndex and draws it straight
            // away, so it is visible right after construction.
            overlayDrawer.SetText(overlayIndex, text, font, color, point);
            overlayDrawer.DrawOverlays();
        }

        #region properties

        public override Control Control
        {
            get
            {
                // A plain field; with no tracker there is nothing to forward to.
                return this.control;
            }
            set
            {
                this.control = value;
            }
        }

        public override VideoDisplayMode DisplayMode
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override Size ImageSize
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override Point ImageOrigin
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int MinMouseDeviation
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Left empty because the overlay is created disabled and has no tracker to create or tear
        /// down.
        /// </summary>
        protected override void Enable()
        {
        }

        protected override void Update()
        {
            // Only redraws. New label values must reach the drawer through SetText first, as the
            // Point setter does.
            overlayDrawer.DrawOverlays();
        }

        public override void Release()
        {
            base.Release();
        }

        #endregion

        #region overlay settings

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
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override OverlayPenWidth Width
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region text stuff

        public PointF Point
        {
            get
            {
                return point;
            }
            set
            {
                // The whole label is resent with the new position before the redraw; setting only
                // the field would leave the drawer showing the old spot.
                point = value;
                overlayDrawer.SetText(overlayIndex, text, font, color, point);
                Update();
            }
        }

        public Font Font
        {
            // Read-only; the font is fixed at construction.
            get
            {
                return font;
            }
        }

        #endregion

        public override void ControlSizeChanged()
        {
            base.ControlSizeChanged();
        }

        public override void mouseTracker_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
        {
            throw new NotImplementedException();
        }

        public override void mouseTracker_ScaledMouseDownEvent(object sender, MouseEventArgs args)
        {
            throw new NotImplementedException();
        }
    }
}
