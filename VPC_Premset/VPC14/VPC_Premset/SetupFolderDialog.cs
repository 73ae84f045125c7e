/*
 * A modal dialog that collects a setup folder and a choice of field IDs. The constructor only
 * stores the tank and the current field ID. The field ID list is built when DatabaseFolder is set,
 * from the tank's camera IDs or, when there is no tank array, from the single field ID, and it
 * keeps only IDs whose ini file exists in that folder. Every listed ID starts checked, and
 * FieldIdFiles returns the ones still checked. The folder can be typed or picked with a folder
 * browser; OK and Cancel only set the dialog result and validate nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Asks for the setup folder and shows the field IDs of the tank's cameras whose ini files are in the database folder.
    /// </summary>
    public class SetupFolderDialog : Form
    {
        /// <summary>
        /// May be null; then the single field ID is used instead.
        /// </summary>
        private Tank tank;
        private string fieldID;
        /// <summary>
        /// Prefix for the ini paths, joined to the field ID with no separator, so it must end in a
        /// backslash; for example, a folder ending in \Db\ plus F1 plus .ini gives ...\Db\F1.ini.
        /// </summary>
        private string databaseFolder = "";

        private GroupBox groupBoxSetupFolder;
        private TextBox textBoxSetupFolder;
        private Button buttonBrowse;
        private GroupBox groupBoxFieldIds;
        private CheckedListBox checkedListBoxFieldIds;
        private Button buttonOK;
        private Button buttonCancel;

        public SetupFolderDialog(Tank tank, string fieldID)
        {
            this.tank = tank;
            this.fieldID = fieldID;

            this.groupBoxSetupFolder = new GroupBox();
            this.textBoxSetupFolder = new TextBox();
            this.buttonBrowse = new Button();
            this.groupBoxFieldIds = new GroupBox();
            this.checkedListBoxFieldIds = new CheckedListBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.groupBoxSetupFolder.SuspendLayout();
            this.groupBoxFieldIds.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxSetupFolder
            // 
            this.textBoxSetupFolder.Location = new Point(9, 29);
            this.textBoxSetupFolder.Name = "textBoxSetupFolder";
            this.textBoxSetupFolder.Size = new Size(330, 26);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new Point(345, 27);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(40, 30);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // groupBoxSetupFolder
            // 
            this.groupBoxSetupFolder.Controls.Add(this.textBoxSetupFolder);
            this.groupBoxSetupFolder.Controls.Add(this.buttonBrowse);
            this.groupBoxSetupFolder.Location = new Point(13, 14);
            this.groupBoxSetupFolder.Size = new Size(395, 68);
            this.groupBoxSetupFolder.Text = "Setup Folder";
            // 
            // checkedListBoxFieldIds
            // 
            this.checkedListBoxFieldIds.CheckOnClick = true;
            this.checkedListBoxFieldIds.Location = new Point(9, 29);
            this.checkedListBoxFieldIds.Name = "checkedListBoxFieldIds";
            this.checkedListBoxFieldIds.Size = new Size(376, 130);
            // 
            // groupBoxFieldIds
            // 
            this.groupBoxFieldIds.Controls.Add(this.checkedListBoxFieldIds);
            this.groupBoxFieldIds.Location = new Point(13, 92);
            this.groupBoxFieldIds.Size = new Size(395, 170);
            this.groupBoxFieldIds.Text = "Field IDs";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(22, 275);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(123, 33);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(276, 275);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(123, 33);
            this.buttonCancel.Text = "Cancel";
            // 
            // SetupFolderDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(420, 320);
            this.Controls.Add(this.groupBoxSetupFolder);
            this.Controls.Add(this.groupBoxFieldIds);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupFolderDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create Setup";
            this.groupBoxSetupFolder.ResumeLayout(false);
            this.groupBoxFieldIds.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public string DatabaseFolder
        {
            // Write-only: each assignment clears and rebuilds the field ID list, so the list stays
            // empty until this is set after construction.
            set
            {
                databaseFolder = value;
                FillFieldIdList();
            }
        }

        public string SetupFolder
        {
            // Returned as typed; the dialog does not check that the folder exists.
            get { return textBoxSetupFolder.Text; }
            set { textBoxSetupFolder.Text = value; }
        }

        /// <summary>
        /// Base names of the checked field ini files.
        /// </summary>
        public string[] FieldIdFiles
        {
            get
            {
                // Holds the checked items in list order. They are the field ID strings added by
                // FillFieldIdList, so they copy into a string array. The array is empty when
                // nothing is checked or the list was never filled.
                string[] files = new string[checkedListBoxFieldIds.CheckedItems.Count];
                checkedListBoxFieldIds.CheckedItems.CopyTo(files, 0);
                return files;
            }
        }

        // the field IDs of the tank's cameras (else the current one) that have an ini file in the database folder
        private void FillFieldIdList()
        {
            checkedListBoxFieldIds.Items.Clear();

            List<string> fieldIds = new List<string>();
            // A tank with a camera ID array wins even when the array is empty; the current field
            // ID is used only when there is no tank or no array.
            if (tank != null && tank.CameraIDArray != null)
            {
                fieldIds.AddRange(tank.CameraIDArray);
            }
            else if (!String.IsNullOrEmpty(fieldID))
            {
                fieldIds.Add(fieldID);
            }

            foreach (string id in fieldIds)
            {
                // Skips repeated IDs and IDs without an ini file; for example, IDs F1, F1, F2 with
                // only F1.ini present give the single entry F1.
                if (!checkedListBoxFieldIds.Items.Contains(id) && File.Exists(databaseFolder + id + ".ini"))
                {
                    // Added checked, so every ID found is selected by default.
                    checkedListBoxFieldIds.Items.Add(id, true);
                }
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // Starts at the current folder text and changes it only when the user confirms
                // with OK.
                folderBrowserDialog.SelectedPath = SetupFolder;
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetupFolder = folderBrowserDialog.SelectedPath;
                }
            }
        }
    }
}
