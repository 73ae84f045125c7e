/*
 * Binds a camera-parameter panel to either a single- or dual-camera component and keeps exposure,
 * gain, high-dynamic mode, frame rate and version strings in step in both directions. Assigning
 * VpcComponent or VpcComponent_DualCamera takes that component's CamParams as the shared
 * camParams, sizes the two track bars from its minimum, maximum and current register values, and
 * subscribes camParams_ValueChanged. That handler moves to the UI thread and refreshes the
 * controls chosen by the event's paramName. User edits flow the other way through AGCChanged,
 * AETChanged, GainValueChanged, ShutterValueChanged and checkBoxHighDyn_CheckedChanged, which
 * write into camParams while the changing flag mutes the notification echoed back. Every handler
 * returns early while camParams is null, so edits have no effect until a component is assigned.
 */
namespace de.belderio.VPC14.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using de.belderio.VideoLibrary.Common;

    public partial class UserControlParams_SEPremset : UserControl
    {
        /// <summary>
        /// Set by VpcComponent; the "fps" branch reads it first, ahead of the dual-camera
        /// component, when both are set.
        /// </summary>
        VPC14Component vpcComponent = null;
        /// <summary>
        /// Set by VpcComponent_DualCamera; used for the frame rate only when vpcComponent is null.
        /// </summary>
        VPC14Component_DualCamera vpcComponent_DualCamera = null;
        /// <summary>
        /// Shared by both setters: whichever setter last received a non-null value decides which
        /// CamParams every handler reads and writes.
        /// </summary>
        VPC14CamParams camParams = null;
        /// <summary>
        /// True while a UI handler is writing to camParams, so camParams_ValueChanged ignores
        /// notifications raised by that write instead of pushing the value back into the controls.
        /// Each handler that sets it clears it in a finally block.
        /// </summary>
        bool changing = false;

        /// <summary>
        /// The designer creates every input control disabled. They stay disabled until a component
        /// is assigned through one of the two properties.
        /// </summary>
        public UserControlParams_SEPremset()
        {
            InitializeComponent();
        }

        [ToolboxItem(true)]
        public VPC14Component VpcComponent
        {
            get { return this.vpcComponent; }
            set
            {
                // A null value detaches the handlers. Any other value attaches them and enables
                // the inputs.
                if (value != null)
                {
                    this.vpcComponent = value;
                    this.camParams = this.vpcComponent.CamParams;
                    this.camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    this.vpcComponent.FramePerSecondChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    // Minimum and Maximum are set before Value because a TrackBar throws
                    // ArgumentOutOfRangeException for a Value outside its current range. The
                    // register values are cast to int for the TrackBar API.
                    this.trackBarGain.Minimum = (int)this.camParams.MinCamParamValues.gain_regValue;
                    this.trackBarGain.Maximum = (int)this.camParams.MaxCamParamValues.gain_regValue;
                    this.trackBarGain.Value = (int)this.camParams.CurrentCamParamValues.gain_regValue;
                    // GainValueChanged is subscribed only after the initial Value is loaded, so
                    // filling the bar from the camera does not write the same register straight
                    // back into camParams.
                    this.trackBarGain.ValueChanged += new EventHandler(this.GainValueChanged);
                    this.trackBarShutter.Minimum = (int)this.camParams.MinCamParamValues.shutter_regValue;
                    this.trackBarShutter.Maximum = (int)this.camParams.MaxCamParamValues.shutter_regValue;
                    this.trackBarShutter.Value = (int)this.camParams.CurrentCamParamValues.shutter_regValue;
                    this.trackBarShutter.ValueChanged += new EventHandler(this.ShutterValueChanged);
                    // The bars are enabled here whatever the automatic state is. AGCChanged and
                    // AETChanged disable a bar only when the matching box's Checked value actually
                    // changes.
                    this.checkBoxAGC.Enabled = true;
                    this.checkBoxAET.Enabled = true;
                    this.trackBarGain.Enabled = true;
                    this.trackBarShutter.Enabled = true;
                    this.checkBoxHighDyn.Enabled = true;
                }
                else
                {
                    // Removing with a newly created delegate works because delegates compare equal
                    // by target and method. Afterwards the controls keep their values and enabled
                    // state, and the designer-wired checkbox handlers still run but return at once
                    // on the null camParams.
                    if (this.camParams != null)
                    {
                        this.camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    if (this.vpcComponent != null)
                    {
                        this.vpcComponent.FramePerSecondChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    this.vpcComponent = null;
                    this.camParams = null;
                    this.trackBarGain.ValueChanged -= new EventHandler(this.GainValueChanged);
                    this.trackBarShutter.ValueChanged -= new EventHandler(this.ShutterValueChanged);
                }
            }
        }

        [ToolboxItem(true)]
        public VPC14Component_DualCamera VpcComponent_DualCamera
        {
            get { return this.vpcComponent_DualCamera; }
            set
            {
                if (value != null)
                {
                    this.vpcComponent_DualCamera = value;
                    // Same steps as VpcComponent, but camParams now comes from the dual-camera
                    // component and replaces any CamParams taken through the other property.
                    this.camParams = this.vpcComponent_DualCamera.CamParams;
                    this.camParams.ValueChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    this.vpcComponent_DualCamera.FramePerSecondChanged += new ValueChangedEventHandler(camParams_ValueChanged);
                    this.trackBarGain.Minimum = (int)this.camParams.MinCamParamValues.gain_regValue;
                    this.trackBarGain.Maximum = (int)this.camParams.MaxCamParamValues.gain_regValue;
                    this.trackBarGain.Value = (int)this.camParams.CurrentCamParamValues.gain_regValue;
                    this.trackBarGain.ValueChanged += new EventHandler(this.GainValueChanged);
                    this.trackBarShutter.Minimum = (int)this.camParams.MinCamParamValues.shutter_regValue;
                    this.trackBarShutter.Maximum = (int)this.camParams.MaxCamParamValues.shutter_regValue;
                    this.trackBarShutter.Value = (int)this.camParams.CurrentCamParamValues.shutter_regValue;
                    this.trackBarShutter.ValueChanged += new EventHandler(this.ShutterValueChanged);
                    this.checkBoxAGC.Enabled = true;
                    this.checkBoxAET.Enabled = true;
                    this.trackBarGain.Enabled = true;
                    this.trackBarShutter.Enabled = true;
                    this.checkBoxHighDyn.Enabled = true;
                }
                else
                {
                    if (this.camParams != null)
                    {
                        this.camParams.ValueChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }
                    if (this.vpcComponent_DualCamera != null)
                    {
                        this.vpcComponent_DualCamera.FramePerSecondChanged -= new ValueChangedEventHandler(camParams_ValueChanged);
                    }

                    this.vpcComponent_DualCamera = null;
                    this.camParams = null;
                    this.trackBarGain.ValueChanged -= new EventHandler(this.GainValueChanged);
                    this.trackBarShutter.ValueChanged -= new EventHandler(this.ShutterValueChanged);
                }
            }
        }

        /// <summary>
        /// Refreshes one group of controls from camParams according to args.paramName. Names not
        /// listed here do nothing, and any exception is swallowed so a bad read never reaches the
        /// thread that raised the event.
        /// </summary>
        void camParams_ValueChanged(object sender, ValueChangedEventArgs args)
        {
            // Each check posts the whole call to the UI thread with BeginInvoke and returns. The
            // posted call runs later, passes every check and reads camParams at that time, so it
            // shows the values current then rather than at the moment of the event.
            if (this.checkBoxAGC.InvokeRequired)
            {
                this.checkBoxAGC.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.checkBoxAET.InvokeRequired)
            {
                this.checkBoxAET.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.trackBarGain.InvokeRequired)
            {
                this.trackBarGain.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxGain.InvokeRequired)
            {
                this.textBoxGain.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.trackBarShutter.InvokeRequired)
            {
                this.trackBarShutter.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxShutter.InvokeRequired)
            {
                this.textBoxShutter.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.checkBoxHighDyn.InvokeRequired)
            {
                this.checkBoxHighDyn.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxFps.InvokeRequired)
            {
                this.textBoxFps.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxSerialNumber.InvokeRequired)
            {
                this.textBoxSerialNumber.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxFwVersion.InvokeRequired)
            {
                this.textBoxFwVersion.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            if (this.textBoxFwRelease.InvokeRequired)
            {
                this.textBoxFwRelease.BeginInvoke(new ValueChangedDelegate(camParams_ValueChanged), new object[] { sender, args });
                return;
            }
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                // Returning here keeps a notification caused by the user's own write from
                // overwriting the control they are using.
                if (this.changing)
                {
                    return;
                }
                if (args.paramName == "agc")
                {
                    // Changing Checked raises AGCChanged, which writes the state back to camParams
                    // and enables or disables trackBarGain. If the box already matched, no event
                    // fires and the bar's enabled state is untouched.
                    this.checkBoxAGC.Checked = this.camParams.AGC;
                    if (this.checkBoxAGC.Checked)
                    {
                        // In automatic mode the numeric gain is blanked instead of shown.
                        this.textBoxGain.Text = "";
                    }
                    else
                    {
                        this.textBoxGain.Text = this.camParams.Gain.ToString("0.0000");
                    }
                    Logger.Write("UserControlParams", "Agc Value: " + this.checkBoxAGC.Checked.ToString());
                }
                else if (args.paramName == "aet")
                {
                    this.checkBoxAET.Checked = this.camParams.AET;
                    if (this.checkBoxAET.Checked)
                    {
                        this.textBoxShutter.Text = "";
                    }
                    else
                    {
                        // ShutterMicroSec is divided by 1000 to show milliseconds; for example,
                        // 2500 becomes "2.50 ms".
                        this.textBoxShutter.Text = ((double)this.camParams.ShutterMicroSec / 1000).ToString("0.00") + " ms";
                    }
                    Logger.Write("UserControlParams", "Aet Value: " + this.checkBoxAET.Checked.ToString());
                }
                else if (args.paramName == "gain")
                {
                    byte gainValue = this.camParams.GainRegValue;
                    // An out-of-range register is clamped into the bar's range and logged as an
                    // error; for example, with a range of 16 to 64, a register of 70 shows as 64.
                    // The text box still shows camParams.Gain, not the clamped value.
                    if (gainValue > this.trackBarGain.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + gainValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarGain.Value = this.trackBarGain.Maximum;
                    }
                    else if (gainValue < this.trackBarGain.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + gainValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarGain.Value = this.trackBarGain.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Gain Value: " + gainValue.ToString());
                        // Setting Value raises GainValueChanged, which writes the bar position
                        // back to GainRegValue while changing suppresses the resulting
                        // notification.
                        this.trackBarGain.Value = (int)gainValue;
                    }
                    this.textBoxGain.Text = this.camParams.Gain.ToString("0.0000");
                }
                else if (args.paramName == "shutter")
                {
                    short shutterValue = this.camParams.ShutterRegValue;
                    // Same clamping as the gain branch, applied to the shutter register and bar.
                    if (shutterValue > this.trackBarShutter.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + shutterValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarShutter.Value = this.trackBarShutter.Maximum;
                    }
                    else if (shutterValue < this.trackBarShutter.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + shutterValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarShutter.Value = this.trackBarShutter.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Shutter Value: " + shutterValue.ToString());
                        this.trackBarShutter.Value = (int)shutterValue;
                    }
                    this.textBoxShutter.Text = ((double)this.camParams.ShutterMicroSec / 1000).ToString("0.00") + " ms";
                }
                else if (args.paramName == "highdyn")
                {
                    // Changing Checked raises checkBoxHighDyn_CheckedChanged, which writes the
                    // same state back to camParams.
                    this.checkBoxHighDyn.Checked = this.camParams.HighDynMode;
                    Logger.Write("UserControlParams", "High Dynamic Mode Value: " + this.checkBoxHighDyn.Checked.ToString());
                }
                else if (args.paramName == "fps")
                {
                    // The frame rate comes from the component's ImageControl rather than from
                    // camParams. With neither component set, the text stays as it was but is still
                    // logged.
                    if (vpcComponent != null)
                    {
                        this.textBoxFps.Text = this.vpcComponent.ImageControl.FramesPerSecond.ToString("0.0");
                    }
                    else if (vpcComponent_DualCamera != null)
                    {
                        this.textBoxFps.Text = this.vpcComponent_DualCamera.ImageControl.FramesPerSecond.ToString("0.0");
                    }
                    Logger.Write("UserControlParams", "Frame Per Second Value: " + this.textBoxFps.Text);
                }
                else if (args.paramName == "serialnumber")
                {
                    // The version text boxes are disabled and only display the strings read from
                    // camParams.
                    this.textBoxSerialNumber.Text = this.camParams.SerialNumber;
                    Logger.Write("UserControlParams", "Serial Number: " + this.textBoxSerialNumber.Text);
                }
                else if (args.paramName == "firmwareversion")
                {
                    this.textBoxFwVersion.Text = this.camParams.FirmwareVersion;
                    Logger.Write("UserControlParams", "Firmware Version: " + this.textBoxFwVersion.Text);
                }
                else if (args.paramName == "firmwarerelease")
                {
                    this.textBoxFwRelease.Text = this.camParams.FirmwareRelease;
                    Logger.Write("UserControlParams", "Firmware Release: " + this.textBoxFwRelease.Text);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the Automatic state into camParams and disables manual gain while it is on. When
        /// switching back to manual, it reloads the bar and text from the current gain register,
        /// using the same clamping as camParams_ValueChanged.
        /// </summary>
        private void AGCChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                // changing is raised before the write so that any ValueChanged it triggers is
                // ignored by camParams_ValueChanged. The finally block clears it even after an
                // early return or an exception.
                this.changing = true;
                this.camParams.AGC = this.checkBoxAGC.Checked;
                this.trackBarGain.Enabled = !this.checkBoxAGC.Checked;
                if (this.checkBoxAGC.Checked)
                {
                    this.textBoxGain.Text = "";
                }
                else
                {
                    byte gainValue = this.camParams.GainRegValue;
                    if (gainValue > this.trackBarGain.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + gainValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarGain.Value = this.trackBarGain.Maximum;
                    }
                    else if (gainValue < this.trackBarGain.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Gain Value: " + gainValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarGain.Value = this.trackBarGain.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Gain Value: " + gainValue.ToString());
                        // Setting the bar raises GainValueChanged, which resets changing to false
                        // in its own finally block. Any notification raised after this point in
                        // AGCChanged is therefore no longer suppressed.
                        this.trackBarGain.Value = (int)gainValue;
                    }
                    this.textBoxGain.Text = this.camParams.Gain.ToString("0.0000");
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.changing = false;
            }
        }

        /// <summary>
        /// Mirrors AGCChanged for automatic exposure: it disables the shutter bar while automatic
        /// is on and reloads bar and millisecond text when it is switched off.
        /// </summary>
        private void AETChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                this.changing = true;
                this.camParams.AET = this.checkBoxAET.Checked;
                this.trackBarShutter.Enabled = !this.checkBoxAET.Checked;
                if (this.checkBoxAET.Checked)
                {
                    this.textBoxShutter.Text = "";
                }
                else
                {
                    short shutterValue = this.camParams.ShutterRegValue;
                    if (shutterValue > this.trackBarShutter.Maximum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + shutterValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarShutter.Value = this.trackBarShutter.Maximum;
                    }
                    else if (shutterValue < this.trackBarShutter.Minimum)
                    {
                        Logger.Write("UserControlParams", "Wrong Shutter Value: " + shutterValue.ToString(), Logger.MessageTypeEnum.ERROR);
                        this.trackBarShutter.Value = this.trackBarShutter.Minimum;
                    }
                    else
                    {
                        Logger.Write("UserControlParams", "Shutter Value: " + shutterValue.ToString());
                        // Setting the bar raises ShutterValueChanged, which also clears changing
                        // when it finishes.
                        this.trackBarShutter.Value = (int)shutterValue;
                    }
                    this.textBoxShutter.Text = ((double)this.camParams.ShutterMicroSec / 1000).ToString("0.00") + " ms";
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                this.changing = false;
            }
        }

        /// <summary>
        /// Pushes the bar position into GainRegValue, then refreshes the text from the resulting
        /// camParams.Gain, so the text shows the converted gain and not the raw position.
        /// </summary>
        private void GainValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                this.changing = true;

                // Convert.ToByte throws OverflowException for values above 255. The empty catch
                // swallows it, and neither the register nor the text changes.
                this.camParams.GainRegValue = Convert.ToByte(this.trackBarGain.Value);
                Logger.Write("UserControlParams", "Gain Value: " + this.trackBarGain.Value.ToString());
                this.textBoxGain.Text = this.camParams.Gain.ToString("0.0000");
            }
            catch (Exception)
            {
            }
            finally
            {
                this.changing = false;
            }
        }

        /// <summary>
        /// Pushes the bar position into ShutterRegValue and shows the resulting ShutterMicroSec in
        /// milliseconds.
        /// </summary>
        private void ShutterValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                this.changing = true;
                // Convert.ToInt16 accepts values up to 32767. A larger bar value throws, the
                // exception is swallowed, and neither the register nor the text changes.
                this.camParams.ShutterRegValue = Convert.ToInt16(this.trackBarShutter.Value);
                Logger.Write("UserControlParams", "Shutter Value: " + this.trackBarShutter.Value.ToString());
                this.textBoxShutter.Text = ((double)this.camParams.ShutterMicroSec / 1000).ToString("0.00") + " ms";
            }
            catch (Exception)
            {
            }
            finally
            {
                this.changing = false;
            }
        }

        /// <summary>
        /// Writes only the high-dynamic state. Its group box starts hidden in the designer, yet
        /// camParams_ValueChanged still keeps the box's Checked state current.
        /// </summary>
        private void checkBoxHighDyn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.camParams == null)
                {
                    return;
                }
                this.changing = true;
                this.camParams.HighDynMode = this.checkBoxHighDyn.Checked;
            }
            catch (Exception)
            {
            }
            finally
            {
                this.changing = false;
            }
        }

        /// <summary>
        /// Matches camParams_ValueChanged so BeginInvoke can post that method again with the
        /// original sender and args.
        /// </summary>
        private delegate void ValueChangedDelegate(object sender, ValueChangedEventArgs args);
    }
}
