/*
 * Windows Forms control that shows the live stream of the camera object taken from a
 * VPC14Component, keeps the latest frame in two bitmap slots, draws a tracking rectangle and two
 * reticle overlays, saves frames in several file formats, scales the view and switches to a
 * full-screen form. Start and Restart program the camera region (ROA), allocate the slots and
 * start a thread that registers a stream callback. The callbacks copy or convert each frame,
 * mirror it and hand it to the visible picture box, guarded by bmpResetEvent, which the paint
 * handlers and StartLiveImage also take. A timer compares the last callback time with
 * liveImageTimeout to switch isLive and raise LiveStreamChanged or LiveStreamError. VpcComponent
 * must be set before Start, SaveOverlayParams or LoadOverlayParams, since they read its camera
 * object, limits and CameraIndex.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using VPCSpacev1_4_1_0;
using System.Runtime.InteropServices;
using de.belderio.VideoLibrary.Acquire;
using de.belderio.Media;
using de.belderio.Media.Overlay;
using de.belderio.Media.Overlay.BitmapOverlay;
using de.belderio.VideoLibrary.Common;
using de.belderio.VideoLibrary.Helpers;


namespace de.belderio.VPC14.Image
{
    // ----------------------------------- Ereignisse ----------------------------------------------
    // ----------------------------------- Klasse: UserControlImage --------------------------------
    /// <summary>
    /// User Control to display an image of the camera
    /// </summary>
    [ToolboxItem(true)]
    public partial class UserControlImage : UserControl
    {
        /// <summary>
        /// Source of the camera object and of CamParams.MinRoa/MaxRoa, which bound the region the
        /// camera reports and give the offset between camera and overlay coordinates. Only the
        /// VpcComponent setter assigns it, and the overlay, ini and ROA code read it without a null
        /// check.
        /// </summary>
        private VPC14Component vpcComponent;
        /// <summary>
        /// Camera object; null means no camera. Start then creates no callback delegate, RawBitmap
        /// returns null, ShowRect raises no TrackerRectChanged and a double-click does not open
        /// full screen.
        /// </summary>
        VPC vpc1_4_1_0 = null;

        /// <summary>
        /// Delegates are created in Start (RGB for color cameras, Raw2D otherwise) and later handed
        /// to the StreamCallback_*_Start calls by StartStreamCallback, so the instance the camera
        /// calls stays referenced by the control.
        /// </summary>
        private VPC.delImageCallback_RGBBitmap imageCallbackRgbVpc1_4_1_0 = null;
        private VPC.delImageCallback_MonoBitmap imageCallbackMonoVpc1_4_1_0 = null;
        private VPC.delImageCallback_Raw2D imageCallbackRawVpc1_4_1_0 = null;
        /// <summary>
        /// Used as a lock around the bitmap slots: each user calls WaitOne then Reset, and Set in a
        /// finally block. It starts signaled so the first waiter passes. Any path that takes it
        /// without a matching Set leaves every later callback, paint and StartLiveImage waiting
        /// forever.
        /// </summary>
        private AutoResetEvent bmpResetEvent = new AutoResetEvent(true);

        /// <summary>
        /// Current camera region in camera coordinates. StartLiveImage replaces it with the bounds
        /// the camera reports; it sizes the slots, the black image and the raw and mono bitmaps.
        /// </summary>
        private Rectangle roa = new Rectangle(1, 4, 748, 480);
        /// <summary>
        /// Reticle overlays are shown only while roa equals this rectangle. Start sets it to (1, 4,
        /// 752, 480), so after Start any region the camera returns other than that exact rectangle
        /// hides the reticles.
        /// </summary>
        private Rectangle defaultRoa = new Rectangle(1, 4, 748, 480);
        
        /// <summary>
        /// Created already owned by the constructing thread. Because a Mutex is re-entrant for its
        /// owner, SaveImage running on that same thread acquires it at once; any other thread waits
        /// up to the 100 ms timeout there.
        /// </summary>
        private Mutex mut = new Mutex(true);

        #region Events ------------------------------------------------------------------
        /// <summary>
        /// Raised by ShowRect and by rectTracker_RectChangedEvent with the rectangle in camera
        /// coordinates.
        /// </summary>
        public event RoaChangedEventHandler TrackerRectChanged;
        /// <summary>
        /// Raised by ShowReticle each time it runs, whether the reticle is being shown or hidden.
        /// </summary>
        public event ReticleChangedEventHandler ReticlePointChanged;
        public event CameraPlugEventHandler CameraPluggedInEvent;
        public event CameraPlugEventHandler SensorHeadPluggedInEvent;
        /// <summary>
        /// Raised on every live-image timer tick with "fps", so listeners can poll FramesPerSecond.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        #endregion Events ---------------------------------------------------------------
        #region Felder ------------------------------------------------------------------
        /// <summary>
        /// Two frame slots. bitmapToggle picks the one the Bitmap property returns: false gives
        /// bitmap0. The RGB callback alternates between them; the 8-bit raw callback fills both;
        /// StartLiveImage disposes and reallocates them.
        /// </summary>
        private Bitmap bitmap0 = null;
        private Bitmap bitmap1 = null;
        private bool bitmapToggle = false;
        /// <summary>
        /// Last 16-bit grayscale bitmap built by SaveImage for the TIFF16, TXT and Raw formats.
        /// </summary>
        private Bitmap rawImage = null;

        /// <summary>
        /// Thread that runs StartStreamCallback; StopLiveImage and Stop abort it.
        /// </summary>
        System.Threading.Thread startCallbackThread = null;

        private bool showTracker = false;
        /// <summary>
        /// Tracker rectangle in camera coordinates; ShowRect shifts it by MinRoa minus one to get
        /// overlay coordinates.
        /// </summary>
        private Rectangle trackerRect = new Rectangle(100, 100, 200, 200);
        /// <summary>
        /// Overlay handle of the tracker in stillOverlayEngine; -1 means no rectangle overlay
        /// exists.
        /// </summary>
        private int rectIndex = -1;

        /// <summary>
        /// Per-reticle state, index 0 and 1. reticlePoint is in image pixels; reticleIndex holds
        /// each overlay handle, -1 when none. Color, style and width are used by AddReticles when
        /// burning reticles into a saved image.
        /// </summary>
        private Point[] reticlePoint = new Point[2];
        private bool[] showReticle = new bool[2];
        private Color[] reticleColor = new Color[2];
        private OverlayPenStyle[] reticleStyle = new OverlayPenStyle[2];
        private OverlayPenWidth[] reticleWidth = new OverlayPenWidth[2];
        private int[] reticleIndex = new int[] { -1, -1 };

        /// <summary>
        /// Time of the last received frame from PerformanceTime.TimeStamp, in the same unit as
        /// liveImageTimeout. Zero until the first frame, so the first timer tick sees the whole
        /// timestamp as the gap.
        /// </summary>
        private double callbackTimeStamp = 0; // entspricht lastAcquisition
        /// <summary>
        /// Mean of the ten values in lastFps, produced by GetMeanFps.
        /// </summary>
        private double framesPerSecond = 0;
        private double[] lastFps = new double[10];
        /// <summary>
        /// Stored in the ini file under section LiveImage, key Timeout, shared by all cameras.
        /// </summary>
        private double liveImageTimeout = 1.0; // Timeout in Sekunden zwischen zwei Bildern im LiveImage-Timer, um einen Live-Stream zu interpretieren
        /// <summary>
        /// Callbacks hand frames to a picture box and the paint handlers draw only while this is
        /// true; StartLiveImage, StopLiveImage and the timer switch it and raise LiveStreamChanged.
        /// </summary>
        private bool isLive = false;

        private bool isColorCamera = false;
        /// <summary>
        /// Zoom choice from the context menu: 0 fill, 1 half, 2 full, 3 double of imageSize.
        /// </summary>
        private int scaleMode = 0;
        private Size imageSize;

        /// <summary>
        /// When true, frames and the overlay engine go to fullScreen.pictureBox instead of
        /// pictureBoxImage.
        /// </summary>
        private bool bFullMode = false;
        private FullScreenForm fullScreen = null;
        /// <summary>
        /// Mirror flags are read for each new frame in the callbacks and in MakeRawBitmap; frames
        /// already shown are not flipped again.
        /// </summary>
        private bool mirrorHorizontal = false;
        private bool mirrorVertical = false;
        private OperatingSystem os;
        /// <summary>
        /// Number appended to automatic file names when no timestamp is used; post-incremented per
        /// save, formatted with five digits (1 gives 00001).
        /// </summary>
        private int imageCounter = 1;

        /// <summary>
        /// Overlay engine that draws the tracker and reticles on the visible picture box; Start
        /// recreates it at the new ROA size, Stop closes it.
        /// </summary>
        private BaseOverlayEngine stillOverlayEngine = null;
        #endregion Felder ---------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlImage()
        {
            // Default reticle look: yellow and blue, dotted, Width2. These values are used only by
            // AddReticles; the overlay engine is always given Width4 and Dot by ShowReticle.
            reticleColor[0] = Color.Yellow;
            reticleColor[1] = Color.Blue;
            reticleStyle[0] = OverlayPenStyle.Dot;
            reticleStyle[1] = OverlayPenStyle.Dot;
            reticleWidth[0] = OverlayPenWidth.Width2;
            reticleWidth[1] = OverlayPenWidth.Width2;
            // InitializeComponent builds the designer controls used below, such as
            // pictureBoxImage, timerLiveImage and the scale menu items.
            InitializeComponent();
            os = Environment.OSVersion;
        }

        #region Eigenschaften -----------------------------------------------------------
        [ToolboxItem(true)]
        public VPC14Component VpcComponent
        {
            // Setting a component links both ways: the control takes the component's camera object
            // and registers itself as the component's ImageControl. Setting null clears only the
            // camera reference and keeps the earlier component for the ini and overlay code.
            set
            {
                if (value != null)
                {
                    vpcComponent = value;
                    vpc1_4_1_0 = vpcComponent.Vpc1_4_1_0;
                    vpcComponent.ImageControl = this;
                }
                else
                {
                    vpc1_4_1_0 = null;
                }
            }
        }
        [ToolboxItem(true)]
        public bool ShowRectangle
        {
            get
            {
                return showTracker;
            }
            // Setting the flag calls ShowRect at once, which adds or removes the rectangle overlay
            // and may raise TrackerRectChanged.
            set
            {
                showTracker = value;
                ShowRect();
            }
        }

        [ToolboxItem(true)]
        public bool ShowReticle1
        {
            get
            {
                return showReticle[0];
            }
            // Setting the flag calls ShowReticle(0) immediately; the overlay appears only if roa
            // equals defaultRoa.
            set
            {
                showReticle[0] = value;
                ShowReticle(0);
            }
        }

        [ToolboxItem(true)]
        public bool ShowReticle2
        {
            get
            {
                return showReticle[1];
            }
            // Same as ShowReticle1 for the second reticle, index 1.
            set
            {
                showReticle[1] = value;
                ShowReticle(1);
            }
        }
        public bool MirrorHorizontal
        {
            get
            {
                return mirrorHorizontal;
            }
            set
            {
                mirrorHorizontal = value;
            }
        }
        public bool MirrorVertical
        {
            get
            {
                return mirrorVertical;
            }
            set
            {
                mirrorVertical = value;
            }
        }
        /// <summary>
        /// Mean over the last ten frame intervals, updated by the callbacks and by timer ticks that
        /// see no frame.
        /// </summary>
        public double FramesPerSecond
        {
            get
            {
                return framesPerSecond;
            }
        }

        /// <summary>
        /// Rückgabe des aktuellen Bildes
        /// </summary>
        public Bitmap Bitmap
        {
            // Returns the slot last filled by the RGB callback, because that callback toggles and
            // then fills the slot the toggle now selects. The RGB callback disposes this instance
            // when it refills the slot two frames later, so a caller that keeps it should clone
            // it.
            get
            {
                if (!bitmapToggle)
                {
                    return bitmap0;
                }
                else
                {
                    return bitmap1;
                }
            }
        }
        /// <summary>
        /// Rückgabe des aktuellen RAW-Bildes
        /// </summary>
        public Bitmap RawBitmap
        {
            // Mono cameras only: pulls the current 8-bit raw frame and widens it to 16-bit with a
            // left shift of 4, so 255 becomes 4080. Color cameras or no camera give null;
            // MakeRawBitmap also gives null for data smaller than roa.
            get
            {
                if (!isColorCamera && vpc1_4_1_0 != null)
                {
                    byte[,] rawImageData = null;
                    rawImageData = vpc1_4_1_0.getRawImage();
                    return MakeRawBitmap(rawImageData, 4);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Rückgabe des aktuellen ImageSize
        /// </summary>
        public Size ImageSize
        {
            // Start sets this from the requested region before the camera may adjust it; Restart
            // sets it afterwards from the adjusted region. ScalePictureBox sizes the view from it.
            get
            {
                return imageSize;
            }
        }
        #endregion Eigenschaften --------------------------------------------------------

        #region Methoden ----------------------------------------------------------------
        /// <summary>
        /// Start des Livebildes
        /// </summary>
        public void Start(bool isColorCamera, ref Rectangle roa)
        {
            // Order matters: the callback delegate must exist before StartLiveImage starts the
            // stream thread, and the overlay engine is built only after StartLiveImage has
            // replaced roa with the camera's bounds. If StartLiveImage throws, the exception is
            // rethrown before the engine is recreated.
            try
            {
                this.isColorCamera = isColorCamera;
                if (vpc1_4_1_0 != null)
                {
                    // defaultRoa is reset on every start; the reticle overlays depend on roa
                    // matching it.
                    defaultRoa = new Rectangle(1, 4, 752, 480);
                    imageSize = roa.Size;
                    if (isColorCamera)
                    {
                        imageCallbackRgbVpc1_4_1_0 = new VPC.delImageCallback_RGBBitmap(getCallbackImageRgb);
                    }
                    else
                    {
                        imageCallbackRawVpc1_4_1_0 = new VPC.delImageCallback_Raw2D(getCallbackImageRaw2D);
                    }
                }
                // roa is passed by reference; on success it comes back as the region the camera
                // actually reports.
                StartLiveImage(ref roa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The previous engine is closed first so its overlays and handlers are released before
            // new ones are created.
            if (stillOverlayEngine != null)
            {
                stillOverlayEngine.Close();
                stillOverlayEngine = null;
            }
            if (!bFullMode)
            {
                // The engine is bound to whichever picture box is visible now; SetFullScreenMode
                // and SetWindowMode later move it.
                stillOverlayEngine = new BitmapOverlayEngine(pictureBoxImage, roa.Size, 10);
            }
            else
            {
                stillOverlayEngine = new BitmapOverlayEngine(fullScreen.pictureBox, roa.Size, 10);
            }
            // The tracker is hidden on each start, even if LoadOverlayParams turned it on; the
            // reticles keep their show flags and are redrawn if roa equals defaultRoa.
            showTracker = false;
            ShowRect();
            ShowReticle(0);
            ShowReticle(1);
        }
        public void StartLiveImageTimer()
        {
            // Stop before Start restarts the interval from now.
            timerLiveImage.Stop();
            timerLiveImage.Start();
        }
        public void StopLiveImageTimer()
        {
            timerLiveImage.Stop();
        }
        /// <summary>
        /// free all resources
        /// </summary>
        public void Stop()
        {
            // The flags are cleared before ShowRect and ShowReticle run so they remove the
            // overlays and report show = false while the engine still exists; the engine is closed
            // only afterwards.
            showTracker = false;
            showReticle[0] = false;
            showReticle[1] = false;
            ShowRect();
            ShowReticle(0);
            ShowReticle(1);
            if (stillOverlayEngine != null)
            {
                stillOverlayEngine.Close();
                stillOverlayEngine = null;
            }
            try
            {
                // StopLiveImage already stops the camera stream and aborts the thread; the abort
                // here repeats on the same thread object.
                StopLiveImage();
                if (startCallbackThread != null)
                {
                    Logger.Write(this.GetType().Name, "Abort Thread");
                    startCallbackThread.Abort();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Livebild mit neuer ROA neu starten.
        /// </summary>
        /// <param name="roa"></param>
        public void Restart(ref Rectangle roa)
        {
            try
            {
                // Stream stopped first, then full screen left: SetWindowMode moves the overlay
                // engine back to pictureBoxImage and shows the main window before the full-screen
                // form is closed and dropped.
                StopLiveImage();
                if (fullScreen != null)
                {
                    if (bFullMode) SetWindowMode();
                    fullScreen.Close();
                    fullScreen = null;
                }
                StartLiveImage(ref roa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The overlay engine is kept here, unlike in Start, so it keeps the size given at
            // Start. Reticles are re-evaluated because a new roa that differs from defaultRoa
            // removes them.
            if (vpc1_4_1_0 != null)
            {
                ShowRect();
            }
            ShowReticle(0);
            ShowReticle(1);
            // Set from the adjusted roa, after StartLiveImage returned.
            imageSize = roa.Size;
        }
        /// <summary>
        /// Save overlay parameters (rectangle, reticlePoint)
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="allUsers"></param>
        public void SaveOverlayParams(string appName, bool allUsers)
        {
            // The ini path comes from the machine-wide application data folder when allUsers is
            // true, else the per-user one, plus a fixed subfolder and appName with ".ini".
            // Sections carry CameraIndex + 1, so camera 0 writes Roa1, Reticle1_1 and Reticle2_1.
            // If Open fails nothing is written; errors while writing are swallowed and the file is
            // still closed.
            string iniFile;
            Inifile myIni = new Inifile();

            if (allUsers)
            {
                iniFile = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini");
            }
            else
            {
                iniFile = (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini");
            }
            Console.WriteLine("UserControlImager - SaveOverlayParams: IniFileName = " + iniFile);

            if (myIni.Open(iniFile, Inifile.Modes.Write))
            {
                try
                {
                    // Show flags are stored as 0 or 1 through Convert.ToInt32(bool).
                    myIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showTracker));
                    myIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "X", trackerRect.X);
                    myIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Y", trackerRect.Y);
                    myIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Width", trackerRect.Width);
                    myIni.WriteInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Height", trackerRect.Height);

                    myIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showReticle[0]));
                    myIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "X", reticlePoint[0].X);
                    myIni.WriteInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", reticlePoint[0].Y);
                    
                    myIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", Convert.ToInt32(showReticle[1]));
                    myIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "X", reticlePoint[1].X);
                    myIni.WriteInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", reticlePoint[1].Y);

                    myIni.WriteDouble("LiveImage", "Timeout", liveImageTimeout, 1);
                }
                catch (Exception)
                {
                }
                finally
                {
                    myIni.Close();
                }
            }
        }
        /// <summary>
        /// Load overlay parameters (rectangle, reticlePoint)
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="allUsers"></param>
        public void LoadOverlayParams(string appName, bool allUsers)
        {
            // Reads the same sections as SaveOverlayParams into the fields only; overlays are not
            // redrawn until ShowRect or ShowReticle run, for example in Start. Missing keys give
            // tracker (101, 100, 148, 128), reticles (50, 50) and (60, 60) and a 1.0 timeout; any
            // nonzero Show value means true. If the file cannot be opened the fields stay
            // unchanged.
            string iniFile;
            Inifile myIni = new Inifile();

            if (allUsers)
            {
                iniFile = (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini");
            }
            else
            {
                iniFile = (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini");
            }

            if (myIni.Open(iniFile, Inifile.Modes.Read))
            {
                try
                {
                    showTracker = Convert.ToBoolean(myIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    trackerRect.X = myIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "X", 101);
                    trackerRect.Y = myIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 100);
                    trackerRect.Width = myIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Width", 148);
                    trackerRect.Height = myIni.ReadInt("Roa" + (vpcComponent.CameraIndex + 1).ToString(), "Height", 128);

                    showReticle[0] = Convert.ToBoolean(myIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    reticlePoint[0].X = myIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "X", 50);
                    reticlePoint[0].Y = myIni.ReadInt("Reticle1_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 50);
                    
                    showReticle[1] = Convert.ToBoolean(myIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Show", 0));
                    reticlePoint[1].X = myIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "X", 60);
                    reticlePoint[1].Y = myIni.ReadInt("Reticle2_" + (vpcComponent.CameraIndex + 1).ToString(), "Y", 60);

                    liveImageTimeout = myIni.ReadDouble("LiveImage", "Timeout", 1.0);
                }
                catch (Exception)
                {
                }
                finally
                {
                    myIni.Close();
                }
            }
        }
        /// <summary>
        /// Save image from controller
        /// </summary>
        /// <param name="parameter">
        /// The AppParams to store the image-settings
        /// </param>
        public void SaveImage(ref AppParams parameter)
        {
            // For a mono camera with a camera object, the raw frame is fetched first; its presence
            // decides below whether a dialog is shown and which writer is used.
            byte[,] rawImageData1 = null;
            ushort[,] rawImageData2 = null;
            if (!isColorCamera && vpc1_4_1_0 != null)
            {
                if (vpc1_4_1_0 != null)
                {
                    rawImageData1 = vpc1_4_1_0.getRawImage();
                }
                else { return; }
            }

            // The result of the 100 ms wait is kept in lockMutex, and the same flag later decides
            // whether ReleaseMutex is called; on the dialog path it is overwritten by the dialog
            // result.
            bool lockMutex = mut.WaitOne(100, true);
            // FilesaveDlg, wenn wir nicht vom AppParams kommen
            bool show = true;

            // With autoFilename set: a mono frame that has raw data is saved without a dialog; a
            // color camera saves without a dialog except for Raw, TIFF16 or TXT, which still open
            // the dialog; a mono camera with no raw data returns without saving. Without
            // autoFilename the dialog is always shown.
            if (parameter.autoFilename)
            {
                if (rawImageData1 == null && rawImageData2 == null)
                {
                    if (isColorCamera)
                    {
                        if (parameter.storageFormatIndex == (int)SaveFormat.Raw || parameter.storageFormatIndex == (int)SaveFormat.TIFF16 || parameter.storageFormatIndex == (int)SaveFormat.TXT)
                        {
                            show = true;
                        }
                        else
                        {
                            show = false;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    show = false;
                }
            }

            bool saveResult = true;
            string tmpFileName = "";
            if (show)
            {
                System.Windows.Forms.SaveFileDialog tmpDlg = new System.Windows.Forms.SaveFileDialog();
                // FilterIndex is 1-based, hence the +1; format index 0 preselects the first filter
                // entry.
                tmpDlg.FilterIndex = parameter.storageFormatIndex + 1;
                if (rawImageData1 == null && rawImageData2 == null)
                {
                    // Only the four bitmap formats plus "All files" are offered in this branch.
                    tmpDlg.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|All files (*.*)|*.*";
                }
                else
                {
                    if (vpc1_4_1_0 != null)
                    {
                        tmpDlg.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|All files (*.*)|*.*";
                    }
                    else
                    {
                        tmpDlg.Filter = "BMP files|*.bmp|TIF files|*.tif|JPG files|*.jpg|PNG files|*.png|RAW files|*.raw|TXT files|*.txt|TIFF16 files|*.tiff|All files (*.*)|*.*";
                    }
                }
                // Cancel returns at once without saving.
                lockMutex = (DialogResult.OK == tmpDlg.ShowDialog());
                if (!lockMutex) { return; }
                tmpFileName = tmpDlg.FileName;
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(tmpFileName);
                // A name typed without extension gets ".bmp", so "frame" becomes "frame.bmp".
                if (fileInfo.Extension.Length == 0)
                {
                    tmpFileName += ".bmp";
                    fileInfo = new System.IO.FileInfo(tmpFileName);
                }
                // The chosen folder, bare name and format are written back into parameter, so a
                // later automatic save reuses them.
                parameter.storageFolderRoot = fileInfo.DirectoryName;
                parameter.storageName = fileInfo.Name.Replace(fileInfo.Extension, "");
                // The match is case-sensitive: ".BMP" or ".Png" leaves storageFormatIndex
                // unchanged.
                switch (fileInfo.Extension)
                {
                    case ".bmp":
                        parameter.storageFormatIndex = (int)SaveFormat.BMP;
                        break;
                    case ".tif":
                        parameter.storageFormatIndex = (int)SaveFormat.TIF;
                        break;
                    case ".jpg":
                        parameter.storageFormatIndex = (int)SaveFormat.JPG;
                        break;
                    case ".png":
                        parameter.storageFormatIndex = (int)SaveFormat.PNG;
                        break;
                    case ".raw":
                        parameter.storageFormatIndex = (int)SaveFormat.Raw;
                        break;
                    case ".txt":
                        parameter.storageFormatIndex = (int)SaveFormat.TXT;
                        break;
                    case ".tiff":
                        parameter.storageFormatIndex = (int)SaveFormat.TIFF16;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Dateiname aus AppParams
                DateTime timeStamp = DateTime.Now;
                // Automatic name = folder (created if missing) + storageName + counter or
                // timestamp + extension. Example: folder "shots", name "cam", no timestamp,
                // imageCounter 7, PNG gives "shots\cam00007.png" and the counter becomes 8. With
                // an empty storageName the counter follows a backslash directly.
                tmpFileName = parameter.storageFolderRoot;

                if (!System.IO.Directory.Exists(tmpFileName))
                {
                    System.IO.Directory.CreateDirectory(tmpFileName);
                }
                if (parameter.storageName != "")
                {
                    tmpFileName = System.IO.Path.Combine(tmpFileName, parameter.storageName);
                }
                else
                {
                    tmpFileName = tmpFileName + "\\";
                }
                if (!parameter.storageUseTimeStamp)
                {
                    tmpFileName = tmpFileName + (imageCounter++).ToString("00000");
                }
                else
                {
                    // Timestamp down to milliseconds in the given pattern, so saves within the
                    // same millisecond get the same name.
                    tmpFileName = tmpFileName + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff");
                }
                // Any format index not listed falls back to ".bmp".
                string extension = ".bmp";
                switch (parameter.storageFormatIndex)
                {
                    case (int)SaveFormat.BMP:
                        break;
                    case (int)SaveFormat.TIF:
                        extension = ".tif";
                        break;
                    case (int)SaveFormat.JPG:
                        extension = ".jpg";
                        break;
                    case (int)SaveFormat.PNG:
                        extension = ".png";
                        break;
                    case (int)SaveFormat.Raw:
                        extension = ".raw";
                        break;
                    case (int)SaveFormat.TXT:
                        extension = ".txt";
                        break;
                    case (int)SaveFormat.TIFF16:
                        extension = ".tiff";
                        break;
                    default:
                        break;
                }
                tmpFileName = tmpFileName + extension;
            }

            if (!saveResult) { return; }

            // loadSizeIndex 1 means keepSize, which is passed on to the BitmapToolbox writers.
            bool keepSize = (parameter.loadSizeIndex == 1);

            string fileExtension  = System.IO.Path.GetExtension(tmpFileName);

            // TIFF16 and TXT widen 8-bit raw data with a shift of 8, so 255 becomes 65280 and the
            // full 16-bit range is used.
            if (parameter.storageFormatIndex == (int)SaveFormat.TIFF16)
            {
                if (rawImageData1 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData1, 8);
                }
                else if (rawImageData2 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData2, 6);
                }
                BitmapToolbox.SaveTiff16Bitmap(tmpFileName, rawImage, keepSize);
            }
            else if (parameter.storageFormatIndex == (int)SaveFormat.TXT)
            {
                if (rawImageData1 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData1, 8);
                }
                else if (rawImageData2 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData2, 6);
                }
                BitmapToolbox.SaveTXTBitmap(tmpFileName, rawImage);
            }
            else if (parameter.storageFormatIndex == (int)SaveFormat.Raw)
            {
                // The Raw format uses a shift of 4 for 8-bit data, so 255 becomes 4080, the same
                // scaling as RawBitmap.
                if (rawImageData1 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData1, 4);
                }
                else if (rawImageData2 != null)
                {
                    rawImage = MakeRawBitmap(rawImageData2, 2);
                }
                EngineParam imageFormat = new EngineParam();
                imageFormat.jpegQuality = 100;
                imageFormat.overlayOption = 0;
                BitmapToolbox.SaveBitmap(tmpFileName, rawImage, imageFormat);
            }
            else
            {
                // Bitmap formats save the current slot with the shown reticles drawn in by
                // AddReticles; the clone is written and then disposed.
                EngineParam imageFormat = new EngineParam();
                imageFormat.jpegQuality = 100;
                imageFormat.overlayOption = 0;
                if (!bitmapToggle)
                {
                    Bitmap image = (Bitmap)AddReticles(bitmap0).Clone();
                    BitmapToolbox.SaveBitmap(tmpFileName, image, keepSize, imageFormat);
                    image.Dispose();
                }
                else
                {
                    Bitmap image = (Bitmap)AddReticles(bitmap1).Clone();
                    BitmapToolbox.SaveBitmap(tmpFileName, image, keepSize, imageFormat);
                    image.Dispose();
                }
            }
            Logger.Write(this.GetType().Name, "Bitmap saved: " + tmpFileName, 0);

            // Released only when lockMutex is true at this point.
            if (lockMutex)
            {
                mut.ReleaseMutex();
            }
        }
        /// <summary>
        /// Create a 16bit Grayscale Bitmap out of a 2 byte image
        /// </summary>
        /// <param name="imageData">Two dimensional array with imagedata</param>
        /// <param name="shift">Integer value to shift the data</param>
        /// <returns>Monochrome 16bit Bitmap</returns>
        private Bitmap MakeRawBitmap(ushort[,] imageData, int shift)
        {
            // Builds a 16-bit grayscale bitmap of roa size from 16-bit samples, each shifted left
            // by shift and cut to 16 bits; a 10-bit value of 1023 with shift 6 gives 65472. Null
            // data or fewer elements than roa.Width × roa.Height gives null, as does any
            // exception, which is logged. The bitmap's Tag carries a RawInfoHeader with the size
            // and codec.
            try
            {
                if (imageData == null)
                {
                    return null;
                }
                if (imageData.Length < (roa.Height * roa.Width))
                {
                    return null;
                }
                Bitmap newBitmap = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                RawInfoHeader rInfo = new RawInfoHeader();
                rInfo.width = roa.Width;
                rInfo.height = roa.Height;
                rInfo.tallevoRawCodec = (short)RawCodec.TALLEVO_RAW_16_BIT_BGR555;
                System.Drawing.Imaging.BitmapData data = newBitmap.LockBits(new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);

                unsafe
                {
                    ushort* tmpPtr = (ushort*)((System.IntPtr)data.Scan0);
                    if (!mirrorVertical)
                    {
                        // Unmirrored: source pixel (row, col) goes to the same flat index row ×
                        // width + col.
                        for (int iRow = 0; iRow < roa.Height; iRow++)
                        {
                            if (!mirrorHorizontal)
                            {
                                for (int iCol = 0; iCol < roa.Width; iCol++)
                                {
                                    tmpPtr[(iRow * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                            else
                            {
                                // Horizontal mirror: source column c lands in column width − 1 −
                                // c, so with width 752 column 0 goes to 751.
                                for (int iCol = roa.Width - 1; iCol >= 0; iCol--)
                                {
                                    tmpPtr[(iRow * roa.Width + (roa.Width - 1 - iCol))] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Vertical mirror: source row r lands in row height − 1 − r; the inner
                        // branches apply the horizontal mirror the same way.
                        for (int iRow = roa.Height - 1; iRow >= 0; iRow--)
                        {
                            if (!mirrorHorizontal)
                            {
                                for (int iCol = 0; iCol < roa.Width; iCol++)
                                {
                                    tmpPtr[((roa.Height - 1 - iRow) * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                            else
                            {
                                for (int iCol = roa.Width - 1; iCol >= 0; iCol--)
                                {
                                    tmpPtr[((roa.Height - 1 - iRow) * roa.Width + (roa.Width - 1 - iCol))] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                        }
                    }
                }

                newBitmap.UnlockBits(data);
                newBitmap.Tag = rInfo;
                return newBitmap;
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "MakeRawBitmap: " + ex.Message, Logger.Error);
                return null;
            }
        }
        /// <summary>
        /// Create a 16bit Grayscale Bitmap out of a 1 byte image
        /// </summary>
        /// <param name="imageData">Two dimensional array with imagedata</param>
        /// <param name="shift">Integer value to shift the data</param>
        /// <returns></returns>
        private Bitmap MakeRawBitmap(byte[,] imageData, int shift)
        {
            // Same checks, format and Tag as the 16-bit overload, but each 8-bit sample is shifted
            // left by shift into a 16-bit pixel; with shift 4, 200 becomes 3200. Callers use 4 and
            // 8.
            try
            {
                if (imageData == null)
                {
                    return null;
                }
                if (imageData.Length < (roa.Height * roa.Width))
                {
                    return null;
                }
                Bitmap newBitmap = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);
                RawInfoHeader rInfo = new RawInfoHeader();
                rInfo.width = roa.Width;
                rInfo.height = roa.Height;
                rInfo.tallevoRawCodec = (short)RawCodec.TALLEVO_RAW_16_BIT_BGR555;
                System.Drawing.Imaging.BitmapData data = newBitmap.LockBits(new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format16bppGrayScale);

                unsafe
                {
                    ushort* tmpPtr = (ushort*)((System.IntPtr)data.Scan0);
                    if (!mirrorVertical)
                    {
                        for (int iRow = 0; iRow < roa.Height; iRow++)
                        {
                            if (!mirrorHorizontal)
                            {
                                for (int iCol = 0; iCol < roa.Width; iCol++)
                                {
                                    tmpPtr[(iRow * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                            else
                            {
                                for (int iCol = roa.Width - 1; iCol >= 0; iCol--)
                                {
                                    tmpPtr[(iRow * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int iRow = roa.Height - 1; iRow >= 0; iRow--)
                        {
                            if (!mirrorHorizontal)
                            {
                                for (int iCol = 0; iCol < roa.Width; iCol++)
                                {
                                    tmpPtr[(iRow * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                            else
                            {
                                for (int iCol = roa.Width - 1; iCol >= 0; iCol--)
                                {
                                    tmpPtr[(iRow * roa.Width + iCol)] = (ushort)(imageData[iRow, iCol] << shift);
                                }
                            }
                        }
                    }
                }

                newBitmap.UnlockBits(data);
                newBitmap.Tag = rInfo;
                return newBitmap;
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "MakeRawBitmap: " + ex.Message, Logger.Error);
                return null;
            }
        }

        #region Camera-Callback ----- BmpMode
        /// <summary>
        /// Region the camera reported at the last successful start, in camera coordinates.
        /// </summary>
        public Rectangle Roa
        {
            get
            {
                return roa;
            }
        }

        /// <summary>
        /// This method is responsible for starting the callback device thread.
        /// This thread is used for retrieving RGB/Raw bitmap objects to the host PC for further processing.
        /// This thread will be used until one of the following modes are requested:
        ///     a) Still image, 
        ///     b) ROA tracking.
        /// Caution: If the camera is a VPC-8xx model and the Stream-Callback
        /// is added after a setCameraROIBounds, it will allocate Bitmaps
        /// that do not really fit the ROA but the entire sensor area.
        /// When the ROA is changed, the old Bitmaps are not disposed when new Bitmaps
        /// with the new ROA are allocated. This causes a memory leak.
        /// If the Stream-Callback is added first and then the setCameraROIBounds-method
        /// is called, disposing of the old bitmaps will occur and there is no memory leak.
        /// To prevent this memory leak in both cases (Stream-Callback first or afterwards),
        /// a new Stream-Callback with new Bitmaps has to be added each time (!) the ROA changes !!!
        /// </summary>
        private void StartStreamCallback()
        {
            // Runs on startCallbackThread and registers the stream delegate that matches the
            // camera type. On an exception it logs and stops that same stream; nothing is
            // rethrown, so the thread that started it is not told.
            try
            {
                Logger.Write(this.GetType().Name, "StartStreamCallback");

                if (vpc1_4_1_0 != null)
                {
                    if (isColorCamera)
                    {
                        vpc1_4_1_0.StreamCallback_RGBBitmap_Start(imageCallbackRgbVpc1_4_1_0);
                    }
                    else
                    {
                        vpc1_4_1_0.StreamCallback_Raw2D_Start(imageCallbackRawVpc1_4_1_0);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "StreamCallback_Start: " + ex.Message);
                if (vpc1_4_1_0 != null)
                {
                    if (isColorCamera)
                    {
                        vpc1_4_1_0.StreamCallback_RGBBitmap_Stop();
                    }
                    else
                    {
                        vpc1_4_1_0.StreamCallback_Raw2D_Stop();
                    }
                }
            }
            finally
            {
                Logger.Write(this.GetType().Name, "Ende StartStreamCallback-Thread");
            }
        }
        /// <summary>
        /// This method is responsible for starting the lifeImage thread.
        /// It will be started when building the application or after a pushbutton-event.
        /// This thread is used for displaying lifeImages to the user screen continuously.
        /// </summary>
        /// <param name="roa"></param>
        private void StartLiveImage(ref Rectangle roa)
        {
            // Order: a 100 ms pause, then the bitmap lock is taken so no callback or paint uses
            // the slots while they are disposed, then the camera region is set, then new slots and
            // the stream thread are created.
            try
            {
                System.Threading.Thread.Sleep(100);

                #region Turn off Callback
                try
                {
                    bmpResetEvent.WaitOne();
                    bmpResetEvent.Reset(); // Mutex blockieren
                    // hier nichts, nur Locking
                    if (bitmap0 != null)
                    {
                        bitmap0.Dispose();
                    }
                    bitmap0 = null;
                    if (bitmap1 != null)
                    {
                        bitmap1.Dispose();
                    }
                    bitmap1 = null;
                }
                catch (Exception ex)
                {
                    Logger.Write(this.GetType().Name, "pictureBoxImage_Paint: " + ex.Message, Logger.Error);
                }
                finally
                {
                    bmpResetEvent.Set(); // Mutex freigeben
                }
                #endregion
                #region Camera UROI
                bool success = false;
                int[] camRoa = new int[4] { 0, 0, 0, 0 };
                if (vpc1_4_1_0 != null)
                {
                    Logger.Write(this.GetType().Name, "setCameraROIBounds: " + roa.Top + ", " + roa.Left + ", " + roa.Width + ", " + roa.Height);
                    // setCameraROIBounds takes top, left, width, height. If it fails, the method
                    // beeps and returns with success false: no stream is started, isLive is not
                    // changed and no exception is raised.
                    if (vpc1_4_1_0.setCameraROIBounds(roa.Top, roa.Left, roa.Width, roa.Height))
                    {
                        success = true;
                        // getCameraROIBounds returns [top, left, width, height], as the checks and
                        // tmpROA below read it.
                        camRoa = vpc1_4_1_0.getCameraROIBounds();
                    }
                    else
                    {
                        Logger.Write(this.GetType().Name, "Fehler in setCameraROIBounds (" + roa.Top + ", " + roa.Left + ", " + roa.Width + ", " + roa.Height + ")", Logger.Error);
                        Console.Beep(1200, 10);
                    }
                }
                #endregion Camera UROI
                if (success == true)
                {
                    #region Callback
                    Logger.Write(this.GetType().Name, "getCameraROIBounds: " + camRoa[0].ToString() + ", " + camRoa[1].ToString() + ", " + camRoa[2].ToString() + ", " + camRoa[3].ToString());
                    // Each reported value must lie within CamParams.MinRoa and MaxRoa; otherwise
                    // the exception goes to the catch below, which clears isLive, stops the timer
                    // and rethrows.
                    if (camRoa[0] < vpcComponent.CamParams.MinRoa.Y || camRoa[0] > vpcComponent.CamParams.MaxRoa.Y ||
                        camRoa[1] < vpcComponent.CamParams.MinRoa.X || camRoa[1] > vpcComponent.CamParams.MaxRoa.X ||
                        camRoa[2] < vpcComponent.CamParams.MinRoa.Width || camRoa[2] > vpcComponent.CamParams.MaxRoa.Width ||
                        camRoa[3] < vpcComponent.CamParams.MinRoa.Height || camRoa[3] > vpcComponent.CamParams.MaxRoa.Height)
                    {
                        throw new Exception("Wrong ROA Size!");
                    }
                    // A reported region that differs from the requested one only beeps; the
                    // camera's bounds are then used for this.roa and handed back to the caller
                    // through ref.
                    Rectangle tmpROA = new Rectangle(camRoa[1], camRoa[0], camRoa[2], camRoa[3]);
                    if (tmpROA != roa)
                    {
                        Console.Beep(1500, 20);
                    }
                    this.roa = tmpROA;
                    roa = tmpROA;
                    // Fresh 24-bit slots at the new size exist before the stream thread starts, so
                    // the first callback finds them.
                    bitmap0 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    bitmap1 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    Logger.Write(this.GetType().Name, "Start Callback-Thread ");
                    startCallbackThread = new System.Threading.Thread(this.StartStreamCallback);
                    startCallbackThread.Start();
                    Logger.Write(this.GetType().Name, "Callback-Thread gestartet ");
                    // Reported live before any frame arrives; the timer turns it off if no frame
                    // comes within liveImageTimeout.
                    isLive = true;
                    if (LiveStreamChanged != null)
                    {
                        LiveStreamChanged(this, new LiveStreamEventArgs(isLive));
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "StartLiveImage: " + ex.Message, Logger.Error);
                isLive = false;
                if (LiveStreamChanged != null)
                {
                    LiveStreamChanged(this, new LiveStreamEventArgs(isLive));
                }
                timerLiveImage.Stop();
                throw ex;
            }
        }
        /// <summary>
        /// Puts a black bitmap of roa size into whichever picture box is visible; errors are only
        /// logged.
        /// </summary>
        public void ShowBlackImage()
        {
            try
            {
                Bitmap bmp = new Bitmap(roa.Width, roa.Height);
                Graphics gra = Graphics.FromImage(bmp);
                gra.FillRectangle(new SolidBrush(Color.Black), new Rectangle(new Point(0, 0), bmp.Size));
                gra.Dispose();
                if (!bFullMode)
                {
                    pictureBoxImage.Image = bmp;
                }
                else
                {
                    fullScreen.pictureBox.Image = bmp;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "ShowBlackImage " + ex.Message, Logger.Error);
            }
        }
        /// <summary>
        /// This method is responsible for stopping the lifeImage thread.
        /// The stop-method sets the bmp to a black image
        /// and stops the stream callback of the camera.
        /// </summary>
        private void StopLiveImage()
        {
            // The finally block stops the camera stream, waits 500 ms and aborts the callback
            // thread even when the steps above throw; the exception is rethrown after that.
            try
            {
                ShowBlackImage();

                timerLiveImage.Stop();
                isLive = false;
                if (LiveStreamChanged != null)
                {
                    LiveStreamChanged(this, new LiveStreamEventArgs(isLive));
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "StopLiveImage: " + ex.Message);
                throw ex;
            }
            finally
            {
                if (vpc1_4_1_0 != null)
                {
                    if (isColorCamera)
                    {
                        vpc1_4_1_0.StreamCallback_RGBBitmap_Stop();
                    }
                    else
                    {
                        vpc1_4_1_0.StreamCallback_Raw2D_Stop();
                    }
                }
                System.Threading.Thread.Sleep(500);
                if (startCallbackThread != null)
                {
                    Logger.Write(this.GetType().Name, "Abort Thread");
                    startCallbackThread.Abort();
                }
            }
        }

        /// <summary>
        /// Scratch total reused by GetMeanFps.
        /// </summary>
        private double sum = 0;

        /// <summary>
        /// Shifts the ten-entry history one slot toward the end, dropping the oldest, puts the new
        /// value at index 0 and returns the sum divided by 10. Entries still zero count too: the
        /// first call with 30 gives 3.0, and only after ten calls is it the true mean.
        /// </summary>
        private double GetMeanFps(double currentFps)
        {
            sum = 0;
            for (int i = lastFps.Length - 1; i > 0; i--)
            {
                lastFps[i] = lastFps[i - 1];
                sum += lastFps[i];
            }
            lastFps[0] = currentFps;
            sum += lastFps[0];
            return (sum / 10.0);
        }

        #region Events

        /// <summary>
        /// LiveStreamChanged is raised whenever isLive flips; LiveStreamError is raised on each
        /// tick that finds no recent frame while already not live.
        /// </summary>
        public event LiveStreamEventHandler LiveStreamChanged;
        public event LiveStreamEventHandler LiveStreamError;

        #endregion

        /// <summary>
        /// If the gap since the last frame exceeds liveImageTimeout (default 1 s), 1/gap is pushed
        /// into the fps average (a 2 s gap adds 0.5); a live stream is then blanked and marked not
        /// live, and a stream already not live raises LiveStreamError. A recent frame while not
        /// live marks it live. ValueChanged("fps") follows in every case.
        /// </summary>
        private void timerLiveImage_Tick(object sender, EventArgs e)
        {
            double timeSpan = PerformanceTime.TimeStamp - callbackTimeStamp;
            if (timeSpan > liveImageTimeout)
            {
                framesPerSecond = GetMeanFps(1.0/timeSpan);
                if (isLive)
                {
                    ShowBlackImage();

                    isLive = false;
                    if (LiveStreamChanged != null)
                    {
                        LiveStreamChanged(this, new LiveStreamEventArgs(isLive));
                    }
                }
                else
                {
                    if (LiveStreamError != null)
                    {
                        LiveStreamError(this, new LiveStreamEventArgs(isLive));
                    }
                }
            }
            else
            {
                if (!isLive)
                {
                    isLive = true;
                    if (LiveStreamChanged != null)
                    {
                        LiveStreamChanged(this, new LiveStreamEventArgs(isLive));
                    }
                }
            }
            if (ValueChanged != null)
            {
                ValueChanged(this, new ValueChangedEventArgs("fps"));
            }
        }

        /// <summary>
        /// Intern verwendete Callback-Methode für RGB-Image.
        /// Diese wird aufgerufen, sobald ein neues Bild existiert.
        /// </summary>
        /// <param name="imageData">RGB-Image vom Typ System.Drawing.Bitmap</param>
        public void getCallbackImageRgb(Bitmap imageData)
        {
            // Called by the camera for each RGB frame. Frame rate is updated before the lock; the
            // toggle then picks a slot, whose old bitmap is disposed and replaced by a clone of
            // the frame, so the control keeps its own copy. The slot is mirrored and, while live,
            // shown; finally always releases the lock. A null frame is logged and changes nothing,
            // not even the fps.
            if (imageData == null)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRgb: invalid image pointer", Logger.Error);
                return;
            }
            double tmpTimeStamp = PerformanceTime.TimeStamp;
            double timeSpan = tmpTimeStamp - callbackTimeStamp;
            framesPerSecond = GetMeanFps(1.0 / timeSpan);
            callbackTimeStamp = tmpTimeStamp;
            try
            {
                bitmapToggle = !bitmapToggle;
                if (!bitmapToggle)
                {
                    #region Mutex
                    try
                    {
                        bmpResetEvent.WaitOne();
                        bmpResetEvent.Reset();  // Mutex blockieren
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(this.GetType().Name, "getCallbackImageRgb: " + ex.Message);
                    }
                    #endregion
                    if (bitmap0 != null)
                    {
                        bitmap0.Dispose();
                        bitmap0 = null;
                    }
                    bitmap0 = (Bitmap)imageData.Clone();
                    // Both flags rotate by 180°, the same as flipping on both axes; Rotate180FlipX
                    // used for vertical alone equals a flip on the Y axis.
                    if (mirrorHorizontal && mirrorVertical)
                    {
                        bitmap0.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (mirrorHorizontal)
                    {
                        bitmap0.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    else if (mirrorVertical)
                    {
                        bitmap0.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                    if (bitmap0 != null && isLive)
                    {
                        if (!bFullMode)
                        {
                            pictureBoxImage.Image = bitmap0;
                        }
                        else
                        {
                            if (fullScreen != null)
                            {
                                fullScreen.pictureBox.Image = bitmap0;
                            }
                        }
                    }
                }
                else
                {
                    #region Mutex
                    try
                    {
                        bmpResetEvent.WaitOne();
                        bmpResetEvent.Reset();  // Mutex blockieren
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(this.GetType().Name, "getCallbackImageRgb: " + ex.Message);
                    }
                    #endregion
                    if (bitmap1 != null)
                    {
                        bitmap1.Dispose();
                        bitmap1 = null;
                    }
                    bitmap1 = (Bitmap)imageData.Clone();
                    if (mirrorHorizontal && mirrorVertical)
                    {
                        bitmap1.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (mirrorHorizontal)
                    {
                        bitmap1.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    else if (mirrorVertical)
                    {
                        bitmap1.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                    if (bitmap1 != null && isLive)
                    {
                        if (!bFullMode)
                        {
                            pictureBoxImage.Image = bitmap1;
                        }
                        else
                        {
                            if (fullScreen != null)
                            {
                                fullScreen.pictureBox.Image = bitmap1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRgb: " + ex.Message, Logger.Error);
            }
            finally
            {
                bmpResetEvent.Set(); // Mutex freigeben
            }
        }
        /// <summary>
        /// Converts a 2 dimensional byte array into a Bitmap with 256 shades of grey
        /// </summary>
        /// <param name="srcimage2d">Source image as byte values in a 2d array</param>
        /// <param name="outbitmap">Bitmap image object</param>
        private unsafe void Convert2Bitmap(byte[,] srcimage2d, ref System.Drawing.Bitmap outbitmap)
        {
            // Writes each gray byte into the blue, green and red bytes of a 24-bit pixel. Rows
            // start at row × Stride, so padding at the row end is skipped. The source must hold at
            // least height × width values or indexing throws after LockBits.
            int width = outbitmap.Width;
            int height = outbitmap.Height;

            if (srcimage2d == null)
                return;

            System.Drawing.Imaging.BitmapData srcbits = outbitmap.LockBits(new Rectangle(0, 0,
                                                                                        width, height),
                                                       System.Drawing.Imaging.ImageLockMode.ReadWrite,
                                                       System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            byte* dstptr = (byte*)((System.IntPtr)srcbits.Scan0);

            int dstpos = 0;

            for (int irow = 0; irow < height; irow++)
            {
                dstpos = irow * srcbits.Stride;
                for (int icol = 0; icol < width; icol++)
                {
                    byte value = srcimage2d[irow, icol];
                    dstptr[dstpos] = value;
                    dstptr[dstpos + 1] = value;
                    dstptr[dstpos + 2] = value;
                    dstpos += 3;
                }
            }

            outbitmap.UnlockBits(srcbits);
        }
        /// <summary>
        /// Intern verwendete Callback-Methode für SINGLE-Image im Format uint8.
        /// Diese wird aufgerufen, sobald ein neues Bild existiert.
        /// </summary>
        /// <param name="imagedata">SINGLE-Image im Format uint8</param>
        public void getCallbackImageRaw2D(byte[,] imagedata)
        {
            // Called by the camera for each 8-bit frame; the fps update is skipped when two frames
            // share a timestamp, so no division by zero occurs. Slots are allocated if missing,
            // the frame is converted into bitmap1 and cloned into bitmap0, and only bitmap0 is
            // mirrored and shown. bitmap1 keeps the unmirrored frame. Each step has its own try so
            // a failure still lets later steps and the final Set run.
            if (imagedata == null)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRaw2D: invalid image pointer", Logger.Error);
                return;
            }
            double tmpTimeStamp = PerformanceTime.TimeStamp;
            double timeSpan = tmpTimeStamp - callbackTimeStamp;
            if(timeSpan != 0)
            {
                framesPerSecond = GetMeanFps(1.0 / timeSpan);
            }
            callbackTimeStamp = tmpTimeStamp;
            try
            {
                #region Mutex
                try
                {
                    bmpResetEvent.WaitOne();
                    bmpResetEvent.Reset();  // Mutex blockieren
                }
                catch (Exception ex)
                {
                    Logger.Write(this.GetType().Name, "bmpResetEvent.Reset(): " + ex.Message, Logger.Error);
                }
                #endregion
                if (bitmap0 == null)
                {
                    bitmap0 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                }
                if (bitmap1 == null)
                {
                    bitmap1 = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                }
                try 
	            {	        
                    Convert2Bitmap(imagedata, ref bitmap1);
                    bitmap0 = (Bitmap)bitmap1.Clone();
	            }
	            catch (Exception ex)
	            {
                    Logger.Write(this.GetType().Name, "Convert2Bitmap: " + ex.Message, Logger.Error);
	            }
                try
                {
                    if (mirrorHorizontal && mirrorVertical)
                    {
                        bitmap0.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }
                    else if (mirrorHorizontal)
                    {
                        bitmap0.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    }
                    else if (mirrorVertical)
                    {
                        bitmap0.RotateFlip(RotateFlipType.Rotate180FlipX);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(this.GetType().Name, "Convert2Bitmap: " + ex.Message, Logger.Error);
                }
                try
                {
                    if (bitmap0 != null && isLive)
                    {
                        if (!bFullMode)
                        {
                            pictureBoxImage.Image = bitmap0;
                        }
                        else
                        {
                            if (fullScreen != null)
                            {
                                fullScreen.pictureBox.Image = bitmap0;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(this.GetType().Name, "pictureBoxImage.Image = bitmap0: " + ex.Message, Logger.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRaw2D: " + ex.Message, Logger.Error);
            }
            finally
            {
                bmpResetEvent.Set(); // Mutex freigeben
            }
        }
        /// <summary>
        /// Intern verwendete Callback-Methode für SINGLE-Image im Format uint16.
        /// Diese wird aufgerufen, sobald ein neues Bild existiert.
        /// </summary>
        /// <param name="imagedata">SINGLE-Image im Format uint16</param>
        public void getCallbackImageRaw2D10(ushort[,] imagedata)
        {
            // 16-bit frame variant: converts to an 8-bit indexed bitmap with MakeMonoBitmap,
            // mirrors it and shows it while live. bitmapToggle is forced to false so the Bitmap
            // property returns this frame. Errors are logged and not rethrown.
            if (imagedata == null)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRaw2D10: invalid image pointer", Logger.Error);
                return;
            }
            Logger.Write(this.GetType().Name, "getCallbackImageRaw2D10: " + imagedata.Length, Logger.Debug);
            double tmpTimeStamp = PerformanceTime.TimeStamp;
            double timeSpan = tmpTimeStamp - callbackTimeStamp;
            framesPerSecond = GetMeanFps(1.0 / timeSpan);
            callbackTimeStamp = tmpTimeStamp;
            try
            {
                bitmapToggle = false;
                bitmap0 = MakeMonoBitmap(imagedata);

                if (mirrorHorizontal && mirrorVertical)
                {
                    bitmap0.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                else if (mirrorHorizontal)
                {
                    bitmap0.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                else if (mirrorVertical)
                {
                    bitmap0.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                if (bitmap0 != null && isLive)
                {
                    if (!bFullMode)
                    {
                        pictureBoxImage.Image = bitmap0;
                    }
                    else
                    {
                        if (fullScreen != null)
                        {
                            fullScreen.pictureBox.Image = bitmap0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "getCallbackImageRaw2D10: " + ex.Message, Logger.Error);
            }
        }
        /// <summary>
        /// Create a 8bit Grayscale Bitmap
        /// </summary>
        /// <param name="imageData">Grayscale values stored in a 2 dimensional array </param>
        /// <returns>Bitmap with 256 shades of grey</returns>
        private unsafe Bitmap MakeMonoBitmap(byte[,] imageData)
        {
            // Builds an 8-bit indexed bitmap with a gray palette (entry i = RGB(i, i, i)) and
            // copies the data row by row. Null data or fewer elements than roa gives null. The row
            // copy assumes the array's row length equals roa.Width, because a byte[,] is stored
            // row-major and row i starts at flat element i × roa.Width (row 2 of a 752-wide frame
            // starts at 1504).
            try
            {
                if (imageData == null)
                {
                    return null;
                }
                if (imageData.Length < (roa.Height * roa.Width))
                {
                    return null;
                }
                Bitmap newBitmap = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                // setze Farbpalette f. 8bpp
                System.Drawing.Imaging.ColorPalette tmpPalette = newBitmap.Palette;
                for (int i = 0; i < tmpPalette.Entries.Length; i++)
                {
                    tmpPalette.Entries[i] = Color.FromArgb(i, i, i);
                }
                newBitmap.Palette = tmpPalette;

                System.Drawing.Imaging.BitmapData data = newBitmap.LockBits(new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

                IntPtr Ptr = data.Scan0;
                IntPtr byteArrayPtr = IntPtr.Zero;
                byte* tmpPtr = (byte*)((System.IntPtr)Ptr);
                IntPtr ptr = new IntPtr(tmpPtr);
                byteArrayPtr = Marshal.UnsafeAddrOfPinnedArrayElement(imageData, 0);  // It returns one big block of mem holding your square array
                for (int i = 0; i < roa.Height; i++)
                {
                    ptr = new IntPtr(tmpPtr);
                    byteArrayPtr = Marshal.UnsafeAddrOfPinnedArrayElement(imageData, i * roa.Width);
                    CopyMemory(ptr, byteArrayPtr, roa.Width);
                    tmpPtr += roa.Width;
                }

                newBitmap.UnlockBits(data);
                return newBitmap;
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "MakeMonoBitmap: " + ex.Message, Logger.Error);
                return null;
            }
        }
        /// <summary>
        /// Native RtlMoveMemory from kernel32, which copies Length bytes from Source to Destination
        /// and allows overlapping areas.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);
        /// <summary>
        /// Create a 8bit Grayscale Bitmap out of a 2 byte image
        /// </summary>
        /// <param name="imageData">Two dimensional array with imagedata</param>
        /// <returns>Monochrome Bitmap with 256 shades of grey</returns>
        private unsafe Bitmap MakeMonoBitmap(ushort[,] imageData)
        {
            // Converts 10-bit samples to 8 bits: shift right by 2, then keep the low byte. 1023
            // gives 255 and 512 gives 128; a value of 1024 or more wraps, since 1024 >> 2 is 256
            // and the mask leaves 0.
            try
            {
                if (imageData == null)
                {
                    return null;
                }
                if (imageData.Length < (roa.Height * roa.Width))
                {
                    return null;
                }
                Bitmap newBitmap = new Bitmap(roa.Width, roa.Height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
                // setze Farbpalette f. 8bpp
                System.Drawing.Imaging.ColorPalette tmpPalette = newBitmap.Palette;
                for (int i = 0; i < tmpPalette.Entries.Length; i++)
                {
                    tmpPalette.Entries[i] = Color.FromArgb(i, i, i);
                }
                newBitmap.Palette = tmpPalette;

                System.Drawing.Imaging.BitmapData data = newBitmap.LockBits(new System.Drawing.Rectangle(0, 0, newBitmap.Width, newBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

                byte* tmpPtr = (byte*)((System.IntPtr)data.Scan0);

                for (int iRow = 0; iRow < roa.Height; iRow++)
                {
                    for (int iCol = 0; iCol < roa.Width; iCol++)
                    {
                        uint tmpImg = (uint)imageData[iRow, iCol];
                        tmpImg = tmpImg >> 2; // 10 bit auf 8 bit
                        tmpImg = tmpImg & 0x000000ff;
                        tmpPtr[(iRow * roa.Width + iCol)] = Convert.ToByte(tmpImg);
                    }
                }

                newBitmap.UnlockBits(data);
                return newBitmap;
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "MakeMonoBitmap: " + ex.Message, Logger.Error);
                return null;
            }
        }
        /// <summary>
        /// Converts the tracker to overlay coordinates by subtracting MinRoa − 1: with MinRoa.X 5,
        /// X 100 becomes 96, and with MinRoa.X 1 nothing moves. An existing overlay and its handler
        /// are removed before a new one is added, so repeated calls never stack rectangles.
        /// TrackerRectChanged is raised only when a camera is present.
        /// </summary>
        private void ShowRect()
        {
            if (showTracker)
            {
                Rectangle overlayRect = trackerRect;
                overlayRect.X -= vpcComponent.CamParams.MinRoa.X - 1;
                overlayRect.Y -= vpcComponent.CamParams.MinRoa.Y - 1;
                if (stillOverlayEngine != null)
                {
                    if (rectIndex != -1)
                    {
                        // A new delegate to the same method on the same object compares equal to
                        // the one added, so the earlier handler is found and removed.
                        stillOverlayEngine.RemoveRectOverlayChangedEventHandler(rectIndex, new ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));
                        stillOverlayEngine.CloseOverlay(rectIndex);
                        rectIndex = -1;
                    }
                    rectIndex = stillOverlayEngine.AddRectOverlay(overlayRect, true, true, Color.Red, OverlayPenWidth.Width4, OverlayPenStyle.Solid);
                    stillOverlayEngine.AddRectOverlayChangedEventHandler(rectIndex, new ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));
                }
                if (vpc1_4_1_0 != null)
                {
                    if (TrackerRectChanged != null)
                    {
                        TrackerRectChanged(this, new RoaChangedEventArgs(trackerRect, showTracker));
                    }
                }
            }
            else
            {
                if (vpc1_4_1_0 != null)
                {
                    if (TrackerRectChanged != null)
                    {
                        TrackerRectChanged(this, new RoaChangedEventArgs(trackerRect, showTracker));
                    }
                }
                if (stillOverlayEngine != null && rectIndex != -1)
                {
                    stillOverlayEngine.RemoveRectOverlayChangedEventHandler(rectIndex, new ScaledRectMouseTracker.RectChangedEventHandler(rectTracker_RectChangedEvent));
                    stillOverlayEngine.CloseOverlay(rectIndex);
                    rectIndex = -1;
                }
            }
        }
        /// <summary>
        /// Inverse of ShowRect: adds MinRoa − 1 back, so overlay X 96 with MinRoa.X 5 gives 100 in
        /// camera coordinates. Raised even without a camera.
        /// </summary>
        private void rectTracker_RectChangedEvent(object sender, RectChangedEventArgs args)
        {
            trackerRect = args.rect;
            trackerRect.X += vpcComponent.CamParams.MinRoa.X - 1;
            trackerRect.Y += vpcComponent.CamParams.MinRoa.Y - 1;
            if (TrackerRectChanged != null)
            {
                TrackerRectChanged(this, new RoaChangedEventArgs(trackerRect, showTracker));
            }
        }
        /// <summary>
        /// Only indices 0 and 1 are handled; a higher number returns silently. A reticle is drawn
        /// only if its flag is set and roa equals defaultRoa; otherwise any overlay is removed.
        /// Both paths raise ReticlePointChanged.
        /// </summary>
        private void ShowReticle(int number)
        {
            if (number >= reticlePoint.Length)
            {
                return;
            }
            if (showReticle[number] && roa == defaultRoa)
            {
                // A point outside the image is moved to the centre on that axis: X 800 with width
                // 752 becomes 376.
                if (reticlePoint[number].X >= roa.Width)
                {
                    reticlePoint[number].X = roa.Width / 2;
                }
                if (reticlePoint[number].Y >= roa.Height)
                {
                    reticlePoint[number].Y = roa.Height / 2;
                }
                if (stillOverlayEngine != null)
                {
                    if (reticleIndex[number] != -1)
                    {
                        stillOverlayEngine.RemoveReticleOverlayChangedEventHandler(reticleIndex[number], new ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                        stillOverlayEngine.CloseOverlay(reticleIndex[number]);
                        reticleIndex[number] = -1;
                    }
                    // The overlay always uses Width4 and Dot, not the per-reticle width and style
                    // fields; only the color comes from reticleColor.
                    reticleIndex[number] = stillOverlayEngine.AddReticleOverlay(new ReticlePoint(reticlePoint[number], 0), true, true, reticleColor[number], OverlayPenWidth.Width4, OverlayPenStyle.Dot);
                    stillOverlayEngine.AddReticleOverlayChangedEventHandler(reticleIndex[number], new ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                }
                if (ReticlePointChanged != null)
                {
                    ReticlePointChanged(this, new ReticleChangedEventArgs(reticlePoint[number], showReticle[number], number));
                }
            }
            else if (!showReticle[number] || roa != defaultRoa)
            {
                if (ReticlePointChanged != null)
                {
                    ReticlePointChanged(this, new ReticleChangedEventArgs(reticlePoint[number], showReticle[number], number));
                }
                if (stillOverlayEngine != null && reticleIndex[number] != -1)
                {
                    stillOverlayEngine.RemoveReticleOverlayChangedEventHandler(reticleIndex[number], new ScaledPointMouseTracker.PointChangedEventHandler(reticleTracker_PointChangedEvent));
                    stillOverlayEngine.CloseOverlay(reticleIndex[number]);
                }
                reticleIndex[number] = -1;
            }
        }
        /// <summary>
        /// Registered and removed by ShowReticle; it has no body, so moving a reticle overlay does
        /// not change reticlePoint here.
        /// </summary>
        private void reticleTracker_PointChangedEvent(object sender, PointChangedEventArgs args)
        {
        }


        /// <summary>
        /// Draws overlays only while live. The bitmap lock keeps callbacks from swapping or
        /// disposing a slot while the overlay engine paints; an empty image releases the lock early
        /// and returns.
        /// </summary>
        private void pictureBoxImage_Paint(object sender, PaintEventArgs e)
        {
            if(!isLive)
            {
                return;
            }
            #region Mutex
            try
            {
                bmpResetEvent.WaitOne();
                bmpResetEvent.Reset();  // Mutex blockieren
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "pictureBoxImage_Paint: " + ex.Message, Logger.Error);
            }
            #endregion

            if (pictureBoxImage.Image == null)
            {
                bmpResetEvent.Set(); // Mutex freigeben
                return;
            }
            try
            {
                if (stillOverlayEngine != null)
                {
                    (stillOverlayEngine as BitmapOverlayEngine).control_Paint(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "pictureBoxImage_Paint: " + ex.Message, Logger.Error);
            }
            finally
            {
                bmpResetEvent.Set(); // Mutex freigeben
            }
        }

        /// <summary>
        /// Blocks the UI thread for 100 ms whenever the picture box's visibility changes.
        /// </summary>
        private void pictureBoxImage_VisibleChanged(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Full-screen counterpart of pictureBoxImage_Paint; here the empty-image check runs before
        /// the lock is taken.
        /// </summary>
        public void FullScreenImage_Paint(object sender, PaintEventArgs e)
        {
            if (!isLive)
            {
                return;
            }
            if (fullScreen.pictureBox.Image == null)
            {
                return;
            }
            #region Mutex
            try
            {
                bmpResetEvent.WaitOne();
                bmpResetEvent.Reset();  // Mutex blockieren
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "FullScreenImage_Paint: " + ex.Message);
            }
            #endregion

            try
            {
                if (stillOverlayEngine != null)
                {
                    (stillOverlayEngine as BitmapOverlayEngine).control_Paint(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "FullScreenImage_Paint: " + ex.Message, Logger.Error);
            }
            finally
            {
                bmpResetEvent.Set(); // Mutex freigeben
            }
        }
        #endregion

        /// <summary>
        /// Maps the four menu items to scaleMode 0 to 3 and keeps exactly one checked; an unknown
        /// sender leaves the mode as it is but still rescales.
        /// </summary>
        private void changeScaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == toolStripMenuItemScale)
            {
                scaleMode = 0;
                toolStripMenuItemScale.Checked = true;
                toolStripMenuItem50.Checked = false;
                toolStripMenuItem100.Checked = false;
                toolStripMenuItem200.Checked = false;
            }
            else if (item == toolStripMenuItem50)
            {
                scaleMode = 1;
                toolStripMenuItemScale.Checked = false;
                toolStripMenuItem50.Checked = true;
                toolStripMenuItem100.Checked = false;
                toolStripMenuItem200.Checked = false;
            }
            else if (item == toolStripMenuItem100)
            {
                scaleMode = 2;
                toolStripMenuItemScale.Checked = false;
                toolStripMenuItem50.Checked = false;
                toolStripMenuItem100.Checked = true;
                toolStripMenuItem200.Checked = false;
            }
            else if (item == toolStripMenuItem200)
            {
                scaleMode = 3;
                toolStripMenuItemScale.Checked = false;
                toolStripMenuItem50.Checked = false;
                toolStripMenuItem100.Checked = false;
                toolStripMenuItem200.Checked = true;
            }
            ScalePictureBox();
        }

        /// <summary>
        /// The image is always stretched to the box; with imageSize 752 × 480 mode 1 gives 376 ×
        /// 240 and mode 3 gives 1504 × 960. The box is then centred in the control, with negative
        /// offsets clamped to 0 so an oversized box starts at the top-left corner.
        /// </summary>
        private void ScalePictureBox()
        {
            try
            {
                pictureBoxImage.SizeMode = PictureBoxSizeMode.StretchImage;
                switch (scaleMode)
                {
                    case 0:
                        pictureBoxImage.Dock = DockStyle.Fill;
                        break;
                    case 1:
                        pictureBoxImage.Dock = DockStyle.None;
                        pictureBoxImage.Width = imageSize.Width / 2;
                        pictureBoxImage.Height = imageSize.Height / 2;
                        break;
                    case 2:
                        pictureBoxImage.Dock = DockStyle.None;
                        pictureBoxImage.Width = imageSize.Width;
                        pictureBoxImage.Height = imageSize.Height;
                        break;
                    case 3:
                        pictureBoxImage.Dock = DockStyle.None;
                        pictureBoxImage.Width = imageSize.Width * 2;
                        pictureBoxImage.Height = imageSize.Height * 2;
                        break;
                    default:
                        pictureBoxImage.Dock = DockStyle.Fill;
                        break;
                }
                Point tmpPnt = new Point((this.Width - pictureBoxImage.Width) / 2, (this.Height - pictureBoxImage.Height) / 2);
                if (tmpPnt.X < 0)
                {
                    tmpPnt.X = 0;
                }
                if (tmpPnt.Y < 0)
                {
                    tmpPnt.Y = 0;
                }
                pictureBoxImage.Location = tmpPnt;
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "ScalePictureBox " + ex.Message, Logger.Error);
            }
        }

        /// <summary>
        /// Creates the full-screen form once and reuses it. The overlay engine is moved to its
        /// picture box, so the callbacks and FullScreenImage_Paint draw there. The finally block
        /// hides the main window and sets bFullMode even when a step above failed, and such errors
        /// are swallowed.
        /// </summary>
        public void SetFullScreenMode()
        {
            try
            {
                if (fullScreen == null)
                {
                    fullScreen = new FullScreenForm(this);
                }
                fullScreen.pictureBox.Image = null;
                fullScreen.Show();
                if (stillOverlayEngine != null)
                {
                    stillOverlayEngine.ImagePanel = fullScreen.pictureBox;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.TopLevelControl.Hide();
                bFullMode = true;
            }
        }
        /// <summary>
        /// Reverse of SetFullScreenMode: clears the window's image, shows the main window and moves
        /// the overlay engine back. The finally block hides the full-screen form and clears
        /// bFullMode even after a logged error.
        /// </summary>
        public void SetWindowMode()
        {
            try
            {
                pictureBoxImage.Image = null;
                this.TopLevelControl.Show();
                if (stillOverlayEngine != null)
                {
                    stillOverlayEngine.ImagePanel = pictureBoxImage;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(this.GetType().Name, "SetWindowMode " + ex.Message, Logger.Error);
            }
            finally
            {
                fullScreen.Hide();
                bFullMode = false;
            }
        }
        /// <summary>
        /// Any size change of the picture box re-runs the scale and centring.
        /// </summary>
        private void pictureBoxImage_SizeChanged(object sender, EventArgs e)
        {
            ScalePictureBox();
        }
        private void pictureBoxImage_DoubleClick(object sender, EventArgs e)
        {
            // Full screen is only entered when a camera is present.
            if (vpc1_4_1_0 == null)
            {
                return;
            }
            SetFullScreenMode();
        }
        /// <summary>
        /// Ausgangspunkt für das Einfügen der Reticle ins Image:
        /// Erzeugt ein Bitmap mit eingezeichneten Reticles.
        /// </summary>
        /// <param name="bmp">Bitmap, auf das die Reticles gezeichnet werden</param>
        /// <returns></returns>
        public Bitmap AddReticles(Bitmap bmp)
        {
            // Returns a new bitmap owned by the caller; the input is left untouched. 8-bit indexed
            // input is cloned as 24-bit because GDI+ cannot create a Graphics on an indexed
            // format. Each shown reticle becomes a horizontal line at its Y and a vertical line at
            // its X, running from pixel 1 to size − 1, with the color, width and style fields.
            Bitmap bmp2 = null;
            if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                bmp2 = new Bitmap(bmp.Width, bmp.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                bmp2 = bmp.Clone(new System.Drawing.Rectangle(0, 0, bmp2.Width, bmp2.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            else
            {
                bmp2 = (Bitmap)bmp.Clone();
            }
            Graphics gr = Graphics.FromImage(bmp2);
            for (int i = 0; i < reticleIndex.Length; i++)
            {
                if (!showReticle[i])
                {
                    continue;
                }
                Point rPoint = reticlePoint[i];
                Pen tmpPen = new Pen(reticleColor[i], (float)(int)reticleWidth[i]);
                if (reticleStyle[i] == OverlayPenStyle.Dot)
                {
                    tmpPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                    // Custom dash of 6 on, 6 off; GDI+ scales dash lengths by the pen width.
                    tmpPen.DashPattern = new float[] { 6f, 6f };
                }
                else
                {
                    tmpPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                Point middle = reticlePoint[i];
                gr.DrawLine(tmpPen, new Point(1, middle.Y), new Point(bmp2.Width - 1, middle.Y));
                gr.DrawLine(tmpPen, new Point(middle.X, 1), new Point(middle.X, bmp2.Height - 1));
            }
            return bmp2;
        }
        #endregion Methoden -------------------------------------------------------------
    }
}
