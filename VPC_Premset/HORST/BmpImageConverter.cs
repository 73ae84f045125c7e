/*
 * Copies an 8-bit greyscale image from an unmanaged buffer and renders a rectangle of it into the
 * inherited bitmap, then optionally sharpens and gamma-corrects that bitmap in place. SetImageData
 * copies the pixels into rawData and creates an 8bpp indexed sourceBitmap of the same size. It
 * then resets gamma to 1 and sharpness to 0, sets a full-width rectangle rounded down to a
 * multiple of 8 and calls MapToBitmap. MapToBitmap does nothing while the inherited bitmap field
 * is null. CalcLUT builds a separate dark/bright/gamma lookup table from inherited fields.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace de.belderio.HORST
{
    public class BmpImageConverter : HorstImageConverter
    {
        /// <summary>
        /// Created by SetImageData at the raw image size. MapToBitmap checks its pixel format to
        /// pick the byte-copy path, and otherwise clones regions out of it.
        /// </summary>
        private Bitmap sourceBitmap;

        public BmpImageConverter()
        {
            isRGB = true;
        }

        /// <summary>
        /// Native memory copy used by SetImageData to bring the caller's unmanaged pixels into the
        /// pinned managed array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]int Length);

        /// <summary>
        /// One byte per pixel, row-major, imageWidth bytes per row. GetRawData returns this same
        /// array, so callers see later changes to it.
        /// </summary>
        private byte[] rawData;
        public override byte[] GetRawData()
        {
            return rawData;
        }

        public override int GetRawImageWidth()
        {
            return imageWidth;
        }

        public override int GetRawImageHeight()
        {
            return imageHeight;
        }

        /// <summary>
        /// Maps every grey value 0..greyMax to an output byte: values below dark become 0, values
        /// from bright up become 255, and values in between are stretched linearly and then
        /// gamma-corrected.
        /// </summary>
        protected override void CalcLUT()
        {
            // Sized greyMax + 1 so that every index from 0 to greyMax is filled by one of the
            // three loops.
            lut = new byte[greyMax + 1];
            int i;
            for (i = 0; i < dark; i++)
            {
              lut[i] = 0;
            }
            for (; i < bright; i++)
            {
                double k;
                // Linear stretch of [dark, bright) onto [0, GMAXD). For example, dark = 50 and
                // bright = 150 give i = 100 → k = GMAXD / 2.
                k = GMAXD / (Convert.ToDouble(bright) - Convert.ToDouble(dark)) * (Convert.ToDouble(i) - Convert.ToDouble(dark));

                // bright may exceed greyMax, so indexes past the table end are computed but not
                // stored.
                if (i <= greyMax)
                {
                    // Normalises k to 0..1, raises it to gamma and scales it back. With gamma 1
                    // this is just k + 0.5, where the 0.5 rounds.
                    double l = GMAXD * Math.Pow(k / GMAXD, gamma) + 0.5;
                    if (l < 0)
                    {
                        l = 0.0;
                    }
                    if (l > 255)
                    {
                        l = 255.0;
                    }

                    lut[i] = Convert.ToByte(l);
                }

            }

            // Runs only when bright ≤ greyMax; the remaining top values saturate to white.
            for (; i <= greyMax; i++)
            {
                lut[i] = 255;
            }


        }

        /// <summary>
        /// Fills the bitmap from the current rectangle of rawData and then applies sharpness and
        /// gamma.
        /// </summary>
        public override unsafe void MapToBitmap()
        {
            if (bitmap == null) return;

            Rectangle rect = GetRect();
            // Rounds the width down to a multiple of 8 (1283 → 1280), with a minimum of 1. An 8bpp
            // row of such a width is a multiple of 4 bytes, so it has no stride padding, which the
            // packed dstBuffer walk below depends on.
            Size sizeTemp = new Size(8 * (rect.Width / 8), rect.Height);
            if (sizeTemp.Width == 0) sizeTemp.Width = 1;
            rect.Size = sizeTemp;

            if (sourceBitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                if (bitmap == null) return;
                // greyMax is set to 256 here, which overwrites any value CalcLUT would otherwise
                // size its table from.
                greyMax = 256;

                // The lock always starts at the bitmap origin; only the source read is offset by
                // rect.
                Rectangle tempRect = new Rectangle(0, 0, rect.Width, rect.Height);
                System.Drawing.Imaging.BitmapData bitmapData = null;
                try
                {
                    bitmapData = bitmap.LockBits(tempRect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                }
                catch (Exception)
                {
                }

                // A failed LockBits is swallowed above and ends the method here, before
                // sharpening.
                if (bitmapData == null)
                {
                    return;
                }

                if (rawData == null) return;
                // Pinned so that the pointer stays valid while the loop reads rawData directly.
                System.Runtime.InteropServices.GCHandle rawHandle = System.Runtime.InteropServices.GCHandle.Alloc(rawData, System.Runtime.InteropServices.GCHandleType.Pinned);
                IntPtr ptr = rawHandle.AddrOfPinnedObject();
                byte* rawDataBuffer = (byte*)(void*)ptr;

                byte* dstBuffer = (byte*)(void*)bitmapData.Scan0;

                byte B, Btemp;


                // Each row adds rect.Left, walks rect.Width bytes, then adds imageWidth −
                // rect.Right, so the pointer advances exactly imageWidth per row. For imageWidth
                // 640, Top 10, Left 16 and Right 336, it starts at 6400, reads 6416..6735 and ends
                // at 7040 = 11 × 640.
                byte* srcTempBuffer = rawDataBuffer + rect.Top * imageWidth;
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    srcTempBuffer += rect.Left;
                    for (int x = rect.Left; x < rect.Right; x++)
                    {

                        // Parts of the rectangle outside the raw image are written as black, so
                        // the destination stays filled.
                        if ((y >= 0) && (y < imageHeight) && (x >= 0) && (x < imageWidth))
                        {

                            Btemp = *srcTempBuffer;

                            if (Btemp >= greyMax)
                            {
                                Btemp = Convert.ToByte(greyMax - 1);

                            }
                            else if (Btemp < 0)
                            {
                                Btemp = 0;
                            }

                            B = Btemp;

                            *dstBuffer = B;

                        }
                        else
                        {
                            *dstBuffer = 0;
                        }


                        // The destination advances one byte per pixel with no stride adjustment,
                        // relying on the width rounding above.
                        dstBuffer++;
                        srcTempBuffer++;

                    }

                    srcTempBuffer += imageWidth - rect.Right;


                }

                // Unpins the raw buffer and releases the bitmap lock before
                // ChangeSharpnessAndGamma locks the bitmap again.
                rawHandle.Free();
                bitmap.UnlockBits(bitmapData);

            }
            else
            {

                // For other source formats, the rectangle is cloned directly when it fits inside
                // sourceBitmap. Otherwise a rectangle of the same size is cloned from the origin
                // instead.
                if (((rect.X + rect.Width) <= (sourceBitmap.Size).Width) && ((rect.Y + rect.Height) <= (sourceBitmap.Size.Height)))
                {
                    bitmap = sourceBitmap.Clone(rect, imagePixelFormat);

                }
                else
                {
                    Rectangle rectTemp = new Rectangle(0, 0, rect.Width, rect.Height);
                    bitmap = sourceBitmap.Clone(rectTemp, imagePixelFormat);
                }

            }
           
            // Returns at once when sharpness is 0 and gamma is 1, the values that InitiateValues
            // sets.
            ChangeSharpnessAndGamma();

        }

        public override void FindGreyValueRange(ref int minDark, ref int maxBright)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Order matters: the palette and neutral gamma/sharpness must be in place before
        /// InitBitmapData triggers the first MapToBitmap.
        /// </summary>
        private void CreateBitmap()
        {
            SetColorPalette(sourceBitmap);
            InitiateValues();
            InitBitmapData();
        }

        /// <summary>
        /// Fills the palette copy held in colorPalette so that entry i is the grey (i, i, i), which
        /// makes 8bpp indexes read as grey levels.
        /// </summary>
        private void SetColorPalette(Bitmap bmp)
        {
            colorPalette = bmp.Palette;
            for (int i = 0; i < colorPalette.Entries.Length; i++)
            {
                colorPalette.Entries[i] = Color.FromArgb(i, i, i);
            }
        }

        private void InitiateValues()
        {
            gamma = 1;
            sharpness = 0;
        }

        /// <summary>
        /// Zero or negative dimensions leave the rectangle unset and skip rendering.
        /// </summary>
        private void InitBitmapData()
        {
            if (imageWidth <= 0 || imageHeight <= 0)
            {
                return;
            }

            int newWidth = 8 * (imageWidth / 8);
            int newHeight = imageHeight;

            SetRect(new Rectangle(0, 0, newWidth, newHeight), new Size(0, 0));

            MapToBitmap();
        }

        /// <summary>
        /// Applies an unsharp mask over a 5×5 box mean, then gamma, to every channel byte, leaving
        /// a 2-pixel border unchanged.
        /// </summary>
        private unsafe void ChangeSharpnessAndGamma()
        {
            if (bitmap == null)
            {
                return;
            }
            if (sharpness == 0 && gamma == 1)
            {
                return;
            }

            // Der Ausgansbitmap ------------------------------------------------
            byte* dstBuffer = (byte*)(void*)null;
            byte* srcBuffer = (byte*)(void*)null;

            Rectangle srcRect = new Rectangle(0, 0, 0, 0);
            GraphicsUnit graphicsUnit = GraphicsUnit.World;
            RectangleF tempRectF = bitmap.GetBounds(ref graphicsUnit);
            // Multiplication binds first here, so (8 * w) / 8 leaves the bounds width as it is.
            srcRect.Width = 8 * (int)tempRectF.Width / 8;
            srcRect.Height = (int)tempRectF.Height;

            // The clone keeps the original pixels, so every neighbourhood mean is taken from
            // unmodified values rather than from pixels already changed in this pass.
            Bitmap bitmapSource = bitmap.Clone(srcRect, imagePixelFormat);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(srcRect, System.Drawing.Imaging.ImageLockMode.WriteOnly, imagePixelFormat);
            System.Drawing.Imaging.BitmapData bitmapDataSource = bitmapSource.LockBits(srcRect, System.Drawing.Imaging.ImageLockMode.WriteOnly, imagePixelFormat);
            srcBuffer = (byte*)(void*)bitmapDataSource.Scan0;
            dstBuffer = (byte*)(void*)bitmapData.Scan0;

            // Any other format leaves bytePerPixel at 0, so the x loop never runs and the pixels
            // stay as they are.
            int bytePerPixel = 0;
            if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                bytePerPixel = 1;
            }
            else if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppGrayScale)
            {
                bytePerPixel = 2;
            }
            else if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
            {
                bytePerPixel = 3;
            }
            else if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppRgb)
            {
                bytePerPixel = 4;
            }


            // Pixels closer than radius to an edge are skipped, so the 5×5 window never reads
            // outside the buffer.
            int radius = 2;
            for (int y = radius; y < srcRect.Height - radius; y++)
            {
                for (int x = radius * bytePerPixel; x < (srcRect.Width - radius) * bytePerPixel; x += bytePerPixel)
                {
                    int[] sum = new int[bytePerPixel];
                    int[] ist = new int[bytePerPixel];
                    int[] soll = new int[bytePerPixel];

                    // Durchschnittswerte rechnen
                    for (int tempy = -radius; tempy <= radius; tempy++)
                    {
                        for (int tempx = -radius * bytePerPixel; tempx <= radius * bytePerPixel; tempx += bytePerPixel)
                        {
                            for (int tempbyteperpixel = 0; tempbyteperpixel < bytePerPixel; tempbyteperpixel++)
                            {
                                // The row pitch is taken as Width × bytePerPixel instead of the
                                // locked Stride, so it matches only when rows carry no padding.
                                sum[tempbyteperpixel] += *(srcBuffer + (y + tempy) * srcRect.Width * bytePerPixel + x + tempx + tempbyteperpixel);
                            }
                        }
                    }

                    for (int tempbyteperpixel = 0; tempbyteperpixel < bytePerPixel; tempbyteperpixel++)
                    {
                        // Integer mean of the 25 samples; the remainder is dropped.
                        sum[tempbyteperpixel] /= ((2 * radius + 1) * (2 * radius + 1));

                        ist[tempbyteperpixel] = *(dstBuffer + y * srcRect.Width * bytePerPixel + x + tempbyteperpixel);
                        // Adds the difference from the local mean, scaled by sharpness. For
                        // example, ist 120, mean 100 and sharpness 0.5 give 120 + (int)10.5 = 130,
                        // which is then clamped to 0..255.
                        soll[tempbyteperpixel] = ist[tempbyteperpixel] + (int)(0.5 + (ist[tempbyteperpixel] - sum[tempbyteperpixel]) * sharpness);
                        if (soll[tempbyteperpixel] < 0) soll[tempbyteperpixel] = 0;
                        if (soll[tempbyteperpixel] > 255) soll[tempbyteperpixel] = 255;

                        // Gamma-Korrektur anhand des shärferen Wertes ausführen
                        byte newVal = (byte)soll[tempbyteperpixel];
                        // Same gamma curve as CalcLUT, applied to the sharpened byte rather than
                        // through the lookup table.
                        double newValDouble = GMAXD * Math.Pow((double)newVal / GMAXD, gamma) + 0.5;
                        if (newValDouble < 0.0)
                        {
                            newValDouble = 0.0;
                        }
                        else if (newValDouble > 255.0)
                        {
                            newValDouble = 255.0;
                        }

                        *(dstBuffer + y * srcRect.Width * bytePerPixel + x + tempbyteperpixel) = Convert.ToByte(newValDouble);
                    }
                }
            }
            bitmapSource.UnlockBits(bitmapDataSource);
            bitmap.UnlockBits(bitmapData);
        }

        /// <summary>
        /// bufferLen bytes are copied, so the caller's buffer must hold at least that many.
        /// MapToBitmap reads up to width × height bytes from the copy.
        /// </summary>
        public void SetImageData(IntPtr bufferPtr, int bufferLen, int width, int height)
        {
            rawData = new byte[bufferLen];
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(rawData, System.Runtime.InteropServices.GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            CopyMemory(ptr, bufferPtr, bufferLen);
            handle.Free();


            imageHeight = height;
            imageWidth = width;
            // Holds only the format and size; the pixel data lives in rawData, and MapToBitmap's
            // 8bpp path never reads pixels from this bitmap.
            sourceBitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
            imagePixelFormat = sourceBitmap.PixelFormat;
            CreateBitmap();
        }
    }
}
