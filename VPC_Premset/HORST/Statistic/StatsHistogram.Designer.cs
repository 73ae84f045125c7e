namespace de.belderio.HORST.Statistic
{
    partial class StatsHistogram
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.histogramWithTrackBars1 = new de.belderio.HORST.UserControls.HistogramWithTrackBars();
            this.histogramWithTrackBars2 = new de.belderio.HORST.UserControls.HistogramWithTrackBars();
            this.histogramWithTrackBars3 = new de.belderio.HORST.UserControls.HistogramWithTrackBars();
            this.histogramWithTrackBars4 = new de.belderio.HORST.UserControls.HistogramWithTrackBars();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.histogramWithTrackBars1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.histogramWithTrackBars2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.histogramWithTrackBars3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.histogramWithTrackBars4, 3, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(861, 344);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // histogramWithTrackBars1
            // 
            this.histogramWithTrackBars1._BackgroundColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars1._BarsColor = System.Drawing.Color.Red;
            this.histogramWithTrackBars1._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
            this.histogramWithTrackBars1._GradientBars = false;
            this.histogramWithTrackBars1._ValueBottom = 0;
            this.histogramWithTrackBars1._ValueInsideColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars1._ValueOutsideColor = System.Drawing.Color.White;
            this.histogramWithTrackBars1._ValueTop = 9;
            this.histogramWithTrackBars1._ViewStyle = de.belderio.HORST.UserControls.Histogram.ViewStyle.Relative;
            this.histogramWithTrackBars1._XAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars1._YAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars1.BackColor = System.Drawing.Color.Transparent;
            this.histogramWithTrackBars1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramWithTrackBars1.Location = new System.Drawing.Point(3, 3);
            this.histogramWithTrackBars1.Name = "histogramWithTrackBars1";
            this.histogramWithTrackBars1.Size = new System.Drawing.Size(209, 338);
            this.histogramWithTrackBars1.TabIndex = 0;
            this.histogramWithTrackBars1.DoubleClick += new System.EventHandler(this.histogramWithTrackBars1_DoubleClick);
            // 
            // histogramWithTrackBars2
            // 
            this.histogramWithTrackBars2._BackgroundColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars2._BarsColor = System.Drawing.Color.Lime;
            this.histogramWithTrackBars2._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
            this.histogramWithTrackBars2._GradientBars = false;
            this.histogramWithTrackBars2._ValueBottom = 0;
            this.histogramWithTrackBars2._ValueInsideColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars2._ValueOutsideColor = System.Drawing.Color.White;
            this.histogramWithTrackBars2._ValueTop = 9;
            this.histogramWithTrackBars2._ViewStyle = de.belderio.HORST.UserControls.Histogram.ViewStyle.Relative;
            this.histogramWithTrackBars2._XAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars2._YAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars2.BackColor = System.Drawing.Color.Transparent;
            this.histogramWithTrackBars2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramWithTrackBars2.Location = new System.Drawing.Point(218, 3);
            this.histogramWithTrackBars2.Name = "histogramWithTrackBars2";
            this.histogramWithTrackBars2.Size = new System.Drawing.Size(209, 338);
            this.histogramWithTrackBars2.TabIndex = 3;
            // 
            // histogramWithTrackBars3
            // 
            this.histogramWithTrackBars3._BackgroundColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars3._BarsColor = System.Drawing.Color.Lime;
            this.histogramWithTrackBars3._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
            this.histogramWithTrackBars3._GradientBars = false;
            this.histogramWithTrackBars3._ValueBottom = 0;
            this.histogramWithTrackBars3._ValueInsideColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars3._ValueOutsideColor = System.Drawing.Color.White;
            this.histogramWithTrackBars3._ValueTop = 9;
            this.histogramWithTrackBars3._ViewStyle = de.belderio.HORST.UserControls.Histogram.ViewStyle.Relative;
            this.histogramWithTrackBars3._XAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars3._YAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars3.BackColor = System.Drawing.Color.Transparent;
            this.histogramWithTrackBars3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramWithTrackBars3.Location = new System.Drawing.Point(433, 3);
            this.histogramWithTrackBars3.Name = "histogramWithTrackBars3";
            this.histogramWithTrackBars3.Size = new System.Drawing.Size(209, 338);
            this.histogramWithTrackBars3.TabIndex = 1;
            // 
            // histogramWithTrackBars4
            // 
            this.histogramWithTrackBars4._BackgroundColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars4._BarsColor = System.Drawing.Color.Blue;
            this.histogramWithTrackBars4._DrawStyle = de.belderio.HORST.UserControls.Histogram.DrawStyles.DrawBars;
            this.histogramWithTrackBars4._GradientBars = false;
            this.histogramWithTrackBars4._ValueBottom = 0;
            this.histogramWithTrackBars4._ValueInsideColor = System.Drawing.Color.Black;
            this.histogramWithTrackBars4._ValueOutsideColor = System.Drawing.Color.White;
            this.histogramWithTrackBars4._ValueTop = 9;
            this.histogramWithTrackBars4._ViewStyle = de.belderio.HORST.UserControls.Histogram.ViewStyle.Relative;
            this.histogramWithTrackBars4._XAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars4._YAxisColor = System.Drawing.Color.White;
            this.histogramWithTrackBars4.BackColor = System.Drawing.Color.Transparent;
            this.histogramWithTrackBars4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.histogramWithTrackBars4.Location = new System.Drawing.Point(648, 3);
            this.histogramWithTrackBars4.Name = "histogramWithTrackBars4";
            this.histogramWithTrackBars4.Size = new System.Drawing.Size(210, 338);
            this.histogramWithTrackBars4.TabIndex = 2;
            // 
            // StatsHistogram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StatsHistogram";
            this.Size = new System.Drawing.Size(861, 344);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private de.belderio.HORST.UserControls.HistogramWithTrackBars histogramWithTrackBars1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private de.belderio.HORST.UserControls.HistogramWithTrackBars histogramWithTrackBars4;
        private de.belderio.HORST.UserControls.HistogramWithTrackBars histogramWithTrackBars3;
        private de.belderio.HORST.UserControls.HistogramWithTrackBars histogramWithTrackBars2;

    }
}
