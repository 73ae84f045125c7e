/*
 * Lists a capture pin's video formats and changes its format through IAMStreamConfig. On
 * construction, the pin's capabilities are read into a list of VideoFormat entries, which
 * GetVideoFormatList filters by size, codec and frame time. GetFormat reports the current format.
 * SetFormat stops and disconnects the graph, applies a chosen entry, raises VideoFormatEvent, then
 * reconnects and runs the graph.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Diagnostics;

using System.Drawing;
using System.Drawing.Imaging;

using DirectShowLib;


namespace de.belderio.VideoLibrary
{
    public class VideoPin:BasePin,IVideoConfig
    {

        /// <summary>
        /// Filled in the constructor by RefreshMediaTypes. Entries keep the AMMediaType from
        /// GetStreamCaps, and several entries share one when a capability lists several frame
        /// rates.
        /// </summary>
        private List<VideoFormat> formatlist = new List<VideoFormat>();

        public VideoPin(IFilter parent, DirectShowLib.IPin pin)
            : base(parent, pin)
        {
            // A null pin leaves the format list empty.
            if (pin != null)
            {
                RefreshMediaTypes();
            }
        }

        private void RefreshMediaTypes()
        {
            formatlist.Clear();

            int count1, count2, i;

            // Get the IAMStreamConfig from the DSPin
            IAMStreamConfig streamConfig = this.DsPin as IAMStreamConfig;
            // The first out value is the number of capabilities and the second is the size of each
            // caps structure. That size sets the single buffer reused for every GetStreamCaps
            // call.
            streamConfig.GetNumberOfCapabilities(out count2, out count1);

            IntPtr caps = Marshal.AllocCoTaskMem(count1);

            AMMediaType mt = new AMMediaType();
            VideoInfoHeader vih;
            for (i = 0; i < count2; i++)
            {

                // Set the config to the requested format
                streamConfig.GetStreamCaps(i, out mt, caps);

                if (mt.majorType == MediaType.Video)
                {

                    if (mt.formatType == FormatType.VideoInfo)
                    {

                        // Process VIDEOINFOS (uncompressed data)
                        vih = (VideoInfoHeader)Marshal.PtrToStructure(mt.formatPtr, typeof(VideoInfoHeader));
                        PinInfo pInfo = new PinInfo();
                        this.DsPin.QueryPinInfo(out pInfo);

                        IAMVideoControl videoControl = pInfo.filter as IAMVideoControl;
                        // When the filter exposes IAMVideoControl, one entry is added per
                        // supported frame rate of this capability. The list holds 64-bit frame
                        // durations read at 8-byte steps, e.g. 333333 in 100 ns units for 30 fps.
                        // Otherwise the header's AvgTimePerFrame gives a single entry.
                        if (videoControl != null)
                        {
                            IntPtr list;
                            int listSize=0;
                           
                            videoControl.GetFrameRateList(this.DsPin, i, new Size(vih.BmiHeader.Width, vih.BmiHeader.Height), out listSize, out list);

                            for (int frameRateCount = 0; frameRateCount < listSize; frameRateCount++)
                            {
                                Int64 framerate = Marshal.ReadInt64(list, (frameRateCount*8));

                                formatlist.Add(new VideoFormat(new System.Drawing.Size(vih.BmiHeader.Width, vih.BmiHeader.Height),
                                VideoFormat.ColorCodec(mt.subType), framerate, mt));
                            
                            }
                            Marshal.FreeCoTaskMem(list);
                        }
                        else
                        {
                            formatlist.Add(new VideoFormat(new System.Drawing.Size(vih.BmiHeader.Width, vih.BmiHeader.Height),
                                VideoFormat.ColorCodec(mt.subType), vih.AvgTimePerFrame, mt));
                        }
                    }

                    // MPEG-2 capabilities contribute one entry, built from the video header inside
                    // the MPEG format block.
                    if (mt.formatType == FormatType.Mpeg2Video)
                    {

                        MpegVideoInfo mvInfo = (MpegVideoInfo)Marshal.PtrToStructure(mt.formatPtr, typeof(MpegVideoInfo));

                        formatlist.Add(new VideoFormat(new System.Drawing.Size(mvInfo.hdr.BmiHeader.Width, mvInfo.hdr.BmiHeader.Height),
                        VideoFormat.ColorCodec(mt.subType), mvInfo.hdr.AvgTimePerFrame, mt));
                    }

                }
            }

            Marshal.FreeCoTaskMem(caps);

        }

        protected void OnVideoFormatEvent(VideoFormatEventArgs e)
        {

            if (VideoFormatEvent != null)
            {
                VideoFormatEvent(this, e);
            }

        }

        public event VideoFormatEventHandler VideoFormatEvent;

        /// <summary>
        /// Returns a placeholder (size 0x0, codec "*", frame time 0) when the pin has no
        /// IAMStreamConfig or its current type is not VideoInfo video. The finally block frees the
        /// media type unless it was handed out inside vf, in which case the returned VideoFormat
        /// keeps it.
        /// </summary>
        public void GetFormat(out VideoFormat vf)
        {
            VideoFormat v = new VideoFormat(new System.Drawing.Size(0, 0), "*", 0, null);
            vf = v;

            IAMStreamConfig streamConfig = this.DsPin as IAMStreamConfig;

            AMMediaType mtype = null;

            if (streamConfig != null)
            {
                streamConfig.GetFormat(out mtype);

                try
                {
                    if (mtype.majorType == MediaType.Video && mtype.formatType == FormatType.VideoInfo)
                    {

                        VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(mtype.formatPtr, typeof(VideoInfoHeader));
                        vf = new VideoFormat(new System.Drawing.Size(vih.BmiHeader.Width, vih.BmiHeader.Height),
                                                        VideoFormat.ColorCodec(mtype.subType), vih.AvgTimePerFrame, mtype);

                    }
                }
                finally
                {
                    if (vf.mt != mtype) DsUtils.FreeAMMediaType(mtype);
                    mtype = null;
                }
            }
        }

        /// <summary>
        /// The graph is stopped and the filter disconnected before IAMStreamConfig.SetFormat, then
        /// reconnected and run again. The chosen timeperframe is written into vf.mt's format block
        /// in place, so entries sharing that media type see the new value, and vf.mt must hold a
        /// VideoInfoHeader. Without IAMStreamConfig the format is unchanged, but the graph is still
        /// reconnected and run.
        /// </summary>
        public void SetFormat(VideoFormat vf)
        {
            this.Filter.GraphDirector.Stop();
            if (this.Filter.Parent != null)
            {
                this.Filter.Parent.Disconnect(this.Filter);
            }

            IAMStreamConfig streamConfig = this.DsPin as IAMStreamConfig;

            if (streamConfig != null)
            {

                VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(vf.mt.formatPtr, typeof(VideoInfoHeader));
                vih.AvgTimePerFrame = vf.timeperframe;
                Marshal.StructureToPtr(vih, vf.mt.formatPtr, true);

                streamConfig.SetFormat(vf.mt);

                OnVideoFormatEvent(new VideoFormatEventArgs(vf));

            }

            this.Filter.GraphDirector.FilterGraph.Connect();
            this.Filter.GraphDirector.Run();
        }

        

        /// <summary>
        /// Applies three filters in turn; each is skipped when its argument is Size.Empty, an empty
        /// string or 0. A skipped stage passes the previous list on unchanged, so with all three
        /// skipped the caller receives the internal list itself. Example: (640x480, "", 0) returns
        /// every 640x480 entry of any codec and frame time.
        /// </summary>
        public List<VideoFormat> GetVideoFormatList(Size videoSize, string codec, long framerate)
        {
            List<VideoFormat> formatList1 = new List<VideoFormat>();

            if (videoSize != Size.Empty)
            {
                foreach (VideoFormat video in formatlist)
                {
                    if (video.size == videoSize)
                        formatList1.Add(video);
                }
            }
            else
                formatList1 = formatlist;

            List<VideoFormat> formatList2 = new List<VideoFormat>();

            if (codec != string.Empty)
            {
                foreach (VideoFormat video in formatList1)
                {
                    if (video.codec == codec)
                        formatList2.Add(video);
                }
            }
            else
                formatList2 = formatList1;

            List<VideoFormat> formatList3 = new List<VideoFormat>();

            if (framerate != 0)
            {
                foreach (VideoFormat video in formatList2)
                {
                    if (video.timeperframe == framerate)
                        formatList3.Add(video);
                }

            }
            else
                formatList3 = formatList2;

            return formatList3;
        }



    }

}
