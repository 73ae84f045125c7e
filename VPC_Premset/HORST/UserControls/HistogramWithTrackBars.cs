/*
 * Windows Forms control that pairs a Histogram with two DoubleTrackBars. The horizontal bar picks
 * the displayed bin range and the vertical bar the displayed value range, while a label and a side
 * panel show both ranges as text. Most public properties pass straight through to the histogram or
 * to the X trackbar. The trackbars hold integers, so in Relative view the Y positions are
 * hundredths of the histogram's 0 to 1 scale, while in Absolute view they are raw counts.
 * SetValues loads new data and resets both trackbars whenever the number of bins changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace de.belderio.HORST.UserControls
{
    public class HistogramWithTrackBars : UserControl
    {
        #region Designerklasse
        private System.ComponentModel.IContainer components;
        private Histogram histogram1;
        private DoubleTrackBar doubleTrackBarX;
        private DoubleTrackBar doubleTrackBarY;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelMinMaxX;
        private Panel panelTextMinMaxY;

        /// <summary>
        /// Switching the view style also rescales the Y trackbar from the histogram's current
        /// YStart and YEnd. In Relative view, YStart 0 and YEnd 1 give a range of 0 to 100.
        /// </summary>
        public Histogram.ViewStyle _ViewStyle
        {
            get { return histogram1._ViewStyle; }
            set
            {
                histogram1._ViewStyle = value;
                if (value == Histogram.ViewStyle.Relative)
                {   // 0 bis 100:
                    doubleTrackBarY.Minimum = (int)(100.0f * histogram1.YStart);
                    doubleTrackBarY.Maximum = (int)(100.0f * histogram1.YEnd);
                }
                else
                {   // 0 bis max von Array
                    doubleTrackBarY.Minimum = (int)histogram1.YStart;
                    doubleTrackBarY.Maximum = (int)histogram1.YEnd;
                }
            }
        }

        public Histogram.DrawStyles _DrawStyle
        {
            get { return histogram1._DrawStyle; }
            set { histogram1._DrawStyle = value; }
        }

        public bool _GradientBars
        {
            get { return histogram1._GradientBars; }
            set { histogram1._GradientBars = value; }
        }

        public Color _BackgroundColor
        {
            get { return histogram1._BackgroundColor; }
            set { histogram1._BackgroundColor = value; }
        }

        /// <summary>
        /// _ValueBottom and _ValueTop expose the X trackbar's handles, which form the selected bin
        /// range.
        /// </summary>
        public int _ValueBottom
        {
            get { return doubleTrackBarX._ValueBottom; }
            set { doubleTrackBarX._ValueBottom = value; }
        }

        public int _ValueTop
        {
            get { return doubleTrackBarX._ValueTop; }
            set { doubleTrackBarX._ValueTop = value; }
        }

        public Color _BarsColor
        {
            get { return histogram1._BarsColor; }
            set { histogram1._BarsColor = value; }
        }

        public Color _XAxisColor
        {
            get { return histogram1._XAxisColor; }
            set { histogram1._XAxisColor = value; }
        }

        public Color _YAxisColor
        {
            get { return histogram1._YAxisColor; }
            set { histogram1._YAxisColor = value; }
        }

        public Color _ValueInsideColor
        {
            get { return histogram1._ValueInsideColor; }
            set { histogram1._ValueInsideColor = value; }
        }

        public Color _ValueOutsideColor
        {
            get { return histogram1._ValueOutsideColor; }
            set { histogram1._ValueOutsideColor = value; }
        }

        #endregion Designerklasse


        /// <summary>
        /// Handler that clicks on the histogram are forwarded to; while it is null, clicks are
        /// ignored.
        /// </summary>
        protected MouseEventHandler meh;
        /// <summary>
        /// Bin count from the last SetValues call; the starting value -1 makes the first call
        /// always reset the handles.
        /// </summary>
        protected int histoLength = -1;

        /// <summary>
        /// After designer setup, the trackbar ranges are copied from the histogram's starting axes.
        /// The Y range uses the factor 100 because the designer starts the histogram in Relative
        /// view, so YStart 0 and YEnd 1 give 0 to 100.
        /// </summary>
        public HistogramWithTrackBars()
        {
            InitializeComponent();
            histogram1.MouseDown += new MouseEventHandler(histogram1_MouseDown);
            doubleTrackBarX.Minimum = histogram1.XStart;
            doubleTrackBarX.Maximum = histogram1.XEnd;
            doubleTrackBarY.Minimum = (int)(100.0f * histogram1.YStart);
            doubleTrackBarY.Maximum = (int)(100.0f * histogram1.YEnd);
        }
        /// <summary>
        /// Replaces the stored handler; only one is kept at a time.
        /// </summary>
        public void AddMouseDownEventhandler(MouseEventHandler meh)
        {
            this.meh = meh;
        }
        protected void histogram1_MouseDown(Object sender, MouseEventArgs e)
        {
            if (meh != null)
            {
                meh(sender, e);
            }
        }

        /// <summary>
        /// Write-only. In Absolute view it pulls the Y top handle down to the new maximum when the
        /// handle lies above it, truncating the fraction: a top of 500 and a value of 320.7 leave
        /// the top at 320. Relative view ignores the value.
        /// </summary>
        public float MaxOccurrence
        {
            set
            {   // Nur wichtig, wenn wir im Absolut-Modus sind...
                if (histogram1._ViewStyle == Histogram.ViewStyle.Absolute)
                // ... und die TrackBar schon weiter ging als der Maximalwert:
                {
                    if (doubleTrackBarY._ValueTop > value)
                    {
                        doubleTrackBarY._ValueTop = (int)value;
                    }
                }
            }
        }

        /// <summary>
        /// Hands the bins to the histogram and sets the X range to the bin indices, so 256 bins
        /// give 0 to 255.
        /// </summary>
        public void SetValues(float[] values)
        {
            histogram1.SetValues(values);
            doubleTrackBarX.Minimum = 0;
            doubleTrackBarX.Maximum = values.Length - 1;

            // falls es ein neuer Histo ist/andere Länge hat:
            if (histogram1._ViewStyle == Histogram.ViewStyle.Relative)
            {
                doubleTrackBarY.Minimum = 0;
                doubleTrackBarY.Maximum = 100;
            }
            else if (histogram1._ViewStyle == Histogram.ViewStyle.Absolute)
            {
                // In Absolute view the Y maximum is the largest bin rounded up, so 1234.2 gives
                // 1235. It is recomputed only when the bin count changed; with the same count the
                // old maximum stays. The running maximum starts at 0, so all-negative bins give 0,
                // and any exception here is swallowed.
                doubleTrackBarY.Minimum = 0;
                try
                {
                    if (values != null)
                    {
                        if (values.Length != histoLength)
                        {
                            float maxValue = 0;
                            foreach (float v in values)
                            {
                                if (v > maxValue) maxValue = v;
                            }
                            doubleTrackBarY.Maximum = (int)Math.Ceiling(maxValue);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Only a new bin count moves the handles to the full ranges; with the same count the
            // user's selection survives each update.
            if (values.Length != histoLength)
            {
                histoLength = values.Length;
                doubleTrackBarX._ValueBottom = doubleTrackBarX.Minimum;
                doubleTrackBarX._ValueTop = doubleTrackBarX.Maximum;
                doubleTrackBarY._ValueBottom = doubleTrackBarY.Minimum;
                doubleTrackBarY._ValueTop = doubleTrackBarY.Maximum;
            }
        }


        /// <summary>
        /// Moving an X handle sets the histogram's first or last displayed bin and refreshes both
        /// range texts.
        /// </summary>
        protected void doubleTrackBarX__BottomValueChanged(object sender, EventArgs e)
        {
            histogram1.XStart = doubleTrackBarX._ValueBottom;
            DrawMinMaxValuesX();
            DrawMinMaxValuesY(); // Die x-Achsenänderung hat evtl. auch das Y-Feld geändert
        }

        protected void doubleTrackBarX__TopValueChanged(object sender, EventArgs e)
        {
            histogram1.XEnd = doubleTrackBarX._ValueTop;
            DrawMinMaxValuesX();
            DrawMinMaxValuesY(); // Die x-Achsenänderung hat evtl. auch das Y-Feld geändert
        }

        /// <summary>
        /// Relative view turns the handle position into a fraction, so 25 becomes 0.25; Absolute
        /// view uses it as a count.
        /// </summary>
        protected void doubleTrackBarY__BottomValueChanged(object sender, EventArgs e)
        {
            if (histogram1._ViewStyle == Histogram.ViewStyle.Relative)
            {
                histogram1.YStart = (float)doubleTrackBarY._ValueBottom / 100.0f;
            }
            else
            {
                histogram1.YStart = doubleTrackBarY._ValueBottom;
            }
            DrawMinMaxValuesX(); // Die y-Achsenänderung hat evtl. auch das X-Feld geändert
            DrawMinMaxValuesY();
        }

        /// <summary>
        /// Same conversion as the bottom handle, applied to YEnd.
        /// </summary>
        protected void doubleTrackBarY__TopValueChanged(object sender, EventArgs e)
        {
            if (histogram1._ViewStyle == Histogram.ViewStyle.Relative)
            {
                histogram1.YEnd = ((float)doubleTrackBarY._ValueTop / 100.0f);
            }
            else
            {
                histogram1.YEnd = (float)doubleTrackBarY._ValueTop;
            }
            DrawMinMaxValuesX(); // Die y-Achsenänderung hat evtl. auch das X-Feld geändert
            DrawMinMaxValuesY();
        }

        /// <summary>
        /// Shows the bin range as plain integers, for example "0 - 255".
        /// </summary>
        protected void DrawMinMaxValuesX()
        {
            labelMinMaxX.Text = doubleTrackBarX._ValueBottom.ToString() + " - " + doubleTrackBarX._ValueTop.ToString();
        }

        /// <summary>
        /// Draws the Y range as vertical text centred on a white-filled side panel through
        /// CreateGraphics. Drawing done this way is wiped when the panel repaints, so the Paint
        /// handler calls this method again. Relative view prints fractions with three decimals, so
        /// handles 25 and 100 read "0.250 - 1.000"; Absolute view prints the integers.
        /// </summary>
        protected void DrawMinMaxValuesY()
        {
            string s;
            if (histogram1._ViewStyle == Histogram.ViewStyle.Relative)
            {
                double bottom = (double)doubleTrackBarY._ValueBottom / 100.0d;
                s = (bottom).ToString("0.000") + " - " + ((double)doubleTrackBarY._ValueTop / 100.0d).ToString("0.000");
            }
            else
            {
                int bottom = doubleTrackBarY._ValueBottom;
                s = bottom.ToString() + " - " + doubleTrackBarY._ValueTop.ToString();
            }
            Graphics g = panelTextMinMaxY.CreateGraphics();
            Brush solidWhite = new SolidBrush(Color.White);
            g.FillRectangle(solidWhite, panelTextMinMaxY.ClientRectangle);
            StringFormat f1 = new StringFormat();
            f1.LineAlignment = StringAlignment.Center;
            f1.Alignment = StringAlignment.Center;
            f1.FormatFlags = StringFormatFlags.DirectionVertical;
            Brush textBrush = new SolidBrush(Color.Black);
            g.DrawString(s, this.Font, textBrush, panelTextMinMaxY.Width / 2, panelTextMinMaxY.Height / 2, f1);
            g.Dispose();
        }

        protected void panelTextMinMaxY_Paint(object sender, PaintEventArgs e)
        {
            DrawMinMaxValuesY();
        }










        #region Wird vom Designer hinzugefügt

        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container if one exists; the child controls are
            // disposed by the base class.
            if (disposing && ( components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// in das Codes. 
        /// </summary> 
        private void InitializeComponent() 
        {
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.doubleTrackBarY = new de.belderio.HORST.UserControls.DoubleTrackBar();
        this.histogram1 = new de.belderio.HORST.UserControls.Histogram();
        this.doubleTrackBarX = new de.belderio.HORST.UserControls.DoubleTrackBar();
        this.labelMinMaxX = new System.Windows.Forms.Label();
        this.panelTextMinMaxY = new System.Windows.Forms.Panel();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
        this.tableLayoutPanel1.ColumnCount = 3;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
        this.tableLayoutPanel1.Controls.Add(this.doubleTrackBarY, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.histogram1, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.doubleTrackBarX, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.labelMinMaxX, 1, 2);
        this.tableLayoutPanel1.Controls.Add(this.panelTextMinMaxY, 2, 0);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 3;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(217, 136);
        this.tableLayoutPanel1.TabIndex = 3;
        // 
        // doubleTrackBarY
        // 
        this.doubleTrackBarY._BarColor = System.Drawing.Color.Black;
        this.doubleTrackBarY._ItemBottomColor = System.Drawing.Color.Gold;
        this.doubleTrackBarY._ItemTopColor = System.Drawing.Color.SeaGreen;
        this.doubleTrackBarY._TickMarkColor = System.Drawing.Color.Gray;
        this.doubleTrackBarY._TickMarksShow = false;
        this.doubleTrackBarY._ValueBottom = 0;
        this.doubleTrackBarY._ValueTop = 100;
        this.doubleTrackBarY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
        this.doubleTrackBarY.LargeChange = ((uint)(5u));
        this.doubleTrackBarY.Location = new System.Drawing.Point(3, 3);
        this.doubleTrackBarY.Maximum = 100;
        this.doubleTrackBarY.Minimum = 0;
        this.doubleTrackBarY.MinimumSize = new System.Drawing.Size(15, 45);
        this.doubleTrackBarY.Name = "doubleTrackBarY";
        this.doubleTrackBarY.Orientation = System.Windows.Forms.Orientation.Vertical;
        this.doubleTrackBarY.Size = new System.Drawing.Size(16, 86);
        this.doubleTrackBarY.SmallChange = ((uint)(2u));
        this.doubleTrackBarY.TabIndex = 2;
        this.doubleTrackBarY._TopValueChanged += new System.EventHandler(this.doubleTrackBarY__TopValueChanged);
        this.doubleTrackBarY._BottomValueChanged += new System.EventHandler(this.doubleTrackBarY__BottomValueChanged);
        // 
        // histogram1
        // 
        this.histogram1._BackgroundColor = System.Drawing.Color.Black;
        this.histogram1._BarsColor = System.Drawing.Color.Red;
        this.histogram1._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
        this.histogram1._GradientBars = false;
        this.histogram1._ValueInsideColor = System.Drawing.Color.White;
        this.histogram1._ValueOutsideColor = System.Drawing.Color.White;
        this.histogram1._ViewStyle = de.belderio.HORST.UserControls.Histogram.ViewStyle.Relative;
        this.histogram1._XAxisColor = System.Drawing.Color.White;
        this.histogram1._XAxisHeight = 24;
        this.histogram1._YAxisColor = System.Drawing.Color.White;
        this.histogram1._YAxisWidth = 6;
        this.histogram1.BackColor = System.Drawing.SystemColors.Control;
        this.histogram1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.histogram1.Location = new System.Drawing.Point(24, 2);
        this.histogram1.Margin = new System.Windows.Forms.Padding(2);
        this.histogram1.Name = "histogram1";
        this.histogram1.Size = new System.Drawing.Size(191, 88);
        this.histogram1.TabIndex = 0;
        this.histogram1.XEnd = 9;
        this.histogram1.XStart = 0;
        this.histogram1.YEnd = 1F;
        this.histogram1.YStart = 0F;
        // 
        // doubleTrackBarX
        // 
        this.doubleTrackBarX._BarColor = System.Drawing.Color.Black;
        this.doubleTrackBarX._ItemBottomColor = System.Drawing.Color.Gold;
        this.doubleTrackBarX._ItemTopColor = System.Drawing.Color.SeaGreen;
        this.doubleTrackBarX._TickMarkColor = System.Drawing.Color.Gray;
        this.doubleTrackBarX._TickMarksShow = false;
        this.doubleTrackBarX._ValueBottom = 0;
        this.doubleTrackBarX._ValueTop = 100;
        this.doubleTrackBarX.Dock = System.Windows.Forms.DockStyle.Fill;
        this.doubleTrackBarX.LargeChange = ((uint)(5u));
        this.doubleTrackBarX.Location = new System.Drawing.Point(25, 95);
        this.doubleTrackBarX.Maximum = 100;
        this.doubleTrackBarX.Minimum = 0;
        this.doubleTrackBarX.MinimumSize = new System.Drawing.Size(45, 15);
        this.doubleTrackBarX.Name = "doubleTrackBarX";
        this.doubleTrackBarX.Orientation = System.Windows.Forms.Orientation.Horizontal;
        this.doubleTrackBarX.Size = new System.Drawing.Size(189, 18);
        this.doubleTrackBarX.SmallChange = ((uint)(2u));
        this.doubleTrackBarX.TabIndex = 1;
        this.doubleTrackBarX._TopValueChanged += new System.EventHandler(this.doubleTrackBarX__TopValueChanged);
        this.doubleTrackBarX._BottomValueChanged += new System.EventHandler(this.doubleTrackBarX__BottomValueChanged);
        // 
        // labelMinMaxX
        // 
        this.labelMinMaxX.Dock = System.Windows.Forms.DockStyle.Fill;
        this.labelMinMaxX.Location = new System.Drawing.Point(25, 116);
        this.labelMinMaxX.Name = "labelMinMaxX";
        this.labelMinMaxX.Size = new System.Drawing.Size(189, 20);
        this.labelMinMaxX.TabIndex = 0;
        this.labelMinMaxX.Text = "0";
        this.labelMinMaxX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // panelTextMinMaxY
        // 
        this.panelTextMinMaxY.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelTextMinMaxY.Location = new System.Drawing.Point(220, 3);
        this.panelTextMinMaxY.Name = "panelTextMinMaxY";
        this.panelTextMinMaxY.Size = new System.Drawing.Size(1, 86);
        this.panelTextMinMaxY.TabIndex = 3;
        this.panelTextMinMaxY.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTextMinMaxY_Paint);
        // 
        // HistogramWithTrackBars
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Transparent;
        this.Controls.Add(this.tableLayoutPanel1);
        this.Name = "HistogramWithTrackBars";
        this.Size = new System.Drawing.Size(217, 136);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.ResumeLayout(false);

        }
        #endregion

        #endregion Wird vom Designer hinzugefügt

    }
}
