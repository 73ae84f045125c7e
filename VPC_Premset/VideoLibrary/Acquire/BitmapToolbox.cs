using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace de.belderio.VideoLibrary.Acquire
{
    /// <summary>
    /// Saves bitmaps in the format their file extension names, and converts raw YUY2 frames to RGB.
    /// The bool of SaveBitmap and SaveTiff16Bitmap (named "resized" and "keepSize" by its callers, false from the
    /// program) does not change the image: it is saved at its own size.
    /// </summary>
    public static class BitmapToolbox
    {
        /// <summary>
        /// .bmp, .tif/.tiff, .jpg (EngineParam.jpegQuality), .png through GDI+; .raw: the RawInfoHeader
        /// (width, height, codec as 32-bit integers, if the bitmap's Tag holds one) followed by the pixel rows.
        /// </summary>
        public static void SaveBitmap(string fileName, Bitmap bitmap, EngineParam engineParam)
        {
            // Lower-cased so ".JPG" matches too; a missing or unknown extension falls through to
            // BMP.
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension == ".raw")
            {
                SaveRaw(fileName, bitmap);
            }
            else if (extension == ".jpg" || extension == ".jpeg")
            {
                // The quality setting only works with the codec overload of Save, so the JPEG
                // encoder is looked up by its format GUID.
                ImageCodecInfo jpeg = Array.Find(ImageCodecInfo.GetImageEncoders(), delegate(ImageCodecInfo codec) { return codec.FormatID == ImageFormat.Jpeg.Guid; });
                EncoderParameters parameters = new EncoderParameters(1);
                // GDI+ takes the quality as a 64-bit value from 0 to 100.
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)engineParam.jpegQuality);
                bitmap.Save(fileName, jpeg, parameters);
            }
            else if (extension == ".tif" || extension == ".tiff")
            {
                bitmap.Save(fileName, ImageFormat.Tiff);
            }
            else if (extension == ".png")
            {
                bitmap.Save(fileName, ImageFormat.Png);
            }
            else
            {
                bitmap.Save(fileName, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Passes through to the other overload; the bool has no effect.
        /// </summary>
        public static void SaveBitmap(string fileName, Bitmap bitmap, bool resized, EngineParam engineParam)
        {
            SaveBitmap(fileName, bitmap, engineParam);
        }

        /// <summary>
        /// A 16 bit greyscale bitmap as an uncompressed 16 bit greyscale TIFF.
        /// </summary>
        public static void SaveTiff16Bitmap(string fileName, Bitmap bitmap, bool resized)
        {
            // Layout: an 8-byte header, the pixels at offset 8, then the directory. At 640x480,
            // imageBytes is 614400 and the directory starts at 614408.
            int width = bitmap.Width, height = bitmap.Height;
            int imageBytes = width * height * 2;
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                // "II" marks little-endian, which matches BinaryWriter; 42 is the TIFF magic
                // number.
                writer.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
                writer.Write(8 + imageBytes);                        // the directory follows the pixels
                writer.Write(ReadPixels(bitmap, 2));
                // TIFF requires the tags in ascending order. Type 3 is a 16-bit SHORT and type 4 a
                // 32-bit LONG.
                short[][] entries = new short[][]
                {
                    new short[] { 256, 4 }, new short[] { 257, 4 },  // width, height
                    new short[] { 258, 3 }, new short[] { 259, 3 },  // 16 bits, no compression
                    new short[] { 262, 3 }, new short[] { 273, 4 },  // black is zero, strip offset
                    new short[] { 277, 3 }, new short[] { 278, 4 },  // 1 sample, rows per strip
                    new short[] { 279, 4 }                           // strip bytes
                };
                // Each value pairs with the entry at the same index, so both arrays must keep the
                // same order. The strip offset of 8 is where the pixels were written.
                int[] values = new int[] { width, height, 16, 1, 1, 8, 1, height, imageBytes };
                writer.Write((short)entries.Length);
                for (int i = 0; i < entries.Length; i++)
                {
                    writer.Write(entries[i][0]);
                    writer.Write(entries[i][1]);
                    writer.Write(1);
                    // A SHORT value is left-justified in the 4-byte value field and padded with a
                    // zero short.
                    if (entries[i][1] == 3)
                    {
                        writer.Write((short)values[i]);
                        writer.Write((short)0);
                    }
                    else
                    {
                        writer.Write(values[i]);
                    }
                }
                // A next-directory offset of zero ends the chain after this one image.
                writer.Write(0);
            }
        }

        /// <summary>
        /// The grey values of a 16 bit greyscale bitmap as text: one line a row, values separated by tabs.
        /// </summary>
        public static void SaveTXTBitmap(string fileName, Bitmap bitmap)
        {
            byte[] pixels = ReadPixels(bitmap, 2);
            StringBuilder text = new StringBuilder();
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    int index = 2 * (y * bitmap.Width + x);
                    // Samples are little-endian, so the bytes 0x34, 0x12 give 4660.
                    text.Append(x == 0 ? "" : "\t").Append(pixels[index] | (pixels[index + 1] << 8));
                }
                text.AppendLine();
            }
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// A raw YUY2 frame (2 bytes a pixel: Y0 U Y1 V for two pixels) as a 24 bit RGB bitmap (ITU-R BT.601).
        /// </summary>
        public static Bitmap ConvertRawToRgb(Bitmap bitmap)
        {
            int width = bitmap.Width, height = bitmap.Height;
            byte[] yuv = ReadPixels(bitmap, 2);
            Bitmap rgb = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData data = rgb.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            // The row buffer spans the whole stride; its padding bytes stay zero.
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // x & ~1 rounds down to the even pixel, so both pixels of a pair share its U
                    // and V. For example, x = 5 reads the pair starting at pixel 4.
                    int pair = 2 * (y * width + (x & ~1));
                    double luma = yuv[2 * (y * width + x)];
                    // At the very end of the buffer, where no V byte follows, the U byte stands in
                    // for it.
                    double u = yuv[pair + 1] - 128, v = yuv[pair + 3 < yuv.Length ? pair + 3 : pair + 1] - 128;
                    // Format24bppRgb stores each pixel as B, G, R, so blue goes at offset 0.
                    row[3 * x] = Clamp(luma + 1.772 * u);
                    row[3 * x + 1] = Clamp(luma - 0.344 * u - 0.714 * v);
                    row[3 * x + 2] = Clamp(luma + 1.402 * v);
                }
                // The address is computed in 64 bits so that y * Stride cannot overflow on large
                // frames.
                Marshal.Copy(row, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), data.Stride);
            }
            rgb.UnlockBits(data);
            // Passing the Tag along keeps a RawInfoHeader for a later SaveRaw.
            rgb.Tag = bitmap.Tag;
            return rgb;
        }

        private static byte Clamp(double value)
        {
            // Rounded and then clamped, so 300.4 gives 255 and -3.2 gives 0.
            return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
        }

        /// <summary>
        /// The pixel rows of a bitmap of bytesPerPixel bytes a pixel, without row padding.
        /// </summary>
        private static byte[] ReadPixels(Bitmap bitmap, int bytesPerPixel)
        {
            // Rows are packed without the stride padding. A 3-pixel row of 2 bytes is 6 bytes
            // here, but 8 in the locked bitmap.
            int rowBytes = bitmap.Width * bytesPerPixel;
            byte[] pixels = new byte[rowBytes * bitmap.Height];
            // Locked in the bitmap's own format, so the bytes are copied without conversion.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            for (int y = 0; y < bitmap.Height; y++)
            {
                Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), pixels, y * rowBytes, rowBytes);
            }
            bitmap.UnlockBits(data);
            return pixels;
        }

        private static void SaveRaw(string fileName, Bitmap bitmap)
        {
            // Bytes per pixel come from the format's bit count: 32 bpp gives 4, 16 bpp gives 2.
            int bytesPerPixel = Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;
            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                // The header is written only when the Tag is a RawInfoHeader; otherwise the file
                // holds only pixels.
                RawInfoHeader header = bitmap.Tag as RawInfoHeader;
                if (header != null)
                {
                    writer.Write(header.width);
                    writer.Write(header.height);
                    writer.Write(header.tallevoRawCodec);
                }
                writer.Write(ReadPixels(bitmap, bytesPerPixel));
            }
        }
    }
}
