/*
 * Wraps a ScaledRectMouseTracker so that a rectangle overlay on live video can be moved or resized
 * with the mouse. While the overlay is enabled, the tracker holds the control, deviation
 * threshold, display mode, image origin and rectangle, and the properties forward to it. With no
 * tracker, the getters return null, -1, UNCHANGED, a zero point or the stored rect. Mouse events
 * from a tracker with a matching overlayIndex are raised again with this overlay as sender. A
 * rectangle change that arrives while visible is stored and passed to the drawer's SetRectangle,
 * then DrawOverlays is called before RectChangedEvent fires.
 */
using System.Drawing;
using System.Windows.Forms;
using de.belderio.IMedia.Renderer;

namespace de.belderio.Media.Overlay.LiveOverlay
{
	public class RectLiveOverlay: BaseLiveOverlay
	{
		/// <summary>
		/// Protected, so derived overlays can reach the tracker; Enable creates it and sets it to
		/// null on disable or Release.
		/// </summary>
		protected ScaledRectMouseTracker rectMouseTracker;
	

		public event ScaledMouseTracker.MouseDownEventHandler ScaledMouseDownEvent;
		public event ScaledMouseTracker.MouseMovedEventHandler ScaledMouseMovedEvent;
		public event ScaledRectMouseTracker.RectChangedEventHandler RectChangedEvent;


		/// <summary>
		/// Kept in step by the Rectangle setter and by changes that arrive while visible; it seeds
		/// each new tracker and is the Rectangle value while disabled.
		/// </summary>
		private System.Drawing.Rectangle rect;
		

		public RectLiveOverlay(LiveOverlayDrawer overlayDrawer, Control control, Rectangle rect, VideoDisplayMode displayMode, bool enabled, bool visible, Color color, OverlayPenWidth width, OverlayPenStyle style, int minMouseDeviation): base(overlayDrawer, OverlayType.RECT, displayMode, enabled, visible, color, width, style, minMouseDeviation)
		{			
			this.rect = rect;			
			this.control = control;
			this.displayMode = displayMode;
			// Enable needs control and displayMode assigned first, since the tracker is built from
			// them; ControlSizeChanged then passes the current size to the base class and the
			// tracker.
			Enable();
			ControlSizeChanged();
		}



		public override Control Control 
		{
			get
			{
				if (rectMouseTracker != null)
					return rectMouseTracker.Control;
				else
					return null;
			}
			set 
			{
				this.control = value;
				if (rectMouseTracker != null)
					rectMouseTracker.Control = value;
			}
		}

		public override int MinMouseDeviation 
		{
			get
			{
				if (rectMouseTracker != null)
					return rectMouseTracker.MinMouseDeviation;
				else
					return -1;
			}
			set 
			{
				if (rectMouseTracker != null)
					rectMouseTracker.MinMouseDeviation = value;
			}
		}


	

		private bool enableDrawing = true;



		protected override void Enable()
		{
			if (enabled)
			{
				// enable overlay
				if (rectMouseTracker == null)
				{
					// Built from the stored rect, so re-enabling restores the last known rectangle
					// and the drawer's current image size.
					rectMouseTracker = new ScaledRectMouseTracker(control, overlayDrawer.ImageSize, overlayIndex, rect, displayMode, minMouseDeviation);
					rectMouseTracker.ScaledMouseDownEvent +=new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
					rectMouseTracker.ScaledMouseMovedEvent +=new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
					rectMouseTracker.RectChangedEvent +=new ScaledRectMouseTracker.RectChangedEventHandler(mouseTracker_RectChangedEvent);
					rectMouseTracker.CursorChangedEvent +=new ScaledRectMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
				}
			}
			else
			{
				// disable overlay
				if (rectMouseTracker != null)
				{
					rectMouseTracker.ScaledMouseDownEvent -=new ScaledMouseTracker.MouseDownEventHandler(mouseTracker_ScaledMouseDownEvent);
					rectMouseTracker.ScaledMouseMovedEvent -=new ScaledMouseTracker.MouseMovedEventHandler(mouseTracker_ScaledMouseMovedEvent);
					rectMouseTracker.RectChangedEvent -=new ScaledRectMouseTracker.RectChangedEventHandler(mouseTracker_RectChangedEvent);
					rectMouseTracker.CursorChangedEvent -=new ScaledRectMouseTracker.CursorChangedEventHandler(mouseTracker_CursorChangedEvent);
					
					// Save the tracker's display mode so that the next tracker starts in the same
					// mode.
					displayMode = rectMouseTracker.DisplayMode;
					rectMouseTracker.Release();
					rectMouseTracker = null;
				}
			}
		}

