/*
 * Displays one camera's live monochrome image in a Windows Forms control. A 75 ms UI timer reads a
 * raw byte frame from the VPC camera object, expands it into a 24-bit grey bitmap, mirrors it as
 * configured and shows it in a picture box, while a 200 ms timer measures the age of the newest
 * frame to compute a mean frame rate and raise live or lost events. A bitmap overlay engine draws
 * a draggable region rectangle and two reticles over the picture, either in the window or on a
 * full-screen form. A ManualResetEvent coordinates the bitmap pair shared by the frame tick,
 * StartLiveImage and the paint handlers. The VpcComponent setter must run before Start, because it
 * supplies the camera object that frame capture, ROA bounds and overlay offsets all read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using de.belderio.Media;
using de.belderio.Media.Overlay;
using de.belderio.Media.Overlay.BitmapOverlay;
using de.belderio.VideoLibrary.Common;
using Helpers = de.belderio.VideoLibrary.Helpers;
using Acquire = de.belderio.VideoLibrary.Acquire;


namespace de.belderio.VPC14.Image
{
	[ToolboxItem(true)]
	public class UserControlImage_DualCamera : System.Windows.Forms.UserControl
	{

        /// <summary>
        /// Owning component. It supplies the camera object, the camera index used in ini section
        /// names, and CamParams, whose MinRoa and MaxRoa bound the accepted ROA and offset the
        /// tracker rectangle between sensor and display coordinates.
        /// </summary>
        VPC14Component_DualCamera vpcComponent;
        [ToolboxItem(true)]
        public VPC14Component_DualCamera VpcComponent 
        {	
			// Besides storing the component, the setter copies its camera object into vpc1_4_1_0
			// and registers this control as the component's ImageControl, so each side references
			// the other. Assigning null clears only the camera object and leaves the previous
			// component in vpcComponent.
			set { 
					if(value != null)
					{
						this.vpcComponent = value;
						this.vpc1_4_1_0 = vpcComponent.Vpc1_4_1_0;
						vpcComponent.ImageControl = this;
					}
					else
						this.vpc1_4_1_0 = null;
				} 
        }

		/// <summary>
		/// Camera object that frames and ROA bounds come from. When it is null, StartLiveImage
		/// leaves the frame timer stopped, RawBitmap returns null and the tracker events are not
		/// raised.
		/// </summary>
		VPCSpacev1_4_1_0.VPC vpc1_4_1_0;

        [ToolboxItem(true)]
        public bool ShowRectangle 
		{ 
			get { return showTracker; }
			// Setting the flag immediately adds or removes the rectangle overlay and raises
			// TrackerRectChanged through ShowRect.
			set {showTracker = value;ShowRect(); }
		}

        [ToolboxItem(true)]
        public bool ShowReticle1
        {
            get { return showReticle[0]; }
			// Maps to slot 0 of the reticle arrays; the setter redraws or removes that reticle at
			// once through ShowReticle.
			set { showReticle[0] = value; ShowReticle(0); }
        }

        [ToolboxItem(true)]
        public bool ShowReticle2
        {
            get { return showReticle[1]; }
            set { showReticle[1] = value; ShowReticle(1); }
        }


        /// <summary>
        /// The mirror flags are read on every frame by imageTimer_Tick and by MakeRawBitmap;
        /// changing one takes effect with the next frame, not immediately.
        /// </summary>
        public bool MirrorHorizontal
		{	
			get { return mirrorHorizontal; }
			set { mirrorHorizontal = value; }
		}

		public bool MirrorVertical
		{	
			get { return mirrorVertical; }
			set { mirrorVertical = value; }
		}

		/// <summary>
		/// Mean of the last ten rate samples kept by GetMeanFps; it stays 0 until timerLiveImage
		/// has ticked at least once.
		/// </summary>
		public double FramesPerSecond 
		{
			get 
			{
				return (framesPerSecond);
			}
		}

		
		
		/// <summary>
		/// bitmap1 receives each converted frame and bitmap0 is a fresh clone of it that is
		/// mirrored and displayed. Both are disposed and set to null in StartLiveImage and
		/// reallocated at the accepted ROA size.
		/// </summary>
		Bitmap bitmap0;
		Bitmap bitmap1;
		bool bitmapToggle;

		/// <summary>
		/// Starts signalled. Each user of the frame bitmaps waits on it for a bounded time, resets
		/// it while working and sets it again in a finally block. The wait result is not checked,
		/// so after the timeout the caller proceeds anyway.
		/// </summary>
		System.Threading.ManualResetEvent bmpResetEvent = new System.Threading.ManualResetEvent(true); 

		/// <summary>
		/// Last 16-bit bitmap built by SaveImage for the RAW, TXT and TIFF16 formats.
		/// </summary>
		Bitmap rawImage;

		/// <summary>
		/// Returns bitmap0, the mirrored frame currently on screen, while bitmapToggle is false.
		/// Callers receive the live object, which the next frame tick disposes after replacing it.
		/// </summary>
		public Bitmap Bitmap
		{
			get
			{
				if( !this.bitmapToggle)	return bitmap0;
				else return bitmap1;
			}
		}

		public Bitmap RawBitmap
		{
			get
			{
                // Only a monochrome camera yields raw data here. Each 8-bit value is shifted left
                // by 4 into a 16-bit grey bitmap, so 255 becomes 4080.
                if (!this.isColorCamera)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        byte[,] rawImage = vpc1_4_1_0.getRawImage();
                        return MakeRawBitmap(rawImage, 4);
                    }
                }
                return null;
			}
		}

        /// <summary>
        /// Set from the requested ROA in Start and from the accepted ROA in Restart;
        /// ScalePictureBox sizes the 50, 100 and 200 % modes from it.
        /// </summary>
        Size imageSize;
		public Size ImageSize
		{
			get
			{
                return this.imageSize;
			}
		}

		

		System.Threading.Thread startCallbackThread;

		/// <summary>
		/// ROA actually configured on the camera, as read back in StartLiveImage, in left, top,
		/// width, height form. ShowReticle draws reticles only while it equals defaultRoa exactly.
		/// </summary>
		Rectangle roa = new Rectangle(1,4,748,480);
		/// <summary>
		/// Start replaces this with a 752-wide rectangle whenever a camera object is present, so
		/// reticles appear only for a ROA read back as exactly 1, 4, 752, 480.
		/// </summary>
		Rectangle defaultRoa = new Rectangle(1, 4, 748, 480);
		/// <summary>
		/// Created already owned by the constructing thread. A Mutex is reentrant, so SaveImage's
		/// WaitOne succeeds at once on that thread, while other threads wait up to 100 ms.
		/// </summary>
		System.Threading.Mutex mut = new System.Threading.Mutex(true);
		/// <summary>
		/// Shows or hides the roa indicator.
		/// </summary>
		bool showTracker;

        /// <summary>
        /// Held in sensor coordinates: ShowRect subtracts MinRoa minus 1 before drawing, and the
        /// tracker handler adds it back. The saved and reported values therefore stay sensor-based.
        /// </summary>
        Rectangle trackerRect = new Rectangle( 100, 100, 200, 200);
        Point[] reticlePoint= new Point[2];
        bool[] showReticle = new bool[2];
        Color[] reticleColor = new Color[2];
        OverlayPenStyle[] reticleStyle = new OverlayPenStyle[2];
        OverlayPenWidth[] reticleWidth = new OverlayPenWidth[2];
        /// <summary>
        /// Overlay handles returned by the engine; -1 means that no overlay is open for that slot.
        /// Restart resets them when it replaces the engine, so the next ShowRect or ShowReticle
        /// adds a fresh overlay.
        /// </summary>
        int rectIndex = -1;
        int[] reticleIndex = new int[] { -1, -1 };

		/// <summary>
		/// PerformanceTime stamp taken at the end of each frame tick; timerLiveImage_Tick measures
		/// the age of the newest frame from it.
		/// </summary>
		double callbackTimeStamp;
		double framesPerSecond;

		/// <summary>
		/// Set true by a successful start or by a frame younger than liveImageTimeout. The paint
		/// handlers draw overlays only while it is true.
		/// </summary>
		bool isLive;
        bool isColorCamera;
        /// <summary>
        /// Selects which picture box receives frames, black images and the overlay engine: the
        /// window's own box or the one on the full-screen form.
        /// </summary>
        private bool bFullMode;
        private FullScreenForm_DualCamera fullScreen;
        private bool mirrorHorizontal;
        private bool mirrorVertical;

        private OperatingSystem os;
        private System.Windows.Forms.Timer imageTimer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemScale;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem100;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem200;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private BaseOverlayEngine stillOverlayEngine;
        /// <summary>
        /// History of the last ten rate samples, newest at index 0, averaged by GetMeanFps; sum is
        /// the running total used for that average.
        /// </summary>
        double[] lastFps = new double[10];
        double sum = 0;
        private System.Windows.Forms.Timer timerLiveImage;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 0 fits the image to the control; 1, 2 and 3 select half, full and double image size. The
        /// context menu items set it.
        /// </summary>
        private int scaleMode = 0;

        /// <summary>
        /// Win32 RtlMoveMemory. MakeMonoBitmap uses it to copy one image row at a time into locked
        /// bitmap memory.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

        #region CTOR
        /// <summary>
        /// Reticle 0 defaults to yellow and reticle 1 to blue, both dashed and width 2. The style
        /// and width arrays are read only by AddReticles; the live overlay uses a fixed width of 4.
        /// </summary>
        public UserControlImage_DualCamera() 
		{
            reticleColor[0] = System.Drawing.Color.Yellow;
            reticleColor[1] = System.Drawing.Color.Blue;
            reticleStyle[0] = OverlayPenStyle.DASH;
            reticleStyle[1] = OverlayPenStyle.DASH;
            reticleWidth[0] = OverlayPenWidth.WIDTH2;
            reticleWidth[1] = OverlayPenWidth.WIDTH2;
			

			InitializeComponent();

            this.os = System.Environment.OSVersion;
            
        }

        public event RoaChangedEventHandler TrackerRectChanged;
        public event ReticleChangedEventHandler ReticlePointChanged;
        #endregion




        #region Overlay parameters
        /// <summary>
        /// save the overlay parameters
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="allUsers"></param>
        public void SaveOverlayParams(string appName, bool allUsers)
        {
            string iniFileName;
           
            Helpers.Inifile objIni = new Helpers.Inifile();
             
            // allUsers selects the machine-wide application data folder, otherwise the per-user
            // roaming folder. Both paths end in the same subfolder and appName.ini.
            if (allUsers)
            {
                iniFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Kappa\" + appName + ".ini";
            }
            else
            {
                iniFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Kappa\" + appName + ".ini";
            }
            Console.WriteLine("UserControlImage_DualCamera - SaveOverlayParams: IniFileName = " + iniFileName);

            // Nothing is written if the file cannot be opened for writing.
            if (objIni.Open(iniFileName, Helpers.Inifile.Modes.writeOnly))
            {
                try
                {
                    // Section names carry the 1-based camera index, so camera index 0 writes Roa1,
                    // Reticle1_1 and Reticle2_1, and the two cameras keep separate settings.
                    // Booleans are stored as 0 or 1. If vpcComponent is unset, the first write
                    // throws and the empty catch skips all remaining keys.
                    objIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showTracker));
                    objIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "X", trackerRect.X);
                    objIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Y", trackerRect.Y);
                    objIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Width", trackerRect.Width);
                    objIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Height", trackerRect.Height);

                    objIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showReticle[0]));
                    objIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "X", reticlePoint[0].X);
                    objIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", reticlePoint[0].Y);
                    objIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showReticle[1]));
                    objIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "X", reticlePoint[1].X);
                    objIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", reticlePoint[1].Y);
                    // The live image timeout goes to a single LiveImage section that both cameras
                    // share, with one decimal place.
                    objIni.WriteDouble("LiveImage", "Timeout", this.liveImageTimeout, 1);

                }
                catch (Exception)
                {
                }
                finally
                {
                    // Close runs even when one of the writes throws.
                    objIni.Close();
                }
            }
        }

        /// <summary>
        /// get the saved overlay parameters
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="allUsers"></param>
        public void LoadOverlayParams(string appName, bool allUsers)
        {
            string iniFileName;

            Helpers.Inifile objIni = new Helpers.Inifile();

            if (allUsers)
            {
                iniFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Kappa\" + appName + ".ini";
            }
            else
            {
                iniFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Kappa\" + appName + ".ini";
            }

            // When the file cannot be opened, every field keeps its current value.
            if (objIni.Open(iniFileName, Helpers.Inifile.Modes.readOnly))
            {
                try
                {
                    // Missing keys take their defaults: ROA hidden at 101, 100, size 148 by 128;
                    // reticles hidden at 50, 50 and 60, 60. Values are only stored in fields.
                    // Nothing is redrawn until Start, Restart or a Show property setter runs, and
                    // Start forces the ROA hidden again.
                    showTracker = Convert.ToBoolean(objIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    trackerRect.X = objIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "X", 101);
                    trackerRect.Y = objIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 100);
                    trackerRect.Width = objIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Width", 148);
                    trackerRect.Height = objIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Height", 128);
                    showReticle[0] = Convert.ToBoolean(objIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    reticlePoint[0].X = objIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "X", 50);
                    reticlePoint[0].Y = objIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 50);
                    showReticle[1] = Convert.ToBoolean(objIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    reticlePoint[1].X = objIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "X", 60);
                    reticlePoint[1].Y = objIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 60);
                    // The field starts at 5, but once the file is read, a missing key yields 1.0.
                    liveImageTimeout = objIni.ReadDouble("LiveImage", "Timeout", 1.0);
                }
                catch (Exception)
                {
                }
                finally
                {
                    objIni.Close();
                }
            }
        }
        #endregion

        #region Start / Stop / Pause/ Restart / Halt VPC Session --------------------------------
        /// <summary>
        /// Order matters. The camera ROA is set and the bitmaps rebuilt first, then the overlay
        /// engine is recreated at the accepted ROA size on whichever picture box is active. The ref
        /// argument returns the ROA that the camera accepted.
        /// </summary>
        public void Start(bool isColorCamera, ref Rectangle roa)
		{
            
            this.isColorCamera = isColorCamera;
            try
            {
                if (this.vpc1_4_1_0 != null)
                {
                    // defaultRoa becomes 752 wide, which is the only ROA on which reticles are
                    // drawn.
                    defaultRoa = new Rectangle(1, 4, 752, 480);
                    // imageSize takes the requested size here, before StartLiveImage replaces roa
                    // with the bounds the camera reports.
                    imageSize = roa.Size;
                }
                // This can throw, for example "Wrong ROA Size!" when the read-back bounds fall
                // outside CamParams. The exception is rethrown, and no new overlay engine is
                // created.
                this.StartLiveImage(ref roa);
            }
            catch (Exception ex)
            {
                throw ex;
            }

			if( this.stillOverlayEngine != null)
			{
                stillOverlayEngine.Close();
                stillOverlayEngine = null;
			}

            // In full-screen mode the engine is attached to the full-screen form's picture box
            // instead of the window's.
            if (!this.bFullMode)
            {
                stillOverlayEngine = new BitmapOverlayEngine(this.pictureBoxImage, roa.Size, 10);
			}
            else
            {
                stillOverlayEngine = new BitmapOverlayEngine(this.fullScreen.pictureBox, roa.Size, 10);
			}

            // The ROA rectangle always starts hidden, overriding any Show value loaded from the
            // ini file. The reticles keep their flags and are drawn only if roa equals defaultRoa.
            showTracker = false;
            ShowRect();
            ShowReticle(0);
            ShowReticle(1);
        }

        public void StartLiveImageTimer()
        {
            // Calling Stop before Start restarts the interval, so the first timeout check comes a
            // full 200 ms later.
            this.timerLiveImage.Stop();
            this.timerLiveImage.Start();
        }

        public void StopLiveImageTimer()
        {
            this.timerLiveImage.Stop();
        }

        public void Stop()
		{
            // Overlays are hidden first, while the engine still exists, raising TrackerRectChanged
            // and ReticlePointChanged with show set to false. Because the show flags are cleared,
            // a SaveOverlayParams call after Stop stores them as hidden.
            this.showTracker = false;
            this.showReticle[0] = false;
            this.showReticle[1] = false;
            ShowRect();
            ShowReticle(0);
            ShowReticle(1);

            try
            {
                if (stillOverlayEngine != null)
                {
                    stillOverlayEngine.Close();
                    stillOverlayEngine = null;
                }

                // Stops the frame timer, blanks the display and reports the stream as not live;
                // the fps timer keeps running.
                StopLiveImage();

                if (this.startCallbackThread != null)
                {
                    de.belderio.VideoLibrary.Common.Logger.Write("UserControlImage", "Abort Thread", de.belderio.VideoLibrary.Common.LogStatus.DEBUG);
                    this.startCallbackThread.Abort();
                }
            }
            catch (Exception ex) { throw ex; }


            
		}

		public void Pause()
		{
			// Only the frame timer stops, so the last frame stays on screen. If timerLiveImage is
			// still running, it blanks the display and reports the stream lost once
			// liveImageTimeout has passed.
			imageTimer.Stop();
		}

		public void Restart()
		{
			// Resumes the frame timer without reapplying the ROA or rebuilding the bitmaps.
			imageTimer.Start();
		}

		/// <summary>
		/// Full reconfiguration. It stops capture, leaves full-screen mode and closes that form,
		/// reapplies the ROA, then rebuilds the overlay engine and redraws the overlays.
		/// </summary>
		public void Restart(ref Rectangle roa)
		{
			try
			{
				StopLiveImage();

				if(this.fullScreen != null)
				{
					// Leaving full-screen mode first shows the parent form again and clears
					// bFullMode, so the engine below is built on the window's picture box.
					if (this.bFullMode) this.SetWindowMode();
					fullScreen.Close();
					fullScreen = null;
				}
				this.StartLiveImage(ref roa);
			}
			catch (Exception ex) { throw ex; }


			if( this.stillOverlayEngine != null)
			{
                stillOverlayEngine.Close();
                stillOverlayEngine = null;
                // The handles belonged to the closed engine. Clearing them makes ShowRect and
                // ShowReticle add new overlays rather than close stale handles.
                this.rectIndex = -1;
                this.reticleIndex[0] = -1;
                this.reticleIndex[1] = -1;
			}

            if (!this.bFullMode)
            {
                stillOverlayEngine = new BitmapOverlayEngine(this.pictureBoxImage, roa.Size, 10);
			}
            else
            {
                stillOverlayEngine = new BitmapOverlayEngine(this.fullScreen.pictureBox, roa.Size, 10);
			}

			// Overlays are redrawn only when a camera object is present; otherwise they stay off
			// until a Show setter runs.
			if(this.vpc1_4_1_0 != null)
			{
				ShowRect();
                ShowReticle(0);
                ShowReticle(1);
			}
            // Unlike Start, imageSize here takes roa after StartLiveImage, which is the size the
            // camera reported.
            this.imageSize = roa.Size;
		}

        public Rectangle Roa
		{
			get
			{
				return roa;
			}
		}

		#endregion

		/// <summary>
		/// Writes the current frame to disk, using format indices 0 bmp, 1 tif, 2 jpg, 3 png, 4
		/// raw, 5 txt and 6 TIFF16. Either the user picks a file, and its extension sets
		/// storageFormatIndex, or a name is built from the folder, storage name, and a counter or
		/// timestamp.
		/// </summary>
		public void SaveImage(ref de.belderio.VPC14.AppParams parameter) 
		{

            byte[,] dataByte = null;
            ushort[,] dataUShort = null;
			if(!isColorCamera && this.vpc1_4_1_0 != null)
            {
                // Raw bytes exist only for a monochrome camera; a colour camera leaves both data
                // arrays null.
                dataByte = vpc1_4_1_0.getRawImage();
			}

			// Waits up to 100 ms for the mutex; the result decides whether the mutex is released
			// at the end.
			bool hasMutex = mut.WaitOne( 100, true);
            bool autoFoldernameGeneration = true;

            if (parameter.autoFilename)
            {
                // With autoFilename set, a colour camera has no raw data, so raw, TXT and TIFF16
                // (indices 4 to 6) fall back to the file dialog while other formats are named
                // automatically. A monochrome camera whose raw read returned null saves nothing.
                // When autoFilename is off, the dialog is always shown.
                if (dataByte == null && dataUShort == null)
                {
                    if (isColorCamera)
                    {
                        if (parameter.storageFormatIndex == 4 || parameter.storageFormatIndex == 6 || parameter.storageFormatIndex == 5)
                            autoFoldernameGeneration = true;
                        else
                            autoFoldernameGeneration = false;
                    }
                    else
                        return;
                }
                else
                    autoFoldernameGeneration = false;
            }

            string filename = "";
            if (autoFoldernameGeneration)
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                // FilterIndex is 1-based, so storageFormatIndex 0 (bmp) preselects the first
                // filter entry.
                saveFileDialog1.FilterIndex = parameter.storageFormatIndex + 1;
                // The longer filter list with RAW, TXT and TIFF16 is used only when raw data
                // exists but no camera object does; every other case gets the five-entry list.
                if (dataByte == null && dataUShort == null)
                {
                    saveFileDialog1.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|All files (*.*)|*.*";
                }
                else if( this.vpc1_4_1_0 != null )
                {
                    saveFileDialog1.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|All files (*.*)|*.*";
                }
                else
                {
                    saveFileDialog1.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|RAW files|*.raw|TXT files|*.txt|TIFF16 files|*.tiff|All files (*.*)|*.*";
                }

                // Cancelling the dialog returns without saving.
                hasMutex = System.Windows.Forms.DialogResult.OK == saveFileDialog1.ShowDialog();
                if (!hasMutex) return;

                filename = saveFileDialog1.FileName;
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(filename);
                // A name typed without an extension is saved as BMP.
                if (fileinfo.Extension.Length == 0)
                {
                    filename = filename + ".bmp";
                    fileinfo = new System.IO.FileInfo(filename);
                }

                parameter.storageFolderRoot = fileinfo.DirectoryName;
                // storageName is the file name with the extension text removed, so "scan.png"
                // gives "scan" and format 3. The switch is case-sensitive, so ".PNG" or any
                // unlisted extension leaves storageFormatIndex unchanged.
                parameter.storageName = fileinfo.Name.Replace(fileinfo.Extension, "");
                switch (fileinfo.Extension)
                {
                    case ".bmp":
                        parameter.storageFormatIndex = 0;
                        break;
                    case ".tif":
                        parameter.storageFormatIndex = 1;
                        break;
                    case ".jpg":
                        parameter.storageFormatIndex = 2;
                        break;
                    case ".png":
                        parameter.storageFormatIndex = 3;
                        break;
                    case ".raw":
                        parameter.storageFormatIndex = 4;
                        break;
                    case ".txt":
                        parameter.storageFormatIndex = 5;
                        break;
                    case ".tiff":
                        parameter.storageFormatIndex = 6;
                        break;
                    default:
                        break;

                }
            }
            else
            {
                System.DateTime today = DateTime.Now;
                filename = parameter.storageFolderRoot;
                // The target folder is created if it does not exist.
                if (!System.IO.Directory.Exists(filename))
                {
                    System.IO.Directory.CreateDirectory(filename);
                }

                // With an empty storageName, the counter or timestamp alone forms the file name
                // inside the folder.
                if (parameter.storageName != "")
                {
                    filename = System.IO.Path.Combine(filename, parameter.storageName);
                }
                else
                {
                    filename = filename + @"\";
                }

                if (!parameter.storageUseTimeStamp)
                {
                    // The counter is zero-padded to five digits, so storage name "img" gives
                    // "img00001" and then "img00002". It advances only in this branch.
                    filename = filename + this.imageCounter.ToString("00000");
                    this.imageCounter++;
                }
                else
                {
                    // A timestamp down to milliseconds, with underscores between the fields, keeps
                    // saves made in quick succession distinct.
                    filename = filename + today.ToString("yyyy_MM_dd_HH_mm_ss_fff");
                }

                // Format indices outside 0 to 6 fall back to .bmp.
                string fileExt = ".bmp";

                switch (parameter.storageFormatIndex)
                {
                    case 0:
                        fileExt = ".bmp";
                        break;
                    case 1:
                        fileExt = ".tif";
                        break;
                    case 2:
                        fileExt = ".jpg";
                        break;
                    case 3:
                        fileExt = ".png";
                        break;
                    case 4:
                        fileExt = ".raw";
                        break;
                    case 5:
                        fileExt = ".txt";
                        break;
                    case 6:
                        fileExt = ".tiff";
                        break;
                    default:
                        break;
                }
                filename = filename + fileExt;
            }

            // loadSizeIndex 1 requests a resized save; the flag is passed only to the TIFF16 save
            // and the 24-bit saves.
            bool resized = parameter.loadSizeIndex == 1;

            // TIFF16 and TXT shift 8-bit data left by 8, so a value of 200 is stored as 51200 and
            // fills the 16-bit range.
            if (parameter.storageFormatIndex == 6)
            {
                if (dataByte != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataByte, 8);
                }
                else if (dataUShort != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataUShort, 6);
                }
                de.belderio.VideoLibrary.Acquire.BitmapToolbox.SaveTiff16Bitmap(filename, this.rawImage, resized);
            }
            else if (parameter.storageFormatIndex == 5)
            {
                if (dataByte != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataByte, 8);
                }
                else if (dataUShort != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataUShort, 6);
                }
                de.belderio.VideoLibrary.Acquire.BitmapToolbox.SaveTXTBitmap(filename, this.rawImage);
            }
            else if (parameter.storageFormatIndex == 4)
            {
                // RAW uses a shift of 4, so 200 becomes 3200. The bitmap's Tag carries the
                // RawInfoHeader that MakeRawBitmap builds.
                if (dataByte != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataByte, 4);
                }
                else if (dataUShort != null)
                {
                    this.rawImage = this.MakeRawBitmap(dataUShort, 2);
                }

                // RAW is written through SaveBitmap with JPEG quality 100 and overlay option 0.
                de.belderio.VideoLibrary.Acquire.EngineParam engineParam = new de.belderio.VideoLibrary.Acquire.EngineParam();
                engineParam.jpegQuality = 100;
                engineParam.overlayOption = 0;

                de.belderio.VideoLibrary.Acquire.BitmapToolbox.SaveBitmap(filename, this.rawImage, engineParam);
            }
            else
            {
                de.belderio.VideoLibrary.Acquire.EngineParam engineParam = new de.belderio.VideoLibrary.Acquire.EngineParam();
                engineParam.jpegQuality = 100;
                engineParam.overlayOption = 0;
                // All other formats save the 24-bit frame chosen by bitmapToggle, which is the
                // same one the Bitmap property returns and already mirrored.
                if (!this.bitmapToggle)
                {
                    de.belderio.VideoLibrary.Acquire.BitmapToolbox.SaveBitmap(filename, this.bitmap0, resized, engineParam);
                }
                else
                {
                    de.belderio.VideoLibrary.Acquire.BitmapToolbox.SaveBitmap(filename, this.bitmap1, resized, engineParam);
                }
            }
            Logger.Write("UserControlImage", "Bitmap saved: " + filename, LogStatus.INFO);

            if (hasMutex) mut.ReleaseMutex();
		}

       
        /// <summary>
        /// MakeRawBitmap from 16bit array
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="shift"></param>
        /// <returns></returns>
        private unsafe Bitmap MakeRawBitmap(ushort[,] imageData, int shift)
        {
            try
            {
                if (imageData == null) return null;
                // Only the total element count is checked against the ROA. An array of a different
                // shape can still throw on indexing, and the catch then turns that into a null
                // result.
                if (imageData.Length < roa.Height * roa.Width) return null;

                Bitmap newBmp = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                Acquire.RawInfoHeader rih = new Acquire.RawInfoHeader();
                rih.width = roa.Width;
                rih.height = roa.Height;
                // RawInfoHeader records the ROA size and the codec value, and is attached to the
                // bitmap as its Tag before return.
                rih.tallevoRawCodec = 3;

                // Pixels are addressed as row * roa.Width + col in 16-bit units, packed without
                // using the locked Stride.
                BitmapData data2 = newBmp.LockBits(new Rectangle(0, 0, newBmp.Width, newBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                ushort* pimg = (ushort*)data2.Scan0.ToPointer();

                if (!this.mirrorVertical)
                {
                    for (int row = 0; row < roa.Height; ++row)
                    {
                        if (!this.mirrorHorizontal)
                        {
                            for (int col = 0; col < roa.Width; ++col)
                            {
                                // Each value is shifted left by shift bits and cut to 16 bits by
                                // the cast.
                                pimg[row * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                        else
                        {
                            for (int col = roa.Width - 1; col >= 0; --col)
                            {
                                pimg[row * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                    }
                }
                else
                {
                    for (int row = roa.Height - 1; row >= 0; --row)
                    {
                        if (!this.mirrorHorizontal)
                        {
                            for (int col = 0; col < roa.Width; ++col)
                            {
                                pimg[row * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                        else
                        {
                            for (int col = roa.Width - 1; col >= 0; --col)
                            {
                                pimg[row * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                    }
                }


                newBmp.UnlockBits(data2);

                newBmp.Tag = rih;

                return newBmp;
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "MakeRawBitmap: " + ex.Message, LogStatus.ERROR);
            }

            return null;

        }
        /// <summary>
        /// MakeRawBitmap from 8bit array
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="shift"></param>
        /// <returns></returns>
        private unsafe Bitmap MakeRawBitmap(byte[,] imageData, int shift)
        {
            try
            {
                if (imageData == null) return null;
                // Same count check as the 16-bit overload: a shorter frame gives null, and a
                // misshapen one throws into the catch.
                if (imageData.Length < roa.Height * roa.Width) return null;

                Bitmap newBmp = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                Acquire.RawInfoHeader rih = new Acquire.RawInfoHeader();
                rih.width = roa.Width;
                rih.height = roa.Height;
                rih.tallevoRawCodec = 3;

                BitmapData data2 = newBmp.LockBits(new Rectangle(0, 0, newBmp.Width, newBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                ushort* pimg = (ushort*)data2.Scan0.ToPointer();

                // Mirroring is applied while copying. Horizontal mirroring writes source column
                // col to destination Width-1-col, and vertical mirroring writes source row to
                // Height-1-row. For a 752-wide ROA, source column 0 therefore lands at 751.
                if (!this.mirrorVertical)
                {
                    for (int row = 0; row < roa.Height; ++row)
                    {
                        if (!this.mirrorHorizontal)
                        {
                            for (int col = 0; col < roa.Width; ++col)
                            {
                                // byte << shift is computed as int, so with shift 8 the value 255
                                // becomes 65280, which still fits the ushort cast.
                                pimg[row * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                        else
                        {
                            for (int col = roa.Width - 1; col >= 0; --col)
                            {
                                pimg[row * roa.Width + (roa.Width - 1 - col)] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                    }
                }
                else
                {
                    for (int row = roa.Height - 1; row >= 0; --row)
                    {
                        if (!this.mirrorHorizontal)
                        {
                            for (int col = 0; col < roa.Width; ++col)
                            {
                                pimg[(roa.Height - 1 - row) * roa.Width + col] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                        else
                        {
                            for (int col = roa.Width - 1; col >= 0; --col)
                            {
                                pimg[(roa.Height - 1 - row) * roa.Width + (roa.Width - 1 - col)] = (ushort)(imageData[row, col] << shift);
                            }
                        }
                    }
                }


                newBmp.UnlockBits(data2);

                newBmp.Tag = rih;

                return newBmp;
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "MakeRawBitmap: " + ex.Message, LogStatus.ERROR);
            }

            return null;

        }
        private void StartLiveImage(ref Rectangle roa)
		{
			try
			{
                System.Threading.Thread.Sleep(100);
	
					try
					{
						// Takes the bitmap lock for up to 100 ms so that no paint or frame tick
						// uses the old bitmaps while they are disposed. They are left null until
						// the ROA is accepted below, or until the next frame tick recreates them.
						this.bmpResetEvent.WaitOne(100,false);
						this.bmpResetEvent.Reset();
						if(this.bitmap0 != null)
							this.bitmap0.Dispose();
						this.bitmap0 = null;
						if(this.bitmap1!= null)
							this.bitmap1.Dispose();
						this.bitmap1 = null;
					}
					catch (Exception ex) 
					{
						Logger.Write("UserControlImage", "pictureBoxImage_Paint: " + ex.Message, LogStatus.ERROR);
					}
                    finally
                    {
                        this.bmpResetEvent.Set();
                    }
					

                

                bool OK = false;
                int[] bounds = new int[4];

                // Without a camera object, OK stays false: no bitmaps, no timer, isLive unchanged
                // and no exception.
                if (this.vpc1_4_1_0 != null)
                {
                    Logger.Write("UserControlImage", "setCameraROIBounds: " + roa.Top + ", " + roa.Left + ", " + roa.Width + ", " + roa.Height, LogStatus.DEBUG);

                    // Arguments are top, left, width, height. The camera can adjust them, so the
                    // accepted bounds are read back in the same top, left, width, height order.
                    if( this.vpc1_4_1_0.setCameraROIBounds(roa.Top, roa.Left, roa.Width, roa.Height))
                    {
                         OK = true;
                         bounds = this.vpc1_4_1_0.getCameraROIBounds();
                    }
                    else
                    {
                        Logger.Write("UserControlImage", "Fehler in setCameraROIBounds (" + roa.Top + ", " + roa.Left + ", " + roa.Width + ", " + roa.Height +")", LogStatus.ERROR);
                        // A rejected ROA only logs and beeps; roa, the timer and the live state
                        // are left as they were.
                        System.Console.Beep(1200, 10);
                    }
                }
        
                if (OK)
                {
                    Logger.Write("UserControlImage", "getCameraROIBounds: " + bounds[0].ToString() + ", " + bounds[1].ToString() + ", " + bounds[2].ToString() + ", " + bounds[3].ToString(), LogStatus.DEBUG);
                    // Each read-back value must lie between the matching MinRoa and MaxRoa
                    // component. Otherwise the catch below stops the frame timer and reports the
                    // stream as not live before rethrowing.
                    if (    bounds[0] < this.vpcComponent.CamParams.MinRoa.Y || bounds[0] > this.vpcComponent.CamParams.MaxRoa.Y
                        ||  bounds[1] < this.vpcComponent.CamParams.MinRoa.X || bounds[1] > this.vpcComponent.CamParams.MaxRoa.X
                        ||  bounds[2] < this.vpcComponent.CamParams.MinRoa.Width || bounds[2] > this.vpcComponent.CamParams.MaxRoa.Width
                        ||  bounds[3] < this.vpcComponent.CamParams.MinRoa.Height || bounds[3] > this.vpcComponent.CamParams.MaxRoa.Height)
                    {
                        throw new System.Exception("Wrong ROA Size!");
                    }

                    // Rebuilt in left, top, width, height order. The higher beep signals that the
                    // camera adjusted the request.
                    Rectangle roa2 = new Rectangle(bounds[1], bounds[0], bounds[2], bounds[3]);
                    if (roa2 != roa)
                        System.Console.Beep(1500, 20);
                    
                    this.roa = roa2;
                    // Both the field and the caller's ref argument receive the accepted ROA, so
                    // Start and Restart size the overlay engine from it.
                    roa = roa2;
                    // Frame bitmaps are allocated at the accepted size in 24-bit RGB, the format
                    // that Convert2Bitmap writes.
                    bitmap0 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap1 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                    // Capture starts here on the UI timer, and the first frame tick follows 75 ms
                    // later.
                    this.imageTimer.Start();
                    this.isLive = true;

                    if (this.LiveStreamChanged != null)
                    {
                        this.LiveStreamChanged(this, new LiveStreamEventArgs(this.isLive));
                    }

                }




            }
			catch (Exception ex) 
			{
				Logger.Write("UserControlImage", "StartLiveImage: " + ex.Message, LogStatus.ERROR);
                this.isLive = false;
                if (this.LiveStreamChanged != null)
                {
                    this.LiveStreamChanged(this, new LiveStreamEventArgs(this.isLive));
                }
                this.imageTimer.Stop();
				throw ex;
			}
		} 

        /// <summary>
        /// Replaces the displayed image with a new black bitmap of the ROA size on whichever
        /// picture box is active. It does not change isLive itself; the callers do that.
        /// </summary>
        public void ShowBlackImage()
        {
            try
            {
                Bitmap blackBmp = new Bitmap(roa.Width, roa.Height);
                Graphics g = Graphics.FromImage(blackBmp);
                g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(new Point(0, 0), blackBmp.Size));
                g.Dispose();

                if (!this.bFullMode)
                {
                    this.pictureBoxImage.Image = blackBmp;
                }
                else
                {
                    this.fullScreen.pictureBox.Image = blackBmp;
                }
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "ShowBlackImage " + ex.Message, LogStatus.ERROR);
            }
        }
	

		private void StopLiveImage()
		{
			try
			{
				// The fps timer is not stopped here. Once liveImageTimeout passes, every 200 ms
				// tick raises LiveStreamError unless StopLiveImageTimer was called.
				this.imageTimer.Stop();
                this.ShowBlackImage();
                this.isLive = false;
                if (this.LiveStreamChanged != null)
                {
                    this.LiveStreamChanged(this, new LiveStreamEventArgs(this.isLive));
                }
			}
			catch(Exception ex) 
			{
                Logger.Write("UserControlImage", "StopLiveImage: " + ex.Message, LogStatus.DEBUG);
				throw ex;
			}
		}



        /// <summary>
        /// Shifts the ten-slot history one place toward the end, dropping the oldest sample, stores
        /// the new rate at index 0 and averages all ten. Slots still at 0 count toward the mean, so
        /// a first sample of 20 yields 2, and the mean reaches 20 only after ten samples.
        /// </summary>
        private double GetMeanFps(double currentFps)
        {
            sum = 0;

            for (int i = this.lastFps.Length - 1; i > 0; i--)
            {
                this.lastFps[i] = this.lastFps[i - 1];
                sum += this.lastFps[i];
            }
            this.lastFps[0] = currentFps;
            sum += this.lastFps[0];


            double meanFps = sum / (double)(this.lastFps.Length);
            return meanFps;
        }


        public event LiveStreamEventHandler LiveStreamChanged;
        public event LiveStreamEventHandler LiveStreamError;

        /// <summary>
        /// Frame-age limit compared with t in timerLiveImage_Tick. It is 5 until LoadOverlayParams
        /// reads a value, and it is saved with the overlay parameters.
        /// </summary>
        private double liveImageTimeout = 5;
        private void timerLiveImage_Tick(object sender, System.EventArgs e)
        {
            // t is the time since the last frame tick finished, compared directly with
            // liveImageTimeout; 1/t turns it into a rate, so t = 0.05 gives 20.
            double t = PerformanceTime.TimeStamp - this.callbackTimeStamp;
            this.framesPerSecond = GetMeanFps(1 / t);

            // Past the timeout, a live stream is blanked and reported lost once. While the stream
            // is already not live, each further tick raises LiveStreamError instead.
            if (t > this.liveImageTimeout)
            {
                if (this.isLive)
                {
                    this.ShowBlackImage();
                    this.isLive = false;
                    if (this.LiveStreamChanged != null)
                    {
                        this.LiveStreamChanged(this, new LiveStreamEventArgs(this.isLive));
                    }
                }
                else
                {
                    if (this.LiveStreamError != null)
                    {
                        this.LiveStreamError(this, new LiveStreamEventArgs(this.isLive));
                    }
                }
            }
            else
            {
                // A fresh frame after an outage sets isLive again and reports it. Frames keep
                // arriving only while imageTimer runs.
                if (!this.isLive)
                {
                    this.isLive = true;
                    if (this.LiveStreamChanged != null)
                    {
                        this.LiveStreamChanged(this, new LiveStreamEventArgs(this.isLive));
                    }
                }
            }

            // ValueChanged with "fps" fires on every tick, timed out or not, so listeners can read
            // FramesPerSecond.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, new ValueChangedEventArgs("fps"));
            }
        }


		/// <summary>
		/// Sequence number for automatic file names. It starts at 1 and advances only on
		/// counter-named saves.
		/// </summary>
		int imageCounter = 1;
		/// <summary>
		/// Runs every 75 ms on the UI thread. Under the bitmap lock it reads the camera's raw
		/// bytes, converts them into bitmap1, replaces bitmap0 with a mirrored clone, then displays
		/// bitmap0 and stamps the time for the fps check. Exceptions are logged, and whatever
		/// bitmap0 holds is displayed.
		/// </summary>
		private void imageTimer_Tick(object sender, System.EventArgs e)
		{
            double t;
			try
			{
                this.bmpResetEvent.WaitOne(200, false);
                this.bmpResetEvent.Reset();
                // The bitmaps are null after StartLiveImage disposed them, so they are recreated
                // at the current roa size.
                if ( this.bitmap0 == null)
                    this.bitmap0 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                if (this.bitmap1 == null)
                    this.bitmap1 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);


                byte[,] pImage = vpc1_4_1_0.getRawImage();
                // Convert2Bitmap returns without writing when the frame is null, which leaves the
                // previous pixels in bitmap1.
                this.Convert2Bitmap(pImage, ref this.bitmap1);
                Bitmap oldBitmap = this.bitmap0;
                // The clone lets bitmap0 be flipped without touching bitmap1. The old bitmap0 is
                // disposed only after the new one has been assigned.
                this.bitmap0 = (Bitmap)this.bitmap1.Clone();
                if (oldBitmap != null) oldBitmap.Dispose();
                try
                {
                    // Both mirrors together equal a 180° rotation. Vertical alone uses
                    // Rotate180FlipX, which is the same transform as RotateNoneFlipY.
                    if (this.mirrorHorizontal && this.mirrorVertical)
                    {
                        this.bitmap0.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (this.mirrorHorizontal)
                    {
                        this.bitmap0.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    else if (this.mirrorVertical)
                    {
                        this.bitmap0.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                }
                catch (Exception exc)
                {
                    Logger.Write("UserControlImage", "Convert2Bitmap: " + exc.Message, LogStatus.ERROR);

                }
			}
			catch (Exception ex) 
			{
                Logger.Write("UserControlImage", "Convert2Bitmap: " + ex.Message, LogStatus.ERROR);
			}
			finally
			{
                this.bmpResetEvent.Set();
			}
            try
            {
                // The picture box holds bitmap0 itself rather than a copy, and the next tick
                // disposes it after assigning a replacement.
                if (!this.bFullMode)
                {
                    this.pictureBoxImage.Image = this.bitmap0;
                }
                else
                {
                    if (this.fullScreen != null)
                    {
                        this.fullScreen.pictureBox.Image = this.bitmap0;
                    }
                }
            }
            catch (Exception) { }
            // The stamp is taken after the display step whether or not the conversion succeeded.
            t = PerformanceTime.TimeStamp;
            this.callbackTimeStamp = t;

        }
	
        private unsafe void Convert2Bitmap(byte[,] srcimage2d,  ref Bitmap outbitmap)
        {
            // Size comes from the output bitmap, not from roa, so srcimage2d must have at least
            // Height rows and Width columns or the indexing throws.
            int Width = outbitmap.Width;
            int Height = outbitmap.Height;
            if (srcimage2d == null) return;
            BitmapData dstData = outbitmap.LockBits(new Rectangle(0, 0, Width, Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            byte* pDstArray = (byte*)dstData.Scan0.ToPointer();
            int ptr = 0;
            for (int row = 0; row < Height; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    // Each grey byte is written to the blue, green and red bytes of one 24-bit
                    // pixel.
                    byte val = (byte)(srcimage2d[row, col]);
                    pDstArray[ptr] = val;
                    pDstArray[ptr + 1] = val;
                    pDstArray[ptr + 2] = val;
                    ptr += 3;
                }
                // Skips the row padding. A width of 750 gives 2250 data bytes and a 2252-byte
                // stride, so 2 bytes are skipped; at 752 wide, 2256 bytes is already a multiple of
                // 4 and nothing is skipped.
                ptr += dstData.Stride - 3 * Width;
            }
            outbitmap.UnlockBits(dstData);
        }

		/// <summary>
		/// MakeMonoBitmap from 8bit array
		/// </summary>
		/// <param name="imageData"></param>
		/// <returns></returns>
		private unsafe Bitmap MakeMonoBitmap( byte[,] imageData)
		{
			try
            {
                if (imageData == null) return null;
                if (imageData.Length < roa.Height * roa.Width) return null;
                Bitmap newBmp = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
			    System.Drawing.Imaging.ColorPalette pal = newBmp.Palette;
			
				// The palette maps index i to grey level i, so the 8-bit values display as grey.
				for(int i=0;i <pal.Entries.Length;i++)
					pal.Entries[i] = Color.FromArgb(i,i,i);

				newBmp.Palette = pal;

				BitmapData data2 = newBmp.LockBits(new Rectangle(0,0,newBmp.Width,newBmp.Height),System.Drawing.Imaging.ImageLockMode.ReadWrite,System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
			
				Byte* pimg =(Byte*)(data2.Scan0.ToPointer());

                IntPtr pImage = IntPtr.Zero;
                byte* ptr = (byte*)(pimg);
                IntPtr pdest = (IntPtr)ptr;
                pImage = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(imageData, 0);
                // Copies one row of roa.Width bytes at a time, starting at array element i *
                // roa.Width, so row 2 of a 752-wide ROA starts at element 1504. The destination
                // advances by Width bytes rather than by Stride.
                for (int i = 0; i < roa.Height; i++)
                {
                    pdest = (IntPtr)ptr;
                    pImage = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(imageData, i * roa.Width);
                    CopyMemory(pdest, pImage, roa.Width);
                    ptr+=roa.Width;
                }

				newBmp.UnlockBits(data2);

				return newBmp;
			}
			catch (Exception ex)
			{
                Logger.Write("UserControlImage", "MakeMonoBitmap: " + ex.Message, LogStatus.ERROR);
			}
			
			return null;

		}
        /// <summary>
        /// MakeMonoBitmap from 16bit array
        /// </summary>
        /// <param name="imageData"></param>
        /// <returns></returns>
        private unsafe Bitmap MakeMonoBitmap(ushort[,] imageData)
        {
            try
            {
                if (imageData == null) return null;
                if (imageData.Length < roa.Height * roa.Width) return null;
                Bitmap newBmp = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                System.Drawing.Imaging.ColorPalette pal = newBmp.Palette;

                for (int i = 0; i < pal.Entries.Length; i++)
                    pal.Entries[i] = Color.FromArgb(i, i, i);

                newBmp.Palette = pal;

                BitmapData data2 = newBmp.LockBits(new Rectangle(0, 0, newBmp.Width, newBmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

                Byte* pimg = (Byte*)(data2.Scan0.ToPointer());


                for (int i = 0; i < roa.Height; i++)
                {
                    for (int j = 0; j < roa.Width; j++)
                    {
                        // Drops the two lowest bits, so a 10-bit value of 1023 becomes 255; any
                        // bits above the tenth are masked off by 0xFF.
                        pimg[i * roa.Width + j] = (Convert.ToByte((imageData[i, j] >> 2) & 0xFF));
                    }
                }

                newBmp.UnlockBits(data2);

                return newBmp;
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "MakeMonoBitmap: " + ex.Message, LogStatus.ERROR);
            }

            return null;

        }

        /// <summary>
        /// Displays the ROI rectangle.
        /// </summary>
        private void ShowRect() 
		{
            if (this.showTracker)
            {
                Rectangle r = this.trackerRect;
                // Overlay coordinates are relative to the displayed ROA image, so the sensor-based
                // trackerRect is shifted by MinRoa minus 1. With MinRoa.X = 1 nothing changes, and
                // with 5 the rectangle moves 4 pixels left.
                r.X -= (this.vpcComponent.CamParams.MinRoa.X - 1);
                r.Y -= (this.vpcComponent.CamParams.MinRoa.Y - 1);


                if (this.stillOverlayEngine != null)
                {
                    // An existing overlay is removed together with its handler and then re-added,
                    // so every call redraws the rectangle from trackerRect.
                    if (this.rectIndex != -1)
                    {
                        this.stillOverlayEngine.RemoveRectOverlayChangedEventHandler(this.rectIndex, new de.belderio.Media.Overlay.ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));
                        this.stillOverlayEngine.CloseOverlay(rectIndex);
                        this.rectIndex = -1;

                    }

                    // Red, width 4 and solid. Its change handler keeps trackerRect in step with
                    // the dragged rectangle.
                    this.rectIndex = this.stillOverlayEngine.AddRectOverlay(r, true, true, Color.Red, OverlayPenWidth.WIDTH4, OverlayPenStyle.SOLID);
                    this.stillOverlayEngine.AddRectOverlayChangedEventHandler(this.rectIndex, new de.belderio.Media.Overlay.ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));

                }
                // TrackerRectChanged fires only when a camera object is present, in both the show
                // and the hide branch.
                if (this.vpc1_4_1_0 != null)
                {
                    if (this.TrackerRectChanged != null)
                        this.TrackerRectChanged(this, new RoaChangedEventArgs(this.trackerRect, this.showTracker));
                }
            }
            else
            {
                if (this.vpc1_4_1_0 != null)
                {
                    if (this.TrackerRectChanged != null)
                        this.TrackerRectChanged(this, new RoaChangedEventArgs(this.trackerRect, this.showTracker));
                }

                if (this.stillOverlayEngine != null && this.rectIndex != -1)
                {
                    this.stillOverlayEngine.RemoveRectOverlayChangedEventHandler(this.rectIndex, new de.belderio.Media.Overlay.ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));
                    stillOverlayEngine.CloseOverlay(this.rectIndex);
                    this.rectIndex = -1;

                }
            }
		}

        /// <summary>
        /// Reverses the shift in ShowRect by adding MinRoa minus 1 back to the overlay's
        /// ROA-relative rectangle, so trackerRect and the event stay in sensor coordinates.
        /// </summary>
        private void rectTracker_RectChangedEvent(object sender, de.belderio.Media.Overlay.RectChangedEventArgs args)
        {
            this.trackerRect = args.rect;
            this.trackerRect.X += (this.vpcComponent.CamParams.MinRoa.X - 1);
            this.trackerRect.Y += (this.vpcComponent.CamParams.MinRoa.Y - 1);
            if (this.TrackerRectChanged != null)
                this.TrackerRectChanged(this, new RoaChangedEventArgs(this.trackerRect,this.showTracker));
        }

        private void ShowReticle(int number)
        {
            // Numbers of 2 or more are ignored.
            if (number >= this.reticlePoint.Length) return;

            // Reticles are drawn only while roa exactly equals defaultRoa. With any other ROA, the
            // else branch removes them even when their show flag is set, and it reports the event
            // with the flag unchanged.
            if (this.showReticle[number] && this.roa == this.defaultRoa)
            {
                // A coordinate outside the ROA is moved to the centre, so X 800 on a 752-wide ROA
                // becomes 376; each axis is checked separately.
                if (this.reticlePoint[number].X >= this.roa.Width)
                    this.reticlePoint[number].X = this.roa.Width/2;
                if (this.reticlePoint[number].Y >= this.roa.Height)
                    this.reticlePoint[number].Y = this.roa.Height/2;
                if (this.stillOverlayEngine != null)
                {
                    if (this.reticleIndex[number] != -1)
                    {
                        this.stillOverlayEngine.RemoveReticleOverlayChangedEventHandler(this.reticleIndex[number], new de.belderio.Media.Overlay.ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                        this.stillOverlayEngine.CloseOverlay(reticleIndex[number]);
                        this.reticleIndex[number] = -1;
                    }
                    // Each reticle uses its own colour but a fixed width of 4 and the dash style.
                    this.reticleIndex[number] = this.stillOverlayEngine.AddReticleOverlay(new ReticlePoint(this.reticlePoint[number], 0), true, true, this.reticleColor[number], OverlayPenWidth.WIDTH4, OverlayPenStyle.DASH);
                    this.stillOverlayEngine.AddReticleOverlayChangedEventHandler(this.reticleIndex[number], new de.belderio.Media.Overlay.ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                }
                if (this.ReticlePointChanged != null)
                    this.ReticlePointChanged(this, new ReticleChangedEventArgs(this.reticlePoint[number], this.showReticle[number], number));
            }
            else
            {
                if (this.showReticle[number] == false || this.roa != this.defaultRoa)
                {
                    if (this.ReticlePointChanged != null)
                    {
                        this.ReticlePointChanged(this, new ReticleChangedEventArgs(this.reticlePoint[number], this.showReticle[number], number));
                    }
                    if (this.stillOverlayEngine != null && this.reticleIndex[number] != -1)
                    {
                        this.stillOverlayEngine.RemoveReticleOverlayChangedEventHandler(this.reticleIndex[number], new de.belderio.Media.Overlay.ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                        this.stillOverlayEngine.CloseOverlay(reticleIndex[number]);
                    }
                    // The handle is cleared even when no engine exists, so the next show adds a
                    // fresh overlay.
                    this.reticleIndex[number] = -1;
                }
            }
        }

        private void reticleTracker_PointChangedEvent(object sender, de.belderio.Media.Overlay.PointChangedEventArgs args)
        {
        }
		
        
		
		public event ValueChangedEventHandler ValueChanged;

		/// <summary>
		/// Lets the overlay engine draw over the frame during the picture box paint, holding the
		/// bitmap lock so that no frame tick swaps bitmaps mid-paint. The lock is set again on
		/// every path, including the early return for an empty image.
		/// </summary>
		private void pictureBoxImage_Paint(object sender, PaintEventArgs e)
		{
            if( !this.isLive)
            {
                return;
            }
            try
            {
                this.bmpResetEvent.WaitOne(100, false);
                this.bmpResetEvent.Reset();
            }
            catch (Exception ex) 
            {
                Logger.Write("UserControlImage", "pictureBoxImage_Paint: " + ex.Message, LogStatus.ERROR); 
            }
			if( this.pictureBoxImage.Image == null) 
			{	
				 this.bmpResetEvent.Set();
                 return;
			}
			// draw stuff
			try 
			{
				if( this.stillOverlayEngine != null)
                    (this.stillOverlayEngine as de.belderio.Media.Overlay.BitmapOverlay.BitmapOverlayEngine).control_Paint(sender, e);
			}
			catch (Exception ex) 
			{
                Logger.Write("UserControlImage", "pictureBoxImage_Paint: " + ex.Message, LogStatus.ERROR); 
			}
			finally 
			{
                this.bmpResetEvent.Set();
			}
		}

        private void pictureBoxImage_VisibleChanged(object sender, EventArgs e)
        {
            // Pauses the UI thread for 100 ms on each visibility change.
            System.Threading.Thread.Sleep(100);
        }
        /// <summary>
        /// Same steps as pictureBoxImage_Paint, applied to the full-screen picture box. fullScreen
        /// must be set, and here the empty-image check comes before the lock is taken.
        /// </summary>
        public void FullScreenImage_Paint(object sender, PaintEventArgs e)
        {
            if (!this.isLive)
            {
                return;
            }
            if (fullScreen.pictureBox.Image == null)
                return;

            try
            {
                this.bmpResetEvent.WaitOne(100, false);
                this.bmpResetEvent.Reset();
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "FullScreenImage_Paint: " + ex.Message,
                    LogStatus.DEBUG); 
            }

			// draw stuff
			try
			{	
				if( this.stillOverlayEngine != null)
                    (this.stillOverlayEngine as de.belderio.Media.Overlay.BitmapOverlay.BitmapOverlayEngine).control_Paint(sender, e);
                
			}
			catch (Exception ex) 
			{
                Logger.Write("UserControlImage", "FullScreenImage_Paint: " + ex.Message, LogStatus.ERROR); 
			}
			finally 
			{
                this.bmpResetEvent.Set();
			}
        }


        #region init der Component
        protected override void Dispose(bool disposing)
		{
			// The designer container owns both timers and the context menu, so disposing it
			// releases them.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.imageTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem200 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerLiveImage = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.BackColor = System.Drawing.Color.Black;
            this.pictureBoxImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxImage.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size(284, 221);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxImage.TabIndex = 0;
            this.pictureBoxImage.TabStop = false;
            this.pictureBoxImage.VisibleChanged += new System.EventHandler(this.pictureBoxImage_VisibleChanged);
            this.pictureBoxImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxImage_Paint);
            this.pictureBoxImage.DoubleClick += new System.EventHandler(this.pictureBoxImage_DoubleClick);
            // 
            // imageTimer
            // 
            this.imageTimer.Interval = 75;
            this.imageTimer.Tick += new System.EventHandler(this.imageTimer_Tick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemScale,
            this.toolStripMenuItem50,
            this.toolStripMenuItem100,
            this.toolStripMenuItem200});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(182, 92);
            // 
            // toolStripMenuItemScale
            // 
            this.toolStripMenuItemScale.Checked = true;
            this.toolStripMenuItemScale.CheckOnClick = true;
            this.toolStripMenuItemScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItemScale.Name = "toolStripMenuItemScale";
            this.toolStripMenuItemScale.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItemScale.Text = "Fit Video to Window";
            this.toolStripMenuItemScale.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItem50.Text = "50 %";
            this.toolStripMenuItem50.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem100
            // 
            this.toolStripMenuItem100.Name = "toolStripMenuItem100";
            this.toolStripMenuItem100.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItem100.Text = "100 %";
            this.toolStripMenuItem100.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // toolStripMenuItem200
            // 
            this.toolStripMenuItem200.Name = "toolStripMenuItem200";
            this.toolStripMenuItem200.Size = new System.Drawing.Size(181, 22);
            this.toolStripMenuItem200.Text = "200 %";
            this.toolStripMenuItem200.Click += new System.EventHandler(this.changeScaleToolStripMenuItem_Click);
            // 
            // timerLiveImage
            // 
            this.timerLiveImage.Interval = 200;
            this.timerLiveImage.Tick += new System.EventHandler(this.timerLiveImage_Tick);
            // 
            // UserControlImage_DualCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.pictureBoxImage);
            this.Name = "UserControlImage_DualCamera";
            this.Size = new System.Drawing.Size(284, 221);
            this.SizeChanged += new System.EventHandler(this.pictureBoxImage_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
    
        private void changeScaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // All four menu items share this handler. The clicked item becomes the only checked
            // one and sets scaleMode to 0 through 3, then the picture box is resized.
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            if (item == this.toolStripMenuItemScale)
            {
                this.scaleMode = 0;
                this.toolStripMenuItemScale.Checked = true;
                this.toolStripMenuItem50.Checked = false;
                this.toolStripMenuItem100.Checked = false;
                this.toolStripMenuItem200.Checked = false;
            }
            else if (item == this.toolStripMenuItem50)
            {
                this.scaleMode = 1;
                this.toolStripMenuItemScale.Checked = false;
                this.toolStripMenuItem50.Checked = true;
                this.toolStripMenuItem100.Checked = false;
                this.toolStripMenuItem200.Checked = false;
            }
            else if (item == this.toolStripMenuItem100)
            {
                this.scaleMode = 2;
                this.toolStripMenuItemScale.Checked = false;
                this.toolStripMenuItem50.Checked = false;
                this.toolStripMenuItem100.Checked = true;
                this.toolStripMenuItem200.Checked = false;
            }
            else if (item == this.toolStripMenuItem200)
            {
                this.scaleMode = 3;
                this.toolStripMenuItemScale.Checked = false;
                this.toolStripMenuItem50.Checked = false;
                this.toolStripMenuItem100.Checked = false;
                this.toolStripMenuItem200.Checked = true;
            }
            this.ScalePictureBox();
        }

        private void ScalePictureBox()
        {
            try
            {
                // Fixed modes size the picture box from imageSize and centre it, so a 752 by 480
                // image gives 376 by 240 at 50 % and 1504 by 960 at 200 %.
                this.pictureBoxImage.SizeMode = PictureBoxSizeMode.StretchImage;
                switch (this.scaleMode)
                {
                    case 0:
                        this.pictureBoxImage.Dock = DockStyle.Fill;
                        break;
                    case 1:
                        this.pictureBoxImage.Dock = DockStyle.None;
                        this.pictureBoxImage.Width = this.imageSize.Width / 2;
                        this.pictureBoxImage.Height = this.imageSize.Height / 2;
                        break;
                    case 2:
                        this.pictureBoxImage.Dock = DockStyle.None;
                        this.pictureBoxImage.Width = this.imageSize.Width;
                        this.pictureBoxImage.Height = this.imageSize.Height;
                        break;
                    case 3:
                        this.pictureBoxImage.Dock = DockStyle.None;
                        this.pictureBoxImage.Width = this.imageSize.Width * 2;
                        this.pictureBoxImage.Height = this.imageSize.Height * 2;
                        break;
                    default:
                        this.pictureBoxImage.Dock = DockStyle.Fill;
                        break;
                }

                Point loc = new Point((this.Width - this.pictureBoxImage.Width) / 2, (this.Height - this.pictureBoxImage.Height) / 2);
                // A box larger than the control is pinned to the top-left corner instead of being
                // given a negative position.
                if (loc.X < 0) loc.X = 0;
                if (loc.Y < 0) loc.Y = 0;
                this.pictureBoxImage.Location = loc;
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "ScalePictureBox " + ex.Message, LogStatus.ERROR);
            }

        }
		#endregion

        
        /// <summary>
        /// Creates the full-screen form once and reuses it afterwards. It moves the overlay engine
        /// onto the form's picture box and hides this control's top-level form. bFullMode is set in
        /// finally, so frames go to the full-screen box even if showing the form threw.
        /// </summary>
        public void SetFullScreenMode()
        {
            try
            {
                if (this.fullScreen == null)
                {
                    this.fullScreen = new FullScreenForm_DualCamera(this); ;
                }

                // The form starts blank, and the next frame tick fills it.
                this.fullScreen.pictureBox.Image = null;
                this.fullScreen.Show();
                if (this.stillOverlayEngine != null)
                {
                    this.stillOverlayEngine.ImagePanel = this.fullScreen.pictureBox;
                }
            }
            catch (Exception)
            { }
            finally
            {
                Control parent = this.TopLevelControl;
                parent.Hide();
                this.bFullMode = true;
            }

        }

        /// <summary>
        /// Reverse of SetFullScreenMode: shows the top-level form again, moves the overlay engine
        /// back and hides the full-screen form, which is kept for reuse. fullScreen must already
        /// exist, because the finally block calls Hide on it.
        /// </summary>
        public void SetWindowMode()
        {
            try
            {

                // The window's picture box is cleared, so it shows nothing until the next frame
                // tick assigns bitmap0.
                this.pictureBoxImage.Image = null;

                Control parent = this.TopLevelControl;
                parent.Show();

                if (this.stillOverlayEngine != null)
                {
                    this.stillOverlayEngine.ImagePanel = this.pictureBoxImage;
                }
            }
            catch (Exception ex)
            {
                Logger.Write("UserControlImage", "SetWindowMode " + ex.Message, LogStatus.ERROR);
            }
            finally
            {
                this.fullScreen.Hide();
                this.bFullMode = false;
            }
        }

        /// <summary>
        /// Wired to the control's own SizeChanged event, so the fixed-size modes are recentred
        /// whenever the control resizes.
        /// </summary>
        private void pictureBoxImage_SizeChanged(object sender, EventArgs e)
        {
            ScalePictureBox();
        }

        private void pictureBoxImage_DoubleClick(object sender, EventArgs e)
        {
			// Double-clicking enters full-screen mode only when a camera object is attached.
			if(this.vpc1_4_1_0 != null)
			{
                this.SetFullScreenMode();
			}
        }

        public Bitmap AddReticles(Bitmap bmp)
        {
            Bitmap transBmp = null;
            // GDI+ cannot draw into an indexed bitmap, so 8bpp input is converted to a 24-bit
            // copy. Any other format is drawn on in place and returned as the same object.
            if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                transBmp = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                transBmp = bmp.Clone(new Rectangle(0, 0, transBmp.Width, transBmp.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            else
            {
                transBmp = bmp;
            }
            Graphics g = Graphics.FromImage(transBmp);

            // Both reticles are drawn whatever their show flags, each as a full-width and a
            // full-height line through reticlePoint, leaving a 1-pixel margin at every edge.
            for (int i = 0; i < this.reticleIndex.Length; i++)
            {
                // The pen width is the numeric value of the width enum. The dash style alternates
                // 6 units drawn and 6 units blank.
                System.Drawing.Pen pen = new Pen( reticleColor[i], (float)(int)(this.reticleWidth[i]));
                if (this.reticleStyle[i] == OverlayPenStyle.DASH)
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    pen.DashPattern = new float[] { 6.0f, 6.0f };
                }
                else
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;


                Point pt2 = this.reticlePoint[i];
                g.DrawLine(pen, new Point(1, pt2.Y), new Point(transBmp.Width - 1, pt2.Y));
                g.DrawLine(pen, new Point(pt2.X, 1), new Point(pt2.X, transBmp.Height - 1));

            }

            return transBmp;

        }
    }
}
