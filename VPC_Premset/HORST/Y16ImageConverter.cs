/*
 * Turns a buffer of 16-bit grey samples into a 24bpp RGB bitmap in which each pixel's three
 * channels carry the same grey byte. SetImageData copies the caller's buffer into a pinned array,
 * scans it for its darkest and brightest values to pick bitsPerPixel, and then calls CreateBitmap.
 * CreateBitmap replaces the bitmap, resets dark, bright, gamma and sharpness, and then builds the
 * lookup table and maps the data. MapToBitmap turns each sample into a byte through the table from
 * CalcLUT and then calls ChangeSharpness, which sharpens the bitmap only when sharpness is
 * non-zero.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace de.belderio.HORST
{
    public class Y16ImageConverter : HorstImageConverter
    {
        public Y16ImageConverter()
        {
            // greyMax is 65535 here, so CalcLUT builds a table of 65536 entries, one for every
            // possible UInt16 sample.
            this.greyMax = GREYMAX;
            this.greyMin = 0;
            this.isRGB = false;
            this.imagePixelFormat = PixelFormat.Format24bppRgb;
        }
        /// <summary>
        /// SetImageData uses this to copy the caller's unmanaged buffer into the pinned rawData
        /// array.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = false)]
        extern static void CopyMemory(
        IntPtr Destination,
        IntPtr Source,
        [MarshalAs(UnmanagedType.U4)]
        Int32 Length
        );

        /// <summary>
        /// Raw sample bytes, read two at a time as UInt16 values in native byte order; its length
        /// is whatever bufferLen SetImageData was given.
        /// </summary>
        private byte[] rawData;
        /// <summary>
        /// Keeps rawData pinned so the addresses from UnsafeAddrOfPinnedArrayElement stay valid;
        /// each SetImageData call frees the old handle and pins the new array.
        /// </summary>
        private GCHandle rawDataHandle;
        private int bitsPerPixel = 16;
        public int BitsPerPixel
        {
            get { return bitsPerPixel; }
        }
        public override byte[] GetRawData() { return this.rawData; }
        public override int GetRawImageWidth() { return this.imageWidth; }
        public override int GetRawImageHeight() { return this.imageHeight; }

        /// <summary>
        /// The table has three zones: indexes below dark map to 0, indexes from dark up to bright
        /// map along a gamma curve, and indexes from bright to greyMax map to 255. For example,
        /// with dark 1000, bright 3000 and gamma 1, index 2000 gets d = GMAXD/2, and that is stored
        /// after rounding.
        /// </summary>
        protected override void CalcLUT()
        {
            this.lut = new Byte[greyMax + 1]; // genug Einträge
            int i;
            for (i = 0; i < this.dark; i++) // linker schwarzer Teil
            {
                this.lut[i] = 0;
            }
            for (; i < this.bright; i++) // mittlerer Teil, der auf den bmp-Bereich abgebildet wird
            {
                double d;
                d = ((Convert.ToDouble(Y16ImageConverter.GMAXD)
                    / (Convert.ToDouble(this.bright) - Convert.ToDouble(this.dark)))
                    * (Convert.ToDouble(i) - Convert.ToDouble(this.dark)));
                // When bright is above greyMax the curve stops at the end of the table; i is then
                // greyMax + 1, so the white loop below does not run.
                if (i > greyMax)
                {
                    break;
                }

                // d is normalised to 0..1 before the gamma power, so the curve's ends stay at 0
                // and GMAXD; the result is clamped to the byte range before conversion.
                double val = Y16ImageConverter.GMAXD * Math.Pow(d / Y16ImageConverter.GMAXD, this.gamma) + 0.5;
                if (val < 0)
                {
                    val = 0;
                }
                else if (val > 255)
                {
                    val = 255;
                }
                this.lut[i] = Convert.ToByte(val);
            }
            for (; i <= greyMax; i++) // rechter weißer Teil
            {
                this.lut[i] = 255;
            }
        }


        public override unsafe void MapToBitmap()
        {
            if (this.bitmap == null)
            {
                return;
            }
            try
            {
                Rectangle rectangle = this.GetRect();

                Size srcSize = new Size(rectangle.Width, rectangle.Height);
                // Cutting the width down to a multiple of 8 keeps each 24bpp row at a multiple of
                // 24 bytes, so rows need no padding to the 4-byte stride, and pBmp can run on from
                // one row to the next without adding a gap. For example, a width of 1283 becomes
                // 1280.
                srcSize.Width = 8 * (srcSize.Width / 8);
                if (srcSize.Width == 0)
                {
                    srcSize.Width = 1;
                }
                rectangle.Size = srcSize;
                Rectangle destRect = new Rectangle(0, 0, rectangle.Width, rectangle.Height);
                BitmapData bmpData = null;
                try
                {
                    bmpData = this.bitmap.LockBits(destRect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                }
                catch (Exception)
                {
                    return;
                }
                if (bmpData == null)
                {
                    return;
                }
                IntPtr ptrRawData = Marshal.UnsafeAddrOfPinnedArrayElement(this.rawData, 0);
                UInt16* pRaw16 = (UInt16*)(void*)ptrRawData;
                byte* pBmp = (byte*)(void*)bmpData.Scan0.ToPointer();

                // pRaw begins at the first sample of row Top. Each row skips Left samples, moves
                // one sample per x, and then skips imageWidth - Right samples to reach the next
                // row.
                UInt16* pRaw = pRaw16 + rectangle.Top * imageWidth;

                for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                {
                    pRaw += rectangle.Left;
                    for (int x = rectangle.Left; x < rectangle.Right; x++)
                    {
                        if (y < 0 || y >= this.imageHeight || x < 0 || x >= this.imageWidth)
                        {
                            // Pixels outside the raw image are skipped and left as they were, but
                            // pRaw still moves on so the two pointers stay in step.
                            pBmp += 3;
                        }
                        else
                        {
                            UInt16 rawWert = *pRaw;
                            // With greyMax 65535, only the sample 65535 itself is clamped; it is
                            // looked up at entry 65534.
                            if (rawWert >= this.greyMax)
                            {
                                rawWert = Convert.ToUInt16(this.greyMax - 1);
                            }
                            else if (rawWert < 0)
                            {
                                rawWert = 0;
                            }
                            byte val = Convert.ToByte(this.lut[rawWert]);
                            *(pBmp++) = val;
                            *(pBmp++) = val;
                            *(pBmp++) = val;
                        }
                        pRaw++;
                    }
                    pRaw += (imageWidth - rectangle.Right);
                }
                // The bits must be unlocked first, because ChangeSharpness locks the same bitmap
                // again.
                this.bitmap.UnlockBits(bmpData);
                this.ChangeSharpness();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override unsafe void FindGreyValueRange(ref int minDark, ref int maxBright)
        {
            if (this.rawData == null)
            {
                return;
            }
            // The search starts with the opposite limits, so the first sample replaces both
            // values. For samples 300, 40 and 1200 the result is 40 and 1200. If rawData is null,
            // the caller's values are left as they were.
            minDark = this.greyMax;
            maxBright = this.greyMin;
            IntPtr ptrData = Marshal.UnsafeAddrOfPinnedArrayElement(this.rawData, 0);
            UInt16* pData = (UInt16*)(void*)ptrData;
            // Only whole 16-bit samples are read; an odd last byte is ignored.
            for (int i = 0; i < rawData.Length / 2; i++)
            {
                if (pData == null)
                {
                    return;
                }
                if (*pData < minDark)
                {
                    minDark = *pData;
                }
                if (*pData > maxBright)
                {
                    maxBright = *pData;
                }
                pData++;
            }
        }


        private static int GREYMAX = 65535;
        /// <summary>
        /// The order matters: a new full-size bitmap, then the palette, then default settings with
        /// a linear table, and finally the first mapping. Any earlier bitmap is disposed before it
        /// is replaced.
        /// </summary>
        private void CreateBitmap()
        {
            try
            {
                if (this.bitmap != null)
                {
                    this.bitmap.Dispose();
                }
                // ist nicht dynamisch, funktioniert aber für mehr als 8bit nicht mit dynamischen Paletten
                this.bitmap = new Bitmap(imageWidth, imageHeight, PixelFormat.Format24bppRgb);
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                this.SetColorPalette(this.bitmap);
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                this.InitiateValues();
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                this.InitRawData16Bit();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void SetColorPalette(Bitmap bmp)
        {
            this.colorPalette = bmp.Palette;
            for (int idx = 0; idx < this.colorPalette.Entries.Length; idx++)
            {
                Color Col = this.colorPalette.Entries[idx];
                // The same index is used for red, green and blue, which gives a grey ramp kept in
                // colorPalette.
                Col = Color.FromArgb(idx, idx, idx);
                this.colorPalette.Entries[idx] = Col;
            }
        }

        /// <summary>
        /// With gamma 1 and the full range, the table is linear; with sharpness 0, ChangeSharpness
        /// does nothing until sharpness is set.
        /// </summary>
        private void InitiateValues()
        {
            this.dark = greyMin;
            this.bright = greyMax;
            this.gamma = 1.0d;
            this.sharpness = 0.0d;
            CalcLUT();
        }

        private void InitRawData16Bit()
        {
            // If either dimension is zero or less, nothing is mapped and the bitmap stays blank.
            if (imageWidth <= 0 || imageHeight <= 0)
            {
                return;
            }
            dark = this.greyMin;
            bright = this.greyMax;
            int w = 8*(imageWidth/8);
            int h = imageHeight;
            this.SetRect(new Rectangle(0, 0, w, h), new Size(0, 0));
            CalcLUT();
            MapToBitmap();
        }

        /// <summary>
        /// Applies an unsharp mask to the bitmap: new = old + sharpness × (old − mean of the 5×5
        /// block around the pixel), clamped to 0..255 and written to all three channels. For
        /// example, old 100, mean 80 and sharpness 0.5 give 100 + (int)(10.5) = 110. A border 2
        /// pixels wide is left as it was.
        /// </summary>
        private unsafe void ChangeSharpness()
        {
            if (this.bitmap == null)
            {
                return;
            }
            if (this.sharpness == 0)
            {
                return;
            }
            // Raw-Data scharfzeichnen
            byte* pData = (byte*)0;
            byte* pRaw = (byte*)0;
            Rectangle rect = new Rectangle();
            rect.X = 0;
            rect.Y = 0;
            rect.Width = 0;
            rect.Height = 0;
            GraphicsUnit unit = GraphicsUnit.World;
            RectangleF rf = this.bitmap.GetBounds(ref unit);
            rect.Width = (8 * ((Int32)rf.Width / 8));
            rect.Height = (Int32)rf.Height;
            // Means are taken from this unchanged clone, so pixels that are already sharpened do
            // not feed into their neighbours' means.
            Bitmap tmpBitmap = bitmap.Clone(rect, PixelFormat.Format24bppRgb);
            BitmapData bdDest = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            BitmapData bdSrc = tmpBitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            pData = (byte*)(void*)bdSrc.Scan0.ToPointer();
            pRaw = (byte*)(void*)bdDest.Scan0.ToPointer();


            int Radius = 2;
            // x and y count bytes, 3 per pixel, so y × rect.Width equals row × 3 × width, which is
            // the row offset when rows are not padded.
            for (int y = Radius * 3; y < (rect.Height - Radius) * 3; y = y + 3)
            {
                for (int x = Radius * 3; x < (rect.Width - Radius) * 3; x = x + 3)
                {
                    int mean = 0;
                    for (int dy = -Radius * 3; dy <= Radius * 3; dy = dy + 3)
                    {
                        for (int dx = -Radius * 3; dx <= Radius * 3; dx = dx + 3)
                        {
                            mean = mean + (int)(*(pData + (y + dy) * rect.Width + (x + dx)));
                        }
                    }
                    // The divisor is 25, the number of pixels in the 5×5 block.
                    mean = mean / ((2 * Radius + 1) * (2 * Radius + 1));
                    int old = (int)(*(pRaw + y * rect.Width + x));
                    int neu = (int)(old + (int)(0.5 + (old - mean) * this.sharpness));
                    if (neu < 0)
                    {
                        neu = 0;
                    }
                    if (neu > 255)
                    {
                        neu = 255;
                    }
                    *(pRaw + y * rect.Width + x) = (byte)neu;
                    *(pRaw + y * rect.Width + x + 1) = (byte)neu;
                    *(pRaw + y * rect.Width + x + 2) = (byte)neu;
                }
            }
            tmpBitmap.UnlockBits(bdSrc);
            bitmap.UnlockBits(bdDest);
            tmpBitmap.Dispose();
        }


        /// <summary>
        /// MapToBitmap reads up to width × height samples, so bufferLen needs to be at least width
        /// × height × 2 bytes for those reads to stay inside rawData.
        /// </summary>
        public void SetImageData(IntPtr bufferPtr, int bufferLen, int width, int height)
        {
            if (rawDataHandle.IsAllocated)
            {
                rawDataHandle.Free();
            }
            rawData = new byte[bufferLen];
            rawDataHandle = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            IntPtr rawDataPtr = Marshal.UnsafeAddrOfPinnedArrayElement(rawData, 0);
            CopyMemory(rawDataPtr, bufferPtr, bufferLen);
            this.imageHeight = height;
            this.imageWidth = width;
            // These locals hide the fields of the same name; the range found here only chooses
            // bitsPerPixel and is not kept.
            int dark = 0;
            int bright = 65535;
            FindGreyValueRange(ref dark, ref bright);
            // Tries the even depths 8, 10, 12, 14 and 16 and keeps the first one whose 2^bits is
            // above the brightest sample. For example, a brightest value of 1000 gives 10, and
            // 65535 gives 16.
            for (int bits = 8; bits < 18; bits = bits + 2)
            {
                if (bright < Math.Pow(2.0d, (double)bits))
                {
                    bitsPerPixel = bits;
                    break;
                }
            }
            try
            {
                CreateBitmap();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
