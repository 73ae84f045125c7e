/*
 * Drives the program's start-up pieces through their public surface: the password dialog that maps
 * a password to a process type, the shutdown after three misses, Inifile reading and writing, the
 * Tank and VariantProductNumberManager lookups, and the main and camera-parameter windows under a
 * ProgramRun. Each run sits in a using block, and ProgramRun collects the program's messages in
 * Messages, which most tests expect to stay empty. The UI tests find controls by name with
 * ProgramRun.Find, set them or click them, and then read private form fields with Field to see
 * what the program did. The Collection attribute puts these tests in one xUnit collection, so they
 * run one after another rather than in parallel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VPC14;
using de.belderio.VPC14.Image;
using de.belderio.VPC14.VPC_Premset;
using Xunit;

namespace VPC_Premset.Tests
{
	// The program's start: password, ini files, tank variants, main form with live images, camera parameters.
	[Collection("VPC_CAMERAS")]
	public class ProgramTests
	{
		/// <summary>
		/// Three variants under one tag: a single-camera 630A and the two cameras of a 1200A tank.
		/// Tank uses this list to tell which tank a set of camera IDs belongs to.
		/// </summary>
		static List<TankVariant> Variants()
		{
			return new List<TankVariant> { new TankVariant("TAG1_V001", "630A"), new TankVariant("TAG1_V001", "1200A_CAM1"), new TankVariant("TAG1_V001", "1200A_CAM2") };
		}

		[Fact]
		public void PasswordOfTheIniFilePicksTheProcessAndAWrongOneGivesNoType()
		{
			using (new ProgramRun())
			{
				// Matching is case-sensitive, so "Parameter" and the empty string both give
				// NoType. Each password is paired by index with the expected array.
				string[] passwords = { "parameter", "production", "service", "verification", "user", "Parameter", "" };
				ProcessType[] expected = { ProcessType.Parameter, ProcessType.Production, ProcessType.Service, ProcessType.Verification, ProcessType.User, ProcessType.NoType, ProcessType.NoType };
				for (int i = 0; i < passwords.Length; i++)
				{
					// A new dialog for each password keeps one attempt's result from carrying into
					// the next.
					using (PremsetPasswordDialog dialog = new PremsetPasswordDialog("VPC_Premset"))
					{
						dialog.Show();
						ProgramRun.Find<TextBox>(dialog, "textBoxPassword").Text = passwords[i];
						ProgramRun.Find<Button>(dialog, "buttonOK").PerformClick();
						Assert.Equal(expected[i], dialog.ProcessType);
					}
				}
				// The same valid password under an unknown program name gives NoType, so the
				// lookup depends on the name handed to the dialog.
				using (PremsetPasswordDialog dialog = new PremsetPasswordDialog("NoSuchProgram"))
				{
					dialog.Show();
					ProgramRun.Find<TextBox>(dialog, "textBoxPassword").Text = "user";
					ProgramRun.Find<Button>(dialog, "buttonOK").PerformClick();
					Assert.Equal(ProcessType.NoType, dialog.ProcessType);
				}
			}
		}

		[Fact]
		public void WrongPasswordThreeTimesClosesTheProgram()
		{
			using (ProgramRun run = new ProgramRun("SN4001,630A"))
			{
				// Start returns false when the program gives up, and each of the three misses adds
				// one message.
				Assert.False(run.Start("guess"));
				Assert.Equal(new[] { "Wrong Password", "Wrong Password", "Wrong Password" }, run.Messages.ToArray());
			}
		}

		[Fact]
		public void InifileReadsAndWritesSectionsKeysAndLists()
		{
			// The file is written in Overwrite mode, closed, then reopened for reading, so every
			// read below sees what was written to the file.
			string file = Path.GetTempFileName();
			Inifile ini = new Inifile();
			Assert.True(ini.Open(file, Inifile.Modes.Overwrite));
			// A semicolon-separated list in which the space before the second item stays in the
			// file.
			ini.WriteString("TAG1_V001", "Types", "630A; 1200A_CAM1;1200A_CAM2");
			ini.WriteInt("Logger", "level", 2);
			// The last argument is the number of decimals, so 1.25 is written as 1.3, and that is
			// the value read back below.
			ini.WriteDouble("LiveImage", "Timeout", 1.25, 1);
			ini.Close();

			Assert.True(ini.Open(file, Inifile.Modes.Read));
			// ReadMultiString counts items from 1. The second item is trimmed because of its
			// leading space, and an index past the last item or a missing section gives the
			// default.
			Assert.Equal("630A", ini.ReadMultiString("TAG1_V001", "Types", 1, ""));
			Assert.Equal("1200A_CAM1", ini.ReadMultiString("TAG1_V001", "Types", 2, "").Trim());
			Assert.Equal("1200A_CAM2", ini.ReadMultiString("TAG1_V001", "Types", 3, ""));
			Assert.Equal("", ini.ReadMultiString("TAG1_V001", "Types", 4, ""));
			Assert.Equal("x", ini.ReadMultiString("TAG1_V002", "Types", 1, "x"));
			Assert.Equal(2, ini.ReadInt("Logger", "level", -99));
			// A key in a missing section also yields the default, -99.
			Assert.Equal(-99, ini.ReadInt("Settings", "level", -99));
			Assert.Equal(1.3, ini.ReadDouble("LiveImage", "Timeout", 0), 6);
			ini.Close();
			File.Delete(file);
			// Once the file is deleted, opening it for reading fails and returns false.
			Assert.False(ini.Open(file, Inifile.Modes.Read));
		}

		[Fact]
		public void TankMatchesCameraIdsToItsVariants()
		{
			// The cameras are given in reverse order. The tank is still recognized, and
			// CameraIndices returns {1, 0}, mapping between the given order and the variants'
			// order.
			string[] swapped = { "1200A_CAM2", "1200A_CAM1" };
			Tank tank = new Tank(swapped, Variants());
			Assert.Equal(TankType.Tank1200A, tank.TankType);
			Assert.True(tank.BelongToTankType(swapped));
			Assert.Equal(new int[] { 1, 0 }, tank.CameraIndices(swapped));

			// A camera of another tank type makes the set foreign, and CameraIndices then returns
			// null.
			string[] wrongCamera = { "1200A_CAM1", "630A" };
			Assert.False(tank.BelongToTankType(wrongCamera));
			Assert.Null(tank.CameraIndices(wrongCamera));

			// The set is incomplete, so it doesn't belong, yet CameraIndices still returns one
			// index, for the camera that is there.
			string[] missingCam2 = { "1200A_CAM1", null };
			Assert.False(tank.BelongToTankType(missingCam2));
			Assert.Single(tank.CameraIndices(missingCam2));

			// A 630A tank expects one camera and a null second slot; putting a second camera ID
			// there makes the set not belong.
			string[] single = { "630A", null };
			Tank tank630 = new Tank(single, Variants());
			Assert.Equal(TankType.Tank630A, tank630.TankType);
			Assert.True(tank630.BelongToTankType(single));
			Assert.False(tank630.BelongToTankType(new string[] { "630A", "1200A_CAM2" }));
		}

		[Fact]
		public void ProductNumbersGiveTheirVariantAndReferenceNumber()
		{
			// The 1200A_CAM2 entry has no reference number, so looking it up gives null, as does
			// looking up an unknown product number.
			List<VariantProductNumber> list = new List<VariantProductNumber> {
				new VariantProductNumber("630A", "8DA1000-0AA00", "REF0630A"), new VariantProductNumber("1200A_CAM2", "8DA1000-1AA02", null) };
			VariantProductNumberManager manager = new VariantProductNumberManager(list);
			Assert.Equal("1200A_CAM2", manager.GetVariantFromProductNumber("8DA1000-1AA02"));
			Assert.Null(manager.GetVariantFromProductNumber("8DA1000-9ZZ99"));
			Assert.Equal("REF0630A", manager.GetReferenceNumberFromTank("630A"));
			Assert.Null(manager.GetReferenceNumberFromTank("1200A_CAM2"));
		}

		[Fact]
		public void MainFormInUserProcessShowsTheLiveImagesOfBothCamerasAndExitStopsThem()
		{
			// The camera arguments come CAM2 first, yet the labels below show CAM1 in slot 0, so
			// the form orders its cameras by the tank's variants, not by the argument order.
			using (ProgramRun run = new ProgramRun("SN5002,1200A_CAM2 4711", "SN5001,1200A_CAM1 4711"))
			{
				run.DatabaseZip("1200A_CAM1");
				run.DatabaseZip("1200A_CAM2");

				Assert.True(run.Start("user"));
				Assert.Empty(run.Messages);
				Assert.Equal("View Port Camera Premset - User Module", run.Form.Text);
				UserControlImage_DualCamera[] images = run.Field<UserControlImage_DualCamera[]>("userControlImage");
				// Live images arrive asynchronously, so WaitFor polls until both camera controls
				// hold a bitmap before any size is read.
				run.WaitFor(delegate { return images[0].Bitmap != null && images[1].Bitmap != null; });
				Assert.Equal(new Size(320, 240), images[1].Bitmap.Size);
				Assert.Equal("Camera ID = 1200A_CAM1", run.Field<Label[]>("labelTag1")[0].Text);
				Assert.Equal("Camera ID = 1200A_CAM2", run.Field<Label[]>("labelTag1")[1].Text);
				Assert.Equal("Closed 1200A_CAM1", run.Field<Label>("labelConnect").Text);
				Assert.NotNull(run.Field<PictureBox>("pictureBoxGround").Image);

				// The size is read back after it is set, since the form may adjust it, and closing
				// must write that size to the Settings section of VPC_Premset.ini.
				run.Form.Size = new Size(900, 700);
				Size size = run.Form.Size;
				run.Form.Close();
				// Closing the main form disposes it, unlike the camera-parameters window in the
				// next test.
				Assert.True(run.Form.IsDisposed);
				Assert.Empty(run.Messages);
				Inifile settings = new Inifile();
				// The file is opened in the default mode, and a missing key would read as 0.
				Assert.True(settings.Open(ProgramRun.Folder + "/VPC_Premset.ini"));
				Assert.Equal(size.Width, settings.ReadInt("Settings", "Size.Width", 0));
				Assert.Equal(size.Height, settings.ReadInt("Settings", "Size.Height", 0));
			}
		}

		[Fact]
		public void CameraParametersWindowChangesTheGainOfTheCameraAndSavesItsImage()
		{
			using (ProgramRun run = new ProgramRun("SN5101,630A 4712"))
			{
				run.DatabaseZip("630A");
				// The save path is deleted first, so File.Exists afterwards shows that the button
				// wrote the file.
				run.SaveFileName = Path.Combine(Path.GetTempPath(), "ProgramTests_SavedImage.png");
				File.Delete(run.SaveFileName);
				Assert.True(run.Start("user"));

				// Button 1 opens the parameters window of the first camera, which is stored at
				// index 0 of camParamsManagerForm.
				ProgramRun.Find<Button>(run.Form, "buttonCameraParams1").PerformClick();
				CamParamManager camParams = run.Field<CamParamManager[]>("camParamsManagerForm")[0];
				Assert.True(camParams.Visible);
				// Moving the gain track bar is passed straight to the camera component's gain
				// register value.
				ProgramRun.Find<TrackBar>(camParams, "trackBarGain").Value = 40;
				Assert.Equal(40, run.Field<VPC14Component_DualCamera[]>("vpcComponent")[0].Vpc1_4_1_0.Gain_RegValue);

				// white balance on the grey live image of the window's camera: equal gains
				VPC14CamParams cameraParams = run.Field<VPC14Component_DualCamera[]>("vpcComponent")[0].CamParams;
				// Gains of 2 are set first, so the later 1, 1, 1 can only come from buttonWhiteset
				// recomputing them.
				cameraParams.RgbCorrectionValues = new float[] { 2f, 2f, 2f };
				ProgramRun.Find<Button>(camParams, "buttonWhiteset").PerformClick();
				Assert.True(cameraParams.RgbCorrectionStatus);
				Assert.Equal(new float[] { 1f, 1f, 1f }, cameraParams.RgbCorrectionValues);

				// The saved image has the live frame's size of 320x240.
				ProgramRun.Find<Button>(camParams, "buttonSaveImage").PerformClick();
				Assert.True(File.Exists(run.SaveFileName));
				using (Bitmap saved = new Bitmap(run.SaveFileName))
					Assert.Equal(new Size(320, 240), saved.Size);
				File.Delete(run.SaveFileName);

				// Close only hides the window and doesn't dispose it, so the instance kept in
				// camParamsManagerForm stays usable.
				camParams.Close();
				Assert.False(camParams.Visible);
				Assert.False(camParams.IsDisposed);
				Assert.Empty(run.Messages);
			}
		}
	}
}
