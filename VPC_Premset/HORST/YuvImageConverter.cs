/*
 * Converts a packed YUV 4:2:2 frame, held as an unmanaged buffer, into the inherited 24bpp RGB
 * bitmap, then optionally sharpens and gamma-corrects it. SetImageData copies the bytes into
 * rawData, resets gamma to 1 and sharpness to 0, sets a full-width rectangle rounded down to a
 * multiple of 8, and calls MapToBitmap. MapToBitmap decodes two pixels per four source bytes with
 * integer BT.601 coefficients and writes them packed into the locked bitmap.
 * ChangeSharpnessAndGamma then works on a clone of the result. Nothing is rendered while the
 * inherited bitmap field is null.
 */
using System;

using System.Drawing;

namespace de.belderio.HORST
{
    public class YuvImageConverter : HorstImageConverter
    {

        public YuvImageConverter()
        {
            isRGB = true;
            // The output is always 24bpp RGB; ChangeSharpnessAndGamma also uses this format for
            // its clone and locks.
            this.imagePixelFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
        }

        [System.Runtime.InteropServices.DllImport( "Kernel32.dll", EntryPoint = "RtlMoveMemory" )]
        private static extern void CopyMemory( IntPtr Destination, IntPtr Source, [System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U4 )]int Length );

        /// <summary>
        /// Two bytes per pixel, imageWidth pixels per row, laid out as repeating Y1 U Y2 V groups.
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

        protected override void CalcLUT()
        {
            throw new Exception( "The method or operation is not implemented." );
            
        }

        /// <summary>
        /// Decodes the current rectangle of rawData into the bitmap and then applies sharpness and
        /// gamma.
        /// </summary>
        public override unsafe void MapToBitmap()
        {
            if (bitmap == null) return;
            Rectangle rect = GetRect();
            // A multiple-of-8 width keeps each 24bpp row a multiple of 4 bytes (8 pixels × 3 =
            // 24). The lock's stride then equals Width × 3, which lets dstBuffer advance without
            // padding.
            Size sizeTemp = new Size(8 * (rect.Width / 8), rect.Height);
            if (sizeTemp.Width == 0) sizeTemp.Width = 1;
            rect.Size = sizeTemp;

            // Die Adresse des YUV-Bitmaps
            Rectangle tempRect = new Rectangle(0, 0, rect.Width, rect.Height);
            System.Drawing.Imaging.BitmapData bitmapData = null;
            try
            {
                // A failed lock is swallowed, and the method returns before decoding or
                // sharpening.
                bitmapData = bitmap.LockBits(tempRect, System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            catch (Exception)
            {

            }
            if (bitmapData == null)
            {
                return;
            }

            // Pinned so that the raw pointer stays valid for the whole decode loop.
            System.Runtime.InteropServices.GCHandle rawDataHandle = System.Runtime.InteropServices.GCHandle.Alloc(rawData, System.Runtime.InteropServices.GCHandleType.Pinned);
            IntPtr ptr = rawDataHandle.AddrOfPinnedObject();
            byte* rawDataBuffer = (byte*)(void*)ptr;
            byte* dstBuffer = (byte*)(void*)bitmapData.Scan0;

            // Arithmetic on short* steps 2 bytes per pixel, so this skips rect.Top full rows of 2
            // × imageWidth bytes.
            byte* srcTempBuffer = (byte*)((short*)rawDataBuffer + rect.Top * imageWidth);
            for( int y = rect.Top; y < rect.Bottom; y++ )
            {
                srcTempBuffer = (byte*)((short*)srcTempBuffer + rect.Left);
                // Each step consumes one 4-byte Y1 U Y2 V group and produces two horizontally
                // adjacent pixels.
                for( int x = rect.Left; x < rect.Right; x += 2 )
                {
                    if( (y >= 0) && (y < imageHeight) && (x >= 0) && (x < imageWidth) )
                    {
                        // The group is read in memory order: luma of the first pixel, shared
                        // blue-difference, luma of the second pixel, shared red-difference.
                        byte Y1 = *srcTempBuffer;
                        srcTempBuffer++;
                        byte U = *srcTempBuffer;
                        srcTempBuffer++;
                        byte Y2 = *srcTempBuffer;
                        srcTempBuffer++;
                        byte V = *srcTempBuffer;
                        srcTempBuffer++;

                        // Removes the video offsets of 16 from luma and 128 from chroma. For
                        // example, Y 235 with U = V = 128 gives C 219 and D = E = 0, so each
                        // channel is (298 × 219 + 128) >> 8 = 255, while Y 16 gives 0.
                        int C = Y1 - 16;
                        int C2 = Y2 - 16;
                        // Both pixels of the pair share D and E. The three bytes written below per
                        // pixel are in blue, green, red order, the in-memory order of 24bpp GDI+
                        // pixels.
                        int D = U - 128;
                        int E = V - 128;
                        if( ((IntPtr)dstBuffer + 1) == IntPtr.Zero )
                            break;

                        *dstBuffer++ = clip( ((298 * C) + (516 * D) + 128) >> 8 );
                        *dstBuffer++ = clip( ((298 * C) - (100 * D) - (208 * E) + 128) >> 8 );
                        *dstBuffer++ = clip( ((298 * C) + (409 * E) + 128) >> 8 );

                        *dstBuffer++ = clip( ((298 * C2) + (516 * D) + 128) >> 8 );
                        *dstBuffer++ = clip( ((298 * C2) - (100 * D) - (208 * E) + 128) >> 8 );
                        *dstBuffer++ = clip( ((298 * C2) + (409 * E) + 128) >> 8 );
                    }
                    else
                    {
                        // Pairs outside the raw image are skipped without writing, which leaves
                        // whatever bytes the locked buffer already held.
                        dstBuffer += 6;
                        srcTempBuffer += 4;
                    }
                }
                // Skips the remaining imageWidth − rect.Right pixels, at 2 bytes each, so every
                // row starts one full raw row further on.
                srcTempBuffer = (byte*)((short*)srcTempBuffer + (imageWidth - rect.Right));
            }

            rawDataHandle.Free();
            bitmap.UnlockBits( bitmapData );
            ChangeSharpnessAndGamma();
        }

        /// <summary>
        /// Returns the live bitmap that MapToBitmap writes into, not a copy.
        /// </summary>
        public Bitmap GetImage()
        {
            return bitmap;
        }

        /// <summary>
        /// Neutral gamma and sharpness are set first, so the initial render skips
        /// ChangeSharpnessAndGamma.
        /// </summary>
        private void CreateBitmap()
        {
            InitiateValues();
            InitRawDataYuv();

        }

        private void InitiateValues()
        {
            gamma = 1;
            sharpness = 0;
        }

        private void InitRawDataYuv()
        {
            if (imageWidth <= 0 || imageHeight <= 0)
            {
                return;
            }

            // Rounded down to a multiple of 8 (for example 1283 → 1280); zero or negative sizes
            // skip rendering.
            int newWidth = 8 * (imageWidth / 8);
            int newHeight = imageHeight;

            SetRect(new Rectangle(0, 0, newWidth, newHeight), new Size(0, 0));

            MapToBitmap();
        }

        /// <summary>
        /// Clamps a converted channel to 0..255, so overshoot from the YUV formulas saturates
        /// instead of wrapping.
        /// </summary>
        private byte clip( int iValue )
        {
            byte iClippedValue = 0;
            if( iValue < 0 )
                iClippedValue = 0;
            else if( iValue > 255 )
                iClippedValue = 255;
            else
                iClippedValue = Convert.ToByte( iValue );

            return iClippedValue;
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
            // Rounds the working width down to a multiple of 8, matching the row layout
            // MapToBitmap produced.
            srcRect.Width = 8 * ((int)tempRectF.Width / 8);
            srcRect.Height = (int)tempRectF.Height;

            // Reads come from this clone, so neighbourhood means use the unmodified pixels. It is
            // locked read-only and disposed at the end.
            Bitmap bitmapSource = bitmap.Clone(srcRect, imagePixelFormat);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(srcRect, System.Drawing.Imaging.ImageLockMode.ReadWrite, imagePixelFormat);
            System.Drawing.Imaging.BitmapData bitmapDataSource = bitmapSource.LockBits(srcRect, System.Drawing.Imaging.ImageLockMode.ReadOnly, imagePixelFormat);
            srcBuffer = (byte*)(void*)bitmapDataSource.Scan0;
            dstBuffer = (byte*)(void*)bitmapData.Scan0;

            // Formats other than 24 or 32 bpp leave this at 0, and then no pixel is processed.
            int bytePerPixel = 0;
            if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
            {
                bytePerPixel = 3;
            }
            else if (imagePixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppRgb)
            {
                bytePerPixel = 4;
            }


            int radius = 2;
            // Skipping radius pixels at every edge keeps the 5×5 window inside the buffer.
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
                                sum[tempbyteperpixel] += *(srcBuffer + (y + tempy) * srcRect.Width * bytePerPixel + x + tempx + tempbyteperpixel);
                            }
                        }
                    }

