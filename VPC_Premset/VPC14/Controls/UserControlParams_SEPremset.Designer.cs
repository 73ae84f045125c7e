namespace de.belderio.VPC14.Controls
{
    partial class UserControlParams_SEPremset
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.checkBoxAGC = new System.Windows.Forms.CheckBox();
            this.trackBarGain = new System.Windows.Forms.TrackBar();
            this.groupBoxVersion = new System.Windows.Forms.GroupBox();
            this.textBoxFwRelease = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFwVersion = new System.Windows.Forms.TextBox();
            this.labelFwVersion = new System.Windows.Forms.Label();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.panelGain = new System.Windows.Forms.Panel();
            this.trackBarShutter = new System.Windows.Forms.TrackBar();
            this.checkBoxAET = new System.Windows.Forms.CheckBox();
            this.textBoxShutter = new System.Windows.Forms.TextBox();
            this.panelShutter = new System.Windows.Forms.Panel();
            this.checkBoxHighDyn = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxFps = new System.Windows.Forms.TextBox();
            this.textBoxGain = new System.Windows.Forms.TextBox();
            this.groupBoxHighDyn = new System.Windows.Forms.GroupBox();
            this.groupBoxShutter = new System.Windows.Forms.GroupBox();
            this.groupBoxGain = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGain)).BeginInit();
            this.groupBoxVersion.SuspendLayout();
            this.panelGain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutter)).BeginInit();
            this.panelShutter.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxHighDyn.SuspendLayout();
            this.groupBoxShutter.SuspendLayout();
            this.groupBoxGain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAGC
            // 
            this.checkBoxAGC.Enabled = false;
            this.checkBoxAGC.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.checkBoxAGC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAGC.Location = new System.Drawing.Point(117, 44);
            this.checkBoxAGC.Name = "checkBoxAGC";
            this.checkBoxAGC.Size = new System.Drawing.Size(100, 24);
            this.checkBoxAGC.TabIndex = 1;
            this.checkBoxAGC.Text = "Automatic";
            this.checkBoxAGC.UseVisualStyleBackColor = true;
            this.checkBoxAGC.CheckedChanged += new System.EventHandler(this.AGCChanged);
            // 
            // trackBarGain
            // 
            this.trackBarGain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarGain.Enabled = false;
            this.trackBarGain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.trackBarGain.Location = new System.Drawing.Point(0, 0);
            this.trackBarGain.Name = "trackBarGain";
            this.trackBarGain.Size = new System.Drawing.Size(222, 29);
            this.trackBarGain.TabIndex = 4;
            this.trackBarGain.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // groupBoxVersion
            // 
            this.groupBoxVersion.Controls.Add(this.textBoxFwRelease);
            this.groupBoxVersion.Controls.Add(this.label1);
            this.groupBoxVersion.Controls.Add(this.textBoxFwVersion);
            this.groupBoxVersion.Controls.Add(this.labelFwVersion);
            this.groupBoxVersion.Controls.Add(this.textBoxSerialNumber);
            this.groupBoxVersion.Controls.Add(this.labelSerialNumber);
            this.groupBoxVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.groupBoxVersion.Location = new System.Drawing.Point(7, 218);
            this.groupBoxVersion.Name = "groupBoxVersion";
            this.groupBoxVersion.Size = new System.Drawing.Size(332, 108);
            this.groupBoxVersion.TabIndex = 3;
            this.groupBoxVersion.TabStop = false;
            this.groupBoxVersion.Text = "Version Numbers";
            // 
            // textBoxFwRelease
            // 
            this.textBoxFwRelease.Enabled = false;
            this.textBoxFwRelease.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxFwRelease.Location = new System.Drawing.Point(139, 80);
            this.textBoxFwRelease.Name = "textBoxFwRelease";
            this.textBoxFwRelease.Size = new System.Drawing.Size(184, 22);
            this.textBoxFwRelease.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(8, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Firmware Release";
            // 
            // textBoxFwVersion
            // 
            this.textBoxFwVersion.Enabled = false;
            this.textBoxFwVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxFwVersion.Location = new System.Drawing.Point(139, 52);
            this.textBoxFwVersion.Name = "textBoxFwVersion";
            this.textBoxFwVersion.Size = new System.Drawing.Size(184, 22);
            this.textBoxFwVersion.TabIndex = 3;
            // 
            // labelFwVersion
            // 
            this.labelFwVersion.AutoSize = true;
            this.labelFwVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelFwVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelFwVersion.Location = new System.Drawing.Point(8, 55);
            this.labelFwVersion.Name = "labelFwVersion";
            this.labelFwVersion.Size = new System.Drawing.Size(128, 16);
            this.labelFwVersion.TabIndex = 2;
            this.labelFwVersion.Text = "Firmware Version";
            // 
            // textBoxSerialNumber
            // 
            this.textBoxSerialNumber.Enabled = false;
            this.textBoxSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxSerialNumber.Location = new System.Drawing.Point(139, 23);
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.Size = new System.Drawing.Size(184, 22);
            this.textBoxSerialNumber.TabIndex = 1;
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelSerialNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSerialNumber.Location = new System.Drawing.Point(7, 26);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(107, 16);
            this.labelSerialNumber.TabIndex = 0;
            this.labelSerialNumber.Text = "Serial Number";
            // 
            // panelGain
            // 
            this.panelGain.Controls.Add(this.trackBarGain);
            this.panelGain.Location = new System.Drawing.Point(7, 20);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new System.Drawing.Size(222, 29);
            this.panelGain.TabIndex = 6;
            // 
            // trackBarShutter
            // 
            this.trackBarShutter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarShutter.Enabled = false;
            this.trackBarShutter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.trackBarShutter.Location = new System.Drawing.Point(0, 0);
            this.trackBarShutter.Name = "trackBarShutter";
            this.trackBarShutter.Size = new System.Drawing.Size(223, 29);
            this.trackBarShutter.TabIndex = 4;
            this.trackBarShutter.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // checkBoxAET
            // 
            this.checkBoxAET.Enabled = false;
            this.checkBoxAET.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.checkBoxAET.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAET.Location = new System.Drawing.Point(116, 44);
            this.checkBoxAET.Name = "checkBoxAET";
            this.checkBoxAET.Size = new System.Drawing.Size(100, 24);
            this.checkBoxAET.TabIndex = 2;
            this.checkBoxAET.Text = "Automatic";
            this.checkBoxAET.UseVisualStyleBackColor = true;
            this.checkBoxAET.CheckedChanged += new System.EventHandler(this.AETChanged);
            // 
            // textBoxShutter
            // 
            this.textBoxShutter.BackColor = System.Drawing.Color.White;
            this.textBoxShutter.Enabled = false;
            this.textBoxShutter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBoxShutter.Location = new System.Drawing.Point(235, 18);
            this.textBoxShutter.Name = "textBoxShutter";
            this.textBoxShutter.Size = new System.Drawing.Size(88, 26);
            this.textBoxShutter.TabIndex = 5;
            // 
            // panelShutter
            // 
            this.panelShutter.Controls.Add(this.trackBarShutter);
            this.panelShutter.Location = new System.Drawing.Point(6, 20);
            this.panelShutter.Name = "panelShutter";
            this.panelShutter.Size = new System.Drawing.Size(223, 29);
            this.panelShutter.TabIndex = 4;
            // 
            // checkBoxHighDyn
            // 
            this.checkBoxHighDyn.AutoSize = true;
            this.checkBoxHighDyn.Enabled = false;
            this.checkBoxHighDyn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxHighDyn.Location = new System.Drawing.Point(30, 30);
            this.checkBoxHighDyn.Name = "checkBoxHighDyn";
            this.checkBoxHighDyn.Size = new System.Drawing.Size(91, 24);
            this.checkBoxHighDyn.TabIndex = 0;
            this.checkBoxHighDyn.Text = "On / Off";
            this.checkBoxHighDyn.UseVisualStyleBackColor = true;
            this.checkBoxHighDyn.CheckedChanged += new System.EventHandler(this.checkBoxHighDyn_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxFps);
            this.groupBox2.Location = new System.Drawing.Point(7, 160);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(332, 58);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Frames per Second";
            // 
            // textBoxFps
            // 
            this.textBoxFps.BackColor = System.Drawing.Color.White;
            this.textBoxFps.Enabled = false;
            this.textBoxFps.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBoxFps.Location = new System.Drawing.Point(106, 24);
            this.textBoxFps.Name = "textBoxFps";
            this.textBoxFps.Size = new System.Drawing.Size(121, 26);
            this.textBoxFps.TabIndex = 8;
            // 
            // textBoxGain
            // 
            this.textBoxGain.BackColor = System.Drawing.Color.White;
            this.textBoxGain.Enabled = false;
            this.textBoxGain.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBoxGain.Location = new System.Drawing.Point(235, 18);
            this.textBoxGain.Name = "textBoxGain";
            this.textBoxGain.Size = new System.Drawing.Size(88, 26);
            this.textBoxGain.TabIndex = 7;
            // 
            // groupBoxHighDyn
            // 
            this.groupBoxHighDyn.Controls.Add(this.checkBoxHighDyn);
            this.groupBoxHighDyn.Location = new System.Drawing.Point(87, 180);
            this.groupBoxHighDyn.Name = "groupBoxHighDyn";
            this.groupBoxHighDyn.Size = new System.Drawing.Size(157, 68);
            this.groupBoxHighDyn.TabIndex = 3;
            this.groupBoxHighDyn.TabStop = false;
            this.groupBoxHighDyn.Text = "High Dyn. Mode";
            this.groupBoxHighDyn.Visible = false;
            // 
            // groupBoxShutter
            // 
            this.groupBoxShutter.Controls.Add(this.checkBoxAET);
            this.groupBoxShutter.Controls.Add(this.textBoxShutter);
            this.groupBoxShutter.Controls.Add(this.panelShutter);
            this.groupBoxShutter.Location = new System.Drawing.Point(7, 22);
            this.groupBoxShutter.Name = "groupBoxShutter";
            this.groupBoxShutter.Size = new System.Drawing.Size(332, 69);
            this.groupBoxShutter.TabIndex = 2;
            this.groupBoxShutter.TabStop = false;
            this.groupBoxShutter.Text = "Exposure Time";
            // 
            // groupBoxGain
            // 
            this.groupBoxGain.Controls.Add(this.panelGain);
            this.groupBoxGain.Controls.Add(this.textBoxGain);
            this.groupBoxGain.Controls.Add(this.checkBoxAGC);
            this.groupBoxGain.Location = new System.Drawing.Point(7, 91);
            this.groupBoxGain.Name = "groupBoxGain";
            this.groupBoxGain.Size = new System.Drawing.Size(332, 69);
            this.groupBoxGain.TabIndex = 1;
            this.groupBoxGain.TabStop = false;
            this.groupBoxGain.Text = "Gain / Brightness";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBoxVersion);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBoxHighDyn);
            this.groupBox1.Controls.Add(this.groupBoxShutter);
            this.groupBox1.Controls.Add(this.groupBoxGain);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(346, 332);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Camera Parameters";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(353, 337);
            this.panel1.TabIndex = 2;
            // 
            // UserControlParams_SEPremset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlParams_SEPremset";
            this.Size = new System.Drawing.Size(353, 337);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGain)).EndInit();
            this.groupBoxVersion.ResumeLayout(false);
            this.groupBoxVersion.PerformLayout();
            this.panelGain.ResumeLayout(false);
            this.panelGain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutter)).EndInit();
            this.panelShutter.ResumeLayout(false);
            this.panelShutter.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxHighDyn.ResumeLayout(false);
            this.groupBoxHighDyn.PerformLayout();
            this.groupBoxShutter.ResumeLayout(false);
            this.groupBoxShutter.PerformLayout();
            this.groupBoxGain.ResumeLayout(false);
            this.groupBoxGain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBoxAGC;
        private System.Windows.Forms.TrackBar trackBarGain;
        private System.Windows.Forms.GroupBox groupBoxVersion;
        private System.Windows.Forms.TextBox textBoxFwRelease;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxFwVersion;
        private System.Windows.Forms.Label labelFwVersion;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Panel panelGain;
        private System.Windows.Forms.TrackBar trackBarShutter;
        private System.Windows.Forms.CheckBox checkBoxAET;
        private System.Windows.Forms.TextBox textBoxShutter;
        private System.Windows.Forms.Panel panelShutter;
        private System.Windows.Forms.CheckBox checkBoxHighDyn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxFps;
        private System.Windows.Forms.TextBox textBoxGain;
        private System.Windows.Forms.GroupBox groupBoxHighDyn;
        private System.Windows.Forms.GroupBox groupBoxShutter;
        private System.Windows.Forms.GroupBox groupBoxGain;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
    }
}
