/*
 * Starts the program under the production, service, verification and user passwords with camera
 * lines written by ProgramRun. It checks the window title, how each camera line is rewritten, and
 * the message shown when a start is refused, in which case Start returns false.
 */
using System.Windows.Forms;
using de.belderio.VPC14.VPC_Premset;
using Xunit;

namespace VPC_Premset.Tests
{
	// The Production, Service, Verification and User processes from the program's start on stand-in cameras.
	[Collection("VPC_CAMERAS")]
	public class ProcessFlowTests
	{
		/// <summary>
		/// Suffix of every message after which the program ends.
		/// </summary>
		const string Closing = " - The Application will be closed!";

		[Fact]
		public void ProductionGivesTheCameraTheVariantOfTheProductNumberAndItsTank()
		{
			using (ProgramRun run = new ProgramRun("SN7001,"))
			{
				// ProgramRun types this into the product-number dialog; it leads to variant
				// 1200A_CAM2 and tank 1200A.
				run.ProductNumber = "8DA1000-1AA02";
				Assert.True(run.Start("production"));
				Assert.Empty(run.Messages);
				Assert.Equal("View Port Camera Premset - Admin Module (PRESETTING PROCESS)", run.Form.Text);
				// The empty ID after the comma is filled with the variant.
				Assert.Equal("SN7001,1200A_CAM2", run.CameraLines()[0]);
				Assert.Equal(TankType.Tank1200A, run.Field<Tank>("currentTank").TankType);
				Assert.Equal("Camera ID = 1200A_CAM2", run.Field<Label[]>("labelTag1")[0].Text);
			}
		}

		[Fact]
		public void ServiceWithTheProductNumberCancelledClosesTheProgram()
		{
			using (ProgramRun run = new ProgramRun("SN7002,630A 4711"))
			{
				// ProductNumber is left null, so ProgramRun presses Cancel, and the camera line
				// stays as it was.
				Assert.False(run.Start("service"));
				Assert.Equal(new[] { "Label scan cancelled" + Closing }, run.Messages.ToArray());
				Assert.Equal("SN7002,630A 4711", run.CameraLines()[0]);
			}
		}

		[Fact]
		public void VerificationGivesEachCameraItsIdAndTheSerialNumberOfACodeHoldingTheReferenceNumber()
		{
			using (ProgramRun run = new ProgramRun("SN7102,1200A_CAM2", "SN7101,1200A_CAM1 0815"))
			{
				run.DataMatrixCode = "REF1200A-0000000000000123450000000";
				Assert.True(run.Start("verification"));
				Assert.Empty(run.Messages);
				Assert.Equal("View Port Camera Premset - Admin Module (VERIFICATION PROCESS)", run.Form.Text);
				// Both cameras get 12345 from the code, replacing 0815 on the second line, while
				// each keeps its ID; the file order is kept.
				Assert.Equal(new[] { "SN7102,1200A_CAM2 12345", "SN7101,1200A_CAM1 12345" }, run.CameraLines());
				Assert.Equal("Complete SN Product = " + run.DataMatrixCode, run.Field<Label>("labelDataMatrixCode").Text);
			}
		}

		[Fact]
		public void VerificationRefusesACodeWithoutTheReferenceNumberAndACancelledScan()
		{
			using (ProgramRun run = new ProgramRun("SN7201,630A"))
			{
				run.DataMatrixCode = "REF1200A-0000000000000123450000000";
				// A 630A camera with a code for 1200A is refused, and its line is left untouched.
				Assert.False(run.Start("verification"));
				Assert.Equal(new[] { "Wrong Label scanned" + Closing }, run.Messages.ToArray());
				Assert.Equal("SN7201,630A", run.CameraLines()[0]);

				run.Messages.Clear();
				// A null code makes ProgramRun cancel the scan dialog.
				run.DataMatrixCode = null;
				Assert.False(run.Start("verification"));
				Assert.Equal(new[] { "Label scan cancelled" + Closing }, run.Messages.ToArray());
			}
		}

		[Fact]
		public void UserProcessRefusesCamerasOfTwoTanksAMissingSecondCameraAndDifferentProductIds()
		{
			using (ProgramRun run = new ProgramRun("SN7301,630A 4711", "SN7302,1200A_CAM2 4711"))
			{
				Assert.False(run.Start("user"));
				Assert.Equal(new[] { "Wrong combination of Cubicles connected. Reconnect Cameras in the correct Cubicle and restart Application." }, run.Messages.ToArray());

				run.Messages.Clear();
				// Cameras rewrites the file between starts, so the same run serves each case.
				run.Cameras("SN7303,1200A_CAM1 4711");
				Assert.False(run.Start("user"));
				Assert.Equal(new[] { "Connect 2nd Camera and restart Application." }, run.Messages.ToArray());

				run.Messages.Clear();
				run.Cameras("SN7303,1200A_CAM1 4711", "SN7304,1200A_CAM2 4712");
				Assert.False(run.Start("user"));
				// Both cameras belong to 1200A, but their trailing numbers 4711 and 4712 differ.
				Assert.Equal(new[] { "Incompatible SDs: 4711 - 4712" }, run.Messages.ToArray());
			}
		}
	}
}
