/*
 * Computes per-frame image statistics from raw pixel buffers handed to RawDataCB: either
 * histograms over a rectangular region or value profiles along a line. Each call reads the region
 * from the IROASource2 (or defaults to the whole frame) into the shared fields x, y, cx and cy. It
 * then dispatches on the pixel format to a per-format builder, which reads those fields directly,
 * so builders are only meaningful after RawDataCB has set them. The resulting IStatistic array is
 * wrapped with frame and region metadata under syncObject, where GetImageStatistic can read it.
 * StatisticEvent fires on the first frame, whenever the codec changes, and once after Mode is set.
 */
using System;
using System.Windows.Forms;
using de.belderio.IMedia.Source;
using de.belderio.IMedia.Statistic;

namespace de.belderio.HORST.Statistic
{
	public partial class StatisticEngine2 : IRawDataCallback2, IStatisticMode
	{
        /// <summary>
        /// Asked for the region on every frame; when null, RawDataCB falls back to the full frame.
        /// </summary>
        private IROASource2 roaReader;

		/// <summary>
		/// Chooses between histogram and profile output; setting it through Mode also arms bNotify.
		/// </summary>
		private StatisticMode statMode;
		/// <summary>
		/// Latest result package, replaced on every successful frame; written and read only under
		/// syncObject.
		/// </summary>
		private IImageStatistic imageStatistic;

		/// <summary>
		/// When false, RawDataCB returns 0 at once and no statistic is built.
		/// </summary>
		private bool active;
		/// <summary>
		/// Histogram builders read these as origin plus size; profile builders read them as a line
		/// from (x,y) to (x+cx,y+cy).
		/// </summary>
		private int x, y, cx, cy;

        public StatisticEngine2(IROASource2 src)
        {
            roaReader = src;
        }

