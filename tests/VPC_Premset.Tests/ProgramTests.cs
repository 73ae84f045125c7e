using System.Collections.Generic;
using de.belderio.VPC14.VPC_Premset;
using Xunit;

namespace VPC_Premset.Tests
{
	public class ProgramTests
	{
		static List<TankVariant> Variants()
		{
			return new List<TankVariant> { new TankVariant("TAG1_V001", "630A"), new TankVariant("TAG1_V001", "1200A_CAM1"), new TankVariant("TAG1_V001", "1200A_CAM2") };
		}

		[Fact]
		public void TankMatchesCameraIdsToItsVariants()
		{
			string[] swapped = { "1200A_CAM2", "1200A_CAM1" };
			Tank tank = new Tank(swapped, Variants());
			Assert.Equal(TankType.Tank1200A, tank.TankType);
			Assert.True(tank.BelongToTankType(swapped));
			Assert.Equal(new int[] { 1, 0 }, tank.CameraIndices(swapped));

			string[] wrongCamera = { "1200A_CAM1", "630A" };
			Assert.False(tank.BelongToTankType(wrongCamera));
			Assert.Null(tank.CameraIndices(wrongCamera));

			string[] missingCam2 = { "1200A_CAM1", null };
			Assert.False(tank.BelongToTankType(missingCam2));
			Assert.Single(tank.CameraIndices(missingCam2));

			string[] single = { "630A", null };
			Tank tank630 = new Tank(single, Variants());
			Assert.Equal(TankType.Tank630A, tank630.TankType);
			Assert.True(tank630.BelongToTankType(single));
			Assert.False(tank630.BelongToTankType(new string[] { "630A", "1200A_CAM2" }));
		}

		[Fact]
		public void ProductNumbersGiveTheirVariantAndReferenceNumber()
		{
			List<VariantProductNumber> list = new List<VariantProductNumber> {
				new VariantProductNumber("630A", "8DA1000-0AA00", "REF0630A"), new VariantProductNumber("1200A_CAM2", "8DA1000-1AA02", null) };
			VariantProductNumberManager manager = new VariantProductNumberManager(list);
			Assert.Equal("1200A_CAM2", manager.GetVariantFromProductNumber("8DA1000-1AA02"));
			Assert.Null(manager.GetVariantFromProductNumber("8DA1000-9ZZ99"));
			Assert.Equal("REF0630A", manager.GetReferenceNumberFromTank("630A"));
			Assert.Null(manager.GetReferenceNumberFromTank("1200A_CAM2"));
		}
	}
}
