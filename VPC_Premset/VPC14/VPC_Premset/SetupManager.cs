/*
 * Builds a distributable setup folder with an Admin and a User subfolder. FillSetupFolder lets the
 * user confirm the folders in a dialog and packs each chosen field ID's ini and two PNG files into
 * a signed zip in both subfolders. It then copies the installer, the .NET Framework files, the
 * drivers and two product-number ini files from matching folders next to the running assembly. The
 * setup folder is first read from the application's ini by the constructor, then replaced by the
 * dialog's choice, so later calls start from the last folder used. WriteUserIniFile finishes each
 * subfolder with an application ini that lists the field IDs as variants.
 */
using System;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using de.belderio.VideoLibrary.Helpers;
using System.Reflection;

namespace de.belderio.VPC14.VPC_Premset
{
    /// <summary>
    /// Holds the application name, the database folder and the current setup folder. The
    /// constructor throws if the application ini cannot be opened, so an instance exists only when
    /// that file was readable at creation.
    /// </summary>
    public class SetupManager
    {
        /// <summary>
        /// Base name shared by two ini files: the source ini in the common application data folder
        /// and the one written into each setup subfolder.
        /// </summary>
        private string appName;
        /// <summary>
        /// Folder holding the field ID files, handed to the dialog and to the zip export.
        /// WriteUserIniFile writes the database folder read from the source ini, not this value.
        /// </summary>
        private string databaseFolder;
        /// <summary>
        /// Given a trailing backslash whenever it is assigned, because subfolder paths are built by
        /// plain concatenation such as setupFolder + "Admin\".
        /// </summary>
        private string setupFolder;

        public SetupManager(string appName, string databaseFolder)
        {
            this.appName = appName;
            this.databaseFolder = databaseFolder;

            // Reading here makes a missing or unopenable ini fail construction rather than a later
            // call.
            ReadIniFile();
        }

