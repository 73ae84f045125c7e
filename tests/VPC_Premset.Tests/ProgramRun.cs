/*
 * The constructor takes a lock shared across processes, moves the program's own files into a
 * per-run aside folder, copies in the sample ini files, and writes the camera lines to a temp file
 * named by VPC_CAMERAS. Dispose undoes these steps. Start shows the form and pumps the message
 * loop while a 100 ms WinForms timer runs Answer, which fills in and clicks whatever modal dialog
 * is open. Field, Call and Find reach private members and nested controls by name, so tests can
 * inspect and drive the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using de.belderio.HORST.Controls.General;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VPC14.VPC_Premset;
using Xunit;

namespace VPC_Premset.Tests
{
	// Starts the program's main form as Program.Main does, on the sample data of VPC_Premset/data (put into
	// CommonApplicationData\Belderio, whose files are kept aside and put back afterwards) and on stand-in cameras,
	// and answers its dialogs as a user would: the password, product number, data-matrix code, setup folder and
	// file name given here; every KMessageBox is read into Messages and closed with Ok.
	sealed class ProgramRun : IDisposable
	{
		public static readonly string Folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Belderio";
		public static readonly string Database = Folder + "/VpcDatabase/";
		static readonly string LockFile = Folder + "/ProgramRun.lock";
		/// <summary>
		/// These are the names moved aside on construction and restored by Dispose; anything else
		/// in the folder is left alone.
		/// </summary>
		static readonly string[] files = { "VPC_Premset.ini", "VPC_Premset_ProductNumbers.ini", "VPC_Premset_ProductReferenceNumbers.ini", "VpcDatabase" };

		public readonly string CameraFile = Path.GetTempFileName();
		public readonly List<string> Messages = new List<string>();
		public string Password, ProductNumber, DataMatrixCode, SetupFolder, SaveFileName;
		public ZallanexMainForm Form;
		/// <summary>
		/// A fresh GUID per run keeps the name from colliding with an aside folder left by an
		/// aborted run.
		/// </summary>
		readonly string aside = Folder + "/aside" + Guid.NewGuid().ToString("N");
		readonly System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer();

		public ProgramRun(params string[] cameraLines)
		{
			Directory.CreateDirectory(Folder);
			Lock();
			Directory.CreateDirectory(aside);
			foreach (string name in files)
			{
				if (File.Exists(Path.Combine(Folder, name)))
					File.Move(Path.Combine(Folder, name), Path.Combine(aside, name));
				else if (Directory.Exists(Path.Combine(Folder, name)))
					Directory.Move(Path.Combine(Folder, name), Path.Combine(aside, name));
			}
			string data = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs from the output folder to the first parent holding VPC_Premset/data.
			// TrimEnd('/') makes GetDirectoryName drop the last segment rather than just the
			// trailing slash.
			while (!Directory.Exists(Path.Combine(data, "VPC_Premset/data")))
				data = Path.GetDirectoryName(data.TrimEnd('/'));
			// Only the VPC_Premset*.ini files are copied, so the database folder starts empty.
			foreach (string file in Directory.GetFiles(Path.Combine(data, "VPC_Premset/data"), "VPC_Premset*.ini"))
				File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
			Directory.CreateDirectory(Database);
			File.Delete(Path.Combine(Path.GetTempPath(), "temp.zip"));   // a killed run's leftover stops every import (made with CreateNew)
			Cameras(cameraLines);
			driver.Interval = 100;
			// A WinForms timer ticks on the UI thread only while messages are pumped, including
			// inside a modal dialog's own loop, so Answer runs during Pump and while a dialog
			// blocks.
			driver.Tick += Answer;
		}

		// one test run at a time uses the program's folder, also across test processes: the lock file names its process
		static void Lock()
		{
			// Gives up waiting politely after five minutes and takes the lock anyway.
			DateTime end = DateTime.Now.AddMinutes(5);
			while (true)
			{
				try
				{
					// CreateNew throws IOException when the file exists, which means another run
					// holds the lock.
					using (FileStream stream = new FileStream(LockFile, FileMode.CreateNew))
					{
						byte[] id = System.Text.Encoding.ASCII.GetBytes(System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
						stream.Write(id, 0, id.Length);
					}
					return;
				}
				catch (IOException)
				{
				}
				string owner = "";
				try { owner = File.ReadAllText(LockFile); } catch (IOException) { }
				// The lock is deleted when its writer has no /proc entry any more, or after the
				// deadline. An empty read, such as a lock just created but not yet written, never
				// counts as dead.
				if ((owner != "" && !Directory.Exists("/proc/" + owner)) || DateTime.Now > end)
					File.Delete(LockFile);
				Thread.Sleep(200);
			}
		}

		public void Cameras(params string[] lines)
		{
			// One camera per line; the program rewrites this file, and CameraLines reads what it
			// left.
			File.WriteAllLines(CameraFile, lines);
			Environment.SetEnvironmentVariable("VPC_CAMERAS", CameraFile);
		}

		public string[] CameraLines()
		{
			return File.ReadAllLines(CameraFile);
		}

		// the main form as Program.Main makes it, shown; true if it runs on (no error closed it)
		public bool Start(string password)
		{
			Password = password;
			// Started before the form is built so that a dialog opened during construction or Show
			// is already answered.
			driver.Start();
			Form = new ZallanexMainForm();
			Form.Show();
			Pump(1500);
			// An error that ends the program leaves the form either disposed or hidden, and both
			// count as a failed start.
			return !Form.IsDisposed && Form.Visible;
		}

		public void Pump(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				// Runs queued messages, timer ticks included, and sleeps 10 ms between rounds.
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			// Polls every 20 ms for up to 20 s, and the final Assert evaluates once more so a
			// timeout fails the test.
			while (!condition() && DateTime.Now < end)
				Pump(20);
			Assert.True(condition());
		}

		public T Field<T>(string name)
		{
			// An unknown name makes GetField return null and GetValue throw; a wrong T makes the
			// cast throw.
			return (T)typeof(ZallanexMainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Form);
		}

		public object Call(string method, params object[] args)
		{
			return typeof(ZallanexMainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			// Searches all nested controls; with no match, [0] throws IndexOutOfRangeException.
			return (T)parent.Controls.Find(name, true)[0];
		}

		// a variant's reference images and ini, signed and zipped into the database by the program's own code
		public void DatabaseZip(string fieldId)
		{
			// Writes shutter 300 and a 320 x 240 image size into the variant ini, signs two blank
			// 64 x 48 PNGs, lets the private export zip them with the database as both source and
			// target, and then deletes the loose files so only the zip remains.
			Inifile ini = new Inifile();
			ini.Open(Database + fieldId + ".ini", Inifile.Modes.AlwaysCreate);
			ini.WriteInt("Parameters", "shutter", 300);
			ini.WriteInt("CurrentImage", "width", 320);
			ini.WriteInt("CurrentImage", "height", 240);
			ini.WriteString("ConnectImage", "Label.Text", "Closed " + fieldId);
			ini.Close();
			foreach (string appendix in new[] { "_Connect.png", "_Ground.png" })
				using (Bitmap bitmap = new Bitmap(64, 48))
					new RsaSign().SignAndSaveBitmap(bitmap, Database + fieldId + appendix);
			typeof(SetupManager).GetMethod("ExportAndSignZipFileToSetupFolder", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(new SetupManager("VPC_Premset", Database), new object[] { fieldId, Database, Database });
			foreach (string appendix in new[] { ".ini", "_Connect.png", "_Ground.png" })
				File.Delete(Database + fieldId + appendix);
		}

		void Answer(object sender, EventArgs e)
		{
			// Collected first because clicking closes forms, which would change OpenForms while it
			// is being enumerated.
			List<Form> forms = new List<Form>();
			foreach (Form form in Application.OpenForms)
				if (form.Visible && form.Modal)
					forms.Add(form);
			foreach (Form form in forms)
			{
				if (form is PremsetPasswordDialog)
					Click(form, "textBoxPassword", Password, "buttonOK");
				else if (form is ProductNumberDialog)
					Click(form, "comboBoxProductNumber", ProductNumber, ProductNumber == null ? "buttonCancel" : "buttonOK");
				else if (form is ProductSerialNumberDialog)
					Click(form, "textBoxDataMatrixCode", DataMatrixCode, DataMatrixCode == null ? "buttonCancel" : "buttonOK");
				else if (form is SetupFolderDialog)
					Click(form, "textBoxSetupFolder", SetupFolder, SetupFolder == null ? "buttonCancel" : "buttonOK");
				else if (form is KMessageBox)
				{
					Messages.Add(Find<Label>(form, "labelMessage").Text);
					Find<Button>(form, "buttonOk").PerformClick();
				}
				else if (form.GetType().FullName.Contains("DialogForm"))
				{
					foreach (Control control in form.Controls)
						if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = SaveFileName;
					foreach (Control control in form.Controls)
						if (control is Button && control.Text == "Save")
							((Button)control).PerformClick();
				}
			}
		}

		static void Click(Form form, string textControl, string text, string button)
		{
			// A null text leaves the field as it is, but the button is pressed either way; the
			// password dialog always gets OK.
			if (text != null)
				Find<Control>(form, textControl).Text = text;
			Find<Button>(form, button).PerformClick();
		}

		public void Dispose()
		{
			if (Form != null && !Form.IsDisposed)
			{
				Form.Close();
				Form.Dispose();
			}
			driver.Stop();
			driver.Dispose();
			// Cleared so that the program started outside a ProgramRun does not find this camera
			// file.
			Environment.SetEnvironmentVariable("VPC_CAMERAS", null);
			File.Delete(CameraFile);
			foreach (string name in files)
			{
				if (File.Exists(Path.Combine(Folder, name)))
					File.Delete(Path.Combine(Folder, name));
				else if (Directory.Exists(Path.Combine(Folder, name)))
					Directory.Delete(Path.Combine(Folder, name), true);
				// After removing what the run created, the kept originals move back; a name that
				// was not there before stays absent.
				if (File.Exists(Path.Combine(aside, name)))
					File.Move(Path.Combine(aside, name), Path.Combine(Folder, name));
				else if (Directory.Exists(Path.Combine(aside, name)))
					Directory.Move(Path.Combine(aside, name), Path.Combine(Folder, name));
			}
			Directory.Delete(aside, true);
			// Released last, only after the folder is restored, so the next run finds the original
			// files.
			File.Delete(LockFile);
		}
	}
}
