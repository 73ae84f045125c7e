/*
 * Captures a product serial number from a scanned data matrix code or, in Service mode, from
 * manual entry. The constructor chooses which inputs are shown from the process type. The
 * TextChanged handlers fill the two string fields, which the read-only properties expose after the
 * dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    public partial class ProductSerialNumberDialog : Form
    {
        string prodSerNum;
        string dataMatrixCode;
        private System.ComponentModel.IContainer components = null;
        ProcessType processType;

        public ProductSerialNumberDialog(ProcessType processType)
        {
            InitializeComponent();
            this.processType = processType;
            groupBoxDataMatrixCode.Text = "Scan Product Data Matrix Code";
            // Service mode shows the manual entry group and the "or" label. Other modes shrink the
            // form to the scan box, and the result label stays hidden until a full scan arrives.
            if (processType == ProcessType.Service)
            {
                groupBoxProductSerialNumber.Text = "... Enter the Product Serial Number";
                groupBoxProductSerialNumber.Visible = true;
                labelOr.Visible = true;
                labelProductSerialNumber.Visible = false;
                this.Size = new Size(401, 286);
            }
            else
            {
                groupBoxProductSerialNumber.Visible = false;
                labelOr.Visible = false;
                labelProductSerialNumber.Visible = false;
                this.Size = new Size(401, 210); 
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            prodSerNum = null;
            dataMatrixCode = null;
        }

        public string ProductSerialNumber
        {
            get
            {
                return prodSerNum;
            }
        }

        public string DataMatrixCode
        {
            get
            {
                return dataMatrixCode;
            }
        }

        private void textBoxDataMatrixCode_TextChanged(object sender, EventArgs e)
        {
            // Shorter text stores nothing, so a partial scan keeps earlier values. For example, a
            // 33-character code yields the characters at indices 22 through 26.
            if (textBoxDataMatrixCode.Text.Length >= 33)
            {
                dataMatrixCode = textBoxDataMatrixCode.Text;
                prodSerNum = textBoxDataMatrixCode.Text.Substring(22, 5);

                switch (processType)
                {
                    case ProcessType.Service:
                        // Setting this text raises textBoxProductSerialNumber_TextChanged, which
                        // assigns the same value to prodSerNum again.
                        textBoxProductSerialNumber.Text = prodSerNum;
                        break;
                    default:
                        labelProductSerialNumber.Text = "Serial Number = " + prodSerNum;
                        labelProductSerialNumber.Visible = true;
                        break;
                }
            }
        }

        private void textBoxProductSerialNumber_TextChanged(object sender, EventArgs e)
        {
            // Manual edits replace a scanned serial number, but dataMatrixCode keeps the scanned
            // code.
            prodSerNum = textBoxProductSerialNumber.Text;
        }
    }
}
