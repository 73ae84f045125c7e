/*
 * Implements a Windows Forms range selector with two thumbs, a lower ("bottom") and an upper
 * ("top") value, drawn horizontally or vertically with optional tick marks. The value setters keep
 * Minimum <= bottom <= top <= Maximum. Each value also has a cached pixel position along the
 * track, computed by ValueToTrackPos. The value, Minimum and Maximum setters and OnResize refresh
 * these caches, and Paint draws the thumbs from them. Mouse input picks a thumb on press and
 * converts drag positions back to values with TrackPosToValue, while ProcessCmdKey moves whichever
 * thumb lastActiveItem names; every accepted value assignment raises the matching change event.
 */
namespace de.belderio.HORST.UserControls {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// A Doubletrackbar with two indepent slider values similar to .NET 2.0 TrackBar
	/// Supports vertical orientation and tickmarks
	/// </summary>
	public class DoubleTrackBar : UserControl {
		/// <summary>
		/// Thumb size in pixels, also used as the margin kept free at each end of the track, so
		/// Minimum sits itemWidth (or itemHeight) pixels plus padding in from the edge.
		/// </summary>
		private int itemWidth = 8;
		private int itemHeight = 8;
		/// <summary>
		/// indicates the active item at the moment, -1 indicates none
		/// </summary>
		private int activeItem = -1;
		/// <summary>
		/// indicates the last active item, this one can be -1 when the control gets unfocused
		/// </summary>
		private int lastActiveItem = -1;

		/// <summary>
		/// In vertical mode the track positions count upward from the bottom edge, so the painting
		/// and mouse code convert with Height minus the coordinate.
		/// </summary>
		private Orientation orientation;
		private int trackPosBottom;
		private int trackPosTop;
		private bool tickMarks;
		private Pen lightPen = new Pen(Color.FromArgb(255, 181, 196, 205));
		private Pen darkPen = new Pen(Color.FromArgb(255, 119, 136, 146));
		private Color tickMarkColor;
		private Pen tickMarkPen;
		private Color itemBottomColor;
		private Brush itemBottomBrush;
		private Color itemTopColor;
		private Brush itemTopBrush;
		private Color barColor;
		private Brush barBrush;
		/// <summary>
		/// Step sizes for the arrow keys and for Page Up/Down, applied by ProcessCmdKey to the last
		/// selected thumb.
		/// </summary>
		private uint smallChange = 2;
		private uint largeChange = 5;
		private int minimum;
		private int maximum = 100;

		/// <summary>
		/// The setters hold Minimum &lt;= valueBottom &lt;= valueTop &lt;= Maximum; writing these
		/// fields directly bypasses that check and the change events.
		/// </summary>
		private int valueTop;
		private int valueBottom;
		private EventHandler onTopValueChanged;
		private EventHandler onBottomValueChanged;

		#region "Constructor & Destructor"

		public DoubleTrackBar() {
			InitializeComponent();

			this.Leave += new EventHandler(DoubleTrackBar_Leave);
			this.Paint += new PaintEventHandler(DoubleTrackBar_Paint);
			this.MouseDown += new MouseEventHandler(DoubleTrackBar_MouseDown);
			this.MouseUp += new MouseEventHandler(DoubleTrackBar_MouseUp);
			this.MouseMove += new MouseEventHandler(DoubleTrackBar_MouseMove);

			orientation = Orientation.Horizontal;
			tickMarks = false;

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			//Set Defaults
			_BarColor = Color.Black;
			// The color setters create the brushes and tickMarkPen, which Paint uses without null
			// checks, so these defaults must be assigned before the first paint.
			_ItemBottomColor = Color.Gold;
			_ItemTopColor = Color.SeaGreen;
			_TickMarkColor = Color.Gray;
			Minimum = 0;
			Maximum = 100;
			// Bottom is set first: valueTop is still 0 here, so the bottom setter accepts 0, and
			// the top setter then accepts Maximum because it is not below the new bottom.
			_ValueBottom = Minimum;
			_ValueTop = Maximum;
		}

		#region Event Handling

