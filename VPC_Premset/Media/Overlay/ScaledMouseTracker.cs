/*
 * Converts mouse positions on a control into pixel coordinates of an image drawn on it, and
 * re-raises them as events carrying those coordinates. The tracker subscribes to the control's
 * MouseMove, MouseDown and MouseUp in the constructor and whenever Control is replaced, and
 * Release detaches them. Left-button down and up feed the Scaled events and right-button down and
 * up the Right events. Moves are forwarded only while the left button is held inside the client
 * area. Every coordinate passes through GetScaledPoint, which reads the current display mode,
 * image size and image origin, all changeable while tracking.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay
{
	public class ScaledMouseTracker
	{
		/// <summary>
		/// Replace this only through the Control property, so the handlers move with it.
		/// </summary>
		protected Control control;
		protected bool mouseDown;
		protected Size imageSize;
		/// <summary>
		/// Selects the mapping in GetScaledPoint; a change applies from the next mouse event.
		/// </summary>
		private VideoDisplayMode displayMode;
		/// <summary>
		/// Control point that maps to image pixel (0,0) in the fixed-scale modes; Fit mode ignores
		/// it.
		/// </summary>
		public Point imageOrigin;

		//X and Y are scaled according to Display Size (x2, x1 etc.)
		public delegate void MouseMovedEventHandler(object sender, MouseEventArgs args);
		public delegate void MouseDownEventHandler(object sender, MouseEventArgs args);
		public delegate void MouseUpEventHandler(object sender, MouseEventArgs args);
		public int overlayIndex = -1;

		public event MouseMovedEventHandler ScaledMouseMovedEvent;
		public event MouseDownEventHandler ScaledMouseDownEvent;
		public event MouseUpEventHandler ScaledMouseUpEvent;
		public event MouseDownEventHandler RightMouseDownEvent;
		public event MouseUpEventHandler RightMouseUpEvent;

		/// <summary>
		/// The control must not be null, since its events are subscribed at once.
		/// </summary>
		public ScaledMouseTracker(Control control, Size imageSize, int overlayIndex, VideoDisplayMode displayMode)
		{
			this.control = control;
			this.imageSize = imageSize;
			this.displayMode = displayMode;
			this.overlayIndex = overlayIndex;
			this.control.MouseMove += new MouseEventHandler(control_MouseMove);
			this.control.MouseDown += new MouseEventHandler(control_MouseDown);
			this.control.MouseUp += new MouseEventHandler(control_MouseUp);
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

		public Size ImageSize
		{
			get
			{
				return imageSize;
			}
			set
			{
				imageSize = value;
			}
		}

		public Point ImageOrigin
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

		public Control Control
		{
			get
			{
				return control;
			}

			set
			{
				// Removal with new delegate instances works because delegates with the same target
				// and method compare equal. A null value throws when subscribing, after the old
				// control is already detached.
				if (control != null)
				{
					control.MouseMove -= new MouseEventHandler(control_MouseMove);
					control.MouseDown -= new MouseEventHandler(control_MouseDown);
					control.MouseUp -= new MouseEventHandler(control_MouseUp);
				}

				control = value;
				control.MouseMove += new MouseEventHandler(control_MouseMove);
				control.MouseDown += new MouseEventHandler(control_MouseDown);
				control.MouseUp += new MouseEventHandler(control_MouseUp);
			}
		}

		/// <summary>
		/// Calling this twice is harmless, as removing an absent handler does nothing. The tracker
		/// keeps its control reference, so setting Control later subscribes again.
		/// </summary>
		public void Release()
		{
			control.MouseMove -= new MouseEventHandler(control_MouseMove);
			control.MouseDown -= new MouseEventHandler(control_MouseDown);
			control.MouseUp -= new MouseEventHandler(control_MouseUp);
		}

		/// <summary>
		/// A left release clears mouseDown even with no subscriber; the point is scaled only when
		/// someone listens, and middle or extra buttons are ignored.
		/// </summary>
		protected void control_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mouseDown = false;
				if (ScaledMouseUpEvent != null)
				{
					Point scaledPoint = GetScaledPoint(new Point(e.X, e.Y));
					// Button, click count and wheel delta are passed on unchanged; only X and Y
					// become clamped image coordinates.
					ScaledMouseUpEvent(this, new MouseEventArgs(e.Button, e.Clicks, scaledPoint.X, scaledPoint.Y, e.Delta));
				}
			}
			else
			{
				if (e.Button == MouseButtons.Right)
				{
					if (RightMouseUpEvent != null)
					{
						Point scaledPoint = GetScaledPoint(new Point(e.X, e.Y));
						RightMouseUpEvent(this, new MouseEventArgs(e.Button, e.Clicks, scaledPoint.X, scaledPoint.Y, e.Delta));
					}
				}
			}
		}

		protected void control_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				mouseDown = true;

				if (ScaledMouseDownEvent != null)
				{
					Point scaledPoint = GetScaledPoint(new Point(e.X, e.Y));
					ScaledMouseDownEvent(this, new MouseEventArgs(e.Button, e.Clicks, scaledPoint.X, scaledPoint.Y, e.Delta));
				}
			}
			else
			{
				if (e.Button == MouseButtons.Right)
				{
					if (RightMouseDownEvent != null)
					{
						Point scaledPoint = GetScaledPoint(new Point(e.X, e.Y));
						RightMouseDownEvent(this, new MouseEventArgs(e.Button, e.Clicks, scaledPoint.X, scaledPoint.Y, e.Delta));
					}
				}
			}
		}

		/// <summary>
		/// Moves without the left button, or outside the client area, are dropped. A point inside
		/// the control but beside the displayed image still passes and is clamped to the image
		/// edge.
		/// </summary>
		protected void control_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (e.X < control.ClientSize.Width)
				{
					if (e.Y < control.ClientSize.Height)
					{
						if (e.X >= 0)
						{
							if (e.Y >= 0)
							{
								if (ScaledMouseMovedEvent != null)
								{
									Point scaledPoint = GetScaledPoint(new Point(e.X, e.Y));
									// Each forwarded move also writes a console line.
									Console.WriteLine("ScaledMouseTracker: MouseMovedEvent X=" + scaledPoint.X + ", Y=" + scaledPoint.Y);
									ScaledMouseMovedEvent(this, new MouseEventArgs(e.Button, e.Clicks, scaledPoint.X, scaledPoint.Y, e.Delta));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns image pixel coordinates clamped to 0..Width-1 and 0..Height-1.
		/// </summary>
		protected Point GetScaledPoint(Point absPoint)
		{
			Point scaledPoint = new Point();
			int diff_x, diff_y;
			Size videoDisplaySize;
			double imageRatio;

			try
			{
				// The switch runs on the integer value of the mode; a mode not listed leaves
				// (0,0), which the clamping keeps.
				switch (Convert.ToInt32(displayMode))
				{
					// Display Size is Fit to Screen in this case
					// MouseMove X and Y are scaled into Image Point
					case (int) VideoDisplayMode.Fit:
						{
							// Size of Image on displayed Graphics
							videoDisplaySize = new Size();

							// Calculate image absolute size for Fit display mode
							imageRatio = (double)control.ClientSize.Width / (double)control.ClientSize.Height 
								/ ((double)imageSize.Width / (double)imageSize.Height);

							// Control is relatively wider than image
							if (imageRatio > 1)
							{
								// The ratio is control aspect divided by image aspect. Example: a
								// control of 800x450 and an image of 640x480 give 1.778/1.333 =
								// 1.33, so the image fills the height and is 450*640/480 = 600
								// wide, with 100-pixel bars at each side.
								videoDisplaySize.Height = control.ClientSize.Height;
								videoDisplaySize.Width = Convert.ToInt32((double)videoDisplaySize.Height * imageSize.Width / imageSize.Height);
							}
							else
							{
								// Otherwise the image fills the width; a ratio of exactly 1 lands
								// here and uses the full control size.
								videoDisplaySize.Width = control.ClientSize.Width;
								videoDisplaySize.Height = Convert.ToInt32((double)videoDisplaySize.Width * imageSize.Height / imageSize.Width);
							}

							// Fit assumes the image is centred in the control, so the control
							// centre maps to the image centre.
							Point originPoint, screenOriginPoint;
							
							// Calculate image origin point
							originPoint = new Point((int) Math.Round(Convert.ToDouble(imageSize.Width) / 2),
								(int) Math.Round(Convert.ToDouble(imageSize.Height)/2));

							// Calculate current image point Fit mode
							// centered on screen
							screenOriginPoint = new Point((int) Math.Round(Convert.ToDouble(control.ClientSize.Width) / 2),
								(int) Math.Round(Convert.ToDouble(control.ClientSize.Height)/2));

							// The offset from the control centre is scaled by image pixels per
							// displayed pixel. Continuing the example, a click at (100, 225) gives
							// round(-300*640/600) = -320 and 0, so the result is (320-320, 240) =
							// (0, 240), the image's left edge.
							diff_x = (int) Math.Round((double) 
								(absPoint.X - screenOriginPoint.X) * (double) imageSize.Width / videoDisplaySize.Width);

							diff_y = (int) Math.Round((double)
								(absPoint.Y - screenOriginPoint.Y) * (double) imageSize.Height / videoDisplaySize.Height);

							// Now take image origin + MouseMove Point to calculate
							// Point in Image
							scaledPoint.X = originPoint.X + diff_x;
							scaledPoint.Y = originPoint.Y + diff_y;

							break;
						}
						
					// x1.0, Display absolute Point in Image point
					case (int) VideoDisplayMode.x1:
							// One control pixel per image pixel, shifted by imageOrigin.
							scaledPoint.X = absPoint.X - imageOrigin.X;
							scaledPoint.Y = absPoint.Y - imageOrigin.Y;
							break;
						
					// x2.0, Display absolute Point multiplied by 2 in Image point
					case (int) VideoDisplayMode.x2:
							// The offset from imageOrigin is doubled, so each control pixel counts
							// as two image pixels.
							scaledPoint.X = (absPoint.X - imageOrigin.X) * 2;
							scaledPoint.Y = (absPoint.Y - imageOrigin.Y) * 2;
							break;
						
					// x0.5, Display absolute Point divided by 2 in Image point, precisely scaled
					case (int) VideoDisplayMode.x0_5:
							// Math.Round rounds halves to even, so an offset of 5 gives 2 and an
							// offset of 7 gives 4.
							scaledPoint.X = (int) Math.Round(Convert.ToDouble(absPoint.X - imageOrigin.X) / 2);
							scaledPoint.Y = (int) Math.Round(Convert.ToDouble(absPoint.Y - imageOrigin.Y) / 2);
							break;
					
					// x0.25, Display absolute Point divided by 4 in Image point, precisely scaled
					case (int) VideoDisplayMode.x0_25:
							// Halves again go to even: an offset of 10 gives 2, and 6 gives 2 as
							// well.
							scaledPoint.X = (int) Math.Round(Convert.ToDouble(absPoint.X - imageOrigin.X) / 4);
							scaledPoint.Y = (int) Math.Round(Convert.ToDouble(absPoint.Y - imageOrigin.Y) / 4);
							break;
				}

				// Points over the bars or past the image end up on its border pixels; with a zero
				// image width the second check runs last and leaves X at -1.
				if (scaledPoint.X < 0)
					scaledPoint.X = 0;

				if (scaledPoint.X > imageSize.Width - 1)
					scaledPoint.X = imageSize.Width - 1;

				if (scaledPoint.Y < 0)
					scaledPoint.Y = 0;

				if (scaledPoint.Y > imageSize.Height - 1)
					scaledPoint.Y = imageSize.Height - 1;

				return scaledPoint;
			}
			catch (Exception)
			{
				// Any exception, such as Convert.ToInt32 of NaN when Fit mode meets a 0x0 image
				// size, yields (0,0) instead of propagating to the mouse handler.
				Point exc_point = new Point ();
				return exc_point;
			}
		}
	}
}
