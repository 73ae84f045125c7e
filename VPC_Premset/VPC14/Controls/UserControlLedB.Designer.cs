namespace de.belderio.VPC14.Controls
{
    partial class UserControlLedB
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
            this.groupBoxLedSelect = new System.Windows.Forms.GroupBox();
            this.checkBoxGroupB = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxLedTest = new System.Windows.Forms.GroupBox();
            this.checkBoxLedTest = new System.Windows.Forms.CheckBox();
            this.groupBoxLedSelect.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBoxLedTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLedSelect
            // 
            this.groupBoxLedSelect.Controls.Add(this.checkBoxGroupB);
            this.groupBoxLedSelect.Location = new System.Drawing.Point(3, 3);
            this.groupBoxLedSelect.Name = "groupBoxLedSelect";
            this.groupBoxLedSelect.Size = new System.Drawing.Size(238, 53);
            this.groupBoxLedSelect.TabIndex = 0;
            this.groupBoxLedSelect.TabStop = false;
            this.groupBoxLedSelect.Text = "LED";
            // 
            // checkBoxGroupB
            // 
            this.checkBoxGroupB.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxGroupB.Location = new System.Drawing.Point(85, 20);
            this.checkBoxGroupB.Name = "checkBoxGroupB";
            this.checkBoxGroupB.Size = new System.Drawing.Size(68, 24);
            this.checkBoxGroupB.TabIndex = 1;
            this.checkBoxGroupB.Text = "On";
            this.checkBoxGroupB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxGroupB.UseVisualStyleBackColor = true;
            this.checkBoxGroupB.CheckedChanged += new System.EventHandler(this.LedGroupChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.groupBoxLedTest);
            this.panel1.Controls.Add(this.groupBoxLedSelect);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(244, 287);
            this.panel1.TabIndex = 1;
            // 
            // groupBoxLedTest
            // 
            this.groupBoxLedTest.Controls.Add(this.checkBoxLedTest);
            this.groupBoxLedTest.Location = new System.Drawing.Point(3, 62);
            this.groupBoxLedTest.Name = "groupBoxLedTest";
            this.groupBoxLedTest.Size = new System.Drawing.Size(238, 53);
            this.groupBoxLedTest.TabIndex = 2;
            this.groupBoxLedTest.TabStop = false;
            this.groupBoxLedTest.Text = "LED Test";
            // 
            // checkBoxLedTest
            // 
            this.checkBoxLedTest.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxLedTest.Location = new System.Drawing.Point(85, 20);
            this.checkBoxLedTest.Name = "checkBoxLedTest";
            this.checkBoxLedTest.Size = new System.Drawing.Size(68, 24);
            this.checkBoxLedTest.TabIndex = 1;
            this.checkBoxLedTest.Text = "On";
            this.checkBoxLedTest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxLedTest.UseVisualStyleBackColor = true;
            // 
            // UserControlLedB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlLedB";
            this.Size = new System.Drawing.Size(244, 287);
            this.groupBoxLedSelect.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBoxLedTest.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBoxLedSelect;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxGroupB;
        private System.Windows.Forms.GroupBox groupBoxLedTest;
        public System.Windows.Forms.CheckBox checkBoxLedTest;


    }
}
