using System;
using System.Windows.Forms;
using System.Drawing;

namespace de.belderio.Media.Overlay
{
	/// <summary>
	/// A tracker to handle changes in a line e.g. by mouse or cursor.
	/// It informs for CursorEvents and LineChangedEvents.
	/// Those events can (or have to) be handled (used). 
	/// </summary>
	public class ScaledLineMouseTracker : ScaledMouseTracker
	{
		private Point point1, point2;	// line points in [pix]
		private bool changeP1, changeP2, moveLine;	// mouse over situation

		private int mouseDeviation = 4;		// [pix] to be tolerated
		private int minMouseDeviation = 4;	// [pix] to be tolerated
		private Point oldPoint = new Point();
		private int overlayIndex=-1;

		/// <summary>
		/// Public callback for CursorChangedEvents
		/// </summary>
		/// <param name="sender">sender of the event message</param>
		/// <param name="args">CursorEventArgs</param>
		public delegate void CursorChangedEventHandler(object sender, CursorEventArgs args);

		/// <summary>
		/// add or remove a callback handling a cursor change event
		/// </summary>
		public event CursorChangedEventHandler CursorChangedEvent;

		/// <summary>
		/// Constructor of ScaledLineMouseTracker Class
		/// </summary>
		/// <param name="control">Related control with its corresponding image</param>
		/// <param name="imageSize">Size of the corresponding Image</param>
		/// <param name="overlayIndex">Index of the overlay in the list of the overlayDrawer instance</param>
		/// <param name="p1">First line point in [pix]</param>
		/// <param name="p2">Second line point in [pix]</param>
		/// <param name="displayMode">Stretch, AspectRatio or Normal - display moda of the image</param>
		/// <param name="minMouseDeviation">minimal range of the tolerance in [pix] </param>
		public ScaledLineMouseTracker(Control control, Size imageSize, int overlayIndex, Point p1, Point p2, de.belderio.IMedia.Renderer.VideoDisplayMode displayMode, int minMouseDeviation)
			: base(control, imageSize, overlayIndex, displayMode)
		{
			point1 = p1;
			point2 = p2;
			this.overlayIndex = overlayIndex;

			this.minMouseDeviation = minMouseDeviation;
			// Integer division, for example 1920 / 640 * 4 = 12. Results below the minimum are
			// raised to it.
			mouseDeviation = imageSize.Width / control.ClientSize.Width * minMouseDeviation;
			if(mouseDeviation<minMouseDeviation) mouseDeviation = minMouseDeviation;

			ScaledMouseMovedEvent += new ScaledMouseTracker.MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
			ScaledMouseDownEvent += new ScaledMouseTracker.MouseDownEventHandler(Base_ScaledMouseDownEvent);
			ScaledMouseUpEvent += new ScaledMouseTracker.MouseUpEventHandler(Base_ScaledMouseUpEvent);
		}

		/// <summary>
		/// Releases the ScaledMouseTracker for garbage collection.
		/// The instance is no longer usable after call of this method.
		/// </summary>
		public new void Release()
		{
			ScaledMouseMovedEvent -= new ScaledMouseTracker.MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
			ScaledMouseDownEvent -= new ScaledMouseTracker.MouseDownEventHandler(Base_ScaledMouseDownEvent);
			ScaledMouseUpEvent -= new ScaledMouseTracker.MouseUpEventHandler(Base_ScaledMouseUpEvent);

			base.Release();
		}

		/// <summary>
		/// Public callback for a LineChangedEvents
		/// </summary>
		/// <param name="sender">sender of the event message</param>
		/// <param name="args">LineChangedEventArgs</param>
		public delegate void LineChangedEventHandler(object sender, LineChangedEventArgs args);

		/// <summary>
		/// add or remove a callback handling a line change event
		/// </summary>
		public event LineChangedEventHandler LineChangedEvent;

		/// <summary>
		/// Handles changes in the draw controls size like resizing of the user interface, so be sure to call if ever a draw control size changes.
		/// </summary>
		public void ControlSizeChanged()
		{
			// A zero client width falls back to the minimum instead of dividing by zero.
			mouseDeviation = control.ClientSize.Width > 0 ? imageSize.Width / control.ClientSize.Width * minMouseDeviation : minMouseDeviation;
			if(mouseDeviation<minMouseDeviation) mouseDeviation = minMouseDeviation;

			if (LineChangedEvent != null)
				LineChangedEvent(this, new LineChangedEventArgs(point1, point2));
		}

