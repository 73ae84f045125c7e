using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using de.belderio.Media.Overlay;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VPC14;
using de.belderio.VPC14.Image;
using de.belderio.VPC14.VPC_Premset;
using Xunit;

namespace VPC_Premset.Tests
{
	// The Parameter process, from the program's start with one stand-in camera: variant manager,
	// signed reference images, extended settings, Prepare Setup.
	[Collection("VPC_CAMERAS")]
	public class ParameterProcessTests
	{
		// the main form in the Parameter process, the camera given variant 1200A_CAM1 in the Variant Manager
		static ProgramRun StartWithVariant()
		{
			ProgramRun run = new ProgramRun("SN6001,630A 4711");
			Assert.True(run.Start("parameter"));
			Assert.Equal("View Port Camera Premset - Admin Module (PARAMETER PROCESS)", run.Form.Text);
			Assert.Equal("SN6001,", run.CameraLines()[0]);
			ProgramRun.Find<Button>(run.Form, "buttonVariantManager").PerformClick();
			VariantManager variantManager = run.Field<VariantManager[]>("variantManagerForm")[0];
			ProgramRun.Find<ComboBox>(variantManager, "comboBoxVariant").SelectedItem = "1200A_CAM1";
			ProgramRun.Find<Button>(variantManager, "buttonSave").PerformClick();
			Assert.False(variantManager.Visible);
			return run;
		}

		static VPC14CamParams Camera(ProgramRun run)
		{
			return run.Field<VPC14Component_DualCamera[]>("vpcComponent")[0].CamParams;
		}

		[Fact]
		public void SaveFieldIdWritesTheVariantToTheCameraAndItsIniFileWhichLoadsTheParametersBack()
		{
			using (ProgramRun run = StartWithVariant())
			{
				Assert.Equal("SN6001,1200A_CAM1", run.CameraLines()[0]);
				Assert.Equal("Camera ID = 1200A_CAM1", run.Field<Label[]>("labelTag1")[0].Text);
				Inifile ini = new Inifile();
				Assert.True(ini.Open(ProgramRun.Database + "1200A_CAM1.ini", Inifile.Modes.Read));
				Assert.Equal(Camera(run).GainRegValue, ini.ReadInt("Parameters", "gain", -1));
				Assert.Equal(240, ini.ReadInt("Parameters", "shutter", -1));
				Assert.Equal(748, ini.ReadInt("CurrentImage", "width", -1));
				ini.Close();

				Camera(run).ShutterRegValue = 100;
				run.Field<VariantManager[]>("variantManagerForm")[0].LoadCameraParams();
				Assert.Equal(240, Camera(run).ShutterRegValue);
				Assert.True(ProgramRun.Find<Button>(run.Form, "buttonSetup").Enabled);
				Assert.Empty(run.Messages);
			}
		}

