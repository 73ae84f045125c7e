/*
 * Exposes the VMR-9 renderer as a graph filter: the constructor hands a new VMR9VideoRendererImpl
 * to the BaseFilter base, and each property forwards to it through FilterImpl cast to the matching
 * interface. Display-mode changes of the implementation are raised again to this object's own
 * subscribers. Changing the window handle while a graph director exists stops, disconnects and
 * reconnects the graph, since the implementation attaches to its window in BeforeConnect.
 */
using System;

using DShow = DirectShowLib;
using System.Threading;
using de.belderio.VideoLibrary.Preview;
using System.IO.Ports;
using de.belderio.VideoLibrary.Controls;


namespace de.belderio.VideoLibrary.Preview {
    using IMedia = global::de.belderio.IMedia.Renderer;
    public class VideoRenderer : BaseFilter, IMedia.IVideoWnd, IMedia.IVideoDisplayMode, IPreviewControl, IVideoScaleMode {
        public IntPtr HWnd
        {
            get
            {
                return ((IMedia.IVideoWnd)FilterImpl).HWnd;
            }
            set
            {
                // The handle is not swapped under a running graph: the graph is stopped,
                // downstream pins are disconnected through Parent, there is a 200 ms wait, the
                // handle is set, then the graph is connected and run again. An exception while
                // reconnecting reaches the caller, and Run is then not reached.
                if (GraphDirector != null) // hwnd already was set
                {
                    GraphDirector.Stop();
                    if (Parent != null)
                    {
                        // all subsequent outpins must disconnect as well
                        Parent.Disconnect(null); // not very thread safe - should be done while core does not act on these pins
                    }
                    Thread.Sleep(200);
                    ((IMedia.IVideoWnd)FilterImpl).HWnd = value;
                    try
                    {
                        // rerender again to be certain!
                        GraphDirector.FilterGraph.Connect();
                        GraphDirector.Run();
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                else
                {
                    ((IMedia.IVideoWnd)FilterImpl).HWnd = value;
                }

            }
        }

        public IMedia.VideoDisplayMode DisplayMode {
            get {
                return ((IMedia.IVideoDisplayMode)FilterImpl).DisplayMode;
            }
            set {
                ((IMedia.IVideoDisplayMode)FilterImpl).DisplayMode = value;
            }
        }

        IMedia.DisplayModeEventHandler DisplayModeEvent_;
        public event IMedia.DisplayModeEventHandler DisplayModeEvent {
            add {
                DisplayModeEvent_ += value;
            }
            remove {
                DisplayModeEvent_ -= value;
            }
        }

        public VideoRenderer(VideoRendererMode mode)
            : base(new VMR9VideoRendererImpl()) {
            ((IMedia.IVideoDisplayMode)FilterImpl).DisplayModeEvent += new IMedia.DisplayModeEventHandler(VideoRenderer_DisplayModeEvent);
        }// VideoRenderer()

        /// <summary>
        /// Forwards with the implementation as sender, not this wrapper.
        /// </summary>
        void VideoRenderer_DisplayModeEvent(object sender, IMedia.VideoDisplayModeEventArgs args) {
            if (DisplayModeEvent_ != null) {
                DisplayModeEvent_(sender, args);
            }
        }

        /// <summary>
        /// A renderer without a window handle is never ready, whatever the base check reports.
        /// </summary>
        public override bool Ready2Render() {
            bool ret = base.Ready2Render();
            ret &= ((IMedia.IVideoWnd)FilterImpl).HWnd != IntPtr.Zero;
            return ret;
        }

        #region IPreviewControl Members

        /// <summary>
        /// Mirror settings pass straight through; the implementation applies them only at its next
        /// AfterConnect.
        /// </summary>
        public bool MirrorHorizontal {
            get {
                return ((IPreviewControl)FilterImpl).MirrorHorizontal;
            }
            set {
                ((IPreviewControl)FilterImpl).MirrorHorizontal = value;
            }
        }

        public bool MirrorVertical {
            get {
                return ((IPreviewControl)FilterImpl).MirrorVertical;
            }
            set {
                ((IPreviewControl)FilterImpl).MirrorVertical = value;
            }
        }



        #endregion
        #region IVideoScale Members

        public bool FreeScale {
            get {
                return ((IVideoScaleMode)FilterImpl).FreeScale;
            }
            set {
                ((IVideoScaleMode)FilterImpl).FreeScale = value;
            }
        }

        #endregion
    }// class VideoRenderer

}// namespace de.belderio.VideoLibrary.Preview