		/// <summary>
		/// Clearing lastActiveItem removes the thumb highlight and makes the arrow, Home and End
		/// keys do nothing until a thumb is clicked or Ctrl selects one.
		/// </summary>
		private void DoubleTrackBar_Leave(object sender, EventArgs e) {
			lastActiveItem = -1;
			this.Invalidate();
		}

		#endregion

		#endregion

		#region "Values"

		/// <summary>
		/// Linear map with truncating integer division. Example: width 200, no padding, range
		/// 0..100, value 50 gives 8 + 50*184/100 = 8 + 92 = 100. An empty range returns 0.
		/// </summary>
		private int ValueToTrackPos(int Value) {
			if(Maximum <= Minimum) {
				return 0;
			}
			if(orientation == Orientation.Horizontal) {
				return itemWidth + this.Padding.Left + (Value - Minimum) * (this.ClientRectangle.Width - 2 * itemWidth - this.Padding.Horizontal) / (Maximum - Minimum);
			} else {
				return itemHeight + this.Padding.Bottom + (Value - Minimum) * (this.ClientRectangle.Height - 2 * itemHeight - this.Padding.Vertical) / (Maximum - Minimum);
			}
		}
		/// <summary>
		/// Inverse of ValueToTrackPos, also truncating: pixel 100 in the same setup gives
		/// 92*100/184 = 50, and pixel 101 gives 9300/184 = 50 as well, so neighbouring pixels can
		/// map to one value.
		/// </summary>
		private int TrackPosToValue(int TrackPos) {
			if(orientation == Orientation.Horizontal) {
				return Minimum + (TrackPos - itemWidth - this.Padding.Left) * (Maximum - Minimum) / (this.ClientRectangle.Width - 2 * itemWidth - this.Padding.Horizontal);
			} else {
				return Minimum + (TrackPos - itemHeight - this.Padding.Top) * (Maximum - Minimum) / (this.ClientRectangle.Height - 2 * itemHeight - this.Padding.Vertical);
			}
		}
		#endregion

		#region Properties

		#region Apperance

