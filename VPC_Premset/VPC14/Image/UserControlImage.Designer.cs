namespace de.belderio.VPC14.Image
{
    partial class UserControlImage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.timerLiveImage = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem200 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.BackColor = System.Drawing.Color.Black;
            this.pictureBoxImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size(284, 221);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxImage.TabIndex = 0;
            this.pictureBoxImage.TabStop = false;
            this.pictureBoxImage.DoubleClick += new System.EventHandler(this.pictureBoxImage_DoubleClick);
            this.pictureBoxImage.VisibleChanged += new System.EventHandler(this.pictureBoxImage_VisibleChanged);
            this.pictureBoxImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxImage_Paint);
            // 
            // timerLiveImage
            // 
            this.timerLiveImage.Interval = 200;
            this.timerLiveImage.Tick += new System.EventHandler(this.timerLiveImage_Tick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemScale,
            this.toolStripMenuItem50,
            this.toolStripMenuItem100,
            this.toolStripMenuItem200});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(170, 92);
            // 
            // toolStripMenuItemScale
            // 
            this.toolStripMenuItemScale.Checked = true;
            this.toolStripMenuItemScale.CheckOnClick = true;
            this.toolStripMenuItemScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemScale.Name = "toolStripMenuItemScale";
            this.toolStripMenuItemScale.Size = new System.Drawing.Size(169, 22);
            this.toolStripMenuItemScale.Text = "Fit Video to Window";
            this.toolStripMenuItemScale.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(169, 22);
            this.toolStripMenuItem50.Text = "50 %";
            this.toolStripMenuItem50.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem100
            // 
            this.toolStripMenuItem100.Name = "toolStripMenuItem100";
            this.toolStripMenuItem100.Size = new System.Drawing.Size(169, 22);
            this.toolStripMenuItem100.Text = "100 %";
            this.toolStripMenuItem100.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem200
            // 
            this.toolStripMenuItem200.Name = "toolStripMenuItem200";
            this.toolStripMenuItem200.Size = new System.Drawing.Size(169, 22);
            this.toolStripMenuItem200.Text = "200 %";
            this.toolStripMenuItem200.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // UserControlImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.pictureBoxImage);
            this.Name = "UserControlImage";
            this.Size = new System.Drawing.Size(284, 221);
            this.SizeChanged += new System.EventHandler(this.pictureBoxImage_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.Timer timerLiveImage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemScale;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem100;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem200;
    }
}
