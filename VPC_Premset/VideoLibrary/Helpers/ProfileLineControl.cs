/*
 * Draws a line in the inverse of a given colour between two endpoints over a host control, and
 * lets the user drag either endpoint with the left mouse button. The control is sized and placed
 * on the bounding rectangle of the two points (aoiRect), so its diagonal is the line. point1 and
 * point2 stay in host client coordinates. Mouse events come from the host control and from the
 * inner picture box, shifted by this control's Location. All of them run through All_MouseDown,
 * All_MouseMove and All_MouseUp, which share the drag flags. When a bitmap is supplied, the region
 * of it under the rectangle is cropped and painted, and each drag step raises LineChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace de.belderio.VideoLibrary.Helpers 
{
	public class ProfileLineControl : UserControl 
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Host control whose client coordinates point1, point2 and aoiRect use; its mouse events
		/// drive dragging and its cursor shows the hover state.
		/// </summary>
		private Control control;
		private Size rectSize;
		/// <summary>
		/// Margin kept from the host's edges when a dragged endpoint is clamped: point1 must stay
		/// below width-1 and height-1, point2 above 1.
		/// </summary>
		private Size minRectSize=new Size(1, 1);
		/// <summary>
		/// Stored inverted from the constructor colour, e.g. (200,30,0) becomes (55,225,255).
		/// </summary>
		private Color color;

		private Point point1;
		private Point point2;

		/// <summary>
		/// Half-width of the square grab zone around each endpoint; the tests use strict
		/// inequalities, so a point counts only within 3 pixels on both axes.
		/// </summary>
		int mouseDeviation = 4;
		private bool isDrag;

		/// <summary>
		/// Set on mouse down when the press falls in that endpoint's grab zone, and cleared on
		/// mouse up; both are set when the endpoints lie in each other's zone, and then one drag
		/// moves both.
		/// </summary>
		private bool changeP1;
		private bool changeP2;

		private Point oldMovePoint;
		/// <summary>
		/// Bounding rectangle of the two endpoints, at least 2x2 after a drag; it is also this
		/// control's Location and ClientSize.
		/// </summary>
		private Rectangle aoiRect;

		/// <summary>
		/// Hover flag read through Hit; true while the cursor, with no drag in progress, rests over
		/// either endpoint.
		/// </summary>
		private bool lineEndHit;
		Bitmap bitmap;
		// Declare the event.
		public event ProfileLineEventHandler LineChanged; 


		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
				| (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom);
			this.panel1.Controls.Add(this.pictureBox);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(150, 150);
			this.panel1.TabIndex = 1;
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(150, 150);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown); 
			this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove); 
			this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint); 
			this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_MouseUp); 
			// 
			// ProfileLineControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.panel1);
			this.Name = "ProfileLineControl";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LineTrackerControl_Paint); 
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		// Define the event publishing method.
		void OnLineChanged(object sender, ProfileLineEventArgs args)  
		{
			if( LineChanged!=null )  
				LineChanged( sender, args );
		}

		/// <summary>
		/// Keeps the new bitmap and repaints at once through a temporary Graphics, without waiting
		/// for a Paint event.
		/// </summary>
		public void BitmapChangedEvent(object sender, BitmapChangedEventArgs args)
		{
			this.bitmap=args.bitmap;
			Graphics gr = this.CreateGraphics();
			RescaleImage( gr );
			gr.Dispose();
		}

		/// <summary>
		/// Places the line along the rectangle's diagonal, with point1 at its top-left corner and
		/// point2 at its bottom-right.
		/// </summary>
		public ProfileLineControl(Control control, Rectangle rect, Color color) 
		{
			this.control		= control;
			this.color			= Color.FromArgb(255-color.R, 255-color.G, 255-color.B);
			this.rectSize		= new Size(rect.Width, rect.Height);
			this.point1			= new Point(rect.X, rect.Y);
			this.rectSize		= new Size(rect.Width, rect.Height);
			this.point2.X		= point1.X+rectSize.Width;
			this.point2.Y		= point1.Y+rectSize.Height;
			this.aoiRect		= rect;
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set after InitializeComponent, so the panel, created at 150x150 and anchored on all
			// sides, stretches with this new size.
			this.Location=point1;
			this.Size=rectSize;

			// set the mouse events
			control.MouseUp		+=new MouseEventHandler(this.All_MouseUp);
			control.MouseMove	+=new MouseEventHandler(this.All_MouseMove);
			control.MouseDown	+=new MouseEventHandler(this.All_MouseDown);

		}

		/// <summary>
		/// Takes the endpoints as given, in any order; aoiRect is their bounding box, e.g. (50,10)
		/// and (10,40) give X 10, Y 10, width 40 and height 30.
		/// </summary>
		public ProfileLineControl(Control control, Point p1, Point p2, Color color) 
		{
			this.control		= control;
			this.color			= Color.FromArgb(255-color.R, 255-color.G, 255-color.B);
			this.rectSize		= new Size( Math.Abs(p2.X-p1.X), Math.Abs(p2.Y-p1.Y));
			this.point1			= p1;
			this.point2			= p2;
			this.aoiRect		= new Rectangle( Math.Min(p2.X, p1.X),  Math.Min(p2.Y, p1.Y), rectSize.Width, rectSize.Height);
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Location=aoiRect.Location;
			this.Size=rectSize;

			// set the mouse events
			control.MouseUp		+=new MouseEventHandler(this.All_MouseUp);
			control.MouseMove	+=new MouseEventHandler(this.All_MouseMove);
			control.MouseDown	+=new MouseEventHandler(this.All_MouseDown);

		}

		private void LineTrackerControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseDown(sender, ev);	
		}

		private void LineTrackerControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseMove(sender, ev);	
		}
		private void LineTrackerControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseUp(sender, ev);	
		}
		/// <summary>
		/// Picture box coordinates are local to this control, so adding Location turns them into
		/// host coordinates before the shared handler runs.
		/// </summary>
		private void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseDown(sender, ev);	
		}

		private void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseMove(sender, ev);	
		}
		private void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point p		= new Point(e.X, e.Y);
			Point loc	= this.Location;
			MouseEventArgs ev = new MouseEventArgs( e.Button,  e.Clicks,  e.X+loc.X,  e.Y+loc.Y,  e.Delta);
			All_MouseUp(sender, ev);	
		}

		private void All_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Ends any drag and releases both endpoints, whatever button is released.
			isDrag		= false;
			changeP1	= changeP2 = false; 
			control.Cursor	= System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// Only the left button starts a drag; the endpoint hit tests run for any button, but the
		/// move handler uses them only while isDrag is set.
		/// </summary>
		private void All_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button==System.Windows.Forms.MouseButtons.Left)
			{
				isDrag	= true;
			
			}
			Point mousePoint	= new Point(e.X, e.Y);
			if( mousePoint.X < (point1.X+mouseDeviation) && mousePoint.X > (point1.X-mouseDeviation)
				&& mousePoint.Y < (point1.Y+mouseDeviation) && mousePoint.Y > (point1.Y-mouseDeviation))
				changeP1=true;

			if( mousePoint.X < (point2.X+mouseDeviation) && mousePoint.X > (point2.X-mouseDeviation)
				&& mousePoint.Y < (point2.Y+mouseDeviation) && mousePoint.Y > (point2.Y-mouseDeviation))
				changeP2=true;
		}

		private void All_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( isDrag )
			{
				Rectangle clientRect	= control.ClientRectangle;

				Point currMousePoint	= new Point(e.X, e.Y);
				Point oldP1				= this.point1;
				Point oldP2				= this.point2;
				if( changeP1 )
				{
					// Each axis of point1 follows the mouse only while the mouse is strictly
					// inside the host's client area and below width-1 or height-1; otherwise that
					// coordinate keeps its old value.
					if( currMousePoint.X>clientRect.X && currMousePoint.X<(clientRect.X+clientRect.Width) 
						&& currMousePoint.X<(clientRect.Width-minRectSize.Width) )
						point1.X=currMousePoint.X;

					if( currMousePoint.Y>clientRect.Y && currMousePoint.Y<(clientRect.Y+clientRect.Height) 
						&& currMousePoint.Y<(clientRect.Height-minRectSize.Height) )
						point1.Y=currMousePoint.Y;
				}
				if( changeP2 )
				{
					if( currMousePoint.X>clientRect.X && currMousePoint.X<(clientRect.X+clientRect.Width) 
						&& currMousePoint.X>minRectSize.Width && currMousePoint.X>minRectSize.Width)
						point2.X=currMousePoint.X;

					if( currMousePoint.Y>clientRect.Y && currMousePoint.Y<(clientRect.Y+clientRect.Height) 
						&& currMousePoint.Y>minRectSize.Height && currMousePoint.Y>minRectSize.Height)
						point2.Y=currMousePoint.Y;
				}

				int rectWidth	= Math.Abs(point2.X-point1.X);
				int rectHeight	= Math.Abs(point2.Y-point1.Y);

				// Keeps the control at least 2x2, so it stays visible when the endpoints share a
				// row or column.
				if(rectWidth<2)
					rectWidth=2;
				if(rectHeight<2)
					rectHeight=2;	
				aoiRect.X		= Math.Min(point1.X,point2.X);
				aoiRect.Y		= Math.Min(point1.Y,point2.Y);
				aoiRect.Size	= new Size( rectWidth, rectHeight);

				// Moves and resizes this control to the new bounding box; LineChanged then fires
				// with the old and new endpoints on every move during a drag, even when no
				// endpoint moved.
				this.Location	= aoiRect.Location;
				this.ClientSize	= new Size(rectWidth, rectHeight);
				
				// fire event
				OnLineChanged(this, new ProfileLineEventArgs(this,oldP1, oldP2, point1, point2));
			}
			else
			{
				// Locals shadow the fields, so hovering only changes the cursor and Hit and never
				// arms an endpoint for dragging.
				bool changeP1	= false;
				bool changeP2	= false;
				Point mousePoint	= new Point(e.X, e.Y);
				if( mousePoint.X < (point1.X+mouseDeviation) && mousePoint.X > (point1.X-mouseDeviation)
					&& mousePoint.Y < (point1.Y+mouseDeviation) && mousePoint.Y > (point1.Y-mouseDeviation))
					changeP1=true;
				if( mousePoint.X < (point2.X+mouseDeviation) && mousePoint.X > (point2.X-mouseDeviation)
					&& mousePoint.Y < (point2.Y+mouseDeviation) && mousePoint.Y > (point2.Y-mouseDeviation))
					changeP2=true;

				if(changeP1)
				{
					control.Cursor	= System.Windows.Forms.Cursors.SizeAll;
					lineEndHit		= true;
				}
				if(changeP2)
				{
					control.Cursor	= System.Windows.Forms.Cursors.SizeAll;
					lineEndHit		= true;
				}
				if(!changeP1 && !changeP2)
				{
					lineEndHit		= false;
					control.Cursor	= System.Windows.Forms.Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Gets or sets the rect.
		/// </summary>
		public Rectangle Rect
		{
			get
			{
				return aoiRect;
			}
			set
			{
				// Only point1 shifts, by the offset of the new location; point2 and the control's
				// position stay as they are until AdjustRectPos rebuilds them from aoiRect.
				int diffx	= value.X-aoiRect.X;
				int diffy	= value.Y-aoiRect.Y;
				point1.X	+= diffx;
				point1.Y	+= diffy;
				aoiRect		= value;
			}
		}

		public bool Hit
		{
			get
			{
				return lineEndHit;
			}
		}
		
		private void LineTrackerControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			RescaleImage(e.Graphics);
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		public void RescaleImage( Graphics gr )
		{
			SolidBrush sbrush	= new SolidBrush(System.Drawing.Color.Black);
			sbrush.Color		= color;
			Pen pen				= new Pen(sbrush);
			pen.Width			= 2.0f;
			// Paints the cropped bitmap region onto the picture box before the line is drawn.
			DrawImage();
			
			// Endpoints that rise together, e.g. (10,10) to (50,40), use the top-left to
			// bottom-right diagonal; otherwise, e.g. (10,40) to (50,10), the other diagonal is
			// used.
			if((point1.X<=point2.X && point1.Y<=point2.Y) || (point1.X>point2.X && point1.Y>point2.Y) )
			{
				gr.DrawLine( pen, 
					this.ClientRectangle.X, 
					this.ClientRectangle.Y, 
					this.ClientRectangle.X+this.ClientRectangle.Width, 
					this.ClientRectangle.Y+this.ClientRectangle.Height );
			}
			else
			{
				gr.DrawLine( pen, 
					this.ClientRectangle.X+this.ClientRectangle.Width, 
					this.ClientRectangle.Y, 
					this.ClientRectangle.X, 
					this.ClientRectangle.Y+this.ClientRectangle.Height );
				
			}
		}

		private void DrawImage()
		{
			if(bitmap==null)
				return;

			Size bmpSize	= bitmap.Size;
			Size pboxSize	= control.ClientSize;

			if(pboxSize.Width==0 || pboxSize.Height==0)
				return;

			PixelFormat bitmapPixelFormat = bitmap.PixelFormat;

			// Ratio of host client size to bitmap size; dividing host coordinates by it gives
			// bitmap pixels, e.g. a 320x240 host over a 640x480 bitmap gives 0.5, so point1
			// (10,20) maps to pixel (20,40).
			double sizeXRatio		= (double)pboxSize.Width/(double)bmpSize.Width;
			double sizeYRatio		= (double)pboxSize.Height/(double)bmpSize.Height;

			Point toDrawPoint		= new Point( (int)Math.Round((double)(point1.X+pictureBox.Location.X)/sizeXRatio),(int) Math.Round((double)(point1.Y+pictureBox.Location.Y)/sizeYRatio));
			if(toDrawPoint.X<0)	toDrawPoint.X	= 0;
			if(toDrawPoint.Y<0) toDrawPoint.Y	= 0;

			// Size comes from point2 minus point1, so when point2 lies left of or above point1 it
			// is negative and the check below skips drawing.
			Size toDrawSize			= new Size( (int)Math.Round((double)(point2.X-point1.X-pictureBox.Location.X*2)/sizeXRatio), (int)Math.Round((double)(point2.Y-point1.Y-pictureBox.Location.Y*2)/sizeYRatio));

			if(toDrawSize.Width<=0 || toDrawSize.Height<=0)
				return;

			// Skips drawing when the crop would run past the bitmap, since Clone needs a rectangle
			// inside it.
			if( toDrawPoint.X+toDrawSize.Width>bitmap.Width 
				|| toDrawPoint.Y+toDrawSize.Height>bitmap.Height )
				return;

			// The cropped region is drawn at pixel size at the picture box origin; then both the
			// copy and the Graphics are released.
			Bitmap cropedBmp	= bitmap.Clone( new Rectangle(toDrawPoint,toDrawSize), bitmapPixelFormat);

			Graphics gr			= pictureBox.CreateGraphics();
			gr.DrawImage(cropedBmp, new Point(0,0) );

			gr.Dispose();
			cropedBmp.Dispose();
		}
		/// <summary>
		/// Rebuilds the endpoints from aoiRect, with point1 at its top-left and point2 at its
		/// bottom-right, then moves, resizes and redraws; any reversed orientation of the line is
		/// lost.
		/// </summary>
		public void AdjustRectPos()
		{
			point1			= new Point(aoiRect.X,aoiRect.Y);
			point2.X		= point1.X+aoiRect.Width;
			point2.Y		= point1.Y+aoiRect.Height;

			Location=point1;
			this.ClientSize	= new Size(aoiRect.Width, aoiRect.Height);

			Graphics gr = this.CreateGraphics();
			RescaleImage( gr );
			gr.Dispose();

		}
	}

}
