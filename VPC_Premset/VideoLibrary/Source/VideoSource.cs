/*
 * Groups a video capture filter into a composite source with capture, preview and still output
 * pins and no input pins. AcceptFilter and HookRemoveFilter decide which child filters the
 * composite keeps: an IVideoSource becomes the capture filter, and the smart tee is accepted
 * without being stored or cleared. Readiness needs the capture filter, the base check and a
 * capture pin. SmartVideoPin wraps one pin and forwards format configuration to a video pin added
 * to it later.
 */
using System.Collections.Generic;

using DShow = DirectShowLib;
using de.belderio.VideoLibrary.Preview;
using System.Windows.Forms;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Source {
    using IMedia = global::de.belderio.IMedia.Renderer;
    public class VideoSource : BaseFilterComposite, IVideoSource {
        BaseFilter smartTee;
        IFilter videoCaptureFilter;
        #region IVideoSource Members
        IBasePin capturePin;
        IBasePin previewPin;
        IBasePin stillPin;
        
        public VideoSource() {
        }

		/// <summary>
		/// A new list on every read, always with three entries in the order capture, preview,
		/// still; an entry is null when that pin is not set.
		/// </summary>
		public override System.Collections.Generic.List<IBasePin> OutputPins {
			get {
                System.Collections.Generic.List<IBasePin> outputPins = new System.Collections.Generic.List<IBasePin>();
                outputPins.Add(capturePin);
                outputPins.Add(previewPin);
                outputPins.Add(stillPin);
				return outputPins;
			}
		}

        public override System.Collections.Generic.List<IBasePin> InputPins {
			get {
                System.Collections.Generic.List<IBasePin> inputPins = new List<IBasePin>();
                return inputPins;
			}
		}

		/// <summary>
		/// Short-circuit order: the base check runs only once a capture filter is present.
		/// </summary>
		public override bool Ready2Render() {
            return (videoCaptureFilter != null) && base.Ready2Render() && (capturePin != null);
		}

        /// <summary>
        /// A later IVideoSource replaces the stored capture filter; any other filter but the smart
        /// tee is refused.
        /// </summary>
        public override bool AcceptFilter(IFilter filter) {
            if (filter is IVideoSource){
                videoCaptureFilter = filter;
                return true;
            } else if (filter == smartTee){
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Removing the capture filter clears its reference, so Ready2Render turns false; true
        /// marks the filter as one this composite handles.
        /// </summary>
        public override bool HookRemoveFilter(IFilter filter) {
            if (filter == smartTee){
                return true;
            } else if (filter == videoCaptureFilter){
                videoCaptureFilter = null;
                return true;
            } else {
                return false;
            }
        }

        public override bool HookConnect(IBasePin outPin) {
            return base.HookConnect(outPin);
        }

        public IBasePin CapturePin {
            get {
                return capturePin;
            }
        }

        public IBasePin PreviewPin {
            get {
                return previewPin;
            }
        }

        public IBasePin StillPin {
            get {
                return stillPin;
            }
        }
        class SmartVideoPin : BasePin, IVideoConfig {
            IVideoConfig videoPin;

            /// <summary>
            /// Built on the DirectShow pin of stPin, so graph connections use that pin while format
            /// calls go to the video pin.
            /// </summary>
            public SmartVideoPin(IFilter parent, IBasePin stPin)
                : base(parent, stPin.DsPin) {

            }

            /// <summary>
            /// Pins without IVideoConfig are ignored. After subscribing, the handler runs once with
            /// null arguments so listeners refresh against the new pin.
            /// </summary>
            public void AddVideoPin(IBasePin pin) {
                if (pin is IVideoConfig) {
                    videoPin = pin as IVideoConfig;
                    videoPin.VideoFormatEvent += new VideoFormatEventHandler(pinVideoFormatEvent);
                    pinVideoFormatEvent(this, null);
                }
            }

            void pinVideoFormatEvent(object sender, VideoFormatEventArgs args) {
                if (VideoFormatEvent != null) {
                    VideoFormatEvent(sender, args);
                }
            }

            #region IVideoConfig Members

            public event VideoFormatEventHandler VideoFormatEvent;

            public void SetFormat(VideoFormat vf) {
                if (videoPin != null) {
                    videoPin.SetFormat(vf);
                }
            }

            /// <summary>
            /// vf stays null while no video pin is added; GetVideoFormatList likewise returns null
            /// then.
            /// </summary>
            public void GetFormat(out VideoFormat vf) {
                vf = null;
                if (videoPin != null) {
                    videoPin.GetFormat(out vf);
                }
            }

            public System.Collections.Generic.List<VideoFormat> GetVideoFormatList(System.Drawing.Size videoSize, string codec, long framerate) {
                if (videoPin != null) {
                    return videoPin.GetVideoFormatList(videoSize, codec, framerate);
                }
                return null;
            }

            #endregion
        }// class SmartVideoPin
        #endregion
    }// class VideoSource
}// namespace de.belderio.VideoLibrary.Source