		[RefreshProperties(RefreshProperties.Repaint)]
		public Orientation Orientation {
			get {
				return orientation;
			}
			set {
				orientation = value;
				this.Invalidate();
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color _BarColor {
			get {
				return barColor;
			}
			set {
				barColor = value;
				barBrush = new SolidBrush(barColor);
				this.Invalidate();
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color _ItemBottomColor {
			get {
				return itemBottomColor;
			}
			set {
				itemBottomColor = value;
				itemBottomBrush = new SolidBrush(itemBottomColor);
				this.Invalidate();
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color _ItemTopColor {
			get {
				return itemTopColor;
			}
			set {
				itemTopColor = value;
				itemTopBrush = new SolidBrush(itemTopColor);
				this.Invalidate();
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color _TickMarkColor {
			get {
				return tickMarkColor;
			}
			set {
				tickMarkColor = value;
				tickMarkPen = new Pen(tickMarkColor);
				this.Invalidate();
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool _TickMarksShow {
			get {
				return tickMarks;
			}
			set {
				tickMarks = value;
				this.Invalidate();
			}
		}
		#endregion

		#region Values

		[RefreshProperties(RefreshProperties.Repaint)]
		public int Minimum {
			get {
				return minimum;
			}
			set {
				// A Minimum at or above the current maximum is ignored without error.
				if(value < maximum) {
					minimum = value;
					// Top is raised before bottom so the bottom setter's upper bound already
					// allows the new minimum: with bottom 10, top 20 and Minimum 30, top becomes
					// 30 and then bottom 30. Bottom first would be rejected because 30 exceeds
					// valueTop 20.
					if(_ValueTop < minimum) {
						_ValueTop = minimum;
					}
					if(_ValueBottom < minimum) {
						_ValueBottom = minimum;
					}
					trackPosBottom = ValueToTrackPos(valueBottom);
					trackPosTop = ValueToTrackPos(valueTop);
					this.Invalidate();
				}
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Maximum {
			get {
				return maximum;
			}
			set {
				if(value > minimum) {
					maximum = value;
					// Mirror of the Minimum case: bottom is lowered first so the top setter's
					// lower bound, valueBottom, already permits the new maximum.
					if(_ValueBottom > maximum) {
						_ValueBottom = maximum;
					}
					if(_ValueTop > maximum) {
						_ValueTop = maximum;
					}
					trackPosBottom = ValueToTrackPos(valueBottom);
					trackPosTop = ValueToTrackPos(valueTop);
					this.Invalidate();
				}
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public int _ValueBottom {
			get {
				return valueBottom;
			}
			set {
				// Out-of-range values are dropped, not clamped. An accepted one raises the event
				// even when the value is unchanged, and then recomputes the cached position.
				if(value >= Minimum && value <= valueTop) {
					valueBottom = value;
					OnBottomValueChanged(EventArgs.Empty);
					trackPosBottom = ValueToTrackPos(valueBottom);
					this.Invalidate();
				}
			}
		}
		[RefreshProperties(RefreshProperties.Repaint)]
		public int _ValueTop {
			get {
				return valueTop;
			}
			set {
				// Same rule as _ValueBottom, bounded by valueBottom below and Maximum above.
				if(value >= valueBottom && value <= Maximum) {
					valueTop = value;
					OnTopValueChanged(EventArgs.Empty);
					trackPosTop = ValueToTrackPos(valueTop);
					this.Invalidate();
				}
			}
		}
		public uint LargeChange {
			get {
				return largeChange;
			}
			set {
				largeChange = value;
			}
		}
		public uint SmallChange {
			get {
				return smallChange;
			}
			set {
				smallChange = value;
			}
		}
		#endregion
		#endregion

		#region Event Handling

		#region Paint

		/// <summary>
		/// Painting order is background, focus rectangle, sunken groove, optional ticks, then both
		/// thumbs from the cached track positions, with the last selected thumb highlighted.
		/// </summary>
		private void DoubleTrackBar_Paint(object sender, PaintEventArgs e) {
			//Area of the control
			Rectangle rect = this.ClientRectangle;

			//Paint background to give transparent effect
			if(this.BackColor == Color.Transparent) {
				// For a transparent BackColor the parent's solid BackColor is painted, not its
				// image.
				e.Graphics.FillRectangle(new SolidBrush(this.Parent.BackColor), rect);
			} else {
				e.Graphics.FillRectangle(new SolidBrush(this.BackColor), rect);
			}

			//Paint Focus Rectabgle
			if(this.Focused) {
				ControlPaint.DrawFocusRectangle(e.Graphics, rect);
			}

			if(orientation == Orientation.Horizontal) {
				int y = rect.Height / 2;
				int sunkenHeight = 5;
				// The groove covers the span ValueToTrackPos maps onto, starting one pixel before
				// it and widened by four pixels in all.
				Rectangle sunkenRect = new Rectangle(rect.Left + itemWidth + this.Padding.Left - 1, rect.Top + y - sunkenHeight / 2, rect.Width - 2 * itemWidth - this.Padding.Horizontal + 4, sunkenHeight);
				ControlPaint.DrawBorder3D(e.Graphics, sunkenRect, Border3DStyle.SunkenInner);
				if(tickMarks) {
					// One tick per integer value from Minimum to Maximum - 1, at both edges;
					// Maximum itself gets no tick.
					for(int i = Minimum; i < Maximum; i++) {
						int tickPos = ValueToTrackPos(i);
						e.Graphics.DrawLine(tickMarkPen, tickPos, rect.Top + 1, tickPos, rect.Top + 3);
						e.Graphics.DrawLine(tickMarkPen, tickPos, rect.Bottom - 1, tickPos, rect.Bottom - 3);
					}
				}
			} else {
				int x = rect.Width / 2;
				int sunkenWidth = 5;
				Rectangle sunkenRect = new Rectangle(rect.Left + x - sunkenWidth / 2, rect.Top + itemHeight + this.Padding.Top - 1, sunkenWidth, rect.Height - 2 * itemHeight - this.Padding.Vertical + 4);
				ControlPaint.DrawBorder3D(e.Graphics, sunkenRect, Border3DStyle.SunkenInner);
				if(tickMarks) {
					for(int i = Minimum; i < Maximum; i++) {
						int tickPos = ValueToTrackPos(i);
						e.Graphics.DrawLine(tickMarkPen, rect.Left + 1, tickPos, rect.Left + 3, tickPos);
						e.Graphics.DrawLine(tickMarkPen, rect.Right - 1, tickPos, rect.Right - 3, tickPos);
					}
				}
			}
			//Draw Items
			if(orientation == Orientation.Horizontal) {
				TrackThumb.Draw(e.Graphics, new Point(trackPosBottom, rect.Top + rect.Height / 2 - 1), ThumbMode.HorzLeft, (lastActiveItem == 0));
				TrackThumb.Draw(e.Graphics, new Point(trackPosTop, rect.Top + rect.Height / 2 - 1), ThumbMode.HorzRight, (lastActiveItem == 1));
			} else {
				// Track positions count from the bottom, so the thumb's y is Height minus the
				// position.
				TrackThumb.Draw(e.Graphics, new Point(rect.Left + rect.Width / 2, rect.Height - trackPosTop), ThumbMode.VertTop, (lastActiveItem == 1));
				TrackThumb.Draw(e.Graphics, new Point(rect.Left + rect.Width / 2, rect.Height - trackPosBottom), ThumbMode.VertBottom, (lastActiveItem == 0));
			}
		}

		#endregion

		#region Mouse

		/// <summary>
		/// The bottom thumb is hit in the itemWidth pixels just before its position and the top
		/// thumb in those just after, so with both values equal the two hit areas don't overlap.
		/// Edges are excluded: with trackPosBottom 100 and itemWidth 8, X 93..99 hits. A press that
		/// hits a thumb also sets lastActiveItem for keyboard and highlight; a miss changes
		/// neither.
		/// </summary>
		private void DoubleTrackBar_MouseDown(object sender, MouseEventArgs e) {
			if(orientation == Orientation.Horizontal) {
				if(e.X < trackPosBottom && e.X > trackPosBottom - itemWidth) {
					lastActiveItem = activeItem = 0;
				} else if(e.X > trackPosTop && e.X < trackPosTop + itemWidth) {
					lastActiveItem = activeItem = 1;
				}
			} else {
				// Converts to a bottom-up coordinate to match the vertical track positions.
				int posY = this.ClientRectangle.Height - e.Y;
				if(posY < trackPosBottom && posY > trackPosBottom - itemHeight) {
					lastActiveItem = activeItem = 0;
				} else if(posY > trackPosTop && posY < trackPosTop + itemHeight) {
					lastActiveItem = activeItem = 1;
				}
			}
		}
		/// <summary>
		/// Ends the drag but keeps lastActiveItem, so the keys still act on that thumb.
		/// </summary>
		private void DoubleTrackBar_MouseUp(object sender, MouseEventArgs e) {
			activeItem = -1;
		}
		/// <summary>
		/// Left drag moves only the grabbed thumb. Right drag moves both by the same pixel delta,
		/// keeping the span between them. A new position is taken only if it stays between the
		/// track start or end and the other thumb.
		/// </summary>
		private void DoubleTrackBar_MouseMove(object sender, MouseEventArgs e) {
			if(orientation == Orientation.Horizontal) {
				if(e.Button == MouseButtons.Left) {
					if(activeItem == 0) {
						if(e.X >= itemWidth + this.Padding.Left && e.X <= trackPosTop) {
							trackPosBottom = e.X;
							// If the setter accepts, it overwrites trackPosBottom with
							// ValueToTrackPos of the truncated value, so the thumb snaps to a
							// value's pixel; if it rejects, the raw pointer position stays cached.
							_ValueBottom = TrackPosToValue(trackPosBottom);
						}
					}
					if(activeItem == 1) {
						if(e.X <= this.ClientRectangle.Width - itemWidth - this.Padding.Left && e.X >= trackPosBottom) {
							trackPosTop = e.X;
							_ValueTop = TrackPosToValue(trackPosTop);
						}
					}
					this.Invalidate();
				}
				if(e.Button == MouseButtons.Right) {
					if(activeItem == 0) {
						if(e.X >= itemWidth + this.Padding.Left && e.X <= trackPosTop) {
							// dPos is taken before trackPosBottom moves. The top thumb follows
							// only if shifting it by dPos keeps it inside the track; otherwise
							// only the bottom thumb moves.
							int dPos = e.X - trackPosBottom;
							trackPosBottom = e.X;
							_ValueBottom = TrackPosToValue(trackPosBottom);
							if(trackPosTop + dPos <= this.ClientRectangle.Width - itemWidth - this.Padding.Left && trackPosTop + dPos >= trackPosBottom) {
								trackPosTop += dPos;
								_ValueTop = TrackPosToValue(trackPosTop);
							}
						}
					}
					if(activeItem == 1) {
						if(e.X <= this.ClientRectangle.Width - itemWidth - this.Padding.Left && e.X >= trackPosBottom) {
							// Same as the bottom case with roles swapped: the bottom thumb follows
							// by dPos only while it stays at or after the track start and not past
							// the top.
							int dPos = e.X - trackPosTop;
							trackPosTop = e.X;
							_ValueTop = TrackPosToValue(trackPosTop);
							if(trackPosBottom + dPos >= itemWidth + this.Padding.Left && trackPosBottom + dPos <= trackPosTop) {
								trackPosBottom += dPos;
								_ValueBottom = TrackPosToValue(trackPosBottom);
							}
						}
					}
					this.Invalidate();
				}
			} else {
				Rectangle rect = this.ClientRectangle;
				// posY counts upward from the bottom, matching the vertical track positions.
				int posY = rect.Height - e.Y;
				if(e.Button == MouseButtons.Left) {
					if(activeItem == 0) {
						if(posY >= itemHeight + this.Padding.Top && posY <= trackPosTop) {
							trackPosBottom = posY;
							_ValueBottom = TrackPosToValue(trackPosBottom);
						}
					}
					if(activeItem == 1) {
						if(posY <= this.ClientRectangle.Height - itemHeight - this.Padding.Top && posY >= trackPosBottom) {
							trackPosTop = posY;
							_ValueTop = TrackPosToValue(trackPosTop);
						}
					}
					this.Invalidate();
				}
				if(e.Button == MouseButtons.Right) {
					if(activeItem == 0) {
						if(posY >= itemWidth + this.Padding.Top && posY <= trackPosTop) {
							int dPos = posY - trackPosBottom;
							trackPosBottom = posY;
							_ValueBottom = TrackPosToValue(trackPosBottom);
							if(trackPosTop + dPos <= this.ClientRectangle.Height - itemHeight - this.Padding.Top && trackPosTop + dPos >= trackPosBottom) {
								trackPosTop += dPos;
								_ValueTop = TrackPosToValue(trackPosTop);
							}
						}
					}
					if(activeItem == 1) {
						if(posY <= this.ClientRectangle.Height - itemHeight - this.Padding.Top && posY >= trackPosBottom) {
							int dPos = posY - trackPosTop;
							trackPosTop = posY;
							_ValueTop = TrackPosToValue(trackPosTop);
							if(trackPosBottom + dPos >= itemHeight - this.Padding.Top && trackPosBottom + dPos <= trackPosTop) {
								trackPosBottom += dPos;
								_ValueBottom = TrackPosToValue(trackPosBottom);
							}
						}
					}
					this.Invalidate();
				}
			}
		}
		#endregion

		#region Resize
		/// <summary>
		/// Track positions depend on ClientRectangle, so both are rebuilt after each resize; the
		/// repaint comes from the ResizeRedraw style.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			trackPosBottom = ValueToTrackPos(valueBottom);
			trackPosTop = ValueToTrackPos(valueTop);
		}
		#endregion

		#region Custom Events
		/// <summary>
		/// Called synchronously inside the value setter, before trackPosTop is updated for the new
		/// value.
		/// </summary>
		private void OnTopValueChanged(EventArgs e) {
			if(onTopValueChanged != null) {
				onTopValueChanged(this, e);
			}
		}
		private void OnBottomValueChanged(EventArgs e) {
			if(onBottomValueChanged != null) {
				onBottomValueChanged(this, e);
			}
		}
		#endregion
		#endregion
		#region Events
		[Description("Raised when the Top Value changes")]
		public event EventHandler _TopValueChanged {
			add {
				onTopValueChanged += value;
			}
			remove {
				onTopValueChanged -= value;
			}
		}
		[Description("Raised when the Bottom Value changes")]
		public event EventHandler _BottomValueChanged {
			add {
				onBottomValueChanged += value;
			}
			remove {
				onBottomValueChanged -= value;
			}
		}
		#endregion

		/// <summary>
		/// Keys act on the thumb named by lastActiveItem; with none selected they are still
		/// consumed but change nothing. Arrow steps are not clamped: bottom 99, top 100 and
		/// SmallChange 2 give 101, which the setter rejects, so the bottom stays at 99.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// Only the two message codes tested here are handled; other messages and unlisted keys
			// go to the base class.
			if(msg.Msg == 256 || msg.Msg == 260) {
				switch(keyData) {
					case Keys.Left:
						this.SetNewValue(-(int)this.SmallChange);
						return true;
					case Keys.Right:
						this.SetNewValue((int)this.SmallChange);
						return true;
					case Keys.Down:
						this.SetNewValue(-(int)this.SmallChange);
						return true;
					case Keys.Up:
						this.SetNewValue((int)this.SmallChange);
						return true;
					case Keys.PageDown:
						this.SetNewValue(-(int)this.LargeChange);
						return true;
					case Keys.PageUp:
						this.SetNewValue((int)this.LargeChange);
						return true;
					case Keys.End:
						// End moves the bottom thumb to one below the top value, or the top thumb
						// to Maximum.
						if(lastActiveItem == 0) {
							this.SetNewValue(this._ValueTop - 1, true);
						}
						if(lastActiveItem == 1) {
							this.SetNewValue(this.Maximum, true);
						}
						return true;
					case Keys.Home:
						// Home moves the bottom thumb to Minimum, or the top thumb to one above
						// the bottom value.
						if(lastActiveItem == 0) {
							this.SetNewValue(this.Minimum, true);
						}
						if(lastActiveItem == 1) {
							this.SetNewValue(this._ValueBottom + 1, true);
						}
						return true;
					// Ctrl toggles the selected thumb: 0 becomes 1, and 1 or none becomes 0. When
					// bit 0x1000000 of LParam is clear, break leaves the switch and the key goes
					// to the base handler.
					case Keys.ControlKey | Keys.Control:
						if(((long)msg.LParam & 0x1000000) == 0) {
							break;
						}
						if(this.lastActiveItem == 0) {
							this.lastActiveItem = 1;
						} else {
							this.lastActiveItem = 0;
						}
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		private void SetNewValue(int p) {
			SetNewValue(p, false);
		}
		/// <summary>
		/// abs picks an absolute assignment instead of a relative step; in both cases the setter's
		/// range check decides whether the change takes effect, and the selected thumb's position
		/// is recomputed.
		/// </summary>
		private void SetNewValue(int p, bool abs) {
			if(lastActiveItem == 0) {
				if(abs) {
					_ValueBottom = p;
				} else {
					_ValueBottom += p;
				}
				trackPosBottom = ValueToTrackPos(_ValueBottom);
			}
			if(lastActiveItem == 1) {
				if(abs) {
					_ValueTop = p;
				} else {
					_ValueTop += p;
				}
				trackPosTop = ValueToTrackPos(_ValueTop);
			}
			this.Invalidate();
		}


		#region Designer generated code
		/// <summary>
		/// Disposes the designer components container when disposing is true, then the base
		/// control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing)
				if(components != null) components.Dispose();
			base.Dispose(disposing);
		}
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.MinimumSize = new System.Drawing.Size(26, 26);
			this.Name = "DoubleTrackBar";
			this.Size = new System.Drawing.Size(26, 26);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
