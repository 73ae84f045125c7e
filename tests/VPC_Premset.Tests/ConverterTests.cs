using System.Drawing;
using System.Runtime.InteropServices;
using de.belderio.HORST;
using Xunit;

namespace VPC_Premset.Tests
{
    // The image converters turn a raw frame into bitmap pixels.
    public class ConverterTests
    {
        [Fact]
        public void YuvAndBmpImageConverters_TurnARawFrameIntoBitmapPixels()
        {
            // 8x2 YUY2: row 0 all red (Y 81, U 90, V 240), row 1 white/black pairs (Y 235 / 16, U = V = 128)
            byte[] frame = new byte[32];
            for (int i = 0; i < 16; i += 4)
            {
                frame[i] = 81; frame[i + 1] = 90; frame[i + 2] = 81; frame[i + 3] = 240;
                frame[16 + i] = 235; frame[17 + i] = 128; frame[18 + i] = 16; frame[19 + i] = 128;
            }
            YuvImageConverter converter = new YuvImageConverter();
            GCHandle h = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try { converter.SetImageData(h.AddrOfPinnedObject(), frame.Length, 8, 2); }
            finally { h.Free(); }

            Bitmap bmp = converter.GetImage();
            Assert.Equal(new Size(8, 2), bmp.Size);
            for (int x = 0; x < 8; x++)
            {
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bmp.GetPixel(x, 0).ToArgb());
                Color expected = x % 2 == 0 ? Color.White : Color.Black;
                Assert.Equal(expected.ToArgb(), bmp.GetPixel(x, 1).ToArgb());
            }

            // 8x2 grey ramp through the Bmp converter: an 8-bit grey bitmap of the values given
            byte[] grey = new byte[16];
            for (int i = 0; i < 16; i++)
                grey[i] = (byte)(i * 17);
            BmpImageConverter bmpConverter = new BmpImageConverter();
            h = GCHandle.Alloc(grey, GCHandleType.Pinned);
            try { bmpConverter.SetImageData(h.AddrOfPinnedObject(), grey.Length, 8, 2); }
            finally { h.Free(); }

            bmp = bmpConverter.Bitmap;
            Assert.Equal(new Size(8, 2), bmp.Size);
            for (int i = 0; i < 16; i++)
                Assert.Equal(Color.FromArgb(i * 17, i * 17, i * 17).ToArgb(), bmp.GetPixel(i % 8, i / 8).ToArgb());

            // 8x2 16-bit frames through the Y16 converter: each new frame's bitmap replaces and releases the last one
            byte[] y16 = new byte[32];
            Y16ImageConverter y16Converter = new Y16ImageConverter();
            h = GCHandle.Alloc(y16, GCHandleType.Pinned);
            try
            {
                y16Converter.SetImageData(h.AddrOfPinnedObject(), y16.Length, 8, 2);
                Bitmap first = y16Converter.Bitmap;
                y16Converter.SetImageData(h.AddrOfPinnedObject(), y16.Length, 8, 2);
                Assert.Equal(new Size(8, 2), y16Converter.Bitmap.Size);
                Assert.Throws<System.ArgumentException>(() => first.Width);
            }
            finally { h.Free(); }
        }

        [Fact]
        public void YuvAndBmpImageConverters_ShowTheImageUnderAViewThatReachesPastItsRightEdge()
        {
            // 8x2 YUY2, each pixel pair another grey; the view is 8 wide from column 2: its last pair lies outside
            byte[] frame = new byte[32];
            for (int i = 0; i < 32; i += 4)
            {
                frame[i] = frame[i + 2] = (byte)(16 + 25 * (i / 4));
                frame[i + 1] = frame[i + 3] = 128;
            }
            YuvImageConverter converter = new YuvImageConverter();
            GCHandle h = GCHandle.Alloc(frame, GCHandleType.Pinned);
            try { converter.SetImageData(h.AddrOfPinnedObject(), frame.Length, 8, 2); }
            finally { h.Free(); }
            Bitmap whole = (Bitmap)converter.GetImage().Clone();

            converter.SetRect(new Rectangle(2, 0, 8, 2), new Size(8, 2));
            converter.RecalcBitmap();
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 6; x++)
                    Assert.Equal(whole.GetPixel(x + 2, y).ToArgb(), converter.GetImage().GetPixel(x, y).ToArgb());

            // 8x2 grey ramp, view 8 wide from column 4: black where it leaves the image
            byte[] grey = new byte[16];
            for (int i = 0; i < 16; i++)
                grey[i] = (byte)(i * 17);
            BmpImageConverter bmpConverter = new BmpImageConverter();
            h = GCHandle.Alloc(grey, GCHandleType.Pinned);
            try { bmpConverter.SetImageData(h.AddrOfPinnedObject(), grey.Length, 8, 2); }
            finally { h.Free(); }

            bmpConverter.SetRect(new Rectangle(4, 0, 8, 2), new Size(8, 2));
            bmpConverter.RecalcBitmap();
            for (int y = 0; y < 2; y++)
                for (int x = 0; x < 8; x++)
                {
                    int value = x < 4 ? grey[y * 8 + x + 4] : 0;
                    Assert.Equal(Color.FromArgb(value, value, value).ToArgb(), bmpConverter.Bitmap.GetPixel(x, y).ToArgb());
                }
        }
    }
}
