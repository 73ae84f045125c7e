/*
 * Binds one camera to its parameter object and to an image control, and republishes the image
 * control's events under this component. The expected order is SetCamera, assigning ImageControl,
 * Start, then StartLiveImage; Stop and Release undo these steps. camParams and imageControl are
 * the shared state: Start and Reset attach handlers to the image control, and reticle, mirror and
 * region changes are written into camParams. Region changes go through the image control first, so
 * camParams stores the region the control actually applied, and lifecycle errors are rethrown to
 * the caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using de.belderio.VideoLibrary;
using de.belderio.VPC14;
using de.belderio.VPC14.Image;
using de.belderio.VideoLibrary.Common;

namespace de.belderio.VPC14
{
    [ToolboxItem(true)]
    public class VPC14Component_DualCamera : Component
    {
        /// <summary>
        /// Application name and user-scope flag passed to Start; Stop uses them again when saving
        /// the overlay parameters.
        /// </summary>
        string appName = "";
        
        Int32 cameraIndex = -1;
        VPCSpacev1_4_1_0.VPC vpc1_4_1_0 = null;
        /// <summary>
        /// True unless the parameters created in SetCamera report a monochrome sensor; false until
        /// SetCamera succeeds.
        /// </summary>
        Boolean isColorCamera;
        VPC14CamParams camParams = null;
        /// <summary>
        /// Assigned from outside through ImageControl; most methods skip their image work while it
        /// is null, so it has to be set before Start for handlers and overlay parameters to be
        /// attached.
        /// </summary>
        UserControlImage_DualCamera imageControl = null;
        
        Boolean allUsers = false;

        private System.ComponentModel.IContainer components = null;

        public event RoaChangedEventHandler TrackerRectChanged;

        #region profile

        public event RoaChangedEventHandler RoaChanged;

        public event EventHandler BeforeRoaChange;

        public event EventHandler AfterRoaChange;

        #endregion

        public event ReticleChangedEventHandler ReticlePointChanged;

        public event LiveStreamEventHandler LiveStreamChanged;

        public event LiveStreamEventHandler LiveStreamError;

        public event ValueChangedEventHandler FramePerSecondChanged;

        public VPC14Component_DualCamera()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adding the component to the container lets the container dispose it along with its other
        /// components.
        /// </summary>
        public VPC14Component_DualCamera(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Releases the parameters before disposing the camera object and nulls both, so a second
        /// call does nothing and SetCamera is needed again before further use.
        /// </summary>
        public void Release()
        {
            if (camParams != null)
            {
                camParams.Release();
            }
            camParams = null;

            if (vpc1_4_1_0 != null)
            {
                vpc1_4_1_0.Dispose();
            }
            vpc1_4_1_0 = null;
        }

        /// <summary>
        /// This method must be executed before the Start method is called;
        /// by passing a camera object and the camera index
        /// </summary>
        public Boolean SetCamera(Object camObject, Int32 cameraIndex)
        {
            //Store the camera index in a variable
            this.cameraIndex = cameraIndex;

            // A camera set earlier is disposed first, even if the new object turns out to be of
            // the wrong type.
            if (vpc1_4_1_0 != null)
            {
                vpc1_4_1_0.Dispose();
            }

            //Unpack camera object
            if (camObject is VPCSpacev1_4_1_0.CamObject)
            {
                // The wrapped cameraObject is cast with as, which yields null rather than throwing
                // when it has another type.
                vpc1_4_1_0 = ((VPCSpacev1_4_1_0.CamObject)camObject).cameraObject as VPCSpacev1_4_1_0.VPC;

                if (camParams != null)
                {
                    // Parameters of a previous camera are released before new ones are created for
                    // this camera and index.
                    camParams.Release();
                }

                camParams = new VPC14CamParams(vpc1_4_1_0, cameraIndex);

                //Use camera object to determine sensor color type
                if (camParams.SensorType == "monochrome")
                {
                    isColorCamera = false;
                }
                else
                {
                    isColorCamera = true;
                }

                Logger.Write("VPC14Component", "FindCamera: " + vpc1_4_1_0.ToString(), LogLevel.INFO);

                return true;
            }
            else
            {
                // Any other object type leaves no camera set, so IsVpc1_4_1_0 turns false, and the
                // caller gets false.
                vpc1_4_1_0 = null;

                Logger.Write("VPC14Component", "FindCamera failed", LogLevel.EXCEPTION);

                return false;
            }
        }

        
        public VPCSpacev1_4_1_0.VPC Vpc1_4_1_0
        {
            get
            {
               return vpc1_4_1_0;
            }
        }

         public Int32 CameraIndex
        {
            get
            {
                return cameraIndex;
            }
        }

        /// <summary>
        /// Whether this camera is a color camera (true)
        /// or a monochrome camera (false).
        /// This imformation is also available in the VPC14CamParams object.
        /// </summary>
        public Boolean IsColorCamera
        {
            get
            {
                return isColorCamera;
            }
        }

        /// <summary>
        /// True between a successful SetCamera and the next Release or failed SetCamera.
        /// </summary>
        public Boolean IsVpc1_4_1_0
        {
            get
            {
                if (vpc1_4_1_0 != null)
                {
                    return true;
                }

                return false;
            }
        }
        
        public VPC14CamParams CamParams
        {
            get
            {
               return camParams;                
            }
        }

        public UserControlImage_DualCamera ImageControl
        {
            get
            {
                return imageControl;
            }
            set
            {
                imageControl = value;
            }
        }

        #region EventHandling

        /// <summary>
        /// Republishes the image control's tracker rectangle change with this component as sender.
        /// </summary>
        private void trackerRectChanged(Object sender, RoaChangedEventArgs args)
        {
            if (TrackerRectChanged != null)
            {
                TrackerRectChanged(this, args);
            }
        }

        #region ReticlePointChanged

        /// <summary>
        /// Listeners receive the event first, then the reticle state is copied into camParams:
        /// number 0 updates reticle 1, number 1 updates reticle 2, and any other number is only
        /// forwarded.
        /// </summary>
        private void reticlePointChanged(Object sender, ReticleChangedEventArgs args)
        {
            if (ReticlePointChanged != null)
            {
                ReticlePointChanged(this, args);
            }
            if (args.reticleNumber == 0)
            {
                camParams.ShowReticle1 = args.showReticle;
                camParams.ReticlePoint1 = args.point;
            }
            else if (args.reticleNumber == 1)
            {
                camParams.ShowReticle2 = args.showReticle;
                camParams.ReticlePoint2 = args.point;
            }
        }

        #endregion

        #region LiveStreamChanged

        private void liveStreamChanged(Object sender, LiveStreamEventArgs args)
        {
            if (LiveStreamChanged != null)
            {
                LiveStreamChanged(this, args);
            }
        }
        #endregion

        #region LiveStreamError

        private void liveStreamError(Object sender, LiveStreamEventArgs args)
        {
            if (LiveStreamError != null)
            {
                LiveStreamError(this, args);
            }
        }

        #endregion

        #endregion
        
        /// <summary>
        /// This method can be called after the camera has been set.
        /// Initializes the control objects of the CamParams object and
        /// loads the overlay parameters of the graphic component.
        /// </summary>
        public void Start(String appName, Boolean allUsers)
        {
            this.appName = appName;
            this.allUsers = allUsers;

            try
            {
                // Initialize the CamParams object if it exists
                if (camParams != null)
                {
                    // Controls are initialized from the stored application settings before the
                    // overlay parameters are loaded; either step is skipped when its object is
                    // missing.
                    camParams.InitControls(appName, allUsers);

                    Logger.Write("VPC14Component", "Controls initialized", LogLevel.DEBUG);
                }

                //Initialize the graphical component if it exists
                if (imageControl != null)
                {
                    imageControl.LoadOverlayParams(appName, allUsers);
                    Logger.Write("VPC14Component", "Overlay Parameters loaded", LogLevel.DEBUG);

                    //Add the event handlers, the live stream handler is removed first.
                    imageControl.TrackerRectChanged +=new RoaChangedEventHandler(trackerRectChanged);
                    imageControl.ReticlePointChanged += new ReticleChangedEventHandler(reticlePointChanged);

                    // Removing before adding keeps LiveStreamChanged subscribed once even when
                    // Start is called again.
                    imageControl.LiveStreamChanged -= new LiveStreamEventHandler(liveStreamChanged);
                    imageControl.LiveStreamChanged += new LiveStreamEventHandler(liveStreamChanged);
                    imageControl.LiveStreamError += new LiveStreamEventHandler(liveStreamError);
                    imageControl.ValueChanged += new ValueChangedEventHandler(FramePerSecond_ValueChanged);
                    Logger.Write("VPC14Component", "ImageControl started", LogLevel.DEBUG);

                    //Use mirror values from CamParams to initialize the Overlay.
                    MirrorHorizontal = camParams.MirrorHorizontal;
                    MirrorVertical = camParams.MirrorVertical;
                }
            }
            catch (Exception exception)
            {
                // The failure is logged and the same exception is thrown on to the caller.
                Logger.Write("VPC14Component", "Initialization failed: " + exception.Message, LogLevel.EXCEPTION);
                throw exception;
            }
        }

        public void StartLiveImage()
        {
            try
            {
                if (imageControl != null)
                {
                    Logger.Write("VPC14Component", "Get camParams.CurrentRoa", LogLevel.DEBUG); 
                    // The stored region is passed by reference so the image control can adjust it
                    // while starting; the possibly adjusted region is then written back, keeping
                    // camParams in step with what the live image uses.
                    Rectangle roa = camParams.CurrentRoa;

                    Logger.Write("VPC14Component", "imageControl.Start:", LogLevel.DEBUG); 
                    imageControl.Start(isColorCamera, ref roa);
                    Logger.Write("VPC14Component", "LiveImage started", LogLevel.DEBUG); 

                    if (camParams != null)
                    {
                        Logger.Write("VPC14Component", "Set camParams.CurrentRoa", LogLevel.DEBUG); 
                        camParams.CurrentRoa = roa;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Write("VPC14Component", "StartLiveImage failed: " + exception.Message, LogLevel.EXCEPTION);
                throw exception;
            }
        }

        /// <summary>
        /// Starts the timer for the live stream.
        /// </summary>
        public void StartLiveImageTimer()
        {
            if (imageControl != null)
            {
                imageControl.StartLiveImageTimer();
            }
        }

        /// <summary>
        /// Stops the timer for the live stream.
        /// </summary>
        public void StopLiveImageTimer()
        {
            if (imageControl != null)
            {
                imageControl.StopLiveImageTimer();
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this passes on the image control as sender instead of this
        /// component.
        /// </summary>
        private void FramePerSecond_ValueChanged(Object sender, ValueChangedEventArgs args)
        {
            if (FramePerSecondChanged != null)
            {
                FramePerSecondChanged(sender, args);
            }
        }

        /// <summary>
        /// Tracker and reticle handlers are detached before the overlay is saved and the image
        /// stopped, so those events raised while saving and stopping are not forwarded; the live
        /// stream and frame-rate handlers are removed only after the stop.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (imageControl != null)
                {
                    imageControl.TrackerRectChanged -= new RoaChangedEventHandler(trackerRectChanged);
                    imageControl.ReticlePointChanged -= new ReticleChangedEventHandler(reticlePointChanged);
                    // Saved under the application name and scope given to Start; before Start
                    // these are an empty name and false.
                    imageControl.SaveOverlayParams(appName, allUsers);
                    imageControl.Stop();

                    //Remove event handlers
                    imageControl.LiveStreamChanged -= new LiveStreamEventHandler(liveStreamChanged);
                    imageControl.LiveStreamError -= new LiveStreamEventHandler(liveStreamError);
                    imageControl.ValueChanged -= new ValueChangedEventHandler(FramePerSecond_ValueChanged);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Pause and Restart call the image control without a null check, so ImageControl has to be
        /// assigned first.
        /// </summary>
        public void Pause()
        {
            try
            {
                imageControl.Pause();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        public void Restart()
        {
            try
            {
                imageControl.Restart();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
        #region Wichtige Methoden
        /// <summary>
        /// Detaches all five handlers, stops the image, resets the parameters, restarts at full
        /// size through ChangeRoa and reattaches the handlers, so events the image control raises
        /// during the stop and restart are not forwarded, while ChangeRoa's own BeforeRoaChange,
        /// RoaChanged and AfterRoaChange still fire.
        /// </summary>
        public void Reset()
        {
            try
            {
                if (camParams != null)
                {
                    imageControl.TrackerRectChanged -= new RoaChangedEventHandler(trackerRectChanged);
                    imageControl.ReticlePointChanged -= new ReticleChangedEventHandler(reticlePointChanged);
                    imageControl.LiveStreamChanged -= new LiveStreamEventHandler(liveStreamChanged);
                    imageControl.LiveStreamError -= new LiveStreamEventHandler(liveStreamError);
                    imageControl.ValueChanged -= new ValueChangedEventHandler(FramePerSecond_ValueChanged);

                    imageControl.Stop();

                    camParams.Reset();

                    //create full resolution with current half pitch
                    Rectangle roa = new Rectangle(camParams.MinRoa.X, camParams.MinRoa.Y,
                        camParams.MaxRoa.Width, camParams.MaxRoa.Height);

                    // The current ShowRectangle value becomes the showRoa flag of RoaChanged.
                    ChangeRoa(roa, ShowRectangle);

                    imageControl.TrackerRectChanged += new RoaChangedEventHandler(trackerRectChanged);
                    imageControl.ReticlePointChanged += new ReticleChangedEventHandler(reticlePointChanged);
                    imageControl.LiveStreamChanged += new LiveStreamEventHandler(liveStreamChanged);
                    imageControl.LiveStreamError += new LiveStreamEventHandler(liveStreamError);
                    imageControl.ValueChanged += new ValueChangedEventHandler(FramePerSecond_ValueChanged);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// BeforeRoaChange fires while camParams still holds the old region; the image control then
        /// restarts with the new one and may adjust it by reference, and the adjusted region is
        /// stored and reported in RoaChanged before AfterRoaChange fires. Nothing happens when no
        /// image control is set.
        /// </summary>
        public void ChangeRoa(Rectangle roa, Boolean showRoa)
        {
            try
            {
                if (imageControl != null)
                {                    
                    if (imageControl != null)
                    {
                        if (BeforeRoaChange != null)
                        {
                            BeforeRoaChange(this, new EventArgs());
                        }
                        
                        imageControl.Restart(ref roa);
                        camParams.CurrentRoa = roa;

                        if (RoaChanged != null)
                        {
                            RoaChanged(this, new RoaChangedEventArgs(roa, showRoa));
                        }

                        if (AfterRoaChange != null)
                        {
                            AfterRoaChange(this, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
        #endregion

        #region Show values for rectangle and reticles

        /// <summary>
        /// Reads false when no image control is set; setting it without an image control does
        /// nothing.
        /// </summary>
        public Boolean ShowRectangle
        {
            get
            {
                return (imageControl != null && imageControl.ShowRectangle);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.ShowRectangle = value;
                }
            }
        }

        /// <summary>
        /// Setting a reticle flag updates the image control and camParams independently, each only
        /// when present; the getter reads only the image control.
        /// </summary>
        public Boolean ShowReticle1
        {
            get
            {
                return (imageControl != null && imageControl.ShowReticle1);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.ShowReticle1 = value;
                }
                if (camParams != null)
                {
                    camParams.ShowReticle1 = value;
                }
            }
        }
        
        public Boolean ShowReticle2
        {
            get
            {
                return (imageControl != null && imageControl.ShowReticle2);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.ShowReticle2 = value;
                }
                if (camParams != null)
                {
                    camParams.ShowReticle2 = value;
                }
            }
        }

        /// <summary>
        /// The mirror setters follow the same pattern, so camParams keeps the value even before an
        /// image control is assigned, and Start copies it back to the control.
        /// </summary>
        public Boolean MirrorHorizontal
        {
            get
            {
                return (imageControl != null && imageControl.MirrorHorizontal);
            }
            set
            {
                if (imageControl != null)
                {
                    imageControl.MirrorHorizontal = value;
                }
                if (camParams != null)
                {
                    camParams.MirrorHorizontal = value;
                }
            }
        }

        public Boolean MirrorVertical
        {
            get
            {
                return (imageControl != null && imageControl.MirrorVertical);
            }
            set
            { 
                if (imageControl != null)
                {
                    imageControl.MirrorVertical = value;
                }
                if (camParams != null)
                {
                    camParams.MirrorVertical = value;
                }
            }
        }
        #endregion

        #region Dropped Frame Handling


        /// <summary>
        /// Raised with empty EventArgs by the two private frame-dropped methods below, which behave
        /// identically.
        /// </summary>
        public event EventHandler FrameDropped;

        private void FrameDroppedVpc1_4_1()
        {
            if (FrameDropped != null)
            {
                FrameDropped(this, new EventArgs());
            }
        }

        private void FrameDroppedVpc1_4_2()
        {
            if (FrameDropped != null)
            {
                FrameDropped(this, new EventArgs());
            }
        }
        #endregion

        #region Component Designer

        /// <summary>
        /// Disposes only the designer container created in InitializeComponent; camera and
        /// parameters are released through Release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
