/*
 * Wraps a ScaledLineMouseTracker so that a line overlay on a bitmap can be dragged with the mouse
 * and redrawn. While the overlay is enabled, the tracker holds the control, display mode, image
 * size, origin, deviation threshold and points, and the properties here forward to it. With no
 * tracker, the getters fall back to null, -1, UNCHANGED or zero values. Tracker mouse events are
 * filtered by overlayIndex and raised again with this overlay as sender. A line change that
 * arrives while visible stores the new end points, hands them to the drawer through SetLine and
 * invalidates the control so it repaints.
 */
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.BitmapOverlay
{
	public class LineBitmapOverlay: BaseBitmapOverlay
	{
		/// <summary>
		/// Created by Enable while enabled and set back to null on disable or Release, so every
		/// forwarding member checks it for null first.
		/// </summary>
		private ScaledLineMouseTracker lineMouseTracker;
	

		public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
		public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;
		public event ScaledLineMouseTracker.LineChangedEventHandler LineChangedEvent;


		/// <summary>
		/// Starting end points for a new tracker; they are updated from line changes that arrive
		/// while visible, so a tracker built again by Enable starts from that line.
		/// </summary>
		private Point point1;
		private Point point2;
		

		public LineBitmapOverlay(BitmapOverlayDrawer overlayDrawer, Control control, Point point1, Point point2, VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation): base(overlayDrawer, OverlayType.LINE, enabled, visible, color, width, style, minMouseDeviation)
		{
			this.point1 = point1;
			this.point2 = point2;
			this.control = control;
			this.displayMode = displayMode;
			// Enable must run after control and displayMode are assigned, because the new tracker
			// is built from them; ControlSizeChanged then passes the size change to the base class
			// and the new tracker.
			Enable();
			ControlSizeChanged();
		}



		public override Control Control 
		{
			get
			{
				// While disabled this returns null, even though the control field still holds the
				// control.
				if (lineMouseTracker != null)
					return lineMouseTracker.Control;
				else
					return null;
			}
			set 
			{
				// Stored even while disabled, so the next tracker that Enable creates is attached
				// to this control.
				this.control = value;
				if (lineMouseTracker != null)
					lineMouseTracker.Control = value;
			}
		}

		public override int MinMouseDeviation 
		{
			get
			{
				// -1 tells callers that no tracker exists, rather than giving a real threshold.
				if (lineMouseTracker != null)
					return lineMouseTracker.MinMouseDeviation;
				else
					return -1;
			}
			set 
			{
				if (lineMouseTracker != null)
					lineMouseTracker.MinMouseDeviation = value;
			}
		}

		public override VideoDisplayMode DisplayMode
		{
			get
			{
				if (lineMouseTracker != null)
					return lineMouseTracker.DisplayMode;
				else
					return VideoDisplayMode.UNCHANGED;
			}
			set
			{
				// Dropped while no tracker exists; the displayMode field only takes the tracker's
				// value when the overlay is disabled.
				if (lineMouseTracker != null)
					lineMouseTracker.DisplayMode = value;
			}
		}

		public override System.Drawing.Size ImageSize
		{
			get
			{
				if (lineMouseTracker != null)
					return lineMouseTracker.ImageSize;
				else
					return new System.Drawing.Size(0,0);
			}
			set
			{
				if (lineMouseTracker != null)
					lineMouseTracker.ImageSize = value;
			}
		}

		public override System.Drawing.Point ImageOrigin
		{
			get
			{
				if (lineMouseTracker != null)
					return lineMouseTracker.ImageOrigin;
				else
					return new System.Drawing.Point(0,0);
			}
			set
			{
				if (lineMouseTracker != null)
					lineMouseTracker.ImageOrigin = value;
			}
		}



		protected override void Enable()
		{
			if (enabled)
			{
				// enable overlay
				if (lineMouseTracker == null)
				{
					// The tracker gets the drawer's current image size and this overlayIndex,
					// which the event handlers later compare with the sender's index.
					lineMouseTracker = new ScaledLineMouseTracker(control, overlayDrawer.ImageSize, overlayIndex, point1, point2, displayMode, minMouseDeviation);
					lineMouseTracker.ScaledMouseDownEvent +=new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
					lineMouseTracker.ScaledMouseMovedEvent +=new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
					lineMouseTracker.LineChangedEvent +=new ScaledLineMouseTracker.LineChangedEventHandler(mouseTracker_LineChangedEvent);
					lineMouseTracker.CursorChangedEvent +=new ScaledLineMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
				}
			}
			else
			{
				// disable overlay
				if (lineMouseTracker != null)
				{
					// Removing with new delegate instances works because delegates compare equal
					// by target and method.
					lineMouseTracker.ScaledMouseDownEvent -=new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
					lineMouseTracker.ScaledMouseMovedEvent -=new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
					lineMouseTracker.LineChangedEvent -=new ScaledLineMouseTracker.LineChangedEventHandler(mouseTracker_LineChangedEvent);
					lineMouseTracker.CursorChangedEvent -=new ScaledLineMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
					
					// Keep the tracker's last display mode so that a later Enable builds the new
					// tracker in the same mode.
					displayMode = lineMouseTracker.DisplayMode;
					lineMouseTracker.Release();
					lineMouseTracker = null;
				}
			}
		}

		protected override void Update()
		{
			if (lineMouseTracker != null)
				lineMouseTracker.Update();
		}

		public override void Release()
		{
			// Clearing enabled makes Enable take the disable branch, which unsubscribes, releases
			// the tracker and sets it to null before the base class is released.
			enabled = false;
			Enable();	
			
			if (lineMouseTracker != null)
			{
				lineMouseTracker.Release();
				lineMouseTracker = null;
			}
			base.Release();
		}


		

		/// <summary>
		/// Color, Style and Width store the value in the base class, then call Update so an
		/// existing tracker refreshes; while disabled, only the stored value changes.
		/// </summary>
		public override Color Color 
		{
			get
			{
				return base.Color;
			}
			set
			{
				// set new value
				base.Color = value;
																
				// update
				Update();
			}
		}
		
		public override OverlayPenStyle Style 
		{
			get
			{
				return base.Style;
			}
			set
			{
				// set new value
				base.Style = value;
																
				// update
				Update();
			}
		}

		public override OverlayPenWidth Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				// set new value
				base.Width = value;
																
				// update
				Update();
			}
		}
		
		
		
		public override void ControlSizeChanged()
		{
			base.ControlSizeChanged();
			
			if (lineMouseTracker != null) 
			{				
				lineMouseTracker.ControlSizeChanged();
			}
		}
		




		public override void mouseTracker_ScaledMouseMovedEvent(object sender, System.Windows.Forms.MouseEventArgs args)
		{			
			// Only events from a tracker with the same overlayIndex are raised again, with this
			// overlay as sender in place of the tracker.
			if (sender is ScaledLineMouseTracker)
				if (((ScaledLineMouseTracker)sender).overlayIndex == overlayIndex)
				{
					if (ScaledMouseMovedEvent != null)
					{
						ScaledMouseMovedEvent(this, args);
					}
				}				
		}
		public override void mouseTracker_ScaledMouseDownEvent(object sender, System.Windows.Forms.MouseEventArgs args)
		{			
			if (sender is ScaledLineMouseTracker)
				if (((ScaledLineMouseTracker)sender).overlayIndex == overlayIndex)
				{
					if (ScaledMouseDownEvent != null)
					{
						ScaledMouseDownEvent(this, args);
					}
				}				
		}

		/// <summary>
		/// Returns null while disabled; a set while disabled is dropped and leaves point1 and
		/// point2 unchanged.
		/// </summary>
		public System.Drawing.Point[] Points
		{
			get
			{
				if (lineMouseTracker != null)
					return lineMouseTracker.Points;
				return null;
			}
			set
			{
				if (lineMouseTracker != null)
					lineMouseTracker.Points = value;
			}
		}
		


		private void mouseTracker_LineChangedEvent(object sender, LineChangedEventArgs args)
		{
			// The stored points and the drawer are only updated when the overlay is visible, a
			// drawer exists and the sender's index matches.
			if (visible)
				if (overlayDrawer != null)
					if (sender is ScaledLineMouseTracker) 
						if (((ScaledLineMouseTracker)sender).overlayIndex == overlayIndex) 
						{
							// set line
							this.point1 = args.p1;
							this.point2 = args.p2;
							overlayDrawer.SetLine(overlayIndex, args.p1, args.p2);
							// Invalidate makes the control repaint so that the new line shows.
							control.Invalidate();
						}

			// Raised whatever the visibility or index, with the tracker as sender rather than this
			// overlay.
			if (LineChangedEvent != null)	
			{
				LineChangedEvent(sender, args);
			}
		}

	}

}
