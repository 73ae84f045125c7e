using System;
using System.Collections.Generic;
using DirectShowLib;
using System.Drawing;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VideoLibrary.Acquire
{
    /// <summary>
    /// This class is internal and should only be used by the <see cref="AcquireComponent"/>
    /// </summary>
    public class VideoSampleGrabber : BaseFilter,ITrigger
    {
        /// <summary>
        /// Set on AfterConnect only when the source pin implements IVideoConfig. While null, Push
        /// and ContinuousMode reach only the impl.
        /// </summary>
        private IBasePin sourcePin;
        public event AcquireEventHandler AcquireEvent;
        /// <summary>
        /// Matches the RGB32 fallback in SetMediaType and changes only there.
        /// </summary>
        string colorcodec = "RGB32";

        public VideoSampleGrabber()
            : base(new SampleGrabberImpl())
        {
            //wir wollen von der Impl informiert werden, dass ein neues Bild da ist
            (FilterImpl as SampleGrabberImpl).AcquireEvent += new AcquireEventHandler(VideoSampleGrabber_AcquireEvent);
        }

        /// <summary>
        /// Passes the impl's sender through unchanged, so handlers see the SampleGrabberImpl as
        /// sender, not this object.
        /// </summary>
        void VideoSampleGrabber_AcquireEvent(object sender, AcquireEventArgs args)
        {
            Logger.Write("VideoSampleGrabber", "VideoSampleGrabber_AcquireEvent");

            //jetzt haben wir alles fertig, um das Event an den Benutzer zu reichen
           
            if (AcquireEvent != null)
                AcquireEvent(sender, args);
        }

        //ACHTUNG: Infos über Size des Fotos muß direkt aufs VideoSampleGrabber zugreifen, da bei Snapshotmodus die Infos nicht in der Impl zur Verfügung stehen, sondern die Width und Height des erzeugten Snapshots)
        public int Height { get { return (FilterImpl as SampleGrabberImpl).Height; } }
        public int Width { get { return (FilterImpl as SampleGrabberImpl).Width; } }

        public int Shift12Bit { get { return (FilterImpl as SampleGrabberImpl).Shift12Bit; } set { (FilterImpl as SampleGrabberImpl).Shift12Bit = value; } }
        public bool SdiRawDataType { get { return (FilterImpl as SampleGrabberImpl).SdiRawDataType; } set { (FilterImpl as SampleGrabberImpl).SdiRawDataType = value; } }
 
        public string ColorCodec { get { return colorcodec; } }

        /// <summary>
        /// Distinct trimmed codec names in order of first appearance, so index 0 is the first
        /// format's codec.
        /// </summary>
        List<string> Codec(List<VideoFormat> list)
        {
            List<string> clist = new List<string>();
            foreach (VideoFormat frmt in list)
            {
                if (!clist.Contains(frmt.codec.Trim()))
                    clist.Add(frmt.codec.Trim());
            }
            return clist;
        }

        /// <summary>
        /// Unknown names fall back to RGB32, and RGB888 and BGR888 both map to RGB24. The field
        /// keeps the name as given.
        /// </summary>
        private void SetMediaType(string colorcodec)
        {
            this.colorcodec = colorcodec;
            if (colorcodec == "Y10")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y10);
            else if (colorcodec == "Y12")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y12);
            else if (colorcodec == "Y14")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y14);
            else if (colorcodec == "Y16")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y16);
            else if (colorcodec == "Y8")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y8);
            else if (colorcodec == "YUY2")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.YUY2);
            else if (colorcodec == "RGB24")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.RGB24);
            else if (colorcodec == "YUYS")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.YUYS);
            else if (colorcodec == "Y12S")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y12S);
            else if (colorcodec == "Y14S")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y14S);
            else if (colorcodec == "Y16S")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y16S);
            else if (colorcodec == "RGB888")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.RGB24);
            else if (colorcodec == "BGR888")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.RGB24);
            else if (colorcodec == "Y12P")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.Y12P);
            else if (colorcodec == "UYVY")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.UYVY);
            else if (colorcodec == "HDYC")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.HDYC);
            else if (colorcodec == "v210")
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.v210);
            else
                (FilterImpl as SampleGrabberImpl).SetInputMediaType(MediaSubType.RGB32);
        }

        public override void UpdateGraphState(GraphAction action)
        {
            Logger.Write("VideoSampleGrabber", " Start UpdateGraphState");
            base.UpdateGraphState(action);

            // The media type has to be set before the connection is negotiated. Without
            // IVideoConfig or without formats, the previous type stays.
            if (action == GraphAction.BeforeConnect)
            {
                Logger.Write("VideoSampleGrabber", " UpdateGraphState: BeforeConnect");

                //the source is not in context yet, since SampleGrabber is now connected to a source, we can obtain it with the InputPins collection
                IBasePin sourcePin = this.InputPins[0].ConnectedPin;
                if (sourcePin != null)
                {
                    IVideoConfig config = sourcePin as IVideoConfig;
                    if (config != null)
                    {
                        // Codec names are compared with string equality, so their case must match
                        // exactly.
                        List<string> codeclist = Codec(config.GetVideoFormatList(Size.Empty, "", 0));

                        if (codeclist.Count > 0)
                        {
                            //bei Eliops gibts in der zweiten Konfiguration UYVY, HDYC und v210 - hier wird das aktuell eingestellte Format verwendet
                            if (codeclist.Contains("UYVY") && codeclist.Contains("HDYC") && codeclist.Contains("v210"))
                            {
                                //jetzt 3 formate in der liste
                                VideoFormat curFormat = null;
                                config.GetFormat(out curFormat);
                                if (curFormat != null)
                                    SetMediaType(curFormat.codec);
                                else
                                    SetMediaType(codeclist[0]);
                            }
                            else
                                SetMediaType(codeclist[0]);
                        }
                    }
                }
            }
            if (action == GraphAction.AfterConnect)
            {
                Logger.Write("VideoSampleGrabber", " UpdateGraphState: AfterConnect");

                //the source is not in context yet, since SampleGrabber is now connected to a source, we can obtain it with the InputPins collection
                 IBasePin sourcePin = this.InputPins[0].ConnectedPin;

                //check if the source exposes an IVideoConfig interface - in that case remember that interface
                if ( (sourcePin as IVideoConfig)!=null)
                {
                    // Both blocks declare a local that hides this field; only this line stores the
                    // pin.
                    this.sourcePin = sourcePin;
                    //tell the Source, how we are accompolished in gathering sink! tell him about our preferences
                    (FilterImpl as SampleGrabberImpl).ContinuousMode = contMode;

                    // A source without ITrigger gets frame filtering in the impl instead: frames
                    // are dropped unless Push is set.
                    if (this.sourcePin is ITrigger)
                        (this.sourcePin as ITrigger).ContinuousMode = contMode;
                    else
                        (FilterImpl as SampleGrabberImpl).SourceWithoutStillPin = true;
                }
            }

            if (action == GraphAction.AfterDisconnect)
            {
                Logger.Write("VideoSampleGrabber", " UpdateGraphState: AfterDisconnect");
            }

            if (action == GraphAction.BeforeDisconnect)
            {
                Logger.Write("VideoSampleGrabber", " UpdateGraphState: BeforeDisconnect");
            }
            Logger.Write("VideoSampleGrabber", " End UpdateGraphState");
        }

        public bool Push
        {
            get
            {
                //ICBerlin bzw. IC4A haben kein still pin, aber implementieren den Trigger (und Push ist wohl somit automatisch aufgehoben, wenn sie angesteuert werden :=(
                if (sourcePin is ITrigger)
                {
                    return (sourcePin as ITrigger).Push;
                }
                else
                    return (FilterImpl as SampleGrabberImpl).Push;
            }
            set
            {
                //allow an overrride by the sink!
                (FilterImpl as SampleGrabberImpl).Push = value;
                
                //(aber Source soll wissen, ob und was zu tun ist!)
                if (sourcePin is ITrigger)
                {
                    (sourcePin as ITrigger).Push = value;
                }
                else
                    (FilterImpl as SampleGrabberImpl).Push = value;
            }
        }

        /// <summary>
        /// Defaults to false; AfterConnect copies it into the impl, which overrides the impl's own
        /// default of true.
        /// </summary>
        bool contMode;
        public bool ContinuousMode
        {
            get
            {
                return contMode;
            }
            set
            {
                contMode = value;

                //set desired ContMode on impl, since Impl may select a different one according to the performance (fps) required
                (FilterImpl as SampleGrabberImpl).ContinuousMode = value;

                // Before connect, sourcePin is null and only the impl and contMode are updated.
                // The source gets the value on AfterConnect.
                if (sourcePin is ITrigger)
                {
                    (sourcePin as ITrigger).ContinuousMode = value;
                }
            }
        }
    }
}
