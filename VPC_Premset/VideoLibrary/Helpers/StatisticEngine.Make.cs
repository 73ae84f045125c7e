/*
 * Counts pixel values inside the area given by the class's x, y, cx and cy members. MakeY8 fills
 * one 256-bin histogram from 8-bit pixels, and MakeRGB fills three from 3- or 4-byte pixels.
 * MakeProfileY8 reads the grey value at each point that BresenHam returns for the corners (x, y)
 * and (x + cx, y + cy). Each method reads the frame through unsafe pointers, takes rows as exactly
 * width pixels long, and returns its channels as an IStatistic array.
 */
using System;
using de.belderio.HORST.Statistic;

namespace de.belderio.VideoLibrary.Helpers {
    // The Make half of the StatisticEngine: Y8 and RGB histograms and the Y8 profile.
    public partial class StatisticEngine {
        private unsafe IStatistic[] MakeY8(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            IStatistic ch0 = new BaseStatistic(256, StatisticMode.Histogram);

            fixed (UInt32* histogram = ch0.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram;
                for (int yy = y; yy < y + cy; yy++) {
                    // Each row is addressed again from the buffer start. For example, width 640, x
                    // 10 and yy 2 start the row at byte 1290.
                    ptBuffer = (Byte*)(pBuffer.ToPointer()) + yy * width + x;
                    for (int xx = x; xx < x + cx; xx++) {
                        ph0[*ptBuffer]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeRGB(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int bytesPerPixel;
            /* ARGB: */
            if (width * height * 4 <= BufferLen) {
                bytesPerPixel = 4;
            } else if (width * height * 3 <= BufferLen) {
                bytesPerPixel = 3;
            } else {
                return null;
            }

            IStatistic ch0 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch1 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch2 = new BaseStatistic(256, StatisticMode.Histogram);
            fixed (UInt32* histogram0 = ch0.Histogram, histogram1 = ch1.Histogram, histogram2 = ch2.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram0;
                UInt32* ph1 = histogram1;
                UInt32* ph2 = histogram2;
                for (int yy = y; yy < y + cy; yy++) {
                    ptBuffer = (Byte*)(pBuffer.ToPointer()) + (yy * width + x) * bytesPerPixel;
                    for (int xx = x; xx < x + cx; xx++) {
                        // Channels are filled in reverse byte order: byte 0 counts into ch2 and
                        // byte 2 into ch0, and a fourth byte is skipped.
                        ph2[ptBuffer[0]]++;
                        ph1[ptBuffer[1]]++;
                        ph0[ptBuffer[2]]++;
                        ptBuffer += bytesPerPixel;
                    }
                }
            }
            return new IStatistic[] { ch0, ch1, ch2 };
        }

        private unsafe IStatistic[] MakeProfileY8(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);

            fixed (UInt32* profile = ch0.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;

                for (int i = 0; i < xpix.Length; i++) {
                    ptBuffer = (Byte*)(pBuffer.ToPointer()) + ypix[i] * width + xpix[i];
                    // Raw grey values are stored one per point, so the profile's length is the
                    // number of points, not 256.
                    ph0[i] = *ptBuffer;
                }
            }
            return new IStatistic[] { ch0 };
        }
    }
}
