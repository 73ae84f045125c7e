/*
 * Turns each raw frame passed to RawDataCB into per-channel statistics: histograms over a
 * rectangle, or sample values along a line, depending on the mode. RawDataCB first fills the
 * shared x, y, cx and cy fields from the region source, or from the whole frame. The Make* readers
 * then use those fields, so they rely on being called after that step. Rows are found at yy *
 * width samples from the buffer start, with no separate stride. Each result is published under
 * syncObject for GetImageStatistic. StatisticEvent signals a first frame, a codec change or a mode
 * change.
 */
using System;
using de.belderio.HORST.Statistic;

namespace de.belderio.VideoLibrary.Helpers {
    public partial class StatisticEngine : IRawDataCallback {
        /// <summary>
        /// Supplies the region for each frame; when null, RawDataCB uses the whole frame.
        /// </summary>
        private IROASource roaReader;

        /// <summary>
        /// Selects histogram or line profile output. It starts as histogram and changes only
        /// through Mode.
        /// </summary>
        private StatisticMode statMode = StatisticMode.Histogram;
        /// <summary>
        /// Latest published result, replaced whole on each successful frame. It is only read or
        /// written inside syncObject, and it stays null until the first frame succeeds.
        /// </summary>
        private IImageStatistic    imageStatistic;

        private Object syncObject = new Object();

        /// <summary>
        /// While false, RawDataCB returns at once and computes nothing.
        /// </summary>
        private bool active = false;

        /// <summary>
        /// Codec of the last processed frame, used to detect a codec change; it is null until a
        /// frame is processed.
        /// </summary>
        private ColorFormat? colorFormat = null;

        /// <summary>
        /// Region shared by RawDataCB and the Make* readers. In histogram mode it is an origin with
        /// width cx and height cy. In profile mode it is a start point, with cx and cy as the
        /// offset to the end point, which is included. RawDataCB overwrites these fields on every
        /// frame before it calls any reader.
        /// </summary>
        private int x = 0;
        private int y = 0;
        private int cx = 0;
        private int cy = 0;

        public event StatisticEventHandler StatisticEvent;

        /// <summary>
        /// The null check keeps an event with no subscribers from throwing. Handlers run
        /// synchronously on the thread that called RawDataCB.
        /// </summary>
        protected void OnStatisticEvent(StatisticEventArgs e) {
            if (StatisticEvent != null) {
                StatisticEvent(this, e);
            }
        }

        /// <summary>
        /// Set by the Mode setter so that the next processed frame raises StatisticEvent even if
        /// the codec is unchanged.
        /// </summary>
        private bool bNotify = false;


        /// <summary>
        /// src may be null; see roaReader.
        /// </summary>
        public StatisticEngine(IROASource src) {
            roaReader = src;
        }