		// the user's drag of the camera image's rectangle, as the image's tracker reports it (in the image shown)
		static void DragRectangle(VPC14Component_DualCamera camera, Rectangle rect)
		{
			typeof(UserControlImage_DualCamera).GetMethod("rectTracker_RectChangedEvent", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(camera.ImageControl, new object[] { null, new RectChangedEventArgs(rect) });
		}

		[Fact]
		public void CameraParamsShowTheRectangleWhoseChangeBecomesTheCamerasRegionOfInterest()
		{
			using (ProgramRun run = StartWithVariant())
			{
				VPC14Component_DualCamera camera = run.Field<VPC14Component_DualCamera[]>("vpcComponent")[0];
				ProgramRun.Find<Button>(run.Form, "buttonCameraParams").PerformClick();
				Assert.True(camera.ShowRectangle);
				run.Pump(400);
				Assert.Equal(new Rectangle(1, 4, 748, 480), camera.CamParams.CurrentRoa);

				DragRectangle(camera, new Rectangle(0, 0, 373, 480));
				run.WaitFor(() => camera.CamParams.CurrentRoa == new Rectangle(1, 4, 373, 480));
				PictureBox live = ProgramRun.Find<PictureBox>(camera.ImageControl, "pictureBoxImage");
				run.WaitFor(() => live.Image != null && live.Image.Width == 373);
				Bitmap frame = (Bitmap)live.Image;    // the stand-in's frames are equal along each diagonal
				Assert.Equal(frame.GetPixel(40, 0), frame.GetPixel(0, 40));
				DragRectangle(camera, new Rectangle(10, 20, 100, 50));
				run.WaitFor(() => camera.CamParams.CurrentRoa == new Rectangle(11, 24, 100, 50));

				ProgramRun.Find<Button>(run.Field<CamParamManager[]>("camParamsManagerForm")[0], "buttonClose").PerformClick();
				Assert.False(camera.ShowRectangle);
				Assert.Empty(run.Messages);
			}
		}

		[Fact]
		public void ReferenceImagesAreSavedAsSignedPngsThatVerifyAndLoadBack()
		{
			using (ProgramRun run = StartWithVariant())
			{
				ProgramRun.Find<Button>(run.Form, "buttonClose").PerformClick();
				ProgramRun.Find<Button>(run.Form, "buttonGrounded").PerformClick();
				string connect = ProgramRun.Database + "1200A_CAM1_Connect.png";
				Assert.True(File.Exists(ProgramRun.Database + "1200A_CAM1_Ground.png"));
				using (Bitmap bitmap = new RsaSign().VerifyAndLoadBitmapSignature(connect))
					Assert.Equal(new Size(748, 480), bitmap.Size);

				VariantManager variantManager = run.Field<VariantManager[]>("variantManagerForm")[0];
				run.Field<PictureBox>("pictureBoxConnect").Image = null;
				variantManager.LoadBitmaps();
				Assert.NotNull(variantManager.ConnectBitmap);
				Assert.Same(variantManager.GroundBitmap, run.Field<PictureBox>("pictureBoxGround").Image);
				Assert.Same(variantManager.ConnectBitmap, run.Field<PictureBox>("pictureBoxConnect").Image);

				byte[] bytes = File.ReadAllBytes(connect);
				bytes[bytes.Length / 2] ^= 0x10;
				File.WriteAllBytes(connect, bytes);
				Assert.Throws<Exception>(delegate { new RsaSign().VerifyAndLoadBitmapSignature(connect); });
				Assert.Throws<Exception>(delegate { variantManager.LoadBitmaps(); });
				Assert.Null(variantManager.ConnectBitmap);
				Assert.Empty(run.Messages);

				// a reference image that cannot be written (a folder stands at its file name) is reported
				File.Delete(connect);
				Directory.CreateDirectory(connect);
				ProgramRun.Find<Button>(run.Form, "buttonClose").PerformClick();
				Directory.Delete(connect);
				Assert.Single(run.Messages);
			}
		}

		[Fact]
		public void ExtendedSettingsAreWrittenToTheFieldIniAndReadBackByTheMainForm()
		{
			using (ProgramRun run = StartWithVariant())
			{
				ProgramRun.Find<Button>(run.Form, "buttonExtSettings").PerformClick();
				ExtendedSettingsForm settings = run.Field<ExtendedSettingsForm>("extSettingsForm");
				Assert.True(settings.Visible);
				settings.textBoxB1Text.Text = "L2";
				settings.trackBarLabelB1PosX.Value = 33;
				settings.trackBarGroundSymbol2PosY.Value = 77;
				settings.textBoxLabel2.Text = "";
				ProgramRun.Find<Button>(settings, "buttonSave").PerformClick();
				Assert.False(settings.Visible);

				Inifile ini = new Inifile();
				Assert.True(ini.Open(ProgramRun.Database + "1200A_CAM1.ini", Inifile.Modes.Read));
				Assert.Equal("No Text", ini.ReadString("GroundImage", "Label.Text", ""));
				Assert.Equal(240, ini.ReadInt("Parameters", "shutter", -1));
				ini.Close();

				run.Field<Label>("labelGround").Text = "Ground";
				run.Call("GetExtendedSettingsFromIniFile", ProgramRun.Database + "1200A_CAM1.ini");
				Assert.Equal("L2", run.Field<string>("textPhaseB1"));
				Assert.Equal(new PointF(33, 55), run.Field<PointF>("pointPhaseB1"));
				Assert.Equal("", run.Field<Label>("labelGround").Text);
				Assert.Equal("Connect", run.Field<Label>("labelConnect").Text);
				Assert.Equal(new Point(1, 77), run.Field<PictureBox>("pictureBoxGround2").Location);
				Assert.Empty(run.Messages);
			}
		}

		[Fact]
		public void PrepareSetupFillsAdminAndUserFoldersWithSignedZipsThatImportFromDatabaseExtracts()
		{
			using (ProgramRun run = StartWithVariant())
			{
				ProgramRun.Find<Button>(run.Form, "buttonClose").PerformClick();
				ProgramRun.Find<Button>(run.Form, "buttonGrounded").PerformClick();
				run.SetupFolder = Path.Combine(Path.GetTempPath(), "ParameterProcessTests_Setup");
				if (Directory.Exists(run.SetupFolder))
					Directory.Delete(run.SetupFolder, true);

				ProgramRun.Find<Button>(run.Form, "buttonSetup").PerformClick();
				Assert.Empty(run.Messages);
				foreach (string folder in new[] { "/Admin/", "/User/" })
				{
					Assert.True(File.Exists(run.SetupFolder + folder + "1200A_CAM1.zip"));
					Assert.False(File.Exists(run.SetupFolder + folder + "1200A_CAM2.zip"));
					Assert.True(File.Exists(run.SetupFolder + folder + "VPC_Premset_ProductReferenceNumbers.ini"));
					Assert.True(File.Exists(run.SetupFolder + folder + "Driver/X64/amd64/placeholder.txt"));
				}
				Assert.True(File.Exists(run.SetupFolder + "/User/SetupUser.exe"));
				Inifile ini = new Inifile();
				Assert.True(ini.Open(run.SetupFolder + "/User/VPC_Premset.ini", Inifile.Modes.Read));
				Assert.Equal("1200A_CAM1", ini.ReadString("VariantManager", "Variant 1", ""));
				ini.Close();

				VariantManager user = new VariantManager("VPC_Premset", ProcessType.User, run.Field<System.Collections.Generic.List<TankVariant>>("tankVariantList"));
				string temp = Path.GetTempPath();
				Assert.True(user.ImportFromDatabase(run.SetupFolder + "/User/", "1200A_CAM1"));
				Assert.NotNull(new RsaSign().VerifyAndLoadBitmapSignature(Path.Combine(temp, "1200A_CAM1_Ground.png")));
				Assert.True(File.Exists(Path.Combine(temp, "1200A_CAM1.ini")));
				Assert.False(user.ImportFromDatabase(run.SetupFolder + "/User/", "1200A_CAM2"));
				foreach (string appendix in new[] { ".ini", "_Connect.png", "_Ground.png" })
					File.Delete(Path.Combine(temp, "1200A_CAM1" + appendix));
				user.Dispose();
				Directory.Delete(run.SetupFolder, true);
			}
		}
	}
}
