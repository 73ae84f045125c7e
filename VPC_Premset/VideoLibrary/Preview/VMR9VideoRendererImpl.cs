/*
 * Shows DirectShow VMR-9 video, in windowless mode, inside a host window whose handle comes in
 * through HWnd, and subclasses that window through NativeWindow so that paint, move and size
 * messages reach the renderer. The graph owner drives setup through UpdateGraphState:
 * BeforeConnect attaches the window and sets the aspect mode, AfterConnect reads the native size,
 * places the video and sets a mirroring output rect, and AfterDisconnect detaches the window.
 * Display mode, scroll position and client size together decide the viewport that
 * SetVideoWindowPos computes. Overlays run GetGraphics, drawing, DrawOverlay, then
 * ReleaseGraphics, all sharing the GDI handle fields and bmpInfo; ClearOverlay removes the
 * overlay.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

using DShow = DirectShowLib;

namespace de.belderio.VideoLibrary.Preview{
	using IMedia = global::de.belderio.IMedia.Renderer;
	internal class VMR9VideoRendererImpl : System.Windows.Forms.NativeWindow, IPreviewControl, IMedia.IVideoWnd, IFilterImp, IMedia.IVideoDisplayMode, IMedia.IOverlay, IMedia.IScrollable {

		/// <summary>
		/// GDI handles that live from GetGraphics until ReleaseGraphics: the window DC, a memory
		/// DC, a bitmap of native video size, and the bitmap that was selected before, which must
		/// be selected back before the bitmap is deleted.
		/// </summary>
		private IntPtr hDC = System.IntPtr.Zero;
		private IntPtr hdcBmp = System.IntPtr.Zero;
		private IntPtr hbm = System.IntPtr.Zero;
		private IntPtr hbmOld = System.IntPtr.Zero;
		/// <summary>
		/// Alpha bitmap description filled by GetGraphics; DrawOverlay and ClearOverlay only change
		/// its flags and hdc before passing it to the mixer.
		/// </summary>
		private DShow.VMR9AlphaBitmap bmpInfo;

        [DllImport("user32", EntryPoint = "GetClientRect", CharSet = CharSet.Auto)]
        public static extern int GetClientRect(IntPtr hwnd, [In, Out] ref Rectangle rect);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDC(IntPtr handle);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

        [DllImport("gdi32.dll")]
        public static extern bool GetObject(IntPtr hGdiObj, int bufferSize, out IntPtr pObj);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

        [DllImport("gdi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr DeleteDC(IntPtr hDC);

		// directshow basefilter object
		DShow.IBaseFilter vrFilter;
		// directshow movie window
		DShow.IVMRWindowlessControl9 windowlessCtrl;
		// native video width
		int native_width;
		// native video height
		int native_height;
		// window handle
		IntPtr hWnd = IntPtr.Zero;
		// the mixer control interface
		DShow.IVMRMixerBitmap9 mixerCtrl;

		/// <summary>
		/// Stream count and windowless mode are set here because the VMR-9 accepts them only before
		/// its input pin is connected.
		/// </summary>
		public VMR9VideoRendererImpl()
		{
			vrFilter = new DShow.VideoMixingRenderer9() as DShow.IBaseFilter;

			// we only need one stream for now
			DShow.IVMRFilterConfig9 config = vrFilter as DShow.IVMRFilterConfig9;
			config.SetNumberOfStreams(1);

			// windowless renderering mode
			config.SetRenderingMode(DShow.VMR9Mode.Windowless);

			// Both casts yield null if the filter lacks the interface, which is why later methods
			// test these fields for null.
			windowlessCtrl = vrFilter as DShow.IVMRWindowlessControl9;
			mixerCtrl = vrFilter as DShow.IVMRMixerBitmap9;
		}

        ~VMR9VideoRendererImpl()
        {
                // Undoes the window subclassing if a handle is still stored, so the window stops
                // routing messages to this object.
                if (hWnd != IntPtr.Zero)
                {
                    ReleaseHandle();

                }

        }// ~VMR9VideoRendererImpl()

		/// <summary>
		/// Returns a Graphics on an off-screen bitmap for overlay drawing, or null when no window
		/// is set; the bitmap takes the native size, which is 0 x 0 before AfterConnect or after a
		/// disconnect. Each call must be matched by ReleaseGraphics, since a second call replaces
		/// the stored handles.
		/// </summary>
		public Graphics GetGraphics(){
			if (hWnd != IntPtr.Zero) {
				hDC = GetDC(hWnd);
				hdcBmp = CreateCompatibleDC(hDC);
				hbm = CreateCompatibleBitmap(hDC, native_width, native_height);
				hbmOld = SelectObject(hdcBmp, hbm); 


				bmpInfo = new DShow.VMR9AlphaBitmap();

				Rectangle rSrc = new Rectangle(0, 0, native_width, native_height);
				DShow.DsRect dsrSrc = new DShow.DsRect(rSrc);
                
                // rDest is in normalized units, so 0..1 on both axes spreads the overlay over the
                // whole video output.
                bmpInfo.rDest.left = 0;
				bmpInfo.rDest.right = 1;
				bmpInfo.rDest.top = 0;
				bmpInfo.rDest.bottom = 1;

				// The source rect is the whole bitmap, e.g. (0, 0, 640, 480) for a 640 x 480
				// video.
				bmpInfo.rSrc = dsrSrc;
				// 0.8 blends the overlay at 80 % opacity over the video.
				bmpInfo.fAlpha = 0.8f;
				// White pixels become the colour key; DrawOverlay sets SrcKey so they show the
				// video through.
				bmpInfo.clrSrcKey = Color.White.ToArgb();
				return Graphics.FromHdc(hdcBmp);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Disposes the Graphics first, then restores the old bitmap into the memory DC, because a
		/// bitmap still selected into a DC cannot be deleted. Resetting hdcBmp makes a repeat call
		/// skip the GDI cleanup.
		/// </summary>
		public void ReleaseGraphics(Graphics graphics){
			if (hdcBmp != IntPtr.Zero) {
				graphics.Dispose();
				SelectObject(hdcBmp, hbmOld);
				DeleteObject(hbm);
				DeleteDC(hdcBmp);
				ReleaseDC (hWnd, hDC);
				hdcBmp = IntPtr.Zero;
			}
			graphics = null;
			GC.Collect ();
		}

		public void DrawOverlay(Graphics graphics){
			if (mixerCtrl == null) return;

			// SrcKey turns on the white colour key from GetGraphics, and the hDC flag tells the
			// mixer to read the image from bmpInfo.hdc.
			bmpInfo.dwFlags = DShow.VMR9AlphaBitmapFlags.SrcKey|DShow.VMR9AlphaBitmapFlags.EntireDDS;
			bmpInfo.dwFlags |= DShow.VMR9AlphaBitmapFlags.hDC;

            bmpInfo.hdc = graphics.GetHdc();
            // draw the bitmap using the core
			try
            {
                // The mixer reads the bitmap during this call, so the HDC is handed back straight
                // after; a nonzero HRESULT only gives a short beep.
                int hr = mixerCtrl.SetAlphaBitmap(ref bmpInfo);
                graphics.ReleaseHdc(bmpInfo.hdc);
                if (hr != 0)
                {
                    Console.Beep(1000, 10);
                }
                bmpInfo.hdc = IntPtr.Zero;
            } catch(Exception ex){
			}

		}

		public void ClearOverlay(){
			if (mixerCtrl == null) return;

			// Disable removes the overlay from the mixed output; the other bmpInfo fields stay for
			// the next DrawOverlay.
			bmpInfo.dwFlags = DShow.VMR9AlphaBitmapFlags.Disable;

			try 
                {
                    int hr = mixerCtrl.SetAlphaBitmap(ref bmpInfo);
                    if (hr != 0)
                    {
                        Console.Beep(1000, 10);
                    }
                    bmpInfo.hdc = IntPtr.Zero;
                } catch(Exception ex){
			}

		}

		// set the new position of the video window inside
		// the display
		void SetVideoWindowPos()
		{
			// Without the windowless control or a window there is nothing to place, so the call
			// does nothing.
			if (windowlessCtrl != null && hWnd != IntPtr.Zero)
			{
				Rectangle c_rect = new Rectangle(0, 0, 0, 0);
                // The Win32 RECT fields fill Rectangle as X, Y, Width, Height; since left and top
                // are 0, Width and Height receive the client size.
                GetClientRect(hWnd, ref c_rect);
				// calc how large the movie video has to be
				int width;
				int height;
				IMedia.VideoDisplayMode displayMode = dspMode;

				int viewport_original_x = 0;
				int viewport_original_y = 0;
				
				// Example with 640 x 480 native video: SMALL gives 320 x 240, DOUBLE_SIZE 1280 x
				// 960, QUAD_SIZE 2560 x 1920; SCALE and any other mode take the client size.
				switch (displayMode){
					case IMedia.VideoDisplayMode.SMALL:
						width = this.native_width/2;
						height = this.native_height/2;
						break;
					case IMedia.VideoDisplayMode.ORIGINAL_SIZE:
						width = this.native_width;
						height = this.native_height;
						break;
					case IMedia.VideoDisplayMode.DOUBLE_SIZE:
						width = this.native_width*2;
						height = this.native_height*2;
						break;
					case IMedia.VideoDisplayMode.QUAD_SIZE:
						width = this.native_width*4;
						height = this.native_height*4;
						break;
					case IMedia.VideoDisplayMode.SCALE:
						width = c_rect.Width;
						height = c_rect.Height;
						break;
					default:
						width = c_rect.Width;
						height = c_rect.Height;
						break;
					}

					// In SCALE the scroll position is reset without raising VideoScrollEvent, and
					// the centring term is 0 because width equals client width. Other modes shift
					// the origin by the scroll offset, e.g. scrollPosX 100 puts x at -100 so the
					// video's left 100 pixels fall outside the window.
					if (displayMode == IMedia.VideoDisplayMode.SCALE){
						scrollPosX = 0;
						scrollPosY = 0;
						viewport_original_x = (c_rect.Width - width)/2;
						viewport_original_y = (c_rect.Height - height)/2;
					} else {
						if (this != null){
						// if the original pictures is greater than the size of the visible
						// pannel
							viewport_original_x = (-scrollPosX);
							viewport_original_y = (-scrollPosY);
						}
					}
                


				// set the source and viewport rect
				Rectangle rSrc = new Rectangle(0, 0, native_width, native_height);
				Rectangle rViewport = new System.Drawing.Rectangle(viewport_original_x, viewport_original_y, width, height);

				// tell the VMR control where to draw the movie
                try
                {
                    // A failed positioning call is tried once more, and a second failure is
                    // ignored.
                    windowlessCtrl.SetVideoPosition(new DShow.DsRect(rSrc), new DShow.DsRect(rViewport));
                } catch(Exception ex){
                    try
                    {
                        windowlessCtrl.SetVideoPosition(new DShow.DsRect(rSrc), new DShow.DsRect(rViewport));
                    }
                    catch (Exception ex2)
                    {
                    }
				}
			}
		}

		#region IVideoRendererImpl implementation

		public IntPtr HWnd {
			get {
				return this.hWnd;
			}
			set {
				// Only the old subclassing is undone here; the new handle is subclassed at the
				// next BeforeConnect.
				if (this.hWnd != IntPtr.Zero)	{
					ReleaseHandle();
				}
				this.hWnd = value;
			}
		}

		public DShow.IBaseFilter DsFilter {
			get {
				return this.vrFilter;
			}
		}

		public void UpdateGraphState(GraphAction action){
            de.belderio.VideoLibrary.Common.Logger.Write("VMR9VideoRendererImpl", " Start UpdateGraphState");
			switch(action){
				case GraphAction.AfterDisconnect:
                    de.belderio.VideoLibrary.Common.Logger.Write("AfterDisconnect: hWnd", hWnd.ToString());
					// be sure to disassociate the window handle
					if (hWnd != IntPtr.Zero){
						this.ReleaseHandle();
						this.native_width = this.native_height = 0;
					}

                    // Stops the overlay thread if one is held.
                    if (pong != null)
                    {
                        pong.Terminate();
                    }

					break;
				case GraphAction.BeforeConnect:
                    de.belderio.VideoLibrary.Common.Logger.Write("BeforeConnect: windowlessCtrl", windowlessCtrl.ToString());
					// tell the video window to use our window handle
					if (windowlessCtrl != null && hWnd != IntPtr.Zero){
						// Subclassing routes the window's messages to WndProc, and the clipping
						// window is where the windowless renderer draws.
						this.AssignHandle(this.hWnd);
						windowlessCtrl.SetVideoClippingWindow(hWnd);

						// LetterBox keeps the video's aspect ratio inside the viewport, None
						// stretches it; the FreeScale setter applies the same choice later.
						if (!this.freeScale){
							windowlessCtrl.SetAspectRatioMode(DShow.VMR9AspectRatioMode.LetterBox);
						} else {
							windowlessCtrl.SetAspectRatioMode(DShow.VMR9AspectRatioMode.None);
						}
						
						DShow.IVMRMixerControl9 m = vrFilter as DShow.IVMRMixerControl9;
						DShow.VMR9MixerPrefs mixer_prefs = new DShow.VMR9MixerPrefs();

						
						m.GetMixingPrefs (out mixer_prefs);
						
					} else
						System.Console.Beep(800, 10);
					break;
				case GraphAction.AfterConnect:
                    de.belderio.VideoLibrary.Common.Logger.Write("AfterConnect: windowlessCtrl", windowlessCtrl.ToString());
					// query the editor size
					if (windowlessCtrl != null && hWnd != IntPtr.Zero){
						// COLORREF 0 is black, matching the black that WndProc clears the window
						// to.
						windowlessCtrl.SetBorderColor (0);
						int arWidth;
						int arHeight;
						// The native size fetched here drives SetVideoWindowPos, GetGraphics and
						// the scaled display modes.
						windowlessCtrl.GetNativeVideoSize(out native_width, out native_height, out arWidth, out arHeight);
													
						// position the embedded movie window inside the editor size
						this.SetVideoWindowPos();

						DShow.IPin pin = DShow.DsFindPin.ByDirection(vrFilter, DShow.PinDirection.Input, 0);
						if (pin != null) {
							DShow.AMMediaType pinMediaType = new DShow.AMMediaType();
							pin.ConnectionMediaType(pinMediaType);
							// Only video with a VIDEOINFOHEADER format gets an output rect here;
							// any other format keeps the mixer's default.
							if (pinMediaType.majorType == DShow.MediaType.Video && pinMediaType.formatType == DShow.FormatType.VideoInfo) {
								
								DShow.VideoInfoHeader videoInfoHeader;
								
								videoInfoHeader = (DShow.VideoInfoHeader)Marshal.PtrToStructure(pinMediaType.formatPtr, typeof(DShow.VideoInfoHeader));
								int height = videoInfoHeader.BmiHeader.Height;
								Common.Logger.Write("AfterConnect: Height", height.ToString());

								// need to tell video renderer to mirror vertically for YUY2 and RGB
								if (pinMediaType.subType != DShow.MediaSubType.YUY2) {
									if (pinMediaType.subType == DShow.MediaSubType.ARGB32) {
										DShow.IVMRMixerControl9 mixer = vrFilter as DShow.IVMRMixerControl9;
										
                                        DShow.NormalizedRect rect;
										if (!mirrorVertical){
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (0.0f,0.0f,1.0f,1.0f);
											} else {
												rect = new DShow.NormalizedRect (0.0f,1.0f,1.0f,0.0f);
											}
										} else {
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (1.0f,0.0f,0.0f,1.0f);
											} else {
												rect = new DShow.NormalizedRect (1.0f,1.0f,0.0f,0.0f);
											}
										}
										mixer.SetOutputRect (0, ref rect);
                                    
									}else {
										DShow.IVMRMixerControl9 mixer = vrFilter as DShow.IVMRMixerControl9;
										DShow.NormalizedRect rect;
										if (!mirrorVertical){
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (0.0f,1.0f,1.0f,0.0f);
											} else {
												rect = new DShow.NormalizedRect (0.0f,0.0f,1.0f,1.0f);
											}
										} else {
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (1.0f,1.0f,0.0f,0.0f);
											} else {
												rect = new DShow.NormalizedRect (1.0f,0.0f,0.0f,1.0f);
											}
										}
										mixer.SetOutputRect (0, ref rect);
										
									}
								}else {
									DShow.IVMRMixerControl9 mixer = vrFilter as DShow.IVMRMixerControl9;
									Common.Logger.Write("AfterConnect: Mixer", mixer.ToString());
									DShow.NormalizedRect rect;
										if (!mirrorVertical){
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (0.0f,0.0f,1.0f,1.0f);
											} else {
												rect = new DShow.NormalizedRect (0.0f,1.0f,1.0f,0.0f);
											}
										} else {
											if (!mirrorHorizontal){
												rect = new DShow.NormalizedRect (1.0f,0.0f,0.0f,1.0f);
											} else {
												rect = new DShow.NormalizedRect (1.0f,1.0f,0.0f,0.0f);
											}
										}
										Common.Logger.Write("AfterConnect: Height", "before mixer.SetOutputRect");
										mixer.SetOutputRect (0, ref rect);
										Common.Logger.Write("AfterConnect: Height", "after mixer.SetOutputRect");
									
								}
								


							}
							// Frees the format block that ConnectionMediaType allocated inside
							// pinMediaType.
							DShow.DsUtils.FreeAMMediaType(pinMediaType);
                        pong = null;
						}
					}else 
						Console.Beep(800, 10);
					break;
			default:
				break;
			}
            de.belderio.VideoLibrary.Common.Logger.Write("VMR9VideoRendererImpl", " End UpdateGraphState");
		}

        /// <summary>
        /// Overlay thread stopped on AfterDisconnect and cleared at the end of AfterConnect.
        /// </summary>
        OverlayThread pong = null;

		/// <summary>
		/// Override the NativeWindow's WndProc and forward any 
		/// WM_PAINT messages to Direct Show's IVMRWindowlessControl interface
		/// </summary>
		/// <param name="m">A Windows Message</param>
		protected override void WndProc(ref  System.Windows.Forms.Message m) {

			switch(m.Msg)
			{
				// Move and resize change the client rect, so the window is cleared to black and
				// the viewport recomputed from the new size.
				case Win32.WindowMessage.WM_MOVE:
				case Win32.WindowMessage.WM_SIZE:
					if (windowlessCtrl != null)
					{
						IntPtr hdc = IntPtr.Zero;

						try
						{
							hdc = GetDC(hWnd);

							using (Graphics g = Graphics.FromHdc(hdc))
							{
								g.Clear (Color.Black);
							}

							SetVideoWindowPos();
							ReleaseDC(hWnd, hdc);
						}
						catch(Exception ex)
						{
							throw ex;
						}
					}
					base.WndProc(ref m);
					break;

				// Clearing to black first fills the letterbox bars and any uncovered area, then
				// RepaintVideo draws the current frame onto the same DC.
				case Win32.WindowMessage.WM_PAINT:
					if (windowlessCtrl != null){
					IntPtr hdc = IntPtr.Zero;

						try
						{
							hdc = GetDC(hWnd);

							using (Graphics g = Graphics.FromHdc(hdc))
							{
								g.Clear(Color.Black);
							}

							windowlessCtrl.RepaintVideo(hWnd, hdc);
							ReleaseDC (hWnd, hdc);

						}
						catch (Exception ex)
						{
						}
					}
					base.WndProc(ref m);
					break;

				// Every message also reaches the base procedure, so the window's default handling
				// still runs.
				default:
					base.WndProc(ref m);
					break;
			}
		}
		#endregion

		#region IVideoDisplayMode Members

		/// <summary>
		/// SCALE by default, so the video fills the client area until another mode is chosen.
		/// </summary>
		IMedia.VideoDisplayMode dspMode = IMedia.VideoDisplayMode.SCALE;
		public IMedia.VideoDisplayMode DisplayMode{
			get {
				return dspMode;
			}
			set {
				// The new mode applies at once by repositioning the video before listeners are
				// told.
				dspMode = value;
				this.SetVideoWindowPos();
				OnDisplayModeEvent(new IMedia.VideoDisplayModeEventArgs(dspMode));
			}
		}

		IMedia.DisplayModeEventHandler s;
		public event IMedia.DisplayModeEventHandler DisplayModeEvent{
			add{
				s += value;
			}
			remove{
				s -= value;
			}
		}

		protected void OnDisplayModeEvent(IMedia.VideoDisplayModeEventArgs e){
			if (s != null){
				s(this, e);
			}
		}

		#endregion

		#region IVideoScaleMode Members
		
		/// <summary>
		/// freeScale is read at BeforeConnect and in its setter; the mirror flags are read only in
		/// AfterConnect, so changing them takes effect on the next connect.
		/// </summary>
		bool freeScale;
		bool mirrorVertical;
		bool mirrorHorizontal;
		

		public bool MirrorHorizontal{
			get {
				return mirrorHorizontal;
			}
			set {
				mirrorHorizontal = value;
			}
		}

		public bool MirrorVertical{
			get {
				return mirrorVertical;
			}
			set {
				mirrorVertical = value;
			}
		}

		public bool FreeScale{
			get {
				return freeScale;
			}
			set {
				freeScale = value;
				if (windowlessCtrl != null) {
					if (!freeScale){
						windowlessCtrl.SetAspectRatioMode(DShow.VMR9AspectRatioMode.LetterBox);
					} else {
						windowlessCtrl.SetAspectRatioMode(DShow.VMR9AspectRatioMode.None);
					}
				}
			}
		}

		#endregion

		#region IScrollable Members

		IMedia.VideoScrollEventHandler t;
		public event IMedia.VideoScrollEventHandler VideoScrollEvent{
			add {
				t += value;
			}
			remove{
				t -= value;
			}
		}

		public int NativeWidth{
			get {
				return this.native_width;
			}
		}

		public int NativeHeight{
			get {
				return this.native_height;
			}
		}

		/// <summary>
		/// Scroll offsets in pixels of the scaled video; they matter only in modes other than
		/// SCALE.
		/// </summary>
		int scrollPosX;
		public int ScrollPosX {
			get {
				return scrollPosX;
			}
			set {
				// The viewport moves at once, and the event carries both offsets, not only the
				// changed one.
				this.scrollPosX = value;
				this.SetVideoWindowPos();

				OnScrollEvent(new IMedia.VideoScrollEventArgs(this.scrollPosX, this.scrollPosY));
			}
		}

		int scrollPosY;
		public int ScrollPosY {
			get {
				return this.scrollPosY;
			}
			set {
				this.scrollPosY = value;
				this.SetVideoWindowPos();

				OnScrollEvent(new IMedia.VideoScrollEventArgs(this.scrollPosX, this.scrollPosY));
			}
		}

		/// <summary>
		/// Sends the offsets to subscribers of VideoScrollEvent, if there are any.
		/// </summary>
		protected void OnScrollEvent(IMedia.VideoScrollEventArgs e){
			if (t != null){
				t(this, e);
			}
		}
		#endregion
	}// class VMR9VideoRendererImpl
}// namespace de.belderio.VideoLibrary.Preview