        private void ReadIniFile()
        {
            // The vendor subfolder under the machine-wide application data folder is created when
            // absent. That way only the ini file itself, not its folder, can be missing at the
            // open below.
            string commonAppDataFolderName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string belderio = commonAppDataFolderName + "\\Belderio";
            if (!Directory.Exists(belderio))
            {
                Directory.CreateDirectory(belderio);
            }

            string fileName = belderio + "\\" + appName + ".ini";
            Inifile iniFile = new Inifile();
            // A false result from Open is turned into the exception in the else branch, naming the
            // full path.
            if (iniFile.Open(fileName, Inifile.Modes.Read))
            {
                try
                {
                    // Setup
                    setupFolder = iniFile.ReadString("Setup", "folder", "C:\\SESetup");
                    // A stored folder without a trailing backslash gets one, so "Admin\" and
                    // "User\" can be appended directly later.
                    if (!setupFolder.EndsWith("\\"))
                    {
                        setupFolder += "\\";
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Closed in finally so the file is released even when reading throws.
                    iniFile.Close();
                }
            }
            else
            {
                throw new Exception(fileName + " does not exist!");
            }
        }

        /// <summary>
        /// Packs the field ID's files from databaseFolder into fieldID.zip inside setupFolder, then
        /// signs that zip with RsaSign. Example: fieldID F7 gives F7.zip holding F7.ini,
        /// F7_Connect.png and F7_Ground.png, and each PNG that does not exist is left out. A
        /// missing F7.ini throws before any zip is created, since the ini is tried first and the
        /// zip is only opened once an existing file is found. Returns true on success, and every
        /// failure reaches the caller as an exception.
        /// </summary>
        private bool ExportAndSignZipFileToSetupFolder(string fieldID, string databaseFolder, string setupFolder)
        {
            FileStream inputStream = null;
            FileStream outputStream = null;
            ZipOutputStream outZipStream = null;

            // The parameters shadow the fields of the same names, so the folders passed in by the
            // caller are used here, not the stored ones.
            if (!databaseFolder.EndsWith("\\"))
            {
                databaseFolder += "\\";
            }
            if (!setupFolder.EndsWith("\\"))
            {
                setupFolder += "\\";
            }

            string zipFileName = fieldID + ".zip";

            // create zip file
            try
            {
                // Fixed order: index 0 is the required ini, 1 and 2 are the optional images.
                for (int i = 0; i < 3; i++)
                {
                    string fileName = "";
                    switch (i)
                    {
                        case 0:
                            fileName = fieldID + ".ini";
                            break;
                        case 1:
                            fileName = fieldID + "_Connect.png";
                            break;
                        case 2:
                            fileName = fieldID + "_Ground.png";
                            break;
                        default:
                            break;

                    }

                    string filePath = Path.Combine(databaseFolder, fileName);

                    if (File.Exists(filePath))
                    {
                        // Only one input file is open at a time. The previous stream is closed
                        // before the next file is opened, and the last one is closed in finally.
                        if (inputStream != null)
                        {
                            inputStream.Close();
                        }

                        inputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

                        // The zip is created on the first existing file. FileMode.Create replaces
                        // a zip of the same name left by an earlier run.
                        if (outputStream == null)
                        {
                            outputStream = new FileStream(Path.Combine(setupFolder, zipFileName), FileMode.Create, FileAccess.Write);
                            outZipStream = new ZipOutputStream(outputStream);
                        }

                        byte[] buffer = new byte[4096];
                        ZipEntry entry = new ZipEntry(fileName);
                        FileInfo fileInfo = new FileInfo(Path.Combine(databaseFolder, fileName));
                        // The entry size is set from the file length before any of its data is
                        // written.
                        entry.Size = fileInfo.Length;
                        outZipStream.PutNextEntry(entry);
                        int read;
                        // Copies in 4096-byte blocks until Read returns 0. The last pass writes
                        // zero bytes, which adds nothing to the entry.
                        do
                        {
                            read = inputStream.Read(buffer, 0, buffer.Length);
                            outZipStream.Write(buffer, 0, read);

                        } while (read > 0);
                    }
                    else
                    {
                        // Only the ini is mandatory; a missing image is simply skipped.
                        if (fileName.Contains(".ini"))
                        {
                            throw new Exception("No Ini-File found!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The zip stream is closed first because closing it completes the archive. The
                // signing step below then works on the finished file on disk.
                if (outZipStream != null)
                {
                    outZipStream.Close();
                }
                if (inputStream != null)
                {
                    inputStream.Close();
                }
                if (outputStream != null)
                {
                    outputStream.Close();
                }
            }

            // sign zip file file with a RSA signature
            try
            {
                // Runs only after the finally above has closed every stream, so the zip is
                // complete and no longer open for writing when it is signed.
                RsaSign rsaSign = new RsaSign();
                string zipFileFullName = Path.Combine(setupFolder, zipFileName);
                rsaSign.SignZipFile(zipFileFullName);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Shows the setup dialog and returns false if it is not confirmed with OK. Otherwise it
        /// rebuilds the Admin and User subfolders under the chosen folder and returns true when
        /// every step succeeds. Any failure is rethrown after the cursor is reset. Both subfolders
        /// receive the same kinds of content from Admin and User source folders next to the running
        /// assembly: signed field zips, a setup executable, .NET Framework files, drivers, two
        /// product-number ini files and a generated application ini.
        /// </summary>
        public bool FillSetupFolder(Form parentForm, Tank currentTank, string fieldID)
        {
            try
            {
                // The dialog is seeded with the stored folders. Only its SetupFolder and
                // FieldIdFiles are read back afterwards.
                SetupFolderDialog dialog = new SetupFolderDialog(currentTank, fieldID);
                dialog.DatabaseFolder = databaseFolder;
                dialog.SetupFolder = setupFolder;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // The wait cursor is set only after the dialog closes. The finally resets it on
                // every exit, the cancel return included.
                parentForm.Cursor = Cursors.WaitCursor;
                // Stored in the field, so the next call seeds the dialog with this folder.
                setupFolder = dialog.SetupFolder;
                if (!setupFolder.EndsWith("\\"))
                {
                    setupFolder += "\\";
                }

                if (!Directory.Exists(setupFolder))
                {
                    Directory.CreateDirectory(setupFolder);
                }

                string adminFolder = setupFolder + "Admin\\";
                if (!Directory.Exists(adminFolder))
                {
                    Directory.CreateDirectory(adminFolder);
                }

                string userFolder = setupFolder + "User\\";
                if (!Directory.Exists(userFolder))
                {
                    Directory.CreateDirectory(userFolder);
                }

                string[] files = dialog.FieldIdFiles;
                // At least one field ID is required. This check runs before the old zips are
                // deleted, so an empty selection leaves the folders untouched.
                if (files.Length == 0)
                {
                    throw new Exception("No FieldID-Files found in " + databaseFolder);
                }

                // remove all zip-Files from Admin-Folder 
                foreach (string fileName in Directory.GetFiles(adminFolder, "*.zip"))
                {
                    File.Delete(fileName);
                }

                // remove all zip-Files from User-Folder 
                foreach (string fileName in Directory.GetFiles(userFolder, "*.zip"))
                {
                    File.Delete(fileName);
                }

                // Grows by one entry per exported field ID, in dialog order, and later becomes the
                // variant list of the written ini. Example: files {A, B} give {A, B}.
                string[] fieldIdArray = new string[0];
                foreach (string fieldId in files)
                {
                    // Each field ID is zipped and signed separately into each subfolder. An
                    // exception stops the loop, and zips written for earlier IDs stay in place.
                    ExportAndSignZipFileToSetupFolder(fieldId, databaseFolder, adminFolder);

                    ExportAndSignZipFileToSetupFolder(fieldId, databaseFolder, userFolder);

                    Array.Resize<string>(ref fieldIdArray, fieldIdArray.Length + 1);
                    fieldIdArray[fieldIdArray.Length - 1] = fieldId;
                }

                // Write setup.exe and configuration file to User-Folder
                string setupSourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

                // Each required source folder or file is checked before copying, so a missing one
                // throws with its full path and no partial copy of that item is started.
                if (!Directory.Exists(setupSourcePath + "\\User"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User does not exist");
                }

                if (!File.Exists(setupSourcePath + "\\User\\SetupUser.exe"))
                {
                    throw new Exception("File " + setupSourcePath + "\\User\\SetupUser.exe does not exist");
                }

                // File.Copy is used without overwrite, so an existing target is deleted first.
                if (File.Exists(userFolder + "SetupUser.exe"))
                {
                    File.Delete(userFolder + "SetupUser.exe");
                }
                File.Copy(setupSourcePath + "\\User\\SetupUser.exe", userFolder + "SetupUser.exe");


                if (!Directory.Exists(setupSourcePath + "\\User\\DotNetFX40"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\DotNetFX40 does not exist");
                }

                if (!File.Exists(setupSourcePath + "\\User\\DotNetFX40\\dotNetFx40_Full_x86_x64.exe"))
                {
                    throw new Exception("File " + setupSourcePath + "\\User\\DotNetFX40\\dotNetFx40_Full_x86_x64.exe does not exist");
                }

                // Same pattern for every copied subfolder: create the target if it is missing,
                // otherwise delete its files and ignore delete failures, then copy all top-level
                // source files. A file that could not be deleted makes the following File.Copy
                // throw, because copies never overwrite. Directory.GetFiles returns no subfolders,
                // so each nested level is handled on its own below.
                if (!Directory.Exists(userFolder + "\\DotNetFX40"))
                {
                    Directory.CreateDirectory(userFolder + "\\DotNetFX40");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "\\DotNetFX40"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\DotNetFX40"))
                {
                    File.Copy(fileName, userFolder + "\\DotNetFX40\\" + Path.GetFileName(fileName));
                }

                // The en and fr source folders are not checked beforehand; if one is missing, the
                // Directory.GetFiles call on it throws.
                if (!Directory.Exists(userFolder + "\\DotNetFX40\\en"))
                {
                    Directory.CreateDirectory(userFolder + "\\DotNetFX40\\en");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "\\DotNetFX40\\en"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\DotNetFX40\\en"))
                {
                    File.Copy(fileName, userFolder + "\\DotNetFX40\\en\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(userFolder + "\\DotNetFX40\\fr"))
                {
                    Directory.CreateDirectory(userFolder + "\\DotNetFX40\\fr");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "\\DotNetFX40\\fr"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\DotNetFX40\\fr"))
                {
                    File.Copy(fileName, userFolder + "\\DotNetFX40\\fr\\" + Path.GetFileName(fileName));
                }

                // The icon and autorun files are optional and are copied only when the target
                // lacks them, so an existing copy is kept as it is.
                if (File.Exists(setupSourcePath + "\\User\\Zallanex.ico") && !File.Exists(userFolder + "Zallanex.ico"))
                {
                    File.Copy(setupSourcePath + "\\User\\Zallanex.ico", userFolder + "Zallanex.ico");
                }
                if (File.Exists(setupSourcePath + "\\User\\autorun.inf") && !File.Exists(userFolder + "autorun.inf"))
                {
                    File.Copy(setupSourcePath + "\\User\\autorun.inf", userFolder + "autorun.inf");
                }

                // The driver tree is rebuilt level by level: Driver, Driver\X86, Driver\X86\X86,
                // Driver\X64 and Driver\X64\amd64. Each source level must exist.
                if (!Directory.Exists(setupSourcePath + "\\User\\Driver"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\Driver does not exist");
                }

                if (!Directory.Exists(userFolder + "Driver"))
                {
                    Directory.CreateDirectory(userFolder + "Driver");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "Driver"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\Driver"))
                {
                    File.Copy(fileName, userFolder + "Driver\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\User\\Driver\\X86"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\Driver\\X86 does not exist");
                }

                if (!Directory.Exists(userFolder + "Driver\\X86"))
                {
                    Directory.CreateDirectory(userFolder + "Driver\\X86");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "Driver\\X86"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\Driver\\X86"))
                {
                    File.Copy(fileName, userFolder + "Driver\\X86\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\User\\Driver\\X86\\X86"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\Driver\\X86\\X86 does not exist");
                }

                if (!Directory.Exists(userFolder + "Driver\\X86\\X86"))
                {
                    Directory.CreateDirectory(userFolder + "Driver\\X86\\X86");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "Driver\\X86\\X86"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\Driver\\X86\\X86"))
                {
                    File.Copy(fileName, userFolder + "Driver\\X86\\X86\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\User\\Driver\\X64"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\Driver\\X64 does not exist");
                }
                if (!Directory.Exists(userFolder + "Driver\\X64"))
                {
                    Directory.CreateDirectory(userFolder + "Driver\\X64");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "Driver\\X64"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\Driver\\X64"))
                {
                    File.Copy(fileName, userFolder + "Driver\\X64\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\User\\Driver\\X64\\amd64"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\User\\Driver\\X64\\amd64 does not exist");
                }
                if (!Directory.Exists(userFolder + "Driver\\X64\\amd64"))
                {
                    Directory.CreateDirectory(userFolder + "Driver\\X64\\amd64");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(userFolder + "Driver\\X64\\amd64"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\User\\Driver\\X64\\amd64"))
                {
                    File.Copy(fileName, userFolder + "Driver\\X64\\amd64\\" + Path.GetFileName(fileName));
                }

                // delete all *.ini - files from User - folder 
                foreach (string fileName in Directory.GetFiles(userFolder, "*.ini"))
                {
                    File.Delete(fileName);
                }

                // Both product-number files are required, and each one replaces any existing
                // target.
                if (!File.Exists(setupSourcePath + "\\User\\VPC_Premset_ProductNumbers.ini"))
                {
                    throw new Exception("File " + setupSourcePath + "\\User\\VPC_Premset_ProductNumbers.ini does not exist");
                }
                if (File.Exists(userFolder + "VPC_Premset_ProductNumbers.ini"))
                {
                    File.Delete(userFolder + "VPC_Premset_ProductNumbers.ini");
                }
                File.Copy(setupSourcePath + "\\User\\VPC_Premset_ProductNumbers.ini", userFolder + "VPC_Premset_ProductNumbers.ini");

                if (!File.Exists(setupSourcePath + "\\User\\VPC_Premset_ProductReferenceNumbers.ini"))
                {
                    throw new Exception("File " + setupSourcePath + "\\User\\VPC_Premset_ProductReferenceNumbers.ini does not exist");
                }
                if (File.Exists(userFolder + "VPC_Premset_ProductReferenceNumbers.ini"))
                {
                    File.Delete(userFolder + "VPC_Premset_ProductReferenceNumbers.ini");
                }
                File.Copy(setupSourcePath + "\\User\\VPC_Premset_ProductReferenceNumbers.ini", userFolder + "VPC_Premset_ProductReferenceNumbers.ini");

                // Must come after the ini deletion above, which would otherwise remove the file
                // written here.
                WriteUserIniFile(userFolder, fieldIdArray);

                // Write setup.exe and configuration file to Admin-Folder
                if (!Directory.Exists(setupSourcePath + "\\Admin"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin does not exist");
                }

                if (!File.Exists(setupSourcePath + "\\Admin\\SetupAdmin.exe"))
                {
                    throw new Exception("File " + setupSourcePath + "\\Admin\\SetupAdmin.exe does not exist");
                }

                if (File.Exists(adminFolder + "SetupAdmin.exe"))
                {
                    File.Delete(adminFolder + "SetupAdmin.exe");
                }
                File.Copy(setupSourcePath + "\\Admin\\SetupAdmin.exe", adminFolder + "SetupAdmin.exe");


                if (!Directory.Exists(setupSourcePath + "\\Admin\\DotNetFX40"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\DotNetFX40 does not exist");
                }

                if (!File.Exists(setupSourcePath + "\\Admin\\DotNetFX40\\dotNetFx40_Full_x86_x64.exe"))
                {
                    throw new Exception("File " + setupSourcePath + "\\Admin\\DotNetFX40\\dotNetFx40_Full_x86_x64.exe does not exist");
                }

                // Same create-or-empty-then-copy pattern as for the User subfolders; failed
                // deletes are ignored here too.
                if (!Directory.Exists(adminFolder + "\\DotNetFX40"))
                {
                    Directory.CreateDirectory(adminFolder + "\\DotNetFX40");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "\\DotNetFX40"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\DotNetFX40"))
                {
                    File.Copy(fileName, adminFolder + "\\DotNetFX40\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(adminFolder + "\\DotNetFX40\\en"))
                {
                    Directory.CreateDirectory(adminFolder + "\\DotNetFX40\\en");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "\\DotNetFX40\\en"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\DotNetFX40\\en"))
                {
                    File.Copy(fileName, adminFolder + "\\DotNetFX40\\en\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(adminFolder + "\\DotNetFX40\\fr"))
                {
                    Directory.CreateDirectory(adminFolder + "\\DotNetFX40\\fr");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "\\DotNetFX40\\fr"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\DotNetFX40\\fr"))
                {
                    File.Copy(fileName, adminFolder + "\\DotNetFX40\\fr\\" + Path.GetFileName(fileName));
                }

                // As for User, the icon and autorun file are copied only if the Admin folder does
                // not already have them.
                if (File.Exists(setupSourcePath + "\\Admin\\Zallanex.ico") && !File.Exists(adminFolder + "Zallanex.ico"))
                {
                    File.Copy(setupSourcePath + "\\Admin\\Zallanex.ico", adminFolder + "Zallanex.ico");
                }
                if (File.Exists(setupSourcePath + "\\Admin\\autorun.inf") && !File.Exists(adminFolder + "autorun.inf"))
                {
                    File.Copy(setupSourcePath + "\\Admin\\autorun.inf", adminFolder + "autorun.inf");
                }

                // Same driver levels as for User, taken from the Admin source tree.
                if (!Directory.Exists(setupSourcePath + "\\Admin\\Driver"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\Driver does not exist");
                }

                if (!Directory.Exists(adminFolder + "Driver"))
                {
                    Directory.CreateDirectory(adminFolder + "Driver");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "Driver"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\Driver"))
                {
                    File.Copy(fileName, adminFolder + "Driver\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\Admin\\Driver\\X86"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\Driver\\X86 does not exist");
                }

                if (!Directory.Exists(adminFolder + "Driver\\X86"))
                {
                    Directory.CreateDirectory(adminFolder + "Driver\\X86");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "Driver\\X86"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\Driver\\X86"))
                {
                    File.Copy(fileName, adminFolder + "Driver\\X86\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\Admin\\Driver\\X86\\X86"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\Driver\\X86\\X86 does not exist");
                }

                if (!Directory.Exists(adminFolder + "Driver\\X86\\X86"))
                {
                    Directory.CreateDirectory(adminFolder + "Driver\\X86\\X86");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "Driver\\X86\\X86"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\Driver\\X86\\X86"))
                {
                    File.Copy(fileName, adminFolder + "Driver\\X86\\X86\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\Admin\\Driver\\X64"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\Driver\\X64 does not exist");
                }
                if (!Directory.Exists(adminFolder + "Driver\\X64"))
                {
                    Directory.CreateDirectory(adminFolder + "Driver\\X64");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "Driver\\X64"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\Driver\\X64"))
                {
                    File.Copy(fileName, adminFolder + "Driver\\X64\\" + Path.GetFileName(fileName));
                }

                if (!Directory.Exists(setupSourcePath + "\\Admin\\Driver\\X64\\amd64"))
                {
                    throw new Exception("Setup-Folder " + setupSourcePath + "\\Admin\\Driver\\X64\\amd64 does not exist");
                }
                if (!Directory.Exists(adminFolder + "Driver\\X64\\amd64"))
                {
                    Directory.CreateDirectory(adminFolder + "Driver\\X64\\amd64");
                }
                else
                {
                    foreach (string fileName in Directory.GetFiles(adminFolder + "Driver\\X64\\amd64"))
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                foreach (string fileName in Directory.GetFiles(setupSourcePath + "\\Admin\\Driver\\X64\\amd64"))
                {
                    File.Copy(fileName, adminFolder + "Driver\\X64\\amd64\\" + Path.GetFileName(fileName));
                }

                // delete all *.ini - files from Admin - folder 
                foreach (string fileName in Directory.GetFiles(adminFolder, "*.ini"))
                {
                    File.Delete(fileName);
                }

                if (!File.Exists(setupSourcePath + "\\Admin\\VPC_Premset_ProductNumbers.ini"))
                {
                    throw new Exception("File " + setupSourcePath + "\\Admin\\VPC_Premset_ProductNumbers.ini does not exist");
                }
                if (File.Exists(adminFolder + "VPC_Premset_ProductNumbers.ini"))
                {
                    File.Delete(adminFolder + "VPC_Premset_ProductNumbers.ini");
                }
                File.Copy(setupSourcePath + "\\Admin\\VPC_Premset_ProductNumbers.ini", adminFolder + "VPC_Premset_ProductNumbers.ini");

                if (!File.Exists(setupSourcePath + "\\Admin\\VPC_Premset_ProductReferenceNumbers.ini"))
                {
                    throw new Exception("File " + setupSourcePath + "\\Admin\\VPC_Premset_ProductReferenceNumbers.ini does not exist");
                }
                if (File.Exists(adminFolder + "VPC_Premset_ProductReferenceNumbers.ini"))
                {
                    File.Delete(adminFolder + "VPC_Premset_ProductReferenceNumbers.ini");
                }
                File.Copy(setupSourcePath + "\\Admin\\VPC_Premset_ProductReferenceNumbers.ini", adminFolder + "VPC_Premset_ProductReferenceNumbers.ini");

                // Both subfolders get an application ini built from the same variant list.
                WriteUserIniFile(adminFolder, fieldIdArray);

                return true;
            }
            catch (Exception ex)
            {
                // Steps already done, such as deleted zips or copied files, stay as they are when
                // an exception passes through here.
                throw ex;
            }
            finally
            {
                parentForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes setupPath + appName + ".ini" in Overwrite mode. It contains fixed logger
        /// settings, the database folder and live image timeout read from the machine-wide
        /// application ini, and one VariantManager entry per variant name. Example: variants {A, B}
        /// give count 2, Variant 1 = A and Variant 2 = B. setupPath must end with a backslash,
        /// since the file name is concatenated directly. If the source ini cannot be opened, an
        /// empty folder and a timeout of 1 are written.
        /// </summary>
        private void WriteUserIniFile(string setupPath, string[] variantNames)
        {
            // Defaults kept when the source ini cannot be opened or a read in the try block
            // throws.
            double liveImageTimeout = 1;
            string databaseFolder = "";

            string commonAppDataFolderName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string belderio = commonAppDataFolderName + "\\Belderio";
            if (!Directory.Exists(belderio))
            {
                Directory.CreateDirectory(belderio);
            }

            string fileName = belderio + "\\" + appName + ".ini";
            Inifile iniFile = new Inifile();
            if (iniFile.Open(fileName, Inifile.Modes.Read))
            {
                try
                {
                    // read Logger
                    bool log = Convert.ToBoolean(iniFile.ReadInt("Logger", "log", 0));
                    Int16 logLevel = Convert.ToInt16(iniFile.ReadInt("Logger", "level", 1));

                    // read database folder
                    databaseFolder = iniFile.ReadString("Database", "folder", "C:\\SE");
                    if (!databaseFolder.EndsWith("\\"))
                    {
                        databaseFolder += "\\";
                    }

                    // read LiveImage
                    liveImageTimeout = iniFile.ReadDouble("LiveImage", "Timeout", 1);
                }
                catch (Exception)
                {
                }
                finally
                {
                    iniFile.Close();
                }
            }

            // The same Inifile object is reused after the read was closed.
            fileName = setupPath + appName + ".ini";
            Console.WriteLine("SetupManager - WriteUserIniFile: IniFileName = " + fileName);
            // If Open returns false, nothing is written and the method returns normally.
            if (iniFile.Open(fileName, Inifile.Modes.Overwrite))
            {
                try
                {
                    // Write Logger
                    iniFile.WriteInt("Logger", "log", 0);
                    iniFile.WriteInt("Logger", "level", 1);

                    // Write Database-Folder
                    iniFile.WriteString("Database", "folder", databaseFolder);

                    // Write VariantManager
                    iniFile.WriteInt("VariantManager", "count", variantNames.Length);
                    for (int i = 0; i < variantNames.Length; i++)
                    {
                        iniFile.WriteString("VariantManager", "Variant " + (i + 1), variantNames[i]);
                    }

                    // Write LiveImage
                    iniFile.WriteDouble("LiveImage", "Timeout", liveImageTimeout, 1);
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
    }
}
