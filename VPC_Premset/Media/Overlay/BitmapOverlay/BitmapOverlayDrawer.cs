/*
 * Draws a set of overlay shapes (rectangles, lines, reticles, ellipses, images and text) onto a
 * Windows Forms control, mapping each stored image-space coordinate to control pixels. The
 * per-overlay data lives in inherited arrays that share one index per overlay, with overlayCounter
 * giving how many are in use, so each array read for an overlay must hold an entry at that index.
 * Drawing runs either from a Paint handler with the event's Graphics, or on demand through
 * DrawOverlays(), which makes its own Graphics for the control. Scale and offset come from the
 * display mode, the image size and the image origin set through the properties.
 */
namespace de.belderio.Media.Overlay.BitmapOverlay
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using de.belderio.IMedia.Renderer;

    public class BitmapOverlayDrawer : BaseOverlayDrawer
    {
        /// <summary>
        /// Chooses the scale rule in DrawOverlays; the constructor always overwrites this default.
        /// </summary>
        VideoDisplayMode displayMode = VideoDisplayMode.SHRINK;
        /// <summary>
        /// Pixel offset of the image inside the control, used by every mode except SHRINK, which
        /// always draws at offset zero.
        /// </summary>
        Point imageOrigin = new Point();

        /// <summary>
        /// Stores the target control, the source image size that SHRINK divides by, and the mode;
        /// the image origin stays (0,0) until ImageOrigin is set.
        /// </summary>
        public BitmapOverlayDrawer(Control control, Size imageSize, VideoDisplayMode displayMode)
        {
            this.control = control;
            this.imageSize = imageSize;
            this.displayMode = displayMode;
        }

        /// <summary>
        /// Redraws all visible overlays on the Graphics supplied by the Paint event; that Graphics
        /// belongs to the event and is not disposed here.
        /// </summary>
        public void control_Paint(object sender, PaintEventArgs e)
        {
            DrawOverlays(e.Graphics);
        }

        #region properties

        /// <summary>
        /// Write-only; a new size changes SHRINK scaling from the next draw on.
        /// </summary>
        public Size ImageSize
        {
            set
            {
                imageSize = value;
            }
        }

        public Point ImageOrigin
        {
            set
            {
                imageOrigin = value;
            }
        }

        public VideoDisplayMode DisplayMode
        {
            get
            {
                return displayMode;
            }
            set
            {
              displayMode = value;

            }
        }
            
        #endregion
        #region methods

        /// <summary>
        /// Draws outside a paint cycle: returns at once when no overlays exist, otherwise creates a
        /// Graphics for the control, draws, and disposes it again.
        /// </summary>
        public override void DrawOverlays()
        {
            if (overlayCounter == 0)
                return;

            gr = control.CreateGraphics();
            DrawOverlays(gr);
            gr.Dispose();
        }

        /// <summary>
        /// Works out one scale per axis and a pixel offset, then maps each visible overlay's
        /// coordinates as value * scale + offset rounded to the nearest integer; widths and heights
        /// are scaled but not offset. A null Graphics draws nothing.
        /// </summary>
        private void DrawOverlays(Graphics gr)
        {
            if (gr != null)
            {
                double scaleWidth = 1;
                double scaleHeight = 1;
                // Defaults kept when displayMode matches none of the cases: scale 1 with the image
                // origin as offset.
                int offsetX = imageOrigin.X;
                int offsetY = imageOrigin.Y;

                switch (displayMode)
                {
                    // Stretches the image to fill the client area, each axis on its own: image
                    // 640x480 in a 320x240 client gives 0.5 and 0.5, so a rectangle at (100,50)
                    // sized 200x100 is drawn at (50,25) sized 100x50.
                    case VideoDisplayMode.SHRINK:     
                        scaleWidth = (double)control.ClientSize.Width / (double)imageSize.Width;
                        scaleHeight = (double)control.ClientSize.Height / (double)imageSize.Height;
                        offsetX = 0;
                        offsetY = 0;
                        break;
                    // The fixed zoom modes ignore the client size and shift by imageOrigin; with
                    // origin (10,20) in DOUBLE, point (5,5) lands at (20,30).
                    case VideoDisplayMode.HALF:           
                        scaleWidth = 0.5;
                        scaleHeight = 0.5;
                        offsetX = imageOrigin.X;
                        offsetY = imageOrigin.Y;
                        break;
                    case VideoDisplayMode.ONE_TO_ONE:           
                        scaleWidth = 1;
                        scaleHeight = 1;
                        offsetX = imageOrigin.X;
                        offsetY = imageOrigin.Y;
                        break;
                    case VideoDisplayMode.DOUBLE:
                        scaleWidth = 2;
                        scaleHeight = 2;
                        offsetX = imageOrigin.X;
                        offsetY = imageOrigin.Y;
                        break;
                    case VideoDisplayMode.QUAD:
                        scaleWidth = 4;
                        scaleHeight = 4;
                        offsetX = imageOrigin.X;
                        offsetY = imageOrigin.Y;
                        break;

                }
                for (int i = 0; i < overlayCounter; i++)
                {
                    // Hidden overlays keep their slot and index; they are only skipped.
                    if (visible[i])
                    {
                        switch (overlayType[i])
                        {
                            case OverlayType.RECTANGLE:
                                Rectangle scaledRect = new Rectangle(
                                    (int)Math.Round(rectangleRect[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(rectangleRect[i].Y * scaleHeight + offsetY),
                                    (int)Math.Round(rectangleRect[i].Width * scaleWidth),
                                    (int)Math.Round(rectangleRect[i].Height * scaleHeight));
                                // Filled shapes use a solid brush of penColor; outlines use the
                                // prepared pen, whose width is not scaled.
                                if (filled[i])
                                    gr.FillRectangle(new SolidBrush(penColor[i]), scaledRect);
                                else
                                    gr.DrawRectangle(pen[i], scaledRect);
                                break;
                            case OverlayType.LINE:
                                Point scaledPoint1 = new Point(
                                    (int)Math.Round(linePoint1[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(linePoint1[i].Y * scaleHeight + offsetY));
                                Point scaledPoint2 = new Point(
                                    (int)Math.Round(linePoint2[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(linePoint2[i].Y * scaleHeight + offsetY));
                                gr.DrawLine(pen[i], scaledPoint1, scaledPoint2);
                                break;
                            case OverlayType.RECTICLE:
                                Point origin = new Point(
                                    (int)Math.Round(recticlePoint[i].Point.X * scaleWidth + offsetX),
                                    (int)Math.Round(recticlePoint[i].Point.Y * scaleHeight + offsetY));
                                // A reticle with Length 0 spans the whole client area, from pixel
                                // 1 to size-1 on both axes, through the scaled origin.
                                if (recticlePoint[i].Length == 0)
                                {
                                    gr.DrawLine(pen[i], new Point(1, origin.Y), new Point(control.ClientSize.Width -1, origin.Y));
                                    gr.DrawLine(pen[i], new Point(origin.X, 1), new Point(origin.X, control.ClientSize.Height -1));
                                }
                                else
                                {
                                    // Otherwise each arm reaches Length times the axis scale on
                                    // either side of the origin, clipped to 1..size-1: origin x
                                    // 100, Length 20, scale 2 gives x from 60 to 140.
                                    int x1 = Math.Max(1, origin.X - (int)Math.Round((double)recticlePoint[i].Length * scaleWidth));
                                    int x2 = Math.Min(control.ClientSize.Width - 1, origin.X + (int) Math.Round((double) recticlePoint[i].Length * scaleWidth));
                                    gr.DrawLine(pen[i], new System.Drawing.Point(x1, origin.Y), new System.Drawing.Point(x2, origin.Y));

                                    int y1 = Math.Max(1, origin.Y - (int) Math.Round((double) recticlePoint[i].Length * scaleHeight));
                                    int y2 = Math.Min(control.ClientSize.Height - 1, origin.Y + (int) Math.Round((double) recticlePoint[i].Length * scaleHeight));
                                    gr.DrawLine(pen[i], new System.Drawing.Point(origin.X, y1), new System.Drawing.Point(origin.X, y2));
                                }
                                break;
                            case OverlayType.CIRCLE:
                                Rectangle scaledRectCircle = new Rectangle(
                                    (int)Math.Round(circleRect[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(circleRect[i].Y * scaleHeight + offsetY),
                                    (int)Math.Round(circleRect[i].Width * scaleWidth),
                                    (int)Math.Round(circleRect[i].Height * scaleHeight));
                                if (filled[i])
                                    gr.FillEllipse(new SolidBrush(penColor[i]), scaledRectCircle);
                                else
                                    gr.DrawEllipse(pen[i], scaledRectCircle);
                                break;
                            case OverlayType.IMAGE:
                                Rectangle scaledRectImage = new Rectangle(
                                    (int)Math.Round(imageRect[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(imageRect[i].Y * scaleHeight + offsetY),
                                    (int)Math.Round(imageRect[i].Width * scaleWidth),
                                    (int)Math.Round(imageRect[i].Height * scaleHeight));
                                // The image is stretched to fill the scaled rectangle, whatever
                                // its own pixel size.
                                gr.DrawImage(image[i], scaledRectImage);
                                break;
                            case OverlayType.TEXT:
                                Point scaledPointText = new Point(
                                    (int)Math.Round(textPoint[i].X * scaleWidth + offsetX),
                                    (int)Math.Round(textPoint[i].Y * scaleHeight + offsetY));
                                SolidBrush fontBrush = new SolidBrush(penColor[i]);
                                // The font is rebuilt from family name and size only, times the
                                // horizontal scale; the vertical factor has no effect, so a 10 pt
                                // font at scale 0.5 draws at 5 pt.
                                Font font = new Font(textFont[i].FontFamily.Name, textFont[i].Size * (float)scaleWidth);
                                gr.DrawString(text[i], font, fontBrush, scaledPointText);
                                break;
                                      
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties each per-overlay array by resizing it to length zero, then forces a garbage
        /// collection so the dropped pens, images and fonts can be reclaimed.
        /// </summary>
        public override void ReleaseOverlay()
        {
            Array.Resize<OverlayType>(ref overlayType, 0);
            Array.Resize<Color>(ref penColor, 0);
            Array.Resize<OverlayPenWidth>(ref penWidth, 0);
            Array.Resize<OverlayPenStyle>(ref penStyle, 0);
            Array.Resize<Pen>(ref pen, 0);
            Array.Resize<Rectangle>(ref rectangleRect, 0);
            Array.Resize<Rectangle>(ref circleRect, 0);
            Array.Resize<Point>(ref linePoint1, 0);
            Array.Resize<Point>(ref linePoint2, 0);
            Array.Resize<ReticlePoint>(ref recticlePoint, 0);
            Array.Resize<Image>(ref image, 0);
            Array.Resize<Rectangle>(ref imageRect, 0);
            Array.Resize<String>(ref text, 0);
            Array.Resize<PointF>(ref textPoint, 0);
            Array.Resize<Font>(ref textFont, 0);
            Array.Resize<bool>(ref visible, 0);
            Array.Resize<bool>(ref filled, 0);

            
            GC.Collect();
        }
        #endregion
    }
}
