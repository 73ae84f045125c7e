/*
 * Draws a test overlay onto a video mixing renderer, about once per worker tick. Each overlay is a
 * bitmap with a white background, a green and a red diagonal, and a yellow circle that moves one
 * pixel right per DoWork call and wraps at the video width. Each frame gets the window's device
 * context and builds a memory DC and bitmap of the native video size. It draws with GDI+, hands
 * the DC to IVMRMixerBitmap9.SetAlphaBitmap, and then frees the GDI objects again. White is the
 * colour key, so only the lines and the circle show over the video.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using DirectShowLib;
namespace de.belderio.VideoLibrary.Preview
{
    internal class OverlayThread: WorkingThread
    {
        /// <summary>
        /// Window whose device context is the template for the memory DC; with IntPtr.Zero no
        /// drawing surface is created.
        /// </summary>
        private IntPtr hWnd=IntPtr.Zero;
        private Random randObj = new Random(0);
        private int native_width;
        private int native_height;
        private IVMRMixerBitmap9 mixerCtrl = null;
        private int x;
        private int y;
        /// <summary>
        /// GetGraphics and ReleaseGraphics share the handles below, which hold only the objects of
        /// the current frame.
        /// </summary>
        private IntPtr hDC = IntPtr.Zero;
        private IntPtr hdcBmp=IntPtr.Zero;
        private IntPtr hbm=IntPtr.Zero;
        private IntPtr hbmOld = IntPtr.Zero;

        #region Vitual APi Demo
        [DllImport("gdi32.dll")]
        public static extern bool GetObject(
           IntPtr hGdiObj,   // handle to graphics object
            int bufferSize,  // size of buffer for object data
           out IntPtr pObj    // buffer for object data
           );
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(
            IntPtr hObject   // handle to graphics object
            );

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(
            IntPtr hDC,       // handle to device context
            IntPtr hObject   // handle to object
            );
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(
           IntPtr hDC // handle to DC
           );
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(
           IntPtr hDC,       // handle to device context
            int width,      // bitmap width, in pixels
           int height      // bitmap height, in pixels
           );
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr DeleteDC(
           IntPtr hDC // handle to DC
           );

        /// <summary>"Imports the GetDC function from user32.dll"</summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr GetDC(IntPtr handle);
        /// <summary>"Imports the ReleaseDC function from user32.dll"</summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC);


        #endregion
        public OverlayThread(IVMRMixerBitmap9 mixer,IntPtr hWnd,int width,int height)
        {
            this.mixerCtrl = mixer;
            this.hWnd = hWnd;
            this.native_width = width;
            this.native_height = height; 

        }

        protected override void StartWork()
        {
            x = 0;
            // The circle travels along the vertical middle of the video; x starts at 0, and the
            // first DoWork moves it to 1.
            y = this.native_height/2;
        }
        private Graphics GetGraphics()
        {
            if (hWnd != IntPtr.Zero)
            {
                hDC = GetDC(hWnd);
                // Memory DC compatible with the window, holding a bitmap of the native video size;
                // the bitmap it had selected before is kept in hbmOld so it can be put back before
                // deletion.
                hdcBmp = CreateCompatibleDC(hDC);
                hbm = CreateCompatibleBitmap(hDC,
                  native_width, native_height);

                // Select the bitmap into the memory DC
                hbmOld = SelectObject(hdcBmp, hbm); ;
                return Graphics.FromHdc(hdcBmp);
            }
            else
            {
                return null;
            }


        }
        private void ReleaseGraphics(Graphics gr)
        {
            if (gr != null)
            {
                gr.Dispose();
            }
            if (hdcBmp != IntPtr.Zero)
            {
                // Puts the original bitmap back first so hbm is no longer selected when it is
                // deleted, then deletes the memory DC and releases the window DC. Resetting hdcBmp
                // makes a second call skip this block.
                SelectObject(hdcBmp, hbmOld);
                DeleteObject(hbm);
                DeleteDC(hdcBmp);
                ReleaseDC(hWnd, hDC);
                hdcBmp = IntPtr.Zero;
            }

            gr = null;
            GC.Collect();
        }

        private void ShowOverlay(int x, int y)
        {
            if (mixerCtrl == null)
            {
                return;
            }

            VMR9AlphaBitmap lpBmpInfo = new VMR9AlphaBitmap();
            lpBmpInfo.dwFlags = VMR9AlphaBitmapFlags.hDC;
            Rectangle rect = new Rectangle(0, 0, native_width, native_height);
            // Init the info structure with user's width and height parameters
            DsRect src = new DsRect(rect);
            // VMR9 destination rectangles are normalized, so 0 to 1 on both axes covers the whole
            // video area.
            lpBmpInfo.rDest.left = 0;
            lpBmpInfo.rDest.right = 1;
            lpBmpInfo.rDest.top = 0;
            lpBmpInfo.rDest.bottom = 1;
            lpBmpInfo.rSrc = src;
            lpBmpInfo.fAlpha = 0.8f;

            Color clr = Color.White;

            // Pixels of exactly this colour turn transparent in the blended bitmap, which is why
            // the background is filled white.
            lpBmpInfo.clrSrcKey = clr.ToArgb();

            lpBmpInfo.dwFlags |= VMR9AlphaBitmapFlags.SrcColorKey;

            Graphics gr = this.GetGraphics();
            Brush brush=new SolidBrush(Color.White);
            gr.FillRectangle(brush,rect);
            Pen p1=new Pen(new SolidBrush(Color.Green),10);
            gr.DrawLine(p1, new Point(0,0), new Point(native_width,native_height));
            Pen p2 = new Pen(new SolidBrush(Color.Red), 10);
            gr.DrawLine(p2, new Point(0, native_height), new Point(native_width,0));
            Brush b2 = new SolidBrush(Color.Yellow);
            // The circle's diameter is a tenth of the video height; at a height of 576 it is 57
            // pixels wide.
            gr.FillEllipse(b2, x, y, native_height / 10, native_height / 10);
            // GetHdc locks the Graphics until ReleaseHdc, so no drawing may follow this call.
            lpBmpInfo.hdc = gr.GetHdc();



            // The Graphics object corresponds to a memory DC, so you
            // can then GetHdc on it and build an AlphaBitmap structure

            try
            {
                int h = mixerCtrl.SetAlphaBitmap(ref lpBmpInfo);
                // A non-zero HRESULT means the mixer rejected the bitmap; the only sign of it is a
                // short beep.
                if (h != 0)
                {
                    Console.Beep(1000, 10);
                }
                gr.ReleaseHdc(lpBmpInfo.hdc);
                ReleaseGraphics(gr);

            }
            catch (Exception)
            {
             
            }
        }
        protected override void DoWork()
        {
            // With a width of 720, x runs 1, 2, … 719, then 0, and the circle starts again at the
            // left edge.
            x = (x+ 1) % this.native_width;
         

            ShowOverlay(x, y);

        }

        protected override void EndWork()
        {
        }
    }
}
