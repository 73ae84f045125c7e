/*
 * A modal password prompt that maps the typed password to a ProcessType. On OK, the handler opens
 * the application ini file under the common application data folder and compares the entry with
 * each stored process password in a fixed order, keeping the first match. The button's
 * DialogResult then closes the dialog with OK whether or not anything matched. Callers read
 * ProcessType afterwards, where NoType means no match or a file that could not be opened.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Helpers;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Password box: the password entered picks the process. The passwords are the keys Parameter, Production,
    /// Service, Verification and User of section [Password] in CommonApplicationData\Belderio\appName.ini.
    /// </summary>
    public class PremsetPasswordDialog : Form
    {
        private string appName;
        /// <summary>
        /// Stays NoType until a password matches; it is reset on every OK click.
        /// </summary>
        private ProcessType processType = ProcessType.NoType;

        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonOK;
        private Button buttonCancel;

        public PremsetPasswordDialog(string appName)
        {
            this.appName = appName;

            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 15);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new Point(12, 40);
            this.textBoxPassword.Name = "textBoxPassword";
            // Masks the input with asterisks.
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(296, 26);
            this.textBoxPassword.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(12, 85);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(120, 33);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(188, 85);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(120, 33);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // PremsetPasswordDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(320, 130);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PremsetPasswordDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "View Port Camera Premset - Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public ProcessType ProcessType
        {
            get { return processType; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Reset first, so a failed open or a wrong password never keeps a type from an earlier
            // showing of the same dialog.
            processType = ProcessType.NoType;

            string iniFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            Inifile iniFile = new Inifile();
            if (!iniFile.Open(iniFileName, Inifile.Modes.Read))
            {
                return;
            }
            try
            {
                // Checked in this order, and the loop stops at the first hit, so if two keys hold
                // the same password the earlier type wins, for example Parameter before User.
                ProcessType[] processTypes = { ProcessType.Parameter, ProcessType.Production, ProcessType.Service, ProcessType.Verification, ProcessType.User };
                foreach (ProcessType type in processTypes)
                {
                    string password = iniFile.ReadString("Password", type.ToString(), "");
                    // An empty or missing key never matches, so an empty entry cannot select a
                    // type; the comparison is exact and case-sensitive.
                    if (password != "" && password == textBoxPassword.Text)
                    {
                        processType = type;
                        break;
                    }
                }
            }
            finally
            {
                // Closed even if reading throws.
                iniFile.Close();
            }
        }
    }
}