        /// <summary>
        /// Dispatches on the codec and checks the buffer length before reading. Y8 needs exactly
        /// width * height bytes. The 16-bit and packed 4:2:2 cases need at least 2 * width * height
        /// bytes, so 640 x 480 needs 614400. A failed check, or a codec not listed here such as
        /// RGB32, D8 or GRBG, falls through to null, which RawDataCB turns into -1.
        /// </summary>
        protected IStatistic[] MakeHistogram(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            switch ((ColorFormat)codec) {
                case ColorFormat.Y8:if (width * height == BufferLen) return MakeY8(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.Y10:if (2 * width * height <= BufferLen) return MakeY10(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.Y12: if (2 * width * height <= BufferLen) return MakeY12(width, height, codec, pBuffer, BufferLen); break;
                // Y12P is counted by the Y12 reader, as one 16-bit sample per pixel.
                case ColorFormat.Y12P: if (2 * width * height <= BufferLen) return MakeY12(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.Y14:if (2 * width * height <= BufferLen) return MakeY14(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.Y16:if (2 * width * height <= BufferLen) return MakeY16(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.D12: if (2 * width * height <= BufferLen) return MakeD12(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.D14: if (2 * width * height <= BufferLen) return MakeD14(width, height, codec, pBuffer, BufferLen); break;
                // RGB24 is passed on with no length check at this point.
                case ColorFormat.RGB24: return MakeRGB(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.YUV422:if (2 * width * height <= BufferLen) return MakeYUV(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.UYV422:if (2 * width * height <= BufferLen) return MakeUYVY(width, height, codec, pBuffer, BufferLen); break;
                case ColorFormat.UYVY: if (2 * width * height <= BufferLen) return MakeUYVY(width, height, codec, pBuffer, BufferLen); break;
            }
            return null;
        }

        /// <summary>
        /// Counts cx * cy samples into 1024 bins. Each 16-bit sample is masked to its low 10 bits,
        /// so the index stays inside the array even when upper bits are set. For example, 0x0412
        /// (1042) lands in bin 18.
        /// </summary>
        private unsafe IStatistic[] MakeY10(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            IStatistic ch0 = new BaseStatistic(1024, StatisticMode.Histogram);

            // fixed pins the managed histogram array, so the pointer stays valid while counting.
            fixed (UInt32* histogram = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram;
                for (int yy = y; yy < y + cy; yy++) {
                    // Each row start is recomputed from the buffer base. Rows are yy * width
                    // samples apart, and the walk starts at column x.
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x;
                    for (int xx = x; xx < x + cx; xx++) {
                        UInt16 val = (UInt16)(((*ptBuffer)            ) & 0x3ff);
                        ph0[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeY12(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Same walk as MakeY10, with 4096 bins and a 12-bit mask.
            IStatistic ch0 = new BaseStatistic(4096, StatisticMode.Histogram);

            fixed (UInt32* histogram = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram;
                for (int yy = y; yy < y + cy; yy++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x;
                    for (int xx = x; xx < x + cx; xx++) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0xfff);
                        ph0[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeY14(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Same walk, with a 14-bit mask and 16384 bins.
            IStatistic ch0 = new BaseStatistic(16384, StatisticMode.Histogram);

            fixed (UInt32* histogram = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram;
                for (int yy = y; yy < y + cy; yy++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x;
                    for (int xx = x; xx < x + cx; xx++) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0x3fff);
                        ph0[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeY16(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // The mask keeps all 16 bits, so every possible value has its own bin among the 65536.
            IStatistic ch0 = new BaseStatistic(65536, StatisticMode.Histogram);

            fixed (UInt32* histogram = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram;
                for (int yy = y; yy < y + cy; yy++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x;
                    for (int xx = x; xx < x + cx; xx++) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0xffff);
                        ph0[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0 };
        }

        /*
         *      a00 a01     d0  d1
         *      a10 a11     d2  d3
        */
        private unsafe IStatistic[] MakeD12(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Splits the region into 2 x 2 cells and keeps one 12-bit histogram per cell position,
            // as in the diagram above. ch0 takes even rows and even columns, ch1 even rows and odd
            // columns, ch2 odd rows and even columns, and ch3 odd rows and odd columns.
            IStatistic ch0 = new BaseStatistic(4096, StatisticMode.Histogram);
            IStatistic ch1 = new BaseStatistic(4096, StatisticMode.Histogram);
            IStatistic ch2 = new BaseStatistic(4096, StatisticMode.Histogram);
            IStatistic ch3 = new BaseStatistic(4096, StatisticMode.Histogram);

            fixed (UInt32* histogram0 = ch0.Histogram, histogram1 = ch1.Histogram, histogram2 = ch2.Histogram, histogram3 = ch3.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram0;
                UInt32* ph1 = histogram1;
                UInt32* ph2 = histogram2;
                UInt32* ph3 = histogram3;
                // The start row and column are rounded down to even so that every cell lines up
                // with the pattern; x = 5 starts at column 4. A cell is counted whole whenever its
                // first row is before y + cy and its first column is before x + cx.
                for (int yy = y /2 * 2; yy < y + cy; yy += 2) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x / 2 * 2;
                    for (int xx = x / 2 * 2; xx < x + cx; xx+=2) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0xfff);
                        ph0[val]++;
                        ptBuffer++;
                        val = (UInt16)(((*ptBuffer)) & 0xfff);
                        ph1[val]++;
                        ptBuffer++;
                    }
                    // Second row of the same cells, read from the same even start column.
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + (yy+1) * width + x / 2 * 2;
                    for (int xx = x / 2 * 2; xx < x + cx; xx += 2) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0xfff);
                        ph2[val]++;
                        ptBuffer++;
                        val = (UInt16)(((*ptBuffer)) & 0xfff);
                        ph3[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] {ch0, ch1, ch2, ch3 };
        }
        /*
         *      a00 a01     d0  d1
         *      a10 a11     d2  d3
        */
        private unsafe IStatistic[] MakeD14(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Same 2 x 2 split as MakeD12, with 14-bit samples and 16384 bins per channel.
            IStatistic ch0 = new BaseStatistic(16384, StatisticMode.Histogram);
            IStatistic ch1 = new BaseStatistic(16384, StatisticMode.Histogram);
            IStatistic ch2 = new BaseStatistic(16384, StatisticMode.Histogram);
            IStatistic ch3 = new BaseStatistic(16384, StatisticMode.Histogram);

            fixed (UInt32* histogram0 = ch0.Histogram, histogram1 = ch1.Histogram, histogram2 = ch2.Histogram, histogram3 = ch3.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram0;
                UInt32* ph1 = histogram1;
                UInt32* ph2 = histogram2;
                UInt32* ph3 = histogram3;
                for (int yy = y / 2 * 2; yy < y + cy; yy += 2) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + yy * width + x / 2 * 2;
                    for (int xx = x / 2 * 2; xx < x + cx; xx += 2) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0x3fff);
                        ph0[val]++;
                        ptBuffer++;
                        val = (UInt16)(((*ptBuffer)) & 0x3fff);
                        ph1[val]++;
                        ptBuffer++;
                    }
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + (yy + 1) * width + x / 2 * 2;
                    for (int xx = x / 2 * 2; xx < x + cx; xx += 2) {
                        UInt16 val = (UInt16)(((*ptBuffer)) & 0x3fff);
                        ph2[val]++;
                        ptBuffer++;
                        val = (UInt16)(((*ptBuffer)) & 0x3fff);
                        ph3[val]++;
                        ptBuffer++;
                    }
                }
            }
            return new IStatistic[] { ch0, ch1, ch2, ch3 };
        }

        private unsafe IStatistic[] MakeYUV(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Builds three 8-bit channels from packed two-byte pixels, reading four bytes at a
            // time for each pair of pixels.
            IStatistic ch0 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch1 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch2 = new BaseStatistic(256, StatisticMode.Histogram);
            fixed (UInt32* histogram0 = ch0.Histogram, histogram1 = ch1.Histogram, histogram2 = ch2.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram0;
                UInt32* ph1 = histogram1;
                UInt32* ph2 = histogram2;
                for (int yy = y; yy < y + cy; yy++) {
                    // xxi is the byte offset of the pixel pair that holds column x, at 4 bytes per
                    // pair; xxe adds 2 bytes per pixel. For x = 5 and cx = 4, xxi = 8 and xxe =
                    // 16, which gives two groups covering pixels 4 to 7.
                    int xxi = x / 2 * 4;
                    int xxe = xxi + cx * 2;
                    // Stepping a UInt16 pointer by yy * width moves yy * width * 2 bytes, which is
                    // the start of row yy.
                    ptBuffer = (Byte*)((UInt16*)(pBuffer.ToPointer()) + (yy * width)) + xxi;
                    for (int xx = xxi; xx < xxe; xx += 4) {
                        // Bytes 0 and 2 of each group go to ch0, byte 1 to ch1 and byte 3 to ch2.
                        // In YUYV order that is luma twice, then U and V, so ch0 receives twice as
                        // many counts as the other channels.
                        ph0[*ptBuffer++]++;
                        ph1[*ptBuffer++]++;
                        ph0[*ptBuffer++]++;
                        ph2[*ptBuffer++]++;
                    }
                }
            }
            return new IStatistic[] { ch0, ch1, ch2 };
        }

        private unsafe IStatistic[] MakeUYVY(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            // Same walk as MakeYUV, for U Y V Y byte order. Bytes 1 and 3 go to ch0, byte 0 to ch1
            // and byte 2 to ch2, so each channel means the same as in MakeYUV.
            IStatistic ch0 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch1 = new BaseStatistic(256, StatisticMode.Histogram);
            IStatistic ch2 = new BaseStatistic(256, StatisticMode.Histogram);
            fixed (UInt32* histogram0 = ch0.Histogram, histogram1 = ch1.Histogram, histogram2 = ch2.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = histogram0;
                UInt32* ph1 = histogram1;
                UInt32* ph2 = histogram2;
                for (int yy = y; yy < y + cy; yy++) {
                    int xxi = x / 2 * 4;
                    int xxe = xxi + cx * 2;
                    ptBuffer = (Byte*)((UInt16*)(pBuffer.ToPointer()) + (yy * width)) + xxi;
                    for (int xx = xxi; xx < xxe; xx += 4) {
                        ph1[*ptBuffer++]++;
                        ph0[*ptBuffer++]++;
                        ph2[*ptBuffer++]++;
                        ph0[*ptBuffer++]++;
                    }
                }
            }
            return new IStatistic[] { ch0, ch1, ch2 };
        }

        /// <summary>
        /// Dispatches the profile readers by codec. No buffer length is checked on this path. D12
        /// and D14 are read as plain single-channel 12- and 14-bit images, without the 2 x 2 split.
        /// Unlisted codecs give null.
        /// </summary>
        protected IStatistic[] MakeProfile(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            switch ((ColorFormat)codec) {
                case ColorFormat.Y8: return MakeProfileY8(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.Y10: return MakeProfileY10(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.Y12: return MakeProfileY12(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.Y12P: return MakeProfileY12(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.Y14: return MakeProfileY14(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.Y16: return MakeProfileY16(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.D12: return MakeProfileY12(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.D14: return MakeProfileY14(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.RGB24: return MakeProfileRGB(width, height, codec, pBuffer, BufferLen) ;
                case ColorFormat.YUV422: return MakeProfileYUV(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.UYV422: return MakeProfileUYVY(width, height, codec, pBuffer, BufferLen);
                case ColorFormat.UYVY: return MakeProfileUYVY(width, height, codec, pBuffer, BufferLen);
            }
            return null;
        }

        private unsafe IStatistic[] MakeProfileY10(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            // The line runs from (x, y) to (x + cx, y + cy), end included, so here cx and cy are
            // offsets rather than sizes.
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            // One entry per line point; the statistic's Histogram array holds sample values rather
            // than counts.
            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);

            fixed (UInt32* profile = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;

                for (int i = 0; i < xpix.Length; i++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + ypix[i] * width + xpix[i];
                    // Stores the raw 16-bit sample with no mask, unlike the histogram readers.
                    ph0[i] = *ptBuffer;
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeProfileY12(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            // Same body as MakeProfileY10, with no 12-bit mask applied.
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);

            fixed (UInt32* profile = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;

                for (int i = 0; i < xpix.Length; i++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + ypix[i] * width + xpix[i];
                    ph0[i] = *ptBuffer;
                }
            }
            return new IStatistic[] { ch0 };
        }


        private unsafe IStatistic[] MakeProfileY14(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            // Same body as MakeProfileY10; the raw sample is stored without a 14-bit mask.
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);

            fixed (UInt32* profile = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;

                for (int i = 0; i < xpix.Length; i++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + ypix[i] * width + xpix[i];
                    ph0[i] = *ptBuffer;
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeProfileY16(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            // Same body as MakeProfileY10, storing full 16-bit samples.
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);

            fixed (UInt32* profile = ch0.Histogram) {
                UInt16* ptBuffer = (UInt16*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;

                for (int i = 0; i < xpix.Length; i++) {
                    ptBuffer = (UInt16*)(pBuffer.ToPointer()) + ypix[i] * width + xpix[i];
                    ph0[i] = *ptBuffer;
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeProfileYUV(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);
            fixed (UInt32* profile = ch0.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;
                for (int i = 0; i < xpix.Length; i++) {
                    // Points at the pixel's two-byte slot. In YUYV order byte 0 is the luma for
                    // both even and odd pixels, so the profile holds luma only.
                    ptBuffer = (Byte*)((UInt16*)(pBuffer.ToPointer()) + (ypix[i] * width) + xpix[i]);
                    ph0[i] = ptBuffer[0];
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeProfileUYVY(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);
            fixed (UInt32* profile = ch0.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = profile;
                for (int i = 0; i < xpix.Length; i++) {
                    // In UYVY order the luma of each pixel is the second byte of its slot.
                    ptBuffer = (Byte*)((UInt16*)(pBuffer.ToPointer()) + (ypix[i] * width) + xpix[i]);
                    ph0[i] = ptBuffer[1];
                }
            }
            return new IStatistic[] { ch0 };
        }

        private unsafe IStatistic[] MakeProfileRGB(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            int[] xpix, ypix;
            BresenHam(x, y, x + cx, y + cy, out xpix, out ypix);

            // Three channels along the line. The buffer length picks the pixel size: 4 bytes if
            // width * height * 4 fits, otherwise 3 if width * height * 3 fits. For 100 x 100,
            // 40000 bytes reads 4-byte pixels and 30000 bytes reads 3-byte pixels. If neither
            // fits, no loop runs and the channels are returned unfilled.
            IStatistic ch0 = new BaseStatistic(xpix.Length, StatisticMode.Profile);
            IStatistic ch1 = new BaseStatistic(xpix.Length, StatisticMode.Profile);
            IStatistic ch2 = new BaseStatistic(xpix.Length, StatisticMode.Profile);
            fixed (UInt32* profile0 = ch0.Histogram, profile1 = ch1.Histogram, profile2 = ch2.Histogram) {
                Byte* ptBuffer = (Byte*)(pBuffer.ToPointer());
                UInt32* ph0 = profile0;
                UInt32* ph1 = profile1;
                UInt32* ph2 = profile2;
                /* ARGB: */
                if (width * height * 4 <= BufferLen) {
                    for (int i = 0; i < xpix.Length; i++) {
                        ptBuffer = (Byte*)(pBuffer.ToPointer()) + (ypix[i] * width + xpix[i])*4;
                        // Bytes go to the channels in reverse order: byte 0 to ch2 and byte 2 to
                        // ch0. A fourth byte, if present, is skipped.
                        ph2[i] = ptBuffer[0];
                        ph1[i] = ptBuffer[1];
                        ph0[i] = ptBuffer[2];
                    }
                } else if (width * height * 3 <= BufferLen) {
                    for (int i = 0; i < xpix.Length; i++) {
                        ptBuffer = (Byte*)(pBuffer.ToPointer()) + (ypix[i] * width + xpix[i])*3;
                        ph2[i] = ptBuffer[0];
                        ph1[i] = ptBuffer[1];
                        ph0[i] = ptBuffer[2];
                    }
                }
            }
            return new IStatistic[] { ch0, ch1, ch2 };
        }

        /// <summary>
        /// Lists the points of a line from start to end, both included, in pixels + 1 entries,
        /// where pixels is the larger of |dx| and |dy|.
        /// </summary>
        private void BresenHam(int xstart, int ystart, int xend, int yend, out int[] xpix, out int[] ypix) {
            // These locals x and y hide the region fields of the same name; inside this method
            // they are the moving point.
            int i, x, y, dx, dy, incx, incy, balance, balanceY;

            dx = xend - xstart;
            dy = yend - ystart;

            incx = Math.Sign(dx);
            incy = Math.Sign(dy);
            if (dx < 0) dx = -dx;
            if (dy < 0) dy = -dy;

            // The major axis starts its balance at pixels and adds pixels each step, so it moves
            // on every step. The minor axis moves whenever its balance passes pixels. Tracing
            // (0,0) to (4,2) gives (0,0), (1,0), (2,1), (3,1), then (4,2).
            int pixels = dx > dy ? dx : dy;
            x = xstart;
            y = ystart; balance = dx; balanceY = dy;
            int length = pixels + 1;
            xpix = new int[length];
            ypix = new int[length];

            /* draw the points */
            for (i = 0; i < pixels; i++) {
                xpix[i] = x;
                ypix[i] = y;
                balance += dx;
                balanceY += dy;
                if (balance > pixels) {
                    balance -= pixels;
                    x += incx;
                }
                if (balanceY > pixels) {
                    balanceY -= pixels;
                    y += incy;
                }
            }
            /* the last point (x2,y2) is not plotted in the loop */
            xpix[pixels] = xend;
            ypix[pixels] = yend;
        }


        /// <summary>
        /// Per-frame entry point. It returns 0 when inactive or after a result is published. It
        /// returns -1 when the region passes the frame edge or no statistic could be made, because
        /// the codec is unsupported or the buffer is too short.
        /// </summary>
        public int RawDataCB(int width, int height, int codec, IntPtr pBuffer, int BufferLen) {
            if (!active) return 0;

            if (roaReader != null) {
                // The mode is passed to the region source, so it can return either a rectangle or
                // a line.
                roaReader.GetROA(out x, out y, out cx, out cy, this.statMode);
            } else {
                x = 0;
                y = 0;
                cx = width;
                cy = height;
                // A profile line includes its end point, so the default line from (0,0) to (width
                // - 1, height - 1) is the full diagonal; 640 x 480 ends at (639, 479).
                if (statMode != StatisticMode.Histogram) {
                    cx = width - 1;
                    cy = height - 1;
                }
            }

            // Rejects regions that end past the frame; x = 600 with cx = 50 on a 640-wide frame
            // returns -1.
            if (x + cx > width) return -1;
            if (y + cy > height) return -1;

            IStatistic[] histogram;

            if (statMode == StatisticMode.Histogram) {
                histogram = MakeHistogram(width, height, codec, pBuffer, BufferLen);
            } else {
                histogram = MakeProfile(width, height, codec, pBuffer, BufferLen);
            }
            if (histogram == null) return -1;

            // The object is built and its properties set inside the lock, so GetImageStatistic
            // never returns one with its fields half set.
            lock (syncObject) {
                imageStatistic = new BaseImageStatistic(histogram);
                ((BaseImageStatistic)imageStatistic).Width = width;
                ((BaseImageStatistic)imageStatistic).Height = height;
                ((BaseImageStatistic)imageStatistic).Codec = (ColorFormat)codec;
                ((BaseImageStatistic)imageStatistic).AoiX  = x;
                ((BaseImageStatistic)imageStatistic).AoiY  = y;
                ((BaseImageStatistic)imageStatistic).AoiCX = cx;
                ((BaseImageStatistic)imageStatistic).AoiCY = cy;
            }
            // The first processed frame always raises the event. Later frames raise it only when
            // the codec differs from the previous one or a Mode change is pending. Clearing
            // bNotify there makes the mode signal fire once. The event carries only the codec, and
            // handlers read the data through GetImageStatistic.
            if (colorFormat == null) {
                OnStatisticEvent(new StatisticEventArgs((ColorFormat)codec));
            } else if (colorFormat != (ColorFormat)codec || colorFormat == null || bNotify) {
                OnStatisticEvent(new StatisticEventArgs((ColorFormat)codec));
                if (bNotify)
                    bNotify = false;
            }
            // Recorded after the comparison, so the next frame is compared with this one.
            colorFormat = (ColorFormat)codec;
            return 0;
        }

        /// <summary>
        /// Switches processing on or off; the change takes effect from the next RawDataCB call.
        /// </summary>
        public bool Active {
            set { active = value; }
            get { return active; }
        }

        public StatisticMode Mode {
            // Setting the mode also flags the next frame to raise StatisticEvent.
            set { statMode = value; bNotify = true; }
            get { return statMode; }
        }

        /// <summary>
        /// Returns the latest published object, or null before the first successful frame. The lock
        /// pairs with the one in RawDataCB.
        /// </summary>
        public IImageStatistic GetImageStatistic() {
            IImageStatistic clone;
            lock (syncObject) {
                clone = imageStatistic;
            }
            return clone;
        }
    }
}
