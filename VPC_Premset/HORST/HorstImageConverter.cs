/*
 * Base class for turning raw camera pixel data into a displayable Bitmap, with a grey window
 * (Dark, Bright), gamma and sharpness. Subclasses supply CalcLUT, which builds the grey lookup
 * table, and MapToBitmap, which writes the raw pixels of the stored region through that table into
 * bitmap. Setting Dark, Bright, Gamma or Sharpness rebuilds whatever that value affects, remaps
 * the bitmap and only then raises ImageChanged. SetRect chooses the region to show and swaps in a
 * new blank bitmap of that size, which MapToBitmap then fills.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;

namespace de.belderio.HORST
{
    public abstract class HorstImageConverter
    {
        protected int imageWidth;
        protected int imageHeight;
        protected int greyMin;
        protected int greyMax;
        protected bool isRGB;
        protected int aoiCount = 1;
        protected int aoiNumber; // Der Bereich (bei 3-CMOS-Bildern) der gedisplayt werden soll
        protected PixelFormat imagePixelFormat;
        protected ColorPalette colorPalette;
        public event EventHandler ImageChanged;

        public HorstImageConverter()
        {
            this.bitmap = null;
        }

        /// <summary>
        /// Forwards to ImageChanged subscribers; the property setters pass this as sender and call
        /// it only after the bitmap has been remapped.
        /// </summary>
        private void OnImageChanged(object sender, EventArgs args)
        {
            if (this.ImageChanged != null)
            {
                this.ImageChanged(sender, args);
            }
        }

        protected Bitmap bitmap;
        public Bitmap Bitmap
        {
            get { return bitmap; }
            set { bitmap = value; }
        }

        protected Rectangle rect;

        protected byte[] lut; // Lookup-Tabelle für Grauwerttransformation
        protected int dark;
        /// <summary>
        /// The LUT has to be rebuilt before MapToBitmap, because mapping reads lut; listeners are
        /// notified only after both steps.
        /// </summary>
        public int Dark
        {
            get { return dark; }
            set
            {
                dark = value;
                this.CalcLUT();
                this.MapToBitmap();
                this.OnImageChanged(this, new EventArgs());
            }
        }
        protected abstract void CalcLUT();
        protected int bright;
        /// <summary>
        /// Upper edge of the grey window, handled in the same order as Dark.
        /// </summary>
        public int Bright
        {
            get { return bright; }
            set
            {
                bright = value;
                this.CalcLUT();
                this.MapToBitmap();
                this.OnImageChanged(this, new EventArgs());
            }
        }
        protected double gamma;
        /// <summary>
        /// RGB converters skip CalcLUT here, so for them gamma is only read during MapToBitmap;
        /// grey converters bake gamma into the LUT first.
        /// </summary>
        public double Gamma
        {
            get { return gamma; }
            set
            {
                if (this.isRGB)
                {
                    gamma = value;
                    this.MapToBitmap();
                }
                else
                {
                    gamma = value;
                    this.CalcLUT();
                    this.MapToBitmap();

                }
                this.OnImageChanged(this, new EventArgs());
            }
        }
        protected double sharpness;
        /// <summary>
        /// Sharpness is not part of the LUT, so only a remap is needed.
        /// </summary>
        public double Sharpness
        {
            get { return sharpness; }
            set
            {
                sharpness = value;
                this.MapToBitmap();
                this.OnImageChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only grey converters have a grey range; RGB converters throw NotImplementedException on
        /// both get and set. Setting the value does not rebuild the LUT or the bitmap; RecalcBitmap
        /// does that.
        /// </summary>
        public int GreyMin
        {
            get
            {
                if (this.isRGB)
                {
                    throw new NotImplementedException("The method or operation is not implemented.");
                }
                return this.greyMin;
            }
            set
            {
                if (this.isRGB)
                {
                    throw new NotImplementedException("The method or operation is not implemented.");
                }
                this.greyMin = value;
            }
        }

        /// <summary>
        /// Same RGB restriction and the same lack of rebuild as GreyMin.
        /// </summary>
        public int GreyMax
        {
            get
            {
                if (this.isRGB)
                {
                    throw new NotImplementedException("The method or operation is not implemented.");
                }
                return this.greyMax;
            }
            set
            {
                if (this.isRGB)
                {
                    throw new NotImplementedException("The method or operation is not implemented.");
                }
                this.greyMax = value;
            }
        }

        public bool IsRGB
        {
            get { return this.isRGB; }
        }

        /// <summary>
        /// Top of the 8-bit display range that LUT entries are scaled to.
        /// </summary>
        protected static double GMAXD = 255.0d;
        public abstract void MapToBitmap();
        public abstract void FindGreyValueRange(ref int minDark, ref int maxBright);
        /// <summary>
        /// Converts a rectangle in panel coordinates into image coordinates and replaces bitmap
        /// with a new blank bitmap of that size. A zero or negative width or height leaves
        /// everything unchanged, and a zero panel size means rc is already in image coordinates.
        /// Example: rc (10,20,100,50) on a 320x240 panel over a 640x480 image gives
        /// (20,40,200,100).
        /// </summary>
        public void SetRect(System.Drawing.Rectangle rc, System.Drawing.Size panelSize)
        {
            if ((rc.Width <= 0) || (rc.Height <= 0))
            {
                return;
            }
            Rectangle scaledRect = new Rectangle();
            if (panelSize.Width > 0 && panelSize.Height > 0)
            {
                scaledRect.X = ((int)((double)(rc.X * this.imageWidth) / (double)panelSize.Width));
                // For RGB images the start column is moved to the next even column.
                if (isRGB && (scaledRect.X % 2 != 0))
                {
                    scaledRect.X += 1;
                }
                scaledRect.Y = ((int)((double)(rc.Y * this.imageHeight) / (double)panelSize.Height));
                scaledRect.Size = new Size((int)((double)(rc.Width * this.imageWidth) / (double)panelSize.Width), (int)((double)(rc.Height * this.imageHeight) / (double)panelSize.Height));
            }
            else
            {
                scaledRect = rc;
            }
            // Width is rounded down to a multiple of 8 and kept at least 1, so 203 becomes 200 and
            // 5 becomes 1.
            Size newSize = new Size(8 * (scaledRect.Width / 8), scaledRect.Height);
            if (newSize.Width == 0)
            {
                newSize.Width = 1;
            }
            scaledRect.Size = newSize;
            Bitmap dummyBitmap = new Bitmap(scaledRect.Width, scaledRect.Height, imagePixelFormat);
            if (imagePixelFormat == PixelFormat.Format8bppIndexed)
            {
                // Only the indexed 8-bit format takes colorPalette; other formats skip it.
                dummyBitmap.Palette = colorPalette;
            }
            Rectangle rect = new Rectangle(0, 0, scaledRect.Width, scaledRect.Height);
            Bitmap oldBitmap = bitmap;
            // The clone becomes the shown bitmap before the previous one is disposed, so bitmap
            // does not point at a disposed object.
            bitmap = dummyBitmap.Clone(rect, imagePixelFormat);
            dummyBitmap.Dispose();
            if (oldBitmap != null && oldBitmap != bitmap)
            {
                oldBitmap.Dispose();
            }
            // The stored region is what MapToBitmap reads back through GetRect.
            this.rect = scaledRect;
        }
        public Rectangle GetRect() { return rect; }
        /// <summary>
        /// Full refresh: grey converters rebuild the LUT first, while RGB converters only remap. No
        /// ImageChanged event is raised here.
        /// </summary>
        public void RecalcBitmap() { if (!this.isRGB) { this.CalcLUT(); } this.MapToBitmap(); }
        public abstract byte[] GetRawData();
        public abstract int GetRawImageWidth();
        public abstract int GetRawImageHeight();
        public ColorPalette Palette { get { return colorPalette; } }
    }
}
