using System.ComponentModel;

namespace de.belderio.VPC14.Controls
{
    partial class UserControlParams_Zallanex
    {
        private IContainer components = null;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBoxGain;
        private System.Windows.Forms.CheckBox checkBoxAGC;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxAET;
        private System.Windows.Forms.GroupBox groupBoxShutter;
        private System.Windows.Forms.TrackBar trackBarShutter;
        private System.Windows.Forms.Panel panelShutter;
        private System.Windows.Forms.TextBox textBoxShutter;
        private System.Windows.Forms.TextBox textBoxGain;
        private System.Windows.Forms.Panel panelGain;
        private System.Windows.Forms.TrackBar trackBarGain;
        private System.Windows.Forms.GroupBox groupBoxHighDyn;
        private System.Windows.Forms.CheckBox checkBoxHighDyn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxFps;
        private System.Windows.Forms.GroupBox groupBoxVersion;
        private System.Windows.Forms.TextBox textBoxFwVersion;
        private System.Windows.Forms.Label labelFwVersion;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.TextBox textBoxFwRelease;
        private System.Windows.Forms.Label label1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlParams_Zallanex));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBoxVersion = new System.Windows.Forms.GroupBox();
            this.textBoxFwRelease = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFwVersion = new System.Windows.Forms.TextBox();
            this.labelFwVersion = new System.Windows.Forms.Label();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxFps = new System.Windows.Forms.TextBox();
            this.groupBoxHighDyn = new System.Windows.Forms.GroupBox();
            this.checkBoxHighDyn = new System.Windows.Forms.CheckBox();
            this.groupBoxShutter = new System.Windows.Forms.GroupBox();
            this.checkBoxAET = new System.Windows.Forms.CheckBox();
            this.textBoxShutter = new System.Windows.Forms.TextBox();
            this.panelShutter = new System.Windows.Forms.Panel();
            this.trackBarShutter = new System.Windows.Forms.TrackBar();
            this.groupBoxGain = new System.Windows.Forms.GroupBox();
            this.panelGain = new System.Windows.Forms.Panel();
            this.trackBarGain = new System.Windows.Forms.TrackBar();
            this.textBoxGain = new System.Windows.Forms.TextBox();
            this.checkBoxAGC = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxVersion.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxHighDyn.SuspendLayout();
            this.groupBoxShutter.SuspendLayout();
            this.panelShutter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutter)).BeginInit();
            this.groupBoxGain.SuspendLayout();
            this.panelGain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGain)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBoxVersion);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBoxHighDyn);
            this.groupBox1.Controls.Add(this.groupBoxShutter);
            this.groupBox1.Controls.Add(this.groupBoxGain);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBoxVersion
            // 
            this.groupBoxVersion.Controls.Add(this.textBoxFwRelease);
            this.groupBoxVersion.Controls.Add(this.label1);
            this.groupBoxVersion.Controls.Add(this.textBoxFwVersion);
            this.groupBoxVersion.Controls.Add(this.labelFwVersion);
            this.groupBoxVersion.Controls.Add(this.textBoxSerialNumber);
            this.groupBoxVersion.Controls.Add(this.labelSerialNumber);
            resources.ApplyResources(this.groupBoxVersion, "groupBoxVersion");
            this.groupBoxVersion.Name = "groupBoxVersion";
            this.groupBoxVersion.TabStop = false;
            // 
            // textBoxFwRelease
            // 
            resources.ApplyResources(this.textBoxFwRelease, "textBoxFwRelease");
            this.textBoxFwRelease.Name = "textBoxFwRelease";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxFwVersion
            // 
            resources.ApplyResources(this.textBoxFwVersion, "textBoxFwVersion");
            this.textBoxFwVersion.Name = "textBoxFwVersion";
            // 
            // labelFwVersion
            // 
            resources.ApplyResources(this.labelFwVersion, "labelFwVersion");
            this.labelFwVersion.Name = "labelFwVersion";
            // 
            // textBoxSerialNumber
            // 
            resources.ApplyResources(this.textBoxSerialNumber, "textBoxSerialNumber");
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxFps);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxFps
            // 
            this.textBoxFps.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxFps, "textBoxFps");
            this.textBoxFps.Name = "textBoxFps";
            // 
            // groupBoxHighDyn
            // 
            this.groupBoxHighDyn.Controls.Add(this.checkBoxHighDyn);
            resources.ApplyResources(this.groupBoxHighDyn, "groupBoxHighDyn");
            this.groupBoxHighDyn.Name = "groupBoxHighDyn";
            this.groupBoxHighDyn.TabStop = false;
            // 
            // checkBoxHighDyn
            // 
            resources.ApplyResources(this.checkBoxHighDyn, "checkBoxHighDyn");
            this.checkBoxHighDyn.Name = "checkBoxHighDyn";
            this.checkBoxHighDyn.UseVisualStyleBackColor = true;
            this.checkBoxHighDyn.CheckedChanged += new System.EventHandler(this.checkBoxHighDyn_CheckedChanged);
            // 
            // groupBoxShutter
            // 
            this.groupBoxShutter.Controls.Add(this.checkBoxAET);
            this.groupBoxShutter.Controls.Add(this.textBoxShutter);
            this.groupBoxShutter.Controls.Add(this.panelShutter);
            resources.ApplyResources(this.groupBoxShutter, "groupBoxShutter");
            this.groupBoxShutter.Name = "groupBoxShutter";
            this.groupBoxShutter.TabStop = false;
            // 
            // checkBoxAET
            // 
            resources.ApplyResources(this.checkBoxAET, "checkBoxAET");
            this.checkBoxAET.Name = "checkBoxAET";
            this.checkBoxAET.UseVisualStyleBackColor = true;
            this.checkBoxAET.CheckedChanged += new System.EventHandler(this.AETChanged);
            // 
            // textBoxShutter
            // 
            this.textBoxShutter.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxShutter, "textBoxShutter");
            this.textBoxShutter.Name = "textBoxShutter";
            // 
            // panelShutter
            // 
            this.panelShutter.Controls.Add(this.trackBarShutter);
            resources.ApplyResources(this.panelShutter, "panelShutter");
            this.panelShutter.Name = "panelShutter";
            // 
            // trackBarShutter
            // 
            resources.ApplyResources(this.trackBarShutter, "trackBarShutter");
            this.trackBarShutter.Name = "trackBarShutter";
            this.trackBarShutter.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // groupBoxGain
            // 
            this.groupBoxGain.Controls.Add(this.panelGain);
            this.groupBoxGain.Controls.Add(this.textBoxGain);
            this.groupBoxGain.Controls.Add(this.checkBoxAGC);
            resources.ApplyResources(this.groupBoxGain, "groupBoxGain");
            this.groupBoxGain.Name = "groupBoxGain";
            this.groupBoxGain.TabStop = false;
            // 
            // panelGain
            // 
            this.panelGain.Controls.Add(this.trackBarGain);
            resources.ApplyResources(this.panelGain, "panelGain");
            this.panelGain.Name = "panelGain";
            // 
            // trackBarGain
            // 
            resources.ApplyResources(this.trackBarGain, "trackBarGain");
            this.trackBarGain.Name = "trackBarGain";
            this.trackBarGain.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // textBoxGain
            // 
            this.textBoxGain.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxGain, "textBoxGain");
            this.textBoxGain.Name = "textBoxGain";
            // 
            // checkBoxAGC
            // 
            resources.ApplyResources(this.checkBoxAGC, "checkBoxAGC");
            this.checkBoxAGC.Name = "checkBoxAGC";
            this.checkBoxAGC.UseVisualStyleBackColor = true;
            this.checkBoxAGC.CheckedChanged += new System.EventHandler(this.AGCChanged);
            // 
            // UserControlParams_Zallanex
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlParams_Melrovex";
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxVersion.ResumeLayout(false);
            this.groupBoxVersion.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxHighDyn.ResumeLayout(false);
            this.groupBoxHighDyn.PerformLayout();
            this.groupBoxShutter.ResumeLayout(false);
            this.groupBoxShutter.PerformLayout();
            this.panelShutter.ResumeLayout(false);
            this.panelShutter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarShutter)).EndInit();
            this.groupBoxGain.ResumeLayout(false);
            this.groupBoxGain.PerformLayout();
            this.panelGain.ResumeLayout(false);
            this.panelGain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
