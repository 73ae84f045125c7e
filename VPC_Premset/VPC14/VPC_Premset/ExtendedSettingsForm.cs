/*
 * Edits, loads and saves the texts, symbol choices and X/Y positions of six rows per reference
 * image: a label, three phase texts and two symbol slots, for both the connect image and the
 * ground image. The constructor builds both group boxes from parallel jagged arrays indexed
 * [image][row] and fills them with defaults. ReadIniFile and WriteSpecialIniFile map those same
 * indices onto ini sections and keys. Every user edit copies the symbol choices into the public
 * symbol fields and raises SettingsChanged, except while SetValues is filling the controls. A user
 * close only hides the form, so the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Helpers;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Texts, positions and symbols of the labels on the two reference images (1 = [ConnectImage], 2 = [GroundImage]),
    /// kept in the field ini file (SpecialIniFile).
    /// </summary>
    public class ExtendedSettingsForm : Form
    {
        public delegate void ExtSettingsChangedEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised after each user edit and after Save, once TakeSymbols has run, so listeners
        /// already see the new values in the public controls and symbol fields.
        /// </summary>
        public event ExtSettingsChangedEventHandler SettingsChanged;

        /// <summary>
        /// Symbol file names per image, where the digit is the image (1 = connect image, 2 = ground
        /// image). TakeSymbols copies them from the combo boxes, and the initial values equal the
        /// SetValues defaults.
        /// </summary>
        public string connect1Symbol = "ConnectOnSymbol.png";
        public string ground1Symbol = NoSymbol;
        public string connect2Symbol = "ConnectOffSymbol.png";
        public string ground2Symbol = "GroundOffSymbol.png";

        /// <summary>
        /// Created in the constructor and also reachable through the texts, posX and posY arrays,
        /// so both paths lead to the same control objects.
        /// </summary>
        public TextBox textBoxLabel1, textBoxA1Text, textBoxB1Text, textBoxC1Text;
        public TextBox textBoxLabel2, textBoxA2Text, textBoxB2Text, textBoxC2Text;
        public TrackBar trackBarLabel1PosX, trackBarLabel1PosY, trackBarLabel2PosX, trackBarLabel2PosY;
        public TrackBar trackBarLabelA1PosX, trackBarLabelA1PosY, trackBarLabelB1PosX, trackBarLabelB1PosY, trackBarLabelC1PosX, trackBarLabelC1PosY;
        public TrackBar trackBarLabelA2PosX, trackBarLabelA2PosY, trackBarLabelB2PosX, trackBarLabelB2PosY, trackBarLabelC2PosX, trackBarLabelC2PosY;
        public TrackBar trackBarConnectSymbol1PosX, trackBarConnectSymbol1PosY, trackBarGroundSymbol1PosX, trackBarGroundSymbol1PosY;
        public TrackBar trackBarConnectSymbol2PosX, trackBarConnectSymbol2PosY, trackBarGroundSymbol2PosX, trackBarGroundSymbol2PosY;

        private const string NoSymbol = "No Symbol";
        private const string NoText = "No Text";
        /// <summary>
        /// Ini section per image index: 0 is the connect image, 1 the ground image.
        /// </summary>
        private static readonly string[] sections = { "ConnectImage", "GroundImage" };
        /// <summary>
        /// Combo box items in this order; index 0 (NoSymbol) is also the fallback for a name read
        /// from a file that is not in this list.
        /// </summary>
        private static readonly string[] symbolNames = { NoSymbol, "ConnectOnSymbol.png", "ConnectOffSymbol.png", "GroundOffSymbol.png" };

        private string specialIniFile = "";
        private string appName = "VPC_Premset";
        private bool settingsLoaded = false;
        /// <summary>
        /// True while SetValues assigns control values, so Value_Changed ignores the change events
        /// those assignments raise.
        /// </summary>
        private bool loading = false;

        // per image (0 = connect, 1 = ground): rows Label, PhaseA, PhaseB, PhaseC, ConnectSymbol, GroundSymbol
        private TextBox[][] texts;
        /// <summary>
        /// Two combo boxes per image, [0] for the connect symbol and [1] for the ground symbol,
        /// matching rows 4 and 5 of posX and posY.
        /// </summary>
        private ComboBox[][] symbols = { new ComboBox[2], new ComboBox[2] };
        /// <summary>
        /// Six track bars per image, one per row in row-name order; X runs 0..266 and Y runs
        /// 0..194.
        /// </summary>
        private TrackBar[][] posX;
        private TrackBar[][] posY;

        private Button buttonSave;
        private Button buttonClose;

        public ExtendedSettingsForm(Form parentForm)
        {
            // appName names the default ini file; a parent of any other type leaves the preset
            // value.
            if (parentForm is ZallanexMainForm)
            {
                appName = (parentForm as ZallanexMainForm).appName;
            }
            this.Owner = parentForm;

            // The assignments inside the initializers put the same controls into the public fields
            // and the arrays, so row r of texts, posX and posY belongs to one line of the form.
            texts = new TextBox[][] {
                new TextBox[] { textBoxLabel1 = new TextBox(), textBoxA1Text = new TextBox(), textBoxB1Text = new TextBox(), textBoxC1Text = new TextBox() },
                new TextBox[] { textBoxLabel2 = new TextBox(), textBoxA2Text = new TextBox(), textBoxB2Text = new TextBox(), textBoxC2Text = new TextBox() } };
            posX = new TrackBar[][] {
                new TrackBar[] { trackBarLabel1PosX = new TrackBar(), trackBarLabelA1PosX = new TrackBar(), trackBarLabelB1PosX = new TrackBar(), trackBarLabelC1PosX = new TrackBar(), trackBarConnectSymbol1PosX = new TrackBar(), trackBarGroundSymbol1PosX = new TrackBar() },
                new TrackBar[] { trackBarLabel2PosX = new TrackBar(), trackBarLabelA2PosX = new TrackBar(), trackBarLabelB2PosX = new TrackBar(), trackBarLabelC2PosX = new TrackBar(), trackBarConnectSymbol2PosX = new TrackBar(), trackBarGroundSymbol2PosX = new TrackBar() } };
            posY = new TrackBar[][] {
                new TrackBar[] { trackBarLabel1PosY = new TrackBar(), trackBarLabelA1PosY = new TrackBar(), trackBarLabelB1PosY = new TrackBar(), trackBarLabelC1PosY = new TrackBar(), trackBarConnectSymbol1PosY = new TrackBar(), trackBarGroundSymbol1PosY = new TrackBar() },
                new TrackBar[] { trackBarLabel2PosY = new TrackBar(), trackBarLabelA2PosY = new TrackBar(), trackBarLabelB2PosY = new TrackBar(), trackBarLabelC2PosY = new TrackBar(), trackBarConnectSymbol2PosY = new TrackBar(), trackBarGroundSymbol2PosY = new TrackBar() } };

            this.SuspendLayout();
            string[] rowNames = { "Label", "Phase A", "Phase B", "Phase C", "Connect Symbol", "Ground Symbol" };
            for (int image = 0; image < 2; image++)
            {
                GroupBox groupBox = new GroupBox();
                groupBox.Text = (image == 0) ? "Connect Image" : "Ground Image";
                // The second group box starts at x = 464 (12 + 452), which leaves a 12 pixel gap
                // after the 440 pixel wide first box.
                groupBox.Location = new Point(12 + image * 452, 12);
                groupBox.Size = new Size(440, 335);
                string[] headers = { "Position X", "Position Y" };
                for (int k = 0; k < 2; k++)
                {
                    Label header = new Label();
                    header.Text = headers[k];
                    header.Location = new Point(250 + k * 95, 18);
                    header.Size = new Size(85, 18);
                    groupBox.Controls.Add(header);
                }

                for (int row = 0; row < rowNames.Length; row++)
                {
                    // Rows are 48 pixels apart: row 0 sits at y = 40 and row 5 (ground symbol) at
                    // y = 280, inside the 335 pixel high group box.
                    int y = 40 + row * 48;
                    Label label = new Label();
                    label.Text = rowNames[row];
                    label.Location = new Point(8, y + 4);
                    label.Size = new Size(110, 20);
                    groupBox.Controls.Add(label);

                    Control textControl;
                    // Rows 0-3 are free texts; rows 4 and 5 are symbol combo boxes, stored in
                    // symbols at slot row - 4.
                    if (row < 4)
                    {
                        textControl = texts[image][row];
                        textControl.TextChanged += new EventHandler(this.Value_Changed);
                    }
                    else
                    {
                        ComboBox comboBox = new ComboBox();
                        // DropDownList allows only the listed names, so the name saved for a
                        // symbol is always one of symbolNames.
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBox.Items.AddRange(symbolNames);
                        comboBox.SelectedIndexChanged += new EventHandler(this.Value_Changed);
                        symbols[image][row - 4] = comboBox;
                        textControl = comboBox;
                    }
                    textControl.Location = new Point(120, y);
                    textControl.Size = new Size(120, 24);
                    groupBox.Controls.Add(textControl);

                    TrackBar[] bars = { posX[image][row], posY[image][row] };
                    for (int k = 0; k < 2; k++)
                    {
                        bars[k].Minimum = 0;
                        // SetValues clamps values read from a file into these ranges.
                        bars[k].Maximum = (k == 0) ? 266 : 194;
                        bars[k].TickStyle = TickStyle.None;
                        bars[k].AutoSize = false;
                        bars[k].Location = new Point(245 + k * 95, y);
                        bars[k].Size = new Size(90, 30);
                        bars[k].ValueChanged += new EventHandler(this.Value_Changed);
                        groupBox.Controls.Add(bars[k]);
                    }
                }
                this.Controls.Add(groupBox);
            }

            this.buttonSave = new Button();
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Location = new Point(620, 357);
            this.buttonSave.Size = new Size(130, 30);
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonClose = new Button();
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new Point(766, 357);
            this.buttonClose.Size = new Size(130, 30);
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);

            this.ClientSize = new Size(908, 399);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtendedSettingsForm";
            this.ShowInTaskbar = false;
            this.Text = "Extended Settings";
            this.FormClosing += new FormClosingEventHandler(this.ExtendedSettingsForm_FormClosing);
            this.ResumeLayout(false);

            // Fills every control with defaults and sets the symbol fields before any file is
            // read; loading is set during this, so no SettingsChanged is raised.
            SetValues(null);
            // Defaults alone do not count as loaded settings; only a successful read or a Save
            // sets this flag.
            settingsLoaded = false;
        }

        public string SpecialIniFile
        {
            get { return specialIniFile; }
            set { specialIniFile = value; }
        }

        public bool SettingsLoaded
        {
            get { return settingsLoaded; }
        }

        public void ReadSpecialIniFile()
        {
            ReadIniFile(specialIniFile);
        }

        /// <summary>
        /// Reads the application-wide file named appName + ".ini" in a subfolder of the common
        /// application data folder.
        /// </summary>
        public void ReadDefaultFromDortelinIni()
        {
            ReadIniFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini");
        }

        public void WriteSpecialIniFile()
        {
            // Writes only to the field ini file, and does nothing when no name is set or the file
            // cannot be opened for writing.
            if (String.IsNullOrEmpty(specialIniFile))
            {
                return;
            }

            Inifile iniFile = new Inifile();
            if (!iniFile.Open(specialIniFile, Inifile.Modes.Write))
            {
                return;
            }
            try
            {
                // Keys are in row order, so row r is written under keys[r]; 2 images x 6 rows x 3
                // keys gives 36 values.
                string[] keys = { "Label", "PhaseA", "PhaseB", "PhaseC", "ConnectSymbol", "GroundSymbol" };
                for (int image = 0; image < 2; image++)
                {
                    for (int row = 0; row < keys.Length; row++)
                    {
                        if (row < 4)
                        {
                            string text = texts[image][row].Text;
                            // An empty text is stored as NoText, which SetValues turns back into
                            // an empty box rather than the default text.
                            iniFile.WriteString(sections[image], keys[row] + ".Text", (text == "") ? NoText : text);
                        }
                        else
                        {
                            iniFile.WriteString(sections[image], keys[row] + ".Name", SymbolName(symbols[image][row - 4]));
                        }
                        iniFile.WriteInt(sections[image], keys[row] + ".X", posX[image][row].Value);
                        iniFile.WriteInt(sections[image], keys[row] + ".Y", posY[image][row].Value);
                    }
                }
            }
            finally
            {
                // Closes the file even if a write throws.
                iniFile.Close();
            }
        }

        private void ReadIniFile(string iniFileName)
        {
            // An empty name, or a file that cannot be opened, leaves both the controls and
            // settingsLoaded unchanged.
            if (String.IsNullOrEmpty(iniFileName))
            {
                return;
            }

            Inifile iniFile = new Inifile();
            if (!iniFile.Open(iniFileName, Inifile.Modes.Read))
            {
                return;
            }
            try
            {
                SetValues(iniFile);
                settingsLoaded = true;
            }
            finally
            {
                iniFile.Close();
            }
        }

        // the ini values, or the defaults of ZallanexMainForm.GetExtendedSettingsFromIniFile where iniFile is null or lacks them
        private void SetValues(Inifile iniFile)
        {
            string[] keys = { "Label", "PhaseA", "PhaseB", "PhaseC", "ConnectSymbol", "GroundSymbol" };
            string[][] defaultTexts = {
                new string[] { "Connect", "PhaseA", "PhaseB", "PhaseC", "ConnectOnSymbol.png", NoSymbol },
                new string[] { "Ground", "PhaseA", "PhaseB", "PhaseC", "ConnectOffSymbol.png", "GroundOffSymbol.png" } };
            // The X defaults differ between the images only in the label row (94 against 102);
            // both images share the Y defaults.
            int[][] defaultX = { new int[] { 94, 90, 145, 210, 1, 1 }, new int[] { 102, 90, 145, 210, 1, 1 } };
            int[] defaultY = { 2, 45, 55, 65, 2, 60 };

            loading = true;
            try
            {
                for (int image = 0; image < 2; image++)
                {
                    for (int row = 0; row < keys.Length; row++)
                    {
                        string value = defaultTexts[image][row];
                        int x = defaultX[image][row];
                        int y = defaultY[row];
                        if (iniFile != null)
                        {
                            // Text rows use the .Text key and symbol rows the .Name key, as
                            // WriteSpecialIniFile writes them; the current default is passed as
                            // the third argument.
                            value = iniFile.ReadString(sections[image], keys[row] + ((row < 4) ? ".Text" : ".Name"), value);
                            x = iniFile.ReadInt(sections[image], keys[row] + ".X", x);
                            y = iniFile.ReadInt(sections[image], keys[row] + ".Y", y);
                        }

                        if (row < 4)
                        {
                            texts[image][row].Text = (value == NoText) ? "" : value;
                        }
                        else
                        {
                            int index = Array.IndexOf(symbolNames, value);
                            // A name missing from symbolNames makes IndexOf return -1, which
                            // selects index 0, NoSymbol.
                            symbols[image][row - 4].SelectedIndex = (index < 0) ? 0 : index;
                        }
                        // Clamping keeps the value inside the track bar range, because setting
                        // Value outside Minimum..Maximum throws; for example X = 300 becomes 266
                        // and Y = -5 becomes 0.
                        posX[image][row].Value = Math.Max(posX[image][row].Minimum, Math.Min(posX[image][row].Maximum, x));
                        posY[image][row].Value = Math.Max(posY[image][row].Minimum, Math.Min(posY[image][row].Maximum, y));
                    }
                }
            }
            finally
            {
                // Cleared in finally so that an exception during filling does not leave change
                // events muted.
                loading = false;
            }
            // Copies the final combo box choices into the public fields once, after all rows are
            // set.
            TakeSymbols();
        }

        private static string SymbolName(ComboBox comboBox)
        {
            // With no selection the name is NoSymbol.
            return (comboBox.SelectedItem == null) ? NoSymbol : comboBox.SelectedItem.ToString();
        }

        private void TakeSymbols()
        {
            connect1Symbol = SymbolName(symbols[0][0]);
            ground1Symbol = SymbolName(symbols[0][1]);
            connect2Symbol = SymbolName(symbols[1][0]);
            ground2Symbol = SymbolName(symbols[1][1]);
        }

        /// <summary>
        /// Shared handler for every text box, combo box and track bar on the form.
        /// </summary>
        private void Value_Changed(object sender, EventArgs e)
        {
            if (loading)
            {
                return;
            }
            TakeSymbols();
            if (SettingsChanged != null)
            {
                SettingsChanged(this, EventArgs.Empty);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            WriteSpecialIniFile();
            // Set whether or not WriteSpecialIniFile found a file to write to.
            settingsLoaded = true;
            if (SettingsChanged != null)
            {
                SettingsChanged(this, EventArgs.Empty);
            }
            Hide();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Hides without saving; the edits stay in the controls and were already reported
            // through SettingsChanged.
            Hide();
        }

        private void ExtendedSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close (title bar button, Alt+F4, system menu) is turned into Hide, so
            // the instance survives; other close reasons, such as application exit, go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