		protected override void Update()
		{
			if (rectMouseTracker != null)
				rectMouseTracker.Update();
		}

		public override void Release()
		{
			// Forcing enabled to false lets Enable unsubscribe and release the tracker before the
			// base class is released.
			enabled = false;
			Enable();	
			
			if (rectMouseTracker != null)
			{
				rectMouseTracker.Release();
				rectMouseTracker = null;
			}
			base.Release();
		}

		public override VideoDisplayMode DisplayMode
		{
			get
			{
				if (rectMouseTracker != null)
					return rectMouseTracker.DisplayMode;
				else
					return VideoDisplayMode.UNCHANGED;
			}
			set
			{
				// Dropped while disabled; displayMode only picks up the tracker's value when the
				// overlay is disabled.
				if (rectMouseTracker != null)
					rectMouseTracker.DisplayMode = value;
			}
		}

		public override System.Drawing.Point ImageOrigin
		{
			get
			{
				if (rectMouseTracker != null)
					return rectMouseTracker.ImageOrigin;
				else
					return new System.Drawing.Point(0,0);
			}
			// Without a tracker, the origin is not stored anywhere and the getter reports (0,0).
			set
			{
				if (rectMouseTracker != null)
					rectMouseTracker.ImageOrigin = value;
			}
		}

		/// <summary>
		/// Color, Style and Width store the value in the base class, then Update refreshes an
		/// existing tracker; while disabled, only the stored value changes.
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
			
			if (rectMouseTracker != null) 
			{				
				rectMouseTracker.ControlSizeChanged();
			}
		}
		




		/// <summary>
		/// Events are passed on only when the sending tracker's overlayIndex matches this
		/// overlay's, with this overlay as sender.
		/// </summary>
		public override void mouseTracker_ScaledMouseMovedEvent(object sender, System.Windows.Forms.MouseEventArgs args)
		{			
			if (sender is ScaledRectMouseTracker)
				if (((ScaledRectMouseTracker)sender).overlayIndex == overlayIndex)
				{
					if (ScaledMouseMovedEvent != null)
					{
						ScaledMouseMovedEvent(this, args);
					}
				}				
		}
		public override void mouseTracker_ScaledMouseDownEvent(object sender, System.Windows.Forms.MouseEventArgs args)
		{			
			if (sender is ScaledRectMouseTracker)
				if (((ScaledRectMouseTracker)sender).overlayIndex == overlayIndex)
				{
					if (ScaledMouseDownEvent != null)
					{
						ScaledMouseDownEvent(this, args);
					}
				}				
		}

		/// <summary>
		/// The getter prefers the tracker's live rectangle; the setter also writes rect, so the
		/// value outlasts a disable and seeds the next tracker.
		/// </summary>
		public System.Drawing.Rectangle Rectangle
		{
			get
			{
				if (rectMouseTracker != null)
					return rectMouseTracker.Rectangle;
				else
					return rect;
			}
			set
			{
				this.rect = value;
				if (rectMouseTracker != null)
					rectMouseTracker.Rectangle = value;
			}
		}




		private void mouseTracker_RectChangedEvent(object sender, RectChangedEventArgs args)
		{
			// The stored rect and the drawer are only updated when visible, a drawer exists and
			// the sender's index matches.
			if (visible)
				if (overlayDrawer != null)
					if (sender is ScaledRectMouseTracker) 
						if (((ScaledRectMouseTracker)sender).overlayIndex == overlayIndex) 
						{
							// set rectangle
							this.rect = args.rect;
							overlayDrawer.SetRectangle(overlayIndex, args.rect);															
							// DrawOverlays follows SetRectangle so that the changed rectangle is
							// drawn.
							overlayDrawer.DrawOverlays();
						}

			// Raised whatever the visibility or index, with the tracker as sender.
			if (RectChangedEvent != null)	
			{
				RectChangedEvent(sender, args);
			}
		}

	}

}