		/// <summary>
		/// Updates and recalculates the values of the line and should be called if ever the line has changed.
		/// </summary>
		public void Update()
		{
			if (LineChangedEvent != null)
				LineChangedEvent(this, new LineChangedEventArgs(point1, point2));
		}

		/// <summary>
		/// Gets or sets the tolerated deviation of the mouse by image size
		/// </summary>
		public int MinMouseDeviation
		{
			get { return minMouseDeviation; }
			set { minMouseDeviation = value; }
		}

		/// <summary>
		/// Gets or sets the lines ends in image coodinates, 
		/// make sure to have checked if the number of passed points is actual 2.
		/// After using this property for setting a new value call Update() afterwards.
		/// </summary>
		public Point[] Points
		{
			get { Point[] r = new Point[2]; r[0] = point1; r[1] = point2; return r; }
			// Fewer than two points are ignored without notice, and points past the second are
			// dropped. A valid set already calls Update().
			set { if (value.Length >= 2) { point1 = value[0]; point2 = value[1]; Update(); } }
		}



		/// <summary>
		/// All three hit tests are taken. Endpoints win over moving the whole line because they are
		/// checked first, here and in the move handler.
		/// </summary>
		private void Base_ScaledMouseDownEvent(object sender, MouseEventArgs args)
		{
			changeP1 = IsP1Hit(args);
			changeP2 = IsP2Hit(args);
			moveLine = IsLineHit(args);

			Cursor mouseCursor = null;
			if (changeP1)
			{
				mouseCursor = Cursors.Hand;
			}
			else if (changeP2)
			{
				mouseCursor = Cursors.Hand;
			}
			else if (moveLine)
			{
				mouseCursor = Cursors.SizeAll;
				// Only a line move needs the reference point; endpoints jump straight to the
				// cursor.
				oldPoint = new Point(args.X, args.Y);
			}
			else
			{
				mouseCursor = Cursors.Default;
			}

			if (CursorChangedEvent != null)
				CursorChangedEvent(this, new CursorEventArgs(mouseCursor));
		}

		private void Base_ScaledMouseUpEvent(object sender, MouseEventArgs args)
		{
			Cursor mouseCursor = null;
			mouseCursor = Cursors.Default;

			moveLine = false;
			changeP1 = false;
			changeP2 = false;

			if (CursorChangedEvent != null)
				CursorChangedEvent(this, new CursorEventArgs(mouseCursor));
		}

		private void Base_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
		{
			if (mouseDown)
			{
				bool changed = false;

				if (changeP1)
				{
					point1.X = args.X;
					point1.Y = args.Y;
					changed = true;
				}
				else if (changeP2)
				{
					point2.X = args.X;
					point2.Y = args.Y;
					changed = true;
				}
				else if (moveLine)
				{
					int offsetX = args.X - oldPoint.X;
					int offsetY = args.Y - oldPoint.Y;

					// The line moves only if both ends stay within [1, size). Otherwise the step
					// is skipped and oldPoint is kept, so the next offset is measured from the
					// last accepted position.
					if (
						point1.X + offsetX >= 1 &&
						point2.X + offsetX >= 1 &&
						point1.X + offsetX < imageSize.Width &&
						point2.X + offsetX < imageSize.Width &&
						point1.Y + offsetY >= 1 &&
						point2.Y + offsetY >= 1 &&
						point1.Y + offsetY < imageSize.Height &&
						point2.Y + offsetY < imageSize.Height
						)
					{
						point1.X += offsetX;
						point1.Y += offsetY;
						point2.X += offsetX;
						point2.Y += offsetY;
						changed = true;
						oldPoint = new Point(args.X, args.Y);
					}
				}

				// A line move is already range-checked above, so these endpoint clamps only apply
				// to endpoint drags.
				if (!moveLine)
				{
					if (point1.X < 1)
					{
						point1.X = 1;
					}
					if (point1.X >= imageSize.Width)
					{
						point1.X = imageSize.Width - 10;
					}
					if (point2.X < 1)
					{
						point2.X = 1;
					}
					if (point2.X >= imageSize.Width)
					{
						point2.X = imageSize.Width - 10;
					}
					if (point1.Y < 1)
					{
						point1.Y = 1;
					}
					if (point1.Y >= imageSize.Height)
					{
						point1.Y = imageSize.Height - 10;
					}
					if (point2.Y < 1)
					{
						point2.Y = 1;
					}
					if (point2.Y >= imageSize.Height)
					{
						point2.Y = imageSize.Height - 10;
					}
				}

				if (changed && LineChangedEvent != null)
					LineChangedEvent(this, new LineChangedEventArgs(point1, point2));
			}
			else	// move or hit detection without mouse down
			{
				bool hitPoint1 = IsP1Hit(args);
				bool hitPoint2 = IsP2Hit(args);
				bool hitLine = IsLineHit(args);

				Cursor mouseCursor = null;
				if (hitPoint1)
				{
					mouseCursor = Cursors.Hand;
				}
				else if (hitPoint2)
				{
					mouseCursor = Cursors.Hand;
				}
				else if (hitLine)
				{
					mouseCursor = Cursors.SizeAll;
				}
				else
				{
					mouseCursor = Cursors.Default;
				}
				if (CursorChangedEvent != null)
					CursorChangedEvent(this, new CursorEventArgs(mouseCursor));
			}
		}

