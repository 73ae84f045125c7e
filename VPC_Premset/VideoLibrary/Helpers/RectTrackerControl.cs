/*
 * Shows a movable, resizable rectangle on top of a host control, with the matching crop of a
 * bitmap inside it. Mouse events from this control, its inner picture box and the host all end up
 * in All_MouseDown, All_MouseMove and All_MouseUp. Events from the first two are shifted by this
 * control's Location, so the hit tests work in host client coordinates. A press records which
 * edges or the interior are grabbed, moves during a left-button drag reshape the control and raise
 * RectChanged, and a release clears the drag state. Painting draws a border in the inverted
 * colour, then copies the bitmap region under the rectangle, scaled by host size over bitmap size,
 * into the picture box.
 */
namespace de.belderio.VideoLibrary.Helpers
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

    public class RectTrackerControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Panel inset 3 px from each side and anchored to all four edges, so it grows and shrinks
        /// with the control.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Docked to fill panel1, so its Location stays at (0,0) and the offsets DrawImage adds
        /// from it are zero.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the window handle.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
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
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.pictureBox);
			this.panel1.Location = new System.Drawing.Point(3, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(144, 144);
			this.panel1.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox1";
			this.pictureBox.Size = new System.Drawing.Size(144, 144);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_MouseDown);
			this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_MouseMove);
			this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_MouseUp);
			// 
			// RectTrackerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.panel1);
			this.ForeColor = System.Drawing.Color.Red;
			this.Name = "RectTrackerControl";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RectTrackerControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RectTrackerControl_MouseMove);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.RectTrackerControl_Paint);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RectTrackerControl_MouseUp);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

        }

		/// <summary>
		/// Handlers are added and removed without a lock: each accessor retries until no other
		/// thread has replaced rectChanged between the read and the exchange.
		/// </summary>
		public event RectTrackerEventHandler RectChanged
		{
			add
			{
				// Snapshot of the current list; Combine returns a new delegate and leaves this one
				// untouched.
				RectTrackerEventHandler tmp = rectChanged;
				RectTrackerEventHandler newValue;
				do
				{
					newValue = tmp;
					RectTrackerEventHandler combination = (RectTrackerEventHandler)Delegate.Combine(newValue, value);
					// CompareExchange stores the combination only if the field still holds
					// newValue and returns what it found, so a mismatch means another thread
					// changed the list and the loop repeats with that value.
					tmp = Interlocked.CompareExchange(ref rectChanged, combination, newValue);
				} while(tmp != newValue);
			}
			remove
			{
				RectTrackerEventHandler tmp = rectChanged;
				RectTrackerEventHandler newValue;
				do
				{
					newValue = tmp;
					RectTrackerEventHandler combination = (RectTrackerEventHandler)Delegate.Remove(newValue, value);
					tmp = Interlocked.CompareExchange(ref rectChanged, combination, newValue);
				} while (tmp != newValue);
			}
		}
		
		/// <summary>
		/// Raises RectChanged only when at least one handler is subscribed; All_MouseMove calls it
		/// on every move during a drag.
		/// </summary>
		private void OnRectChanged(object sender, RectTrackerEventArgs args) 
		{
			if(rectChanged != null)
			{
				rectChanged(sender, args);
			}
		}
		
        // ---------------------------------------------
        // This method reacts on the BitmapChange event 
        // after the frame was grabbed
        // ---------------------------------------------
		public void BitmapChangedEvent(object sender, BitmapChangedEventArgs args)
		{
			// The new frame is kept for every later paint, not just this redraw.
			bitmap = args.bitmap;

			// Redraws at once through a temporary Graphics instead of waiting for a paint message,
			// and disposes it right after.
			Graphics gr       = this.CreateGraphics();
			this.RescaleImage(gr);
			gr.Dispose();
		}
        #endregion

        /// <summary>
        /// Set twice in the constructor from the initial rectangle and used only there to size the
        /// control.
        /// </summary>
        private System.Drawing.Size rectSize;
        /// <summary>
        /// Border colour, stored already inverted by the constructor.
        /// </summary>
        private System.Drawing.Color color;

        /// <summary>
        /// Lower limit used in the drag bounds checks against the host's client size.
        /// </summary>
        private Size   minRectSize   = new Size(1, 1);
        /// <summary>
        /// Corners of the rectangle in host client coordinates; endPoint is exclusive, so width is
        /// endPoint.X minus startPoint.X.
        /// </summary>
        private Point  startPoint, endPoint;
        private bool   isDrag   = false;

        /// <summary>
        /// Set by a press near the left, top, right or bottom edge; several can be true at once for
        /// a corner grab, and only All_MouseUp clears them.
        /// </summary>
        private bool changeXStart, changeYStart, changeXEnd, changeYEnd;
        private bool moveRect;

        /// <summary>
        /// True after a hover over an edge band, read through Hit.
        /// </summary>
        private bool aoiHit   = false;
        /// <summary>
        /// Last pointer position applied to a move, so each step shifts by the delta since the last
        /// accepted position.
        /// </summary>
        private Point oldMovePoint;
        /// <summary>
        /// Same rectangle as startPoint and endPoint, exposed through Rect and passed as the new
        /// value in RectChanged.
        /// </summary>
        private Rectangle aoiRect;
        /// <summary>
        /// Half-width in pixels of the band around each edge that counts as grabbing that edge.
        /// </summary>
        private int mouseDeviation = 4;

        private System.Windows.Forms.Control control;
        private System.Drawing.Bitmap  bitmap;
        private RectTrackerEventHandler rectChanged;


		/// <summary>
		/// The host must be non-null: its mouse events are subscribed here, and its client
		/// rectangle bounds every drag.
		/// </summary>
		public RectTrackerControl(System.Windows.Forms.Control control, System.Drawing.Rectangle rect, System.Drawing.Color color)
        {
            this.control   = control;
			// Inverts each channel with full alpha; red (255,0,0) becomes (0,255,255).
			this.color     = Color.FromArgb(255-color.R,255-color.G,255-color.B);
      		this.rectSize  = new System.Drawing.Size(rect.Width, rect.Height);

            startPoint     = new Point(rect.X, rect.Y);
			rectSize  = new System.Drawing.Size(rect.Width, rect.Height);
			// For rect (10,20,100,50) this gives startPoint (10,20) and endPoint (110,70).
			endPoint.X     = startPoint.X + rectSize.Width;
			endPoint.Y     = startPoint.Y + rectSize.Height;
            aoiRect        = rect;
 
            InitializeComponent();

			// Runs after InitializeComponent, so the control starts exactly over the given
			// rectangle.
			this.Location = startPoint;
            this.Size = rectSize;

			// Host events arrive already in host coordinates and keep a drag going when the
			// pointer leaves the tracker.
			control.MouseUp   += new MouseEventHandler(All_MouseUp);   
			control.MouseMove += new MouseEventHandler(All_MouseMove); 
			control.MouseDown += new MouseEventHandler(All_MouseDown); 
		}

        /// <summary>
        /// Converts coordinates local to this control into host coordinates by adding Location; a
        /// click at (5,5) on a tracker at (10,20) becomes (15,25).
        /// </summary>
        private void RectTrackerControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                                            e.Clicks,
                                            e.X+controlPos.X,
                                            e.Y+controlPos.Y,
                                            e.Delta);
            All_MouseDown(sender, newE);
        }


        private void RectTrackerControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                e.Clicks,
                e.X+controlPos.X,
                e.Y+controlPos.Y,
                e.Delta);
            All_MouseMove(sender, newE);
        }
        
        private void RectTrackerControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                e.Clicks,
                e.X+controlPos.X,
                e.Y+controlPos.Y,
                e.Delta);
            All_MouseUp(sender, newE);
        }

        /// <summary>
        /// Same conversion for events on the picture box. It adds this control's Location only, not
        /// the panel's 3 px offset inside it.
        /// </summary>
        private void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                e.Clicks,
                e.X+controlPos.X,
                e.Y+controlPos.Y,
                e.Delta);
            All_MouseDown(sender, newE);
        }


        private void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                e.Clicks,
                e.X+controlPos.X,
                e.Y+controlPos.Y,
                e.Delta);
            All_MouseMove(sender, newE);
        }
        
        private void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePos        = new Point(e.X, e.Y);
            Point controlPos      = this.Location;
            MouseEventArgs newE   = new MouseEventArgs(e.Button,
                e.Clicks,
                e.X+controlPos.X,
                e.Y+controlPos.Y,
                e.Delta);
            All_MouseUp(sender, newE);
        }

        /// <summary>
        /// Ends any drag and edge grab and restores the host's default cursor; the flags are never
        /// cleared anywhere else.
        /// </summary>
        private void All_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isDrag = false;
            changeXStart = changeYStart = changeXEnd = changeYEnd = moveRect = false;
            control.Cursor   = System.Windows.Forms.Cursors.Default;
        }


        /// <summary>
        /// Any button sets the grab flags below, but only the left button starts a drag, so the
        /// flags only act on moves after a left press.
        /// </summary>
        private void All_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
                this.isDrag = true;

            Point point = new Point(e.X, e.Y);
			// With start (10,20), end (110,70) and deviation 4, a press at x 7 to 13 and y 17 to
			// 73 grabs the left edge; (12,22) also grabs the top edge, giving a corner.
			if(    (point.X <  (startPoint.X + mouseDeviation))
				&& (point.X >  (startPoint.X - mouseDeviation))
                && (point.Y >  (startPoint.Y - mouseDeviation))
                && (point.Y <  (endPoint.Y   + mouseDeviation)) ) changeXStart = true;
                
            if(    (point.Y <  (startPoint.Y + mouseDeviation))
				&& (point.Y >  (startPoint.Y - mouseDeviation)) 
                && (point.X >  (startPoint.X - mouseDeviation))
                && (point.X <  (endPoint.X   + mouseDeviation)) ) changeYStart = true;

            if(    (point.X <  (endPoint.X + mouseDeviation))
                && (point.X >  (endPoint.X - mouseDeviation)) 
                && (point.Y >  (startPoint.Y - mouseDeviation))
                && (point.Y <  (endPoint.Y   + mouseDeviation)) ) changeXEnd = true;

            if(    (point.Y <  (endPoint.Y + mouseDeviation))
                && (point.Y >  (endPoint.Y - mouseDeviation)) 
                && (point.X >  (startPoint.X - mouseDeviation))
                && (point.X <  (endPoint.X   + mouseDeviation)) ) changeYEnd = true;
            
            // Interior grab needs at least 4 px clearance from every edge, x 14 to 106 and y 24 to
            // 66 in the example, so it cannot overlap an edge grab.
            if(    (point.X >= (startPoint.X + mouseDeviation))
                && (point.X <= (endPoint.X - mouseDeviation)) 
                && (point.Y >= (startPoint.Y + mouseDeviation))
                && (point.Y <= (endPoint.Y  - mouseDeviation)) ) 
            {
                moveRect = true;
                oldMovePoint = point;
            }

        }

		private void All_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.isDrag)
			{
				Rectangle clientRect = control.ClientRectangle;
				Point     point      = new Point(e.X, e.Y);

				if(changeXStart)
				{
                    // A new left edge is accepted only strictly inside the host and at least 5 px
                    // left of endPoint.X; any other position is ignored, not clamped.
                    if(    (point.X > clientRect.X)
                        && (point.X < (clientRect.X + clientRect.Width))
                        && (point.X < (clientRect.Width - minRectSize.Width))
                        && (point.X <= endPoint.X - 5))
                        startPoint.X = point.X;
                }

				if(changeXEnd)
				{
                    // Mirror rule for the right edge: inside the host and at least 5 px right of
                    // startPoint.X.
                    if(    (point.X > clientRect.X)
                        && (point.X < (clientRect.X + clientRect.Width))
                        && (point.X > minRectSize.Width)
                        && (point.X >= startPoint.X + 5))
					    endPoint.X = point.X;
				}

				if(changeYStart)
				{
                    if(    (point.Y > clientRect.Y)
                        && (point.Y < (clientRect.Y + clientRect.Height))
                        && (point.Y < (clientRect.Height -  minRectSize.Height)) 
                        && (point.Y <= endPoint.Y - 5))
                    startPoint.Y = point.Y;
				}

				if(changeYEnd)
				{
                    if(    (point.Y > clientRect.Y)
                        && (point.Y < (clientRect.Y + clientRect.Height))
                        && (point.Y > (startPoint.Y +  minRectSize.Height)) 
                        && (point.Y >= startPoint.Y + 5))
                    endPoint.Y = point.Y;
				}

                // A move applies only if the shifted rectangle stays strictly inside the host's
                // client area; otherwise it is skipped whole.
                if(    moveRect 
                    && (startPoint.X + (point.X - oldMovePoint.X) > clientRect.Left)
                    && (endPoint.X   + (point.X - oldMovePoint.X) < clientRect.Right) 
                    && (startPoint.Y + (point.Y - oldMovePoint.Y) > clientRect.Top)
                    && (endPoint.Y   + (point.Y - oldMovePoint.Y) < clientRect.Bottom) )
                {
                    startPoint.X  += point.X - oldMovePoint.X;
                    endPoint.X    += point.X - oldMovePoint.X;
                    startPoint.Y  += point.Y - oldMovePoint.Y;
                    endPoint.Y    += point.Y - oldMovePoint.Y;
                    // Only updated when a move applies, so after a blocked step the next delta is
                    // measured from the last applied position.
                    oldMovePoint = point;
                }

                int rectWidth = endPoint.X-startPoint.X;
                int rectHeight = endPoint.Y - startPoint.Y;

                // Keeps the previous rectangle for the event arguments before aoiRect is rebuilt
                // from the corners.
                Rectangle oldAOIRect = aoiRect;
                this.aoiRect.X = startPoint.X;
                this.aoiRect.Y = startPoint.Y;
                this.aoiRect.Size = new Size(rectWidth, rectHeight);

				this.Location = startPoint;
                this.ClientSize = new Size(rectWidth, rectHeight);

                // Raised on every move while dragging, even when no bounds check let a corner
                // change.
                OnRectChanged(this, new RectTrackerEventArgs(this, oldAOIRect, this.aoiRect));
            }
            else
			{
                // Hover tests use the same bands as All_MouseDown: NW is the left edge, NE the
                // top, SE the right and SW the bottom.
                bool AOIHitNW = false;
                bool AOIHitNE = false;
                bool AOIHitSW = false;
                bool AOIHitSE = false;
                bool AOIHitRect = false;
                Point point = new Point(e.X, e.Y);
                
				if(    (point.X <  (startPoint.X + mouseDeviation))
					&& (point.X >  (startPoint.X - mouseDeviation))
					&& (point.Y >  (startPoint.Y - mouseDeviation))
					&& (point.Y <  (endPoint.Y   + mouseDeviation)) )
					{
						AOIHitNW = true;
					}
                
				if(    (point.Y <  (startPoint.Y + mouseDeviation))
					&& (point.Y >  (startPoint.Y - mouseDeviation)) 
					&& (point.X >  (startPoint.X - mouseDeviation))
					&& (point.X <  (endPoint.X   + mouseDeviation)) )
					{
							AOIHitNE = true;
					}

				if(    (point.X <  (endPoint.X + mouseDeviation))
					&& (point.X >  (endPoint.X - mouseDeviation)) 
					&& (point.Y >  (startPoint.Y - mouseDeviation))
					&& (point.Y <  (endPoint.Y   + mouseDeviation)) )
					{
						AOIHitSE = true;
					}

				if(    (point.Y <  (endPoint.Y + mouseDeviation))
					&& (point.Y >  (endPoint.Y - mouseDeviation)) 
					&& (point.X >  (startPoint.X - mouseDeviation))
					&& (point.X <  (endPoint.X   + mouseDeviation)) )
					{
						AOIHitSW = true;
					}

				if(    (point.X >= (startPoint.X + mouseDeviation))
					&& (point.X <= (endPoint.X   - mouseDeviation)) 
					&& (point.Y >= (startPoint.Y + mouseDeviation))
					&& (point.Y <= (endPoint.Y   - mouseDeviation)) )
					{
						AOIHitRect = true;
					}

                // Corner pairs are checked first, so a point in two bands gets a diagonal cursor
                // instead of a single-axis one.
                if(    (AOIHitNW)
                    && (AOIHitNE) )
                {
   					control.Cursor   = System.Windows.Forms.Cursors.SizeNWSE;
                    aoiHit = true;
					return;
                }

                if(    (AOIHitNW)
                    && (AOIHitSW) )
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeNESW;
                    aoiHit = true;
					return;
                }

                if(    (AOIHitSE)
                    && (AOIHitNE) )
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeNESW;
                    aoiHit = true;
					return;
                }

                if(    (AOIHitSE)
                    && (AOIHitSW) )
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeNWSE;
                    aoiHit = true;
					return;
                }

                // A single left or right edge gives a horizontal resize cursor, a single top or
                // bottom edge a vertical one.
                if(AOIHitNW)
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeWE;
                    aoiHit = true;
					return;
                }

                if(AOIHitSE)
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeWE;
                    aoiHit = true;
					return;
                }

                if(AOIHitNE)
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeNS;
                    aoiHit = true;
					return;
                }

                if(AOIHitSW)
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeNS;
                    aoiHit = true;
					return;
                }

                // The interior shows the move cursor and returns without changing aoiHit.
                if(AOIHitRect)
                {
					control.Cursor   = System.Windows.Forms.Cursors.SizeAll;
					return;
                }

                // Reached only off every band and the interior; the host cursor is left as it was.
                aoiHit = false;
            }
		}

        /// <summary>
        /// Setting Rect replaces aoiRect but does not move or redraw the control; AdjustRectPos
        /// rebuilds the corners and position from it.
        /// </summary>
        public Rectangle Rect
        {
            set
            { 
                // startPoint moves by the change in position: from X 10 to 15 and Y 20 to 18 it
                // shifts by (+5,-2), and endPoint stays where it was.
                int xDiff = value.X - aoiRect.X;
                int yDiff = value.Y - aoiRect.Y;
                startPoint.X += xDiff;
                startPoint.Y += yDiff;
                aoiRect = value; 
            }

            get
            {
                return aoiRect;
            }
        }

        /// <summary>
        /// True after the last hover without a drag was over an edge band.
        /// </summary>
        public bool Hit
        {
            get
            {
                return aoiHit;
            }
        }
        
        /// <summary>
        /// Every paint of this control redraws both the border and the bitmap crop.
        /// </summary>
        private void RectTrackerControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
			RescaleImage(e.Graphics);
		}


        
        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

        /// <summary>
        /// Public so callers with their own Graphics can trigger the same redraw as a paint.
        /// </summary>
        public void RescaleImage(System.Drawing.Graphics gr)
        {
            SolidBrush brush = new SolidBrush(Color.Black);
            brush.Color = color;
            System.Drawing.Pen pen = new System.Drawing.Pen(brush);
            // The 4 px pen is centred on the client rectangle's outline, so part of the line falls
            // outside the visible area.
            pen.Width = 4;
            gr.DrawRectangle(pen, this.ClientRectangle);

			DrawImage();
		}

		private void DrawImage()
		{
			// Nothing is drawn until a bitmap arrives, and a zero host size returns early to avoid
			// dividing by zero in the ratios.
			if (bitmap == null)
				return;

			Size bitmapSize = bitmap.Size;
			Size panelSize  = control.ClientSize;
			if(    (panelSize.Width == 0)
				|| (panelSize.Height == 0) ) return;

			System.Drawing.Imaging.PixelFormat format = bitmap.PixelFormat;
			// Host pixels per bitmap pixel: a 640 x 480 host over a 1280 x 960 bitmap gives 0.5 on
			// both axes.
			double  xRatio    = (double) panelSize.Width  / (double) bitmapSize.Width;
			double  yRatio    = (double) panelSize.Height / (double) bitmapSize.Height;

			// Dividing by the ratio maps host coordinates to bitmap pixels; with ratio 0.5, start
			// (10,20) becomes (20,40).
			Point rectStart = new Point((int)Math.Round((startPoint.X + pictureBox.Location.X) / xRatio),
								        (int)Math.Round((startPoint.Y + pictureBox.Location.Y) / yRatio));
			// Negative starts are clamped to 0 so Clone gets a valid origin.
			if(rectStart.X < 0)
                rectStart.X = 0;

			if(rectStart.Y < 0)
                rectStart.Y = 0;

			// Width 100 at ratio 0.5 gives a 200 px crop; rounding to 0 returns early because
			// Clone needs a non-empty area.
			Size rectSize = new Size((int)Math.Round((endPoint.X - startPoint.X - 2*pictureBox.Location.X) / xRatio), 
								     (int)Math.Round((endPoint.Y - startPoint.Y - 2*pictureBox.Location.Y) / yRatio));

			if(    (rectSize.Width == 0) 
				|| (rectSize.Height == 0) ) return;

			// A crop reaching past the bitmap's right or bottom edge is skipped, not trimmed.
			if(    ((rectStart.X + rectSize.Width) > bitmap.Width) 
				|| ((rectStart.Y + rectSize.Height) > bitmap.Height )) return;

			// Copies the crop with the source pixel format; the copy is disposed after drawing.
			Bitmap panelBitmap = bitmap.Clone(new Rectangle(rectStart, rectSize), format);

			Graphics gr       = pictureBox.CreateGraphics();
			// The crop is drawn at its own pixel size from the picture box's top-left corner, so
			// the picture box clips anything larger.
			gr.DrawImage(panelBitmap, new Point(0,0));
			gr.Dispose();
			panelBitmap.Dispose();
		}

        /// <summary>
        /// Rebuilds startPoint and endPoint from aoiRect, then moves and resizes the control to
        /// match.
        /// </summary>
        public void AdjustRectPos()
        {
			startPoint    = new Point(aoiRect.X, aoiRect.Y);
			endPoint.X     = startPoint.X + aoiRect.Width;
			endPoint.Y     = startPoint.Y + aoiRect.Height;

            this.Location = startPoint;
			this.ClientSize = new System.Drawing.Size(aoiRect.Width, aoiRect.Height);

            // Repaints right away so border and crop follow the new position without waiting for a
            // paint message.
            Graphics gr       = this.CreateGraphics();
            this.RescaleImage(gr);
            gr.Dispose();

            }
        }
}
