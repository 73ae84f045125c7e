/*
 * Wraps a VideoSampleGrabber filter and delivers its frames either as events or through a blocking
 * call. CreateFilter subscribes AcquireComponent_AcquireEvent to the grabber, so every frame
 * passes through that handler. The shared bSyncAcquire flag decides what the handler does with a
 * frame. When the flag is clear, the frame goes to AcquireEvent subscribers. When it is set, the
 * frame is stored in acqEventBitmap and ResponseEvent is signalled so that a waiting GetImage
 * resumes. GetImage sets Push once per wanted frame and can average several frames through the
 * nested BitmapAverageEngine. The remaining properties read or write the grabber.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DirectShowLib;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Controls;

namespace de.belderio.VideoLibrary.Acquire.Controls
{
    [ToolboxItem(true)]
    public class AcquireComponent : FilterComponent, ITrigger
    {
        public AcquireComponent()
        {
        }

        public AcquireComponent(IContainer container) :base(container)
        {
        }

        /// <summary>
        /// Subscribing here routes every frame of the new grabber into
        /// AcquireComponent_AcquireEvent.
        /// </summary>
        public override IFilter CreateFilter()
        {
            IFilter newFilter = new VideoSampleGrabber();
            (newFilter as VideoSampleGrabber).AcquireEvent += new AcquireEventHandler(AcquireComponent_AcquireEvent);
            return newFilter;
        }

        /// <summary>
        /// helper class to average bitmaps
        /// </summary>
        private class BitmapAverageEngine
        {
            /// <summary>
            /// Number of bitmaps added since Start. The first AddBitmap fixes the size, format and
            /// tag, and Finish divides by this count.
            /// </summary>
            int nCount = 0;

            int aHeight=0;
            int aWidth=0;
            PixelFormat aFormat = PixelFormat.Undefined;
            /// <summary>
            /// Running sums, one uint per sample. There are width × height sums for 8bpp indexed
            /// and 16bpp grayscale, and width × height × 4 for 32bpp RGB, where every byte of a
            /// pixel is summed separately.
            /// </summary>
            uint[] PixelBuffer;
            object tag;

            /// <summary>
            /// PixelBuffer is not cleared here. Resetting nCount to zero makes the next AddBitmap
            /// allocate a fresh, zeroed buffer.
            /// </summary>
            public void Start()
            {
                nCount = 0;
                aHeight = 0;
                aWidth = 0;
                aFormat = PixelFormat.Undefined;
            }

            /// <summary>
            /// Later bitmaps are read with the width, height and format of the first one. A format
            /// other than the three handled ones is only counted.
            /// </summary>
            public unsafe void AddBitmap(Bitmap bmp)
            {
                nCount++;
                if (nCount == 1)
                {
                    aHeight = bmp.Height;
                    aWidth = bmp.Width;
                    aFormat = bmp.PixelFormat;

                    if (aFormat == PixelFormat.Format32bppRgb)
                        PixelBuffer = new uint[aHeight * aWidth*4];
                    else
                        PixelBuffer = new uint[aHeight * aWidth];

                    tag = bmp.Tag;
                }


                Rectangle bmpRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                // Locks the bitmap read-only in its own format. The loops below walk the data from
                // Scan0 as one continuous run of samples.
                BitmapData bmpData = bmp.LockBits(bmpRect, ImageLockMode.ReadOnly, bmp.PixelFormat);

                if (aFormat == PixelFormat.Format16bppGrayScale)
                {
                    ushort* myScan0 = (ushort*)(void*)bmpData.Scan0;

                    fixed (uint* myPixelBuffer = PixelBuffer)
                    {
                        uint* myBuf = myPixelBuffer;

                        for (int i = 0; i < aWidth * aHeight; i++)
                            *(myBuf++) += *(myScan0++);
                       
                    }
                }
                else if (aFormat == PixelFormat.Format8bppIndexed)
                {
                    byte* myScan0 = (byte*)(void*)bmpData.Scan0;

                    fixed (uint* myPixelBuffer = PixelBuffer)
                    {
                        uint* myBuf = myPixelBuffer;

                        for (int i = 0; i < aWidth * aHeight; i++)
                            *(myBuf++) += *(myScan0++);

                    }

                }
                else if (aFormat == PixelFormat.Format32bppRgb)
                {
                    byte* myScan0 = (byte*)(void*)bmpData.Scan0;

                    fixed (uint* myPixelBuffer = PixelBuffer)
                    {
                        uint* myBuf = myPixelBuffer;

                        // For example, a 640 × 480 frame gives 1,228,800 byte sums.
                        for (int i = 0; i < aWidth * aHeight*4; i++)
                            *(myBuf++) += *(myScan0++);

                    }

                }


                bmp.UnlockBits(bmpData);

            }

            /// <summary>
            /// Returns null when nothing was added. Otherwise each sum is divided by nCount with
            /// integer division, so sums 10 + 11 + 11 = 32 over 3 frames give 10.
            /// </summary>
            public unsafe Bitmap Finish()
            {
                if (nCount > 0)
                {
                    Bitmap newBitmapaFormat = new Bitmap(aWidth, aHeight, aFormat);  //--> wird in TALLEVOApp zu einem 4 Channel Bitmap!!!

                    Rectangle bmpRect = new Rectangle(0, 0, aWidth, aHeight);

                    // A new 8bpp indexed bitmap needs a palette. The gray ramp makes index i
                    // display as gray level i.
                    if (aFormat == PixelFormat.Format8bppIndexed)
                    {
                        ColorPalette pal = newBitmapaFormat.Palette;
                        for (int i = 0; i < 256; i++)
                            pal.Entries[i] = Color.FromArgb(255, i, i, i);
                        newBitmapaFormat.Palette = pal;
                    }

                    BitmapData bmpData = newBitmapaFormat.LockBits(bmpRect, ImageLockMode.ReadWrite, newBitmapaFormat.PixelFormat);
                    

                    if (aFormat == PixelFormat.Format16bppGrayScale)
                    {
                        ushort* myScan0 = (ushort*)(void*)bmpData.Scan0;

                        fixed (uint* myPixelBuffer = PixelBuffer)
                        {
                            uint* myBuf = myPixelBuffer;

                            for (int i = 0; i < aWidth * aHeight; i++)
                                *(myScan0++) = (ushort)((*(myBuf++)) / nCount);
                        }
                    }
                    else if (aFormat == PixelFormat.Format8bppIndexed)
                    {
                        byte* myScan0 = (byte*)(void*)bmpData.Scan0;

                        fixed (uint* myPixelBuffer = PixelBuffer)
                        {
                            uint* myBuf = myPixelBuffer;

                            for (int i = 0; i < aWidth * aHeight; i++)
                                *(myScan0++) = (byte)((*(myBuf++)) / nCount);
                        }
                    }
                    else if (aFormat == PixelFormat.Format32bppRgb)
                    {
                        byte* myScan0 = (byte*)(void*)bmpData.Scan0;

                        fixed (uint* myPixelBuffer = PixelBuffer)
                        {
                            uint* myBuf = myPixelBuffer;

                            for (int i = 0; i < aWidth * aHeight*4; i++)
                                *(myScan0++) = (byte)((*(myBuf++)) / nCount);
                        }
                    }
                    newBitmapaFormat.UnlockBits(bmpData);
                    // The result carries the Tag of the first bitmap added.
                    newBitmapaFormat.Tag=tag;

                    return newBitmapaFormat;
                    
                }
                return null;
            }
        }

        /// <summary>
        /// Set only while GetImage runs. It switches the event handler from forwarding frames to
        /// handing them to GetImage.
        /// </summary>
        bool bSyncAcquire = false;
        /// <summary>
        /// Written by the event handler and read by GetImage after ResponseEvent fires.
        /// </summary>
        Bitmap acqEventBitmap;

        //neu 2008-07-10: um bei SyncAcquire noch unterbrechen zu können
        bool abort = false;

        string colorcodec = "RGB32";

        #region Async Acquire

        /// <summary>
        /// Subscribers receive the frame bitmap and are responsible for disposing it.
        /// </summary>
        public event AcquireEventHandler AcquireEvent;

        #endregion

        #region Sync Acquire

        public event SyncAcquireEventHandler SyncAcquireEvent;

        /// <summary>
        /// Reused across GetImage calls. Start resets it at the beginning of each call.
        /// </summary>
        BitmapAverageEngine averageEngine = new BitmapAverageEngine();

        /// <summary>
        /// perform a synchronized image acquisition
        /// </summary>
        /// <param name="bitmap"></param>
        public bool GetImage(out Bitmap bitmap)
        {
            // A timeout of -1 makes WaitOne wait indefinitely for the single frame.
            return GetImage(1,-1, out bitmap);
        }

        /// <summary>
        /// Requests n frames one after another, waiting up to timeout milliseconds for each.
        /// Returns true with the frame, or with the average of the frames when n is above 1.
        /// </summary>
        public bool GetImage(int n,int timeout,out Bitmap bitmap)
        {
            Logger.Write("AcquireComponent.GetImage", "Call(" + n.ToString()+","+timeout.ToString()+")");
          
            bSyncAcquire = true;

            bitmap=null;
            averageEngine.Start();
            
            // Setting Push asks the grabber for one frame. The handler then stores it and sets
            // ResponseEvent, which releases WaitOne.
            for (int i = 0; i < n; i++)
            {
                //sync mode?
                Push = true;

                //wait blocking for the sample to arrive (the FilterImpl will signal us within its AcquireEvent)
                bool ready = ResponseEvent.WaitOne(timeout, false);
                // On a timeout the flag is cleared so that later frames go back to the event path.
                // bitmap stays null.
                if (!ready)
                {
                    bSyncAcquire = false;
                    return false;
                }

                Bitmap frame = acqEventBitmap;
                averageEngine.AddBitmap(frame);
                // With several frames only the average is returned, so each frame is disposed once
                // summed. A single frame is kept because it becomes the result.
                if (n > 1)
                    frame.Dispose();
                if (SyncAcquireEvent != null)
                     SyncAcquireEvent(this, new SyncAcquireEventArgs(i));

                // abort is only checked after a frame has arrived. It is reset here so that the
                // next GetImage call is not cancelled.
                if (abort)
                {
                    abort = false;
                    bSyncAcquire = false;
                    bitmap = null;
                    return false;
                }
            }
            // The flag is cleared before the result is built, so frames arriving from now on go to
            // AcquireEvent. With n of zero or less the loop is skipped and bitmap receives
            // whatever acqEventBitmap last held.
            bSyncAcquire = false;

            //we succesfully received the sample (within the AcquireEvent)
            if (n > 1) bitmap = averageEngine.Finish();
            else
            bitmap = acqEventBitmap;

            Logger.Write("AcquireComponent.GetImage", "Return");
            //now returns
            return true;
        }

        /// <summary>
        /// Does not wake a GetImage call that is waiting. The call stops only after its current
        /// frame arrives.
        /// </summary>
        public void AbortlSyncAquire()
        {
            abort = true;
        }

        #endregion
        #region Shared

        //the object we synchronize access to
        object syncObject = new object();

        //ResetEvent to allow the GetImage() call to wait
        System.Threading.AutoResetEvent ResponseEvent = new System.Threading.AutoResetEvent(false);

        #endregion

        /// <summary>
        /// In sync mode the bitmap passes to GetImage without being disposed here. In async mode,
        /// if there are no subscribers, the frame is disposed immediately.
        /// </summary>
        void AcquireComponent_AcquireEvent(object sender, AcquireEventArgs  args)
        {
           if (bSyncAcquire)
            {
                Logger.Write("AcquireComponent.AcquireEvent", "SyncAcquire");

                acqEventBitmap = args.bitmap;

                // AutoResetEvent releases exactly one wait and then resets itself, so each Set
                // matches one WaitOne in GetImage.
                ResponseEvent.Set();
            }
            else
            {
                Logger.Write("AcquireComponent.AcquireEvent", "AsyncAcquire");

                //wir wollen das Bitmap zum Benutzer weiterreichen --> dieser hat die Verantwortung, das Bild zu stornieren (args.bitmap.Dispose();
                if (AcquireEvent != null)
                    AcquireEvent(sender,args);
                else
                    args.bitmap.Dispose(); //niemand will auf das Event zugreifen --> wir lassen das unerwünschte Bild gleich fallen (wenn das Bild im Benutzerraum bleibt, ist der Code herbei zu fügen, daß das Bild auf einen Renderer gezeichnet wird) sonst gibts neue Bilder solange bis der RAM voll ist!
            }
        }

        //switchen zwischen trigger und Snapshots!!
        //eine ContinuousMode (via AcquireComponent --> FilterComponent) erreichen und auf ContinuousMode switchen
        public bool Push
        {
            // Reports false when no filter exists.
            get { return Filter != null && (Filter as VideoSampleGrabber).Push; }
            set
            {
                Logger.Write("AcquireComponent.Push", "Call(" + value.ToString() + ")");

                // Without a filter the value is silently dropped.
                if (Filter != null)
                    (Filter as VideoSampleGrabber).Push = value;

                Logger.Write("AcquireComponent.Push", "Return");

                
            }
        }

        public bool ContinuousMode
        {
            // Like Push, reads false and ignores writes when no filter exists.
            get { return Filter != null && (Filter as VideoSampleGrabber).ContinuousMode; }
            set
            {
                if (Filter != null)
                    (Filter as VideoSampleGrabber).ContinuousMode = value;
            }
        }

        public PixelFormat Format
        { 
            get 
            {
                string colocodec = "";

                if (Filter != null)
                    colocodec = (Filter as VideoSampleGrabber).ColorCodec;

                // Maps the grabber's color codec to a pixel format. For example, "Y12" gives
                // Format16bppGrayScale and "Y8" gives Format8bppIndexed.
                if(colocodec == "RGB32") 
                    return System.Drawing.Imaging.PixelFormat.Format32bppRgb;
                else if (colocodec == "Y10" || colocodec == "Y12" || colocodec == "Y12S" || colocodec == "Y14" || colocodec == "Y14S" || colocodec == "Y16" || colocodec == "Y16S" || colocodec == "YUYS")
                    return PixelFormat.Format16bppGrayScale;
                else if (colocodec == "Y8")
                    return PixelFormat.Format8bppIndexed;

                // Reached for any other codec, and when there is no filter, since the codec then
                // stays empty.
                return System.Drawing.Imaging.PixelFormat.Undefined;
            } 
        }

        //ACHTUNG: Hier Access via Filter, da ich auch direkt nach den drin liegenden Attributen gefragt werde im Snapshot-Modus! In beiden Modi sind es zurzeit aber natürlich dieselben attribute!
        public int Width { get { return (Filter as VideoSampleGrabber).Width; } }
        public int Height { get { return (Filter as VideoSampleGrabber).Height; } }

        /// <summary>
        /// Passed straight through to the grabber. The setter ignores the value when no filter
        /// exists.
        /// </summary>
        public int Shift12Bit { get { return (Filter as VideoSampleGrabber).Shift12Bit; } set { if (Filter != null) (Filter as VideoSampleGrabber).Shift12Bit = value; } }
       

    }
}
