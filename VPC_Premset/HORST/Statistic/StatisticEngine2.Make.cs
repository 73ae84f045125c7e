/*
 * Builds histograms and line profiles from a raw frame buffer, walking it with unsafe byte
 * pointers while each BaseStatistic's uint array is pinned with fixed. The area loops run rows
 * from y to y + cy and columns from x to x + cx with width as the row stride, and each byte read
 * increments the bin equal to its value. Every method returns one statistic per channel or sample
 * position.
 */
using System;
using de.belderio.IMedia.Statistic;

namespace de.belderio.HORST.Statistic
{
	//The Make half of StatisticEngine2: the 8 bit, RGB/BGR and YUV420 histograms and profiles.
	public partial class StatisticEngine2
	{
		/// <summary>
		/// One 256-bin histogram of single-byte pixels; pb restarts at each row's first column.
		/// </summary>
		private unsafe IStatistic[] MakeY8(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic hist = new BaseStatistic(256, StatisticMode.Histogram);
			fixed (uint* hp = hist.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* pHist = hp;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					pb = (byte*)pBuffer + yPos * width + x;
					for (int xPos = x; xPos < x + cx; xPos++)
					{
						(*(pHist + *(pb)))++;
						pb++;
					}
				}
			}
			return new IStatistic[1] { hist };
		}

		/// <summary>
		/// Four histograms, one per position in each 2 x 2 block: even row even column, even row
		/// odd column, odd row even column, odd row odd column. Start row and column are rounded
		/// down to even, so x = 5 starts at column 4, and each step reads a pair from row yPos and
		/// a pair from row yPos + 1.
		/// </summary>
		private unsafe IStatistic[] MakeD8(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic hist1 = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic hist2 = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic hist3 = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic hist4 = new BaseStatistic(256, StatisticMode.Histogram);

			fixed (uint* hp1 = hist1.Histogram, hp2 = hist2.Histogram, hp3 = hist3.Histogram, hp4 = hist4.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* pHist1 = hp1;
				uint* pHist2 = hp2;
				uint* pHist3 = hp3;
				uint* pHist4 = hp4;
				for (int yPos = y / 2 * 2; yPos < y + cy; yPos += 2)
				{
					pb = (byte*)pBuffer + yPos * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist1 + *(pb)))++;
						pb++;
						(*(pHist2 + *(pb)))++;
						pb++;
					}
					pb = (byte*)pBuffer + (yPos + 1) * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist3 + *(pb)))++;
						pb++;
						(*(pHist4 + *(pb)))++;
						pb++;
					}
				}
			}

			return new IStatistic[4] { hist1, hist2, hist3, hist4 };
		}

		private unsafe IStatistic[] MakeRGB(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic histR = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histG = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histB = new BaseStatistic(256, StatisticMode.Histogram);
			// Pixel size comes from the buffer length: 640 x 480 with BufferLen 1228800 (640 * 480
			// * 4) gives 4 bytes, 921600 gives 3, and a fourth byte is skipped.
			int bytesPerPixel = (width * height * 4 <= BufferLen) ? 4 : 3;

			fixed (uint* hpR = histR.Histogram, hpG = histG.Histogram, hpB = histB.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* hR = hpR, hG = hpG, hB = hpB;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					// The row offset is in pixels times bytesPerPixel; within a pixel, byte 0
					// counts into histB, byte 1 into histG and byte 2 into histR.
					pb = (byte*)pBuffer + (yPos * width + x) * bytesPerPixel;
					for (int xPos = x; xPos < x + cx; xPos++)
					{
						(*(hB + *(pb + 0)))++;
						(*(hG + *(pb + 1)))++;
						(*(hR + *(pb + 2)))++;
						pb += bytesPerPixel;
					}
				}
			}
			return new IStatistic[] { histR, histG, histB };
		}

		private IStatistic[] MakeBGR(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			// The same byte walk as MakeRGB, returned in reverse, so the histogram of byte 0 comes
			// first.
			IStatistic[] rgb = MakeRGB(width, height, codec, pBuffer, BufferLen);
			return new IStatistic[] { rgb[2], rgb[1], rgb[0] };
		}

		//planar: the Y plane (width * height), then the U and the V plane (width/2 * height/2 each)
		private unsafe IStatistic[] MakeYUV420(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic histY = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histU = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histV = new BaseStatistic(256, StatisticMode.Histogram);
			fixed (uint* hpY = histY.Histogram, hpU = histU.Histogram, hpV = histV.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				// Plane offsets for 640 x 480: U starts at byte 307200 and V at 307200 + 76800 =
				// 384000.
				byte* pU = (byte*)pBuffer + width * height;
				byte* pV = pU + (width / 2) * (height / 2);
				uint* hY = hpY, hU = hpU, hV = hpV;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					pb = (byte*)pBuffer + yPos * width + x;
					for (int xPos = x; xPos < x + cx; xPos++)
					{
						(*(hY + *(pb++)))++;
					}
				}
				// Chroma is read at half resolution with row stride width / 2, one U and one V
				// sample per 2 x 2 luma block; x = 5 with cx = 10 covers chroma columns 2 up to
				// but not including 7.
				for (int yPos = y / 2; yPos < (y + cy) / 2; yPos++)
				{
					for (int xPos = x / 2; xPos < (x + cx) / 2; xPos++)
					{
						(*(hU + *(pU + yPos * (width / 2) + xPos)))++;
						(*(hV + *(pV + yPos * (width / 2) + xPos)))++;
					}
				}
			}
			return new IStatistic[3] { histY, histU, histV };
		}

		private unsafe IStatistic[] MakeProfileY8(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			// BresenHam fills two coordinate arrays of equal length, and the profile gets one
			// entry per pair.
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pb = (byte*)pBuffer + ypix[posPix] * width + xpix[posPix];
					// Each entry holds the raw byte at that coordinate, not a count.
					pPro[posPix] = *pb;
				}
			}
			return new IStatistic[1] { profile };
		}

		/// <summary>
		/// MakeProfileY8 applies unchanged because the planar Y plane comes first with width as its
		/// stride.
		/// </summary>
		private unsafe IStatistic[] MakeProfileYUV420(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			//the Y plane only
			return MakeProfileY8(width, height, codec, pBuffer, BufferLen);
		}
	}
}
