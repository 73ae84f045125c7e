/*
 * Shows a two-column diagnostics table of camera values (serial number, firmware, frame rate,
 * shutter, exposure and gain modes, auto level) and can write a new serial number back to the
 * camera parameters. Assigning KalypsoComponent stores the component and its parameter object,
 * subscribes to their change events and rebuilds the table rows. Each change event is moved onto
 * the UI thread and passed to FillList, which refreshes only the rows tied to the named parameter.
 * SetIniFileParams reads a flag from a per-user or all-users ini file that decides whether the
 * serial-number editor is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Reflection;

using System.Threading;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VPC14.Controls
{
    /// <summary>
    /// Unlike the designer layout, rows and event wiring only become live once KalypsoComponent is
    /// set; until then the list holds designer placeholder rows.
    /// </summary>
    [ToolboxItem(true)]
    public class UserControlDiagnostics_Siemens : UserControl
    {
        /// <summary>
        /// Set and cleared only through the KalypsoComponent setter, together with camParams, so
        /// both are null or both refer to the same component's objects.
        /// </summary>
        private VPC14Component vpcComponent = null;
        private VPC14CamParams camParams = null;

        /// <summary>
        /// Nine rows built by PrepareList, addressed through the index fields below; the same
        /// objects are the ones added to the list view.
        /// </summary>
        private ListViewItem[] listViewItems;
        private bool changing = false;

        /// <summary>
        /// Row indices, fixed at 0 to 8 by PrepareList; FillList relies on them matching the order
        /// the rows were added.
        /// </summary>
        private int iSerNum;
        private int iFwVersion;
        private int iFwRelease;
        private int iFps;
        private int iShutter;
        private int iAet;
        private int iGain;
        private int iAgc;
        private int iAutoLevel;
        /// <summary>
        /// Set by ReadIniFile; when true the serial-number editor group is made visible.
        /// </summary>
        private bool bFertigung = false;

        /// <summary>
        /// Chooses the common (all users) or per-user application data folder for the ini file
        /// path; appName is its file name without extension.
        /// </summary>
        private bool allUsers = false;
        private string appName = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TrackBar trackBarCpuPriority;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBoxSetSerNum;
        private System.Windows.Forms.TextBox textBoxNewSerNum;
        private System.Windows.Forms.Button buttonSetSerNum;
        private System.Windows.Forms.GroupBox groupBoxCpuPriority;
        private System.Windows.Forms.TextBox textBoxCpuPriority;
        private System.Windows.Forms.Panel panelKnee1Time;
        private System.Windows.Forms.GroupBox groupBoxDiagnostics;
        private System.Windows.Forms.ListView listViewDiagnostics;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        /// <summary>
        /// Matches both event handlers' signatures so either can be re-posted to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);

        public UserControlDiagnostics_Siemens()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the ini flag is on, this reads camParams.SerialNumber, so KalypsoComponent must
        /// already hold a non-null component before this call.
        /// </summary>
        public void SetIniFileParams(bool allUsers, string appName)
        {
            this.allUsers = allUsers;
            this.appName = appName;
            // With an empty appName ReadIniFile returns at once, leaving bFertigung at its last
            // value (false unless set by an earlier call).
            ReadIniFile();
            if (bFertigung == true)
            {
                groupBoxSetSerNum.Visible = true;
                textBoxNewSerNum.Text = camParams.SerialNumber;
            }
            else groupBoxSetSerNum.Visible = false;
        }

        /// <summary>
        /// Write-only: a non-null value hooks the events and rebuilds the rows; null unhooks them
        /// and drops both references.
        /// </summary>
        [ToolboxItem(true)]
        public VPC14Component KalypsoComponent
        {
            set
            {
                if (value != null)
                {
                    vpcComponent = value;
                    camParams = vpcComponent.CamParams;
                    // Subscribing happens on every non-null assignment, so the null branch is the
                    // only place these handlers are removed.
                    camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    vpcComponent.FramePerSecondChanged += new ValueChangedEventHandler(framePerSecondChanged);
                    trackBarCpuPriority.ValueChanged += new EventHandler(CpuPriorityChanged);
                    // Rows must exist before any change notification reaches FillList, which
                    // indexes them directly.
                    PrepareList();
                }
                else
                {
                    // Removing with a new delegate instance works because delegate equality
                    // compares target and method, not the instance.
                    trackBarCpuPriority.ValueChanged -= new EventHandler(CpuPriorityChanged);
                    if (camParams != null)
                        camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    if (vpcComponent != null)
                        vpcComponent.FramePerSecondChanged -= new ValueChangedEventHandler(framePerSecondChanged);
                    vpcComponent = null;
                    camParams = null;
                }
            }
        }

        /// <summary>
        /// Events may arrive on a non-UI thread; BeginInvoke re-posts the call to the list view's
        /// thread without blocking the sender, and the re-entered call then passes the checks
        /// below.
        /// </summary>
        private void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            if (listViewDiagnostics.InvokeRequired)
            {
                listViewDiagnostics.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            // A notification queued before the component was cleared is dropped here instead of
            // touching released parameters.
            if (vpcComponent == null)
                return;
            if (camParams == null)
                return;

            FillList(args.paramName);
        }

        /// <summary>
        /// The cross-thread branch re-posts through camParams_ValueChanged, which ends in the same
        /// FillList call with the same arguments.
        /// </summary>
        private void framePerSecondChanged(object sender, ValueChangedEventArgs args)
        {
            if (listViewDiagnostics.InvokeRequired)
            {
                listViewDiagnostics.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (vpcComponent == null)
                return;
            if (camParams == null)
                return;
            FillList(args.paramName);
        }

        /// <summary>
        /// Reads Settings/Fertigung as an integer and converts it: 0 gives false and any other
        /// value gives true, e.g. 1 shows the serial-number editor.
        /// </summary>
        private void ReadIniFile()
        {
            if (appName == "")
                return;
            Inifile ini = new Inifile();
            string path;
            // Example: appName "VPC14" and allUsers false give the user's ApplicationData folder
            // plus \Belderio\VPC14.ini.
            if (allUsers)
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            else path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini";
            // Opens only an existing file; if it cannot be opened the flag keeps its previous
            // value.
            if (ini.Open(path, Inifile.Modes.EXISTING))
            {
                try
                {
                    // A read or conversion failure is swallowed, again leaving the flag unchanged,
                    // while finally still closes the file.
                    bFertigung = Convert.ToBoolean(ini.ReadInt("Settings", "Fertigung", 0));
                }
                catch (Exception)
                {
                }
                finally
                {
                    ini.Close();
                }
            }
        }

        /// <summary>
        /// Replaces the designer's blank rows with nine labelled rows whose text comes from the
        /// assembly's string resources for the current UI culture.
        /// </summary>
        private void PrepareList()
        {
            // Clearing comes first, so a null component leaves an empty list rather than stale
            // rows.
            listViewDiagnostics.Items.Clear();
            if (vpcComponent == null)
                return;

            //-- ListItems ----------------
            iSerNum = 0;
            iFwVersion = 1;
            iFwRelease = 2;
            iFps = 3;
            iShutter = 4;
            iAet = 5;
            iGain = 6;
            iAgc = 7;
            iAutoLevel = 8;

            // Array length is the highest index plus one, 8 + 1 = 9, so a new row needs a new
            // index and this size kept in step.
            listViewItems = new ListViewItem[iAutoLevel + 1];

            // Get localized strings
            CultureInfo localizationCulture = Thread.CurrentThread.CurrentUICulture;
            ResourceManager rm = new ResourceManager("de.belderio.VPC14.StringTable", Assembly.GetExecutingAssembly());
            listViewItems[iSerNum] = new ListViewItem(rm.GetString("StringSerialNumber"));
            listViewItems[iFwVersion] = new ListViewItem(rm.GetString("StringFwVersion"));
            listViewItems[iFwRelease] = new ListViewItem(rm.GetString("StringFwRelease"));
            listViewItems[iFps] = new ListViewItem(rm.GetString("StringFps"));
            listViewItems[iShutter] = new ListViewItem(rm.GetString("StringShutter"));
            listViewItems[iAet] = new ListViewItem(rm.GetString("StringAet"));
            listViewItems[iGain] = new ListViewItem(rm.GetString("StringGain"));
            listViewItems[iAgc] = new ListViewItem(rm.GetString("StringAgc"));
            listViewItems[iAutoLevel] = new ListViewItem(rm.GetString("StringAutoLevel"));

            // Each row has only its label column here; FillList adds the value column on the first
            // update of that row.
            listViewDiagnostics.Items.AddRange(listViewItems);

            // Do not show frame rate reduction controls for Siemens cam
            groupBoxCpuPriority.Visible = false;
        }

        /// <summary>
        /// Updates the rows for one parameter name; each row's value sits in SubItems[1], added
        /// when the row has fewer than two sub-items and overwritten afterwards. Unknown names
        /// change nothing, and any exception is swallowed so a failed update only leaves the row as
        /// it was.
        /// </summary>
        private void FillList(string paramName)
        {
            try
            {
                if (camParams == null)
                    return;

                if (paramName == "serialnumber")
                {
                    if (listViewDiagnostics.Items[iSerNum].SubItems.Count < 2)
                        listViewDiagnostics.Items[iSerNum].SubItems.Add(camParams.SerialNumber);
                    else listViewDiagnostics.Items[iSerNum].SubItems[1].Text = camParams.SerialNumber;
                    if (groupBoxSetSerNum.Visible == true)
                        textBoxNewSerNum.Text = camParams.SerialNumber;
                    return;
                }

                if (paramName == "firmwareversion")
                {
                    string strTemp = camParams.FirmwareVersion;
                    // Any firmware text containing "error", in any letter case, is shown as an
                    // empty cell.
                    if (strTemp.ToLower().Contains("error"))
                        strTemp = "";
                    if (listViewDiagnostics.Items[iFwVersion].SubItems.Count < 2)
                        listViewDiagnostics.Items[iFwVersion].SubItems.Add(strTemp);
                    else listViewDiagnostics.Items[iFwVersion].SubItems[1].Text = strTemp;
                    return;
                }

                if (paramName == "firmwarerelease")
                {
                    string strTemp = camParams.FirmwareRelease;
                    if (strTemp.ToLower().Contains("error"))
                        strTemp = "";
                    if (listViewDiagnostics.Items[iFwRelease].SubItems.Count < 2)
                        listViewDiagnostics.Items[iFwRelease].SubItems.Add(strTemp);
                    else listViewDiagnostics.Items[iFwRelease].SubItems[1].Text = strTemp;
                    return;
                }

                if (paramName == "fps")
                {
                    if (listViewDiagnostics.Items[iFps].SubItems.Count < 2)
                        listViewDiagnostics.Items[iFps].SubItems.Add(vpcComponent.ImageControl.FramesPerSecond.ToString("0.0"));
                    else listViewDiagnostics.Items[iFps].SubItems[1].Text = vpcComponent.ImageControl.FramesPerSecond.ToString("0.0");
                    return;
                }

                // Shutter and exposure-mode rows depend on each other, so either name refreshes
                // both plus the auto-level row.
                if (paramName == "shutter" ||
                    paramName == "aet")
                {
                    string strTemp;
                    // With automatic exposure on the shutter cell is blanked, since the fixed
                    // shutter value does not apply.
                    if (camParams.AET == true)
                    {
                        strTemp = "On";
                        if (listViewDiagnostics.Items[iShutter].SubItems.Count < 2)
                            listViewDiagnostics.Items[iShutter].SubItems.Add("");
                        else listViewDiagnostics.Items[iShutter].SubItems[1].Text = "";
                    }
                    else
                    {
                        strTemp = "Off";
                        if (listViewDiagnostics.Items[iShutter].SubItems.Count < 2)
                            listViewDiagnostics.Items[iShutter].SubItems.Add((camParams.ShutterMicroSec / 1000.0).ToString("0.000") + " ms");
                        else listViewDiagnostics.Items[iShutter].SubItems[1].Text = (camParams.ShutterMicroSec / 1000.0).ToString("0.000") + " ms";
                    }
                    if (listViewDiagnostics.Items[iAet].SubItems.Count < 2)
                        listViewDiagnostics.Items[iAet].SubItems.Add(strTemp);
                    else listViewDiagnostics.Items[iAet].SubItems[1].Text = strTemp;

                    // The auto level only matters while automatic exposure or gain is on;
                    // otherwise its cell is cleared.
                    if (camParams.AET == true || camParams.AGC == true)
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add(camParams.AutomaticLevel.ToString());
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = camParams.AutomaticLevel.ToString();
                    }
                    else
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add("");
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = "";
                    }
                    return;
                }

                // Mirrors the shutter branch for gain: automatic gain blanks the gain cell and
                // sets the mode text.
                if (paramName == "gain" ||
                    paramName == "agc")
                {
                    string strTemp;
                    if (camParams.AGC == true)
                    {
                        strTemp = "On";
                        if (listViewDiagnostics.Items[iGain].SubItems.Count < 2)
                            listViewDiagnostics.Items[iGain].SubItems.Add("");
                        else listViewDiagnostics.Items[iGain].SubItems[1].Text = "";
                    }
                    else
                    {
                        strTemp = "Off";
                        if (listViewDiagnostics.Items[iGain].SubItems.Count < 2)
                            listViewDiagnostics.Items[iGain].SubItems.Add(camParams.Gain.ToString("0.0000"));
                        else listViewDiagnostics.Items[iGain].SubItems[1].Text = camParams.Gain.ToString("0.0000");
                    }
                    if (listViewDiagnostics.Items[iAgc].SubItems.Count < 2)
                        listViewDiagnostics.Items[iAgc].SubItems.Add(strTemp);
                    else listViewDiagnostics.Items[iAgc].SubItems[1].Text = strTemp;
                    
                    if (camParams.AET == true || camParams.AGC == true)
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add(camParams.AutomaticLevel.ToString());
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = camParams.AutomaticLevel.ToString();
                    }
                    else
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add("");
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = "";
                    }
                    return;
                }

                // The level cell follows the same rule as above: shown while either automatic mode
                // is on, blank otherwise.
                if (paramName == "automaticlevel")
                {
                    if (camParams.AGC == true || camParams.AET == true)
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add(camParams.AutomaticLevel.ToString());
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = camParams.AutomaticLevel.ToString();
                    }
                    else
                    {
                        if (listViewDiagnostics.Items[iAutoLevel].SubItems.Count < 2)
                            listViewDiagnostics.Items[iAutoLevel].SubItems.Add("");
                        else listViewDiagnostics.Items[iAutoLevel].SubItems[1].Text = "";
                    }
                    return;
                }

                if (paramName == "cpupriority")
                {
                    // Assigning a different Value raises ValueChanged, so CpuPriorityChanged runs
                    // and writes the value back to camParams.CpuPriority; no table row exists for
                    // this setting.
                    trackBarCpuPriority.Value = camParams.CpuPriority;
                    // Show also the value of track bar in a separate textbox 
                    textBoxCpuPriority.Text = trackBarCpuPriority.Value.ToString();
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pushes the track bar position to the camera parameters and mirrors it into the text box
        /// and the log.
        /// </summary>
        private void CpuPriorityChanged(object sender, EventArgs e)
        {
            try
            {
                if (camParams == null)
                    return;
                changing = true;
                // Convert.ToByte throws for values outside 0 to 255; the catch below drops that
                // silently and the text box and log are then not updated.
                camParams.CpuPriority = Convert.ToByte(trackBarCpuPriority.Value);

                // Show also the value of track bar in a separate textbox 
                textBoxCpuPriority.Text = trackBarCpuPriority.Value.ToString();
                Logger.Write("UserControlDiagnostics", "CpuPriority Value: " + trackBarCpuPriority.Value.ToString(), -1);
            }
            catch (Exception)
            {
            }
            finally
            {
                changing = false;
            }
        }

        /// <summary>
        /// Passes the text unchanged; the serial-number row is refreshed only by a later
        /// "serialnumber" notification, not here.
        /// </summary>
        private void buttonSetSerNum_Click(object sender, EventArgs e)
        {
            camParams.SerialNumber = textBoxNewSerNum.Text;
        }

        /// <summary>
        /// Releases designer-owned components; event handlers stay hooked unless KalypsoComponent
        /// was set to null beforehand.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: fourteen blank placeholder rows that PrepareList later clears, the
        /// serial-number group hidden by default, and the CPU priority track bar and its text box
        /// disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] { "" }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.trackBarCpuPriority = new System.Windows.Forms.TrackBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxSetSerNum = new System.Windows.Forms.GroupBox();
            this.textBoxNewSerNum = new System.Windows.Forms.TextBox();
            this.buttonSetSerNum = new System.Windows.Forms.Button();
            this.groupBoxCpuPriority = new System.Windows.Forms.GroupBox();
            this.textBoxCpuPriority = new System.Windows.Forms.TextBox();
            this.panelKnee1Time = new System.Windows.Forms.Panel();
            this.groupBoxDiagnostics = new System.Windows.Forms.GroupBox();
            this.listViewDiagnostics = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCpuPriority)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBoxSetSerNum.SuspendLayout();
            this.groupBoxCpuPriority.SuspendLayout();
            this.panelKnee1Time.SuspendLayout();
            this.groupBoxDiagnostics.SuspendLayout();
            this.SuspendLayout();
            // 
            // trackBarCpuPriority
            // 
            this.trackBarCpuPriority.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarCpuPriority.Enabled = false;
            this.trackBarCpuPriority.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.trackBarCpuPriority.Location = new System.Drawing.Point(0, 0);
            this.trackBarCpuPriority.Name = "trackBarCpuPriority";
            this.trackBarCpuPriority.Size = new System.Drawing.Size(183, 29);
            this.trackBarCpuPriority.TabIndex = 4;
            this.trackBarCpuPriority.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxSetSerNum);
            this.panel1.Controls.Add(this.groupBoxCpuPriority);
            this.panel1.Controls.Add(this.groupBoxDiagnostics);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(244, 276);
            this.panel1.TabIndex = 1;
            // 
            // groupBoxSetSerNum
            // 
            this.groupBoxSetSerNum.Controls.Add(this.textBoxNewSerNum);
            this.groupBoxSetSerNum.Controls.Add(this.buttonSetSerNum);
            this.groupBoxSetSerNum.Location = new System.Drawing.Point(1, 225);
            this.groupBoxSetSerNum.Name = "groupBoxSetSerNum";
            this.groupBoxSetSerNum.Size = new System.Drawing.Size(241, 49);
            this.groupBoxSetSerNum.TabIndex = 2;
            this.groupBoxSetSerNum.TabStop = false;
            this.groupBoxSetSerNum.Text = "Set Serial Number";
            this.groupBoxSetSerNum.Visible = false;
            // 
            // textBoxNewSerNum
            // 
            this.textBoxNewSerNum.Location = new System.Drawing.Point(7, 21);
            this.textBoxNewSerNum.Name = "textBoxNewSerNum";
            this.textBoxNewSerNum.Size = new System.Drawing.Size(181, 20);
            this.textBoxNewSerNum.TabIndex = 2;
            this.textBoxNewSerNum.Text = "New Serial Number";
            // 
            // buttonSetSerNum
            // 
            this.buttonSetSerNum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonSetSerNum.Location = new System.Drawing.Point(194, 19);
            this.buttonSetSerNum.Name = "buttonSetSerNum";
            this.buttonSetSerNum.Size = new System.Drawing.Size(40, 23);
            this.buttonSetSerNum.TabIndex = 1;
            this.buttonSetSerNum.Text = "Set";
            this.buttonSetSerNum.UseVisualStyleBackColor = true;
            this.buttonSetSerNum.Click += new System.EventHandler(this.buttonSetSerNum_Click);
            // 
            // groupBoxCpuPriority
            // 
            this.groupBoxCpuPriority.Controls.Add(this.textBoxCpuPriority);
            this.groupBoxCpuPriority.Controls.Add(this.panelKnee1Time);
            this.groupBoxCpuPriority.Location = new System.Drawing.Point(1, 170);
            this.groupBoxCpuPriority.Name = "groupBoxCpuPriority";
            this.groupBoxCpuPriority.Size = new System.Drawing.Size(241, 49);
            this.groupBoxCpuPriority.TabIndex = 1;
            this.groupBoxCpuPriority.TabStop = false;
            this.groupBoxCpuPriority.Text = "Frame Rate Reduction";
            // 
            // textBoxCpuPriority
            // 
            this.textBoxCpuPriority.BackColor = System.Drawing.Color.White;
            this.textBoxCpuPriority.Enabled = false;
            this.textBoxCpuPriority.Location = new System.Drawing.Point(194, 19);
            this.textBoxCpuPriority.Name = "textBoxCpuPriority";
            this.textBoxCpuPriority.Size = new System.Drawing.Size(41, 20);
            this.textBoxCpuPriority.TabIndex = 9;
            // 
            // panelKnee1Time
            // 
            this.panelKnee1Time.Controls.Add(this.trackBarCpuPriority);
            this.panelKnee1Time.Location = new System.Drawing.Point(5, 17);
            this.panelKnee1Time.Name = "panelKnee1Time";
            this.panelKnee1Time.Size = new System.Drawing.Size(183, 29);
            this.panelKnee1Time.TabIndex = 8;
            // 
            // groupBoxDiagnostics
            // 
            this.groupBoxDiagnostics.Controls.Add(this.listViewDiagnostics);
            this.groupBoxDiagnostics.Location = new System.Drawing.Point(1, 2);
            this.groupBoxDiagnostics.Name = "groupBoxDiagnostics";
            this.groupBoxDiagnostics.Size = new System.Drawing.Size(241, 162);
            this.groupBoxDiagnostics.TabIndex = 0;
            this.groupBoxDiagnostics.TabStop = false;
            this.groupBoxDiagnostics.Text = "Diagnostics";
            // 
            // listViewDiagnostics
            // 
            this.listViewDiagnostics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewDiagnostics.GridLines = true;
            this.listViewDiagnostics.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewDiagnostics.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14});
            this.listViewDiagnostics.Location = new System.Drawing.Point(7, 20);
            this.listViewDiagnostics.Name = "listViewDiagnostics";
            this.listViewDiagnostics.Scrollable = false;
            this.listViewDiagnostics.Size = new System.Drawing.Size(228, 134);
            this.listViewDiagnostics.TabIndex = 0;
            this.listViewDiagnostics.UseCompatibleStateImageBehavior = false;
            this.listViewDiagnostics.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 105;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 125;
            // 
            // UserControlDiagnostics_Siemens
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlDiagnostics_Siemens";
            this.Size = new System.Drawing.Size(244, 276);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCpuPriority)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBoxSetSerNum.ResumeLayout(false);
            this.groupBoxSetSerNum.PerformLayout();
            this.groupBoxCpuPriority.ResumeLayout(false);
            this.groupBoxCpuPriority.PerformLayout();
            this.panelKnee1Time.ResumeLayout(false);
            this.panelKnee1Time.PerformLayout();
            this.groupBoxDiagnostics.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