		/// <summary>
		/// Open square of side 2 * mouseDeviation around point1; its border does not count.
		/// </summary>
		private bool IsP1Hit(MouseEventArgs args)
		{
			if (
				args.X < point1.X + mouseDeviation &&
				args.X > point1.X - mouseDeviation &&
				args.Y > point1.Y - mouseDeviation &&
				args.Y < point1.Y + mouseDeviation
				) return true;
			return false;
		}

		private bool IsP2Hit(MouseEventArgs args)
		{
			if (args.X < point2.X + mouseDeviation &&
				args.X > point2.X - mouseDeviation &&
				args.Y > point2.Y - mouseDeviation &&
				args.Y < point2.Y + mouseDeviation
				) return true;
			return false;
		}

		private bool IsLineHit(MouseEventArgs args)
		{
			// First a bounding box widened by the tolerance. A vertical line then hits anywhere in
			// that box, which also avoids a zero divisor in the slope.
			if (
				args.X < Math.Min(point1.X, point2.X) - mouseDeviation ||
				args.X > Math.Max(point1.X, point2.X) + mouseDeviation ||
				args.Y < Math.Min(point1.Y, point2.Y) - mouseDeviation ||
				args.Y > Math.Max(point1.Y, point2.Y) + mouseDeviation
				) return false;
			if (point1.X == point2.X) return true;

			// Checks the vertical distance to the line. For p1 (0,0) and p2 (10,5): m = 0.5, b =
			// 0, and at X 4 the line Y is 2, so a tolerance of 4 hits Y between -2 and 6,
			// exclusive.
			double m = Convert.ToDouble(point2.Y - point1.Y) / Convert.ToDouble(point2.X - point1.X);
			double b = Convert.ToDouble(point1.Y) - m * Convert.ToDouble(point1.X);
			int y = Convert.ToInt32(Math.Round(m * args.X + b));
			if (args.Y > y - mouseDeviation && args.Y < y + mouseDeviation) return true;
			return false;
		}
	}

	/// <summary>
	/// Represents the EventsArgs data of a LineChangedEvent in the ScaledLineMouseTracker class.
	/// </summary>
	public class LineChangedEventArgs : EventArgs
	{
		/// <summary>
		/// First point of the line in image coordinates
		/// </summary>
		public Point p1;

		/// <summary>
		/// Second point of the line in image coordinates
		/// </summary>
		public Point p2;

		/// <summary>
		/// Constructor of LineChangedEventArgs class
		/// </summary>
		/// <param name="p1">First line point in image coordinates</param>
		/// <param name="p2">Second tine point in image coodinates</param>
		public LineChangedEventArgs(Point p1, Point p2)
		{
			this.p1 = p1;
			this.p2 = p2;
		}
	}
}
