/*
 * A modal prompt for a product number that can be typed, scanned or picked from a list built from
 * the given VariantProductNumber entries. OK stays disabled until the trimmed text equals one of
 * the listed numbers, so the dialog ends with OK only on a known number. Cancel or Escape ends it
 * otherwise. The title shows the process type the number is asked for, and callers read the
 * trimmed entry through ProductNumber.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Asks for the product number (scanned or chosen from the product numbers of the ini file).
    /// </summary>
    public class ProductNumberDialog : Form
    {
        private ProcessType processType;

        private GroupBox groupBoxProductNumber;
        private ComboBox comboBoxProductNumber;
        private Button buttonOK;
        private Button buttonCancel;

        public ProductNumberDialog(List<VariantProductNumber> productNumberList, ProcessType processType)
        {
            this.processType = processType;

            this.groupBoxProductNumber = new GroupBox();
            this.comboBoxProductNumber = new ComboBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.groupBoxProductNumber.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxProductNumber
            // 
            this.comboBoxProductNumber.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBoxProductNumber.Location = new Point(9, 29);
            this.comboBoxProductNumber.Name = "comboBoxProductNumber";
            this.comboBoxProductNumber.Size = new Size(343, 28);
            this.comboBoxProductNumber.TabIndex = 0;
            this.comboBoxProductNumber.TextChanged += new EventHandler(this.comboBoxProductNumber_TextChanged);
            // A null list leaves the box empty, so OK can never be enabled and only Cancel ends
            // the dialog.
            if (productNumberList != null)
            {
                foreach (VariantProductNumber variantProductNumber in productNumberList)
                {
                    this.comboBoxProductNumber.Items.Add(variantProductNumber.productNumber);
                }
            }
            // 
            // groupBoxProductNumber
            // 
            this.groupBoxProductNumber.Controls.Add(this.comboBoxProductNumber);
            this.groupBoxProductNumber.Location = new Point(13, 14);
            this.groupBoxProductNumber.Name = "groupBoxProductNumber";
            this.groupBoxProductNumber.Size = new Size(360, 70);
            this.groupBoxProductNumber.TabStop = false;
            this.groupBoxProductNumber.Text = "Scan or select the Product Number";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            // Disabled until the text matches a list entry.
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new Point(22, 100);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(123, 33);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(242, 100);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(123, 33);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // ProductNumberDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(385, 175);
            // With no control box there is no close button, so the dialog ends only through its
            // buttons or the Escape key.
            this.ControlBox = false;
            this.Controls.Add(this.groupBoxProductNumber);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ProductNumberDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Product Number (" + processType.ToString() + ")";
            this.groupBoxProductNumber.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public string ProductNumber
        {
            // Trimmed, so an entry of " A1 " is returned and matched as "A1".
            get { return comboBoxProductNumber.Text.Trim(); }
        }

        private void comboBoxProductNumber_TextChanged(object sender, EventArgs e)
        {
            // Runs for typing and for list selection alike. For example, with an item "A1", the
            // text "A1 " enables OK and "A" does not.
            buttonOK.Enabled = comboBoxProductNumber.Items.Contains(ProductNumber);
        }
    }
}
