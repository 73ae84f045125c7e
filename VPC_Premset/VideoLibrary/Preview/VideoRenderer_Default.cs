/*
 * Connects a DirectShow video renderer to a host window and keeps the video window placed inside
 * it. The constructor picks the filter and takes the IVideoWindow and IBasicVideo interfaces from
 * the graph builder. UpdateGraphState hooks the host window before connection. After connection it
 * reads the native video size and reparents the video window into the host. From then on, WM_SIZE
 * and WM_MOVE on the host and any DisplayMode change recompute the video rectangle through
 * SetVideoWindowPos.
 */
using System;
using System.Linq;
using DirectShowLib;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Preview
{
    internal class DefaultVideoRendererImpl : System.Windows.Forms.NativeWindow, IPreviewControl, IFilterImp, IMedia.Renderer.IVideoWnd, IMedia.Renderer.IVideoDisplayMode
    {
        #region Virtual Window API Declarations
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "GetClientRect", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetClientRect(IntPtr hwnd, [System.Runtime.InteropServices.In()]
        [System.Runtime.InteropServices.Out()]
        ref System.Drawing.Rectangle rect);
        #endregion

        private const int WM_MOVE = 3;
        private const int WM_SIZE = 5;

        private IntPtr hWnd = IntPtr.Zero;
        /// <summary>
        /// Replacing the handle first stops listening to the old window; the new one is hooked only
        /// at the next BeforeConnect.
        /// </summary>
        public IntPtr HWnd { get { return hWnd; } set { if (hWnd != IntPtr.Zero) { ReleaseHandle(); } hWnd = value; } }


        private IBaseFilter vrFilter;
        private IVideoWindow vw;
        private IBasicVideo bv;

        public DefaultVideoRendererImpl(IGraphBuilder builder, VideoRendererMode rmode)
        {
            // VideoMixing selects the VMR-9 filter; every other mode uses the default video
            // renderer.
            if (rmode == VideoRendererMode.VideoMixing)
            {
                vrFilter = new VideoMixingRenderer9() as IBaseFilter;
            }
            else
            {
                vrFilter = new VideoRendererDefault() as IBaseFilter;
            }
            // Cast on the graph builder, not on the filter. A field is null when the builder lacks
            // that interface, and the connect steps then skip the video window setup.
            vw = builder as IVideoWindow;
            bv = builder as IBasicVideo;
        }


        #region IFilterImp Members
        public IBaseFilter DsFilter { get { return vrFilter; } }
        #endregion



        #region IPreviewControl Members
        /// <summary>
        /// Stops hooking the host window if a handle is still set when the object is finalized.
        /// </summary>
        ~DefaultVideoRendererImpl()
        {
            if (hWnd != IntPtr.Zero)
            {
                this.ReleaseHandle();
            }
        }

        private int native_width = 0;
        private int native_height = 0;
        /// <summary>Siehe IPreviewControl.UpdateGraphState</summary>
        public void UpdateGraphState(GraphAction action)
        {
            Logger.Write(@"DefaultVideoRendererImpl", @" Start UpdateGraphState");
            switch (action)
            {
                case GraphAction.AfterDisconnect:
                    if (hWnd != IntPtr.Zero)
                    {
                        this.ReleaseHandle();
                    }
                    break;
                case GraphAction.BeforeConnect:
                    if (hWnd != IntPtr.Zero)
                    {
                        // Hooks the host window so WndProc sees its size and move messages, and
                        // detaches the video window from any owner before the graph reconnects.
                        this.AssignHandle(hWnd);
                        if (vw != null)
                        {
                            vw.put_Owner(IntPtr.Zero);
                        }
                    }
                    break;
                case GraphAction.AfterConnect:
                    if (hWnd != IntPtr.Zero && vw != null && bv != null)
                    {
                        // The native size must be read before SetVideoWindowPos, because every
                        // mode except the default uses it.
                        bv.GetVideoSize(ref native_width, ref native_height);
                        vw.put_Owner(hWnd);
                        // As a clipped child of the host, the video window moves with it and is
                        // positioned in host client coordinates; the message drain forwards its
                        // mouse and keyboard input to the host.
                        vw.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren);
                        vw.put_MessageDrain(hWnd);
                        vw.SetWindowForeground(OABool.True);
                        SetVideoWindowPos();
                        vw.put_Visible(OABool.True);

                    }
                    break;
                default: break;
            }
            Logger.Write(@"DefaultVideoRendererImpl", @" End UpdateGraphState");
        }

        /// <summary>
        /// BestFit until DisplayMode is set; each set repositions the video at once and then raises
        /// DisplayModeEvent with the new mode.
        /// </summary>
        private IMedia.Renderer.VideoDisplayMode dspMode = IMedia.Renderer.VideoDisplayMode.BestFit;
        /// <summary>Siehe IPreviewControl.DisplayMode</summary>
        public IMedia.Renderer.VideoDisplayMode DisplayMode { get { return dspMode; } set { dspMode = value; SetVideoWindowPos(); OnDisplayModeEvent(new IMedia.Renderer.VideoDisplayModeEventArgs(dspMode)); } }

        /// <summary>Siehe IPreviewControl.DisplayModeEvent</summary>
        public event IMedia.Renderer.DisplayModeEventHandler DisplayModeEvent;
        protected void OnDisplayModeEvent(IMedia.Renderer.VideoDisplayModeEventArgs e) { if (DisplayModeEvent != null) { DisplayModeEvent(this, e); } }
        /// <summary>Siehe IPreviewControl.MirrorHorizontal</summary>
        public bool MirrorHorizontal { get { return false; } set { } }
        /// <summary>Siehe IPreviewControl.MirrorVertical</summary>
        public bool MirrorVertical { get { return false; } set { } }



        #endregion

        private void SetVideoWindowPos()
        {
            if (this.hWnd != IntPtr.Zero && vw != null)
            {
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
                // Size of the host's client area, the box the video is fitted and centred in; its
                // left and top are 0.
                GetClientRect(hWnd, ref rect);

				int width=rect.Width;
				int height=rect.Height;

                switch (dspMode)
                {

                    case IMedia.Renderer.VideoDisplayMode.OneToOne:

                        // OneToOne uses half the native size; OneToOneAndIdependence uses the
                        // native size itself.
                        width = native_width / 2;
                        height = native_height / 2;
                        break;
                    case IMedia.Renderer.VideoDisplayMode.OneToOneAndIdependence:
                        width = native_width;
                        height = native_height;
                        break;
                    case IMedia.Renderer.VideoDisplayMode.TwoToOne:
                        width = native_width*2;
                        height = native_height*2;
                        break;
                    case IMedia.Renderer.VideoDisplayMode.FourToOne:
                        width = native_width * 4;
                        height = native_height * 4;
                        break;
                    // Scales to the largest size with the video's aspect ratio that fits the
                    // client area. For example, client 800x600 and video 720x576 give ar1 1.111
                    // and ar2 1.042, so the else branch sets width 800*0.9375 = 750 and height
                    // 600, and left becomes 25.
                    case IMedia.Renderer.VideoDisplayMode.BestFit:

                        float ar1 = (float)rect.Width / (float)native_width;
                        float ar2 = (float)rect.Height / (float)native_height;

                        if (ar1 < ar2)
                        {
						    width=rect.Width;
						    height=(int)((float)rect.Height*ar1/ar2);
                        }
                        else
                        {
						    width=(int)((float)rect.Width*ar2/ar1);
						    height=rect.Height;
					    }
					
                        break;
                    // Unknown modes keep the full client size, so left and top come out as 0.
                    default:
                        break;

                }
				// Centres the video. A video larger than the client gets negative offsets:
				// TwoToOne of 720x576 in 800x600 gives width 1440 and left -320.
				int left=(rect.Width-width)/2;
				int top=(rect.Height-height)/2;

				vw.SetWindowPosition(left,top,width,height);

			}
		}

	    /// <summary>"Imports the GetDC function from user32.dll"</summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr GetDC(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("User32.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr ReleaseDC(IntPtr handle, IntPtr hDC);




        [System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int Length);


        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_SIZE: //Fenstergröße ändern   5
                case WM_MOVE:  //verschieben 3
                    // Errors while repositioning are ignored so the message still reaches the base
                    // window procedure.
                    try
                    {
                        this.SetVideoWindowPos();
                    }
                    catch (Exception)
                    { }
                    break;
            }
            // Passes every message, handled or not, on to the host window's original procedure.
            base.WndProc(ref m);
        }
    }
}
