/*
 * Provides a Windows Forms dialog that lets an operator pick a field variant for a camera
 * component, writes that choice into the component's camera parameters, and loads that variant's
 * two reference images and camera settings. Each variant's data comes from a signed zip archive
 * named after the short field ID; ImportFromDatabase verifies and unpacks it, and LoadBitmap and
 * LoadCameraParams then read the unpacked files. Any process type other than User counts as admin
 * mode, which unpacks into the database folder and keeps the files. User mode unpacks into the
 * system temp folder and deletes each image and ini after reading it. The methods share
 * databaseFolder, tempFolder, the two bitmap slots, camParamValues and currentRoa, and they report
 * changes to listeners through events. VpcComponent must be set before the save, block and
 * shortening methods run, because they dereference it without a null check.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.HORST.Controls.General;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// The form is hidden instead of closed by both buttons, so one instance keeps its selection,
    /// bitmaps and parameters across repeated showings.
    /// </summary>
    public class VariantManager : Form
    {
        /// <summary>
        /// Raised with "Connect" or "Ground" each time that image slot is replaced or cleared,
        /// including after a failed load that leaves the slot null.
        /// </summary>
        public event ValueChangedEventHandler BitmapChanged;
        /// <summary>
        /// Raised with "camparams" after camParamValues and currentRoa have been refreshed from an
        /// ini file.
        /// </summary>
        public event ValueChangedEventHandler CamParamsChanged;
        public event ValueChangedEventHandler DeleteFileEvent;
        /// <summary>
        /// Carries the full path of a per-variant ini file to listeners.
        /// </summary>
        public delegate void IniFileEventHandler(object sender, IniFileNameEventArgs args);
        /// <summary>
        /// Raised at the end of every save click that gets past the field ID step, with the path
        /// databaseFolder plus short field ID plus ".ini".
        /// </summary>
        public event IniFileEventHandler WriteIniFileEvent;
        /// <summary>
        /// Raised at the end of LoadBitmaps with the ini path in the folder the variant was
        /// unpacked to, even if either image failed to load.
        /// </summary>
        public event IniFileEventHandler ReadIniFileEvent;
        /// <summary>
        /// Supplies CamParams.FieldID, MinRoa and MaxRoa; stays null until the VpcComponent setter
        /// runs.
        /// </summary>
        private VPC14Component_DualCamera vpcComponent = null;
        /// <summary>
        /// Always ends with a backslash when set, because file names are appended to it directly;
        /// admin mode sets it to an empty string if the folder cannot be created, and the
        /// Directory.Exists guards then fail.
        /// </summary>
        private string databaseFolder;
        /// <summary>
        /// Starts equal to databaseFolder; each user-mode import replaces it with the system temp
        /// folder, which is where LoadBitmap and LoadCameraParams then read from.
        /// </summary>
        private string tempFolder;
        /// <summary>
        /// Forms the name of the settings ini, appName plus ".ini".
        /// </summary>
        private string appName = "";
        /// <summary>
        /// Overwritten field by field by the load methods and replaced by the argument of
        /// SaveCameraParamsToFieldIdIniFile.
        /// </summary>
        private CamParamValues camParamValues = new CamParamValues();
        /// <summary>
        /// Holds the "Connect" reference image; the form disposes it in UnloadBitmaps and
        /// SaveBitmap.
        /// </summary>
        private Bitmap closeBitmap = null;
        /// <summary>
        /// Holds the "Ground" reference image, with the same ownership as closeBitmap.
        /// </summary>
        private Bitmap groundedBitmap = null;
        /// <summary>
        /// Region of interest; after a per-variant load its X and Y are at least MinRoa and its
        /// Width and Height at most MaxRoa.
        /// </summary>
        private Rectangle currentRoa;
        private string setupFolder;
        /// <summary>
        /// False only for ProcessType.User; it picks the admin or user branch in the load, import
        /// and bitmap code.
        /// </summary>
        private bool admin;
        private ProcessType processType;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer components = null;
        private Button buttonSave;
        private Label label2;
        private ComboBox comboBoxVariant;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox textBoxCurrentVariant;
        private Button buttonCancel;

        /// <summary>
        /// Throws, after logging, if the user-mode database folder is missing, and the form is then
        /// not constructed.
        /// </summary>
        public VariantManager(string appName, ProcessType processType, List<TankVariant> variantArray)
        {
            try
            {
                Logger.Write("CurrentUICulture = en", -2);
                // Set before InitializeComponent so that localized resources used by the designer
                // code resolve for English.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");

                this.appName = appName;
                this.processType = processType;
                // Every process type except User gets admin rights, including Service,
                // Verification and Production.
                if (processType == ProcessType.User)
                {
                    admin = false;
                }
                else
                {
                    admin = true;
                }
                Logger.Write("InitializeComponent:", -2);

                this.InitializeComponent();

                Logger.Write("Set databaseFolder:", -2);
                // The trailing backslash lets later code build names like databaseFolder + id +
                // ".ini" by plain concatenation.
                databaseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\VpcDatabase\\";
                Logger.Write("DatabaseFolder = " + databaseFolder, -2);
                if (admin)
                {
                    // Only admin mode may create the folder; if creation throws, the empty folder
                    // string makes later guards skip their work.
                    if (!Directory.Exists(databaseFolder))
                    {
                        try
                        {
                            Logger.Write("CreateDirectory " + databaseFolder, -2);
                            Directory.CreateDirectory(databaseFolder);
                        }
                        catch (Exception)
                        {
                            databaseFolder = "";
                        }
                    }
                }
                else
                {
                    // als User muss der Folder bereits vorhanden sein
                    if (!Directory.Exists(databaseFolder))
                    {
                        Logger.Write("DatabaseFolder " + databaseFolder + " existiert nicht", 2);
                        throw new Exception("DatabaseFolder " + databaseFolder + " existiert nicht");
                    }
                }
                // Placeholder until a user-mode import points it at the system temp folder.
                tempFolder = databaseFolder;

                // Replaces the twelve placeholder items that InitializeComponent puts in the list.
                FillVariantList(variantArray);
            }
            catch (Exception ex)
            {
                Logger.Write("VariantManager Constructor Error " + ex.Message, 3);
                // Rethrown so the caller sees that construction failed.
                throw ex;
            }
        }

        public string DatabaseFolder
        {
            get { return databaseFolder; }
        }

        /// <summary>
        /// Adds each variant's tank value as given, duplicates included; the combo shows each
        /// item's ToString text, and the setters match on that text.
        /// </summary>
        private void FillVariantList(List<TankVariant> variantArray)
        {
            comboBoxVariant.Items.Clear();
            foreach (TankVariant tv in variantArray)
            {
                    comboBoxVariant.Items.Add(tv.tank);
            }
        }

        /// <summary>
        /// Sets the read-only attribute on the variant's ini in the database folder. It returns
        /// without action when the folder is missing, the field ID is empty or the file does not
        /// exist.
        /// </summary>
        public void BlockIniFile()
        {
            String fieldID = vpcComponent.CamParams.FieldID;
            if (!Directory.Exists(databaseFolder))
            {
                return;
            }
            if (fieldID == "")
            {
                return;
            }
            int pos = fieldID.IndexOf(' ');
            // Keeps only the text before the first space, so "A12 top" becomes "A12"; pos > 0
            // means an ID that starts with a space is used whole.
            if (pos > 0)
            {
                fieldID = fieldID.Substring(0, pos);
            }
            String iniFileName = databaseFolder + fieldID + ".ini";
            if (File.Exists(iniFileName))
            {
                // SetAttributes replaces all attributes, so any other flags on the file are
                // cleared as well.
                File.SetAttributes(iniFileName, FileAttributes.ReadOnly);
            }
        }        
        
        /// <summary>
        /// Reverses BlockIniFile: FileAttributes.Normal clears the read-only flag and every other
        /// attribute. The same guards and ID shortening apply.
        /// </summary>
        public void UnblockIniFile()
        {
            String fieldID = vpcComponent.CamParams.FieldID;
            if (!Directory.Exists(databaseFolder))
            {
                return;
            }
            if (fieldID == "")
            {
                return;
            }
            int pos = fieldID.IndexOf(' ');
            if (pos > 0)
            {
                fieldID = fieldID.Substring(0, pos);
            }
            String iniFileName = databaseFolder + fieldID + ".ini";
            if (File.Exists(iniFileName))
            {
                File.SetAttributes(iniFileName, FileAttributes.Normal);
            }
        }        

        /// <summary>
        /// Stores the given values as current, then writes them and the region to the variant's ini
        /// in databaseFolder. Booleans go out as 0 or 1, and shutter and gain go out as raw
        /// register values. The fields are updated even if the file cannot be opened, and no event
        /// is raised.
        /// </summary>
        public void SaveCameraParamsToFieldIdIniFile(CamParamValues paramValues, Rectangle roa)
        {
            camParamValues = paramValues;
            currentRoa = roa;

            String fieldId = "";
            // There is no empty check here; an empty field ID gives the name databaseFolder +
            // ".ini".
            int pos = vpcComponent.CamParams.FieldID.IndexOf(' ');
            if (pos > 0)
            {
                fieldId = vpcComponent.CamParams.FieldID.Substring(0, pos);
            }
            else
            {
                fieldId = vpcComponent.CamParams.FieldID;
            }
            String iniFileName = databaseFolder + fieldId + ".ini";
            Console.WriteLine("VariantManager - SaveCameraParamsToFieldIdIniFile: IniFileName = " + iniFileName);
            Inifile iniFile = new Inifile();
            if (iniFile.Open(iniFileName, Inifile.Modes.AlwaysCreate))
            {
                try
                {
                    iniFile.WriteInt("Parameters", "aet", Convert.ToInt32(paramValues.aet));
                    iniFile.WriteInt("Parameters", "shutter", paramValues.shutter_regValue);
                    iniFile.WriteInt("Parameters", "agc", Convert.ToInt32(paramValues.agc));
                    iniFile.WriteInt("Parameters", "gain", paramValues.gain_regValue);
                    iniFile.WriteInt("Parameters", "mirrorhorizontal", Convert.ToInt32( paramValues.mirrorHorizontal));
                    iniFile.WriteInt("Parameters", "mirrorvertical", Convert.ToInt32( paramValues.mirrorVertical));

                    iniFile.WriteInt("CurrentImage", "x", currentRoa.X);
                    iniFile.WriteInt("CurrentImage", "y", currentRoa.Y);
                    iniFile.WriteInt("CurrentImage", "width", currentRoa.Width);
                    iniFile.WriteInt("CurrentImage", "height", currentRoa.Height);
                }
                catch (Exception)
                {
                }
                finally
                {
                    iniFile.Close();
                }
            }
        }

        /// <summary>
        /// Copies the database folder and live-image timeout from the common settings ini into a
        /// new ini in setupFolder. It resets logging to 0 and level 1 and lists the variants, then
        /// has the camera parameters save themselves to the same folder.
        /// </summary>
        private void WriteUserIniFile(String path, String[] variantNames)
        {
            double timeout = 1;
            String dbFolder = "";

            String userFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio";
            if (!Directory.Exists(userFolder))
            {
                Directory.CreateDirectory(userFolder);
            }
            // The settings ini sits in a fixed subfolder of the common application data folder and
            // is named after appName.
            String userIniFile = userFolder + "\\" + appName + ".ini";
            Inifile userFile = new Inifile();
            if (userFile.Open(userIniFile, Inifile.Modes.AlwaysOpen))
            {
                try
                {
                    bool flag =Convert.ToBoolean(userFile.ReadInt("Logger","log",0));
                    int level = Convert.ToInt16(userFile.ReadInt("Logger","level",1));
                    // The default folder gets a trailing backslash appended, becoming "C:\SE\"; if
                    // the settings file cannot be opened, dbFolder stays empty and timeout stays
                    // 1.
                    dbFolder = userFile.ReadString("Database", "folder", "C:\\SE");
                    if (!dbFolder.EndsWith("\\"))
                    {
                        dbFolder += "\\";
                    }
                    timeout = userFile.ReadDouble("LiveImage", "Timeout", 1);
                }
                catch (Exception)
                {
                }
                finally
                {
                    userFile.Close();
                }
            }

            // setupFolder is joined by plain concatenation, so it must end with a separator.
            userIniFile = setupFolder + appName + ".ini";
            Console.WriteLine("VariantManager - WriteUserIniFile: IniFileName = " + userIniFile);

            if (userFile.Open(userIniFile, Inifile.Modes.AlwaysCreate))
            {
                try
                {
                    userFile.WriteInt("Logger", "log", 0);
                    userFile.WriteInt("Logger", "level", 1);

                    userFile.WriteString("Database", "folder", dbFolder);

                    // Writes the count and then numbered keys from 1; two names give count=2,
                    // "Variant 1" and "Variant 2".
                    userFile.WriteInt("VariantManager", "count", variantNames.Length);
                    for (int i = 0; i < variantNames.Length; i++)
                    {
                        userFile.WriteString("VariantManager", "Variant " + (i + 1).ToString(), variantNames[i]);
                    }
                    userFile.WriteDouble("LiveImage", "Timeout", timeout, 1);
                }
                catch (Exception)
                {
                }
                finally
                {
                    userFile.Close();
                }
            }
            vpcComponent.CamParams.SaveCamParams(setupFolder);
        }

        /// <summary>
        /// The setter shows the full FieldID and selects the combo item whose text equals it
        /// exactly, not the shortened ID. If nothing matches, the selection is unchanged; if
        /// several match, the last one wins. A null value skips the control updates.
        /// </summary>
        public VPC14Component_DualCamera VpcComponent
        {
            get { return vpcComponent; }
            set
            {
                vpcComponent = value;
                if (vpcComponent == null)
                {
                    return;
                }

                // The text box sits in groupBox2, which is hidden, so it serves as a holder for
                // the current ID rather than as a display.
                textBoxCurrentVariant.Text = vpcComponent.CamParams.FieldID;
                foreach (object obj in comboBoxVariant.Items)
                {
                    if (obj.ToString() == textBoxCurrentVariant.Text)
                    {
                        comboBoxVariant.SelectedItem = obj;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the slot itself, not a copy; UnloadBitmaps or SaveBitmap may dispose it, so
        /// holders should re-read it after BitmapChanged.
        /// </summary>
        public Bitmap ConnectBitmap
        {
            get
            {
                return closeBitmap;
            }
        }

        public Bitmap GroundBitmap
        {
            get
            {
                return groundedBitmap;
            }
        }

        /// <summary>
        /// Returns the shared instance that the load methods overwrite.
        /// </summary>
        public CamParamValues CamParamValues
        {
            get { return camParamValues; }
        }

        /// <summary>
        /// Rectangle is a struct, so callers receive a copy and cannot change the form's region
        /// through it.
        /// </summary>
        public Rectangle CurrentRoa
        {
            get { return currentRoa;  }
        }


        /// <summary>
        /// Does the same combo sync as the VpcComponent setter but leaves CamParams untouched.
        /// </summary>
        public String FieldID
        {
            set
            {
                textBoxCurrentVariant.Text = value;
                foreach (object obj in comboBoxVariant.Items)
                {
                    if (obj.ToString() == textBoxCurrentVariant.Text)
                    {
                        comboBoxVariant.SelectedItem = obj;
                    }
                }
            }
        }

        /// <summary>
        /// Setting SelectedIndex to -1 in Close_Click also raises this event when the selection
        /// changes.
        /// </summary>
        private void comboBoxVariant_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonSave.Enabled = true;
        }

        /// <summary>
        /// Writes the selected variant into CamParams.FieldID, loads the images and then the camera
        /// parameters, notifies WriteIniFileEvent and hides. A failure in the field ID step shows a
        /// message box and leaves the dialog open. Image failures are ignored. Whether
        /// LoadCameraParams succeeds or throws, the same event is raised and the form hides.
        /// </summary>
        public void SaveFieldID_Click(object sender, EventArgs e)
        {
            try
            {
                if (vpcComponent == null)
                {
                    return;
                }
                // With no selection, nothing changes and the dialog stays open.
                if (comboBoxVariant.SelectedIndex < 0)
                {
                    return;
                }
                vpcComponent.CamParams.FieldID = comboBoxVariant.SelectedItem.ToString();
                textBoxCurrentVariant.Text = vpcComponent.CamParams.FieldID;
            }
            catch (Exception ex)
            {
                KMessageBox.Show(ex.Message, "Field ID", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
                return;
            }

            try
            {
                // Errors here, including a disconnected camera or a failed import, do not stop the
                // camera-parameter step.
                LoadBitmaps();
            }
            catch (Exception)
            {
            }

            try
            {
                // LoadCameraParams repeats the import, so it does not depend on files left behind
                // by LoadBitmaps.
                LoadCameraParams();
            }
            catch (Exception)
            {
                if (WriteIniFileEvent != null)
                {
                    WriteIniFileEvent(this, new IniFileNameEventArgs(Path.Combine(databaseFolder, ShortFieldID() + ".ini")));
                }
                Hide();
                return;
            }

            if (WriteIniFileEvent != null)
            {
                WriteIniFileEvent(this, new IniFileNameEventArgs(Path.Combine(databaseFolder, ShortFieldID() + ".ini")));
            }
            Hide();
        }

        /// <summary>
        /// Returns the text before the first space, for example "A12 top" gives "A12"; an ID
        /// without a space, or with a leading space, is returned whole.
        /// </summary>
        private String ShortFieldID()
        {
            String fieldID = vpcComponent.CamParams.FieldID;
            int pos = fieldID.IndexOf(' ');
            return pos > 0 ? fieldID.Substring(0, pos) : fieldID;
        }

        /// <summary>
        /// Clears the selection and hides without disposing, so the form can be shown again.
        /// </summary>
        public void Close_Click(object sender, EventArgs e)
        {
            comboBoxVariant.SelectedIndex = -1;
            this.Hide();
        }

        /// <summary>
        /// Loads prefix_appendix.png through RsaSign signature verification into refBmp and raises
        /// BitmapChanged either way. On any failure the slot is set to null. Only an exception
        /// whose message contains the lowercase word "signature" is rethrown; all others are
        /// swallowed.
        /// </summary>
        private void LoadBitmap(RsaSign rsaSign, String prefix, String appendix, ref Bitmap refBmp)
        {
            // The prefix is a folder plus short field ID, so "C:\Temp\A12" with "Connect" gives
            // "C:\Temp\A12_Connect.png".
            String fileName = prefix + "_" + appendix + ".png";
            try
            {
                Bitmap bmp = rsaSign.VerifyAndLoadBitmapSignature(fileName);
                if (bmp == null)
                {
                    throw new Exception("Signature of " + fileName + " is not correct!");
                }
                else
                {
                    refBmp = bmp;
                    // In user mode the unpacked image is deleted from the temp folder once it has
                    // been loaded.
                    if (!admin)
                    {
                        File.Delete(fileName);
                    }
                    if (BitmapChanged != null)
                    {
                        BitmapChanged(this, new ValueChangedEventArgs(appendix));
                    }
                }
            }
            catch (Exception ex)
            {
                refBmp = null;
                if (BitmapChanged != null)
                {
                    BitmapChanged(this, new ValueChangedEventArgs(appendix));
                }
                if (ex.Message.Contains("signature"))
                {
                    throw new Exception("Signature of " + fileName + " is not correct!");
                }
            }
        }

        /// <summary>
        /// Disposes and nulls both slots, raising BitmapChanged for "Ground" and then "Connect"
        /// even when a slot was already empty.
        /// </summary>
        public void UnloadBitmaps()
        {
            if (groundedBitmap != null)
            {
                groundedBitmap.Dispose();
            }
            groundedBitmap = null;
            if (BitmapChanged != null)
            {
                BitmapChanged(this, new ValueChangedEventArgs("Ground"));
            }
            if (closeBitmap != null)
            {
                closeBitmap.Dispose();
            }
            closeBitmap = null;
            if (BitmapChanged != null)
            {
                BitmapChanged(this, new ValueChangedEventArgs("Connect"));
            }
        }

        /// <summary>
        /// Loads both reference images for the current variant. It returns quietly when the
        /// component, its parameters, the database folder or the field ID is missing. An ID
        /// containing "error" in any case is treated as a disconnected camera and throws.
        /// </summary>
        public void LoadBitmaps()
        {
            if (vpcComponent == null || vpcComponent.CamParams == null)
            {
                return;
            }
            String fieldID = vpcComponent.CamParams.FieldID;
            if (!Directory.Exists(databaseFolder))
            {
                return;
            }
            if (fieldID == "")
            {
                return;
            }
            if (fieldID.ToLower().Contains("error"))
            {
                throw new Exception("Camera disconnected");
            }
            int pos = fieldID.IndexOf(' ');
            if (pos > 0)
            {
                fieldID = fieldID.Substring(0, pos);
            }
            // In admin mode a failed import is tolerated and images already in the database folder
            // are still tried; in user mode nothing usable exists without the import, so it
            // throws.
            if (!ImportFromDatabase(databaseFolder, fieldID))
            {
                if (!admin)
                {
                    throw new Exception("Could not import from Database! (Field Variant " + fieldID + ")");
                }
            }
            RsaSign rsaSign = new RsaSign();
            String fromFolder;
            if (admin)
            {
                fromFolder = databaseFolder;
            }
            else
            {
                // tempFolder was just set to the system temp folder by ImportFromDatabase.
                fromFolder = tempFolder;
            }
            // The nested finally blocks make sure Ground is attempted even if Connect throws and
            // ReadIniFileEvent fires even if either throws; an exception from Ground replaces one
            // from Connect.
            try
            {
                LoadBitmap(rsaSign, fromFolder + fieldID, "Connect", ref closeBitmap);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                try
                {
                    LoadBitmap(rsaSign, fromFolder + fieldID, "Ground", ref groundedBitmap);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (ReadIniFileEvent != null)
                    {
                        String folder;
                        if (admin)
                        {
                            folder = databaseFolder;
                        }
                        else
                        {
                            TempFileCollection tempFileCollection = new TempFileCollection();
                            // BasePath is a file-name prefix inside the temp directory, so cutting
                            // at the last separator gives the directory: "C:\Temp\abc" gives
                            // "C:\Temp\". This is the same computation ImportFromDatabase uses for
                            // tempFolder.
                            int posBackslash = tempFileCollection.BasePath.LastIndexOf(Path.DirectorySeparatorChar);
                            folder = tempFileCollection.BasePath.Substring(0, posBackslash) + "\\";
                        }
                        ReadIniFileEvent(this, new IniFileNameEventArgs(Path.Combine(folder, fieldID + ".ini")));
                    }
                }
            }
        }

        /// <summary>
        /// Imports the variant, reads all parameters and the region from the unpacked ini, and
        /// clamps the region. Outside the Parameter process type it then overlays the exposure and
        /// gain settings from the database folder's ini. It raises CamParamsChanged only if
        /// everything above succeeds.
        /// </summary>
        public void LoadCameraParams()
        {
            lock (new object())
            {
                try
                {
                    if (vpcComponent == null || vpcComponent.CamParams == null)
                    {
                        return;
                    }
                    String fieldID = vpcComponent.CamParams.FieldID;
                    if (fieldID == "")
                    {
                        return;
                    }
                    // The match ignores case, so "Error" or "ERROR" anywhere in the ID also
                    // throws.
                    if (fieldID.ToLower().Contains("error"))
                    {
                        throw new Exception("Camera disconnected");
                    }

                    int pos = fieldID.IndexOf(' ');
                    if (pos > 0)
                    {
                        fieldID = fieldID.Substring(0, pos);
                    }
                    if (!ImportFromDatabase(databaseFolder, fieldID))
                    {
                        if (!admin)
                        {
                            throw new Exception("Could not import from Database! (Field Variant " + fieldID + ")");
                        }
                    }

                    String iniFileName;
                    // Admin mode reads the ini from databaseFolder and user mode reads it from the
                    // temp folder the import filled.
                    if (admin)
                    {
                        if (!Directory.Exists(databaseFolder))
                        {
                            throw new Exception("Database-Folder " + databaseFolder + " does not exist!");
                        }
                        iniFileName = databaseFolder + fieldID + ".ini";
                    }
                    else
                    {
                        if (!Directory.Exists(tempFolder))
                        {
                            throw new Exception("Temp-Folder " + tempFolder + " does not exist!");
                        }
                        iniFileName = tempFolder + fieldID + ".ini";
                    }
                    String iniFileNameShutGain = "";
                    // Only these four process types get an overlay path; for any other type the
                    // path stays empty, and File.Exists on it is false. In admin mode the overlay
                    // file is the same file as the main ini.
                    switch (processType)
                    {
                        case ProcessType.User:
                        case ProcessType.Service:
                        case ProcessType.Verification:
                        case ProcessType.Production:
                            if (Directory.Exists(databaseFolder))
                            {
                                iniFileNameShutGain = databaseFolder + fieldID + ".ini";
                            }
                            break;
                    }

                    Console.WriteLine("VariantManager - LoasdCameraParams: iniFileName = " + iniFileName);
                    Inifile iniFile = new Inifile();
                    // Open without a mode argument is expected to fail when the file is missing,
                    // which reaches the throw below.
                    if (iniFile.Open(iniFileName))
                    {
                        try
                        {
                            camParamValues.aet = Convert.ToBoolean(iniFile.ReadInt("Parameters", "aet", 0));
                            // These defaults apply per missing key: shutter 1, gain 16, and region
                            // X 1, Y 4, width 584, height 480.
                            camParamValues.shutter_regValue = Convert.ToInt16(iniFile.ReadInt("Parameters", "shutter", 1));
                            camParamValues.agc = Convert.ToBoolean(iniFile.ReadInt("Parameters", "agc", 0));
                            camParamValues.gain_regValue = Convert.ToByte(iniFile.ReadInt("Parameters", "gain", 16));
                            camParamValues.mirrorHorizontal = Convert.ToBoolean(iniFile.ReadInt("Parameters", "mirrorhorizontal", 0));
                            camParamValues.mirrorVertical = Convert.ToBoolean(iniFile.ReadInt("Parameters", "mirrorvertical", 0));
                            Console.WriteLine("VariantManager: ROA: " + currentRoa.Width.ToString() + "/" + currentRoa.Height.ToString());
                            currentRoa.X = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "x", 1));
                            currentRoa.Y = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "y", 4));
                            currentRoa.Width = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "width", 584));
                            currentRoa.Height = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "height", 480));
                            Console.WriteLine("VariantManager: ROA " + fieldID + ": " + currentRoa.Width.ToString() + "/" + currentRoa.Height.ToString());
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            iniFile.Close();
                        }
                        // Only the lower bounds of X and Y and the upper bounds of Width and
                        // Height are enforced; with MaxRoa.Width 640, a stored width of 700
                        // becomes 640.
                        if (currentRoa.X < vpcComponent.CamParams.MinRoa.X)
                        {
                            currentRoa.X = vpcComponent.CamParams.MinRoa.X;
                        }
                        if (currentRoa.Y < vpcComponent.CamParams.MinRoa.Y)
                        {
                            currentRoa.Y = vpcComponent.CamParams.MinRoa.Y;
                        }
                        if (currentRoa.Width > vpcComponent.CamParams.MaxRoa.Width)
                        {
                            currentRoa.Width = vpcComponent.CamParams.MaxRoa.Width;
                        }
                        if (currentRoa.Height > vpcComponent.CamParams.MaxRoa.Height)
                        {
                            currentRoa.Height = vpcComponent.CamParams.MaxRoa.Height;
                        }
                        if (!admin)
                        {
                            // The temp copy of the ini is removed after it has been read in user
                            // mode.
                            File.Delete(iniFileName);
                        }
                    }
                    else
                    {
                        throw new Exception("No Camera Params for FieldID " + fieldID + " found!");
                    }

                    // The overlay replaces only aet, shutter, agc and gain; mirror flags and
                    // region stay as read from the variant ini.
                    if (processType != ProcessType.Parameter && File.Exists(iniFileNameShutGain))
                    {
                        Console.WriteLine("VariantManager - LoasdShutterGainCameraParams: iniFileName = " + iniFileNameShutGain);
                        iniFile = new Inifile();
                        if (iniFile.Open(iniFileNameShutGain))
                        {
                            try
                            {
                                camParamValues.aet = Convert.ToBoolean(iniFile.ReadInt("Parameters", "aet", 0));
                                camParamValues.shutter_regValue = Convert.ToInt16(iniFile.ReadInt("Parameters", "shutter", 1));
                                camParamValues.agc = Convert.ToBoolean(iniFile.ReadInt("Parameters", "agc", 0));
                                camParamValues.gain_regValue = Convert.ToByte(iniFile.ReadInt("Parameters", "gain", 16));
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                iniFile.Close();
                            }
                        }
                    }

                    if (CamParamsChanged != null)
                    {
                        CamParamsChanged(this, new ValueChangedEventArgs("camparams"));
                    }
                }
                catch (Exception ex)
                {
                    // Rethrown so SaveFieldID_Click can take its failure path.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reads parameters and region from the common settings ini using the same keys and
        /// defaults as the per-variant load. It does no import, clamping or overlay. It throws if
        /// the file cannot be opened, and raises CamParamsChanged only after a successful open.
        /// </summary>
        public void LoadDefaultCameraParams()
        {
            if (vpcComponent == null || vpcComponent.CamParams == null)
            {
                return;
            }
            String path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio";
            String iniFileName = path + "\\" + appName + ".ini";
            Inifile iniFile = new Inifile();
            if (iniFile.Open(iniFileName))
            {
                try
                {
                    camParamValues.aet = Convert.ToBoolean(iniFile.ReadInt("Parameters", "aet", 0));
                    camParamValues.shutter_regValue = Convert.ToInt16(iniFile.ReadInt("Parameters", "shutter", 1));
                    camParamValues.agc = Convert.ToBoolean(iniFile.ReadInt("Parameters", "agc", 0));
                    camParamValues.gain_regValue = Convert.ToByte(iniFile.ReadInt("Parameters", "gain", 16));
                    camParamValues.mirrorHorizontal = Convert.ToBoolean(iniFile.ReadInt("Parameters", "mirrorhorizontal", 0));
                    camParamValues.mirrorVertical = Convert.ToBoolean(iniFile.ReadInt("Parameters", "mirrorvertical", 0));
                    currentRoa.X = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "x", 1));
                    currentRoa.Y = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "y", 4));
                    currentRoa.Width = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "width", 584));
                    currentRoa.Height = Convert.ToInt32(iniFile.ReadInt("CurrentImage", "height", 480));
                }
                catch (Exception)
                {
                }
                finally
                {
                    iniFile.Close();
                }

                if (CamParamsChanged != null)
                {
                    CamParamsChanged(this, new ValueChangedEventArgs("camparams"));
                }
            }
            else
            {
                throw new Exception("No Default Camera Params found!");
            }
        }

        /// <summary>
        /// For "Connect" or "Ground" it disposes the old slot image before saving, so the slot
        /// stays null if signing fails. It then signs and writes the bitmap as databaseFolder +
        /// short ID + "_" + fieldPos + ".png" and stores the passed bitmap in the slot, taking
        /// ownership of it. Any other fieldPos still writes a file but fills no slot. Errors are
        /// shown in a message box, and no BitmapChanged is raised.
        /// </summary>
        public void SaveBitmap(Bitmap bmp, String fieldPos)
        {
            try
            {
                if (fieldPos == "Connect")
                {
                    if (closeBitmap != null)
                    {
                        closeBitmap.Dispose();
                    }
                    closeBitmap = null;
                }
                else if (fieldPos == "Ground")
                {
                    if (groundedBitmap != null)
                    {
                        groundedBitmap.Dispose();
                    }
                    groundedBitmap = null;
                }
                String destFile = databaseFolder + ShortFieldID() + "_" + fieldPos + ".png";
                if (File.Exists(destFile))
                {
                    // The existing file is removed first so that the signed save writes a fresh
                    // file.
                    File.Delete(destFile);
                }
                RsaSign rsa = new RsaSign();
                rsa.SignAndSaveBitmap(bmp, destFile);
                if (fieldPos == "Connect")
                {
                    closeBitmap = bmp;
                }
                else if (fieldPos == "Ground")
                {
                    groundedBitmap = bmp;
                }
            }
            catch (Exception ex)
            {
                KMessageBox.Show(ex.Message, "Reference Image", KMessageBoxButtons.OK, KMessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unpacks the signed archive databaseFolder + fieldID + ".zip"; the parameter shadows the
        /// field of the same name. Admin mode extracts into the database folder and skips the work
        /// if both images already exist. User mode always copies the archive to the system temp
        /// folder and extracts there. Every failure returns false instead of throwing.
        /// </summary>
        public bool ImportFromDatabase(String databaseFolder, String fieldID)
        {
            if (admin)
            {
                if (!Directory.Exists(databaseFolder))
                {
                    return false;
                }
                // If both images exist, it returns true without unpacking, so the variant's ini is
                // not refreshed from the archive in that case.
                if (!File.Exists(databaseFolder + fieldID + "_Connect.png") ||
                    !File.Exists(databaseFolder + fieldID + "_Ground.png"))
                {
                    FileStream fs = null;
                    FileStream fs2 = null;
                    ICSharpCode.SharpZipLib.Zip.ZipInputStream s = null;
                    ICSharpCode.SharpZipLib.Zip.ZipFile zipArchive = null;
                    String tempFile = null;
                    try
                    {
                        String srcFile = databaseFolder + fieldID + ".zip";
                        RsaSign rsa = new RsaSign();
                        tempFile = databaseFolder + "temp.zip";
                        // Verification writes the archive's payload to temp.zip; a null result
                        // means the signature check failed.
                        if (rsa.VerifyAndExtractZipSignature(srcFile, tempFile) == null)
                        {
                            return false;
                        }
                        fs2 = File.OpenRead(tempFile);
                        s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fs2);
                        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = s.GetNextEntry();
                        // A first pass with ZipInputStream collects the names of file entries,
                        // growing the array by one per entry; a second pass uses ZipFile to read
                        // each entry by name.
                        String[] fileNames = new String[0];
                        while (theEntry != null)
                        {
                            if (theEntry.IsFile)
                            {
                                Array.Resize(ref fileNames, fileNames.Length + 1);
                                fileNames[fileNames.Length - 1] = theEntry.Name;
                            }
                            theEntry = s.GetNextEntry();
                        }
                        s.Close();
                        fs2.Close();

                        zipArchive = new ICSharpCode.SharpZipLib.Zip.ZipFile(tempFile);
                        foreach (String fileName in fileNames)
                        {
                            theEntry = zipArchive.GetEntry(fileName);
                            Stream stream = zipArchive.GetInputStream(theEntry);
                            // Entries are written beside the archive under their stored names,
                            // overwriting existing files.
                            fs = new FileStream(Path.Combine(databaseFolder, fileName), FileMode.Create, FileAccess.Write);
                            // The buffer is sized to the entry's uncompressed Size; an entry of 2
                            // GB or more makes Convert.ToInt32 throw, and the method returns
                            // false.
                            byte[] buffer = new byte[theEntry.Size];
                            int numBytesRead = stream.Read(buffer, 0, Convert.ToInt32(theEntry.Size));
                            fs.Write(buffer, 0, numBytesRead);
                            fs.Close();
                        }
                        zipArchive.Close();
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    finally
                    {
                        try
                        {
                            // temp.zip is removed whether extraction succeeded or not, and errors
                            // while deleting it are ignored.
                            if (File.Exists(tempFile))
                            {
                                File.Delete(tempFile);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                bool retValue;
                TempFileCollection tempFileCollection = new TempFileCollection();
                int posBackslash = tempFileCollection.BasePath.LastIndexOf(Path.DirectorySeparatorChar);
                // Points tempFolder at the system temp directory with a trailing backslash, the
                // folder that LoadBitmaps and LoadCameraParams read from in user mode.
                tempFolder = tempFileCollection.BasePath.Substring(0, posBackslash) + "\\";

                if (!Directory.Exists(databaseFolder))
                {
                    return false;
                }
                FileStream fileStream = null;
                ICSharpCode.SharpZipLib.Zip.ZipInputStream s = null;
                ICSharpCode.SharpZipLib.Zip.ZipFile zipArchive = null;
                String srcFile = databaseFolder + fieldID + ".zip";
                String destFile = tempFolder + fieldID + ".zip";
                String tempFile = tempFolder + "temp.zip";
                try
                {
                    // File.Copy without the overwrite flag would fail on an existing target, so
                    // any leftover copy is deleted first.
                    if (File.Exists(destFile))
                    {
                        File.Delete(destFile);
                    }
                    File.Copy(srcFile, destFile);
                }
                catch (Exception)
                {
                    return false;
                }
                try
                {
                    RsaSign rsa = new RsaSign();
                    if (rsa.VerifyAndExtractZipSignature(destFile, tempFile) == null)
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
                try
                {
                    fileStream = File.OpenRead(tempFile);
                }
                catch (Exception)
                {
                    return false;
                }
                String[] fileNames = new String[0];
                try
                {
                    s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fileStream);
                    ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = s.GetNextEntry();
                    while (theEntry != null)
                    {
                        if (theEntry.IsFile)
                        {
                            Array.Resize(ref fileNames, fileNames.Length + 1);
                            fileNames[fileNames.Length - 1] = theEntry.Name;
                        }
                        theEntry = s.GetNextEntry();
                    }
                    s.Close();
                    fileStream.Close();
                }
                catch (Exception)
                {
                    return false;
                }

                try
                {
                    zipArchive = new ICSharpCode.SharpZipLib.Zip.ZipFile(tempFile);
                    foreach (String fileName in fileNames)
                    {
                        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = zipArchive.GetEntry(fileName);
                        Stream stream = zipArchive.GetInputStream(theEntry);
                        // Extracted images and the ini land directly in the temp folder, where
                        // later loads read and then delete them.
                        FileStream fs = new FileStream(Path.Combine(tempFolder, fileName), FileMode.Create, FileAccess.Write);
                        byte[] buffer = new byte[theEntry.Size];
                        int numBytesRead = stream.Read(buffer, 0, Convert.ToInt32(theEntry.Size));
                        fs.Write(buffer, 0, numBytesRead);
                        fs.Close();
                    }
                    zipArchive.Close();
                    retValue = true;
                }
                catch (Exception)
                {
                    retValue = false;
                }
                finally
                {
                    // Both the copied archive and the verified payload are removed; the extracted
                    // files stay for the loaders.
                    try
                    {
                        if (File.Exists(destFile))
                        {
                            File.Delete(destFile);
                        }
                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return retValue;
            }
        }

        /// <summary>
        /// Releases the designer container before the base form cleans up its controls.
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
        /// Builds the controls. The combo uses the Simple style, so its list is always open, and
        /// its twelve placeholder items are replaced by FillVariantList. The current-variant text
        /// box sits in a hidden group box. The Close button is the form's CancelButton, so Escape
        /// also calls Close_Click, and with the control box turned off the buttons are the only way
        /// to dismiss the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VariantManager));
            this.buttonSave = new Button();
            this.label2 = new Label();
            this.comboBoxVariant = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.textBoxCurrentVariant = new TextBox();
            this.buttonCancel = new Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSave.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSave.Location = new Point(512, 20);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(150, 30);
            this.buttonSave.TabIndex = 18;
            this.buttonSave.Text = "Save to Camera";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.SaveFieldID_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(21, 38);
            this.label2.Name = "label2";
            this.label2.Size = new Size(111, 20);
            this.label2.TabIndex = 10;
            this.label2.Text = "Field Variant";
            // 
            // comboBoxVariant
            // 
            this.comboBoxVariant.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.comboBoxVariant.DropDownStyle = ComboBoxStyle.Simple;
            this.comboBoxVariant.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxVariant.FormattingEnabled = true;
            this.comboBoxVariant.Items.AddRange(new object[] {
                "Field Variant 1",
                "Field Variant 2",
                "Field Variant 3",
                "Field Variant 4",
                "Field Variant 5",
                "Field Variant 6",
                "Field Variant 7",
                "Field Variant 8",
                "Field Variant 9",
                "Field Variant 10",
                "Field Variant 11",
                "Field Variant 12"});
            this.comboBoxVariant.Location = new Point(21, 60);
            this.comboBoxVariant.Name = "comboBoxVariant";
            this.comboBoxVariant.Size = new Size(443, 192);
            this.comboBoxVariant.TabIndex = 9;
            this.comboBoxVariant.SelectedIndexChanged += new EventHandler(this.comboBoxVariant_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.comboBoxVariant);
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(485, 266);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Variant";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.groupBox2.Controls.Add(this.textBoxCurrentVariant);
            this.groupBox2.Location = new Point(364, 200);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(114, 60);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Current Variant";
            this.groupBox2.Visible = false;
            // 
            // textBoxCurrentVariant
            // 
            this.textBoxCurrentVariant.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBoxCurrentVariant.Location = new Point(15, 25);
            this.textBoxCurrentVariant.Name = "textBoxCurrentVariant";
            this.textBoxCurrentVariant.Size = new Size(443, 26);
            this.textBoxCurrentVariant.TabIndex = 0;
            this.textBoxCurrentVariant.Text = "wwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwwww";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Location = new Point(512, 248);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(150, 30);
            this.buttonCancel.TabIndex = 20;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.Close_Click);
            // 
            // VariantManager
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(674, 290);
            this.ControlBox = false;
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "VariantManager";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Variant Manager";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
