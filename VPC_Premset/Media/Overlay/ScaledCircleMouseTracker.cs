/*
 * Lets the user move and resize a circle with the mouse, working in image coordinates supplied by
 * the scaled mouse events of ScaledMouseTracker. A press picks the mode: a press inside the circle
 * moves the centre, and a press within mouseDeviation of the rim resizes it. Moves while the
 * button is held apply that mode, clamp the circle to the image and raise CircleChangedEvent;
 * moves without the button only choose a hover cursor. Cursors go out through CursorChangedEvent,
 * and the rim direction that IsRadiusHit stores in dir selects the resize arrow. Release detaches
 * the handlers again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace de.belderio.Media.Overlay
{
	public class ScaledCircleMouseTracker : ScaledMouseTracker
	{

		/// <summary>
		/// Here new hides the base class's event of the same name. Handlers added through a
		/// ScaledMouseTracker-typed reference attach to the base event and do not receive cursors
		/// raised here.
		/// </summary>
		public new delegate void CursorChangedEventHandler(object sender, CursorEventArgs args);
		public new event CursorChangedEventHandler CursorChangedEvent;

		Point point;
		int radius = -1;
		/// <summary>
		/// Hit tolerance in image pixels around the rim, derived from the image-to-control scale so
		/// it stays about minMouseDeviation screen pixels wide.
		/// </summary>
		int mouseDeviation = 4;
		int minMouseDeviation = 4;
		public int overlayIndex = -1;

		/// <summary>
		/// Drag mode set at mouse-down and cleared at mouse-up. The two cannot both be true,
		/// because the inside test and the rim test split the distance at radius minus
		/// mouseDeviation.
		/// </summary>
		bool changeCirclePoint;
		bool changeRadius;

		public ScaledCircleMouseTracker(Control control, Size imageSize, int overlayIndex, Point point, int radius, IMedia.Renderer.VideoDisplayMode displayMode, int minMouseDeviation)
			: base(control, imageSize, overlayIndex, displayMode)
		{
			this.point = point;
			this.radius = radius;
			this.overlayIndex = overlayIndex;
			this.minMouseDeviation = minMouseDeviation;
			// Integer division truncates the scale before the multiply. A 1280 px image in a 640
			// px control gives 2*4 = 8, but in an 800 px control 1280/800 is 1, giving 4. Any
			// result below minMouseDeviation is raised to it.
			mouseDeviation = imageSize.Width / control.ClientSize.Width * minMouseDeviation;
			if (mouseDeviation < minMouseDeviation)
			{
				mouseDeviation = minMouseDeviation;
			}
			ScaledMouseMovedEvent += new MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
			ScaledMouseDownEvent += new MouseDownEventHandler(Base_ScaledMouseDownEvent);
			ScaledMouseUpEvent += new MouseUpEventHandler(Base_ScaledMouseUpEvent);
		}

		public void Release()
		{
			// Removing a freshly created delegate works because delegate equality compares target
			// and method, so this undoes the constructor's subscriptions.
			ScaledMouseMovedEvent -= new MouseMovedEventHandler(Base_ScaledMouseMovedEvent);
			ScaledMouseDownEvent -= new MouseDownEventHandler(Base_ScaledMouseDownEvent);
			ScaledMouseUpEvent -= new MouseUpEventHandler(Base_ScaledMouseUpEvent);
			base.Release();
		}

		public delegate void CircleChangedEventHandler(object sender, CircleChangedEventArgs args);
		public event CircleChangedEventHandler CircleChangedEvent;


		public void ControlSizeChanged()
		{
			// A zero-width control leaves the previous tolerance in place.
			if (control.ClientSize.Width > 0) mouseDeviation = imageSize.Width / control.ClientSize.Width * minMouseDeviation;
			if (mouseDeviation < minMouseDeviation)
			{
				mouseDeviation = minMouseDeviation;
			}
			// Listeners are sent the current circle even though it has not changed.
			if (CircleChangedEvent != null)
				CircleChangedEvent(this, new CircleChangedEventArgs(point, radius));
		}

		/// <summary>
		/// The Point and Radius setters call this, so assigning either raises CircleChangedEvent
		/// with the value as given, without the clamping applied during drags.
		/// </summary>
		public void Update()
		{
			if (CircleChangedEvent != null)
				CircleChangedEvent(this, new CircleChangedEventArgs(point, radius));
		}

		public Point Point
		{
			get
			{
				return point;
			}
			set
			{
				point = value;
				Update();
			}
		}

		public int MinMouseDeviation
		{
			get
			{
				return minMouseDeviation;
			}
			// Setting this does not recompute mouseDeviation; that happens only in the constructor
			// and ControlSizeChanged.
			set
			{
				minMouseDeviation = value;
			}
		}

		public int Radius
		{
			get
			{
				return radius;
			}
			set
			{
				radius = value;
				Update();
			}
		}


		void Base_ScaledMouseDownEvent(object sender, MouseEventArgs args)
		{
			changeCirclePoint = IsCircleHit(args);
			// IsRadiusHit also stores the pointer's compass sector in dir, which the switch below
			// reads.
			changeRadius = IsRadiusHit(args);

			Cursor cursor = null;
			if (changeCirclePoint)
			{
				cursor = Cursors.SizeAll;
			}
			else if (changeRadius)
			{
				// Opposite sectors share a cursor: N/S vertical, E/W horizontal, NE/SW one
				// diagonal and SE/NW the other.
				switch (dir)
				{
					case EnumDir.N:
						cursor = Cursors.SizeNS;
						break;
					case EnumDir.S:
						cursor = Cursors.SizeNS;
						break;
					case EnumDir.E:
						cursor = Cursors.SizeWE;
						break;
					case EnumDir.W:
						cursor = Cursors.SizeWE;
						break;
					case EnumDir.NE:
						cursor = Cursors.SizeNESW;
						break;
					case EnumDir.SW:
						cursor = Cursors.SizeNESW;
						break;
					case EnumDir.SE:
						cursor = Cursors.SizeNWSE;
						break;
					case EnumDir.NW:
						cursor = Cursors.SizeNWSE;
						break;
					default:
						break;
				}
			}
			else
			{
				cursor = Cursors.Default;
			}
			// The press position anchors the first move delta.
			mouseDownPoint = new Point(args.X, args.Y);
			if (CursorChangedEvent != null)
				CursorChangedEvent(this, new CursorEventArgs(cursor));

		}

		Point mouseDownPoint;
		EnumDir dir;

		void Base_ScaledMouseUpEvent(object sender, MouseEventArgs args)
		{
			Cursor cursor = Cursors.Default;
			changeCirclePoint = false;
			changeRadius = false;
			if (CursorChangedEvent != null)
				CursorChangedEvent(this, new CursorEventArgs(cursor));
		}

		void Base_ScaledMouseMovedEvent(object sender, MouseEventArgs args)
		{
			// mouseDown is the inherited button state; mode flags only matter while it is set.
			if (mouseDown) // move & resize the point
			{
				bool change = false;
				bool radiusChange = false;
				if (changeCirclePoint)
				{
					// The centre shifts by the offset since the last event, and then the anchor is
					// reset, so each move applies only its own increment. Pressing at (100,100)
					// and moving to (105,98) shifts the centre by (+5,-2).
					point.X = point.X + args.X - mouseDownPoint.X;
					point.Y = point.Y + args.Y - mouseDownPoint.Y;
					mouseDownPoint = new Point(args.X, args.Y);
					change = true;
				}
				else if (changeRadius)
				{
					// The radius becomes the pointer's distance from the centre, so the rim
					// follows the pointer. A pointer 30 right of and 40 below the centre gives 50.
					radius = Convert.ToInt32(Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y)));
					radiusChange = true;
				}
				// An X or Y at or past the image edge is pulled back to size minus 10, and a value
				// below 1 becomes 1.
				if (point.X < 1) point.X = 1;
				if (point.X >= imageSize.Width) point.X = imageSize.Width - 10;
				if (point.Y < 1) point.Y = 1;
				if (point.Y >= imageSize.Height) point.Y = imageSize.Height - 10;
				// The radius is capped at half the smaller image dimension: for a 640x480 image,
				// at 240.
				if (radius > imageSize.Width/2) radius = imageSize.Width/2;
				if (radius > imageSize.Height/2) radius = imageSize.Height / 2;
				// Listeners are notified only when a drag mode was applied on this move.
				if ((change || radiusChange) && CircleChangedEvent != null)
					CircleChangedEvent(this, new CircleChangedEventArgs(point, radius));
				return;
			}
			else // set the cursor when hovering over circle/radius
			{
				// Hovering updates only the cursor; no circle event is raised.
				bool circleHit = IsCircleHit(args);
				bool radiusHit = IsRadiusHit(args);
				Cursor cursor = null;
				if (circleHit)
				{
					cursor = Cursors.SizeAll;
				}
				else if (radiusHit)
				{
					switch (dir)
					{
						case EnumDir.N:
							cursor = Cursors.SizeNS;
							break;
						case EnumDir.S:
							cursor = Cursors.SizeNS;
							break;
						case EnumDir.E:
							cursor = Cursors.SizeWE;
							break;
						case EnumDir.W:
							cursor = Cursors.SizeWE;
							break;
						case EnumDir.NE:
							cursor = Cursors.SizeNESW;
							break;
						case EnumDir.SW:
							cursor = Cursors.SizeNESW;
							break;
						case EnumDir.SE:
							cursor = Cursors.SizeNWSE;
							break;
						case EnumDir.NW:
							cursor = Cursors.SizeNWSE;
							break;
						default:
							break;
					}
				}
				else
				{
					cursor = Cursors.Default;
				}
				if (CursorChangedEvent != null)
					CursorChangedEvent(this, new CursorEventArgs(cursor));
			}
		}

		private bool IsCircleHit(MouseEventArgs args)
		{
			// Distance up to and including radius minus tolerance counts as inside. With radius 50
			// and tolerance 4, distances up to 46 grab the centre.
			if (Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y)) <= radius - mouseDeviation)
				return true;
			return false;
		}

		private bool IsRadiusHit(MouseEventArgs args)
		{
			dir = EnumDir.NoDir;
			// Image y grows downward, so positive angles lie below the centre. Directly below
			// gives 90 degrees and S; directly above gives -90 and N. The eight 45-degree sectors
			// cover the whole Atan2 range, so dir always ends as a compass value. Each angle is
			// also written to the console.
			double alfa = Math.Atan2(args.Y - point.Y, args.X-point.X)*(180/Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < 157.5 && alfa >= 112.5) dir = EnumDir.SW;
			else if (alfa < 112.5 && alfa >= 67.5) dir = EnumDir.S;
			else if (alfa < 67.5 && alfa >= 22.5) dir = EnumDir.SE;
			else if (alfa < 22.5 && alfa >= -22.5) dir = EnumDir.E;
			else if (alfa < -22.5 && alfa >= -67.5) dir = EnumDir.NE;
			else if (alfa < -67.5 && alfa >= -112.5) dir = EnumDir.N;
			else if (alfa < -112.5 && alfa >= -157.5) dir = EnumDir.NW;
			else if (alfa < -157.5 || alfa >= 157.5) dir = EnumDir.W;

			// The rim band is open on both sides: with radius 50 and tolerance 4, distances
			// strictly between 46 and 54 hit. dir is set whether or not this returns true.
			if (Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y)) > radius-mouseDeviation && Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y)) < radius+mouseDeviation)
				return true;
			return false;
		}
		/// <summary>
		/// Each of the following tests the pointer against one angle range and the rim band, using
		/// the same angle and distance formulas as IsRadiusHit, and returns true only when both
		/// hold.
		/// </summary>
		private bool IsNRadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < -67.5 && alfa >= -112.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsNERadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < -22.5 && alfa >= -67.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsERadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < 22.5 && alfa >= -22.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsSERadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < 67.5 && alfa >= 22.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsSRadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < 112.5 && alfa >= 67.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsSWRadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < 112.5 && alfa >= 67.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsWRadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < -157.5 || alfa >= 157.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}
		private bool IsNWRadiusHit(MouseEventArgs args)
		{
			bool hit = false;

			double alfa = Math.Atan2(args.Y - point.Y, args.X - point.X) * (180 / Math.PI);
			Console.WriteLine("Alfa " + alfa.ToString("0.0"));
			if (alfa < -112.5 || alfa >= -157.5) hit = true;

			double dist = Math.Sqrt((args.X - point.X) * (args.X - point.X) + (args.Y - point.Y) * (args.Y - point.Y));
			if (dist > radius - mouseDeviation && dist < radius + mouseDeviation)
			{
				if (hit == true)
					return true;
			}
			return false;
		}

		/// <summary>
		/// NoDir is the value dir is reset to before a sector is chosen.
		/// </summary>
		enum EnumDir { NoDir, N, NE, E, SE, S, SW, W, NW };
	}
	/// <summary>
	/// Carries the centre and radius as they were when raised. Point is a struct, so later changes
	/// in the tracker do not alter an args instance already sent.
	/// </summary>
	public class CircleChangedEventArgs : EventArgs
	{
		public Point point;
		public int radius;

		public CircleChangedEventArgs(Point point, int radius)
		{
			this.point = point;
			this.radius = radius;
		}
	}
}
