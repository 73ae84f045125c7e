using System;
using de.belderio.VideoLibrary.Common;
using Xunit;

namespace VPC_Premset.Tests
{
	public class PropertyTests
	{
		[Fact]
		public void UInt16AndUInt32PropertiesKeepTheirRangeAndRaiseChangeOnce()
		{
			TALLEVO_UInt16 gain = new TALLEVO_UInt16("Gain", 10, 100, 20, 5);
			string changed = null;
			int events = 0;
			gain.PropertyChanged += delegate(object sender, TALLEVO_PropertyEventArgs args) { changed = args.name; events++; };

			gain.Current = 50;
			gain.Current = 50;

			Assert.Equal(50, gain.Current);
			Assert.Equal("Gain", changed);
			Assert.Equal(1, events);
			Assert.Throws<Exception>(() => gain.Current = 101);
			Assert.Throws<Exception>(() => new TALLEVO_UInt16("Bad", 10, 100, 200, 1));

			TALLEVO_UInt32 shutter = new TALLEVO_UInt32("Shutter", 1, 1000, 20);
			shutter.PropertyChanged += delegate(object sender, TALLEVO_PropertyEventArgs args) { events++; };
			shutter.Current = 500;
			shutter.Current = 500;
			Assert.Equal(2, events);

			// an exposure range of 100 x 1 us to 10 x 1 ms: base and counter are one time
			TALLEVO_Exposure exposure = new TALLEVO_Exposure("Exposure", new KExposureTime { exBase = 1, exCounter = 100 },
				new KExposureTime { exBase = 4, exCounter = 10 }, new KExposureTime { exBase = 4, exCounter = 5 });
			exposure.Current = new KExposureTime { exBase = 3, exCounter = 20 };
			Assert.Equal(20u, exposure.Current.exCounter);
			Assert.Throws<Exception>(() => exposure.Current = new KExposureTime { exBase = 4, exCounter = 20 });
		}

		[Fact]
		public void AreaIsClippedToItsMaximumAndSnappedToTheStep()
		{
			KPosition min = new KPosition(), max = new KPosition();
			max.x = 100; max.y = 50;
			KArea area = new KArea();
			area.end.x = 20; area.end.y = 20;
			TALLEVO_Area roi = new TALLEVO_Area("ROI", min, max, 4, area);

			area.start.x = 10; area.end.x = 200;
			area.start.y = 5; area.end.y = 60;
			roi.Current = area;

			Assert.Equal(50, roi.Current.end.y);
			Assert.True(roi.Current.end.x <= 100);
			Assert.Equal(0, (roi.Current.end.x - roi.Current.start.x + 1) % 4);
		}
	}
}
