/*
 * Implements a horizontal or vertical slider control with one draggable thumb over an integer
 * range from Minimum to Maximum. Mouse, keyboard and property changes all go through the _Value
 * setter, which clamps the value, raises _ValueChanged and recomputes trackPos, the thumb's pixel
 * position. The paint handler then draws the groove, optional tick marks and the thumb at
 * trackPos. ValueToTrackPos and TrackPosToValue convert between value and pixels. Both depend on
 * the client size, so OnResize recomputes trackPos. Keyboard changes take effect only while
 * lastActiveItem is 1, which a click on the thumb sets and leaving the control clears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.HORST.UserControls
{
    public class SingleTrackBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Windows message ids; ProcessCmdKey handles keys only for these key-down messages.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// Thumb extent in pixels, used both as the margin at each end of the track and as the
        /// width of the mouse hit zone.
        /// </summary>
        private int itemWidth = 8;
        private int itemHeight = 8;
        /// <summary>
        /// Set to 1 while the thumb is being dragged (mouse down on it until mouse up); MouseMove
        /// moves the thumb only in that state.
        /// </summary>
        private int activeItem = -1;
        /// <summary>
        /// Remembers that the thumb was clicked, and stays set after mouse up until the control
        /// loses focus. It enables keyboard changes and draws the thumb as active.
        /// </summary>
        private int lastActiveItem = -1;

        private Pen lightPen = new Pen(Color.FromArgb(255, 181, 196, 205));
        private Pen darkPen = new Pen(Color.FromArgb(255, 119, 136, 146));

        private System.ComponentModel.IContainer components;

        Orientation orientation;

        /// <summary>
        /// Thumb position in pixels along the track. In vertical mode it is measured upward from
        /// the bottom edge, which is why painting and hit testing use Height minus the coordinate.
        /// </summary>
        int trackPos;
        bool tickMarks;
        Color tickMarkColor;
        Pen tickMarkPen;

        Color itemColor;
        Brush itemBrush;

        Color barColor;
        Brush barBrush;

        /// <summary>
        /// Step sizes for the arrow keys and the page keys; they are cast to int and negated for
        /// decreases.
        /// </summary>
        uint smallChange = 2;
        uint largeChange = 5;

        private int minimum = 0;
        private int maximum = 100;
        private int _value = 0;

        private EventHandler onValueChanged;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SingleTrackBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.MinimumSize = new System.Drawing.Size(26, 26);
            this.Name = "SingleTrackBar";
            this.Size = new System.Drawing.Size(26, 26);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties

        [RefreshProperties(RefreshProperties.Repaint)]
        public Orientation Orientation
        {
            set { orientation = value; Invalidate(); }
            get { return orientation; }
        }


        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _BarColor
        {
            set { barColor = value; barBrush = new SolidBrush(barColor); Invalidate(); }
            get { return barColor; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _ItemColor
        {
            set { itemColor = value; itemBrush = new SolidBrush(itemColor); Invalidate(); }
            get { return itemColor; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public Color _TickMarkColor
        {
            set { tickMarkColor = value; tickMarkPen = new Pen(tickMarkColor); Invalidate(); }
            get { return tickMarkColor; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public bool _TickMarksShow
        {
            set { tickMarks = value; Invalidate(); }
            get { return tickMarks; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public int Minimum
        {
            set
            {
                // A minimum not below the current maximum is ignored. If the current value falls
                // below the new minimum, it is raised through _Value, which fires _ValueChanged.
                if (value < maximum) { minimum = value; if (_Value < minimum) _Value = minimum; Invalidate(); }
            }
            get { return minimum; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public int Maximum
        {
            set
            {
                // A maximum not above the current minimum is ignored, so Minimum < Maximum always
                // holds and ValueToTrackPos never divides by zero.
                if (value > minimum) { maximum = value; if (_Value > maximum) _Value = maximum; Invalidate(); }
            }
            get { return maximum; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        public int _Value
        {
            set
            {
                // Values below Minimum are clamped up, but values above Maximum are dropped
                // without any change or event. The event fires on every accepted set, even when
                // the value is unchanged. Handlers run before trackPos is updated.
                if (value < Minimum) value = Minimum;
                if (value <= Maximum)
                {
                    _value = value;
                    OnValueChanged(EventArgs.Empty);
                    trackPos = ValueToTrackPos(_value);
                    Invalidate();
                }
            }
            get { return _value; }
        }

        public uint LargeChange
        {
            get { return largeChange; }
            set { largeChange = value; }
        }

        public uint SmallChange
        {
            get { return smallChange; }
            set { smallChange = value; }
        }
        #endregion

        public SingleTrackBar()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            Leave += new EventHandler(SingleTrackBar_Leave);
            Paint += new PaintEventHandler(SingleTrackBar_Paint);
            MouseDown += new MouseEventHandler(SingleTrackBar_MouseDown);
            MouseUp += new MouseEventHandler(SingleTrackBar_MouseUp);
            MouseMove += new MouseEventHandler(SingleTrackBar_MouseMove);

            // Defaults are set through the properties so the brush and pen fields get created.
            // Minimum is set before Maximum so each setter's range check passes. Setting _Value
            // raises _ValueChanged before any outside handler can be attached.
            orientation = Orientation.Horizontal;
            tickMarks = false;

            // http://msdn.microsoft.com/de-de/library/system.windows.forms.controlstyles.aspx
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this._BarColor = Color.Black;
            this._ItemColor = Color.SeaGreen;
            this._TickMarkColor = Color.Gray;
            this.Minimum = 0;
            this.Maximum = 100;
            this._Value = this.Maximum;
        }

        private void SingleTrackBar_Leave(object sender, EventArgs e)
        {
            // Clears the active state, so arrow and page keys stop moving the value once focus has
            // left. The thumb is redrawn as inactive.
            lastActiveItem = -1;
            Invalidate();
        }

        private int ValueToTrackPos(int Value)
        {
            if (Maximum <= Minimum)
            {
                return 0;
            }
            else
            {
                // Maps the value linearly onto the track between the two end margins, using
                // integer division. Example: with width 100, itemWidth 8, no padding and a range
                // of 0..100, value 50 gives 8 + 50*84/100 = 50.
                if (orientation == Orientation.Horizontal)
                    return itemWidth + Padding.Left + ((Value - Minimum) * (ClientRectangle.Width - 2 * itemWidth - Padding.Horizontal) / (Maximum - Minimum));
                else
                    return itemHeight + Padding.Bottom + ((Value - Minimum) * (ClientRectangle.Height - 2 * itemHeight - Padding.Vertical) / (Maximum - Minimum));
            }
        }

        /// <summary>
        /// Inverse of ValueToTrackPos, truncating toward zero. Example: at width 100, position 50
        /// gives (50-8)*100/84 = 50. Position 3 gives -500/84 = -5, which the _Value setter then
        /// clamps to Minimum.
        /// </summary>
        private int TrackPosToValue(int TrackPos)
        {
            if (orientation == Orientation.Horizontal)
                return Minimum + ((TrackPos - itemWidth - Padding.Left) * (Maximum - Minimum) / (ClientRectangle.Width - 2 * itemWidth - Padding.Horizontal));
            else
                return Minimum + ((TrackPos - itemHeight - Padding.Top) * (Maximum - Minimum) / (ClientRectangle.Height - 2 * itemHeight - Padding.Vertical));
        }

        private void SingleTrackBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;

            // A transparent back color is emulated by filling with the parent's back color, so the
            // control needs a parent in that case.
            if (this.BackColor == Color.Transparent)
                e.Graphics.FillRectangle(new SolidBrush(this.Parent.BackColor), r);
            else
                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), r);

            if (this.Focused) ControlPaint.DrawFocusRectangle(e.Graphics, r);

            if (orientation == Orientation.Horizontal)
            {
                int h = r.Height / 2, im = 5;
                // The groove is 5 pixels thick, centered across the control, and spans from one
                // end margin to the other.
                Rectangle rb = new Rectangle(r.Left + itemWidth + Padding.Left - 1, r.Top + h - im / 2, r.Width - 2 * itemWidth - Padding.Horizontal + 4, im);

                ControlPaint.DrawBorder3D(e.Graphics, rb, Border3DStyle.SunkenInner);

                if (tickMarks)
                {
                    // Draws one tick at each integer value from Minimum up to Maximum - 1, on both
                    // edges. With a wide range, this can draw many lines on top of each other.
                    for (int i = Minimum; i < Maximum; i++)
                    {
                        int pos = ValueToTrackPos(i);
                        e.Graphics.DrawLine(tickMarkPen, pos, r.Top + 1, pos, r.Top + 3);
                        e.Graphics.DrawLine(tickMarkPen, pos, r.Bottom - 1, pos, r.Bottom - 3);
                    }
                }
            }
            else
            {
                int w = r.Width / 2, im = 5;
                Rectangle rb = new Rectangle(r.Left + w - im / 2, r.Top + itemHeight + Padding.Top - 1, im, r.Height - 2 * itemHeight - Padding.Vertical + 4);

                ControlPaint.DrawBorder3D(e.Graphics, rb, Border3DStyle.SunkenInner);

                if (tickMarks)
                {
                    for (int i = Minimum; i < Maximum; i++)
                    {
                        int pos = ValueToTrackPos(i);
                        e.Graphics.DrawLine(tickMarkPen, r.Left + 1, pos, r.Left + 3, pos);
                        e.Graphics.DrawLine(tickMarkPen, r.Right - 1, pos, r.Right - 3, pos);
                    }
                }
            }

            // The thumb is drawn highlighted while lastActiveItem is 1. In vertical mode the
            // stored bottom-up trackPos is turned back into a top-down y.
            if (orientation == Orientation.Horizontal)
                TrackThumb.Draw(e.Graphics, new Point(trackPos, r.Top + r.Height / 2 - 1), ThumbMode.HorzRight, (lastActiveItem == 1));
            else
                TrackThumb.Draw(e.Graphics, new Point(r.Left + r.Width / 2, r.Height - trackPos), ThumbMode.VertTop, (lastActiveItem == 1));
        }

        private void SingleTrackBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (orientation == Orientation.Horizontal)
            {
                // The hit zone is strictly between trackPos and trackPos + itemWidth. A click
                // elsewhere changes nothing, and there is no click-to-jump.
                if ((e.X > trackPos) && (e.X < trackPos + itemWidth)) { lastActiveItem = activeItem = 1; return; }
            }
            else
            {
                // The y coordinate is flipped to measure from the bottom, matching how trackPos is
                // stored in vertical mode.
                int y = ClientRectangle.Height - e.Y;
                if ((y > trackPos) && (y < trackPos + itemHeight)) { lastActiveItem = activeItem = 1; return; }
            }
        }

        private void SingleTrackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ends dragging but leaves lastActiveItem set, so the keyboard keeps controlling the
            // value afterwards.
            activeItem = -1;
        }

        private void SingleTrackBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (orientation == Orientation.Horizontal)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (activeItem == 1)
                    {
                        // Only the far end is bounded here. Positions past the start yield a value
                        // below Minimum, which _Value clamps. Once a value is accepted, the setter
                        // recomputes trackPos, so the thumb snaps to the position of the integer
                        // value.
                        if (e.X <= ClientRectangle.Width - itemWidth - Padding.Left)
                        {
                            trackPos = e.X;
                            _Value = TrackPosToValue(trackPos);
                        }
                    }
                    // A repaint is requested on every drag move with the button held, even when
                    // the thumb is not active.
                    Invalidate();
                }

                // A right-button drag behaves exactly like a left-button drag.
                if (e.Button == MouseButtons.Right)
                {
                    if (activeItem == 1)
                    {
                        if (e.X <= ClientRectangle.Width - itemWidth - Padding.Left)
                        {
                            trackPos = e.X;
                            _Value = TrackPosToValue(trackPos);
                        }
                    }
                    Invalidate();
                }
            }
            else
            {
                int y = ClientRectangle.Bottom - e.Y;

                if (e.Button == MouseButtons.Left)
                {
                    if (activeItem == 1)
                    {
                        if (y <= ClientRectangle.Height - itemHeight - Padding.Top)
                        {
                            trackPos = y;
                            _Value = TrackPosToValue(trackPos);
                        }
                    }
                    Invalidate();
                }
                if (e.Button == MouseButtons.Right)
                {
                    if (activeItem == 1)
                    {
                        if (y <= ClientRectangle.Height - itemHeight - Padding.Top)
                        {
                            trackPos = y;
                            _Value = TrackPosToValue(trackPos);
                        }
                    }
                    Invalidate();
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The pixel mapping depends on the client size, so the thumb position is recomputed
            // for the stored value after every resize.
            trackPos = ValueToTrackPos(_value);
        }

        private void OnValueChanged(EventArgs e)
        {
            if (onValueChanged != null) onValueChanged(this, e);
        }

        [Description("Raised when the Value changes")]
        public event EventHandler _ValueChanged
        {
            add { onValueChanged += value; }
            remove { onValueChanged -= value; }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                // keyData includes modifiers, so combinations like Shift+Left do not match any
                // case and fall through to the base handler.
                switch (keyData)
                {
                    case Keys.Left:
                        SetNewValue(-(int)SmallChange); // decrease value

                        // Returning true marks the key as handled, so the base class does not use
                        // the arrow keys for focus navigation.
                        return true;

                    case Keys.Right:
                        SetNewValue((int)SmallChange); // increase value

                        return true;

                    case Keys.Down:
                        SetNewValue(-(int)SmallChange); // decrease value

                        return true;

                    case Keys.Up:
                        SetNewValue((int)SmallChange); // increase value

                        return true;

                    case Keys.PageDown:
                        SetNewValue(-(int)LargeChange); // decrease big

                        return true;

                    case Keys.PageUp:
                        SetNewValue((int)LargeChange); // increase big

                        return true;

                    case Keys.End:
                        // End jumps to Maximum only while the thumb is active. The lastActiveItem
                        // == 0 branches apply to a state that the shown code never sets.
                        if (lastActiveItem == 0)
                            SetNewValue(_Value - 1, true);
                        if (lastActiveItem == 1)
                            SetNewValue(Maximum, true); // set to Maximum

                        return true;

                    case Keys.Home:
                        if (lastActiveItem == 0)
                            SetNewValue(Minimum, true);

                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void SetNewValue(int p)
        {
            SetNewValue(p, false);
        }

        private void SetNewValue(int p, bool abs)
        {
            // Keyboard changes apply only after the thumb has been clicked. Relative steps go
            // through the _Value setter, so a step that would pass Maximum is dropped rather than
            // clamped. Example: at 99 with SmallChange 2, Right leaves the value at 99.
            if (lastActiveItem == 1)
            {
                if (abs)
                    _Value = p;
                else
                    _Value += p;

                trackPos = ValueToTrackPos(_Value);
            }

            Invalidate();
        }
    }
}
