/*
 * Wraps a DirectShow SampleGrabber filter that turns each delivered video frame into a Bitmap and
 * hands it on. The constructor puts the grabber into buffer-callback mode, so the filter calls
 * BufferCB for every sample. SetInputMediaType should be called before the pins connect, and
 * UpdateGraphState(AfterConnect) after they connect, because BufferCB uses the requested subtype
 * together with the width and height read at connection. For each frame, BufferCB checks the
 * buffer length and copies the pixels into a Bitmap of a suitable pixel format, optionally
 * left-aligning 10- and 12-bit samples. It then tags the bitmap with a RawInfoHeader, raises
 * AcquireEvent and passes the raw buffer to an optional IRawDataCallback. Push, ContinuousMode and
 * SourceWithoutStillPin together decide which frames get through.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using DirectShowLib;
using de.belderio.VideoLibrary;
using de.belderio.VideoLibrary.Common;

using de.belderio.VideoLibrary.Helpers;


namespace de.belderio.VideoLibrary.Acquire
{
	/// <summary>
	/// Event payload for AcquireEvent that carries the frame BufferCB built, with its RawInfoHeader
	/// in Tag.
	/// </summary>
	public class AcquireEventArgs : EventArgs
    {

		public readonly Bitmap bitmap;

		public AcquireEventArgs(Bitmap bitmap)
		{

			this.bitmap = bitmap;

		}


	}

	internal class SampleGrabberImpl : ISampleGrabberCB, IFilterImp, ITrigger, IRawDataSource
	{

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

        private IBaseFilter sgFilter;
        private ISampleGrabber sg;
        private int width, height;
        private bool sdiRawData;
        /// <summary>
        /// Holds the subtype requested through SetInputMediaType. BufferCB branches on this value,
        /// not on the type actually negotiated on the pin. It starts as Null, so until it is set
        /// every frame fails with "Unknown subType".
        /// </summary>
        private AMMediaType inputMediaType = new AMMediaType();
        /// <summary>
        /// Set to 1 to left-align Y10/Y12 samples to 16 bits, or 0 to copy them unchanged.
        /// Shift12Bit keeps it at 0 or 1.
        /// </summary>
        private int shift = 1;
        /// <summary>
        /// When false, a Push trigger is cleared after a single delivered frame.
        /// </summary>
        private bool continuousMode = true;
        private bool pushtrigger;
        /// <summary>
        /// When true, frames are dropped unless Push is set.
        /// </summary>
        private bool sourceWithoutStillPin;

        /// <summary>
        /// Optional receiver of the unconverted sample buffer, registered through
        /// IRawDataSource.SetCallback.
        /// </summary>
        private IRawDataCallback pCB;
          
		public event AcquireEventHandler AcquireEvent;

		public SampleGrabberImpl()
		{

            sgFilter = ((IBaseFilter)(new DirectShowLib.SampleGrabber()));
            sg = sgFilter as ISampleGrabber;

            inputMediaType.majorType = MediaType.Null;
            inputMediaType.subType = MediaSubType.Null;
            inputMediaType.formatType = FormatType.Null;
			// Buffering keeps a copy of the last sample inside the grabber. Turning one-shot off
			// keeps the graph running after the first sample.
			sg.SetBufferSamples(true);
			sg.SetOneShot(false);
            // In DirectShow, callback type 1 selects BufferCB and 0 selects SampleCB, so SampleCB
            // below is not used by this instance.
            sg.SetCallback(this,1);

		}

        

        /// <summary>
        /// Sets the accepted media type to video with VideoInfo format and the given subtype. The
        /// grabber applies it to later pin connections, so call this before connecting.
        /// </summary>
        public void SetInputMediaType(DsGuid st)
        {
            inputMediaType.majorType = MediaType.Video;
            inputMediaType.subType = (Guid)st;
            inputMediaType.formatType = FormatType.VideoInfo;
            sg.SetMediaType(inputMediaType);

        }

        /// <summary>
        /// Selects which codec values UYVY and HDYC frames are tagged with. It has no effect on the
        /// other subtypes.
        /// </summary>
        public bool SdiRawDataType
        {
            get
            {
                return this.sdiRawData;
            }
            set
            {
                this.sdiRawData = value;
            }
        }




		/// <summary>
		/// Handlers run synchronously inside BufferCB, on the thread that delivers samples, before
		/// the raw callback is invoked.
		/// </summary>
		protected void OnAcquireEvent(AcquireEventArgs e)
		{

			if (AcquireEvent != null)
			{

				AcquireEvent(this,e);

			}


		}
        /// <summary>
        /// Unused while the grabber is in buffer-callback mode; it only satisfies ISampleGrabberCB.
        /// </summary>
        public int SampleCB(double SampleTime, IMediaSample pSample)
        {
          
            return 0;
        }

        public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
        {
            Logger.Write("SampleGrabberImpl", "BufferCB", -1);

            // Without a still pin, frames count only while Push is set. Otherwise every frame is
            // processed.
            if ((sourceWithoutStillPin) && (!pushtrigger))
                return 0;


            // Checks the buffer length for each subtype from the width and height recorded in
            // UpdateGraphState. If those are still 0, any non-empty buffer fails here. RGB32 is
            // accepted without a length check. Unknown subtypes throw.
            if (inputMediaType.subType == MediaSubType.RGB24)
            {
                if (BufferLen != width * height * 3)
                {
                    throw new Exception("BufferCB:BufferSize!=BitmapDataSize");
                }

            }
            else if (inputMediaType.subType == MediaSubType.RGB32)
            {
            }
            else if (inputMediaType.subType == MediaSubType.Y8)
            {
                if (BufferLen != width * height)
                {

                    throw new Exception("BufferCB:BufferSize!=BitmapDataSize");
                }

            }
            else if (inputMediaType.subType == MediaSubType.Y16 ||
                inputMediaType.subType == MediaSubType.Y14 ||
                inputMediaType.subType == MediaSubType.Y12 ||
                inputMediaType.subType == MediaSubType.Y10 ||
                inputMediaType.subType == MediaSubType.YUY2 ||
                inputMediaType.subType == MediaSubType.UYVY ||
                inputMediaType.subType == MediaSubType.HDYC ||
                inputMediaType.subType == MediaSubType.YUYS ||
                inputMediaType.subType == MediaSubType.Y12S ||
                inputMediaType.subType == MediaSubType.Y14S ||
                inputMediaType.subType == MediaSubType.Y16S ||
                inputMediaType.subType == MediaSubType.Y12P)

            {
                if (BufferLen != width * height * 2)
                {

                    throw new Exception("BufferCB:BufferSize!=BitmapDataSize");
                }
            }
            else if (inputMediaType.subType == MediaSubType.v210)
            {
                // v210 packs 48 pixels into 128 bytes per row. For width 1920: (1920+47)/48 = 40
                // groups, 40*128 = 5120 bytes per row, times the height.
                if (BufferLen != ((width+ 47) / 48) * 128 * height)
                {

                    throw new Exception("BufferCB:BufferSize!=BitmapDataSize");
                }

            }
            else
            {
                throw new Exception("BufferCB:Unknown subType");
            }


            // Travels with the bitmap through Tag, so consumers can read the frame size and the
            // raw codec code.
            RawInfoHeader infoHeader = new RawInfoHeader();
            infoHeader.width = this.width;
            infoHeader.height = this.height;


            Bitmap bitmap = null;

            // A separate numbering passed only to IRawDataCallback, alongside the tallevoRawCodec
            // value in the header.
            int codec = 0;

            if (inputMediaType.subType == MediaSubType.RGB24)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                infoHeader.tallevoRawCodec = 0;
                codec = 101;
            }
            else if (inputMediaType.subType == MediaSubType.RGB32)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                infoHeader.tallevoRawCodec = 0;
                codec = 102;
            }
            else if (inputMediaType.subType == MediaSubType.Y8)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
                ColorPalette grayPalette = bitmap.Palette;

                // The indexed 8-bit format needs a palette. Entry i becomes (i,i,i), so each byte
                // shows as that gray level.
                for (int i = 0; i < 256; i++)
                {
                    grayPalette.Entries[i] = Color.FromArgb(255, i, i, i);
                }

                bitmap.Palette = grayPalette;
                infoHeader.tallevoRawCodec = 0;
                codec = 0;

            }
            else if (inputMediaType.subType == MediaSubType.Y10)
            {
                // All 16-bit sample formats, and also the 2-byte-per-pixel YUV formats, use a
                // 16-bit grayscale bitmap as a container of the right size.
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 11;
                codec = 2;
            }
            else if (inputMediaType.subType == MediaSubType.Y12)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 3;
                codec = 4;
            }
            else if (inputMediaType.subType == MediaSubType.Y12S)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 4;
                codec = 4;
            }
            else if (inputMediaType.subType == MediaSubType.Y12P)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 3;
                codec = 14;
            }
            else if (inputMediaType.subType == MediaSubType.Y14)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 9;
                codec = 6;
            }
            else if (inputMediaType.subType == MediaSubType.Y14S)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 10;
                codec = 6;
            }
            else if (inputMediaType.subType == MediaSubType.Y16)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 1;
                codec = 8;
            }
            else if (inputMediaType.subType == MediaSubType.Y16S)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 2;
                Logger.Write("SampleGrabberImpl", "infoHeader.tallevoRawCodec = (int)enumTallevoRawCodec.Y16_S", -1);
                codec = 8;
            }
            else if (inputMediaType.subType == MediaSubType.YUYS)
            {

                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 6;
                codec = 53;

            }
            else if (inputMediaType.subType == MediaSubType.YUY2)
            {

                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                infoHeader.tallevoRawCodec = 7;
                codec = 52;

            }
            else if (inputMediaType.subType == MediaSubType.v210)
            {
                // The bitmap width is chosen so that each row holds exactly one v210 row: for
                // width 1920, ceil(1920/48) = 40, 40*128/2 = 2560 pixels of 2 bytes = 5120 bytes.
                bitmap = new Bitmap((((int)Math.Ceiling(width / 48.0)) * 128) / 2, height, PixelFormat.Format16bppGrayScale); ;
                infoHeader.tallevoRawCodec = 21;
                codec = 21;
            }
            else if (inputMediaType.subType == MediaSubType.UYVY)
            {
                
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale); 
                // The same container is used either way. Only the tags change, chosen by
                // SdiRawDataType.
                if (sdiRawData)
                {
                    infoHeader.tallevoRawCodec = 22;
                    codec = 22;
                }
                else
                {
                    infoHeader.tallevoRawCodec = 13;
                    codec = 53;
                }
            }
            else if (inputMediaType.subType == MediaSubType.HDYC)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                if (sdiRawData)
                {
                    infoHeader.tallevoRawCodec = 22;
                    codec = 22;
                }
                else
                {
                    infoHeader.tallevoRawCodec = 13;
                    codec = 53;
                }
            }
            else
            {
                throw new Exception("Mediatype.SubType!=RBG24/RGB32/Y12/YUY2");
            }

            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitData = bitmap.LockBits(rect, ImageLockMode.WriteOnly, bitmap.PixelFormat);
            // With shift 1, each 10-bit value moves to the top of the 16-bit word, so 1023 becomes
            // 1023<<6 = 65472. The tallevoRawCodec set earlier is then replaced to record whether
            // shifting was done.
            if ((inputMediaType.subType == MediaSubType.Y10) && (shift == 1))
            {
                unsafe
                {
                    UInt16* from, to;
                    from = (UInt16*)(void*)pBuffer;
                    to = (UInt16*)(void*)bitData.Scan0;

                    // BufferLen/2 counts the 16-bit samples, and each one is written as it is
                    // read.
                    for (int i = 0; i < (BufferLen / 2); ++i)
                    {
                        *to++ = (UInt16)(*from++ << 6);
                    }
                }

                infoHeader.tallevoRawCodec = 23;
            }
            else if ((inputMediaType.subType == MediaSubType.Y10) && (shift == 0))
            {
                unsafe
                {
                    UInt16* from, to;
                    from = (UInt16*)(void*)pBuffer;
                    to = (UInt16*)(void*)bitData.Scan0;

                    for (int i = 0; i < (BufferLen / 2); ++i)
                    {
                        *to++ = (UInt16)(*from++);
                    }
                }
                infoHeader.tallevoRawCodec = 11;

            }
            else if ((inputMediaType.subType == MediaSubType.Y12) && (shift == 1))
            {
                unsafe
                {
                    UInt16* from, to;
                    from = (UInt16*)(void*)pBuffer;
                    to = (UInt16*)(void*)bitData.Scan0;

                    for (int i = 0; i < (BufferLen / 2); ++i)
                    {
                        *to++ = (UInt16)(*from++ << 4);
                    }
                }
                infoHeader.tallevoRawCodec = 5;

            }
            else if ((inputMediaType.subType == MediaSubType.Y12) && (shift == 0))
            {
                unsafe
                {
                    UInt16* from, to;
                    from = (UInt16*)(void*)pBuffer;
                    to = (UInt16*)(void*)bitData.Scan0;

                    for (int i = 0; i < (BufferLen / 2); ++i)
                    {
                        *to++ = (UInt16)(*from++);
                    }
                }
                infoHeader.tallevoRawCodec = 3;

            }
            else
            {
                // Copies the whole buffer into the locked pixel memory in one block. The buffer's
                // row layout therefore has to match the bitmap's stride.
                CopyMemory(bitData.Scan0, pBuffer, (BufferLen));

            }

            // Must come before RotateFlip, Tag or any handler uses the bitmap.
            bitmap.UnlockBits(bitData);

              // RGB DIB samples are stored bottom-up. Flipping on the horizontal axis puts the
              // rows in top-down order. Taken together with the next check, every RGB24 and RGB32
              // frame is flipped whatever SourceWithoutStillPin is.
              if ((bitmap.PixelFormat == PixelFormat.Format32bppRgb || bitmap.PixelFormat == PixelFormat.Format24bppRgb) && ((!sourceWithoutStillPin)))
                   bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);

            if ((bitmap.PixelFormat == PixelFormat.Format32bppRgb || bitmap.PixelFormat == PixelFormat.Format24bppRgb) && ((sourceWithoutStillPin)))
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
            
                
            
            bitmap.Tag = infoHeader;
         
            // YUY2 frames are replaced by the result of BitmapToolbox.ConvertRawToRgb before they
            // are raised. The other formats are raised as raw containers.
            if (inputMediaType.subType == MediaSubType.YUY2)
            {
                bitmap = BitmapToolbox.ConvertRawToRgb(bitmap);
            }


            OnAcquireEvent(new AcquireEventArgs(bitmap));

            // Clears a one-shot trigger after delivery, so with ContinuousMode false each Push
            // yields one frame.
            if ((pushtrigger)&&(!continuousMode))
                pushtrigger = false;

            // Receives the grabber's original buffer pointer and length, not the bitmap copy.
            if (pCB != null)
                pCB.RawDataCB(this.width,this.height,codec,pBuffer,BufferLen);

		

            return 0;
        }

		public IBaseFilter DsFilter
		{
			get
			{

				return sgFilter;

			}

		}

        /// <summary>
        /// After connecting, reads the negotiated frame size from the input pin. Only a VideoInfo
        /// format block is parsed; any other format leaves width and height unchanged. After
        /// disconnecting, the size is reset to 0.
        /// </summary>
        public void UpdateGraphState(GraphAction action)
        {
            Logger.Write("SampleGrabberImpl", " Start UpdateGraphState", -1);
  
            switch (action)
            {
                case GraphAction.AfterConnect:
           
                    IPin pInput = DsFindPin.ByDirection(this.sgFilter, PinDirection.Input, 0);

                    AMMediaType mediaType = new AMMediaType();
                    pInput.ConnectionMediaType(mediaType);
                    if ((mediaType.formatType == FormatType.VideoInfo) && (mediaType.formatPtr != IntPtr.Zero))
                    {
                        VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));
                      
                            this.width = vih.BmiHeader.Width;
                            this.height = vih.BmiHeader.Height;
                    }
                    // Frees the format block that ConnectionMediaType allocated, on every path
                    // through this case.
                    DsUtils.FreeAMMediaType(mediaType);
                break;

                case GraphAction.AfterDisconnect:

                    this.width = 0;
                    this.height = 0;
                break;

            }

            Logger.Write("SampleGrabberImpl", " End UpdateGraphState", -1);
        }

		public int Height
		{

			get
			{

				return height;

			}


		}

        public int Width
        {

            get
            {

                return width;

            }


        }

        /// <summary>
        /// Out-of-range values are ignored silently, so the shift stays at 0 or 1. It applies to
        /// Y10 and Y12 only.
        /// </summary>
        public int Shift12Bit
        {
            get
            {
                return shift;
            }
            set
            {
                if (value < 0)
                    return;
                if (value > 1)
                    return;
                shift = value;
            }
        }

        /// <summary>
        /// Lets frames through when SourceWithoutStillPin is set. BufferCB clears it again after
        /// one frame unless ContinuousMode is true.
        /// </summary>
        public bool Push
        {
            get
            {
                return pushtrigger;
            }
            set
            {
                pushtrigger = value;
            }
        }

        public bool ContinuousMode
        {
            get
            {
                return continuousMode;
            }
            set
            {
                continuousMode = value;

            }
        }

        public bool SourceWithoutStillPin
        {
            set
            {
                sourceWithoutStillPin = value;
            }
        }
        #region IRawDataSource Member

        /// <summary>
        /// Replaces any earlier callback. Passing null stops raw delivery.
        /// </summary>
        int IRawDataSource.SetCallback(IRawDataCallback pCallback)
        {
            pCB = pCallback;
            return 0;
        }

        #endregion

        
    }
}
