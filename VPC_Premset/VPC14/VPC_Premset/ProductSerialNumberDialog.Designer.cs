using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    public partial class ProductSerialNumberDialog : Form
    {
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxDataMatrixCode;
        private System.Windows.Forms.TextBox textBoxDataMatrixCode;
        private System.Windows.Forms.TextBox textBoxProductSerialNumber;
        private System.Windows.Forms.GroupBox groupBoxProductSerialNumber;
        private System.Windows.Forms.Label labelOr;
        private System.Windows.Forms.Label labelProductSerialNumber;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxDataMatrixCode = new System.Windows.Forms.GroupBox();
            this.textBoxDataMatrixCode = new System.Windows.Forms.TextBox();
            this.textBoxProductSerialNumber = new System.Windows.Forms.TextBox();
            this.groupBoxProductSerialNumber = new System.Windows.Forms.GroupBox();
            this.labelOr = new System.Windows.Forms.Label();
            this.labelProductSerialNumber = new System.Windows.Forms.Label();
            this.groupBoxDataMatrixCode.SuspendLayout();
            this.groupBoxProductSerialNumber.SuspendLayout();
            this.SuspendLayout();
            this.buttonOK.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
            this.buttonOK.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new global::System.Drawing.Point(22, 203);
            this.buttonOK.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new global::System.Drawing.Size(123, 33);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new global::System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new global::System.Drawing.Point(242, 203);
            this.buttonCancel.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new global::System.Drawing.Size(123, 33);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.groupBoxDataMatrixCode.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxDataMatrixCode.Controls.Add(this.textBoxDataMatrixCode);
            this.groupBoxDataMatrixCode.Location = new global::System.Drawing.Point(13, 14);
            this.groupBoxDataMatrixCode.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxDataMatrixCode.Name = "groupBoxDataMatrixCode";
            this.groupBoxDataMatrixCode.Padding = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxDataMatrixCode.Size = new global::System.Drawing.Size(360, 63);
            this.groupBoxDataMatrixCode.TabIndex = 0;
            this.groupBoxDataMatrixCode.TabStop = false;
            this.groupBoxDataMatrixCode.Text = "Scan Data Matrix Code of 1200ACAM1 ...";
            this.textBoxDataMatrixCode.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.textBoxDataMatrixCode.Location = new global::System.Drawing.Point(9, 29);
            this.textBoxDataMatrixCode.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBoxDataMatrixCode.Name = "textBoxDataMatrixCode";
            this.textBoxDataMatrixCode.Size = new global::System.Drawing.Size(343, 26);
            this.textBoxDataMatrixCode.TabIndex = 0;
            this.textBoxDataMatrixCode.TextChanged += new global::System.EventHandler(this.textBoxDataMatrixCode_TextChanged);
            this.textBoxProductSerialNumber.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.textBoxProductSerialNumber.Location = new global::System.Drawing.Point(9, 29);
            this.textBoxProductSerialNumber.Margin = new global::System.Windows.Forms.Padding(6, 8, 6, 8);
            this.textBoxProductSerialNumber.Name = "textBoxProductSerialNumber";
            this.textBoxProductSerialNumber.Size = new global::System.Drawing.Size(346, 26);
            this.textBoxProductSerialNumber.TabIndex = 0;
            this.textBoxProductSerialNumber.TextChanged += new global::System.EventHandler(this.textBoxProductSerialNumber_TextChanged);
            this.groupBoxProductSerialNumber.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxProductSerialNumber.Controls.Add(this.textBoxProductSerialNumber);
            this.groupBoxProductSerialNumber.Location = new global::System.Drawing.Point(13, 128);
            this.groupBoxProductSerialNumber.Margin = new global::System.Windows.Forms.Padding(6, 8, 6, 8);
            this.groupBoxProductSerialNumber.Name = "groupBoxProductSerialNumber";
            this.groupBoxProductSerialNumber.Padding = new global::System.Windows.Forms.Padding(6, 8, 6, 8);
            this.groupBoxProductSerialNumber.Size = new global::System.Drawing.Size(360, 63);
            this.groupBoxProductSerialNumber.TabIndex = 3;
            this.groupBoxProductSerialNumber.TabStop = false;
            this.groupBoxProductSerialNumber.Text = "... Enter the Serial Number of 1200ACAM1";
            this.labelOr.AutoSize = true;
            this.labelOr.Location = new global::System.Drawing.Point(150, 93);
            this.labelOr.Name = "labelOr";
            this.labelOr.Size = new global::System.Drawing.Size(55, 20);
            this.labelOr.TabIndex = 7;
            this.labelOr.Text = "... or ...";
            this.labelProductSerialNumber.Location = new global::System.Drawing.Point(22, 83);
            this.labelProductSerialNumber.Name = "labelProductSerialNumber";
            this.labelProductSerialNumber.Size = new global::System.Drawing.Size(343, 30);
            this.labelProductSerialNumber.TabIndex = 8;
            this.labelProductSerialNumber.Text = "Serial Number = ...";
            this.labelProductSerialNumber.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.labelProductSerialNumber.Visible = false;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(9f, 20f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(385, 248);
            this.ControlBox = false;
            this.Controls.Add(this.labelProductSerialNumber);
            this.Controls.Add(this.labelOr);
            this.Controls.Add(this.groupBoxDataMatrixCode);
            this.Controls.Add(this.groupBoxProductSerialNumber);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 12f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ProductSerialNumberDialog";
            this.Text = "Product Serial Number";
            this.groupBoxDataMatrixCode.ResumeLayout(false);
            this.groupBoxDataMatrixCode.PerformLayout();
            this.groupBoxProductSerialNumber.ResumeLayout(false);
            this.groupBoxProductSerialNumber.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