                    for (int tempbyteperpixel = 0; tempbyteperpixel < bytePerPixel; tempbyteperpixel++)
                    {
                        // Integer mean of the 25 samples; the remainder is dropped.
                        sum[tempbyteperpixel] /= ((2 * radius + 1) * (2 * radius + 1));

                        ist[tempbyteperpixel] = *(dstBuffer + y * srcRect.Width * bytePerPixel + x + tempbyteperpixel);
                        // For example, ist 120, mean 100 and sharpness 0.5 give 120 + (int)10.5 =
                        // 130, which is then clamped to 0..255.
                        soll[tempbyteperpixel] = ist[tempbyteperpixel] + (int)(0.5 + (ist[tempbyteperpixel] - sum[tempbyteperpixel]) * sharpness);
                        if (soll[tempbyteperpixel] < 0) soll[tempbyteperpixel] = 0;
                        if (soll[tempbyteperpixel] > 255) soll[tempbyteperpixel] = 255;

                        // Gamma-Korrektur anhand des shärferen Wertes ausführen
                        byte newVal = (byte)soll[tempbyteperpixel];
                        // Gamma is applied to the sharpened value. With gamma 1 this reduces to
                        // the value + 0.5, which Convert.ToByte rounds back to the same byte.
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
            bitmapSource.Dispose();
        }

        public override void FindGreyValueRange(ref int minDark, ref int maxBright)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// bufferLen bytes are copied from the caller. A full-frame decode reads 2 × width × height
        /// bytes, so bufferLen should cover that.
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
            CreateBitmap();
        }

    }
}
