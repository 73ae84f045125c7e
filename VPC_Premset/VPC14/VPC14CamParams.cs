/*
 * Wraps one camera object and keeps three sets of parameter values beside it: minimum and maximum
 * limits built at construction, partly from the sensor type, and a current cache of the values
 * sent to the camera or loaded from disk. Hardware setters write to the camera first, then update
 * the cache, then raise ValueChanged with a lowercase key; several of them drop out-of-range input
 * without an error. Many getters query the camera directly instead of the cache. The expected
 * order is construction, then InitControls, which loads the cache from an ini file, resets the
 * camera, pushes the cached values and starts a 500 ms timer that keeps announcing auto-adjusted
 * gain and shutter. SaveCamParams writes the cache back to the ini file, and Release stops the
 * timer and disposes everything, including the camera object.
 */
using System;
using System.Drawing;
using VPCSpacev1_4_1_0;
using de.belderio.VideoLibrary.Helpers;
using de.belderio.VideoLibrary.Common;
using System.Threading;

namespace de.belderio.VPC14
{
    /// <summary>
    /// The class VPC14_CamParams holds all parameters like reticle points, camera gain, camera shutter time,  region of interest, etc..
    /// It also holds the objekt of the camera bord class, to make communication with the camera possible.
    /// </summary>
    public class VPC14CamParams
    {
        #region private members
        /// <summary>
        /// Camera object handed in by the constructor. This class takes ownership of it and
        /// disposes it in Release. Almost every hardware property checks it for null first and
        /// throws "no camera connected" when it is missing.
        /// </summary>
        private VPCSpacev1_4_1_0.VPC vpc1_4_1_0;
        /// <summary>
        /// Limit objects filled once by SetMinMaxValues. The range-checking setters compare
        /// incoming values against these two objects.
        /// </summary>
        private CamParamValues minCamParamValues;
        private CamParamValues maxCamParamValues;
        /// <summary>
        /// Cache of the last values accepted by the camera or read from the ini file. WriteIniFile
        /// saves it, InitControls pushes it back to the camera, and Request reads its agc and aet
        /// flags on every timer tick.
        /// </summary>
        private CamParamValues currentCamParamValues;

        /// <summary>
        /// currentRoa changes only through CurrentRoa, LoadCamParams and Reset, and no camera call
        /// is made for it here. minRoa and maxRoa are fixed by SetMinMaxValues and then serve as
        /// clamping bounds in LoadCamParams.
        /// </summary>
        private Rectangle currentRoa, minRoa, maxRoa;
        /// <summary>
        /// Index 0 belongs to reticle 1 and index 1 to reticle 2. Neither this array nor
        /// showReticle is ever sent to the camera or saved to the ini file.
        /// </summary>
        private Point[] reticlePoint = new Point[2];
        private bool[] showReticle = new bool[2];

        /// <summary>
        /// Set by InitControls and used by LoadCamParams and SaveCamParams() to build the ini path.
        /// They must therefore be set before either of those methods runs.
        /// </summary>
        private string appName;
        private bool allUsers;
        /// <summary>
        /// Zero-based camera index. The ini section names add one to it, so index 0 reads and
        /// writes sections such as "Parameters1", "CurrentImage1" and "LED1". The constructor
        /// replaces the -1 default.
        /// </summary>
        private int cameraIndex = -1;
        /// <summary>
        /// Lookup table from the public CpuPriority level to the byte passed to CamCPUPriority. Its
        /// five entries cover exactly the levels 0 to 4 allowed by SetMinMaxValues.
        /// </summary>
        private byte[] cpuPriorityVisioSens = new byte[] { 0x00, 0x05, 0x50, 0xa0, 0xeb };
        #endregion

        #region private members for the timing server
        /// <summary>
        /// The delegate, timer and event are all created together at the end of a successful
        /// InitControls, so they stay null until then. Release disposes the timer.
        /// </summary>
        private TimerCallback timerDelegate;
        private System.Threading.Timer stateTimer;
        private AutoResetEvent timerAutoResetEvent;
        #endregion

        /// <summary>
        /// declaration of the event handler which is called by property change methods.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        #region constructor, destructor, release 
        /// <summary>
        /// constructor of the camera parameters class. This constructor only needs a reference to the camera board class.
        /// </summary>
        /// <param name="vpc"></param>
        public VPC14CamParams(VPCSpacev1_4_1_0.VPC vpc, int cameraIndex)
        {
            // The camera must be stored before SetMinMaxValues runs, because that method reads
            // SensorType from it to choose the ROA limits.
            vpc1_4_1_0 = vpc;
            this.cameraIndex = cameraIndex;
            // The cache exists before any ini read, so LoadCamParams can fill it in place.
            currentCamParamValues = new CamParamValues();
            SetMinMaxValues();
        }

        /// <summary>
        /// This method releases all parameter objects and the camera board class.
        /// </summary>
        public void Release()
        {
            // Disposing the timer first stops further Request callbacks, which read
            // currentCamParamValues, before that field is cleared below. A timer exists only if
            // InitControls completed.
            if (stateTimer != null)
                stateTimer.Dispose();
            // Release expects a single call. Each object is dereferenced before it is set to null,
            // so a second call throws at this first Dispose.
            currentCamParamValues.Dispose();
            currentCamParamValues = null;
            minCamParamValues.Dispose();
            minCamParamValues = null;
            maxCamParamValues.Dispose();
            maxCamParamValues = null;

            reticlePoint = null;
            showReticle = null;
            cpuPriorityVisioSens = null;

            // After this line most hardware getters throw "no camera connected". GetRgbBitmap
            // returns null instead.
            vpc1_4_1_0.Dispose();
            vpc1_4_1_0 = null;
        }