		/// <summary>
		/// Counts every byte of the whole buffer into a local 256-bin table, then discards the
		/// table and returns 0.
		/// </summary>
		private unsafe int Test(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			unsafe
			{
				uint[] hist = new uint[256];
				fixed (uint* pH = hist)
				{
					byte* pB = (byte*)pBuffer;
					uint* hp = pH;
					for (int pos = 0; pos < BufferLen; pos++)
					{
						(*(hp + *(pB++)))++;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns null for an unlisted codec, or when the buffer is smaller than a full frame at
		/// that format's bytes per pixel; RawDataCB turns null into -1. The size check covers the
		/// whole frame, not just the region.
		/// </summary>
		protected IStatistic[] MakeHistogram(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			switch ((EnumPixelFormat)codec)
			{
				case EnumPixelFormat.PF_8_MONO:
					if (width * height > BufferLen)
						return null;
					return MakeY8(width, height, codec, pBuffer, BufferLen);
				case EnumPixelFormat.PF_8_DEPTH:
					if (width * height > BufferLen)
						return null;
					return MakeD8(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_10_MONO:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeY10(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_12_DEPTH:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeD12(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_12_MONO:
				case EnumPixelFormat.PF_12_MONOX:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeY12(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_14_MONO:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeY14(width, height, codec, pBuffer, BufferLen); 

				case EnumPixelFormat.PF_14_DEPTH:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeD14(width, height, codec, pBuffer, BufferLen); 

				case EnumPixelFormat.PF_16_MONO:
				case EnumPixelFormat.PF_14_D14:
				case EnumPixelFormat.PF_16_MONOX:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeY16(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_RGB:
				case EnumPixelFormat.PF_24_RGB:
					if (width * height * 3 > BufferLen)
						return null;
					return MakeRGB(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_BGR:
					if (width * height * 3 > BufferLen)
						return null;
					return MakeBGR(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_YUV422:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeYUV(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_UYVY:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeUYVY(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_YUV420:
					// Evaluated as (width*height*3)/2, so 640x480 needs at least 460800 bytes.
					if (width * height * 3/2 > BufferLen)
						return null;
					return MakeYUV420(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_YUV422_10:
					MessageBox.Show("Baustelle...");
					return null;

				case EnumPixelFormat.PF_UYVY_10:		
					// Rows are padded to blocks of 48 pixels of 128 bytes each: width 1920 gives
					// (1967/48)=40 blocks, 5120 bytes per row.
					if ((width + 47) / 48 * 128 * height > BufferLen)
						return null;
					return MakeUYVY_10(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_32_RGB:
					if (width * height * 4 > BufferLen)
						return null;
					return MakeRGB(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_GRBG:
					if (width * height * 2 > BufferLen)
						return null;
					return MakeGRBG(width, height, codec, pBuffer, BufferLen);

                case EnumPixelFormat.PF_14_RAW:
					if (width * height * 2 > BufferLen)
						return null;
                    return MakeD14_RAW(width, height, codec, pBuffer, BufferLen);

			}

			return null;
		}

		/// <summary>
		/// One 1024-bin histogram over the region, keeping only the low 10 bits of each 16-bit
		/// sample so every index stays inside the table.
		/// </summary>
		private unsafe IStatistic[] MakeY10(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
            IStatistic hist = new BaseStatistic(1024, StatisticMode.Histogram);
			try
			{
				fixed (uint* hp = hist.Histogram)
				{
					ushort* pw = (ushort*)pBuffer;
					uint* pHist = hp;
					for (int yPos = y; yPos < y + cy; yPos++)
					{
						// Row stride is width samples of two bytes, so each row restarts at
						// yPos*width + x rather than following on from the previous row.
						pw = (ushort*)pBuffer + yPos * width + x;
						for (int xPos = x; xPos < x + cx; xPos++)
						{
							(*(pHist + (*(pw) & 0x3FF)))++;
							pw++;
						}
					}
				}
			}
			catch(Exception e)
			{
				// An exception is only logged; the histogram is still returned with whatever
				// counts were made before it.
				Console.WriteLine("Exception in MakeY10: " + e.Message);
			}
			return new IStatistic[1] { hist };
		}

		private unsafe IStatistic[] MakeY12(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			// 4096 bins with a 12-bit mask; same region walk and exception handling as MakeY10.
			IStatistic hist = new BaseStatistic(1024*4,StatisticMode.Histogram);
			try
			{
				fixed (uint* hp = hist.Histogram)
				{
					ushort* pw = (ushort*)pBuffer;
					uint* pHist = hp;
					for (int yPos = y; yPos < y + cy; yPos++)
					{
						pw = (ushort*)pBuffer + yPos * width + x;
						for (int xPos = x; xPos < x + cx; xPos++)
						{
							(*(pHist + (*(pw) & 0xFFF)))++;
							pw++;
						}
					}
				}
			}
			catch(Exception e)
			{
				Console.WriteLine("Exception in MakeY12: " + e.Message);
			}
			return new IStatistic[1] { hist };
		}

		private unsafe IStatistic[] MakeY14(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			// 16384 bins with a 14-bit mask; there is no try here, so an exception reaches the
			// caller of RawDataCB.
			IStatistic hist = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			fixed (uint* hp = hist.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist = hp;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					pw = (ushort*)pBuffer + yPos * width + x;
					for (int xPos = x; xPos < x + cx; xPos++)
					{
						(*(pHist + (*(pw) & 0x3FFF)))++;
						pw++;
					}
				}
			}
			return new IStatistic[1] { hist };
		}

		private unsafe IStatistic[] MakeY16(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			// 65536 bins cover every 16-bit value, so the mask never drops a bit.
			IStatistic hist = new BaseStatistic(1024 * 16 *4, StatisticMode.Histogram);
			fixed (uint* hp = hist.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist = hp;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					pw = (ushort*)pBuffer + yPos * width + x;
					for (int xPos = x; xPos < x + cx; xPos++)
					{
						(*(pHist + (*(pw) & 0xFFFF)))++;
						pw++;
					}
				}
			}
			return new IStatistic[1] { hist };
		}
		
		/// <summary>
		/// Treats the frame as a repeating 2x2 cell and counts each of the four cell positions in
		/// its own 4096-bin histogram, returned top-left, top-right, bottom-left, bottom-right.
		/// </summary>
		private unsafe IStatistic[] MakeD12(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic hist1 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist2 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist3 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist4 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);

			fixed (uint* hp1 = hist1.Histogram, hp2 = hist2.Histogram, hp3 = hist3.Histogram, hp4 = hist4.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist1 = hp1;
				uint* pHist2 = hp2;
				uint* pHist3 = hp3;
				uint* pHist4 = hp4;
				// Start row and column are rounded down to even so each pass begins on a cell
				// boundary: x=3, cx=4 gives xPos 2, 4, 6, covering columns 2 to 7.
				for (int yPos = y/2*2; yPos < y + cy; yPos += 2)
				{
					pw = (ushort*)pBuffer + yPos * width + x/2*2;
					for (int xPos = x/2*2; xPos < x + cx; xPos += 2)
					{
						(*(pHist1 + (*(pw) & 0xFFF)))++;
						pw++;
						(*(pHist2 + (*(pw) & 0xFFF)))++;
						pw++;
					}
					// The second row of the cell pair, feeding the bottom two histograms over the
					// same columns.
					pw = (ushort*)pBuffer + (yPos + 1) * width + x/2*2;
					for (int xPos = x/2*2; xPos < x + cx; xPos += 2)
					{
						(*(pHist3 + (*(pw) & 0xFFF)))++;
						pw++;
						(*(pHist4 + (*(pw) & 0xFFF)))++;
						pw++;
					}
				}
			}

			return new IStatistic[4] { hist1, hist2, hist3, hist4 };
		}

		/// <summary>
		/// Same 2x2 split as MakeD12 but with 16384 bins and a 14-bit mask.
		/// </summary>
		private unsafe IStatistic[] MakeD14(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic hist1 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist2 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist3 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist4 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);

			fixed (uint* hp1 = hist1.Histogram, hp2 = hist2.Histogram, hp3 = hist3.Histogram, hp4 = hist4.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist1 = hp1;
				uint* pHist2 = hp2;
				uint* pHist3 = hp3;
				uint* pHist4 = hp4;

				for (int yPos = y / 2 * 2; yPos < y + cy; yPos += 2)
				{
					pw = (ushort*)pBuffer + yPos * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist1 + (*(pw) & 0x3FFF)))++;
						pw++;
						(*(pHist2 + (*(pw) & 0x3FFF)))++;
						pw++;
					}
					pw = (ushort*)pBuffer + (yPos + 1) * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist3 + (*(pw) & 0x3FFF)))++;
						pw++;
						(*(pHist4 + (*(pw) & 0x3FFF)))++;
						pw++;
					}
				}
			}

			return new IStatistic[4] { hist1, hist2, hist3, hist4 };
		}
	
		/// <summary>
		/// Reads packed 8-bit Y U Y V groups, two pixels per four bytes, so Y gets two counts per
		/// group and U and V one each.
		/// </summary>
		private unsafe IStatistic[] MakeYUV(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic histY = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histU = new BaseStatistic(256,StatisticMode.Histogram);
			IStatistic histV = new BaseStatistic(256,StatisticMode.Histogram);
			fixed (uint* hpY = histY.Histogram, hpU = histU.Histogram, hpV = histV.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* hY = hpY, hU = hpU, hV = hpV;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					// xs and xe are byte offsets within the row: x=5, cx=6 gives xs=8 (pixel 4)
					// and xe=20, three groups covering pixels 4 to 9.
					int xs = x / 2 * 4, xe = xs + cx * 2;
					pb = (byte*)((short*)pBuffer + yPos * width) + xs;
					for (int xPos = xs; xPos < xe; xPos += 4)
					{
						(*(hY + *(pb++)))++;
						(*(hU + *(pb++)))++;
						(*(hY + *(pb++)))++;
						(*(hV + *(pb++)))++;
					}
				}
			}
			return new IStatistic[3] { histY,histU,histV };
		}

		/// <summary>
		/// Same walk as MakeYUV, but with the byte order U Y V Y within each four-byte group.
		/// </summary>
		private unsafe IStatistic[] MakeUYVY(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic histY = new BaseStatistic(256, StatisticMode.Histogram);
			IStatistic histU = new BaseStatistic(256,StatisticMode.Histogram);
			IStatistic histV = new BaseStatistic(256,StatisticMode.Histogram);
			fixed (uint* hpY = histY.Histogram, hpU = histU.Histogram, hpV = histV.Histogram)
			{
				byte* pb = (byte*)pBuffer;
				uint* hY = hpY, hU = hpU, hV = hpV;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					int xs = x / 2 * 4, xe = xs + cx * 2;
					pb = (byte*)((short*)pBuffer + yPos * width) + xs;
					for (int xPos = xs; xPos < xe; xPos += 4)
					{
						(*(hU + *(pb++)))++;
						(*(hY + *(pb++)))++;
						(*(hV + *(pb++)))++;
						(*(hY + *(pb++)))++;
					}
				}
			}
			return new IStatistic[3] { histY,histU,histV };
		}

		/// <summary>
		/// Unpacks 10-bit samples stored three per 32-bit word; four words carry six pixels, giving
		/// six Y, three U and three V counts per group in 1024-bin tables.
		/// </summary>
		private unsafe IStatistic[] MakeUYVY_10(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic histY = new BaseStatistic(0x400, StatisticMode.Histogram);
			IStatistic histU = new BaseStatistic(0x400,StatisticMode.Histogram);
			IStatistic histV = new BaseStatistic(0x400,StatisticMode.Histogram);
			fixed (uint* hpY = histY.Histogram, hpU = histU.Histogram, hpV = histV.Histogram)
			{
				uint* pb = (uint*)pBuffer;
				uint* hY = hpY, hU = hpU, hV = hpV;
				for (int yPos = y; yPos < y + cy; yPos++)
				{
					// Pixel positions are rounded down to multiples of 18 and scaled by 2/3 into
					// word indices: x=40, cx=100 gives xs=24 and xe=84, so 15 groups cover pixels
					// 36 to 125.
					int xs = x / 18 * 18 * 2/3, xe = xs + cx/ 18 * 18 * 2/3;
					// Word stride per row is 32 words per started 48-pixel block, matching the
					// size check in MakeHistogram.
					pb = (uint*)pBuffer + yPos * ((width + 47) / 48 * 32) + xs;
					for (int xPos = xs; xPos < xe; xPos +=4)
					{
						uint ui1, ui2, ui3, ui4;
						ui1 = *pb++;
						ui2 = *pb++;
						ui3 = *pb++;
						ui4 = *pb++;
						ushort u1, y1, v1;
						ushort u2, y2, v2;
						ushort u3, y3, v3;
						ushort u4, y4, v4;

						// Each word holds fields at bits 0, 10 and 20; which channel a field
						// belongs to depends on the word's place in the group.
						u1 = (ushort)((ui1 >> 00) & 0x3ff); y1 = (ushort)((ui1 >> 10) & 0x3ff); v1 = (ushort)((ui1 >> 20) & 0x3ff);
						u2 = (ushort)((ui2 >> 00) & 0x3ff); y2 = (ushort)((ui2 >> 10) & 0x3ff); v2 = (ushort)((ui2 >> 20) & 0x3ff);
						u3 = (ushort)((ui3 >> 00) & 0x3ff); y3 = (ushort)((ui3 >> 10) & 0x3ff); v3 = (ushort)((ui3 >> 20) & 0x3ff);
						// Per group, U comes from word1 bits 0, word2 bits 10 and word3 bits 20, V
						// from word1 bits 20, word3 bits 0 and word4 bits 10, and the other six
						// fields are Y.
						u4 = (ushort)((ui4 >> 00) & 0x3ff); y4 = (ushort)((ui4 >> 10) & 0x3ff); v4 = (ushort)((ui4 >> 20) & 0x3ff);

						(*(hU + u1))++; (*(hU + y2))++; (*(hU + v3))++; 
						(*(hY + y1))++; (*(hY + v2))++; (*(hY + u4))++; 
						(*(hV + v1))++; (*(hV + u3))++; (*(hV + y4))++; 
						(*(hY + u2))++; (*(hY + y3))++; (*(hY + v4))++; 
					}
				}
			}
			return new IStatistic[3] { histY,histU,histV };
		}

		/// <summary>
		/// Uses the same 2x2 walk and 12-bit mask as MakeD12, but routes samples to different
		/// histograms through the pointer binding below.
		/// </summary>
		private unsafe IStatistic[] MakeGRBG(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			IStatistic hist1 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist2 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist3 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);
			IStatistic hist4 = new BaseStatistic(1024 * 4, StatisticMode.Histogram);

			// The pointers are bound crosswise, so the first sample of each row pair goes to hist2
			// and the second to hist1, and the odd row's samples go to hist4 then hist3, while the
			// return order stays hist1 to hist4.
			fixed (uint* hp1 = hist2.Histogram, hp2 = hist1.Histogram, hp3 = hist4.Histogram, hp4 = hist3.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist1 = hp1;
				uint* pHist2 = hp2;
				uint* pHist3 = hp3;
				uint* pHist4 = hp4;
				for (int yPos = y / 2 * 2; yPos < y + cy; yPos += 2)
				{
					pw = (ushort*)pBuffer + yPos * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist1 + (*(pw) & 0xFFF)))++;
						pw++;
						(*(pHist2 + (*(pw) & 0xFFF)))++;
						pw++;
					}
					pw = (ushort*)pBuffer + (yPos + 1) * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist3 + (*(pw) & 0xFFF)))++;
						pw++;
						(*(pHist4 + (*(pw) & 0xFFF)))++;
						pw++;
					}
				}
			}

			return new IStatistic[4] { hist1, hist2, hist3, hist4 };

		}

        /// <summary>
        /// The 14-bit counterpart of MakeGRBG, with the same crosswise binding and 16384 bins per
        /// histogram.
        /// </summary>
        private unsafe IStatistic[] MakeD14_RAW(int width, int height,
			int codec, IntPtr pBuffer, int BufferLen)
        {
            IStatistic hist1 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist2 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist3 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);
			IStatistic hist4 = new BaseStatistic(1024 * 16, StatisticMode.Histogram);

            fixed (uint* hp1 = hist2.Histogram, hp2 = hist1.Histogram, hp3 = hist4.Histogram, hp4 = hist3.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pHist1 = hp1;
				uint* pHist2 = hp2;
				uint* pHist3 = hp3;
				uint* pHist4 = hp4;

				for (int yPos = y / 2 * 2; yPos < y + cy; yPos += 2)
				{
					pw = (ushort*)pBuffer + yPos * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist1 + (*(pw) & 0x3FFF)))++;
						pw++;
						(*(pHist2 + (*(pw) & 0x3FFF)))++;
						pw++;
					}
					pw = (ushort*)pBuffer + (yPos + 1) * width + x / 2 * 2;
					for (int xPos = x / 2 * 2; xPos < x + cx; xPos += 2)
					{
						(*(pHist3 + (*(pw) & 0x3FFF)))++;
						pw++;
						(*(pHist4 + (*(pw) & 0x3FFF)))++;
						pw++;
					}
				}
			}

			return new IStatistic[4] { hist1, hist2, hist3, hist4 };
        }

	

		#region Profile
		/// <summary>
		/// Unlike MakeHistogram it checks no buffer size; RawDataCB only checks that the line
		/// endpoints lie inside the frame.
		/// </summary>
		protected IStatistic[] MakeProfile(int width, int height,
			int codec, IntPtr pBuffer, int BufferLen)
		{
			switch ((EnumPixelFormat)codec)
			{
				case EnumPixelFormat.PF_8_MONO:
					return MakeProfileY8(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_8_DEPTH:
					return MakeProfileY8(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_10_MONO:
					return MakeProfileY10(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_12_DEPTH:
					return MakeProfileY12(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_12_MONO:
				case EnumPixelFormat.PF_12_MONOX:
					return MakeProfileY12(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_14_DEPTH:
					return MakeProfileY14(width, height, codec, pBuffer, BufferLen); 

				case EnumPixelFormat.PF_14_MONO:
					return MakeProfileY14(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_MONO:
				case EnumPixelFormat.PF_14_D14:
				case EnumPixelFormat.PF_16_MONOX:
					return MakeProfileY16(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_RGB:
				case EnumPixelFormat.PF_24_RGB:
					return MakeProfileRGB(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_BGR:
					return MakeProfileBGR(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_YUV422:
					return MakeProfileYUV(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_UYVY:
					return MakeProfileUYVY(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_YUV422_10:
				case EnumPixelFormat.PF_UYVY_10:		
					MessageBox.Show("Baustelle...");
					return null;

				case EnumPixelFormat.PF_YUV420:
					return MakeProfileYUV420(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_32_RGB:
					return MakeProfileRGB(width, height, codec, pBuffer, BufferLen);

				case EnumPixelFormat.PF_16_GRBG:
					return MakeProfileGRBG(width, height, codec, pBuffer, BufferLen);

                case EnumPixelFormat.PF_14_RAW:
                    return MakeProfileD14_RAW(width, height, codec, pBuffer, BufferLen);

			}

			return null;
		}
		/// <summary>
		/// Samples the 16-bit frame at each point of the line and stores the raw value without any
		/// bit mask, one profile entry per point.
		/// </summary>
		private unsafe IStatistic[] MakeProfileY10(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			// Yields max(|cx|,|cy|)+1 points, so the profile length follows the longer axis of the
			// line.
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = (ushort*)pBuffer + ypix[posPix] * width + xpix[posPix];
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}

		/// <summary>
		/// Same raw 16-bit line sampling as MakeProfileY10.
		/// </summary>
		private unsafe IStatistic[] MakeProfileY12(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = (ushort*)pBuffer + ypix[posPix] * width + xpix[posPix];
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}

		/// <summary>
		/// Same raw 16-bit line sampling as MakeProfileY10.
		/// </summary>
		private unsafe IStatistic[] MakeProfileY14(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = (ushort*)pBuffer + ypix[posPix] * width + xpix[posPix];
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}

		/// <summary>
		/// Same raw 16-bit line sampling as MakeProfileY10.
		/// </summary>
		private unsafe IStatistic[] MakeProfileY16(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = (ushort*)pBuffer + ypix[posPix] * width + xpix[posPix];
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}
		
		/// <summary>
		/// Addresses pixels with a two-byte stride and takes the first byte of each; in the Y U Y V
		/// order read by MakeYUV that byte is a Y sample for both even and odd pixels.
		/// </summary>
		private unsafe IStatistic[] MakeProfileYUV(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				byte* pw = (byte*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					// Pixel p starts at byte 2*(ypix*width + xpix), so pixel 3 of row 0 reads byte
					// 6.
					pw = (byte*)((short*)pBuffer + ypix[posPix] * width + xpix[posPix]);
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}

		private unsafe IStatistic[] MakeProfileUYVY(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				// The +1 below moves to the second byte of each two-byte pixel, which in U Y V Y
				// order is the Y sample.
				byte* pw = (byte*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					//Quick hack, use Y channel only
					pw = (byte*)((short*)pBuffer + ypix[posPix] * width + xpix[posPix]) + 1;
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}
		
		/// <summary>
		/// Picks the pixel layout from the buffer size: four bytes per pixel if the buffer holds a
		/// full frame at that size, else three. Byte 0 goes to profileB, byte 1 to profileG and
		/// byte 2 to profileR; the arrays are returned R, G, B.
		/// </summary>
		private unsafe IStatistic[] MakeProfileRGB(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profileR = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			IStatistic profileG = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			IStatistic profileB = new BaseStatistic(xpix.Length, StatisticMode.Profile);
		
		
			fixed (uint* hp0 = profileR.Histogram, hp1 = profileG.Histogram, hp2 = profileB.Histogram)
			{
				byte* pw = (byte*)pBuffer;
				uint* pPro0 = hp0;
				uint* pPro1 = hp1;
				uint* pPro2 = hp2;

				// Checked first, so a buffer large enough for both layouts is read as four bytes
				// per pixel.
				if(width*height*4 <= BufferLen)
				{
					for (int posPix = 0; posPix < xpix.Length; posPix++)
					{
						pw = (byte*)((int*)pBuffer + ypix[posPix] * width + xpix[posPix]);
						pPro2[posPix] = *(pw + 0);
						pPro1[posPix] = *(pw + 1);
						pPro0[posPix] = *(pw + 2);
					}
				}
				else if(width*height*3 <= BufferLen)
				{
					// If neither size fits, neither loop runs and the three profiles are returned
					// without being written.
					for (int posPix = 0; posPix < xpix.Length; posPix++)
					{
						pw = (byte*)pBuffer + ypix[posPix] * width * 3 + xpix[posPix] * 3;
						pPro2[posPix] = *(pw + 0);
						pPro1[posPix] = *(pw + 1);
						pPro0[posPix] = *(pw + 2);
					}
				}
			}
			return new IStatistic[] { profileR, profileG, profileB };
		}
		
		/// <summary>
		/// Same layout selection and byte-to-channel assignment as MakeProfileRGB, but the result
		/// is returned in B, G, R order.
		/// </summary>
		private unsafe IStatistic[] MakeProfileBGR(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profileB = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			IStatistic profileG = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			IStatistic profileR = new BaseStatistic(xpix.Length, StatisticMode.Profile);  		
		
			fixed (uint* hp0 = profileB.Histogram, hp1 = profileG.Histogram, hp2 = profileR.Histogram)
			{
				byte* pw = (byte*)pBuffer;
				uint* pPro0 = hp0;
				uint* pPro1 = hp1;
				uint* pPro2 = hp2;

				// This if governs the for loop below without braces, and the following else pairs
				// with it.
				if(width*height*4 <= BufferLen)
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = (byte*)((int*)pBuffer + ypix[posPix] * width + xpix[posPix]);
					pPro0[posPix] = *(pw + 0);
					pPro1[posPix] = *(pw + 1);
					pPro2[posPix] = *(pw + 2);
				}
				else if(width*height*3 <= BufferLen)
				{
					for (int posPix = 0; posPix < xpix.Length; posPix++)
					{
						pw = (byte*)pBuffer + ypix[posPix] * width * 3 + xpix[posPix] * 3;
						pPro0[posPix] = *(pw + 0);
						pPro1[posPix] = *(pw + 1);
						pPro2[posPix] = *(pw + 2);
					}
				}
			}
			return new IStatistic[] { profileB, profileG, profileR };
		}

		/// <summary>
		/// Reads one sample per line point from the position one sample to the right of the point,
		/// with no bit mask.
		/// </summary>
		private unsafe IStatistic[] MakeProfileGRBG(int width, int height, 
			int codec, IntPtr pBuffer, int BufferLen)
		{
			int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = ((ushort*)pBuffer + ypix[posPix] * width + xpix[posPix]) + 1;
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };
		}

        /// <summary>
        /// Like MakeProfileGRBG, it takes the sample one to the right of each line point, unmasked.
        /// </summary>
        private unsafe IStatistic[] MakeProfileD14_RAW(int width, int height,
			int codec, IntPtr pBuffer, int BufferLen)
        {
            int[] xpix, ypix;
			BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);
			IStatistic profile = new BaseStatistic(xpix.Length, StatisticMode.Profile);
			fixed (uint* hp = profile.Histogram)
			{
				ushort* pw = (ushort*)pBuffer;
				uint* pPro = hp;
				for (int posPix = 0; posPix < xpix.Length; posPix++)
				{
					pw = ((ushort*)pBuffer + ypix[posPix] * width + xpix[posPix]) + 1;
					pPro[posPix] = *pw;
				}
			}
			return new IStatistic[1] { profile };

        }

		
		#endregion

		/// <summary>
		/// Traces a line with integer accumulators: the longer axis steps every iteration and the
		/// shorter one steps when its accumulator passes N. Example (0,0) to (4,2): N=4, points
		/// (0,0), (1,0), (2,1), (3,1), (4,2).
		/// </summary>
		private void BresenHam(int xstart, int ystart, int xend, int yend, out int[] xpix, out int[] ypix)
		{   // xstart|ystart startposition, xend|yend target position
			int x, y, Dx, Dy, dx, dy, I, J, N;

			//get line length 
			Dx = (xend - xstart);
			Dy = (yend - ystart);

			//get sign of Delta for specifing direction
			dx = Math.Sign(Dx);
			dy = Math.Sign(Dy);

			Dx = (Dx < 0) ? -Dx : Dx;
			Dy = (Dy < 0) ? -Dy : Dy;

			//calculate the bigger of both distances
			N = (Dx > Dy) ? Dx : Dy ;

			x = xstart;
			y = ystart;
			I = Dx;
			J = Dy;

			// N+1 slots: N traced points plus the exact end point. A zero-length line gives N=0,
			// skips the loop and returns the single point (xend,yend).
			xpix = new int[N + 1];
			ypix = new int[N + 1];

			// Records the current point first, then advances, so slot 0 always holds the start
			// point.
			for (int pos = 0; pos < N; pos++)
			{
				xpix[pos] = x;
				ypix[pos] = y;

				I = I + Dx;
				J = J + Dy;
				if (I > N)
				{
					I = I - N;
					x = x + dx; 
				}

				if (J > N)
				{
					J = J - N;
					y = y + dy;
				}
			}

			//last pixel to fill 
			xpix[N] = xend;
			ypix[N] = yend;
		}

		/// <summary>
		/// Raised by RawDataCB only on the first frame, on a codec change, or after Mode was set.
		/// </summary>
		public event StatisticEventHandler StatisticEvent;
		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		protected void OnStatisticEvent(StatisticEventArgs e)
		{
			if (StatisticEvent != null)
				StatisticEvent(this, e);
		} 

		/// <summary>
		/// Codec of the previous frame; null until the first frame has been processed.
		/// </summary>
		private EnumPixelFormat? colorFormat = null;
		/// <summary>
		/// Guards imageStatistic between the frame callback and GetImageStatistic.
		/// </summary>
		private object syncObject = new object();
		/// <summary>
		/// Set by the Mode setter so the next frame raises StatisticEvent even with an unchanged
		/// codec; cleared once it has done so.
		/// </summary>
		private bool bNotify = false;
			
		/// <summary>
		/// Returns 0 when inactive or on success, and -1 when the region falls outside the frame or
		/// the builder returns null. On -1 the previous result stays in imageStatistic and no event
		/// is raised.
		/// </summary>
		public int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen)
		{
			if (active == false)
				return 0;

			//The engine gets the region of additional interest here
			if(roaReader != null)
				roaReader.GetROA(this, out x, out y, out cx, out cy, statMode);
			else
			{
				// Histograms default to the whole frame as size; profiles default to the diagonal
				// from (0,0) to (width-1,height-1), whose end point lies inside the frame.
				x = 0;
				y = 0;
				if (statMode == StatisticMode.Histogram)
				{
					cx = width;
					cy = height;
				}
				else
				{
					cx = width - 1;
					cy = height - 1;
				}
			}

			IStatistic[] stat;
            
			// Histogram regions may reach exactly to the frame edge, since x+cx and y+cy are
			// exclusive there.
			if (statMode == StatisticMode.Histogram)
			{
				if (x + cx > width)
					return -1;
				if (y + cy > height)
					return -1;

				//Make the histogram(s)
				stat = MakeHistogram(width, height, codec, pBuffer, BufferLen);
			}
			else 
			{
				// For profiles, x+cx and y+cy are the line end point and must be a valid row,
				// hence >= on the y test.
				if (x + cx > width)
					return -1;
				if (y + cy >= height)
					return -1;
				//Make the profile(s)
				stat = MakeProfile(width, height, codec, pBuffer, BufferLen);
			}

			// Null arrives for an unsupported codec or a too-small buffer.
			if (stat == null)
				return -1;

			//Put the result into the "result package"

			lock(syncObject)
			{
				// The new package is built and filled inside the lock, so GetImageStatistic never
				// sees it with unset metadata.
				imageStatistic = new BaseImageStatistic(stat);
				((BaseImageStatistic)imageStatistic).Width = width;
				((BaseImageStatistic)imageStatistic).Height = height;
				((BaseImageStatistic)imageStatistic).Codec = (EnumPixelFormat)codec;
				((BaseImageStatistic)imageStatistic).AoiX = x;
				((BaseImageStatistic)imageStatistic).AoiY = y;
				((BaseImageStatistic)imageStatistic).AoiCX = cx;
				((BaseImageStatistic)imageStatistic).AoiCY = cy;
			}

			// First frame: always notify. Later frames notify only on a codec change or when
			// bNotify is armed.
			if(colorFormat == null)
			{
				OnStatisticEvent(new StatisticEventArgs((EnumPixelFormat)codec));
			}
			else if (colorFormat != (EnumPixelFormat)codec || colorFormat == null || bNotify)
			{
				OnStatisticEvent(new StatisticEventArgs((EnumPixelFormat)codec));
				
				if(bNotify)
				{
					bNotify = false;
				}
			}
			
			// Updated after the comparison so the next frame compares against this one.
			colorFormat = (EnumPixelFormat)codec;

			return 0;
		}

		#region CStatisticsEngine Members
		/// <summary>
		/// Turns frame processing on or off.
		/// </summary>
		public bool Active
		{
			get{ return active; }
			set{ active = value; }
		}
		
		/// <summary>
		/// Setting the mode arms bNotify so subscribers are told on the next processed frame.
		/// </summary>
		public StatisticMode Mode
		{
			set 
			{
				statMode = value;
				bNotify = true;
			}

			get 
			{
				return statMode;
			}
		}
	
		/// <summary>
		/// Returns the last package stored by RawDataCB, read under the same lock it was written
		/// under.
		/// </summary>
		public IImageStatistic GetImageStatistic()
		{
			lock (syncObject)
			{
				return imageStatistic;
			}
		}
		
		#endregion
	}

}
