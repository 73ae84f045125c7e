/*
 * Paints rectangle, line, crosshair, circle, image and text overlays onto a graphics surface
 * borrowed from an IOverlay, using the per-index overlay arrays and counter held by
 * BaseOverlayDrawer. The constructor and each DrawOverlays call read the surface size from the
 * graphics' visible clip bounds, so imageSize follows the current surface. Each draw clears the
 * surface to white, paints every visible entry, hands the result to the overlay and releases the
 * graphics. With a null overlay the drawing and release methods do nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
	public class LiveOverlayDrawer : BaseOverlayDrawer
	{
		IOverlay overlay;

		public LiveOverlayDrawer(IOverlay overlay, Control control)

		{
			this.overlay = overlay;
			this.control = control;

			if (overlay == null)
				return;

			// The graphics is borrowed only long enough to measure the surface, so imageSize is
			// set before the first draw.
			gr = overlay.GetGraphics();
			if (gr != null)
			{
				imageSize.Width = Convert.ToInt32(gr.VisibleClipBounds.Width);
				imageSize.Height = Convert.ToInt32(gr.VisibleClipBounds.Height);
			}
			overlay.ReleaseGraphics(gr);
		}

		public override void DrawOverlays()
		{
			if (overlay == null)
				return;
			gr = overlay.GetGraphics();
			if (gr != null)
			{
				imageSize.Width = Convert.ToInt32(gr.VisibleClipBounds.Width);
				imageSize.Height = Convert.ToInt32(gr.VisibleClipBounds.Height);
				Rectangle full = new Rectangle(0, 0, imageSize.Width - 1, imageSize.Height - 1);
                gr.FillRectangle(new SolidBrush(Color.White), full);

				// Entries are painted in index order, so a later index covers an earlier one where
				// they overlap; hidden entries are skipped but keep their slot.
				for (int i = 0; i < overlayCounter; i++)
				{
					if (visible[i] == false)
						continue;
					switch (overlayType[i])
					{
						case OverlayType.Rectangle:
							// Filled shapes take their brush colour from penColor, while outlined
							// shapes use the pen.
							if (filled[i])
								gr.FillRectangle(new SolidBrush(penColor[i]), rectangleRect[i]);
							else
								gr.DrawRectangle(pen[i], rectangleRect[i]);
							break;
						case OverlayType.Line:
							gr.DrawLine(pen[i], linePoint1[i], linePoint2[i]);
							break;
						case OverlayType.Recticle:
							// With Length 0, each crosshair arm runs from the surface edge to 10
							// px short of the centre. Otherwise each arm reaches Length px from
							// the centre, clamped to the surface. Example: centre (100,50) with
							// Length 30 gives horizontal segments from 70 to 90 and from 110 to
							// 130.
							if (recticlePoint[i].Length == 0)
							{
								gr.DrawLine(pen[i], new Point(1, recticlePoint[i].Point.Y), new Point(recticlePoint[i].Point.X - 10, recticlePoint[i].Point.Y));
								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X + 10, recticlePoint[i].Point.Y), new Point(imageSize.Width - 1, recticlePoint[i].Point.Y));

								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X, 1), new Point(recticlePoint[i].Point.X, recticlePoint[i].Point.Y - 10));
								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X, recticlePoint[i].Point.Y + 10), new Point(recticlePoint[i].Point.X, imageSize.Height - 1));
							}
							else
							{
								int x1 = Math.Max(1, recticlePoint[i].Point.X - recticlePoint[i].Length);
								int x2 = Math.Min(imageSize.Width - 1, recticlePoint[i].Point.X + recticlePoint[i].Length);
								gr.DrawLine(pen[i], new Point(x1, recticlePoint[i].Point.Y), new Point(recticlePoint[i].Point.X - 10, recticlePoint[i].Point.Y));
								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X + 10, recticlePoint[i].Point.Y), new Point(x2, recticlePoint[i].Point.Y));

								int y1 = Math.Max(1, recticlePoint[i].Point.Y - recticlePoint[i].Length);
								int y2 = Math.Min(imageSize.Height - 1, recticlePoint[i].Point.Y + recticlePoint[i].Length);
								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X, y1), new Point(recticlePoint[i].Point.X, recticlePoint[i].Point.Y - 10));
								gr.DrawLine(pen[i], new Point(recticlePoint[i].Point.X, recticlePoint[i].Point.Y + 10), new Point(recticlePoint[i].Point.X, y2));
							}
							break;
						case OverlayType.Circle:
							if (filled[i])
								gr.FillEllipse(new SolidBrush(penColor[i]), circleRect[i]);
							else
								gr.DrawEllipse(pen[i], circleRect[i]);
							break;
						case OverlayType.Image:
							gr.DrawImage(image[i], imageRect[i]);
							break;
						case OverlayType.Text:
							SolidBrush brush = new SolidBrush(penColor[i]);
							gr.DrawString(text[i], textFont[i], brush, textPoint[i]);
							break;
						default:
							break;
					}
				}
				// The finished frame is passed to the overlay while the graphics is still held,
				// and only then returned.
				overlay.DrawOverlay(gr);
				overlay.ReleaseGraphics(gr);
			}

		}

		public override void ReleaseOverlay()
		{
			if (overlay == null)
				return;
			// Only the overlay is cleared; the per-index arrays in the base class are not touched
			// here.
			overlay.ClearOverlay();
		}

	}
}