        /// <summary>
        /// This method sets all the minimum and maximum values for all parameters manually.
        /// </summary>
        private void SetMinMaxValues()
        {
            // New limit objects are built on each call. Only the fields set below carry limits;
            // every other field keeps whatever CamParamValues starts with.
            minCamParamValues = new CamParamValues();
            maxCamParamValues = new CamParamValues();

            //set limits for gain
            minCamParamValues.gain_regValue = 0x10;
            // Gain limits are in register units, 0x10 to 0x40, which is 16 to 64 decimal. The
            // GainRegValue setter accepts only this range, and LoadCamParams defaults to the
            // minimum of 16.
            maxCamParamValues.gain_regValue = 0x40;

            //set limits for shutter (integrationTime)
            minCamParamValues.shutter_regValue = 0x01;
            // The shutter maximum of 1920 is set only when a camera object exists. Otherwise it
            // keeps its initial value, which then bounds what ShutterRegValue accepts.
            if (vpc1_4_1_0 != null)
                maxCamParamValues.shutter_regValue = 1920;

            //set limits for automaticLevel
            minCamParamValues.automaticLevel = 1;
            // Automatic level runs from 1 to 63, and the ini default of 32 lies inside that range.
            // The AutomaticLevel setter does not consult these limits.
            maxCamParamValues.automaticLevel = 63;

            //set limits for region of interest
            minRoa.X = 1;
            // The minimum ROA offset of (1, 4) matches the x and y defaults LoadCamParams uses
            // when those keys are missing.
            minRoa.Y = 4;
            minRoa.Width = 1;
            minRoa.Height = 1;
            if (vpc1_4_1_0 != null)
            {
                // SensorType queries the camera, which is why the constructor stores it first.
                // Only code 0x01 counts as colour and gets the 748-wide limits; every other code
                // gets the 752-wide monochrome limits. The ROA maximum is left unset when there is
                // no camera object.
                if(SensorType=="monochrome")
                {
                    maxRoa.X = 752;
                    maxRoa.Y = 482;
                    maxRoa.Width = 752;
                    maxRoa.Height = 480;
                }
                else
                {
                    maxRoa.X = 748;
                    maxRoa.Y = 482;
                    maxRoa.Width = 748;
                    maxRoa.Height = 480;
                }
            }

            //set limits for RGB correction (manual White adjustment)
            minCamParamValues.rgbCorrection[0] = 0.0f;
            minCamParamValues.rgbCorrection[1] = 0.0f;
            minCamParamValues.rgbCorrection[2] = 0.0f;
            maxCamParamValues.rgbCorrection[0] = 10.0f;
            maxCamParamValues.rgbCorrection[1] = 10.0f;
            maxCamParamValues.rgbCorrection[2] = 10.0f;

            //set limits for CPU clock
            minCamParamValues.cpuPriority = 0;
            // Levels 0 to 4 line up with the five entries of cpuPriorityVisioSens, so every level
            // that passes this range also indexes the table.
            maxCamParamValues.cpuPriority = 4;

            //set limits for HDR settings
            minCamParamValues.hdrNumberOfKnees = 1;
            // One or two knees. The HdrNumberOfKnees setter only sends the values 1 and 2 to the
            // camera.
            maxCamParamValues.hdrNumberOfKnees = 2;

            // Two entries each for ratio times (3 to 15) and knee times (1 to 480), and below four
            // knee voltages (0 to 31). These are the array lengths the HDR setters insist on,
            // although those setters check only the lengths.
            for (int i = 0; i < 2; i++)
            {
                minCamParamValues.hdrKneeRatioTimes[i] = 3;
                maxCamParamValues.hdrKneeRatioTimes[i] = 15;

                minCamParamValues.hdrKneeTimes[i] = 1;
                maxCamParamValues.hdrKneeTimes[i] = 480;
            }

            for (int i = 0; i < 4; i++)
            {
                minCamParamValues.hdrKneeVoltages[i] = 0;
                maxCamParamValues.hdrKneeVoltages[i] = 31;
            }

            //set limits for LED Settings (only Kalypso)
            if (vpc1_4_1_0 != null)
            {
                // The LED limits are set only when a camera object exists. The pulse frequencies
                // and widths get the full byte range of 0 to 255.
                minCamParamValues.ledPulseFreq0 = 0;
                maxCamParamValues.ledPulseFreq0 = 255;

                minCamParamValues.ledPulseFreq1 = 0;
                maxCamParamValues.ledPulseFreq1 = 255;

                minCamParamValues.ledPulseWidth0 = 0;
                maxCamParamValues.ledPulseWidth0 = 255;

                minCamParamValues.ledPulseWidth1 = 0;
                maxCamParamValues.ledPulseWidth1 = 255;

                // A new short[4] is zero-filled, so together with the maximum array below each of
                // the four LED modes may range from 0 to 3.
                minCamParamValues.ledMode = new short[4];

                maxCamParamValues.ledMode = new short[] { 3, 3, 3, 3 };
            }
        }
        #endregion

        #region public properties and methods

        /// <summary>
        /// This read only property returns the camera index of this VPC14 camera object.
        /// This is important to know if multiple cameras are installed in the system.
        /// </summary>
        public int CameraIndex
        {
            get { return cameraIndex; }
        }

        /// <summary>
        /// CurrentCamParamValues is a read only property that returns a CamParamValues object, which holds all current 
        /// values of the connected camera. This is e.g. used to save all the last settings of the current client to 
        /// the ini file.
        /// </summary>
        public CamParamValues CurrentCamParamValues
        {
            // Returns the live cache object, not a copy. Changes made through it skip the camera
            // and raise no event, but WriteIniFile still saves them.
            get { return currentCamParamValues; }
        }

        /// <summary>
        /// MinCamParamValues is a read only property that returns a CamParamValues object, which holds all minimum 
        /// values of the connected camera. This is e.g. used to limit the camera controls in the VPC14 UserControl.
        /// </summary>
        public CamParamValues MinCamParamValues
        {
            // Both limit objects are shared in the same way, so changing a field through these
            // properties changes what the setters accept.
            get { return minCamParamValues; }
        }

        /// <summary>
        /// MaxCamParamValues is a read only property that returns a CamParamValues object, which holds all maximum 
        /// values of the connected camera. This is e.g. used to limit the camera controls in the VPC14 UserControl.
        /// </summary>
        public CamParamValues MaxCamParamValues
        {
            get { return maxCamParamValues; }
        }

        /// <summary>
        /// CurrentRoa is the read/write property to read/write the ROA of the camera.
        /// </summary>
        public Rectangle CurrentRoa
        {
            get { return currentRoa; }
            set
            {
                // The value is only stored; no camera call is made here. The change is announced
                // with the "roa" key.
                currentRoa = value;
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("roa"));
            }
        }

        /// <summary>
        /// MinRoa is a read only property that returns the plugins minimum value of the ROA.
        /// </summary>
        public Rectangle MinRoa
        {
            get { return minRoa; }
        }

        /// <summary>
        /// MaxRoa is a read only property that returns the connected cameras maximum value of the ROA.
        /// </summary>
        public Rectangle MaxRoa
        {
            get { return maxRoa; }
        }

        /// <summary>
        /// ShowReticle1 is a read/write property to enable/disable the drawing of the first adjustable picture reticle
        /// on the rgb bitmap.
        /// </summary>
        public bool ShowReticle1
        {
            get { return showReticle[0]; }
            set
            {
                // Reticle state lives only in this object. Both reticle flags and both reticle
                // points share the single "reticle" key, so a listener cannot tell from the key
                // which one changed.
                showReticle[0] = value;
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("reticle"));
            }
        }

        /// <summary>
        /// ShowReticle2 is a read/write property to enable/disable the drawing of the second adjustable picture reticle
        /// on the rgb bitmap.
        /// </summary>
        public bool ShowReticle2
        {
            get { return showReticle[1]; }
            set
            {
                showReticle[1] = value;
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("reticle"));
            }
        }

        /// <summary>
        /// ReticlePoint1 is the read/write property to read/write the position of the first picture reticle.
        /// </summary>
        public Point ReticlePoint1
        {
            get { return reticlePoint[0]; }
            set
            {
                reticlePoint[0] = value;
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("reticle"));
            }
        }

        /// <summary>
        /// ReticlePoint2 is the read/write property to read/write the position of the second picture reticle.
        /// </summary>
        public Point ReticlePoint2
        {
            get { return reticlePoint[1]; }
            set
            {
                reticlePoint[1] = value;
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("reticle"));
            }
        }

        /// <summary>
        /// GainRegValue is the read/write property to read/write the gain of the camera sensor in the register value presentation
        /// </summary>
        public byte GainRegValue
        {
            get
            {
                // Read from the camera, not from the cache, so the value reflects changes the
                // camera made itself while AGC is on.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.Gain_RegValue;
                else
                    throw new Exception("no camera connected");
            }
            set
            {

                // Values outside 0x10 to 0x40 are dropped with no exception and no event. For
                // example, 0x50 leaves the camera, cache and listeners untouched, while 0x20 is
                // written to the camera, then cached, then announced.
                if (value <= maxCamParamValues.gain_regValue && value >= minCamParamValues.gain_regValue)
                {
                    // The camera is written before the cache. When the camera object is missing,
                    // the throw skips both the cache update and the event, so through this setter
                    // the cache only takes values the camera was given.
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.Gain_RegValue = value;
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.gain_regValue = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("gain"));
                }
            }
        }

        /// <summary>
        /// Gain is a read only property that returns the gain of the connected camera.
        /// </summary>
        public double Gain
        {
            get
            {
                // A scaled reading supplied by the camera library. It has no counterpart in the
                // cache.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.Gain;
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// ShutterRegValue is the read/write property to read/write the shutter time of the camera sensor in the register value presentation.
        /// </summary>
        public short ShutterRegValue
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.IntegrationTime_RegValue;
                else
                    throw new Exception("no camera connected");
            }
            set
            {

                // Accepts 1 up to the shutter maximum, which is 1920 when a camera object was
                // present at construction. Out-of-range values are dropped silently, just as in
                // GainRegValue.
                if (value <= maxCamParamValues.shutter_regValue && value >= minCamParamValues.shutter_regValue)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.IntegrationTime_RegValue = value;
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.shutter_regValue = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("shutter"));
                }
            }
        }

        /// <summary>
        /// ShutterMicroSec is a read only property that returns the shutter time in microseks of the connected camera.
        /// </summary>
        public double ShutterMicroSec
        {
            get
            {
                // Read-only value in microseconds, taken from the camera library's
                // IntegrationsTime property. It has no counterpart in the cache.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.IntegrationsTime;
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// AGC is a boolean property that indicates if the AGC is enabled (AGC = true) or not.
        /// </summary>
        public bool AGC
        {
            set
            {
                // A false return from the enable or disable call becomes "camera disconnected". In
                // both failure cases the cache update and the event are skipped.
                if (value)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.AGC_Enable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }
                else
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.AGC_Disable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }

                // The cached agc flag is used beyond saving: Request checks it every 500 ms to
                // decide whether to announce "gain".
                if (currentCamParamValues != null)
                    currentCamParamValues.agc = value;

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("agc"));
            }
            get
            {
                // Read from the camera, so it can differ from the cached flag if AGC was switched
                // elsewhere.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.AGC_Status();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// AET is a boolean property that indicates if the AET is enabled (AET = true) or not.
        /// </summary>
        public bool AET
        {
            set
            {
                // Follows the same pattern as AGC but uses the camera's ATE_ calls. The cached aet
                // flag drives the "shutter" announcements in Request.
                if (value)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.ATE_Enable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }
                else
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.ATE_Disable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }

                if (currentCamParamValues != null)
                    currentCamParamValues.aet = value;
                
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("aet"));
            }
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.ATE_Status();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// AutomaticLevel is the read/write property to read/write the automatic level, which tells the camera,
        /// what brightness in level 7-bis it should get with an enabled AGC or AET.
        /// </summary>
        public short AutomaticLevel
        {
            set
            {
                // Unlike the other hardware setters, this one has no range check and no exception
                // when the camera object is missing. The value is still cached and announced, and
                // only the getter throws. The 1 to 63 limits from SetMinMaxValues are not applied.
                if (vpc1_4_1_0 != null)
                {
                    vpc1_4_1_0.TargetBrightness_AGC_AEC = value;
                }

                if (currentCamParamValues != null)
                    currentCamParamValues.automaticLevel = value;
                
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("automaticlevel"));
            }
            get
            {
                if (vpc1_4_1_0 != null)
                {
                    return vpc1_4_1_0.TargetBrightness_AGC_AEC;
                }
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// SerialNumber is a read/write property that returns or sets the connected camera serial number.
        /// </summary>
        public string SerialNumber
        {
            set
            {
                // Strings longer than 48 characters are ignored with no exception and no event.
                // For example, a 48-character serial number is written, while a 49-character one
                // leaves everything unchanged.
                if (value.Length <= 48)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.CameraSerialNumberBelderioSet(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                    
                    if (currentCamParamValues != null)
                        currentCamParamValues.serialNumber = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("serialnumber"));
                }
            }
            get
            {
                // Read back from the camera each time, not from the cache.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.CameraSerialNumberBelderioGet();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// FirmwareVersion is a read only property that returns the firmware version of the embedded software on the camera.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                // Firmware version and release are read-only and taken from the camera on every
                // call. They are not cached or saved.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.CameraFirmwareVersionGet();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// FirmwareRelease is a read only property that returns the firmware release of the camera connected.
        /// </summary>
        public string FirmwareRelease
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.CameraFirmwareReleaseGet();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// FieldID is a read/write property that returns or sets the connected camera field ID.
        /// </summary>
        public string FieldID
        {
            set
            {

                // Uses the same 48-character rule as SerialNumber: longer strings are dropped
                // without an exception or event.
                if (value.Length <= 48)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.cameraFieldID_Set(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                    
                    if (currentCamParamValues != null)
                        currentCamParamValues.fieldID = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("fieldid"));
                }
            }
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.cameraFieldID_Get();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// SensorType is a read only property that returns the sensor type of the connected camera.
        /// </summary>
        public string SensorType
        {
            get
            {
                if (vpc1_4_1_0 != null)
                {
                    // Code 0x01 maps to "color"; 0x00, any other code and a missing camera all map
                    // to "monochrome", so this getter never throws. SetMinMaxValues depends on
                    // this exact string comparison.
                    byte sensorTypeByte = vpc1_4_1_0.SensorType;
                    switch (sensorTypeByte)
                    {
                        case 0x00:
                            return "monochrome";
                        case 0x01:
                            return "color";
                        default:
                            return "monochrome";
                    }
                }
                else return "monochrome";
            }
        }

        /// <summary>
        /// RgbCorrectionValues is a read/write property that returns or sets the currently used manual RGB correction values.
        /// </summary>
        public float[] RgbCorrectionValues
        {
            get
            {
                // Returns the array supplied by the camera library. Nothing here ties it to the
                // cached rgbCorrection values.
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.RGBCorrectionValues;
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Arrays whose length is not 3 are ignored. Each channel is clamped into its
                // limits by writing back into the caller's array; for example, {-1.0, 1.5, 12.0}
                // becomes {0.0, 1.5, 10.0} before it reaches the camera.
                if (value.Length == 3)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (value[i] < minCamParamValues.rgbCorrection[i])
                            value[i] = minCamParamValues.rgbCorrection[i];
                        else if (value[i] > maxCamParamValues.rgbCorrection[i])
                            value[i] = maxCamParamValues.rgbCorrection[i];
                    }

                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.RGBCorrectionValues = value;
                    else
                        throw new Exception("no camera connected");

                    // The cache keeps the same array object that was passed in, because the
                    // assignment copies only the reference. Later changes the caller makes to that
                    // array also show up in the cache.
                    if (currentCamParamValues != null)
                        currentCamParamValues.rgbCorrection = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("rgbcorrectionvalues"));
                }
            }
        }

        /// <summary>
        /// RgbCorrectionStatus is a read/write boolean property that returns or sets the manual RGB correction.
        /// </summary>
        public bool RgbCorrectionStatus
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.RGBCorrectionStatus;
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Has no range or null guard beyond the camera check. InitControls overrides this
                // setting by always switching correction on.
                if (vpc1_4_1_0 != null)
                    vpc1_4_1_0.RGBCorrectionStatus = value;
                else
                    throw new Exception("no camera connected");
           
                if (currentCamParamValues != null)
                    currentCamParamValues.rgbCorrectionStatus = value;

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("rgbcorrectionstatus"));
            }
        }

        /// <summary>
        /// CpuPriority is the read/write property to read/write the lcamera CPU priority, 
        /// which assigns how much processing power is dedicated to camera processing.
        /// </summary>
        public byte CpuPriority
        {
            get
            {
                // The level comes from the cache rather than being queried from the camera. It
                // returns 0 once Release has cleared the cache.
                if (currentCamParamValues != null)
                    return currentCamParamValues.cpuPriority;
                else
                    return 0;
            }
            set
            {
                // The level must be within 0 to 4 and must index the table. For example, level 2
                // sends cpuPriorityVisioSens[2], the third entry, while level 5 is ignored. The
                // cache stores the level, not the translated byte, and InitControls looks that
                // byte up again.
                if (value >= minCamParamValues.cpuPriority && value <= maxCamParamValues.cpuPriority && value < cpuPriorityVisioSens.Length)
                {
                    byte visioSensValue = cpuPriorityVisioSens[value];

                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.CamCPUPriority(visioSensValue);
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.cpuPriority = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("cpupriority"));
                }
            }
        }

        /// <summary>
        /// HighDynMode is a read/write property to enable/disable the high dynamic mode.
        /// </summary>
        public bool HighDynMode
        {
            set
            {
                // Follows the AGC pattern: a false return becomes "camera disconnected", and the
                // cache and event are only updated on success.
                if (value)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.HighDynMode_Enable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }
                else
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.HighDynMode_Disable())
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");
                }

                if (currentCamParamValues != null)
                    currentCamParamValues.highDynMode = value;

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("highdyn"));
            }
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.HighDynMode_Status();
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// HdrAutoAdjust is a read/write property to enable/disable the high dynamic mode settings auto adjust mode.
        /// </summary>
        public bool HdrAutoAdjust
        {
            set
            {
                // The flag is sent as 0 or 1 through Convert.ToInt16. The getter turns any nonzero
                // value back into true.
                if (vpc1_4_1_0 != null)
                    vpc1_4_1_0.HDR_AutoAdjust = Convert.ToInt16(value);
                else
                    throw new Exception("no camera connected");

                if (currentCamParamValues != null)
                    currentCamParamValues.hdrAutoAdjust = value;

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrautoadjust"));
            }
            get
            {
                if (vpc1_4_1_0 != null)
                    return Convert.ToBoolean(vpc1_4_1_0.HDR_AutoAdjust);
                else
                    throw new Exception("no camera connected");
            }
        }

        /// <summary>
        /// HdrNumberOfKnees is a read/write property to set/read the number of HDR knees the camera should give, if the HDR mode is on.
        /// </summary>
        public byte HdrNumberOfKnees
        {
            get
            {
                if (vpc1_4_1_0 != null)
                {
                    // The camera encodes two knees as 0. A register value of 1 reads as one knee;
                    // 0 or any other value reads as two.
                    if (vpc1_4_1_0.HDR_NumberOfKnees == 1)
                        return 1;
                    else if (vpc1_4_1_0.HDR_NumberOfKnees == 0)
                        return 2;
                    else
                        return 2;
                }
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Only 1 and 2 reach the camera, with 2 written as register value 0. Any other
                // value, such as 3, skips the camera and its null check but is still cached and
                // announced.
                if (value == 1)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.HDR_NumberOfKnees = 1;
                    else
                        throw new Exception("no camera connected");
                }
                else if (value == 2)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.HDR_NumberOfKnees = 0;
                    else
                        throw new Exception("no camera connected");
                }

                if (currentCamParamValues != null)
                    currentCamParamValues.hdrNumberOfKnees = value;

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrnumberofknees"));
            }
        }

        /// <summary>
        /// HdrKneeRatioTimes is a read/write property to set/read the HDR knee ratio times, if the HDR mode is on.
        /// </summary>
        public short[] HdrKneeRatioTimes
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.HDR_KneeRatioTimes;
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Only the length of two entries is checked. The 3 to 15 limits are not applied,
                // and the cache keeps the caller's array object.
                if (value.Length == 2)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.HDR_KneeRatioTimes = value;
                    else
                        throw new Exception("no camera connected");


                    if (currentCamParamValues != null)
                        currentCamParamValues.hdrKneeRatioTimes = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("hdrkneeratiotimes"));
                }
            }
        }

        /// <summary>
        /// HdrKneeTimes is a read/write property to set/read the HDR knee times, if the HDR mode is on.
        /// </summary>
        public short[] HdrKneeTimes
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.HDR_KneeTimes_RegValues;
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Exactly two register values are required. The 1 to 480 limits from
                // SetMinMaxValues are not applied here.
                if (value.Length == 2)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.HDR_KneeTimes_RegValues = value;
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.hdrKneeTimes = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("hdrkneetimes"));
                }
            }
        }

        /// <summary>
        /// HDRKneeVoltages is a read/write property to set/read the HDR knee voltages, if the HDR mode is on.
        /// </summary>
        public short[] HdrKneeVoltages
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.HDR_KneeVoltages_RegValues;
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Exactly four register values are required. The 0 to 31 limits are not applied,
                // and the cache shares the caller's array.
                if (value.Length == 4)
                {
                    if (vpc1_4_1_0 != null)
                        vpc1_4_1_0.HDR_KneeVoltages_RegValues = value;
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.hdrKneeVoltages = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("hdrkneevoltages"));
                }
            }
        }

        /// <summary>
        /// LedPulseFreq0 is a read/write property to set/read the LED pulse frequence0. This bads 
        /// should be set before changing the led modes.
        /// </summary>
        public byte LedPulseFreq0
        {
            get
            {
                // The camera's value is cast to byte. The other three LED getters do the same.
                if (vpc1_4_1_0 != null)
                    return (byte)vpc1_4_1_0.LED_PSC0_Get();
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // A byte is always between 0 and 255, so with the limits from SetMinMaxValues
                // every value passes. The check only matters if those limits are changed.
                if (value <= maxCamParamValues.ledPulseFreq0 && value >= minCamParamValues.ledPulseFreq0)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        // A false return becomes "camera disconnected", which leaves the cache and
                        // listeners unchanged.
                        if (!vpc1_4_1_0.LED_PSC0_Set(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.ledPulseFreq0 = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq0"));
                }
            }
        }

        /// <summary>
        /// LedPulseFreq1 is a read/write property to set/read the LED pulse frequence1. This bads 
        /// should be set before changing the led modes.
        /// </summary>
        public byte LedPulseFreq1
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return (byte)vpc1_4_1_0.LED_PSC1_Get();
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Same pattern as LedPulseFreq0, with its own limits and the "ledpulsefreq1" key.
                if (value <= maxCamParamValues.ledPulseFreq1 && value >= minCamParamValues.ledPulseFreq1)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.LED_PSC1_Set(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.ledPulseFreq1 = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq1"));
                }
            }
        }

        /// <summary>
        /// LedPulseWidth0 is a read/write property to set/read the LED pulse width0. This bads 
        /// should be set before changing the led modes.
        /// </summary>
        public byte LedPulseWidth0
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return (byte)vpc1_4_1_0.LED_PWM0_Get();
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Same pattern as the frequency setters, using the PWM0 call and the
                // "ledpulsewidth0" key.
                if (value <= maxCamParamValues.ledPulseWidth0 && value >= minCamParamValues.ledPulseWidth0)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.LED_PWM0_Set(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.ledPulseWidth0 = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth0"));
                }
            }
        }

        /// <summary>
        /// LedPulseWidth1 is a read/write property to set/read the LED pulse width1. This bads 
        /// should be set before changing the led modes.
        /// </summary>
        public byte LedPulseWidth1
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return (byte)vpc1_4_1_0.LED_PWM1_Get();
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // Same pattern again, using the PWM1 call and the "ledpulsewidth1" key.
                if (value <= maxCamParamValues.ledPulseWidth1 && value >= minCamParamValues.ledPulseWidth1)
                {
                    if (vpc1_4_1_0 != null)
                    {
                        if (!vpc1_4_1_0.LED_PWM1_Set(value))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.ledPulseWidth1 = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth1"));
                }
            }
        }

        /// <summary>
        /// LedMode is a read/write property to set/read the LED Modes.
        /// </summary>
        public short[] LedMode
        {
            get
            {
                if (vpc1_4_1_0 != null)
                    return vpc1_4_1_0.LED_Modus_Get();
                else
                    throw new Exception("no camera connected");
            }
            set
            {
                // The length test comes first, and && short-circuits, so arrays shorter than four
                // are rejected before any index is read. Each of the four modes must be between 0
                // and 3; for example, {1,0,0,1} passes and {1,0,4,1} is ignored.
                if (value.Length == 4 && value[0] <= maxCamParamValues.ledMode[0] && value[1] <= maxCamParamValues.ledMode[1] 
                    && value[2] <= maxCamParamValues.ledMode[2] && value[3] <= maxCamParamValues.ledMode[3]
                    && value[0] >= minCamParamValues.ledMode[0] && value[1] >= minCamParamValues.ledMode[1]
                    && value[2] >= minCamParamValues.ledMode[2] && value[3] >= minCamParamValues.ledMode[3])
                {
                    if(vpc1_4_1_0 != null)
                    {
                        // Once each value is within 0 to 3, the casts to byte cannot change it.
                        if (!vpc1_4_1_0.LED_Modus_Set((byte)value[0], (byte)value[1], (byte)value[2], (byte)value[3]))
                            throw new Exception("camera disconnected");
                    }
                    else
                        throw new Exception("no camera connected");

                    if (currentCamParamValues != null)
                        currentCamParamValues.ledMode = value;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledmode"));
                }
            }
        }

        /// <summary>
        /// MirrorHorizontal is a read/write property to enable/disable the horizontal image mirroring.
        /// </summary>
        public bool MirrorHorizontal
        {
            set
            {
                // Mirroring is held only in the cache and the ini file; no camera call is made.
                // The getter returns false after Release.
                if (currentCamParamValues != null)
                    currentCamParamValues.mirrorHorizontal = value;
    
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("mirrorhorizontal"));
            }
            get
            {
                if (currentCamParamValues != null)
                    return currentCamParamValues.mirrorHorizontal;
                else
                    return false;
            }
        }

        /// <summary>
        /// MirrorVertical is a read/write property to enable/disable the vertical image mirroring.
        /// </summary>
        public bool MirrorVertical
        {
            set
            {
                if (currentCamParamValues != null)
                    currentCamParamValues.mirrorVertical = value;
        
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("mirrorvertical"));
            }
            get
            {
                if (currentCamParamValues != null)
                    return currentCamParamValues.mirrorVertical;
                else
                    return false;
            }
        }

        /// <summary>
        /// GetRgbBitmap returns the actual rgb bitmap of the camera.
        /// </summary>
        /// <returns>bitmap which contents the current camera image</returns>
        public Bitmap GetRgbBitmap()
        {
            // Returns null instead of throwing when there is no camera object, so callers must
            // check the result.
            if (vpc1_4_1_0 != null)
                return vpc1_4_1_0.getRGBBitmap();
            else
                return null;
        }

        /// <summary>
        /// This method triggers the value changed event for all parameters to update the VPC14 UserControl if the
        /// camera is switched from an external application.
        /// </summary>
        public void UpdateUserControls()
        {
            // Announces every parameter key so listeners can read the values again; nothing is
            // read or written here. Camera-backed keys are sent only when a camera object exists,
            // while the two mirror keys, which live only in the cache, are sent in every case.
            if (vpc1_4_1_0 != null)
            {
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("serialnumber"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("fieldid"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("firmwareversion"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("firmwarerelease"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("cpupriority"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("agc"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("gain"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("aet"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("shutter"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("rgbcorrectionvalues"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("highdyn"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrautoadjust"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrnumberofknees"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrkneetimes"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrkneevoltages"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("hdrkneeratiotimes"));
                if(vpc1_4_1_0 != null)
                {
                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("automaticlevel"));    
     
                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth0"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth1"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq0"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq1"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledmode"));
                }
            }

            if (ValueChanged != null)
                ValueChanged(this, new ValueChangedEventArgs("mirrorhorizontal"));

            if (ValueChanged != null)
                ValueChanged(this, new ValueChangedEventArgs("mirrorvertical"));
        }

        /// <summary>
        /// This is the initial method which has to be called after the plugin object has been created. This method 
        /// initialize all parameters and values in the VPC14 UserControl and the camera port class.
        /// </summary>
        /// <param name="appName">string which contains the application name, using this plugin.</param>
        /// <param name="allUsers">boolean flag which tells if the parameters and settings for this plugin should be 
        /// loaded from the subfolder ALL_USERS, C:\Documents and Settings\All Viewers\Application Data\,
        ///  or from the subfolder CURRENT_USER,  C:\Documents and Settings\user\Application Data\.</param>
        public void InitControls(string appName, bool allUsers)
        {
            // These must be stored before LoadCamParams, which builds the ini path from them.
            this.appName = appName;
            this.allUsers = allUsers;

            // The cache is filled from disk first. Then the camera is reset and each cached value
            // is pushed to it, each followed by its event so listeners show the restored state.
            LoadCamParams();
            try
            {
                if (vpc1_4_1_0 != null)
                {
                    // The reset runs before any stored setting is written. A false return aborts
                    // InitControls with "camera disconnected", and no timer is started.
                    if (!vpc1_4_1_0.resetCamera())
                        throw new Exception("camera disconnected");

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("serialnumber"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("fieldid"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("firmwareversion"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("firmwarerelease"));

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("cpupriority"));

                    // Writes the table byte for the cached level directly, without the CpuPriority
                    // setter's checks. The level read from the ini file must be between 0 and 4,
                    // or this index throws.
                    vpc1_4_1_0.CamCPUPriority(cpuPriorityVisioSens[currentCamParamValues.cpuPriority]);

                    // Gain is pushed only when AGC is off; with AGC on, the stored gain is left
                    // unused. The same rule applies to shutter and AET below.
                    if (currentCamParamValues.agc)
                    {
                        if (!vpc1_4_1_0.AGC_Enable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("agc"));
                    }
                    else
                    {

                        if (!vpc1_4_1_0.AGC_Disable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("agc"));

                        // Written directly, so the 0x10 to 0x40 check of the GainRegValue setter
                        // is not applied to the stored value.
                        vpc1_4_1_0.Gain_RegValue = currentCamParamValues.gain_regValue;

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("gain"));
                    }

                    if (currentCamParamValues.aet)
                    {
                        if (!vpc1_4_1_0.ATE_Enable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("aet"));
                    }
                    else
                    {
                        if (!vpc1_4_1_0.ATE_Disable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("aet"));

                        vpc1_4_1_0.IntegrationTime_RegValue = currentCamParamValues.shutter_regValue;

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("shutter"));
                    }

                    // The automatic level is written whatever the AGC and AET states are.
                    vpc1_4_1_0.TargetBrightness_AGC_AEC = currentCamParamValues.automaticLevel;
                    
                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("automaticlevel"));
                    
                    // Manual RGB correction is always switched on here, whatever the cached
                    // rgbCorrectionStatus holds. The cached per-channel factors are written
                    // without the setter's clamping.
                    vpc1_4_1_0.RGBCorrectionStatus = true;
                    vpc1_4_1_0.RGBCorrectionValues = currentCamParamValues.rgbCorrection;

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("rgbcorrectionvalues"));

                    if (currentCamParamValues.highDynMode)
                    {
                        if (!vpc1_4_1_0.HighDynMode_Enable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("highdyn"));
                    }
                    else
                    {
                        if (!vpc1_4_1_0.HighDynMode_Disable())
                            throw new Exception("camera disconnected");

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("highdyn"));
                    }

                    // These lines only announce the HDR detail keys. No knee values are written
                    // from the cache, so listeners read whatever HDR settings the camera holds.
                    if (currentCamParamValues.highDynMode)
                    {
                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("hdrautoadjust"));

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("hdrnumberofknees"));

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("hdrkneetimes"));

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("hdrkneevoltages"));

                        if (ValueChanged != null)
                            ValueChanged(this, new ValueChangedEventArgs("hdrkneeratiotimes"));
                    }

                    // The LED writes ignore their boolean results, unlike the LED setters, so a
                    // failed LED write does not stop InitControls.
                    vpc1_4_1_0.LED_PSC0_Set((byte)currentCamParamValues.ledPulseFreq0);

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq0"));

                    vpc1_4_1_0.LED_PSC1_Set((byte)currentCamParamValues.ledPulseFreq1);

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsefreq1"));

                    vpc1_4_1_0.LED_PWM0_Set((byte)currentCamParamValues.ledPulseWidth0);

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth0"));

                    vpc1_4_1_0.LED_PWM1_Set((byte)currentCamParamValues.ledPulseWidth1);

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledpulsewidth1"));

                    // All four cached modes are cast and sent in one call, with no range check.
                    vpc1_4_1_0.LED_Modus_Set((byte)currentCamParamValues.ledMode[0], (byte)currentCamParamValues.ledMode[1], (byte)currentCamParamValues.ledMode[2], (byte)currentCamParamValues.ledMode[3]);

                    if (ValueChanged != null)
                        ValueChanged(this, new ValueChangedEventArgs("ledmode"));
                }
                else
                    throw new Exception("No connection to camera!");
            }
            catch (Exception ex)
            {
                // Any failure, including the missing camera case, goes to the caller. This also
                // leaves the timer below uncreated.
                throw ex;
            }

            // The timer starts only after a successful initialisation, first after 500 ms and then
            // every 500 ms. System.Threading.Timer runs callbacks on thread-pool threads, so
            // ValueChanged raised from Request fires off the caller's thread.
            timerAutoResetEvent = new AutoResetEvent(false);
            timerDelegate = new TimerCallback(Request);
            stateTimer = new System.Threading.Timer(timerDelegate, timerAutoResetEvent, 500, 500);
        }

        /// <summary>
        /// This method is called by a timer callback.
        /// Here shutter and gain are requested from the board in order to retrieve the exposure status of the camera.
        /// </summary>
        /// <param name="stateInfo">The object passed by the callback method.</param>
        private void Request(Object stateInfo)
        {
            // The state object is the AutoResetEvent created in InitControls.
            AutoResetEvent autoEvent = (AutoResetEvent)stateInfo;
            // Only values the camera adjusts on its own are announced: "shutter" while AET is on
            // and "gain" while AGC is on. Listeners can then read them again. The flags come from
            // the cache, not the camera.
            if (currentCamParamValues.aet)
            {
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("shutter"));
            }

            if (currentCamParamValues.agc)
            {
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("gain"));
            }

            // Signals the event passed in as the timer state.
            autoEvent.Set();
        }

        /// <summary>
        /// The Reset method resets the camera and reads back the region of interest.
        /// </summary>
        public void Reset()
        {
            Logger.Write("KalypsoCamParams", "Reset", -1);
            try
            {
                // Without a camera object the array stays four zeros, so the ROA becomes an empty
                // rectangle at the origin.
                int[] roa = new int[4];
                if (vpc1_4_1_0 != null)
                {
                    // The result of this reset is not checked, unlike in InitControls.
                    vpc1_4_1_0.resetCamera();
                    Logger.Write("KalypsoCamParams", "resetCamera", -1);
                    roa = vpc1_4_1_0.getCameraROIBounds();
                }
                Logger.Write("KalypsoCamParams", "getCameraROIBounds: " + roa[0].ToString() + ", " + roa[1].ToString() + ", " + roa[2].ToString() + ", " + roa[3].ToString(), -1);
                // The bounds array holds the vertical offset first: index 1 becomes X, index 0
                // becomes Y, followed by width and height. For example, {4, 1, 748, 480} gives
                // X=1, Y=4 and 748 by 480. Writing the field rather than CurrentRoa means no "roa"
                // event is raised.
                currentRoa = new Rectangle(roa[1], roa[0], roa[2], roa[3]);
            
                // Only the exposure, HDR and mirror keys are announced after a reset.
                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("agc"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("gain"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("aet"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("shutter"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("highdyn"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("mirrorhorizontal"));

                if (ValueChanged != null)
                    ValueChanged(this, new ValueChangedEventArgs("mirrorvertical"));
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }
       
        /// <summary>
        /// This method is used to load the camera parameter from the ini file.
        /// If there is no value found in the ini file, the method sets parameters to default values. 
        /// This is only a fail safe mechanism.
        /// </summary>
        public void LoadCamParams()
        {
            string path;
            Inifile iniFile = new Inifile();
            // Both branches append the same subfolder and appName + ".ini"; only the base folder
            // differs, machine-wide or per-user application data. SaveCamParams() builds the
            // identical path.
            if (allUsers)
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            else
                path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini";

            // If the file cannot be opened, the else branch below sets a small set of defaults
            // instead.
            Boolean iniFileRead = iniFile.Open(path);

            if (iniFileRead)
            {
                try
                {
                    // Section names carry cameraIndex + 1, so several cameras can share one file.
                    // Each read supplies a default for a missing key, such as gain 16, automatic
                    // level 32 or AGC off.
                    currentCamParamValues.agc = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "agc", 0));
                    // Convert.ToByte throws OverflowException for a stored gain above 255. The
                    // empty catch below then ends reading, and every later field keeps its
                    // previous value.
                    currentCamParamValues.gain_regValue = Convert.ToByte(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "gain", 16));
                    currentCamParamValues.aet = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "aet", 0));
                    currentCamParamValues.shutter_regValue = Convert.ToInt16(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "shutter", 1));
                    currentCamParamValues.automaticLevel = Convert.ToInt16(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "automaticlevel", 32));

                    // The RGB factors default to 1.0 and are not clamped here. InitControls sends
                    // them to the camera unchanged.
                    currentCamParamValues.rgbCorrection[0] = (float)iniFile.ReadDouble("Parameters" + (cameraIndex + 1).ToString(), "red", 1.0f);
                    currentCamParamValues.rgbCorrection[1] = (float)iniFile.ReadDouble("Parameters" + (cameraIndex + 1).ToString(), "green", 1.0f);
                    currentCamParamValues.rgbCorrection[2] = (float)iniFile.ReadDouble("Parameters" + (cameraIndex + 1).ToString(), "blue", 1.0f);

                    currentCamParamValues.manualWhiteset = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "manualwhiteset", 0));

                    currentCamParamValues.highDynMode = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "highdynmode", 0));
                    // Not range-checked here, although InitControls uses this level directly as a
                    // table index.
                    currentCamParamValues.cpuPriority = Convert.ToByte(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "cpupriority", 0));

                    currentCamParamValues.mirrorHorizontal = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "mirrorhorizontal", 0));
                    currentCamParamValues.mirrorVertical = Convert.ToBoolean(iniFile.ReadInt("Parameters" + (cameraIndex + 1).ToString(), "mirrorvertical", 0));


                    // Built on the backing field because Rectangle is a struct. Assigning X
                    // through the CurrentRoa property would not compile, since its getter returns
                    // a copy.
                    currentRoa = new Rectangle();
                    currentRoa.X = iniFile.ReadInt("CurrentImage" + (cameraIndex + 1).ToString(), "x", 1);
                    // Each ROA field is clamped to the minimum first and then to the maximum, so
                    // the maximum wins if the limits ever cross. For example, a stored x of 0
                    // becomes 1, and a width of 800 on a monochrome sensor becomes 752.
                    if (currentRoa.X < minRoa.X)
                        currentRoa.X = minRoa.X;
                    if (currentRoa.X > maxRoa.X)
                        currentRoa.X = maxRoa.X;

                    currentRoa.Y = iniFile.ReadInt("CurrentImage" + (cameraIndex + 1).ToString(), "y", 4);
                    if (currentRoa.Y < minRoa.Y)
                        currentRoa.Y = minRoa.Y;
                    if (currentRoa.Y > maxRoa.Y)
                        currentRoa.Y = maxRoa.Y;

                    currentRoa.Width = iniFile.ReadInt("CurrentImage" + (cameraIndex + 1).ToString(), "width", 748);
                    if (currentRoa.Width < minRoa.Width)
                        currentRoa.Width = minRoa.Width;
                    if (currentRoa.Width > maxRoa.Width)
                        currentRoa.Width = maxRoa.Width;

                    currentRoa.Height = iniFile.ReadInt("CurrentImage" + (cameraIndex + 1).ToString(), "height", 480);
                    if (currentRoa.Height < minRoa.Height)
                        currentRoa.Height = minRoa.Height;
                    if (currentRoa.Height > maxRoa.Height)
                        currentRoa.Height = maxRoa.Height;

                    // Modes are written by index into the existing cache array. The defaults are
                    // {1, 0, 0, 1}, with frequencies 32 and widths 64 below.
                    currentCamParamValues.ledMode[0] = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledmode0", 1));
                    currentCamParamValues.ledMode[1] = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledmode1", 0));
                    currentCamParamValues.ledMode[2] = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledmode2", 0));
                    currentCamParamValues.ledMode[3] = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledmode3", 1));

                    currentCamParamValues.ledPulseFreq0 = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledpulsefreq0", 32));
                    currentCamParamValues.ledPulseFreq1 = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledpulsefreq1", 32));
                    currentCamParamValues.ledPulseWidth0 = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledpulsewidth0", 64));
                    currentCamParamValues.ledPulseWidth1 = Convert.ToInt16(iniFile.ReadInt("LED" + (cameraIndex + 1).ToString(), "ledpulsewidth1", 64));

                }
                catch (Exception)
                { }
                finally
                {
                    // The file is closed whether or not a read failed.
                    iniFile.Close();
                }
            }
            else
            {
                // Only the exposure settings and the ROA get defaults here; all other cached
                // fields keep their values. The ROA (1, 4, 748, 480) is assigned without clamping.
                currentCamParamValues.agc = false;
                currentCamParamValues.gain_regValue = 0x10;

                currentCamParamValues.aet = false;
                currentCamParamValues.shutter_regValue = 0x01;

                currentRoa = new Rectangle(1, 4, 748, 480);
            }
        }

        /// <summary>
        /// Writes the cache, the current ROA and a DefaultImage section to the given file, using
        /// the section and key names LoadCamParams reads. The target file is chosen by the
        /// SaveCamParams overloads.
        /// </summary>
        public void WriteIniFile(string iniFileName)
        {   Console.WriteLine("VPC14CamParams - WriteIniFile: IniFileName = " + iniFileName);            
            Inifile iniFile = new Inifile();
                // The file is opened in write mode. If opening fails, nothing is written and no
                // error reaches the caller.
                Boolean iniFileRead = iniFile.Open(iniFileName,Inifile.Modes.ModeWriteFile);
                
                if (iniFileRead)
                {
                    try
                    {
                        // Flags are stored as 0 or 1, matching the Convert.ToBoolean(ReadInt(...))
                        // reads in LoadCamParams.
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "agc", Convert.ToInt32(currentCamParamValues.agc));
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "gain", currentCamParamValues.gain_regValue);
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "aet", Convert.ToInt32(currentCamParamValues.aet));
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "shutter", currentCamParamValues.shutter_regValue);
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "automaticlevel", currentCamParamValues.automaticLevel);

                        // The floats are widened to double for WriteDouble and read back with
                        // ReadDouble.
                        iniFile.WriteDouble("Parameters" + (cameraIndex + 1).ToString(), "red", (double)currentCamParamValues.rgbCorrection[0], 2);
                        iniFile.WriteDouble("Parameters" + (cameraIndex + 1).ToString(), "green", (double)currentCamParamValues.rgbCorrection[1], 2);
                        iniFile.WriteDouble("Parameters" + (cameraIndex + 1).ToString(), "blue", (double)currentCamParamValues.rgbCorrection[2], 2);

                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "manualwhiteset", Convert.ToInt32(currentCamParamValues.manualWhiteset));

                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "highdynmode", Convert.ToInt32(currentCamParamValues.highDynMode));
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "cpupriority", Convert.ToInt32(currentCamParamValues.cpuPriority));

                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "mirrorhorizontal", Convert.ToInt32(currentCamParamValues.mirrorHorizontal));
                        iniFile.WriteInt("Parameters" + (cameraIndex + 1).ToString(), "mirrorvertical", Convert.ToInt32(currentCamParamValues.mirrorVertical));

                        // CurrentImage holds the current ROA under the same keys LoadCamParams
                        // clamps on load.
                        iniFile.WriteInt("CurrentImage" + (cameraIndex + 1).ToString(), "x", currentRoa.X);
                        iniFile.WriteInt("CurrentImage" + (cameraIndex + 1).ToString(), "y", currentRoa.Y);
                        iniFile.WriteInt("CurrentImage" + (cameraIndex + 1).ToString(), "width", currentRoa.Width);
                        iniFile.WriteInt("CurrentImage" + (cameraIndex + 1).ToString(), "height", currentRoa.Height);

                        // DefaultImage combines the minimum offset with the maximum size, for
                        // example x=1, y=4 and 752 by 480 for a monochrome sensor. LoadCamParams
                        // does not read this section back.
                        iniFile.WriteInt("DefaultImage" + (cameraIndex + 1).ToString(), "x", minRoa.X);
                        iniFile.WriteInt("DefaultImage" + (cameraIndex + 1).ToString(), "y", minRoa.Y);
                        iniFile.WriteInt("DefaultImage" + (cameraIndex + 1).ToString(), "width", maxRoa.Width);
                        iniFile.WriteInt("DefaultImage" + (cameraIndex + 1).ToString(), "height", maxRoa.Height);

                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledmode0", currentCamParamValues.ledMode[0]);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledmode1", currentCamParamValues.ledMode[1]);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledmode2", currentCamParamValues.ledMode[2]);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledmode3", currentCamParamValues.ledMode[3]);

                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledpulsefreq0", currentCamParamValues.ledPulseFreq0);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledpulsefreq1", currentCamParamValues.ledPulseFreq1);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledpulsewidth0", currentCamParamValues.ledPulseWidth0);
                        iniFile.WriteInt("LED" + (cameraIndex + 1).ToString(), "ledpulsewidth1", currentCamParamValues.ledPulseWidth1);

                    }
                    catch (Exception)
                    { }
                    finally
                    {
                        // The file is closed even if a write throws; such exceptions are swallowed
                        // by the empty catch.
                        iniFile.Close();
                    }
                }
        }
        /// <summary>
        /// This method is used to save the camera parameter.
        /// </summary>
        public void SaveCamParams()
        {
            string path;
            // Uses the same path as LoadCamParams, so a save followed by a later load goes through
            // one file. InitControls must already have set appName and allUsers.
            if (allUsers)
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Belderio\\" + appName + ".ini";
            else
                path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Belderio\\" + appName + ".ini";

            WriteIniFile(path);
        }
        public void SaveCamParams(String path)
        {
            // Joins path, appName and ".ini" with no separator, so path must end with a directory
            // separator. For example, "C:\cfg\" with appName "Viewer" gives "C:\cfg\Viewer.ini",
            // while "C:\cfg" would give "C:\cfgViewer.ini".
            string fullPath = path + appName + ".ini";
            WriteIniFile(fullPath);
        }
        #endregion
    }
}
